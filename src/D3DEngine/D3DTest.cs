using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using Engine3D;
using Engine3D.Primitives;

namespace D3DEngine
{
	/// <summary>
	/// Example that renders a small solar system
	/// </summary>
	public class D3DTest : Form
	{
		/// <summary>
		/// Root of the universe
		/// </summary>
		protected Reference universe;

		/// <summary>
		/// Reference for referencing objects from the screen (e.g.
		/// for 2D overlays)
		/// </summary>
		protected Reference screenReference;


		/// <summary>
		/// Sun
		/// </summary>
		protected CelestialObject sun;

		/// <summary>
		/// Mercury
		/// </summary>
		protected CelestialObject mercury;

		/// <summary>
		/// Venus
		/// </summary>
		protected CelestialObject venus;

		/// <summary>
		/// Earth
		/// </summary>
		protected CelestialObject earth;

		/// <summary>
		/// Moon
		/// </summary>
		protected CelestialObject moon;

		/// <summary>
		/// Mars
		/// </summary>
		protected CelestialObject mars;

		/// <summary>
		/// Jupiter
		/// </summary>
		protected CelestialObject jupiter;

		/// <summary>
		/// Saturn
		/// </summary>
		protected CelestialObject saturn;

		/// <summary>
		/// Uranus
		/// </summary>
		protected CelestialObject uranus;

		/// <summary>
		/// Neptune
		/// </summary>
		protected CelestialObject neptune;

		/// <summary>
		/// Solar system
		/// </summary>
		protected List<CelestialObject> solarSystem = new List<CelestialObject>();

		/// <summary>
		/// Solar system. For derived classes.
		/// </summary>
		protected virtual List<CelestialObject> SolarSystem
		{
			get
			{
				return(solarSystem);
			}
		}

		/// <summary>
		/// Timer that handles planet movement
		/// </summary>
		protected System.Threading.Timer timer;

		/// <summary>
		/// Camera for the solar system view
		/// </summary>
		protected Camera camera1;

		/// <summary>
		/// Camera for the earth view.
		/// </summary>
		protected Camera camera2;

		/// <summary>
		/// Earth's view form
		/// </summary>
		protected Form earthView = new Form();


		/// <summary>
		/// Last recorded mouse location
		/// </summary>
		protected int lastMouseX;
		protected int lastMouseY;


		protected Text2D text = new Text2D("Test");

		
		/// <summary>
		/// Creates a new Solar System view
		/// </summary>
		public D3DTest()
		{
			this.ClientSize = new System.Drawing.Size(640,480);
			this.Text = "Solar System Demo";

			// Initialize universe
			InitializeUniverse();

			// camera1 and camera2 only exist after InitializeUniverse has run, so this line and
			// everything below must stay after that call.
			this.Controls.Add(camera1.ViewPort);

			// Set up a timer
			timer = new System.Threading.Timer(new TimerCallback(OnTime));

			// Update every 30 millisecond
			timer.Change(0, 30);

			// Add event listeners to the viewport
			camera1.ViewPort.KeyDown += new KeyEventHandler(OnKeyDown);
			camera1.ViewPort.MouseMove += new MouseEventHandler(OnMouseMove);

			// The first drag is measured from the form's centre until a mouse move has been seen.
			lastMouseX = (this.Width / 2);
			lastMouseY = (this.Height / 2);

			earthView.Controls.Add(camera2.ViewPort);
			earthView.Show();

			// Rendering starts only after both viewports are placed on their forms.
			camera1.StartRendering();
			camera2.StartRendering();
		}


		/// <summary>
		/// Get called on interval
		/// </summary>
		/// <param name="state"></param>
		protected void OnTime(object state)
		{
			// This runs on a thread pool thread every 30 ms, not on the UI thread. The list is
			// only filled during start-up.
			foreach(CelestialObject o in solarSystem)
			{
				o.DoMovement();
			}
		}
	
		/// <summary>
		/// Gets called when a key is pressed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void OnKeyDown(object sender, KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Space:
				break;

				case Keys.D1:
					// The sun is added first, so its fill mode decides the toggle. Every object is
					// then set to the same mode, which keeps them in step.
					if(((Mesh)solarSystem[0].celestialObject).FillMode == FillMode.Solid)
					{
						foreach(CelestialObject o in solarSystem)
						{
							((Mesh)o.celestialObject).FillMode = FillMode.Point;
						}
					}
					else
					{
						foreach(CelestialObject o in solarSystem)
						{
							((Mesh)o.celestialObject).FillMode = FillMode.Solid;
						}
					}
				break;
				
				case Keys.D2:
					// Same toggle rule as above: the sun's axes flag decides the new value for all
					// objects.
					if(((Object3D)solarSystem[0].celestialObject).ShowAxes)
					{
						foreach(CelestialObject o in solarSystem)
						{
							((Object3D)o.celestialObject).ShowAxes = false;
						}
					}
					else
					{
						foreach(CelestialObject o in solarSystem)
						{
							((Object3D)o.celestialObject).ShowAxes = true;
						}
					}

				break;

			}

			if(e.KeyCode == Keys.A)
			{
				camera1.Translate(0.0f, 0.0f, 1.0f);
			}

			if(e.KeyCode == Keys.D)
			{
				camera1.Translate(0.0f, 0.0f, -1.0f);
			}

			if(e.KeyCode == Keys.W)
			{
				camera1.Translate(1.0f, 0.0f, 0.0f);
			}

			if(e.KeyCode == Keys.S)
			{
				camera1.Translate(-1.0f, 0.0f, 0.0f);
			}

			if(e.KeyCode == Keys.F1)
			{
				sun.Dispose();
			}
		}
		
		/// <summary>
		/// Gets called when the mouse is moved
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void OnMouseMove(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				// Calculate deltas
				float deltaX = ((float)e.X - lastMouseX);
				// Width / 2 is integer division. With a half-width of 320, a 32-pixel drag gives
				// 32 / 320 * 90 = 9 degrees, so dragging across half the form turns the camera 90
				// degrees.
				deltaX /= (this.Width / 2);
				deltaX *= 90;
				float deltaY = ((float)e.Y - lastMouseY);
				deltaY /= (this.Height / 2);
				deltaY *= 90;
				
				camera1.RotateY(-(deltaX));
				camera1.RotateZ(deltaY);
				// Storing the current position makes the next delta relative to this event, so
				// rotation is not counted twice.
				lastMouseX = e.X;
				lastMouseY = e.Y;
			}
			else
			{
				// The position is tracked even without a button held, so pressing the button does
				// not cause a jump from an old position.
				lastMouseX = e.X;
				lastMouseY = e.Y;
			}
		}

		/// <summary>
		/// Dispose of used resources
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}


		/// <summary>
		/// Initializes the universe
		/// </summary>
		protected virtual void InitializeUniverse()
		{
			// Planet distances are offsets from this value. For example, Earth sits at 25 + 8 =
			// 33.
			float earthPosition = 25;

			// Create universe
			universe = new Reference();

			// Create reference to figure out the screen coordinates of the mouse
			screenReference = new Reference();


			// Create celestial objects

			// Sun
			sun = new CelestialObject(20.0f, Color.Yellow, "Sun", universe);
			// The sun must stay at index 0 because OnKeyDown reads solarSystem[0] for its toggles.
			solarSystem.Add(sun);

			// Mercury
			mercury = new CelestialObject(0.5f, Color.Brown, "Mercury", universe);
			solarSystem.Add(mercury);
			// orbit and rotation are applied once per timer tick. A negative value turns the other
			// way.
			mercury.orbit = -0.2f;
			mercury.rotation = 1;
			((Object3D)mercury.celestialObject).Translate(earthPosition, 1, 0);

			// Venus 
			venus = new CelestialObject(1.1f, Color.Gray, "Venus", universe);
			solarSystem.Add(venus);
			venus.orbit = 2.0f;
			venus.rotation = -0.7f;
			((Object3D)venus.celestialObject).Translate(earthPosition + 5, -0.5f, 0);

			// Earth
			earth = new CelestialObject(1.3f, Color.Blue, "Earth", universe);
			solarSystem.Add(earth);
			earth.orbit = 1.0f;
			earth.rotation = 0.8f;
			((Object3D)earth.celestialObject).Translate(earthPosition + 8, 0, 0);
			((Object3D)earth.celestialObject).RotateZ(15);

			// Moon
			moon = new CelestialObject(0.4f, Color.White, "Moon", ((Object3D)earth.celestialObject));
			// The moon's parent is Earth's sphere, so it follows Earth's orbit and spin as well as
			// its own orbit. Its rotation stays 0.
			solarSystem.Add(moon);
			moon.orbit = 1.0f;
			((Object3D)moon.reference).RotateZ(45);
			((Object3D)moon.celestialObject).Translate(2, 0, 0);

			// Mars
			mars = new CelestialObject(0.8f, Color.Red, "Mars", universe);
			solarSystem.Add(mars);
			mars.orbit = 0.9f;
			mars.rotation = -0.7f;
			((Object3D)mars.celestialObject).Translate(earthPosition + 13, -0.3f, 0); 

			// Jupiter
			jupiter = new CelestialObject(10, Color.RosyBrown, "Jupiter", universe);
			solarSystem.Add(jupiter);
			jupiter.orbit = 0.4f;
			jupiter.rotation = -0.3f;
			((Object3D)jupiter.celestialObject).Translate(earthPosition + 30, -0.3f, 0);

			// Saturn
			saturn = new CelestialObject(6, Color.Ivory, "Saturn", universe);
			solarSystem.Add(saturn);
			saturn.orbit = -0.2f;
			saturn.rotation = -0.4f;
			((Object3D)saturn.celestialObject).Translate(earthPosition + 43, 0.2f, 0);
			((Object3D)saturn.celestialObject).RotateZ(-20.0f);

			// Uranus
			uranus = new CelestialObject(3.1f, Color.Turquoise, "Uranus", universe);
			solarSystem.Add(uranus);
			uranus.orbit = 0.1f;
			uranus.rotation = -0.35f;
			((Object3D)uranus.celestialObject).Translate(earthPosition + 57, 0, 0);

			// Neptune
			neptune = new CelestialObject(3, Color.Indigo, "Neptune", universe);
			solarSystem.Add(neptune);
			neptune.orbit = 0.07f;
			neptune.rotation = 0.3f;
			((Object3D)neptune.celestialObject).Translate(earthPosition + 70, 1, 0);


			// Screen objects
			screenReference.AddChild(new Text2D("balbal"));

			screenReference.AddChild(new Sphere(10,20,20));
			screenReference.AddChild(new Sphere(20,20,20));

			// Add cameras
			camera1 = new Camera(new D3DRenderingEngine(), universe);
			camera1.FarClipDistance = 1000.0f;
			camera1.Translate(-100, 0.0001f, 0.0001f);
			// Overlays under screenReference are drawn through camera1 only.
			camera1.ScreenRoot = screenReference;
			camera1.Picking = true;

			camera2 = new Camera(new D3DRenderingEngine(), universe);
			camera2.FarClipDistance = 1000.0f;

			universe.AddChild(camera1);

			// The label is a child of the sun's sphere, so it follows the sun.
			sun.celestialObject.AddChild(text);
			// camera2 hangs under Earth's sphere, so the second window moves and spins with Earth.
			earth.celestialObject.AddChild(camera2);
		}
	

		/// <summary>
		/// Called when executed
		/// </summary>
		private static void Main()
		{
			// The using block disposes the form once Application.Run returns.
			using (D3DTest frm = new D3DTest())
			{
				frm.Show();
				Application.Run(frm);
			}
		}

		/// <summary>
		/// Class used for celestial objects. It has a reference between the
		/// actualy mesh and the celestial object mesh to make movement
		/// easier.
		/// </summary>
		protected class CelestialObject
		{
			/// <summary>
			/// Rotation speed
			/// </summary>
			public float rotation = 0.0f;

			/// <summary>
			/// Orbit speed
			/// </summary>
			public float orbit = 0.0f;


			/// <summary>
			/// Mesh of the celestial object
			/// </summary>
			public Sphere celestialObject;
			
			/// <summary>
			/// Reference to the celestialObject
			/// </summary>
			public Reference reference;


			/// <summary>
			/// Creates a new CelestialObject
			/// </summary>
			/// <param name="radius"></param>
			/// <param name="color"></param>
			/// <param name="name"></param>
			/// <param name="parent"></param>
			public CelestialObject(float radius, Color color, string name, Object3D parent)
			{
				celestialObject = new Sphere(radius, 20, 20);

				reference = new Reference();
				reference.AddChild(celestialObject);
				// The reference is placed at the parent's position, so turning it swings the
				// translated sphere around the parent.
				reference.MoveTo(parent.Position);

				celestialObject.Color = color;
				celestialObject.Name = name;

				parent.AddChild(reference);
			}


			/// <summary>
			/// Moves the celestial object on its orbit and rotates it
			/// </summary>
			public void DoMovement()
			{
				// Turning the reference moves the sphere along its orbit. Turning the sphere spins
				// it on its own axis.
				reference.RotateY(orbit);
				celestialObject.RotateY(rotation);
			}


			/// <summary>
			/// Disposes all objects
			/// </summary>
			public void Dispose()
			{
				celestialObject.Dispose();
			}
		}
	}
}
