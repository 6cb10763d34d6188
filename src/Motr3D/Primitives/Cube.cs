using Math32.LinearAlgebra;

namespace Motr3D.Primitives
{
    /// <summary>
    /// The Cube is an example of a concrete Mesh.  It doesn't take arbitrary indexes and
    /// is hard coded to generate a cube at the orgin with side length defined by its inputs.
    /// </summary>
    public class Cube : Mesh
    {
        protected float x;
        protected float y;
        protected float z;

        /// <summary>
        /// Creates an x by y by z Cube
        /// </summary>
        public Cube(float x, float y, float z)
        {
            // The fields are set before GenerateVertexData because it reads them to place the
            // corners.
            this.x = x;
            this.y = y;
            this.z = z;
            GenerateVertexData();
        }

        #region Properties
        public float X
        {
            get { return x; }
            set
            {
                x = value;
                GenerateVertexData();
            }
        }
        public float Y
        {
            get { return y; }
            set
            {
                y = value;
                GenerateVertexData();
            }
        }
        public float Z
        {
            get { return z; }
            set
            {
                z = value;
                GenerateVertexData();
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds both arrays from scratch, so the constructor and every dimension setter replace
        /// them. Each vertex takes the Color in effect at that moment.
        /// </summary>
        protected override void GenerateVertexData()
        {
            Vertices = new Vertex[]
            {
                new Vertex(0,0,0, this.Color), // 0
                new Vertex(x,0,0, this.Color), // 1
                new Vertex(x,0,z, this.Color), // 2
                new Vertex(0,0,z, this.Color), // 3
                new Vertex(0,y,0, this.Color), // 4
                new Vertex(x,y,0, this.Color), // 5
                new Vertex(x,y,z, this.Color), // 6
                new Vertex(0,y,z, this.Color)  // 7
             };

            // Two triangles per face, twelve in all, so 36 indices. Each one names one of the
            // eight corners above, 0 to 7.
            Indices = new short[] {
                       0, 1, 2, 0, 2, 3,    // Bottom of CUbe
                       0, 5, 1, 0, 4, 5,    // Front of cube
                       0, 7, 4, 0, 3, 7,    // Left side of cube
                       3, 6, 7, 3, 2, 6,    // Right side of cube
                       4, 7, 6, 4, 6, 5,    // Top of Cube
                       1, 5, 2, 5, 6, 2     // Back of cube
                    };

        }
    }
}
