/*
 * Axis labelled "Increment" whose history arrays count up from 0, with the newest first and the
 * oldest dropped beyond capacity. Its graduation ticks every 100 units and is labelled from 0 to
 * 10.
 */
using Math32;
using Math32.LinearAlgebra;
using Motr3D;
using DataSetTypes;

namespace DataSetVisualizer
{
	public class IncrementAxis : Axis
	{
		protected AxisGraduation graduations;
		protected string units = "()";
		
		public IncrementAxis (Vertex start, Vertex end, Vertex normal, Object3D dataSet, string axisName) : base(start, end, normal, dataSet, axisName)
		{
			Units = "Increment";
			graduations = new AxisGraduation (start, end, normal, 100.0f, 15.0f, true);
			graduations.LowerValue = 0.0f;
			graduations.UpperValue = 10.0f;
		}

		public override int Dimensions {
			get {
				return 1;
			}
		}

		public override void CreateValues (int length)
		{
			valuesHistory.Insert(0, CreateIncrementingValues(length));

			if(valuesHistory.Count > maxHistoryLength)
			{
				valuesHistory.RemoveRange(maxHistoryLength, valuesHistory.Count - maxHistoryLength);
			}
		}

		/// <summary>
		/// A length of 4 gives 0, 1, 2 and 3, whatever the axis geometry.
		/// </summary>
		protected virtual float[] CreateIncrementingValues(int length)
		{
			float[] retVal = new float[length];
			float currentValue = 0.0f;
			for(uint i = 0; i < length;i++)
			{
				retVal[i] = currentValue;
				++currentValue;
			}
			return retVal;
		}
	}
}
