// Stand-in for Managed DirectX (Microsoft.DirectX and Microsoft.DirectX.Direct3D), which runs only on
// Windows and is served by no package registry. It holds only the members that 013
// (Motr3D.D3DImplementation) calls. The device keeps the values it is given and draws nothing; the
// matrix builders compute their matrices; a surface gives a Graphics on a bitmap of its size and
// saves that bitmap to a stream.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.DirectX
{
    public class GraphicsStream : MemoryStream
    {
    }

    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    public struct Matrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        public static Matrix Scaling(float x, float y, float z)
        {
            return new Matrix { M11 = x, M22 = y, M33 = z, M44 = 1 };
        }

        // Left-handed perspective projection from the vertical field of view in radians
        public static Matrix PerspectiveFovLH(float fieldOfViewY, float aspectRatio, float zNear, float zFar)
        {
            float yScale = (float)(1 / Math.Tan(fieldOfViewY / 2));
            return new Matrix { M11 = yScale / aspectRatio, M22 = yScale, M33 = zFar / (zFar - zNear), M34 = 1, M43 = -zNear * zFar / (zFar - zNear) };
        }

        // Left-handed orthogonal projection of a width by height area
        public static Matrix OrthoLH(float width, float height, float zNear, float zFar)
        {
            return new Matrix { M11 = 2 / width, M22 = 2 / height, M33 = 1 / (zFar - zNear), M43 = zNear / (zNear - zFar), M44 = 1 };
        }
    }
}

namespace Microsoft.DirectX.Direct3D
{
    public enum DeviceType { Hardware = 1 }
    [Flags] public enum CreateFlags { SoftwareVertexProcessing = 0x20, HardwareVertexProcessing = 0x40 }
    public enum Format { A8R8G8B8 = 21 }
    public enum SwapEffect { Discard = 1 }
    public enum DepthFormat { D16 = 80 }
    [Flags] public enum PresentFlag { LockableBackBuffer = 1 }
    public enum PresentInterval { Immediate = unchecked((int)0x80000000) }
    [Flags] public enum VertexFormats { Position = 0x002, Diffuse = 0x040 }
    public enum Blend { SourceAlpha = 5, InvSourceAlpha = 6 }
    public enum FillMode { Point = 1, WireFrame = 2, Solid = 3 }
    public enum Cull { None = 1, Clockwise = 2, CounterClockwise = 3 }
    public enum BackBufferType { Mono = 0 }
    [Flags] public enum ClearFlags { Target = 1, ZBuffer = 2 }
    [Flags] public enum Usage { RenderTarget = 1, WriteOnly = 8 }
    public enum Pool { Default = 0 }
    [Flags] public enum SpriteFlags { AlphaBlend = 0x10, ObjectSpace = 0x04 }
    [Flags] public enum MeshFlags { OptimizeVertexCache = 0x04000000, WriteOnly = 0x10000 }
    public enum MultiSampleType { None = 0 }
    [Flags] public enum LockFlags { None = 0 }
    public enum ImageFileFormat { Bmp = 0 }
    public enum PrimitiveType { PointList = 1, LineList = 2, LineStrip = 3 }

    public struct DeviceCaps
    {
        public bool SupportsHardwareTransformAndLight;
    }

    public struct Caps
    {
        public DeviceCaps DeviceCaps;
    }

    public class AdapterInformation
    {
        public int Adapter;
    }

    public class AdapterListCollection
    {
        public AdapterInformation Default = new AdapterInformation();
    }

    public static class Manager
    {
        public static AdapterListCollection Adapters = new AdapterListCollection();

        public static Caps GetDeviceCaps(int adapter, DeviceType deviceType)
        {
            // Returns default caps here, so SupportsHardwareTransformAndLight is always false,
            // whereas Managed DirectX reports what the adapter can do.
            return new Caps();
        }
    }

    public class PresentParameters
    {
        public Format BackBufferFormat;
        public SwapEffect SwapEffect;
        public bool Windowed;
        public bool EnableAutoDepthStencil;
        public DepthFormat AutoDepthStencilFormat;
        public PresentFlag PresentFlag;
        public PresentInterval PresentationInterval;
        public int BackBufferHeight;
        public int BackBufferWidth;
    }

    public class RenderStateManager
    {
        public FillMode FillMode = FillMode.Solid;
        public Cull CullMode = Cull.CounterClockwise;
        /// <summary>
        /// Lighting starts false here, while Direct3D devices start with lighting on.
        /// </summary>
        public bool Lighting;
        public bool ZBufferEnable;
        public Blend SourceBlend;
        public Blend DestinationBlend;
        public bool AlphaBlendEnable;
    }

    public class Transforms
    {
        public Matrix World;
        public Matrix View;
        public Matrix Projection;
    }

    public struct Viewport
    {
        public int Width;
        public int Height;
    }

    public class Surface : IDisposable
    {
        private Bitmap bitmap;
        private Graphics graphics;

        public Surface(int width, int height)
        {
            bitmap = new Bitmap(Math.Max(width, 1), Math.Max(height, 1));
        }

        public Graphics GetGraphics()
        {
            graphics = Graphics.FromImage(bitmap);
            return graphics;
        }

        public void ReleaseGraphics()
        {
            graphics.Dispose();
        }

        internal void Save(Stream stream)
        {
            bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
        }

        public void Dispose()
        {
            bitmap.Dispose();
        }
    }

    public static class SurfaceLoader
    {
        public static GraphicsStream SaveToStream(ImageFileFormat destFormat, Surface sourceSurface)
        {
            GraphicsStream stream = new GraphicsStream();
            sourceSurface.Save(stream);
            stream.Position = 0;
            return stream;
        }
    }

    public class Device : IDisposable
    {
        private PresentParameters presentParameters;
        public RenderStateManager RenderState = new RenderStateManager();
        public Transforms Transform = new Transforms();
        public VertexFormats VertexFormat;
        public Surface DepthStencilSurface;
        public IndexBuffer Indices;
        /// <summary>
        /// This stub never raises these events; the real device raises them when it is reset or
        /// lost.
        /// </summary>
        public event EventHandler DeviceReset;
        public event EventHandler DeviceLost;

        public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, params PresentParameters[] presentationParameters)
        {
            // Keeps only the first present parameters and ignores the window, adapter and flags;
            // no device is created.
            presentParameters = presentationParameters[0];
        }

        public Viewport Viewport
        {
            get { return new Viewport { Width = presentParameters.BackBufferWidth, Height = presentParameters.BackBufferHeight }; }
        }

        /// <summary>
        /// Clears nothing; the real call fills the target or depth buffer.
        /// </summary>
        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil)
        {
        }

        public void BeginScene()
        {
        }

        public void EndScene()
        {
        }

        public void SetRenderTarget(int renderTargetIndex, Surface renderTarget)
        {
        }

        public Surface GetBackBuffer(int swapChain, int backBuffer, BackBufferType type)
        {
            return new Surface(presentParameters.BackBufferWidth, presentParameters.BackBufferHeight);
        }

        public Surface CreateDepthStencilSurface(int width, int height, DepthFormat format, MultiSampleType multiSample, int multiSampleQuality, bool discard)
        {
            return new Surface(width, height);
        }

        public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes)
        {
        }

        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount)
        {
        }

        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primCount)
        {
        }

        public void Dispose()
        {
        }
    }

    public class SwapChain : IDisposable
    {
        private PresentParameters presentParameters;

        public SwapChain(Device device, PresentParameters presentationParameters)
        {
            presentParameters = presentationParameters;
        }

        /// <summary>
        /// Presents nothing to the window, unlike the real swap chain.
        /// </summary>
        public void Present(Control overrideWindow)
        {
        }

        public Surface GetBackBuffer(int backBuffer, BackBufferType type)
        {
            return new Surface(presentParameters.BackBufferWidth, presentParameters.BackBufferHeight);
        }

        public void Dispose()
        {
        }
    }

    public class Texture : IDisposable
    {
        private Surface surface;

        public Texture(Device device, int width, int height, int numLevels, Usage usage, Format format, Pool pool)
        {
            surface = new Surface(width, height);
        }

        public Surface GetSurfaceLevel(int level)
        {
            // Every level gives the same surface.
            return surface;
        }

        public void Dispose()
        {
        }
    }

    public class VertexBuffer : IDisposable
    {
        public VertexBuffer(Type typeVertexType, int numVerts, Device device, Usage usage, VertexFormats vertexFormat, Pool pool)
        {
        }

        public void SetData(object data, int lockAtOffset, LockFlags flags)
        {
        }

        public void Dispose()
        {
        }
    }

    public class IndexBuffer : IDisposable
    {
        public IndexBuffer(Type typeIndexType, int numberIndices, Device device, Usage usage, Pool pool)
        {
        }

        public void SetData(object data, int lockAtOffset, LockFlags flags)
        {
        }

        public void Dispose()
        {
        }
    }

    public class Sprite : IDisposable
    {
        public Matrix Transform;

        public Sprite(Device device)
        {
        }

        public void Begin(SpriteFlags flags)
        {
        }

        public void Draw(Texture srcTexture, Rectangle srcRectangle, Vector3 center, Vector3 position, Color color)
        {
        }

        public void End()
        {
        }

        public void Dispose()
        {
        }
    }

    public class Font : IDisposable
    {
        public Font(Device device, System.Drawing.Font font)
        {
        }

        public int DrawText(Sprite sprite, string text, int x, int y, Color color)
        {
            // Always returns 0; the real call returns the height of the drawn text.
            return 0;
        }

        public void PreloadText(string text)
        {
        }

        public void PreloadGlyphs(int firstCharacter, int lastCharacter)
        {
        }

        public void PreloadCharacters(int firstCharacter, int lastCharacter)
        {
        }

        public void Dispose()
        {
        }
    }

    public class Mesh : IDisposable
    {
        public int NumberFaces;

        public Mesh(int numFaces, int numVertices, MeshFlags options, VertexFormats vertexFormat, Device device)
        {
            NumberFaces = numFaces;
        }

        public static Mesh Teapot(Device device)
        {
            return new Mesh(1024, 530, MeshFlags.WriteOnly, VertexFormats.Position, device);
        }

        public static Mesh TextFromFont(Device device, System.Drawing.Font font, string text, float deviation, float extrusion)
        {
            return new Mesh(text.Length * 2, text.Length * 4, MeshFlags.WriteOnly, VertexFormats.Position, device);
        }

        public void SetVertexBufferData(object data, LockFlags flags)
        {
        }

        public void SetIndexBufferData(object data, LockFlags flags)
        {
        }

        public void DrawSubset(int attributeID)
        {
        }

        /// <summary>
        /// Leaves the adjacency array as it is; the real call fills it.
        /// </summary>
        public void GenerateAdjacency(float epsilon, int[] adjacency)
        {
        }

        public void OptimizeInPlace(MeshFlags flags, int[] adjacencyIn)
        {
        }

        public void Dispose()
        {
        }
    }
}
