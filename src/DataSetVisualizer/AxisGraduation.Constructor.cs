using System.Collections.Generic;
using Math32.LinearAlgebra;
using Motr3D.Primitives;

namespace DataSetVisualizer
{
	public partial class AxisGraduation
	{
		/// <summary>
		/// Ticks of tickLength along the normal, every distance from start to end, labelled when showLabels is set.
		/// </summary>
		public AxisGraduation (Vertex start, Vertex end, Vertex normal, float distance, float tickLength, bool showLabels) : base (new float[] { start.x, end.x }, new float[] { start.y, end.y }, new float[] { start.z, end.z })
		{
			this.lowerBound = start;
			this.upperBound = end;
			this.normal = normal;
			this.distance = distance;
			this.tickLength = tickLength;
			this.showLabels = showLabels;
			labels = new List<Text2D> ();
			// All fields and the label list must be assigned before these calls, which build the
			// ticks and labels from them.
			RefreshGraduations ();
			RefreshLabels ();
		}
	}
}
