using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Math32.LinearAlgebra;

namespace Motr3D
{
    /// <summary>
    /// Base of the rendering implementations: keeps the implementation made for each object it draws.
    /// </summary>
    public abstract class Motr3DImplementation : IMotr3DImplementation
    {
        protected Control viewport;            // The control the rendering is displayed in
        protected Control renderingControl;    // The control the rendering device is made on
        /// <summary>
        /// One implementation per Object3D, keyed by its Equals and GetHashCode. Access is guarded
        /// by locking this dictionary.
        /// </summary>
        protected Dictionary<Object3D, IObject3DImplementation> implementations = new Dictionary<Object3D, IObject3DImplementation>();
        /// <summary>
        /// Set only by Target with a camera.
        /// </summary>
        protected int renderWidth;             // Size of the current render target
        protected int renderHeight;

        public abstract FillMode CurrentFillMode { get; set; }
        public abstract CullMode CurrentCullMode { get; set; }
        public abstract Lighting EnableLighting { get; set; }
        public abstract bool DepthBuffer { get; set; }

        public abstract void InitializeImplementation(Control viewport);
        public abstract void ResetRenderingEngine();
        protected abstract void DisposeRenderingEngine();

        public abstract void ClearTarget(Color color);
        public abstract void BeginRendering();
        public abstract void EndRendering();
        public abstract void DisplayRender();
        public abstract Bitmap GetLastRender();

        public abstract void SetPerspectiveProjection(float fieldOfView, float aspectRatio, float nearClipDistance, float farClipDistance);
        public abstract void SetOrthogonalProjection(float width, float height, float nearClipDistance, float farClipDistance);
        public abstract void TransformWorld(Matrix44 transform);
        public abstract void TransformCamera(Matrix44 transform);

        // Makes the implementation that draws the object
        protected abstract IObject3DImplementation MakeImplementation(Object3D object3D);

        /// <summary>
        /// Directs the following drawing into the render target of the camera's implementation. Null stands
        /// for the view, which an implementation that draws the cameras into it targets in its override.
        /// </summary>
        public virtual void Target(Camera camera)
        {
            // Null returns with nothing changed; an override targets the view for it.
            if (camera == null)
                return;
            ((ICameraImplementation)GetImplementation(camera)).Target();
            renderWidth = camera.Width;
            renderHeight = camera.Height;
        }

        /// <summary>
        /// Draws the object through its implementation, made the first time it is drawn.
        /// </summary>
        public virtual void DrawObject(Object3D object3D)
        {
            GetImplementation(object3D).DrawSelf();
        }

        protected virtual IObject3DImplementation GetImplementation(Object3D object3D)
        {
            IObject3DImplementation implementation;
            // The lock is shared with the device rebuild, which disposes and clears every entry.
            // The next call after a clear makes a new implementation on the new device.
            lock (implementations)
            {
                if (!implementations.TryGetValue(object3D, out implementation))
                {
                    // Making the implementation inside the lock ensures it is made only once per
                    // object. If MakeImplementation throws, nothing is added.
                    implementation = MakeImplementation(object3D);
                    implementations.Add(object3D, implementation);
                }
            }
            return implementation;
        }
    }
}
