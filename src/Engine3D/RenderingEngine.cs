using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Engine3D.Primitives;

namespace Engine3D
{
	/// <summary>
	/// Provides an abstract, platform-independent set of concepts and commands to
	/// be implemented within SpectatorSimulation's visual component.  The use of this class
	/// will make SpectatorSimulation's features available in just about any two- and three-
	/// dimensional environment.  It is a good idea to make a rendering engine for each and
	/// every possible manner of visual developer.  After all, what's the use of inventing
	/// reusable software if you needlessly bind its flexibility?  Rendering Engine's structure
	/// is based on the Strategy Pattern.
	/// </summary>
	public abstract class RenderingEngine : IEngine3D
	{
		protected Control renderingControl = null;

		/// <summary>
		/// Initializes a new instance of the RenderingEngine class
		/// </summary>
		public RenderingEngine()
		{
			// The field initializers have already run, so viewPort exists here; Fill makes it take
			// the whole client area of its parent.
			this.viewPort.Dock = DockStyle.Fill;
		}

		/* ##############################################
		/
		/  Rendering Engine Management
		/
		/  ################################################ */
		public virtual Control ViewPort
		{
			get
			{
				return this.viewPort;
			}
		}

		public virtual int RenderHeight
		{
			get
			{
				return this.renderHeight;
			}
			set
			{
				this.renderHeight = value;
			}
		}

		public virtual int RenderWidth
		{
			get
			{
				return this.renderWidth;
			}
			set
			{
				this.renderWidth = value;
			}
		}

		public abstract FillMode CurrentFillMode
		{
			get;
			set;
		}

		public abstract CullMode CurrentCullMode
		{
			get;
			set;
		}

		public abstract Lighting EnableLighting
		{
			get;
			set;
		}

		public abstract bool RenderInScreenSpace
		{
			get;
			set;
		}

        public event EventHandler DeviceReset;
        public event EventHandler DeviceReady;

		/// <summary>
		/// Hashtable populated with primitives' visual representations.  Key
		/// is the Primitive it represents.  Synchronized to allow for multithreading.
		/// </summary>
		protected Hashtable primitiveImplementations = Hashtable.Synchronized(new Hashtable());

		/* ##############################################
		 *
		 *  Initialize the Rendering Engine
		 *
		 * ################################################ */
		/// <summary>
		/// Initializes the RenderingEngine.  Must be called after a form appropriate to select the
		/// type of display mode is selected by the user.  This method must also be overridden 
		/// exclusively in subclasses.
		/// </summary>
		public abstract void InitializeRenderingEngine();

		/// <summary>
		/// Resets the RenderingEngine.  Must be called when device resize requests
		/// are made.
		/// </summary>
		public abstract void ResetRenderingEngine();

		/// <summary>
		/// This class never sets the flag; overrides of Dispose(bool) are left to maintain it.
		/// </summary>
		protected bool disposed = false;
		protected abstract void Dispose(bool disposing);

		protected bool renderInScreenSpace = false;
		protected Control viewPort = new Control();
		protected abstract void DisposeImplementation(object key);
		/// <summary>
		/// Both dimensions start at 200 until a caller sets them.
		/// </summary>
		protected Int32 renderHeight = 200;
		protected Int32 renderWidth = 200;

		protected object drawLock = new object();

		/// <summary>
		/// The public Dispose always takes the disposing path, releasing managed resources through
		/// the subclass override.
		/// </summary>
		public virtual void Dispose()
		{
			this.Dispose(true);
		}

		/// <summary>
		/// Disposes all primitive implementations
		/// </summary>
		protected virtual void InvalidateAllImplementations()
		{
			// DisposeImplementation must not remove entries here, since changing the table while
			// enumerating its Keys throws InvalidOperationException.
			foreach (object o in this.primitiveImplementations.Keys)
				this.DisposeImplementation(o);

			// Clearing comes only after the loop, because the keys are needed to dispose each
			// implementation first.
			this.primitiveImplementations.Clear();
		}

		/// <summary>
		/// This is invoked by Primitive.Invalidated and is responsible
		/// for recreating the implementation for a given primitive.
		/// </summary>
		protected virtual void InvalidatedImplementation(object key, System.EventArgs args)
		{
			// Holding drawLock keeps the dispose and the removal together for any code that takes
			// the same lock.
			lock (this.drawLock)
			{
				// Dispose runs before Remove so the implementation can still be found by its key
				// while it is torn down.
				this.DisposeImplementation(key);
				this.primitiveImplementations.Remove(key);
			}
		}

		/* ##############################################
 *
 *  Device Reset
 *
 *  ################################################ */
		/// <summary>
		/// Runs if all is well and the device can be resized effectively</summary>
		public void OnDeviceReset()
		{
			// An event with no subscribers is null, hence the check; handlers are passed null
			// rather than EventArgs.Empty as their arguments.
			if (this.DeviceReset != null)
				this.DeviceReset(this, null);
		}

		/// <summary>
		/// Runs if all is well and the device can be resized effectively
		/// </summary>
		public void OnDeviceReady()
		{
			// As with DeviceReset, handlers must accept null event arguments.
			if (this.DeviceReady != null)
				this.DeviceReady(this, null);
		}



		/* ##############################################
		 *
		 *  Device Resizing
		 *
		 * ################################################ */
		/// <summary>
		/// Sets the camera to perspective projection
		/// </summary>
		public abstract void SetPerspectiveProjection(float fieldOfView, float aspectRatio,
			float nearClipDistance, float farClipDistance);

		/// <summary>
		/// Set the 3D Projection Parameters
		/// </summary>
		/// <param name="nearClipDistance"> Closest Possible View</param>
		/// <param name="farClipDistance">Farthest Possible View</param>
		public abstract void SetOrthogonalProjection(float width, float height,
			float nearClipDistance, float farClipDistance);


		/* ##############################################
		 *
		 *  Camera & Transform Engine
		 *
		 * ################################################ */
		/// <summary>
		/// Transform the Camera View
		/// </summary>
		public abstract void TransformCamera(Matrix transform);

		/// <summary>
		/// Transform the World View
		/// </summary>
		public abstract void TransformWorld(Matrix transform);
		
		/// <summary>
		/// Clears the Current Rendering Target to the Specified Color
		/// </summary>
		public abstract void ClearTarget(Color color);

		/* ##############################################
		 *
		 *  Rendering Pipeline
		 *
		 * ################################################ */
		/// <summary>
		/// Prepare the Rendering Engine and all Display Settings
		/// </summary>
		public abstract void BeginRendering();

		/// <summary>
		/// Stop the Rendering Engine but do not Dispose it
		/// </summary>
		public abstract void EndRendering();

		/// <summary>
		/// Returns a Bitmap representation of the Last Rendered Frame
		/// </summary>
		public abstract Bitmap GetLastRender();

		/* ##############################################
		 *
		 *  3D Rendering Engine Control
		 *
		 * ################################################ */

		/// <summary>
		/// Tells the Rendering Engine to Display the Latest Frame
		/// </summary>
		public abstract void DisplayRender();

		/// <summary>
		/// Tells the Rendering Engine to Display the Screen Space Reference
		/// Grid
		/// </summary>
		public abstract void DisplayScreenSpaceRender();

		/* ##############################################
		 *
		 *  Primitive Manipulation
		 *
		 * ################################################ */
		/// <summary>
		/// Calls the DrawPrimitive method on a primitive.  Implementations will override the primitive's
		/// visual features, resulting in divergent behavior -- this is intended.
		/// </summary>
		public abstract void DrawPrimitive(Primitive p);

		public abstract List<Primitive> PickPrimitives(MouseEventArgs args);
	}
}
