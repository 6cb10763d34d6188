using Math32.LinearAlgebra;
using Motr3D;

namespace Motr3D.Primitives
{
    /// <summary>
    /// Meshes are made of triangles that can be drawn using an indexed buffer 
    /// </summary>
    public abstract class Mesh : VertexPrimitive
    {
        protected override void DrawSelf(Camera camera)
        {
            // Drawing goes through the viewport's implementation, so the camera must have a
            // Viewport before a mesh is drawn.
            camera.Viewport.Implementation.DrawObject(this);
        }

    }
}
