/*
 * Holds everything a viewport needs to draw a scene from one point of view: the list of nodes to
 * render (seeded with the world root), perspective settings and the camera's pixel size. Attaching
 * a Motr3DViewport subscribes the camera to its Resize event. Each resize copies the viewport size
 * when Dock is Fill and recomputes the aspect ratio. Input reaches subscribers in two hops: the
 * protected (sender, args) overloads match handler signatures and forward to the public On*
 * methods, which raise the matching event with the camera as sender. Subscribing and unsubscribing
 * lock the camera instance through synchronized accessors.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Motr3D;
using System.Drawing;
using Motr3D.Primitives;

namespace Motr3D
{
    /// <summary>
    /// The Camera class is gets the focus of the rendered image.  Since it is a kind of
    /// Object3D, any renderable nodes must be added to the camera's RenderNodes collection
    /// to be drawn.  The Camera is also responsible for raising any UI events within the
    /// viewport, such as click, mouse down, mouse over, etc.
    /// </summary>
    public class Camera : Object3D
    {
        protected bool enableRendering = false;
        private Motr3DViewport viewport;
        /// <summary>
        /// Mouse state used by OnClick(object, EventArgs), which forwards this value instead of its
        /// own argument because plain click arguments carry no position or button; it is volatile
        /// so a read on one thread sees the latest write from another.
        /// </summary>
        protected volatile MouseEventArgs lastMouseEventArgs;

        /// <summary>
        /// Backing delegates for the custom event accessors below; each stays null until its first
        /// subscriber, which is why every public On* method checks for null before invoking.
        /// </summary>
        private CameraEventHandler renderNodesChanged;
        private CameraEventHandler resized;
        private EventHandler keyUp;
        private KeyEventHandler keyDown;
        private EventHandler keyPress;
        private MouseEventHandler click;
        private MouseEventHandler mouseUp;
        private MouseEventHandler mouseDown;
        private EventHandler mouseEnter;
        private EventHandler mouseLeave;
        private EventHandler mouseHover;
        private MouseEventHandler mouseMove;

        /// <summary>
        /// Nodes the camera renders; the constructor puts the world root in it, and the RenderNodes
        /// setter swaps in a whole new list rather than editing this one.
        /// </summary>
        protected List<Object3D> renderNodes = new List<Object3D>();
        /// <summary>
        /// Fill makes the camera follow the viewport's size on every resize; None freezes size and
        /// aspect ratio; any other value keeps the current size but still raises Resized and
        /// recomputes the ratio.
        /// </summary>
        private DockStyle dock = DockStyle.Fill;
        protected Color backgroundColor = Color.Black;
        private Point location = new Point();

        // Perspective Transformation Data
        protected float fieldOfView = 45f;
        /// <summary>
        /// Width divided by height, recomputed in ViewportResized; the default of 1 matches the
        /// default 150 by 150 size.
        /// </summary>
        protected float aspectRatio = 1f;
        protected float nearClipDistance = .01f;       // How close do we draw
        protected float farClipDistance = 100f;        // How far can we see
        /// <summary>
        /// Pixel size used until a viewport with Fill docking overwrites it.
        /// </summary>
        protected int width = 150;
        protected int height = 150;

        /// <summary>
        /// The camera requires a world root so it has nodes to draw
        /// </summary>
        /// <param name="worldRoot">Root of the scene</param>
        public Camera(Object3D worldRoot)
        {
            // The world root becomes the first render node; it is added as given, with no null
            // check.
            renderNodes.Add(worldRoot);
        }

        public virtual Color BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        public virtual List<Object3D> RenderNodes
        {
            get { return renderNodes; }
            set
            {
                // The lock is on the list being replaced, so it only excludes code that locks that
                // same old instance; after the swap, code that locks renderNodes gets the new
                // list.
                lock (renderNodes)
                {
                    renderNodes = value;
                }
                // Raised after the lock is released, so handlers run outside it.
                OnRenderNodesChanged();
            }
        }

        public virtual float FieldOfView
        {
            get { return fieldOfView; }
            set { fieldOfView = value; }
        }
        public virtual float AspectRatio
        {
            get { return aspectRatio; }
            set { aspectRatio = value; }
        }
        public virtual float NearClipDistance
        {
            get { return nearClipDistance; }
            set { nearClipDistance = value; }
        }
        public virtual float FarClipDistance
        {
            get { return farClipDistance; }
            set { farClipDistance = value; }
        }
        /// <summary>
        /// Setting Width or Height does not recompute AspectRatio; that only happens in
        /// ViewportResized, and with Fill docking the next resize overwrites both values.
        /// </summary>
        public virtual int Width
        {
            get
            { return width; }
            set
            { width = value; }
        }
        public virtual int Height
        {
            get
            { return height; }
            set
            { height = value; }
        }
        public virtual Point Location
        {
            get
            { return location; }
            set
            { location = value; }
        }
        /// <summary>
        /// A change of Dock takes effect at the next viewport resize, not immediately.
        /// </summary>
        public virtual DockStyle Dock
        {
            get
            { return dock; }
            set
            { dock = value; }
        }

        public virtual Motr3DViewport Viewport
        {
            get { return viewport; }
            protected internal set
            {
                // Unhooking the old viewport first stops its resizes from still reaching this
                // camera after the switch.
                if (viewport != null)
                    viewport.Resize -= new EventHandler(ViewportResized);

                viewport = value;

                // The new viewport must be non-null, since its Resize event is subscribed right
                // away.
                viewport.Resize += new EventHandler(ViewportResized);
                // Runs the resize logic once so the camera matches the new viewport at once
                // instead of waiting for its first Resize; sender and args are unused, so null is
                // passed.
                ViewportResized(null, null);
            }
        }

        protected void ViewportResized(object sender, EventArgs args)
        {
            // Example: with Fill and an 800 by 600 viewport, width becomes 800, height 600 and
            // aspectRatio 800/600, about 1.333. With None the method returns before anything
            // changes or is raised.
            switch (dock)
            {
                case DockStyle.None: return;
                case DockStyle.Fill:
                    height = viewport.Height;
                    width = viewport.Width;
                    break;
            }
            // Resized handlers run before aspectRatio is recomputed, so during the event
            // AspectRatio still holds the previous value.
            OnResized();
            // Float division: a height of 0 gives infinity, or NaN when width is also 0, instead
            // of throwing.
            aspectRatio = ((float)width) / ((float)height);
        }

        protected virtual void RegisterMouseEventArgs(Object sender, MouseEventArgs args)
        {
        }

        protected override void DrawSelf(Camera camera)
        {
            // Cameras are not drawn.
        }

        #region Camera Events
        #region On Events
        /// <summary>
        /// Raised by the RenderNodes setter; handlers receive only the camera.
        /// </summary>
        public void OnRenderNodesChanged()
        {
            if (renderNodesChanged != null)
                renderNodesChanged(this);
        }
        public void OnResized()
        {
            if (resized != null)
                resized(this);
        }

        /// <summary>
        /// Adapter with a handler signature for click sources that supply plain EventArgs; the
        /// incoming args are ignored and the stored lastMouseEventArgs is passed on instead.
        /// </summary>
        protected void OnClick(Object sender, EventArgs args)
        {
            OnClick(lastMouseEventArgs);
        }
        public void OnClick(MouseEventArgs args)
        {
            if (click != null)
                click(this, args);
        }

        /// <summary>
        /// Like the other protected overloads, this drops the original sender, so subscribers
        /// always see the camera as sender.
        /// </summary>
        protected void OnMouseMove(Object sender, MouseEventArgs args)
        {
            OnMouseMove(args);
        }
        public void OnMouseMove(MouseEventArgs args)
        {
            if (mouseMove != null)
                mouseMove(this, args);
        }

        protected void OnMouseUp(Object sender, MouseEventArgs args)
        {
            OnMouseUp(args);
        }

        public void OnMouseUp(MouseEventArgs args)
        {
            if (mouseUp != null)
                mouseUp(this, args);
        }

        protected void OnMouseDown(Object sender, MouseEventArgs args)
        {
            OnMouseDown(args);
        }
        public void OnMouseDown(MouseEventArgs args)
        {
            if (mouseDown != null)
                mouseDown(this, args);
        }


        protected void OnMouseLeave(Object sender, EventArgs args)
        {
            OnMouseLeave();
        }
        /// <summary>
        /// Mouse leave and hover are raised with null EventArgs, so their handlers must not
        /// dereference the args.
        /// </summary>
        public void OnMouseLeave()
        {
            if (mouseLeave != null)
                mouseLeave(this, null);
        }

        public void OnMouseHover()
        {
            if (mouseHover != null)
                mouseHover(this, null);
        }

        protected void OnKeyDown(Object sender, KeyEventArgs args)
        {
            OnKeyDown(args);
        }
        public void OnKeyDown(KeyEventArgs args)
        {
            if (keyDown != null)
                keyDown(this, args);
        }

        /// <summary>
        /// KeyPress and KeyUp are declared as plain EventHandler, so their subscribers receive
        /// KeyPressEventArgs and KeyEventArgs typed as EventArgs and must cast them back.
        /// </summary>
        protected void OnKeyPress(Object sender, KeyPressEventArgs args)
        {
            OnKeyPress(args);
        }
        public void OnKeyPress(KeyPressEventArgs args)
        {
            if (keyPress != null)
                keyPress(this, args);
        }

        protected void OnKeyUp(Object sender, KeyEventArgs args)
        {
            OnKeyUp(args);
        }
        public void OnKeyUp(KeyEventArgs args)
        {
            if (keyUp != null)
                keyUp(this, args);
        }
        #endregion
        #region Event Declarations
        /// <summary>
        /// Synchronized accessors lock the camera instance, so concurrent add and remove calls
        /// cannot overwrite each other's Delegate.Combine or Delegate.Remove result; the On*
        /// methods read the field without that lock.
        /// </summary>
        public event CameraEventHandler RenderNodesChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { renderNodesChanged = (CameraEventHandler)Delegate.Combine(renderNodesChanged, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { renderNodesChanged = (CameraEventHandler)Delegate.Remove(renderNodesChanged, value); }
        }
        public event CameraEventHandler Resized
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { resized = (CameraEventHandler)Delegate.Combine(resized, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { resized = (CameraEventHandler)Delegate.Remove(resized, value); }
        }


        public event EventHandler KeyUp
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { keyUp = (EventHandler)Delegate.Combine(keyUp, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { keyUp = (EventHandler)Delegate.Remove(keyUp, value); }
        }
        public event KeyEventHandler KeyDown
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { keyDown = (KeyEventHandler)Delegate.Combine(keyDown, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { keyDown = (KeyEventHandler)Delegate.Remove(keyDown, value); }
        }
        public event EventHandler KeyPress
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { keyPress = (EventHandler)Delegate.Combine(keyPress, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { keyPress = (EventHandler)Delegate.Remove(keyPress, value); }
        }


        /// <summary>
        /// Subscribers get MouseEventArgs; for clicks routed through OnClick(object, EventArgs)
        /// that is whatever lastMouseEventArgs held at that moment, which may be null.
        /// </summary>
        public event MouseEventHandler Click
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { click = (MouseEventHandler)Delegate.Combine(click, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { click = (MouseEventHandler)Delegate.Remove(click, value); }
        }
        public event MouseEventHandler MouseUp
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { mouseUp = (MouseEventHandler)Delegate.Combine(mouseUp, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { mouseUp = (MouseEventHandler)Delegate.Remove(mouseUp, value); }
        }
        public event MouseEventHandler MouseDown
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { mouseDown = (MouseEventHandler)Delegate.Combine(mouseDown, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { mouseDown = (MouseEventHandler)Delegate.Remove(mouseDown, value); }
        }
        public event EventHandler MouseEnter
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { mouseEnter = (EventHandler)Delegate.Combine(mouseEnter, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { mouseEnter = (EventHandler)Delegate.Remove(mouseEnter, value); }
        }
        public event EventHandler MouseLeave
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { mouseLeave = (EventHandler)Delegate.Combine(mouseLeave, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { mouseLeave = (EventHandler)Delegate.Remove(mouseLeave, value); }
        }
        public event EventHandler MouseHover
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { mouseHover = (EventHandler)Delegate.Combine(mouseHover, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { mouseHover = (EventHandler)Delegate.Remove(mouseHover, value); }
        }
        public event MouseEventHandler MouseMove
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { mouseMove = (MouseEventHandler)Delegate.Combine(mouseMove, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { mouseMove = (MouseEventHandler)Delegate.Remove(mouseMove, value); }
        }
        #endregion
        #endregion
    }
}
