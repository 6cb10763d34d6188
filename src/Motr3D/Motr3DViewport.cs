/*
 * Shows what its cameras see. Once the window handle exists, it initializes the implementation
 * with this control and starts a background thread. That thread renders a frame, sleeps
 * RENDER_INTERVAL_MS and repeats while the handle lives; a resize only sets a flag the thread
 * consumes between frames. Each frame draws every camera's render nodes into that camera's target,
 * with fill, cull, lighting, projection and visibility inherited down the object tree, then draws
 * the cameras themselves into the view. The camera list is shared by the UI and render threads and
 * is read only through locked copies.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Math32.LinearAlgebra;

namespace Motr3D
{
    /// <summary>
    /// The control that shows what its cameras see. Once it has a window it initializes its implementation
    /// and renders a frame every RENDER_INTERVAL_MS; it hands its mouse and key events on to its cameras.
    /// </summary>
    public class Motr3DViewport : UserControl
    {
        /// <summary>
        /// The render loop pauses this long after each frame, so the period is render time plus 20
        /// ms, at most 50 frames a second.
        /// </summary>
        public const int RENDER_INTERVAL_MS = 20;

        protected IMotr3DImplementation implementation;
        protected List<Camera> cameras = new List<Camera>();
        private Thread renderThread;
        private volatile bool resetRequested; // set on resize, done by the render thread between frames

        public Motr3DViewport(IMotr3DImplementation implementation)
        {
            this.implementation = implementation;
        }

        public virtual IMotr3DImplementation Implementation
        {
            get { return implementation; }
        }

        public virtual void AddCameras(params Camera[] cameras)
        {
            foreach (Camera camera in cameras)
            {
                // Locked because the render thread copies this list through CurrentCameras at the
                // same time.
                lock (this.cameras)
                    this.cameras.Add(camera);
                camera.Viewport = this;
            }
        }

        // The cameras as they are now, copied under their lock
        protected Camera[] CurrentCameras()
        {
            // Callers iterate the copy, so adding a camera mid-frame cannot break their loop.
            lock (cameras)
                return cameras.ToArray();
        }

        /// <summary>
        /// Renders one frame: each camera's scene into its target, then the cameras into the view.
        /// </summary>
        public virtual void Render()
        {
            Camera[] frameCameras = CurrentCameras();
            foreach (Camera camera in frameCameras)
            {
                implementation.Target(camera);
                implementation.ClearTarget(camera.BackgroundColor);
                implementation.BeginRendering();
                // Every camera needs a God among its ancestors, since the walk has no other stop.
                // The God's options and projection are the base for this camera's frame.
                Object3D god = camera;
                while (!(god is God))
                    god = god.Parent;
                ApplyRenderOptions(god);
                SetProjection(camera, god.Projection);
                // A point one unit ahead on the camera's local X, carried into world space: with a
                // transform that only translates by (-100, 0, 0), it becomes (-99, 0, 0).
                Vertex look = new Vertex(1f, 0f, 0f);
                look.Transform(camera.WorldTransformMatrix);
                implementation.TransformCamera(Matrix44.LookAtCamera(camera.PositionInWorld, look));
                foreach (Object3D node in camera.RenderNodes.ToArray())
                    RenderObject(camera, node, god.Projection, god.Visibility);
                implementation.EndRendering();
            }
            // Target(null) selects the view, into which each camera is then drawn as an object.
            implementation.Target(null);
            implementation.BeginRendering();
            foreach (Camera camera in frameCameras)
                implementation.DrawObject(camera);
            implementation.EndRendering();
            implementation.DisplayRender();
        }

        // Draws the object and its children, which inherit the render options it sets; a blocked subtree is skipped
        protected virtual void RenderObject(Camera camera, Object3D obj, Projection projection, Visibility visibility)
        {
            // Skips the object and its whole subtree.
            if (obj.BlockRenderLoop)
                return;
            // These are saved before this object changes them and restored after its children, so
            // siblings do not inherit its options.
            FillMode fillMode = implementation.CurrentFillMode;
            CullMode cullMode = implementation.CurrentCullMode;
            Lighting lighting = implementation.EnableLighting;
            ApplyRenderOptions(obj);
            // Projection.Current inherits the parent's projection. The device is switched, and
            // switched back at the end, only when the two differ.
            Projection objectProjection = obj.Projection == Projection.Current ? projection : obj.Projection;
            if (objectProjection != projection)
                SetProjection(camera, objectProjection);
            // Visibility.Current inherits too. A hidden object is not drawn, but its children are
            // still visited and stay hidden unless they set a visibility of their own.
            if (obj.Visibility != Visibility.Current)
                visibility = obj.Visibility;
            if (visibility != Visibility.Hidden)
            {
                implementation.TransformWorld(obj.WorldTransformMatrix);
                obj.Draw(camera);
            }
            foreach (Object3D child in obj.Children.ToArray())
                RenderObject(camera, child, objectProjection, visibility);
            implementation.CurrentFillMode = fillMode;
            implementation.CurrentCullMode = cullMode;
            implementation.EnableLighting = lighting;
            if (objectProjection != projection)
                SetProjection(camera, projection);
        }

        protected virtual void ApplyRenderOptions(Object3D obj)
        {
            // FillMode.None means inherit here, where the other two options use Current.
            if (obj.FillMode != FillMode.None)
                implementation.CurrentFillMode = obj.FillMode;
            if (obj.CullMode != CullMode.Current)
                implementation.CurrentCullMode = obj.CullMode;
            if (obj.Lighting != Lighting.Current)
                implementation.EnableLighting = obj.Lighting;
        }

        protected virtual void SetProjection(Camera camera, Projection projection)
        {
            // Ortho uses the camera's width and height as the view volume; any other value gets a
            // perspective projection.
            if (projection == Projection.Ortho)
                implementation.SetOrthogonalProjection(camera.Width, camera.Height, camera.NearClipDistance, camera.FarClipDistance);
            else
                implementation.SetPerspectiveProjection(camera.FieldOfView, camera.AspectRatio, camera.NearClipDistance, camera.FarClipDistance);
        }

        private void RenderLoop()
        {
            while (IsHandleCreated) // ends with the window
            {
                // The reset runs on this thread between frames, never during Render. Clearing the
                // flag first means a resize during the reset asks for another one.
                if (resetRequested)
                {
                    resetRequested = false;
                    implementation.ResetRenderingEngine();
                }
                Render();
                Thread.Sleep(RENDER_INTERVAL_MS);
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Initialized before the thread starts, so the first Render finds a ready
            // implementation.
            implementation.InitializeImplementation(this);
            renderThread = new Thread(RenderLoop);
            // A background thread does not keep the process alive once the windows close.
            renderThread.IsBackground = true;
            renderThread.Start();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A resize before the handle exists sets no flag; initialization has not happened yet.
            if (renderThread != null)
                resetRequested = true;
        }

        #region Events handed on to the cameras
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Every camera gets each event; none is picked by pointer position.
            foreach (Camera camera in CurrentCameras())
                camera.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            foreach (Camera camera in CurrentCameras())
                camera.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            foreach (Camera camera in CurrentCameras())
                camera.OnMouseUp(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Clicks reach the cameras as OnClick.
            foreach (Camera camera in CurrentCameras())
                camera.OnClick(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            foreach (Camera camera in CurrentCameras())
                camera.OnMouseLeave();
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            foreach (Camera camera in CurrentCameras())
                camera.OnMouseHover();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            foreach (Camera camera in CurrentCameras())
                camera.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            foreach (Camera camera in CurrentCameras())
                camera.OnKeyUp(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            foreach (Camera camera in CurrentCameras())
                camera.OnKeyPress(e);
        }
        #endregion
    }
}
