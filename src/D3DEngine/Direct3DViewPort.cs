/*
 * Hosts Direct3D rendering inside a Windows Forms control and exposes it through the
 * engine-neutral IEngine3D interface. InitializeDevice must run first, because it creates the
 * device that every other member reads. A frame then runs as ClearView, BeginScene, any number of
 * DrawPrimitive calls, EndScene and Present. Engine3D enums and matrices are translated into their
 * Direct3D equivalents on each call, and the device's render and transform state is shared between
 * calls.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
using System.Drawing;
using Engine3D;


namespace D3DEngine
{    public class Direct3DViewPort : UserControl, IEngine3D
    {
        /// <summary>
        /// Null until InitializeDevice runs.
        /// </summary>
        protected Device device;

        public Direct3DViewPort()
        {
            // With these styles the control paints no background of its own, so Windows Forms does
            // not erase over the Direct3D output and cause flicker.
            this.SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
            this.Dock = DockStyle.Fill;
        }

        #region 3D Members

        public virtual Engine3D.Primitives.FillMode CurrentFillMode
        {
            // These are numeric casts, so each Engine3D enum must use the same underlying values
            // as the Direct3D enum it is cast to.
            get { return (Engine3D.Primitives.FillMode)device.RenderState.FillMode; }
            set { device.RenderState.FillMode = (Microsoft.DirectX.Direct3D.FillMode)value; }
        }

        public virtual Engine3D.Primitives.CullMode CurrentCullMode
        {
            get { return (Engine3D.Primitives.CullMode)device.RenderState.CullMode; }
            set { device.RenderState.CullMode = (Microsoft.DirectX.Direct3D.Cull)value; }
        }

        public virtual Engine3D.Primitives.Lighting EnableLighting
        {
            get {
                if (device.RenderState.Lighting)
                    return Engine3D.Primitives.Lighting.On;
                return Engine3D.Primitives.Lighting.Off;
            }
            // Any value other than On, including an undefined one, turns lighting off.
            set
            {
                if (value == Engine3D.Primitives.Lighting.On)
                    device.RenderState.Lighting = true;
                else
                    device.RenderState.Lighting = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            device.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region IViewPort Members

        public virtual void InitializeDevice()
        {
            CreateFlags flags = CreateFlags.HardwareVertexProcessing;
            if (!Manager.GetDeviceCaps(Manager.Adapters.Default.Adapter, DeviceType.Hardware).DeviceCaps.SupportsHardwareTransformAndLight)
            {
                flags = CreateFlags.SoftwareVertexProcessing;
            }
            flags = CreateFlags.SoftwareVertexProcessing;
            PresentParameters presentParams = new PresentParameters();
            // Unknown tells a windowed device to use the current display format for the back
            // buffer.
            presentParams.BackBufferFormat = Format.Unknown;
            presentParams.SwapEffect = SwapEffect.Discard;
            presentParams.Windowed = true;
            // The automatic 16-bit depth buffer is what lets ClearView clear the Z buffer.
            presentParams.EnableAutoDepthStencil = true;
            presentParams.AutoDepthStencilFormat = DepthFormat.D16;
            // Immediate presents without waiting for vertical sync.
            presentParams.PresentationInterval = PresentInterval.Immediate;

            device = new Device(0, DeviceType.Hardware, this, flags, presentParams);
            device.DeviceReset += new System.EventHandler(this.OnResetDevice);
            // The handler is called once by hand so that the vertex format is set on the new
            // device as well as after every reset, which loses device state.
            OnResetDevice(device, null);
        }

        public virtual UserControl ViewPort
        {
            get { return this; }
        }

        public void OnResetDevice(object sender, EventArgs args)
        {
            Device dev = (Device)sender;
            dev.VertexFormat = VertexFormats.Position | VertexFormats.Diffuse;
        }

        public virtual void ClearView(System.Drawing.Color color)
        {
            // Depth is cleared to 1.0, the farthest value, and stencil is cleared to 0.
            device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, color, 1.0f, 0);
        }

        public virtual void BeginScene()
        {
            device.BeginScene();
        }

        public virtual void EndScene()
        {
            device.EndScene();
        }

        public virtual void Present()
        {
            device.Present();
        }

        public virtual void DrawPrimitive(Engine3D.Primitives.Primitive p)
        {
            // New vertex and index buffers are built on every call and disposed before returning,
            // so no GPU resources carry over between draws.
            VertexBuffer vb = new VertexBuffer(typeof(VertexStruct), 
                p.Vertices.Length, device, Usage.None,
                VertexFormats.Position | VertexFormats.Diffuse,
                Pool.Default);
            vb.SetData(p.Vertices, 0, LockFlags.None);

            IndexBuffer ib = new IndexBuffer(typeof(short),
                p.Indices.Length, device, Usage.WriteOnly,
                Pool.Default);
            ib.SetData(p.Indices, 0, LockFlags.None);
            device.Indices = ib;

            device.SetStreamSource(0, vb, 0);

            // Sphere
            if (p.GetType().Equals(typeof(Engine3D.Primitives.Sphere)))
            {
                Microsoft.DirectX.Direct3D.Mesh m;
                // Every three indices form one triangle, so 36 indices give 12 faces.
                m = new Microsoft.DirectX.Direct3D.Mesh(p.Indices.Length / 3,
                    p.Indices.Length,
                    MeshFlags.Managed,
                    VertexFormats.Position | VertexFormats.Diffuse,
                    device);
                m.SetVertexBufferData(p.Vertices, LockFlags.None);
                m.SetIndexBufferData(p.Indices, LockFlags.None);
                m.DrawSubset(0);
                m.Dispose();
            }
            else if (p.GetType().Equals(typeof(Engine3D.Primitives.LineStrip)))
            {
                // A strip through n indices has n - 1 segments, so 5 indices draw 4 lines.
                device.DrawIndexedPrimitives(PrimitiveType.LineStrip, 0, 0, p.Vertices.Length, 0, p.Indices.Length - 1);
            }
            vb.Dispose();
            ib.Dispose();
            device.Indices.Dispose();
        }

        protected virtual Microsoft.DirectX.Matrix ConvertMatrix(Engine3D.Matrix transform)
        {
            // Element [r, c] of the engine matrix becomes M(r+1)(c+1), so [2, 3] becomes M34.
            return new Microsoft.DirectX.Matrix
            {
                M11 = transform[0, 0], M12 = transform[0, 1],
                M13 = transform[0, 2], M14 = transform[0, 3],
                M21 = transform[1, 0], M22 = transform[1, 1],
                M23 = transform[1, 2], M24 = transform[1, 3],
                M31 = transform[2, 0], M32 = transform[2, 1],
                M33 = transform[2, 2], M34 = transform[2, 3],
                M41 = transform[3, 0], M42 = transform[3, 1],
                M43 = transform[3, 2], M44 = transform[3, 3]
            };
        }

        public virtual void SetPerspectiveProjection(float fieldOfView, float aspectRatio, float nearClipDistance, float farClipDistance)
        {
            // Left-handed perspective; fieldOfView is the vertical angle in radians.
            device.Transform.Projection = Microsoft.DirectX.Matrix.PerspectiveFovLH(
                fieldOfView, aspectRatio, nearClipDistance, farClipDistance);
        }

        public virtual void SetOrthogonalProjection(float width, float height, float nearClipDistance, float farClipDistance)
        {
            // Left-handed orthographic projection; width and height give the size of the view
            // volume.
            device.Transform.Projection = Microsoft.DirectX.Matrix.OrthoLH(
                width, height, nearClipDistance, farClipDistance);
        }

        public virtual void TransformWorld(Engine3D.Matrix transform)
        {
            device.Transform.World = ConvertMatrix(transform);
        }

        public virtual void TransformCamera(Engine3D.Matrix transform)
        {
            // The converted engine matrix becomes the view transform.
            device.Transform.View = ConvertMatrix(transform);
            Microsoft.DirectX.Matrix cameraMatrix = Microsoft.DirectX.Matrix.LookAtLH(
                new Microsoft.DirectX.Vector3(0, 0, -10),
                new Microsoft.DirectX.Vector3(0, 0, -10),
                new Microsoft.DirectX.Vector3(0, 1, 0));
        }
        #endregion
    }
}
