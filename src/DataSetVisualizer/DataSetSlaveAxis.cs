/*
 * Axis for a data set's slave parameter. It takes the parameter's name as its units and caches its
 * Upper and Lower as references, labelling the major graduation with them divided by the scaling.
 * Each history entry is built by sampling the data set and mapping each sample onto a span centred
 * on the axis midpoint, with the newest entry first and the oldest dropped beyond capacity.
 */
using Math32;
using Math32.LinearAlgebra;
using Motr3D;
using DataSetTypes;

namespace DataSetVisualizer
{
	public class DataSetSlaveAxis : DataSetAxis
	{
		/// <summary>
		/// These ±1 references apply until a data set with different bounds is assigned.
		/// </summary>
		protected float upperReference = 1.0f;
		protected float lowerReference = -1.0f;
		DataSet currentDataSet = blankDataSet;
		public DataSetSlaveAxis (Vertex start, Vertex end, Vertex normal, Object3D dataSet, string axisName) : base (start, end, normal, dataSet, axisName)
		{
		}

		public override DataSet CurrentDataSet {
			set {
				if (value == null) {
					return;
				}

				currentDataSet = value;
				
				if(Units != value.SlaveParameter.Name)
				{
					Units = value.SlaveParameter.Name;
				}

				// check if the reference has changed since last dataset was loaded.
				// if it has changed, refresh the reference
				if (upperReference != currentDataSet.SlaveParameter.Upper
				    || lowerReference != currentDataSet.SlaveParameter.Lower) {

					upperReference = currentDataSet.SlaveParameter.Upper;
					lowerReference = currentDataSet.SlaveParameter.Lower;

					// The labels are refreshed only when the bounds change, which avoids redundant
					// label updates.
					Major.LowerValue = lowerReference * (1 / scaling);
					Major.UpperValue = upperReference * (1 / scaling);
				}
			}
		}

		public override float Scaling {
			get {
				return base.Scaling;
			}
			set {
				base.Scaling = value;

				Major.LowerValue = lowerReference * (1 / scaling);
				Major.UpperValue = upperReference * (1 / scaling);
			}
		}

		public override void CreateValues (int length)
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
		/// Takes every samplesPerValue-th sample, so 1000 blocks with 100 values reads every 10th.
		/// It maps 0 to 255 onto -Length/2 to +Length/2. For Length 200, 0 becomes -100 and 255
		/// becomes 100. If Lock(500) fails, the buffer stays all zeros.
		/// </summary>
		protected virtual float[] CreateDataSetValues (DataSet dataSet, int length)
		{
			float[] localBuffer = new float[length];
			int samplesPerValue = dataSet.BlocksLength / length;
			float valueRange = Length / 255.0f;
			float baseValue = (-Length / 2.0f);

			if (dataSet.Lock (500)) {
				for (int i = 0; i < length; i++) {
					localBuffer [i] = baseValue + (dataSet [i * samplesPerValue] * valueRange);
				}
				dataSet.Unlock ();
			}
			return localBuffer;
		}
	}
}
