/*
 * Axis that lays two graduations along its full length. The major one ticks every 100 units with
 * 15-unit ticks and labels, and the minor one every 20 units with 7.5-unit ticks and no labels.
 * Subclasses update them through Major and Minor.
 */
using Math32;
using Math32.LinearAlgebra;
using Motr3D;
using DataSetTypes;

namespace DataSetVisualizer
{
	public class DataSetAxis : Axis
	{
		/// <summary>
		/// Shared placeholder that subclasses start with until a real data set is assigned.
		/// </summary>
		protected static DataSet blankDataSet = new DataSet(new byte[100], 1);
		private AxisGraduation majorAxisGraduation;
		private AxisGraduation minorAxisGraduation;

		public DataSetAxis (Vertex start, Vertex end, Vertex normal, Object3D dataSet, string axisName) : base (start, end, normal, dataSet, axisName)
		{
			majorAxisGraduation = new AxisGraduation (start, end, normal, 100.0f, 15.0f, true);
			minorAxisGraduation = new AxisGraduation (start, end, normal, 20.0f, 7.5f, false);
			AddChildren (majorAxisGraduation, minorAxisGraduation);
		}

		public override int Dimensions {
			get {
				return 1;
			}
		}

		protected virtual AxisGraduation Major
		{
			get
			{
				return majorAxisGraduation;
			}
		}

		protected virtual AxisGraduation Minor
		{
			get
			{
				return minorAxisGraduation;
			}
		}
	}
}
