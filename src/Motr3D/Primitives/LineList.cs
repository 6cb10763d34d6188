using Math32.LinearAlgebra;

namespace Motr3D.Primitives
{
    /// <summary>
    /// LineList is designed to draw a sequence of lines in a single draw operation and
    /// is often slightly faster to draw
    /// </summary>
    public class LineList : LineStrip
    {
        /// <summary>
        /// The three arrays are read by index, so the point at index i is (x[i], y[i], z[i]). Axes
        /// passes two points per line.
        /// </summary>
        public LineList(float[] x, float[] y, float[] z)
            : base(x, y, z)
        {
        }
    }
}
