using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;

using Motr3D;
using Motr3D.Primitives;

namespace Motr3DD3DImplementation
{
	/// <summary>
	/// Very basic Direct3D demo.
	/// </summary>
	public class D3DDemo : Form
	{
		protected Form earthView = new Form();
		
		protected Reference universe;
		protected Reference screenReference;
		
		protected class CelestialObject
		{
			public Sphere celestialObject;
			public Reference reference;
			public float rotation = 0;
			public float orbit = 0;
			public CelestialObject( float radius, Color color, string name, Object3D parent)
			{
				celestialObject = new Sphere( radius, 20, 20 );
				reference = new Reference();
				reference.AddChild(celestialObject);
				celestialObject.Color = color;
				celestialObject.Name = name;
				parent.AddChild(reference);
			}
			
			public virtual void DoMovement()
			{
				reference.RotateY(orbit);
				celestialObject.RotateY(rotation);
			}
			
			public void Dispose()
			{
				celestialObject.Dispose();
			}
		}
		
		protected CelestialObject sun;
		protected CelestialObject mercury;
		
		protected CelestialObject venus;
		protected CelestialObject earth;
		protected CelestialObject moon;
		protected CelestialObject mars;
		protected CelestialObject jupiter;
		protected CelestialObject saturn;
		protected CelestialObject uranus;
		protected CelestialObject neptune;
		
		protected virtual List<CelestialObject> SolarSystem
		{
			get
			{
				return solarSystem;
			}
		}
		
		protected List<CelestialObject> solarSystem = new List<CelestialObject>();
		
		public D3DDemo()
		{
			ClientSize = new Size(640, 480);
			Text = "Solar System Demo";
			
			InitializeUniverse();
			
			Controls.Add( camera1.ViewPort );
			
			timer = new System.Threading.Timer( new TimerCallback( OnTime ) );
			timer.Change( 0, 30 );
			
			camera1.ViewPort.KeyDown += new KeyEventHandler( OnKeyDown );
			camera1.ViewPort.MouseMove += new MouseEventHandler( OnMouseMove );
			
			lastMouseX = Width / 2;
			lastMouseY = Height / 2;
			
			earthView.Controls.Add(camera2.ViewPort);
			earthView.Show();
			
			camera1.StartRendering();
			camera2.StartRendering();
			
		}
		
		protected System.Threading.Timer timer;
		
		protected void OnTime(object state)
		{
			foreach( CelestialObject celestialObject in solarSystem )
				celestialObject.DoMovement();
		}
		
		protected Camera camera1;
		protected Camera camera2;
		
		protected int lastMouseX;
		protected int lastMouseY;
			
		protected void OnKeyDown( object sender, KeyEventArgs e )
		{
			switch( e.KeyCode )
			{
				case Keys.Space:
					break;
				
				case Keys.D1:
				
					if( solarSystem[0].celestialObject.FillMode == Motr3D.FillMode.Solid )
					{
						foreach( CelestialObject celestialObject in solarSystem )
							celestialObject.celestialObject.FillMode = Motr3D.FillMode.WriteFrame;
					}
					else
					{
						foreach( CelestialObject celestialObject in solarSystem )
							celestialObject.celestialObject.FillMode = Motr3D.FillMode.Solid;
					}
					break;
				
				case Keys.D2:
					
					if( solarSystem[0].celestialObject.ShowAxes )
					{
						foreach( CelestialObject celestialObject in solarSystem )
							celestialObject.celestialObject.ShowAxes = false;
					}
					else
					{
						foreach( CelestialObject celestialObject in solarSystem )
							celestialObject.celestialObject.ShowAxes = true;
					}
					
					break;
			}
			
			if( e.KeyCode == Keys.A )
			{
				camera1.DirectionnalTranslate(0, 0, 1);
			}
			
			if( e.KeyCode == Keys.D )
			{
				camera1.DirectionnalTranslate(0, 0, -1);
			}
			
			if( e.KeyCode == Keys.W )
			{
				camera1.DirectionnalTranslate(1, 0, 0);
			}
			
			if( e.KeyCode == Keys.S )
			{
				camera1.DirectionnalTranslate(-1, 0, 0);
			}
			
			if( e.KeyCode == Keys.F1 )
				sun.Dispose();
		}
		
		protected void OnMouseMove( object sender, MouseEventArgs e )
		{
			if( e.Button == MouseButtons.Left )
			{
				float rotationYRatio = e.X - lastMouseX;
				rotationYRatio /= this.Width / 2;
				rotationYRatio *= 90;
				
				float rotationXRatio = e.Y - lastMouseY;
				rotationXRatio /= this.Height / 2;
				rotationXRatio *= 90;
				
				camera1.RotateZ( rotationXRatio );
				camera1.RotateY( -rotationYRatio );
				
				lastMouseX = e.X;
				lastMouseY = e.Y;
			}
			else
			{
				lastMouseX = e.X;
				lastMouseY = e.Y;
			}
		}
		
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		
		protected virtual void InitializeUniverse()
		{
			float initialTranslation = 25;
			
			universe = new Reference();
			
			// Root and renference
			screenReference = new Reference();
			
			sun = new CelestialObject( 20, Color.Yellow, "Sun", universe );
			solarSystem.Add(sun);
			
			// MERCURY
			mercury = new CelestialObject( 0.5f, Color.Brown, "Mercury", universe );
			solarSystem.Add( mercury );
			
			mercury.orbit = -0.2f;
			mercury.rotation = 1;
			
			mercury.celestialObject.Translate( initialTranslation, 1, 0);
			
			// Venus
			venus = new CelestialObject( 1.1f, Color.Gray, "Venus", universe );
			solarSystem.Add(venus);
			
			venus.orbit = 2;
			venus.rotation = -0.7f;
			
			venus.celestialObject.Translate( initialTranslation + 5, -0.5f, 0);
			
			// Earth
			earth = new CelestialObject( 1.3f, Color.Blue, "Earth", universe );
			solarSystem.Add( earth );
			
			earth.orbit = 0;
			earth.rotation = 0;
			
			earth.celestialObject.Translate( initialTranslation + 8, 0, 0);
			earth.celestialObject.RotateZ( 15 );
			
			// Moon
			moon = new CelestialObject( 0.4f, Color.White, "Moon", earth.celestialObject );
			solarSystem.Add( moon );
			
			moon.orbit = -1;
			moon.reference.RotateX(45);
			
			moon.celestialObject.Translate( 0, 0, 2 );
			
			// Mars
			mars = new CelestialObject( 0.8f, Color.Red, "Mars", universe );
			solarSystem.Add( mars );
			
			mars.orbit = 0.9f;
			mars.rotation = -0.7f;
			
			mars.celestialObject.Translate( initialTranslation + 13, -0.3f, 0);

			// Jupiter
			jupiter = new CelestialObject( 10, Color.RosyBrown, "Jupiter", universe );
			solarSystem.Add( jupiter );
			
			jupiter.orbit = 0.4f;
			jupiter.rotation = -0.3f;
			
			jupiter.celestialObject.Translate( initialTranslation + 30, -0.3f, 0);

			// Saturn
			saturn = new CelestialObject( 6, Color.Ivory, "Saturn", universe );
			solarSystem.Add( saturn );
			
			saturn.orbit = -0.2f;
			saturn.rotation = -0.4f;
			
			saturn.celestialObject.Translate( initialTranslation + 43, 0.2f, 0);
			saturn.celestialObject.RotateZ(-20);
			
			// Uranus
			uranus = new CelestialObject( 3.1f, Color.Turquoise, "Uranus", universe );
			solarSystem.Add( uranus );
			
			uranus.orbit = 0.1f;
			uranus.rotation = -0.35f;
			
			uranus.celestialObject.Translate( initialTranslation + 57f, 0, 0);

			// Neptune
			neptune = new CelestialObject( 3, Color.Indigo, "Neptune", universe );
			solarSystem.Add( neptune );
			
			neptune.orbit = 0.07f;
			neptune.rotation = 0.3f;
			
			neptune.celestialObject.Translate( initialTranslation + 70, 1, 0);
			
			screenReference.AddChild( new Text2D( "balbal" ) );
			screenReference.AddChild( new Sphere( 10, 20, 20 ) );
			screenReference.AddChild( new Sphere( 20, 20, 20 ) );
			
			screenReference.Translate(150, 150, 0);
			
			// First camera
			camera1 = new Camera( new D3DRenderingEngine(), universe );
			camera1.FarClipDistance = 1000;
			camera1.Translate(-100, 0.0001f, 0.0001f);
			camera1.ScreenRoot = screenReference;
			camera1.Picking = true;
			
			// Second camera
			camera2 = new Camera( new D3DRenderingEngine(), universe );
			
			camera2.FarClipDistance = 1000;

			universe.AddChild( camera1 );
			earth.celestialObject.AddChild( camera2 );
		}
		
		
		[STAThread]
		static void Main()
		{
			using (D3DDemo demo = new D3DDemo())
			{
				demo.Show ();
				Application.Run(demo);
			}
		}
	}
}
