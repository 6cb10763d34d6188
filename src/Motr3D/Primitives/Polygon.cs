/*
 * A Mesh that records height, width and extrusion depth and, in GenerateVertexData, allocates a
 * 16-entry vertex array and a 13-entry index array.
 */
using Math32.LinearAlgebra;

namespace Motr3D.Primitives
{
    public class Polygon : Mesh
    {
        protected int height;
        protected int width;
        protected int extusionDepth;

        public Polygon(int height, int width, int extrusionDepth)
        {
            this.height = height;
            this.width = width;
            extusionDepth = extrusionDepth;

            GenerateVertexData();
        }

        protected override void GenerateVertexData()
        {
            Vertices = new Vertex[16];
            Indices = new short[13];
        }
    }
}
