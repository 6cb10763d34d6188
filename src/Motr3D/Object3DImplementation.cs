namespace Motr3D
{
    /// <summary>
    /// Base of the implementations a rendering implementation makes for the objects it draws.
    /// </summary>
    public abstract class Object3DImplementation : IObject3DImplementation
    {
        protected Object3D object3D;

        /// <summary>
        /// Keeps the object this implementation was made for, so subclasses can read its data when
        /// drawing, updating and optimizing.
        /// </summary>
        protected Object3DImplementation(Object3D object3D)
        {
            this.object3D = object3D;
        }

        public abstract void DrawSelf();
        public abstract void Update();
        public abstract void Optimize();
        protected abstract void DisposeImplementation();

        public void Dispose()
        {
            DisposeImplementation();
        }
    }
}
