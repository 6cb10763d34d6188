/*
 * Triangle stores three PositionNormalColored vertices. Its constructors set only positions, so
 * normals and colors keep the struct defaults. POINTS hands out the array itself, so callers can
 * edit vertices in place.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace D3DEngine
{
	/// <summary>
	/// A triangle primitive.
	/// </summary>
	internal class Triangle
	{
        //3D points
        private CustomVertex.PositionNormalColored[] points = new CustomVertex.PositionNormalColored[3];

        /// <summary>
        /// Default constructor
        /// </summary>
        public Triangle()
        {
            // The default apex sits above the midpoint of the base from (0,0,0) to (2,0,0), all in
            // the z = 0 plane.
            points[0].Position = new Vector3(1.0f, 1.0f, 0.0f);
            points[1].Position = new Vector3(2.0f, 0.0f, 0.0f);
            points[2].Position = new Vector3(0.0f, 0.0f, 0.0f);
        }

        /// <summary>
        /// Argumented constructor
        /// </summary>
        public Triangle(float[] Top, float[] Right, float[] Left)
        {
            // Each array needs at least three elements, read as x, y, z; shorter arrays throw
            // IndexOutOfRangeException.
            points[0].Position = new Vector3(Top[0], Top[1], Top[2]);
            points[1].Position = new Vector3(Right[0], Right[1], Right[2]);
            points[2].Position = new Vector3(Left[0], Left[1], Left[2]);
        }
        
        /// <summary>
        /// Accessor for Triangle
        /// </summary>
        public CustomVertex.PositionNormalColored[] POINTS
        { get { return points; } set { points = value; } }
	}
}
