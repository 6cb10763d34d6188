namespace Motr3D
{
    /// <summary>
    /// The part of an Object3D that a rendering implementation makes to draw it.
    /// </summary>
    public interface IObject3DImplementation
    {
        void DrawSelf();
        void Update();
        void Optimize();
        /// <summary>
        /// Called when the device the implementation was made on is replaced. The object then gets
        /// a new implementation.
        /// </summary>
        void Dispose();
    }

    /// <summary>
    /// The implementation of a camera: the render target its scene is drawn into.
    /// </summary>
    public interface ICameraImplementation
    {
        /// <summary>
        /// The base Target casts a camera's implementation to this interface, so camera
        /// implementations must implement it as well as IObject3DImplementation.
        /// </summary>
        void Target();
    }
}
