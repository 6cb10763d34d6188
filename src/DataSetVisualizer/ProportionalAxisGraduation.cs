/*
 * Graduation that keeps a fixed number of divisions instead of a fixed spacing. When a bound
 * moves, the spacing is recomputed before the base redraws, so stretching the span spreads the
 * same ticks further apart.
 */
using Math32.LinearAlgebra;

namespace DataSetVisualizer
{
	public class ProportionalAxisGraduation : AxisGraduation
	{
		protected int divisions;
		public ProportionalAxisGraduation (Vertex start, Vertex end, Vertex normal, int divisions, float tickLength, bool showLabels) : base (start, end, normal, Vertex.Magnitude(end - start) / divisions, tickLength, showLabels)
		{
			this.divisions = divisions;
		}

		public virtual int Divisions
		{
			get
			{
				return divisions;
			}
			set
			{
				divisions = value;
				// Only the stored spacing changes here. Ticks and labels are redrawn on the next
				// set of a bound or the distance.
				distance = Vertex.Magnitude (upperBound - lowerBound) / divisions;
			}
		}

		public override float Distance {
			get {
				return Vertex.Magnitude (upperBound - lowerBound) / divisions;
			}
			set {
				// Converts the spacing to a truncated division count. A span of 320 at distance
				// 100 gives 3.
				Divisions = (int)(Vertex.Magnitude (upperBound - lowerBound) / value);
				base.Distance = value;
			}
		}

		public override Vertex LowerBound {
			get {
				return base.LowerBound;
			}
			set {
				// The spacing is updated before the base setter redraws. A span of 320 with 4
				// divisions gives 80.
				distance = Vertex.Magnitude (upperBound - value) / divisions;
				base.LowerBound = value;
			}
		}

		public override Vertex UpperBound {
			get {
				return base.UpperBound;
			}
			set {
				distance = Vertex.Magnitude (value - lowerBound) / divisions;
				base.UpperBound = value;
			}
		}
	}
}
