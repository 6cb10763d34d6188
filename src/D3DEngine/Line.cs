using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace D3DEngine
{
	/// <summary>
	/// Line primitive.
	/// </summary>
	internal class Line
	{
        //3D Points
        private CustomVertex.PositionNormalColored[] points = new CustomVertex.PositionNormalColored[2];

        /// <summary>
        /// Default constructor
        /// </summary>
        public Line()
        {
            // Only Position is set, so Normal and Color keep their zero defaults.
            points[0].Position = new Vector3(0.0f, 0.0f, 0.0f);
            points[1].Position = new Vector3(1.0f, 1.0f, 1.0f);
        }

        /// <summary>
        /// Argumented constructor
        /// </summary>
        public Line(float[] start, float[] end)
        {
            // Each array needs at least three elements; values past index 2 are ignored, and a
            // shorter array throws.
            points[0].Position = new Vector3(start[0], start[1], start[2]);
            points[1].Position = new Vector3(end[0], end[1], end[2]);
        }
        
        /// <summary>
        /// Accessor for the Line
        /// </summary>
        public CustomVertex.PositionNormalColored[] POINTS
        { get { return points; } set { points = value; } }
	}
}
