/*
 * Axis for a data set's master parameter. It shows the parameter's name as its units and the
 * parameter's Upper and Lower, divided by the current scaling, as its major labels. Each history
 * entry holds positions spread evenly along the axis length.
 */
using Math32;
using Math32.LinearAlgebra;
using Motr3D;
using DataSetTypes;

namespace DataSetVisualizer
{
	public class DataSetMasterAxis : DataSetAxis
	{
		DataSet currentDataSet = blankDataSet;
		public DataSetMasterAxis (Vertex start, Vertex end, Vertex normal, Object3D dataSet, string axisName) : base (start, end, normal, dataSet, axisName)
		{
		}

		public override DataSet CurrentDataSet {
			set {
				// Null is ignored, and the previous data set stays in use.
				if (value == null) {
					return;
				}
				currentDataSet = value;
				
				if(Units != currentDataSet.MasterParameter.Name)
				{
					Units = currentDataSet.MasterParameter.Name;
				}

				// Comparing first avoids refreshing the labels when nothing changed.
				if(Major.UpperValue != currentDataSet.MasterParameter.Upper / scaling)
				{
					Major.UpperValue = currentDataSet.MasterParameter.Upper / scaling;
				}
				if(Major.LowerValue != currentDataSet.MasterParameter.Lower / scaling)
				{
					Major.LowerValue = currentDataSet.MasterParameter.Lower / scaling;
				}
			}
		}

		public override float Scaling {
			get {
				return base.Scaling;
			}
			set {
				base.Scaling = value;
				// The labels follow the stored scaling. An Upper of 1000 at scaling 2 is shown as
				// 500.
				Major.UpperValue = currentDataSet.MasterParameter.Upper / scaling;
				Major.LowerValue = currentDataSet.MasterParameter.Lower / scaling;
			}
		}

		public override void CreateValues(int length)
		{
			if (currentDataSet == null) {
				valuesHistory.Insert (0, new float[length]);
			} else {
				valuesHistory.Insert (0, CreateDataSetValues (currentDataSet, length));
			}

			if (valuesHistory.Count > maxHistoryLength) {
				valuesHistory.RemoveRange (maxHistoryLength, valuesHistory.Count - maxHistoryLength);
			}
		}

		/// <summary>
		/// Produces positions Length/length*i without reading the data set. A length of 100 with 4
		/// values gives 0, 25, 50 and 75.
		/// </summary>
		protected virtual float[] CreateDataSetValues (DataSet dataSet, int length)
		{
			float[] localBuffer = new float[length];
			int samplesPerValue = dataSet.BlocksLength / length;
			float valueDistance = Length / length;
			
			for (uint i = 0; i < length; i++) {
				localBuffer [i] = valueDistance * i;
			}
			return localBuffer;
		}
	}
}
