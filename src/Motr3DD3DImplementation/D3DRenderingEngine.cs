using System;
using System.Collections.Generic;
using System.Collections ;
using System.Drawing;
using System.Drawing.Drawing2D ;
using System.Drawing.Imaging ;
using System.Windows.Forms;
using Motr3D;
using Motr3D.Primitives ;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Motr3DD3DImplementation
{
	/// <summary>
	/// The DirectX implementation off the Rendering Engine.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This engine uses Microsoft's DirectX (DirectX Managed) for 3D hardware acceleration
	/// through Direct3D.
	/// </para>
	/// </remarks>
	public class D3DRenderingEngine : RenderingEngine
	{
		/// <summary>
		/// Gets or sets the fill mode to be used for the rendering process.
		/// </summary>
		public override Motr3D.FillMode CurrentFillMode
		{
			get
			{
				switch(device.RenderState.FillMode)
				{
					case Microsoft.DirectX.Direct3D.FillMode.Solid:
					{
						return Motr3D.FillMode.Flat ;
					}
					case Microsoft.DirectX.Direct3D.FillMode.WireFrame:
					{
						return Motr3D.FillMode.WireFrame ;
					}
					case Microsoft.DirectX.Direct3D.FillMode.Point: 
					{
						return Motr3D.FillMode.Points ;
					}
					default: 
					{
						return Motr3D.FillMode.Undefined ;
					}
				}
			}
			set
			{
				// Values with no Direct3D match, such as Undefined, leave the current fill mode
				// unchanged.
				switch(value)
				{
					case Motr3D.FillMode.Points:
					{
						device.RenderState.FillMode = Microsoft.DirectX.Direct3D.FillMode.Point ;
						break ;
					}
					case Motr3D.FillMode.WireFrame:
					{
						device.RenderState.FillMode = Microsoft.DirectX.Direct3D.FillMode.WireFrame ;
						break ;
					}
					case Motr3D.FillMode.Flat:
					{
						device.RenderState.FillMode = Microsoft.DirectX.Direct3D.FillMode.Solid ;
						break ;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the culling mode to be used in rendering.
		/// </summary>
		public override CullMode CurrentCullMode
		{
			get
			{
				switch(device.RenderState.CullMode)
				{
					case Cull.Counterclockwise:
					{
						return CullMode.CounterClockwise ;
					}
					case Cull.Clockwise:
					{
						return CullMode.ClockWise ;
					}
					case Cull.None:
					{
						return CullMode.None ;
					}
					default: 
					{
						return CullMode.Undefined ;
					}
				}
			}
			set
			{
				// Values with no Direct3D match, such as Undefined, leave the current cull mode
				// unchanged.
				switch(value)
				{
					case CullMode.CounterClockwise:
					{
						device.RenderState.CullMode = Cull.Counterclockwise ;
						break ;
					}
					case CullMode.ClockWise:
					{
						device.RenderState.CullMode = Cull.Clockwise ;
						break ;
					}
					case CullMode.None:
					{
						device.RenderState.CullMode = Cull.None ;
						break ;
					}
				}
			}

		}

		/// <summary>
		/// Gets or sets the base rendering device.
		/// </summary>
		protected Microsoft.DirectX.Direct3D.Device device ;
		/// <summary>
		/// Gets or sets the presentation parameters.
		/// </summary>
		protected PresentParameters presentParameters;
		/// <summary>
		/// Gets or sets the render result texture.
		/// </summary>
		protected Texture renderResult ;
		/// <summary>
		/// Gets or sets the screen space render result.
		/// </summary>
		protected Texture screenSpaceRenderResult ;
		/// <summary>
		/// Gets or sets the render target.
		/// </summary>
		protected Microsoft.DirectX.Direct3D.Surface renderTarget ;
		/// <summary>
		/// Gets or sets the target for the screen space render result. This is
		/// used to create the texture that can be rendered in front of how the 
		/// 3D space is rendered.
		/// </summary>
		protected Microsoft.DirectX.Direct3D.Surface screenSpaceRenderTarget ;
		/// <summary>
		/// Gets or sets the default rendering target.
		/// </summary>
		protected Microsoft.DirectX.Direct3D.Surface defaultRenderTarget ;

		/// <summary>
		///  Gets or sets how the rendering engine treats lighting.
		/// </summary>
		public override Lighting EnableLighting
		{
			get
			{
				// There are only two states. Direct3D lighting on maps to Discrete and off maps to
				// Normal, and any value other than Discrete turns lighting off.
				if(device.RenderState.Lighting)
				{
					return Lighting.Discrete ;
				}
				return Lighting.Normal ;
			}
			set
			{
				if(value == Lighting.Discrete)
				{
					device.RenderState.Lighting = true ;
				}
				else
				{
					device.RenderState.Lighting = false ;
				}
			}
		}


		/// <summary>
		/// Gets or sets whether to do rendering in screen space or not.
		/// </summary>
		public override bool RenderInScreenSpace
		{
			get
			{
				return renderInScreenSpace;
			}
			set
			{
				if(value == true)
				{
					// The screen-space target draws into an A8R8G8B8 texture that
					// DisplayScreenSpaceRender blends over the frame.
					device.SetRenderTarget(0, screenSpaceRenderTarget );
				}
				else
				{
					device.SetRenderTarget(0, defaultRenderTarget );
				}
			}
		}

		/// <summary>
		/// Releases the resources used by the engine and the DirectX device.
		/// </summary>
		/// <param name="disposing">true to release the managed resources.</param>
		protected override void Dispose(bool disposing)
		{
			if(!(disposed))
			{
				if(disposing)
				{
					// Implementations are released before the device, because their buffers,
					// meshes, sprites and fonts were created on it.
					InvalidateAllImplementations() ;
					device.Dispose() ;
				}
			}
		}

		/// <summary>
		/// Initializes the DirectX rendering engine in a Windows Form. The method prepares the DirectX 3D device
		/// and the render targets.
		/// </summary>
		/// <remarks>
		/// The engine uses the appropriate hardware or software vertex processing mechanism
		/// depending on the supporting hardware.
		/// </remarks>
		public override void InitializeRenderingEngine ()
		{
			Microsoft.DirectX.Direct3D.Caps caps = Manager.GetDeviceCaps ( Manager.Adapters.Default.Adapter, DeviceType.Hardware ) ;
			CreateFlags flags ;
			// Each initialization makes a fresh hidden control. The device is created against it,
			// while DisplayRender presents frames to viewPort.
			if(renderingControl != null)
			{
				renderingControl.Dispose();
			}
			renderingControl = new System.Windows.Forms.Control ();
			renderingControl.CreateControl();
			// Falls back to software vertex processing when the adapter has no hardware transform
			// and lighting.
			if(caps.DeviceCaps.SupportsHardwareTransformAndLight)
			{
				flags = CreateFlags.HardwareVertexProcessing ;
			}
			else
			{
				flags = CreateFlags.SoftwareVertexProcessing ;
			}
			presentParameters = new PresentParameters () ; 
			presentParameters.BackBufferFormat = Format.X8R8G8B8 ;
			presentParameters.SwapEffect = SwapEffect.Discard ;
			presentParameters.Windowed = true ;
			presentParameters.EnableAutoDepthStencil = true ;
			presentParameters.AutoDepthStencilFormat = DepthFormat.D16 ;
			// Makes the back buffer lockable, so GetLastRender can read it back.
			presentParameters.PresentFlag = PresentFlag.LockableBackBuffer ;
			// Presents without waiting for the vertical retrace.
			presentParameters.PresentationInterval = PresentInterval.Immediate ;
			// The back buffer is renderWidth by renderHeight, not the control's size.
			// PickPrimitives scales mouse positions by these values.
			presentParameters.BackBufferHeight = renderHeight ;
			presentParameters.BackBufferWidth = renderWidth ;
			device = new Microsoft.DirectX.Direct3D.Device ( 0 , DeviceType.Hardware , renderingControl , flags , presentParameters );
			
			renderResult = new Texture ( device , renderWidth , renderHeight ,1 , Usage.RenderTarget , Format.X8R8G8B8 , Pool.Default );
			renderTarget = renderResult.GetSurfaceLevel(0);

			// Keeps the device's own target, so RenderInScreenSpace can switch back to it.
			defaultRenderTarget = device.GetRenderTarget(0);
			// A8R8G8B8 keeps alpha so the screen-space layer can be blended; the main render
			// texture uses X8R8G8B8, which has none.
			screenSpaceRenderResult = new Texture ( device , renderWidth , renderHeight , 1 , Usage.RenderTarget , Format.A8R8G8B8 , Pool.Default );
			screenSpaceRenderTarget = screenSpaceRenderResult.GetSurfaceLevel(0);
			// Primitive vertex arrays are uploaded as PositionColored, so Vertex must match its
			// layout of position followed by a packed ARGB colour.
			device.VertexFormat = CustomVertex.PositionColored.Format;
			device.DeviceReset += new EventHandler(DeviceReseted);

		}
		/// <summary>
		/// Event raised when the device has been reset
		/// </summary>
		/// <param name="sender"> the sender of the event </param>
		/// <param name="args"> the args associated with the event.</param>
		protected virtual void DeviceReseted (object sender , EventArgs args)
		{
			// the device raising the event is replaced once its handler has returned
			viewPort.BeginInvoke(new MethodInvoker(ResetRenderingEngine));
		}

		/// <summary>
		/// This function resets the direct3d device and rebuilds all resources.
		/// </summary>
		public override void ResetRenderingEngine ()
		{
			// Cached implementations are dropped first, since every one of them was made on the
			// old device.
			InvalidateAllImplementations();
			if(device != null)
			{
				// Surfaces are released before the textures they came from, and all of them before
				// the device.
				renderTarget.Dispose();
				renderResult.Dispose();
				screenSpaceRenderTarget.Dispose();
				screenSpaceRenderResult.Dispose();
				defaultRenderTarget.Dispose();
				device.Dispose();
			}
			InitializeRenderingEngine();
		}
		/// <summary>
		/// Clears the implemntation of the primitive and leaves the primitive
		/// freed for garbage collection
		/// </summary>
		/// <param name="key">the primitive whose implementation is cleared</param>
		protected override void DisposeImplementation (object key)
		{
			// Each kind of implementation made in DrawPrimitive owns Direct3D objects that must be
			// released explicitly. This method leaves the entry in primitiveImplementations.
			object implementation = primitiveImplementations[key];
			if(implementation is VerticesIndicesPair)
			{
				((VerticesIndicesPair)implementation).index.Dispose();
				((VerticesIndicesPair)implementation).vertex.Dispose();
			}
			else if(implementation is SpriteFontPair)
			{
				((SpriteFontPair)implementation).sprite.Dispose();
				((SpriteFontPair)implementation).font.Dispose();
			}
			else if(implementation is Mesh)
			{
				((Mesh)implementation).Dispose();
			}
			else if(implementation is VertexBuffer)
			{
				((VertexBuffer)implementation).Dispose();
			}
		}
		/// <summary>
		/// Clears the render target to the specified color.
		/// </summary>
		/// <param name="color">The Color to be cleared to</param>
		public override void ClearTarget(Color color)
		{
			// Along with the colour, depth is reset to 1.0 (the far plane) and stencil to 0.
			device.Clear( ClearFlags.ZBuffer|ClearFlags.Target , color , 1.0f , 0) ;
		}
		/// <summary>
		/// Begins the rendering process.
		/// </summary>
		public override void BeginRendering ()
		{
			device.BeginScene ();
		}
		
		/// <summary>
		/// Ends the rendering process.
		/// </summary>
		public override void EndRendering ()
		{
			device.EndScene();
		}
		/// <summary>
		/// Renders the result of finished rendering to the screen.
		/// </summary>
		public override void DisplayRender ()
		{
			if(viewPort == null)
				return;
			// Present runs on the viewport's thread. Calls from other threads are marshalled with
			// Invoke and block until it finishes.
			if(viewPort.InvokeRequired)
			{
				viewPort.Invoke(new MethodInvoker(DisplayRender));
			}
			else
			{
				device.Present(viewPort);
			}
		}
		/// <summary>
		/// Renders the scene in 2D.
		/// </summary>
		public override void DisplayScreenSpaceRender ()
		{
			// A sprite is created and released on every call. AlphaBlend lets transparent parts of
			// the screen-space texture show the scene underneath, and the White tint leaves its
			// colours unchanged.
			Sprite spr = new Sprite ( device) ;
			spr.Begin(SpriteFlags.AlphaBlend);
			spr.Draw(screenSpaceRenderResult , new Rectangle( 0 ,0 , renderWidth , renderHeight ) , new Vector3( 0 , 0,0  ) , new Vector3( 0  , 0 , 0 ) , Color.White );
			spr.End();
			spr.Dispose();
		}
		/// <summary>
		/// Draws the primitive on the screen.
		/// </summary>
		/// <param name="p">The primitive to be rendered</param>
		public override void DrawPrimitive(Primitive p)
		{
			// drawLock serializes drawing and the first upload of each primitive.
			lock(drawLock)
			{
				bool setCurrent = false ;
				// On first sight of a primitive, InvalidatedImplementation is subscribed to its
				// change and dispose events, and an implementation is built below.
				if(!primitiveImplementations.ContainsKey(p))
				{
					p.PrimitiveChanged += new System.EventHandler(InvalidatedImplementation);
					p.Disposed += new EventHandler(InvalidatedImplementation);
					setCurrent = true ;
				}
				// Dispatch is on the exact type, so subclasses of these primitives match no branch
				// and draw nothing.
				if( p.GetType() == typeof(Sphere))
				{
					Mesh mesh ;
					if(setCurrent)
					{
						// Face count is Indices.Length / 3, since every three indices form one
						// triangle.
						mesh = new Mesh( p.Indices.Length / 3 , p.Vertices.Length , MeshFlags.WriteOnly , CustomVertex.PositionColored.Format, device);
						mesh.SetVertexBufferData( p.Vertices , LockFlags.None );
						mesh.SetIndexBufferData( p.Indices, LockFlags.None );
						primitiveImplementations.Add(p,mesh);
					}
					else
					{
						mesh = (Mesh)primitiveImplementations[p];
					}
					mesh.DrawSubset(0);
				}
				else if(p.GetType() == typeof(Motr3D.Primitives.Surface))
				{
					Mesh mesh ;
					if(setCurrent)
					{
						// Empty surfaces are not cached, so they are tried again on every draw
						// until they have data.
						if(p.Indices.Length == 0)
							return ; 
						if(p.Vertices.Length == 0)
							return ;
						mesh = new Mesh( p.Indices.Length / 3 , p.Vertices.Length , MeshFlags.Managed , CustomVertex.PositionColored.Format, device);
						mesh.SetVertexBufferData( p.Vertices , LockFlags.None );
						mesh.SetIndexBufferData( p.Indices, LockFlags.None );
						primitiveImplementations.Add(p,mesh);
					}
					else
					{
						mesh = (Mesh)primitiveImplementations[p];
					}
					mesh.DrawSubset(0);
				}
				else if(p.GetType()==typeof(PointList))
				{
					VertexBuffer  buf ;
					if(setCurrent)
					{
						 // Pool.Default buffers are lost on a device reset, which is why
						 // ResetRenderingEngine drops every implementation first.
						 buf  = new VertexBuffer ( typeof ( VertexStruct) , p.Vertices.Length,device, Usage.WriteOnly , CustomVertex.PositionColored.Format , Pool.Default );
						buf.SetData ( p.Vertices , 0 , LockFlags.None );  
						primitiveImplementations.Add(p,  buf );
					}
					else
					{
						 buf  = ( VertexBuffer ) primitiveImplementations[p];
					}
					device.SetStreamSource(0, buf ,0);
					// Draws one point per vertex, with no index buffer.
					device.DrawPrimitives( PrimitiveType.PointList , 0 , p.Vertices.Length);
				}
				else if(p.GetType() == typeof(LineStrip))
				{
					VerticesIndicesPair buf ;
					if(setCurrent)
					{
						buf = new VerticesIndicesPair();
						buf.vertex = new VertexBuffer ( typeof ( VertexStruct) , p.Vertices.Length,device, Usage.WriteOnly , CustomVertex.PositionColored.Format , Pool.Default );
						buf.vertex.SetData ( p.Vertices , 0 , LockFlags.None );
						buf.index = new IndexBuffer ( typeof ( short) , p.Indices.Length , device , Usage.WriteOnly , Pool.Default );
						buf.index.SetData( p.Indices , 0 , LockFlags.None);
						primitiveImplementations.Add(p,  buf);
					}
					else
					{
						buf = ( VerticesIndicesPair ) primitiveImplementations[p];
					}
					device.Indices= buf.index ;
					device.SetStreamSource(0, buf.vertex ,0);
					device.DrawIndexedPrimitives( PrimitiveType.LineList , 0 ,0 , p.Vertices.Length , 0 , p.Vertices.Length-1);
				}
				else if(p.GetType() == typeof(Text2D ))
				{
					Text2D pt = p as Text2D ;
					SpriteFontPair spfp ;
					if(setCurrent)
					{
						spfp = new SpriteFontPair();
						spfp.sprite = new Sprite ( device) ;
						// The Y scale of -1 mirrors the sprite vertically.
						spfp.sprite.Transform = Microsoft.DirectX.Matrix.Scaling ( 1 , -1 , 1 ) ;
						spfp.font = new Microsoft.DirectX.Direct3D.Font ( device , pt.Font );
						primitiveImplementations.Add (p , spfp );
					}
					else
					{
						spfp = (SpriteFontPair ) primitiveImplementations [p] ;
					}
					Microsoft.DirectX.Matrix mat = Microsoft.DirectX.Matrix.Scaling ( 1 , -1 , 1 ) ;
					mat.Multiply(device.Transform.World);
					// ObjectSpace draws the text through the device's current world, view and
					// projection transforms rather than in screen pixels.
					spfp.sprite.Begin( SpriteFlags.AlphaBlend | SpriteFlags.ObjectSpace);
					spfp.font.DrawText ( spfp.sprite , pt.CurrentText, 0, 0 , pt.Color);
					spfp.sprite.End();

				}
			}
		}
		/// <summary>
		/// Requests the latest render from the graphics card.
		/// </summary>
		/// <returns>a Bitmap representation of the lastest render.</returns>
		public override System.Drawing.Bitmap GetLastRender()
		{
			Bitmap bm ;
			// With SwapEffect.Discard the back buffer is undefined after Present, so this must run
			// between EndRendering and DisplayRender.
			Microsoft.DirectX.Direct3D.Surface surf = device.GetBackBuffer( 0 ,0, BackBufferType.Mono);
			bm = new Bitmap(SurfaceLoader.SaveToStream(ImageFileFormat.Bmp , surf)) ;
			return bm ;
		}
		/// <summary>
		/// Returns all pickable primitives that the cursor hits.
		/// </summary>
		/// <param name="args">The MouseEventArgs of the cursor.</param>
		/// <returns>A List of the hit primitives.</returns>
		public override System.Collections.Generic.List<Primitive> PickPrimitives(System.Windows.Forms.MouseEventArgs args)
		{
			Vector3 ray , ray2 , rayTest , rayTest2 ;
			List<IInfoMeshPair> ii = new List<IInfoMeshPair>();
			List<Primitive> pr = new List<Primitive>();

			// Maps the mouse position to a view-space direction. On an 800-wide buffer, x = 0
			// gives -1 and x = 400 gives 0, each divided by the projection's x scale. Y is negated
			// because screen Y grows downward, and z = 1 points into the screen.
			rayTest.X = ( ( ( ( 2.0f * args.X ) / presentParameters.BackBufferWidth ) - 1)  / device.Transform.Projection.M11);
			rayTest.Y = -( ( ( ( 2.0f * args.Y ) / presentParameters.BackBufferHeight ) - 1 ) / device.Transform.Projection.M22);
			rayTest.Z = 1.0f ;

			rayTest2.X = ((args.X / ( presentParameters.BackBufferWidth / 2.0f ) ) - 1) / ( (float)viewPort.Width/(float)viewPort.Height );
			rayTest2.Y = 1-(args.Y / (presentParameters.BackBufferHeight / 2.0f ) );
			rayTest2.Z = 0 ;

			// The inverse view maps view space back to world space. Its upper 3x3 turns the
			// direction, and its translation row gives the camera position as the ray origin.
			Microsoft.DirectX.Matrix m = Microsoft.DirectX.Matrix.Invert(device.Transform.View ) ;

			ray.X = rayTest.X * m.M11 + rayTest.Y * m.M21 + rayTest.Z * m.M31 ;
			ray.Y = rayTest.X * m.M12 + rayTest.Y * m.M22 + rayTest.Z * m.M32 ;
			ray.Z = rayTest.X * m.M13 + rayTest.Y * m.M23 + rayTest.Z * m.M33 ;

			ray2.X = m.M41 ;
			ray2.Y = m.M42 ;
			ray2.Z = m.M43 ;

			foreach(DictionaryEntry implementationPair in primitiveImplementations)
			{
				Vector3 v = ray2 ;
				Vector3 vy = ray ;
				// Only Mesh implementations, which means spheres and surfaces, can be hit. Point
				// lists, lines and text are never returned.
				if(implementationPair.Key is Primitive  && implementationPair.Value is Mesh)
				{
					Primitive prim = implementationPair.Key as Primitive ;
					Mesh mesh = implementationPair.Value as Mesh ;
					if(prim.Pickable == false)
					{
						continue ;
					}
					IntersectInformation info ;
					if(mesh.Intersect(v , vy , out info))
					{
						int i = 0;
						// Insertion sort by hit distance with the nearest first; equal distances
						// keep discovery order.
						while(i<ii.Count)
						{
							if(ii[i].ii.Dist > info.Dist)
							{
								break ;
							}
							i++;
						}
						IInfoMeshPair pair ;
						pair.ii = info;
						pair.prim = prim ;
						ii.Insert(i , pair);

					}
				}
			}
			foreach(IInfoMeshPair i in ii)
			{
				pr.Add(i.prim);
			}
			return pr ;
		}
		/// <summary>
		/// Converts a Motr3DTransformation to a DirectX Transformation.
		/// </summary>
		/// <param name="transform">A Motr3DTransformation.</param>
		/// <returns>A DirectX Matrix representing the Motr3DTransformation.</returns>
		protected virtual Microsoft.DirectX.Matrix ConvertMatrix(Motr3D.Matrix transform)
		{
			Microsoft.DirectX.Matrix ret;
			// Row r, column c goes to M(r+1)(c+1) with no transpose, so a row-major matrix keeps
			// its layout.
			ret.M11 = transform[0,0];
			ret.M12 = transform[0,1];
			ret.M13 = transform[0,2];
			ret.M14 = transform[0,3];

			ret.M21 = transform[1,0];
			ret.M22 = transform[1,1];
			ret.M23 = transform[1,2];
			ret.M24 = transform[1,3];

			ret.M31 = transform[2,0];
			ret.M32 = transform[2,1];
			ret.M33 = transform[2,2];
			ret.M34 = transform[2,3];

			ret.M41 = transform[3,0];
			ret.M42 = transform[3,1];
			ret.M43 = transform[3,2];
			ret.M44 = transform[3,3];
			return ret;
		}
		/// <summary>
		/// Sets the Camera's perspective projection.
		/// </summary>
		/// <param name="fieldOfView">The field of view in 
		/// Degrees.</param>
		/// <param name="aspectRatio">The aspect ratio, typically 4:3</param>
		/// <param name="nearClipDistance">The nearest render distance.</param>
		/// <param name="farClipDistance">The farthest render distance.</param>
		public override void SetPerspectiveProjection(float fieldOfView, float aspectRatio, float nearClipDistance, float farClipDistance)
		{
			// Degrees are converted to radians, so 45 becomes about 0.785. LH is left-handed, with
			// z increasing into the screen.
			device.Transform.Projection = Microsoft.DirectX.Matrix.PerspectiveFovLH( (float)(fieldOfView*(Math.PI/180.0)) , aspectRatio, nearClipDistance, farClipDistance );
		}
		/// <summary>
		/// Sets the orthographic projection of the camera.
		/// </summary>
		/// <param name="width">Orth viewport width.</param>
		/// <param name="height">Orth viewport height.</param>
		/// <param name="nearClipDistance">The nearest render distance.</param>
		/// <param name="farClipDistance">The farthest render distance.</param>
		public override void SetOrthogonalProjection(float width, float height, float nearClipDistance, float farClipDistance)
		{
			device.Transform.Projection = Microsoft.DirectX.Matrix.OrthoLH( width , height , nearClipDistance , farClipDistance );
		}
		/// <summary>
		/// Transforms the world to the specified transformation.
		/// </summary>
		/// <param name="transform">a row major 4x4 Matrix representing the Transformation.</param>
		/// <example>
		/// engine.TransformWorld( transformation.Matrix );
		/// </example>
		public override void TransformWorld(Motr3D.Matrix transform)
		{
			device.Transform.World = ConvertMatrix ( transform ) ;
		}
		/// <summary>
		/// Transforms the camera view to the specified transformation.
		/// </summary>
		/// <param name="transform">a row major 4x4 Matrix representing the Transformation.</param>
		/// <example>
		/// engine.TransformCamera( transformation.Matrix );
		/// </example>
		public override void TransformCamera(Motr3D.Matrix transform)
		{
			device.Transform.View = ConvertMatrix( transform ) ;
		}

		/// <summary>
		/// A delegate used to asynchronously call the DisplayRender method.
		/// </summary>
		/// <param name="viewPort"> to update</param>
		protected delegate void DisplayRenderDelegate(Control viewPort) ;

		/// <summary>
		/// A less restrictive InformationMeshPair for RenderingEngines.
		/// </summary>
		protected struct IInfoMeshPair
		{
			/// <summary>
			/// The IntersectInformation affiliated with this pair.
			/// </summary>
			public IntersectInformation ii ;
			/// <summary>
			/// The Primitive affiliated with this pair.
			/// </summary>
			public Primitive prim;
		}

		/// <summary>
		/// A pairing of a Sprite and a Font for each primitive to draw
		/// the text.
		/// </summary>
		protected struct SpriteFontPair
		{
			/// <summary>
			/// The Sprite to texture the Text as.
			/// </summary>
			public Sprite sprite ;
			/// <summary>
			/// The Font the Sprite is Drawed with.
			/// </summary>
			public Microsoft.DirectX.Direct3D.Font font;
		}
		/// <summary>
		/// A pairing to contain the vertices and the indices to be passed
		/// to the pipeline.
		/// </summary>
		protected struct VerticesIndicesPair
		{
			/// <summary>
			/// The vertex buffer to be passed for the vertices.
			/// </summary>
			public VertexBuffer vertex ;
			/// <summary>
			/// the index buffer to be passed for the indices.
			/// </summary>
			public IndexBuffer index ;
		}
	}
}
