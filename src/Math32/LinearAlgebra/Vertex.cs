using System;
using System.Drawing;

namespace Math32.LinearAlgebra {
    /// <summary>
    /// A point or vector in 3D space with a colour. The fields are laid out as
    /// position then diffuse colour, so that arrays of vertices can fill a vertex buffer directly.
    /// </summary>
    public struct Vertex {

        public float x;
        public float y;
        public float z;

        /// <summary>
        /// The colour as an ARGB value.
        /// </summary>
        public int color;

        public Vertex(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
            // A struct constructor must assign every field, so the colour starts at 0, which as
            // ARGB is fully transparent black.
            color = 0;
        }

        public Vertex(float x, float y, float z, Color color) : this(x, y, z) {
            this.color = color.ToArgb();
        }

        /// <summary>
        /// Applies a row major <see cref="Matrix44"/> to this vertex (translation in row 3).
        /// </summary>
        /// <param name="transform">The transform we are applying to this vertex.</param>
        public void Transform(Matrix44 transform) {
            // The vertex is treated as the row (x, y, z, 1) times the matrix, so row 3 adds the
            // translation and column 3 is never read.
            float tx = x * transform[0, 0] + y * transform[1, 0] + z * transform[2, 0] + transform[3, 0];
            float ty = x * transform[0, 1] + y * transform[1, 1] + z * transform[2, 1] + transform[3, 1];
            float tz = x * transform[0, 2] + y * transform[1, 2] + z * transform[2, 2] + transform[3, 2];
            // Assign only after all three are computed, because ty and tz still read the old x.
            x = tx;
            y = ty;
            z = tz;
        }

        /// <summary>
        /// Returns the length of a vector.
        /// </summary>
        public static float Magnitude(Vertex v) {
            return (float)Math.Sqrt(DotProduct(v, v));
        }

        /// <summary>
        /// Returns a vector of length 1 in the direction of v.
        /// </summary>
        public static Vertex Normalize(Vertex v) {
            // A zero vector gives 0/0, so every component becomes NaN; no exception is thrown.
            return v / Magnitude(v);
        }

        public static Vertex CrossProduct(Vertex a, Vertex b) {
            // Order matters: (1,0,0) × (0,1,0) gives (0,0,1), and swapping the arguments negates
            // it. The result has colour 0.
            return new Vertex(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static float DotProduct(Vertex a, Vertex b) {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vertex operator +(Vertex a, Vertex b) {
            return new Vertex(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vertex operator -(Vertex a, Vertex b) {
            return new Vertex(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vertex operator *(Vertex v, float factor) {
            return new Vertex(v.x * factor, v.y * factor, v.z * factor);
        }

        public static Vertex operator /(Vertex v, float divisor) {
            return new Vertex(v.x / divisor, v.y / divisor, v.z / divisor);
        }
    }
}
