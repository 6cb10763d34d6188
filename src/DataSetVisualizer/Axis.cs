/*
 * Models a plotting axis that moves and stretches a linked 3D object along its own direction, and
 * keeps a bounded list of value arrays per update. The Displacement and Scaling setters work out
 * the change from the previous value, so the object's transform follows the property without
 * building up. The base Axis puts each new array at index 0, so the newest is first, and trims the
 * oldest from the end. HistoryAxis keeps the order oldest-first instead: it only appends until
 * full. It also keeps its proportional graduation in step with scaling and displacement.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Math32;
using Math32.LinearAlgebra;
using Motr3D;
using Motr3D.Primitives;
using DataSetTypes;
using System.Windows.Forms;

namespace DataSetVisualizer
{
	public partial class Axis : LineList
	{
		public const float MAX_DISPLACEMENT = 500.0f;
		public const float MAX_SCALING = 100.0f;
		public const float MIN_SCALING = 0.01f;
		public static System.Drawing.Color DEFAULT_COLOR = System.Drawing.Color.Black;
		public const int DEFAULT_MAX_DEPTH_LENGTH = 20;
		public const int DEFAULT_MAX_HISTORY_LENGTH = 100;

		protected Vertex start;
		protected Vertex end;
		protected Vertex direction;
		protected Vertex normal;
		private Text2D label;
		protected Object3D dataSet;
		protected List<float[]> valuesHistory;
		protected float displacement;
		protected float scaling;
		protected volatile int maxDepthLength;
		protected volatile int maxHistoryLength;
		private string units;

		public Vertex Start
		{
			get
			{
				return start;
			}
		}

		public Vertex End
		{
			get
			{
				return end;
			}
		}

		public float Length
		{
			get
			{
				return Vertex.Magnitude(end - start);
			}
		}

		public virtual int HistoryCount
		{
			get
			{
				return valuesHistory.Count;
			}
		}

		public string Units
		{
			get
			{
				return units;
			}
			set
			{
				units = value;
				label.CurrentText = Name + "(" + units + ")";
			}
		}

		public override string Name {
			get {
				return base.Name;
			}
			set {
				base.Name = value;
				label.CurrentText = Name + "(" + units + ")";
			}
		}

		public virtual float Displacement
		{
			get
			{
				return displacement;
			}
			set
			{
				// A value whose magnitude reaches the limit is dropped without notice, so the
				// object stays put and the old displacement remains.
				if (Math.Abs (value) >= MAX_DISPLACEMENT)
				{
					return;
				}
				// Moves by the difference between the new and old offsets. For example, going from
				// 10 to 25 moves the object by direction*15.
				dataSet.Translate(direction * value - direction * displacement);
				displacement = value;
			}
		}

		public virtual float Scaling
		{
			get
			{
				return scaling;
			}
			set
			{
				// Out-of-range values are ignored, leaving the object and the stored scaling
				// unchanged.
				if(value > MAX_SCALING || value < MIN_SCALING)
				{
					return;
				}

				// The factor along the axis is relative to the current scaling. For direction
				// (1,0,0) and scaling 2 going to 4, scaleVector is (2,0,0) and scaler is (2,1,1),
				// so only the axis component doubles.
				Vertex scaleVector = direction * (value / scaling);
				Vertex scaler = new Vertex(1.0f, 1.0f, 1.0f);
				scaler.x *= 1.0f + (scaleVector.x - direction.x);
				scaler.y *= 1.0f + (scaleVector.y - direction.y);
				scaler.z *= 1.0f + (scaleVector.z - direction.z);
				dataSet.ScaleVector(scaler);

				scaling = value;
			}
		}

		public virtual int Dimensions
		{
			get
			{
				return 0;
			}
		}

		public virtual DataSet CurrentDataSet
		{
			set
			{}
		}

		public virtual float[][] GetValues(int position)
		{
			// A position past the end is clamped to the last index. A position equal to Count is
			// kept and gives an empty result.
			if (position > valuesHistory.Count) {
				position = valuesHistory.Count - 1;
			}
			// Returns at most maxDepthLength arrays from position onward. With 100 entries, depth
			// 20 and position 90, the length becomes 10.
			int length = maxDepthLength;
			if(position + length > valuesHistory.Count)
			{
				length = valuesHistory.Count - position;
			}
			return valuesHistory.GetRange (position, length).ToArray ();
		}

		public virtual void CreateValues(int length)
		{
			// Newest values go first. Once over capacity, the entries at the end, which are the
			// oldest, are removed.
			valuesHistory.Insert(0, new float[length]);
			if(valuesHistory.Count > maxHistoryLength)
			{
				valuesHistory.RemoveRange(maxHistoryLength, valuesHistory.Count - maxHistoryLength);
			}
		}
	}

	public class HistoryAxis : Axis
	{
		ProportionalAxisGraduation graduation;

		public HistoryAxis (Vertex start, Vertex end, Vertex normal, Object3D dataSet, string axisName) : base (start, end, normal, dataSet, axisName)
		{
			Units = "Samples";
			// The graduation gets maxDepthLength / 5 divisions, which is 4 for a depth of 20.
			// Labels run from 0 to the depth.
			graduation = new ProportionalAxisGraduation (start, end, normal, maxDepthLength / 5, 15.0f, true);
			graduation.LowerValue = 0.0f;
			graduation.UpperValue = maxDepthLength;
			graduation.UpperBound = direction * maxDepthLength;
			AddChild (graduation);
			// Goes through the override below, so the base stores 16 and the graduation bound is
			// recomputed.
			Scaling = 1.0f;
		}

		public override int Dimensions {
			get {
				return 2;
			}
		}

		public override float Scaling {
			get {
				// The public value is the stored one divided by 16. The range check therefore
				// allows roughly 0.000625 to 6.25.
				return base.Scaling/16.0f;
			}
			set {
				if(value*16.0f > MAX_SCALING || value*16.0f < MIN_SCALING)
				{
					return;
				}
				base.Scaling = value*16.0f;
				// With depth 20 and value 1, the bound sits 20*16 = 320 units along the direction
				// from start.
				graduation.UpperBound = start + (direction * (maxDepthLength * (value*16.0f)));
			}
		}

		public override float Displacement {
			get {
				return base.Displacement;
			}
			set {
				base.Displacement = value;
				// The reset comes before the translate, so each set places the graduation at the
				// absolute displacement rather than adding to it.
				graduation.ResetPosition ();
				graduation.Translate(Vertex.Normalize(End - Start) * value);
			}
		}

		public override float[][] GetValues (int position)
		{
			int preceedingNull = 0;
			int length = valuesHistory.Count;
			// Normally reads from index 0. When position plus depth would pass maxHistoryLength,
			// it reads from position instead. With history 100 and depth 20, position 85 starts at
			// 85 and position 10 starts at 0. Either way the length is capped at the depth.
			if (position + maxDepthLength > maxHistoryLength) {
				preceedingNull = position;
				length = valuesHistory.Count - position;
			}
			if (length > maxDepthLength) {
				length = maxDepthLength;
			}
			return valuesHistory.GetRange (preceedingNull, length).ToArray ();
		}

		public override void CreateValues (int length)
		{
			// Appends at the end and only while below capacity, so once full the history no longer
			// changes.
			if(valuesHistory.Count < maxHistoryLength)
			{
				valuesHistory.Add (CreateFillingValues(length, valuesHistory.Count));
			}
			if(valuesHistory.Count > maxHistoryLength)
			{
				valuesHistory.RemoveRange(maxHistoryLength, valuesHistory.Count - maxHistoryLength);
			}
		}

		/// <summary>
		/// The filler is the array's index in the history, so entry k holds k in every slot.
		/// </summary>
		protected virtual float[] CreateFillingValues(int length, float filler)
		{
			float[] retVal = new float[length];
			for (uint i = 0; i < length; i++) {
				retVal[i] = filler;
			}
			return retVal;
		}
	}
}
