using System;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Math32.LinearAlgebra;
using Motr3D.D3DImplementation.Implementations;
using Motr3D.Primitives;
using System.Drawing;
using Color=System.Drawing.Color;


namespace Motr3D.D3DImplementation
{

    /// <summary>
    /// Direct3D implementation of the Motr3D view API.
    /// </summary>
    public class Motr3DD3DImplementation : Motr3DImplementation
    {

        private delegate void DeviceCreationDelegate(int adapter,DeviceType deviceType,Control control,CreateFlags createFlags,params PresentParameters[] presentParameters);
        private Device device;
        private PresentParameters presentParameters;
        private SwapChain swapChain;


        #region Properties

        /// <summary>
        /// Gets or sets the fillmode of the renderer.
        /// </summary>
        public override FillMode CurrentFillMode
        {
            get
            {
                switch(device.RenderState.FillMode)
                {
                    case Microsoft.DirectX.Direct3D.FillMode.Point:
                        return FillMode.Point;
                    case Microsoft.DirectX.Direct3D.FillMode.WireFrame:
                        return FillMode.Wireframe;
                    case Microsoft.DirectX.Direct3D.FillMode.Solid:
                        return FillMode.Solid;
                    default:
                        return FillMode.None;
                }
            }
            set
            {
                switch(value)
                {
                    case FillMode.Point:
                        device.RenderState.FillMode=Microsoft.DirectX.Direct3D.FillMode.Point;
                        break;
                    case FillMode.Wireframe:
                        device.RenderState.FillMode=Microsoft.DirectX.Direct3D.FillMode.WireFrame;
                        break;
                    case FillMode.Solid:
                        device.RenderState.FillMode=Microsoft.DirectX.Direct3D.FillMode.Solid;
                        break;
                }
            }
        }
        /// <summary>
        /// Gets or sets the cull mode of the renderer.
        /// </summary>
        public override CullMode CurrentCullMode
        {
            get
            {
                switch(device.RenderState.CullMode)
                {
                    case Cull.Clockwise:
                        return CullMode.ClockWise;
                    case Cull.CounterClockwise:
                        return CullMode.CounterClockWise;
                    case Cull.None:
                        return CullMode.None;
                    default:
                        return default(CullMode);
                }
            }
            set
            {
                switch(value)
                {
                    case CullMode.ClockWise:
                        device.RenderState.CullMode=Cull.Clockwise;
                        break;
                    case CullMode.CounterClockWise:
                        device.RenderState.CullMode=Cull.CounterClockwise;
                        break;
                    case CullMode.None:
                        device.RenderState.CullMode=Cull.None;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets if the lighting is enabled.
        /// </summary>
        public override Motr3D.Lighting EnableLighting
        {
            get
            {
                if(device.RenderState.Lighting)
                    return Lighting.On;
                else
                    return Lighting.Off;
            }
            set
            {
                if(value==Lighting.On)
                    device.RenderState.Lighting=true;
                else
                    device.RenderState.Lighting=false;
            }
        }

        /// <summary>
        /// Gets or sets DepthBuffering
        /// </summary>
        public override bool DepthBuffer
        {
            get
            {
                return device.RenderState.ZBufferEnable;
            }
            set
            {
                device.RenderState.ZBufferEnable=value;
            }
        }
        #endregion

        /// <summary>
        /// Used to create the device.
        /// </summary>
        /// <param name="adapter"></param>
        /// <param name="deviceType"></param>
        /// <param name="control"></param>
        /// <param name="createFlags"></param>
        /// <param name="presentParameters"></param>
        private void CreateDevice(int adapter,Microsoft.DirectX.Direct3D.DeviceType deviceType,Control control,Microsoft.DirectX.Direct3D.CreateFlags createFlags,params Microsoft.DirectX.Direct3D.PresentParameters[] presentParameters)
        {
            device=new Microsoft.DirectX.Direct3D.Device(adapter,deviceType,control,createFlags,presentParameters);
        }

        /// <summary>
        /// Initializes the Direct3D implementation.
        /// This method creates a Microsoft.DirectX.Direct3D.Device and initializes
        /// some states of the device such as setting the vertex format to Position|Diffuse etc.
        /// </summary>
        /// <param name="viewport">The viewport of the view.</param>
        public override void InitializeImplementation(System.Windows.Forms.Control viewport)
        {
            // The viewport is stored first because ResetRenderingEngine, called at the end, sizes
            // the swap chain from it, and DeviceLost passes it back in here.
            this.viewport=viewport;
            // The caps come from the default adapter, but the device below is always made on
            // adapter 0.
            Microsoft.DirectX.Direct3D.Caps d3dCaps=Manager.GetDeviceCaps(Manager.Adapters.Default.Adapter,DeviceType.Hardware);
            // Get rid of any existing devices.
            if(device!=null)
            {
                // The implementations made so far hold the old device: they are made anew on the new one
                lock(implementations)
                {
                    foreach(IObject3DImplementation implementation in implementations.Values)
                        implementation.Dispose();
                    implementations.Clear();
                }
                // The device is disposed only after every implementation built on it has been
                // disposed.
                device.Dispose();
            }

            if(renderingControl!=null)
            {
                renderingControl.Dispose();
            }

            // The device is made on a control of its own that is never added to a form here; the
            // picture reaches the viewport only through the swap chain presented to it.
            renderingControl=new Control();
            // Watch the caps flags to find out which type of vertex processing to use.
            Microsoft.DirectX.Direct3D.CreateFlags flags;
            if(d3dCaps.DeviceCaps.SupportsHardwareTransformAndLight)
            {
                flags=CreateFlags.HardwareVertexProcessing;
            }
            else
            {
                flags=CreateFlags.SoftwareVertexProcessing;
            }

            // The 50x50 back buffer belongs to the device's own control only. ResetRenderingEngine
            // overwrites the width and height with the viewport's size before it makes the swap
            // chain that is drawn and presented.
            presentParameters=new PresentParameters();
            presentParameters.BackBufferFormat=Format.A8R8G8B8;
            // With Discard, a back buffer's content is not kept between frames, so each frame
            // starts with ClearTarget.
            presentParameters.SwapEffect=SwapEffect.Discard;
            presentParameters.Windowed=true;
            presentParameters.EnableAutoDepthStencil=true;
            // The 16-bit depth buffer is made with each back buffer, and ClearTarget resets it to
            // 1 each frame.
            presentParameters.AutoDepthStencilFormat=DepthFormat.D16;
            presentParameters.PresentFlag=PresentFlag.LockableBackBuffer;
            // Present does not wait for the vertical retrace.
            presentParameters.PresentationInterval=PresentInterval.Immediate;
            presentParameters.BackBufferHeight=50;
            presentParameters.BackBufferWidth=50;

            this.device=new Microsoft.DirectX.Direct3D.Device(0,Microsoft.DirectX.Direct3D.DeviceType.Hardware,renderingControl,flags,presentParameters);
            device.VertexFormat=VertexFormats.Position|VertexFormats.Diffuse;
            // A reset keeps the device and only remakes the swap chain. A lost device is rebuilt
            // from scratch, with all its implementations.
            device.DeviceReset+=new System.EventHandler(DeviceReseted);
            device.DeviceLost+=new System.EventHandler(DeviceLost);
            // Standard alpha blending: result = source * alpha + destination * (1 - alpha). With
            // alpha 0.25, for example, that is 25% new colour and 75% of what was there.
            device.RenderState.SourceBlend=Blend.SourceAlpha;
            device.RenderState.DestinationBlend=Blend.InvSourceAlpha;
            device.RenderState.AlphaBlendEnable=true;
            device.RenderState.ZBufferEnable=true;
            // Makes the first swap chain, which is the one every frame is drawn into and presented
            // from.
            ResetRenderingEngine();
        }

        private void DeviceReseted(object sender,System.EventArgs args)
        {
            ResetRenderingEngine();
        }

        private void DeviceLost(object sender,System.EventArgs args)
        {
            InitializeImplementation(this.viewport);
        }

        /// <summary>
        /// Resets the rendering engine.
        /// </summary>
        public override void ResetRenderingEngine()
        {
            // The old swap chain is disposed first. On the first call there is none.
            if(swapChain!=null)
            {
                swapChain.Dispose();
            }
            // Example: a 640x480 viewport gives a 640x480 back buffer, so the picture is not
            // stretched when presented.
            this.presentParameters.BackBufferHeight=this.viewport.Height;
            this.presentParameters.BackBufferWidth=this.viewport.Width;
            this.swapChain=new SwapChain(device,presentParameters);
            // Only camera implementations are updated after the swap chain is remade; the others
            // are left as they are.
            foreach(System.Collections.Generic.KeyValuePair<Object3D,IObject3DImplementation> pair in implementations)
            {
                if(pair.Value is ICameraImplementation)
                    pair.Value.Update();
            }
        }

        /// <summary>
        /// Disposes the rendering engine.
        /// </summary>
        protected override void DisposeRenderingEngine()
        {
            // Removing a new delegate instance works because delegates compare equal by target and
            // method. The DeviceReset handler stays attached.
            device.DeviceLost-=new System.EventHandler(DeviceLost);
            swapChain.Dispose();
        }

        #region Rendering functions

        /// <summary>
        /// Clears the target using the specified color.
        /// </summary>
        /// <param name="color">The color to clear the target with.</param>
        public override void ClearTarget(System.Drawing.Color color)
        {
            // The depth buffer is cleared to 1, the far end, and the stencil to 0.
            device.Clear(ClearFlags.Target|ClearFlags.ZBuffer,color,1,0);
        }

        /// <summary>
        /// Called before rendering is started.
        /// </summary>
        public override void BeginRendering()
        {
            // Every BeginRendering must be matched by EndRendering before DisplayRender.
            device.BeginScene();
        }

        /// <summary>
        /// Called when rendering is done.
        /// </summary>
        public override void EndRendering()
        {
            device.EndScene();
        }

        /// <summary>
        /// Displays the last complete rendering cycle.
        /// </summary>
        public override void DisplayRender()
        {
            // Before InitializeImplementation there is no viewport, so nothing is presented.
            if(viewport==null)
                return;
            // Invoke blocks until DisplayRender has run again on the viewport's thread, where
            // InvokeRequired is false.
            if(viewport.InvokeRequired)
            {
                viewport.Invoke(new MethodInvoker(DisplayRender));
                return;
            }
            // Presents into the viewport's window, not into the device's own control.
            swapChain.Present(viewport);
        }

        /// <summary>
        /// A null camera makes the swap chain's back buffer the target. That branch leaves
        /// renderWidth and renderHeight unchanged.
        /// </summary>
        public override void Target(Camera camera)
        {
            if(camera!=null)
                base.Target (camera);
            else
                device.SetRenderTarget(0,swapChain.GetBackBuffer(0,BackBufferType.Mono));
            
        }
        #endregion

        #region Transform functions

        /// <summary>
        /// Make an implementation of a Direct3D primitive depinding on the type of primitive.
        /// </summary>
        /// <param name="object3D">The Object3D to implement in Direct3D.</param>
        /// <returns>The IObject3DImplementation for Direct3D.</returns>
        protected override IObject3DImplementation MakeImplementation(Object3D object3D)
        {
            // The first matching test wins, so a type derived from another listed type must be
            // tested before its base.
            if(object3D is Motr3D.Primitives.LineList)
            {
                return new Motr3D.D3DImplementation.Implementations.D3DLineList((Motr3D.Primitives.LineList)object3D,this.device);
            }
            else if(object3D is Motr3D.Primitives.LineStrip)
            {
                return new Motr3D.D3DImplementation.Implementations.D3DLineStrip((Motr3D.Primitives.LineStrip)object3D,this.device);
            }
            else if(object3D is Motr3D.Primitives.Text2D)
            {
                return new Motr3D.D3DImplementation.Implementations.D3DText2D((Motr3D.Primitives.Text2D)object3D,this.device);
            }
            else if(object3D is Motr3D.Primitives.PointList)
            {
                return new Motr3D.D3DImplementation.Implementations.D3DPointList((Motr3D.Primitives.PointList)object3D,this.device);
            }
                    
            else if(object3D is Motr3D.Primitives.Text3D)
            {
                return new Motr3D.D3DImplementation.Implementations.D3DText3D((Motr3D.Primitives.Text3D)object3D,this.device);
            }
            else if(object3D is Motr3D.Primitives.Mesh)
            {
                return new Motr3D.D3DImplementation.Implementations.D3DMesh((Motr3D.Primitives.Mesh)object3D,this.device);
            }
            else if(object3D is Camera)
            {
                return new Motr3D.D3DImplementation.Implementations.D3DCamera((Camera)object3D,this.device);
            }
            // A type with no Direct3D counterpart throws here, and GetImplementation then stores
            // nothing for it.
            throw new System.ArgumentException("A Direct3D implementation cannot be found for "+object3D.ToString());
        }

        /// <summary>
        /// Takes the last complete rendering and returns it as a Drawing.bitmap
        /// </summary>
        /// <returns>A copy of the back buffer.</returns>
        public override System.Drawing.Bitmap GetLastRender()
        {
            Bitmap bitmap;   // The result bitmap 
            // Get the back buffer of the swap chain that is rendered and presented
            Microsoft.DirectX.Direct3D.Surface backBuffer=swapChain.GetBackBuffer(0,Microsoft.DirectX.Direct3D.BackBufferType.Mono);
            // Create a bitmap from the pixels of the backbuffer
            bitmap=new Bitmap(SurfaceLoader.SaveToStream(ImageFileFormat.Bmp,backBuffer));
            return bitmap;
        }

        /// <summary>
        /// Converts a Math32 matrix into a Direct3d matrix.
        /// </summary>
        /// <param name="transform">The Math32 matrix.</param>
        /// <returns>The converted Direct3d matrix.</returns>
        protected virtual Microsoft.DirectX.Matrix ConvertMatrix(Matrix44 transform)
        {
            // Element [row, column] goes to M(row+1)(column+1) as is, without transposing. The
            // Matrix44 therefore has to follow Direct3D's row-vector layout, with translation in
            // row 3.
            Microsoft.DirectX.Matrix result=new Microsoft.DirectX.Matrix();
            result.M11=transform[0,0];
            result.M12=transform[0,1];
            result.M13=transform[0,2];
            result.M14=transform[0,3];
            result.M21=transform[1,0];
            result.M22=transform[1,1];
            result.M23=transform[1,2];
            result.M24=transform[1,3];
            result.M31=transform[2,0];
            result.M32=transform[2,1];
            result.M33=transform[2,2];
            result.M34=transform[2,3];
            result.M41=transform[3,0];
            result.M42=transform[3,1];
            result.M43=transform[3,2];
            result.M44=transform[3,3];
            return result;
        }

        /// <summary>
        /// Setup a perspective projection.
        /// </summary>
        /// <param name="fieldOfView">The field of view.</param>
        /// <param name="aspectRatio">The aspect ratio.</param>
        /// <param name="nearClipDistance">Near clip distance.</param>
        /// <param name="farClipDistance">Far clip distance.</param>
        public override void SetPerspectiveProjection(float fieldOfView,float aspectRatio,float nearClipDistance,float farClipDistance)
        {
            // Degrees to radians, for example 45 * pi / 180 = 0.785. The field of view is
            // vertical, the projection left-handed, and near must be above 0 and below far.
            device.Transform.Projection=Microsoft.DirectX.Matrix.PerspectiveFovLH((float)((fieldOfView)*(Math.PI/180.0)),aspectRatio,nearClipDistance,farClipDistance);
        }

        /// <summary>
        /// Setup an orthogonal projection.
        /// </summary>
        /// <param name="width">Width of the area to be projected in the view.</param>
        /// <param name="height">Height of the area to be projected in the view.</param>
        /// <param name="nearClipDistance">Near clip distance.</param>
        /// <param name="farClipDistance">Far clip distance.</param>
        public override void SetOrthogonalProjection(float width,float height,float nearClipDistance,float farClipDistance)
        {
            // Width and height are in view-space units and centred on the view axis.
            device.Transform.Projection=Microsoft.DirectX.Matrix.OrthoLH(width,height,nearClipDistance,farClipDistance);
        }

        /// <summary>
        /// Transform the world.
        /// </summary>
        /// <param name="transform">The transformation matrix.</param>
        public override void TransformWorld(Math32.LinearAlgebra.Matrix44 transform)
        {
            device.Transform.World=ConvertMatrix(transform);
        }

        /// <summary>
        /// Transform the camera.
        /// </summary>
        /// <param name="transform">The transformation matrix.</param>
        public override void TransformCamera(Math32.LinearAlgebra.Matrix44 transform)
        {
            device.Transform.View=ConvertMatrix(transform);
        }
        #endregion

        #region Main function
        /// <summary>
        /// The main function. Demonstartes a simple Direct3D rendering setup using Motr3D.
        /// </summary>
        static void Main()
        {

            // The demo is disposed once Application.Run returns, when the main form closes.
            using(Motr3D.Demo.Motr3DDemo demo=new Motr3D.Demo.Motr3DDemo(new Motr3DD3DImplementation()))
            {


                demo.Show();
                Application.Run(demo);
            }
        }
        #endregion


    }
}
