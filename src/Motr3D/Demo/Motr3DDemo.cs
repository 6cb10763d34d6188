/*
 * Builds a solar system of Planet objects under one Reference, with two cameras. A free camera is
 * shown in the main form, and a second camera attached to Earth is shown in its own window. Keys 1
 * and 2 flip fill mode and axes for every listed object, and A, D, W and S move the free camera.
 * Dragging with the left button turns the free camera. The scene and both cameras are made in
 * InitializeUniverse, which the constructor runs before the viewports take the cameras.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;

using Motr3D;
using Motr3D.Primitives;

namespace Motr3D.Demo
{
	/// <summary>
	/// Very basic solar system demo.
	/// </summary>
	public class Motr3DDemo : Form
	{
		protected Form earthView = new Form();
		
		protected Reference universe;
		
		protected Planet sun;
		protected Planet mercury;
		
		protected Planet venus;
		protected Planet earth;
		protected Planet moon;
		protected Planet mars;
		protected Planet jupiter;
		protected Planet saturn;
		protected Planet uranus;
		protected Planet neptune;
		
		protected virtual List<Planet> SolarSystem
		{
			get
			{
				return solarSystem;
			}
		}
		
		/// <summary>
		/// Filled by InitializeUniverse in creation order, so index 0 is the sun; the key toggles
		/// read the sun's state.
		/// </summary>
		protected List<Planet> solarSystem = new List<Planet>();
		
		public Motr3DDemo( IMotr3DImplementation implementation )
		{
			ClientSize = new Size(640, 480);
			Text = "Solar System Demo";
			
			// Must come first: it creates camera1 and camera2, which the viewports below take.
			InitializeUniverse();
			
			viewport1 = new Motr3DViewport( implementation );
			viewport1.Dock = DockStyle.Fill;
			viewport1.AddCameras( camera1 );
			Controls.Add( viewport1 );
			
			camera1.KeyDown += new KeyEventHandler( OnKeyDown );
			camera1.MouseMove += new MouseEventHandler( OnMouseMove );
			
			// Starts the drag reference at the form's centre.
			lastMouseX = Width / 2;
			lastMouseY = Height / 2;
			
			// The Earth window renders through an implementation of its own, as each camera had its engine
			viewport2 = new Motr3DViewport( (IMotr3DImplementation)Activator.CreateInstance( implementation.GetType() ) );
			viewport2.Dock = DockStyle.Fill;
			viewport2.AddCameras( camera2 );
			earthView.Controls.Add( viewport2 );
			earthView.Show();
		}
		
		protected Motr3DViewport viewport1;
		protected Motr3DViewport viewport2;
		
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
				
					// The sun's current mode decides the new one, and every listed object gets it,
					// so objects that differed before end up alike.
					if( solarSystem[0].FillMode == Motr3D.FillMode.Solid )
					{
						foreach( Planet celestialObject in solarSystem )
							celestialObject.FillMode = Motr3D.FillMode.Wireframe;
					}
					else
					{
						foreach( Planet celestialObject in solarSystem )
							celestialObject.FillMode = Motr3D.FillMode.Solid;
					}
					break;
				
				case Keys.D2:
					
					if( solarSystem[0].ShowAxes )
					{
						foreach( Planet celestialObject in solarSystem )
							celestialObject.ShowAxes = false;
					}
					else
					{
						foreach( Planet celestialObject in solarSystem )
							celestialObject.ShowAxes = true;
					}
					
					break;
			}
			
			// A and D pass a move on the third argument of DirectionnalTranslate, W and S on the
			// first, one unit per key event.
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
				// Converts the drag distance to a share of half the form, scaled to 90 degrees: on
				// a 640-wide form a 32-pixel move gives 32 / 320 * 90 = 9. Width / 2 is integer
				// division.
				float rotationYRatio = e.X - lastMouseX;
				rotationYRatio /= this.Width / 2;
				rotationYRatio *= 90;
				
				float rotationXRatio = e.Y - lastMouseY;
				rotationXRatio /= this.Height / 2;
				rotationXRatio *= 90;
				
				// A vertical drag turns the camera about Z, and a horizontal drag turns it about Y
				// with the sign flipped.
				camera1.RotateZ( rotationXRatio );
				camera1.RotateY( -rotationYRatio );
				
				lastMouseX = e.X;
				lastMouseY = e.Y;
			}
			else
			{
				// Tracking the pointer while no button is held keeps the next drag from jumping by
				// the distance moved in between.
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
			// This is Mercury's orbit distance; each later planet adds its own offset to it.
			float initialTranslation = 25;
			
			universe = new Reference();
			
			// Each planet turns its orbit by period / 2 a step: the period is twice the orbit step
			sun = new Planet( "Sun", Color.Yellow, 20, 0, 0, 0, 0 );
			universe.AddChild( sun );
			solarSystem.Add(sun);
			
			// MERCURY
			mercury = new Planet( "Mercury", Color.Brown, 0.5f, 0, 1, initialTranslation, -0.2f * 2 );
			universe.AddChild( mercury );
			solarSystem.Add( mercury );
			
			// Venus
			venus = new Planet( "Venus", Color.Gray, 1.1f, 0, -0.7f, initialTranslation + 5, 2 * 2 );
			universe.AddChild( venus );
			solarSystem.Add(venus);
			
			// Earth
			earth = new Planet( "Earth", Color.Blue, 1.3f, 15, 0, initialTranslation + 8, 0 );
			universe.AddChild( earth );
			solarSystem.Add( earth );
			
			// Moon
			moon = new Planet( "Moon", Color.White, 0.4f, 0, 0, 2, -1 * 2 );
			// Hung from Earth so it follows Earth, yet still listed so the key toggles reach it.
			earth.AddChildToPlanet( moon );
			solarSystem.Add( moon );
			
			moon.RotateX(45);
			
			// Mars
			mars = new Planet( "Mars", Color.Red, 0.8f, 0, -0.7f, initialTranslation + 13, 0.9f * 2 );
			universe.AddChild( mars );
			solarSystem.Add( mars );

			// Jupiter
			jupiter = new Planet( "Jupiter", Color.RosyBrown, 10, 0, -0.3f, initialTranslation + 30, 0.4f * 2 );
			universe.AddChild( jupiter );
			solarSystem.Add( jupiter );

			// Saturn
			saturn = new Planet( "Saturn", Color.Ivory, 6, -20, -0.4f, initialTranslation + 43, -0.2f * 2 );
			universe.AddChild( saturn );
			solarSystem.Add( saturn );
			
			// Uranus
			uranus = new Planet( "Uranus", Color.Turquoise, 3.1f, 0, -0.35f, initialTranslation + 57f, 0.1f * 2 );
			universe.AddChild( uranus );
			solarSystem.Add( uranus );

			// Neptune
			neptune = new Planet( "Neptune", Color.Indigo, 3, 0, 0.3f, initialTranslation + 70, 0.07f * 2 );
			universe.AddChild( neptune );
			solarSystem.Add( neptune );
			
			// First camera
			camera1 = new Camera( universe );
			camera1.FarClipDistance = 1000;
			// Moves the free camera to about -100 on X.
			camera1.Translate(-100, 0.0001f, 0.0001f);
			
			// Second camera
			camera2 = new Camera( universe );
			
			camera2.FarClipDistance = 1000;

			universe.AddChild( camera1 );
			// camera2 travels with Earth; it is the camera shown in the Earth window.
			earth.AddChildToPlanet( camera2 );
		}
	}
}
