using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Engine3D
{
	/// <summary>
	/// This delegate is used to, be notified on camera's events
	/// </summary>
	/// <param name="camera">The camera that raised the event</param>
	public delegate void CameraEventHandler(Camera camera);

	/// <summary>
	/// This class represent a camera: something that displays on a container and
	/// having a given point of view. The camera's point of view is defined by the
	/// <see cref="Object3D.Transform"/> matrix.
	/// </summary>
	public class Camera : Object3D
	{
		/// <summary>
		/// The engine to use to perform rendering.
		/// </summary>
		protected IEngine3D engine = null;
		/// <summary>
		/// The specific thread to use to perform rendering.
		/// </summary>
		protected Thread renderThread = null;
		/// <summary>
		/// The thread sleeping time in millisecond.
		/// </summary>
		protected int renderThreadSleepMs = 20;
		/// <summary>
		/// The current rendering state.
		/// </summary>
		protected RenderState renderState = RenderState.STOPPED;
		/// <summary>
		/// The list of nodes to attach to the current rendering process, they are rendered using 
		/// the current camera point of view
		/// </summary>
		protected List<Object3D> renderNodes = new List<Object3D>();
		/// <summary>
		/// The screen root object.
		/// </summary>
		protected Object3D screenRoot = null;
		/// <summary>
		/// The object3d that contains the virtual world that will be displayed by this camera.
		/// </summary>
		protected Object3D worldRoot = null;
		/// <summary>
		/// If the framerate shoult be count.
		/// </summary>
		protected bool countFramerate = false;
		/// <summary>
		/// If the framerate should be shown on the <see cref="Camera"/>
		/// </summary>
		protected bool showFramerate = false;
		/// <summary>
		/// The currently calculated framerate.
		/// </summary>
		protected long currentFramerate = 0;
		/// <summary>
		/// The last frame displayed.
		/// </summary>
		protected DateTime lastFrame = DateTime.Now;
		/// <summary>
		/// If rendering is enabled.
		/// </summary>
		protected bool enableRendering = false;
		/// <summary>
		/// If the render target object's size should be adapted to the
		/// container's size. This is useful for the form contained.
		/// </summary>
		protected bool adaptViewPortToContainer;
		/// <summary>
		/// The last mouse event args.
		/// </summary>
		protected volatile MouseEventArgs lastMouseEventArgs = null;
		/// <summary>
		/// The color to use to clean the render target.
		/// </summary>
		protected Color backgroundColor = Color.Black;
		/// <summary>
		/// The field of view in degree to use to render the context.
		/// </summary>
		protected float fieldOfView = 45;
		/// <summary>
		/// The ApsectRatio = x/y for this camera.
		/// </summary>
		protected float aspectRatio = 1f;
		/// <summary>
		/// The NearClipDistance for this camera.
		/// </summary>
		protected float nearClipDistance = 0.01f;
		/// <summary>
		/// The FarClipDistance for this camera.
		/// </summary>
		protected float farClipDistance = 100;
		/// <summary>
		/// The width of the coordinate system begining at <see cref="NearClipDistance"/> and ending
		/// at <see cref="FarClipDistance"/>
		/// </summary>
		protected float orthogonalWidth = 100;
		/// <summary>
		/// The height of the coordinate system begining at <see cref="NearClipDistance"/> and ending
		/// at <see cref="FarClipDistance"/>
		/// </summary>
		protected float orthogonalheight = 100;
		/// <summary>
		/// The current projection.
		/// </summary>
		protected Projection currentProjection = Projection.PERSPECTIVE;
		/// <summary>
		/// If picking should be performed.
		/// </summary>
		protected volatile bool doPicking = false;
		/// <summary>
		/// If this Camera performs picking.
		/// </summary>
		protected volatile bool picking = false;
		/// <summary>
		/// This is used to, know if the engine should be refreshed
		/// </summary>
		protected volatile bool engineInvalidated = true;
		/// <summary>
		/// The current rendering projection.
		/// </summary>
		protected Projection renderProjection = Projection.PERSPECTIVE;
		/// <summary>
		/// The current rendering lighting.
		/// </summary>
		protected Lighting renderLighting = Lighting.NO;
		/// <summary>
		/// The current rendering shading.
		/// </summary>
		protected CullMode renderCullMode = CullMode.NONE;
		/// <summary>
		/// The current rendering fill mode.
		/// </summary>
		protected FillMode renderFillMode = FillMode.WIREFRAME;
		/// <summary>
		/// The current rendering visibility mode
		/// </summary>
		protected Visibility renderVisibility = Visibility.VISIBLE;
		/// <summary>
		/// A list of threads used to render in multi threading way.
		/// </summary>
		protected List<Thread> renderThreads = new List<Thread>();
		/// <summary>
		/// Used for synchronization.
		/// </summary>
		private AutoResetEvent wait = new AutoResetEvent(false);
		/// <summary>
		/// Used for synchonization.
		/// </summary>
		private volatile int done = 0;

		/// <summary>
		/// RenderStarted and RenderEnded are raised from Render, so on the render thread and not
		/// the UI thread.
		/// </summary>
		public event CameraEventHandler RenderNodesChanged;
		public event CameraEventHandler RenderStarted;
		public event CameraEventHandler RenderEnded;

		/// <summary>
		/// Declared as EventHandler but raised with KeyEventArgs; subscribers must cast e
		/// themselves. The same holds for KeyPress with KeyPressEventArgs.
		/// </summary>
		public event EventHandler KeyUp;
		public event KeyEventHandler KeyDown;
		public event EventHandler KeyPress;

		public event MouseEventHandler Click;
		public event MouseEventHandler MouseUp;
		public event MouseEventHandler MouseDown;
		public event EventHandler MouseEnter;
		public event EventHandler MouseLeave;
		public event EventHandler MouseHover;
		public event MouseEventHandler MouseMove;

		public event EventHandler ViewPortResize;

		/// <summary>
		/// View matrix of the last DisplayCamera call. Text2D billboarding reads its rotation part.
		/// </summary>
		public Matrix camera = Matrix.Identity;

		/// <summary>
		/// Constructor initialise the Camera with a <see cref="IEngine3D"/>
		/// and the world representation with an instance of <see cref="Object3D"/>.
		/// </summary>
		/// <param name="engine">The <see cref="IEngine3D"/> to use to perform rendering.</param>
		/// <param name="worldRoot">The world object.</param>
		public Camera(IEngine3D engine, Object3D worldRoot)
		{
			this.worldRoot = worldRoot;
			// The world is the first render node. Setting WorldRoot later does not change
			// renderNodes.
			this.renderNodes.Add(worldRoot);
			this.engine = engine;
			// Set through the property so the Resize subscription is made. The engine and its
			// ViewPort must exist here.
			this.AdaptViewPortToContainer = true;
			this.engine.ViewPort.KeyDown += new KeyEventHandler(OnKeyDown);
			this.engine.ViewPort.KeyPress += new KeyPressEventHandler(OnKeyPress);
			this.engine.ViewPort.KeyUp += new KeyEventHandler(OnKeyUp);
			this.engine.ViewPort.Click += new EventHandler(OnClick);
			this.engine.ViewPort.MouseUp += new MouseEventHandler(OnMouseUp);
			this.engine.ViewPort.MouseDown += new MouseEventHandler(OnMouseDown);
			this.engine.ViewPort.MouseEnter += new EventHandler(OnMouseEnter);
			this.engine.ViewPort.MouseLeave += new EventHandler(OnMouseLeave);
			this.engine.ViewPort.MouseHover += new EventHandler(OnMouseHover);
			this.engine.ViewPort.MouseMove += new MouseEventHandler(OnMouseMove);
		}

		/// <summary>
		/// This property get and set the color to use to clean the render target.
		/// </summary>
		public virtual Color BackgroundColor
		{
			get
			{
				return backgroundColor;
			}
			set
			{
				backgroundColor = value;
			}
		}

		/// <summary>
		/// Render thread sleep time
		/// </summary>
		public virtual int RenderThreadSleepMs
		{
			get
			{
				return renderThreadSleepMs;
			}
			set
			{
				renderThreadSleepMs = value;
			}
		}

		/// <summary>
		/// Access to the world root.
		/// </summary>
		public virtual Object3D WorldRoot
		{
			get
			{
				return worldRoot;
			}
			set
			{
				worldRoot = value;
			}
		}

		/// <summary>
		/// Access to the Screen root
		/// </summary>
		public virtual Object3D ScreenRoot
		{
			get
			{
				return screenRoot;
			}
			set
			{
				screenRoot = value;
			}
		}

		/// <summary>
		/// Access to the set of nodes to render in the <see cref="Camera"/>, these nodes
		/// are rendered from top to bottom when one is on top of another.
		/// </summary>
		public virtual List<Object3D> RenderNodes
		{
			get
			{
				return renderNodes;
			}
			set
			{
				// Locks the list being replaced, so the swap waits for a frame that is still
				// iterating it.
				lock(renderNodes)
				{
					renderNodes = value;
				}
				OnRenderNodesChanged();
			}
		}

		/// <summary>
		/// If the parent is null, the rendering is disabled otherwise rendering is performed.
		/// </summary>
		public override Object3D Parent
		{
			get
			{
				return base.Parent;
			}
			set
			{
				base.Parent = value;
				// The parent field is read after the base setter has run.
				if(parent == null)
				{
					enableRendering = false;
				}
				else
				{
					enableRendering = true;
				}
			}
		}

		/// <summary>
		/// Access the perspective to use.
		/// </summary>
		public virtual float FieldOfView
		{
			get
			{
				return this.fieldOfView;
			}
			set
			{
				// Only stored. It takes effect at the next ChangeProjection or ResetProjection,
				// unlike Width and Height, which reapply at once.
				this.fieldOfView = value;
			}
		}

		/// <summary>
		/// Access the aspect ratio.
		/// </summary>
		public virtual float AspectRatio
		{
			get
			{
				return this.aspectRatio;
			}
			set
			{
				this.aspectRatio = value;
			}
		}

		/// <summary>
		/// Access the near clip distance.
		/// </summary>
		public virtual float NearClipDistance
		{
			get
			{
				return this.nearClipDistance;
			}
			set
			{
				this.nearClipDistance = value;
			}
		}

		/// <summary>
		/// Access the far clip distance.
		/// </summary>
		public virtual float FarClipDistance
		{
			get
			{
				return this.farClipDistance;
			}
			set
			{
				this.farClipDistance = value;
			}
		}

		/// <summary>
		/// Access the width of the orthognal projection.
		/// </summary>
		public virtual float Width
		{
			get
			{
				return this.orthogonalWidth;
			}
			set
			{
				this.orthogonalWidth = value;
				// Reapplies whichever projection is current, so this also resends the perspective
				// when that one is active.
				this.ResetProjection();
			}
		}

		/// <summary>
		/// Access the height of the orthogonal projection.
		/// </summary>
		public virtual float Height
		{
			get
			{
				return this.orthogonalheight;
			}
			set
			{
				this.orthogonalheight = value;
				this.ResetProjection();
			}
		}

		/// <summary>
		/// Gets or sets if framerate shoud be counted.
		/// </summary>
		public virtual bool CountFramerate
		{
			get
			{
				return this.countFramerate;
			}
			set
			{
				this.countFramerate = value;
			}
		}

		/// <summary>
		/// The currently calculated framerate.
		/// </summary>
		public virtual float CurrentFramerate
		{
			get
			{
				// The long frame count is widened to float.
				return this.currentFramerate;
			}
		}

		/// <summary>
		/// If the picking is active.
		/// </summary>
		public virtual bool Picking
		{
			get
			{
				return this.picking;
			}
			set
			{
				this.picking = value;
			}
		}

		/// <summary>
		/// The render target used by this window.
		/// </summary>
		public virtual Control ViewPort
		{
			get
			{
				return this.engine.ViewPort;
			}
		}

		/// <summary>
		/// The render engine used by this window.
		/// </summary>
		public virtual IEngine3D RenderingEngine
		{
			get
			{
				return this.engine;
			}
		}

		/// <summary>
		/// A bitmap of the last render.
		/// </summary>
		public virtual Bitmap LastRender
		{
			get
			{
				return this.engine.GetLastRender();
			}
		}

		/// <summary>
		/// Access if this <see cref="Camera.ViewPort"/> container should be adapted to the contained
		/// <see cref="Camera.ViewPort"/>.
		/// </summary>
		public virtual bool AdaptViewPortToContainer
		{
			get
			{
				return this.adaptViewPortToContainer;
			}
			set
			{ 
				this.adaptViewPortToContainer = value;
				// Each true assignment adds one more Resize subscription, and each false removes
				// one.
				if(value)
				{
					this.engine.ViewPort.Resize += new EventHandler(ViewPortResized);
				}
				else
				{
					this.engine.ViewPort.Resize -= new EventHandler(ViewPortResized);
				}
			}
		}

		/// <summary>
		/// Access the current rendering fill mode.
		/// </summary>
		public virtual FillMode RenderFillMode
		{
			get
			{
				return this.renderFillMode;
			}
			set
			{
				// DEFAULT means "keep what is set", so it is ignored. The engine is only updated
				// on a real change. The same rule holds for cull mode, lighting and projection.
				// Visibility is only stored.
				if((value != FillMode.DEFAULT)&&(this.renderFillMode != value))
				{
					this.renderFillMode = value;
					this.engine.CurrentFillMode = value;
				}
			}
		}

		/// <summary>
		/// Access the current rendering cull mode.
		/// </summary>
		public virtual CullMode RenderCullMode
		{
			get
			{
				return this.renderCullMode;
			}
			set
			{
				if((value != CullMode.DEFAULT)&&(this.renderCullMode != value))
				{
					this.renderCullMode = value;
					this.engine.CurrentCullMode = value;
				}
			}
		}

		/// <summary>
		/// Access the current rendering lighting.
		/// </summary>
		public virtual Lighting RenderLighting
		{
			get
			{
				return this.renderLighting;
			}
			set
			{
				if((value != Lighting.DEFAULT)&&(this.renderLighting != value))
				{
					this.renderLighting = value;
					this.engine.EnableLighting = value;
				}
			}
		}
		
		/// <summary>
		/// Access the current rendering visibility.
		/// </summary>
		public virtual Visibility RenderVisibility
		{
			get
			{
				return this.renderVisibility;
			}
			set
			{
				if((value != Visibility.DEFAULT)&&(this.renderVisibility != value))
				{
					this.renderVisibility = value;
				}
			}
		}

		/// <summary>
		/// Access the current rendering projection.
		/// </summary>
		public virtual Projection RenderProjection
		{
			get
			{
				return this.renderProjection;
			}
			set
			{
				if((value != Projection.DEFAULT)&&(this.renderProjection != value))
				{
					this.renderProjection = value;
					// Goes through ChangeProjection, so currentProjection follows and later Width
					// or Height changes reapply the same kind.
					this.ChangeProjection(value);
				}
			}
		}

		/// <summary>
		/// This mehtod is used to adapt the viewport to the container size.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event arguments.</param>
		protected void ViewPortResized(object sender, EventArgs e)
		{
			// Raised before clamping, so listeners see the raw size. Render also calls this with
			// null event args.
			this.OnViewPortResize();
			// Setting the size can raise Resize again; that second pass finds the clamped value.
			// Height is clamped before the aspect ratio divides by it.
			if(this.engine.ViewPort.Height < 1)
			{
				this.engine.ViewPort.Height = 1;
			}
			this.engine.RenderHeight = this.engine.ViewPort.Height;
			this.orthogonalheight = this.engine.ViewPort.Height;
			// Copied before the width clamp, so the orthogonal width may be 0 while RenderWidth is
			// 1.
			this.orthogonalWidth = this.engine.ViewPort.Width;
			if(this.engine.ViewPort.Width < 1)
			{
				this.engine.ViewPort.Width = 1;
			}
			this.engine.RenderWidth = this.engine.ViewPort.Width;
			// Example: 800x600 gives 1.333. Height is at least 1 here, so there is no division by
			// zero.
			this.aspectRatio = ((float) this.engine.ViewPort.Width)/((float) this.engine.ViewPort.Height);
			// The next frame resets the engine and reapplies the god settings.
			this.engineInvalidated = true;
		}

		/// <summary>
		/// Hook for the last received mouse event arguments; does nothing by default.
		/// </summary>
		/// <param name="sender">The event sernder.</param>
		/// <param name="args">The mouse event arguments.</param>
		virtual protected void RegisterMouseEventArgs(object sender, MouseEventArgs args)
		{
		}

		/// <summary>
		/// This method is called when the device has been resetted.
		/// </summary>
		/// <param name="sender">The object sender.</param>
		/// <param name="args">The event arguments.</param>
		virtual protected void DeviceReset(object sender, EventArgs args)
		{
			// Keeps the reference, so DeviceReady can tell that rendering had been started.
			if(this.renderThread != null)
			{
				this.renderThread.Abort();
			}
		}

		/// <summary>
		/// This method is called when the device is already to use after a reset.
		/// </summary>
		/// <param name="sender">The rasterizer.</param>
		/// <param name="args">The event arguments.</param>
		virtual protected void DeviceReady(object sender, EventArgs args)
		{
			// Restarts only a thread that existed and was STARTED. StopRendering nulls it and sets
			// STOPPED, which blocks this.
			if(this.renderThread == null)
			{
				return;
			}
			if(this.renderState == RenderState.STARTED)
			{
				this.StartRendering();
			}
		}

		/// <summary>
		/// This method start the <see cref="Camera"/> rendering process.
		/// </summary>
		virtual public void StartRendering()
		{
			this.renderState = RenderState.STARTED;
			this.renderThread = new Thread(new ThreadStart(Render));
			// Background, so the endless render loop does not keep the process alive.
			this.renderThread.IsBackground = true;
			this.renderThread.Start();
		}

		/// <summary>
		/// This method stops the <see cref="Camera"/> rendering process.
		/// </summary>
		virtual public void StopRendering()
		{
			if(this.renderThread != null)
			{
				this.renderThread.Abort();
				this.renderThread = null;
			}
			this.renderState = RenderState.STOPPED;
		}

		/// <summary>
		/// This method renders the context.
		/// </summary>
		virtual public void Render()
		{
			// before a render, reset the rendering engine
			this.ViewPortResized(this, null);
			// reset the engine
			engine.ResetRenderingEngine();
			// adjust thread pool
			foreach(Object3D render in this.renderNodes)
			{
				this.renderThreads.Add(new Thread(new ParameterizedThreadStart(DisplayObject)));
			}
			int i;
			while(true)
			{
				// change rendering values in the engine according to the ones wanted

				// reset the rendering engine, if it was invalidated
				if(this.engineInvalidated)
				{
					// The engine is set directly as well as through the properties. The property
					// setters skip equal or DEFAULT values, and after a reset the engine could
					// otherwise keep stale state.
					engine.ResetRenderingEngine();
					// setting engine base properties from 'god' object
					engine.EnableLighting = Object3D.god.Lighting;
					this.RenderLighting = Object3D.god.Lighting;
					engine.CurrentCullMode = Object3D.god.CullMode;
					this.RenderCullMode = Object3D.god.CullMode;
					engine.CurrentFillMode = Object3D.god.FillMode;
					this.RenderFillMode = Object3D.god.FillMode;
					this.ChangeProjection(Object3D.god.Projection);
					this.RenderProjection = Object3D.god.Projection;
					this.RenderVisibility = Object3D.god.Visibility;
					// mark the engine as valid again
					this.engineInvalidated = false;
				}

				// event call for engine started
				this.OnRenderStarted();
				// render the backgound
				engine.ClearTarget(this.backgroundColor);
				// framerate counting
				if(this.countFramerate)
				{
					DateTime now = DateTime.Now; // frames a second, from the ticks since the last frame
					// Averages the previous rate with this frame's rate, in whole numbers.
					// Example: 200,000 ticks is 50 fps; with a previous 40 this gives 45. Max(1,
					// ...) avoids dividing by zero when the clock has not moved.
					this.currentFramerate =(this.currentFramerate+TimeSpan.TicksPerSecond/Math.Max(1, now.Ticks - lastFrame.Ticks)) / 2;
					this.lastFrame = now;
				}
				// render the scene
				engine.BeginRendering ();
				this.DisplayCamera();
				lock(this.renderNodes)
				{
					// Counter for Done, set to the number of nodes in this frame.
					this.done = this.renderNodes.Count;
					// render the 'world'
					for(i = 0; i < this.renderNodes.Count; i ++)
					{
						// Each root node starts from the identity, not from another node's
						// transform.
						DisplayObject(this.renderNodes[i], Matrix.Identity);
					}
				}
				this.engine.EndRendering();
				// profide to the platform specific render target the texture to render
				this.engine.DisplayRender();
				// event caller for engine finished and executed
				this.OnRenderEnded();				
				// sleeping!
				Thread.Sleep(this.renderThreadSleepMs);
			}
		}

		/// <summary>
		/// This method is used to synchronize threads.
		/// </summary>
		/// <param name="result">The async state.</param>
		virtual public void Done(IAsyncResult result)
		{
			// Each call counts one finished node; the call that reaches zero releases wait.
			this.done --;
			if(this.done == 0)
			{
				this.wait.Set();
			}
		}

		/// <summary>
		/// This method invoke the rendering engine to position the virtual camera.
		/// This method uses the <see cref="Object3D.Transform"/> matrix to
		/// position the virtual camera
		/// </summary>
		virtual public void DisplayCamera()
		{
			// the look vector
			VertexStruct look = new VertexStruct(1f, 0f, 0f);
			// The camera looks along its local +X axis, turned into world space.
			look.Transform(this.WorldTransformMatrix);
			// Stored before the engine call so Text2D sees the same view matrix the engine gets.
			camera = Matrix.LookAtCamera(this.PositionInWorld, look);
			this.engine.TransformCamera(Matrix.LookAtCamera(this.PositionInWorld, look));
		}

		/// <summary>
		/// This method is used to start the display of an <see cref="Object3D"/>
		/// </summary>
		/// <param name="obj">The object to display.</param>
		virtual public void DisplayObject(object obj)
		{
			this.DisplayObject((Object3D) obj, Matrix.Identity);
		}

		protected static FillMode defaultFillMode = FillMode.WIREFRAME;
		protected static CullMode defaultCullMode = CullMode.NONE;
		protected static Lighting defaultLighting = Lighting.NO;
		protected static Projection defaultProjection = Projection.PERSPECTIVE;
		/// <summary>
		/// A snapshot of the camera's render settings, taken after an object's own settings are
		/// applied. It is restored after each child, so siblings inherit from the parent and not
		/// from the previous sibling.
		/// </summary>
		protected struct RenderOptions
		{
			public Lighting lighting;
			public CullMode cullMode;
			public FillMode fillMode;
			public Projection projection;
			public Visibility visibility;

			public RenderOptions(Camera camera)
			{
				this.lighting = camera.RenderLighting;
				this.cullMode = camera.RenderCullMode;
				this.fillMode = camera.RenderFillMode;
				this.projection = camera.RenderProjection;
				this.visibility = camera.RenderVisibility;
			}

			public void ApplyRenderOptions(Camera camera)
			{
				camera.RenderLighting = this.lighting;
				camera.RenderCullMode = this.cullMode;
				camera.RenderFillMode = this.fillMode;
				camera.RenderProjection = this.projection;
				camera.RenderVisibility = this.visibility;
			}
		}
		protected Stack<RenderOptions> renderOptionsStack = new Stack<RenderOptions>();

		/// <summary>
		/// This method is used to start the display of an <see cref="Object3D"/>
		/// </summary>
		/// <param name="obj">The object to display.</param>
		/// <param name="transform">The transform matrix</param>
		virtual public void DisplayObject(Object3D obj, Matrix transform)
		{
			// DEFAULT values are ignored by these setters, so an object that leaves a mode at
			// DEFAULT inherits its parent's.
			this.RenderLighting = obj.Lighting;
			this.RenderCullMode = obj.CullMode;
			this.RenderFillMode = obj.FillMode;
			this.RenderProjection = obj.Projection;
			this.RenderVisibility = obj.Visibility;

			RenderOptions renderOptions = new RenderOptions(this);

			// temporary matrix manipulation to
			// improve text billboarding.
			if(obj is Engine3D.Primitives.Text2D)
			{
				// Text keeps only its own translation on top of the parent's. The camera rotation
				// is transposed below so the text faces the viewer.
				transform =  obj.currentTranslationMatrix * transform;
				Matrix temp = Matrix.Identity;
				temp[0, 0] = this.camera[0, 0];
				temp[0, 1] = this.camera[1, 0];
				temp[0, 2] = this.camera[2, 0];

				temp[1, 0] = this.camera[0, 1];
				temp[1, 1] = this.camera[1, 1];
				temp[1, 2] = this.camera[2, 1];

				temp[2, 0] = this.camera[0, 2];
				temp[2, 1] = this.camera[1, 2];
				temp[2, 2] = this.camera[2, 2];
				// Uses the world scaling and the own rotation; the parent's rotation is not
				// applied to the text.
				temp = obj.WorldScalingMatrix * obj.currentRotationMatrix * temp;
				// The last column and row come from the combined transform, which keeps the
				// position.
				temp[0, 3] = transform[0, 3];
				temp[1, 3] = transform[1, 3];
				temp[2, 3] = transform[2, 3];

				temp[3, 0] = transform[3, 0];
				temp[3, 1] = transform[3, 1];
				temp[3, 2] = transform[3, 2];
				temp[3, 3] = transform[3, 3];
				transform = temp;
			}
			else
			{
				// general rule:    scale .Mul( rotation ) .Mul( translation ) .Mul( parent-transform )
				transform = 
					obj.currentScalingMatrix
					* obj.currentRotationMatrix
					* obj.currentTranslationMatrix
					* transform;
			}

			// A hidden object is not drawn, but its children are still visited and may set their
			// own visibility.
			if(this.renderVisibility != Engine3D.Visibility.HIDDEN)
			{
				// set the transform matrix in the engine in order to position the set of
				// polyhedrons.
				if(!(obj is Camera))
				{
					// Camera nodes skip the world transform; their empty DrawSelf draws nothing.
					this.engine.TransformWorld(transform);
				}
				obj.Draw(this);
			}
			// display the children
			for(int i = 0; i < obj.Children.Count; i ++)
			{
				DisplayObject(obj.Children[i], transform);
				// Undoes the settings the child subtree left on the camera before the next child.
				renderOptions.ApplyRenderOptions(this);
			}
		}

		/// <summary>
		/// This method is used to perform a projection change.
		/// </summary>
		/// <param name="proj">One of the value represented in <see cref="Engine3D.Projection"/>.</param>
		virtual protected void ChangeProjection(Projection proj)
		{
			// Recorded even for other values, but only PERSPECTIVE and ORTHOGONAL send anything to
			// the engine.
			this.currentProjection = proj;
			if(proj == Projection.PERSPECTIVE)
			{
				this.engine.SetPerspectiveProjection(this.fieldOfView, this.aspectRatio, this.nearClipDistance, this.farClipDistance);
			}
			else if(proj == Projection.ORTHOGONAL)
			{
				this.engine.SetOrthogonalProjection(this.orthogonalWidth, this.orthogonalheight, this.nearClipDistance, this.farClipDistance);
			}
		}

		/// <summary>
		/// This method reset the projection.
		/// </summary>
		virtual protected void ResetProjection()
		{
			// Reuses the last kind chosen by ChangeProjection with the current field values.
			if(this.currentProjection == Projection.PERSPECTIVE)
			{
				this.engine.SetPerspectiveProjection(this.fieldOfView, this.aspectRatio, this.nearClipDistance, this.farClipDistance);
			}
			else if(this.currentProjection == Projection.ORTHOGONAL)
			{
				this.engine.SetOrthogonalProjection(this.orthogonalWidth, this.orthogonalheight, this.nearClipDistance, this.farClipDistance);
			}
		}

		/// <summary>
		/// This method is implemented to draw nothing for the camera itself.
		/// </summary>
		/// <param name="camera">The current rendering camera.</param>
		override protected void DrawSelf(Camera camera)
		{
		}

		/// <summary>
		/// This method positions the virtual camera from its own transformation.
		/// </summary>
		virtual protected void DrawSelf()
		{
			// the look vector
			VertexStruct look = new VertexStruct(1f, 0f, 0f);
			// the initial position of this camera
			VertexStruct pos = new VertexStruct(1f, 0f, 0f);
			// calc position from current translation
			pos.Transform(this.currentTranslationMatrix);
			// calculate the current camera transformation
			look.Transform(this.currentScalingMatrix * this.currentRotationMatrix * this.currentTranslationMatrix);
			// set up the difinition for a view camera transformation
			this.engine.TransformCamera(Matrix.LookAtCamera(pos, look));
		}
		
		public void OnRenderNodesChanged()
		{
			if(RenderNodesChanged != null)
			{
				RenderNodesChanged(this);
			}
		}

		public void OnRenderStarted()
		{
			if(RenderStarted != null)
			{
				RenderStarted(this);
			}
		}

		public void OnRenderEnded()
		{
			if(RenderEnded != null)
			{
				RenderEnded(this);
			}
		}

		protected void OnClick(object sender, EventArgs args)
		{
			// Click carries plain EventArgs, so the args of the last MouseMove are passed on. This
			// is null if the mouse never moved.
			this.OnClick(lastMouseEventArgs);
		}

		public void OnClick(MouseEventArgs args)
		{
			if(Click != null)
			{
				Click(this, args);
			}
		}

		protected void OnMouseMove(object sender, MouseEventArgs args)
		{
			this.OnMouseMove(args);
		}

		public void OnMouseMove(MouseEventArgs args)
		{
			this.lastMouseEventArgs = args;
			// Only requests picking while picking is enabled.
			if(picking)
			{
				doPicking = true;
			}
			if(MouseMove != null)
			{
				MouseMove(this, args);
			}
		}

		protected void OnMouseUp(object sender, MouseEventArgs args)
		{
			this.OnMouseUp(args);
		}

		public void OnMouseUp(MouseEventArgs args)
		{
			if(MouseUp != null)
			{
				MouseUp(this, args);
			}
		}

		protected void OnMouseDown(object sender, MouseEventArgs args)
		{
			this.OnMouseDown(args);
		}

		public void OnMouseDown(MouseEventArgs args)
		{
			if(MouseDown != null)
			{
				MouseDown(this, args);
			}
		}

		protected void OnMouseEnter(object sender, EventArgs args)
		{
			this.OnMouseEnter();
		}

		public void OnMouseEnter()
		{
			// Focus on enter, so key events reach the viewport without a click.
			engine.ViewPort.Focus();
			if(MouseEnter != null)
			{
				// Passes null event args, as do MouseLeave, MouseHover and ViewPortResize.
				MouseEnter(this, null);
			}
		}

		protected void OnMouseLeave(object sender, EventArgs args)
		{
			this.OnMouseLeave();
		}

		public void OnMouseLeave()
		{
			if(MouseLeave != null)
			{
				MouseLeave(this, null);
			}
		}

		protected void OnMouseHover(object sender, EventArgs args)
		{
			this.OnMouseHover();
			if(picking)
			{
				doPicking = true;
			}
		}

		public void OnMouseHover()
		{
			if(MouseHover != null)
			{
				MouseHover(this, null);
			}
		}

		protected void OnKeyDown(object sender, KeyEventArgs args)
		{
			this.OnKeyDown(args);
		}

		public void OnKeyDown(KeyEventArgs args)
		{
			if(KeyDown != null)
			{
				KeyDown(this, args);
			}
		}

		protected void OnKeyPress(object sender, KeyPressEventArgs args)
		{
			this.OnKeyPress(args);
		}

		public void OnKeyPress(KeyPressEventArgs args)
		{
			if(KeyPress != null)
			{
				KeyPress(this, args);
			}
		}

		protected void OnKeyUp(object sender, KeyEventArgs args)
		{
			this.OnKeyUp(args);
		}

		public void OnKeyUp(KeyEventArgs args)
		{
			if(KeyUp != null)
			{
				KeyUp(this, args);
			}
		}

		public void OnViewPortResize()
		{
			if(ViewPortResize != null)
			{
				ViewPortResize(this, null);
			}
		}
	}
}
