using System.Collections.Generic;
using Math32.LinearAlgebra;
using Motr3D;
using Motr3D.Primitives;

namespace DataSetVisualizer
{
	public partial class Axis
	{
		/// <summary>
		/// An axis drawn from start to end, labelled with its name at its end. Its displacement and scaling
		/// move and stretch the data set object along its direction; it keeps a history of the values it maps.
		/// </summary>
		public Axis (Vertex start, Vertex end, Vertex normal, Object3D dataSet, string axisName) : base (new float[] { start.x, end.x }, new float[] { start.y, end.y }, new float[] { start.z, end.z })
		{
			this.start = start;
			this.end = end;
			this.normal = normal;
			// Direction is a unit vector, so Displacement and Scaling act in scene units along the
			// axis.
			this.direction = Vertex.Normalize (end - start);
			this.dataSet = dataSet;
			valuesHistory = new List<float[]> ();
			scaling = 1.0f;
			maxDepthLength = DEFAULT_MAX_DEPTH_LENGTH;
			maxHistoryLength = DEFAULT_MAX_HISTORY_LENGTH;
			Color = DEFAULT_COLOR;

			// The label must exist before Name is assigned, because the Name setter writes the
			// label text.
			label = new Text2D (axisName);
			label.Color = DEFAULT_COLOR;
			label.Translate (end);
			AddChild (label);
			Name = axisName;
		}
	}
}
