/*
 * Draws evenly spaced tick marks from lowerBound towards upperBound, each pointing along normal
 * for tickLength. Optional Text2D labels interpolate lowerValue to upperValue at the same points.
 * Setting a value refreshes only the labels, while setting a bound or the distance rebuilds both
 * ticks and labels. Labels are reused between refreshes, and are added or disposed to match the
 * current division count.
 */
using System;
using Math32.LinearAlgebra;
using Motr3D.Primitives;
using System.Collections.Generic;

namespace DataSetVisualizer
{
	public partial class AxisGraduation : LineList
	{
		protected const float MAJOR_LENGTH = 10.0f;
		protected const float MINOR_LENGTH = 5.0f;
		protected const float FONT_SCALE = 2.0f;

		protected float lowerValue;
		protected float upperValue;
		protected Vertex normal;
		protected Vertex lowerBound;
		protected Vertex upperBound;
		protected float distance;
		protected float tickLength;
		protected bool enable;

		protected System.Collections.Generic.List<Text2D> labels;
		protected bool showLabels;

		public float LowerValue
		{
			get
			{
				return lowerValue;
			}
			set
			{
				lowerValue = value;
				RefreshLabels ();
			}
		}

		public float UpperValue
		{
			get
			{
				return upperValue;
			}
			set
			{
				upperValue = value;
				RefreshLabels ();
			}
		}

		public virtual float Distance
		{
			get
			{
				return distance;
			}
			set
			{
				distance = value;
				RefreshLabels ();
				RefreshGraduations ();
			}
		}

		public virtual Vertex LowerBound
		{
			get
			{
				return lowerBound;
			}
			set
			{
				lowerBound = value;
				RefreshGraduations ();
				RefreshLabels ();
			}
		}

		public virtual Vertex UpperBound
		{
			get
			{
				return upperBound;
			}
			set
			{
				upperBound = value;
				RefreshGraduations ();
				RefreshLabels ();
			}
		}

		public virtual bool ShowLabels
		{
			get
			{
				return showLabels;
			}
			set
			{
				showLabels = value;
				if (value) {
					RefreshLabels ();
				} else {
					// Hiding disposes every label, so showing them again rebuilds them from
					// scratch.
					foreach (Text2D textObject in labels) {
						textObject.Dispose ();
					}
					labels.Clear();
				}
			}
		}

		protected virtual string GenerateLabelString (float val)
		{
			// Finds the fewest decimals that keep the value after rounding to 6. For 2.25,
			// rounding to 1 decimal gives 2.2, which differs, so precision is 2 and the result is
			// "2.25". Whole numbers keep one decimal, so 3 gives "3.0".
			int precision = 1;
			val = (float)Math.Round (val, 6);
			for (int i = 6; i > 0; i--)
			{
				if(val != (float)Math.Round (val, i))
				{
					val = (float)Math.Round (val, i+1);
					precision = i+1;
					break;
				}
			}
			return val.ToString ("F" + precision.ToString ());
		}

		public virtual void RefreshGraduations()
		{
			// The count is truncated. A span of 100 at distance 20 gives 5 ticks, at 0, 20, 40, 60
			// and 80, with none at upperBound. A span of 95 gives 4 ticks.
			int numDivisions = (int)(Vertex.Magnitude (upperBound - lowerBound) / distance);
			Vertex currentPosition = lowerBound;
			Vertex distanceBetweenGraduations = (upperBound - lowerBound) / numDivisions;
			
			// Each tick takes two consecutive points: its base and its base plus
			// normal*tickLength.
			float[] xArray = new float[numDivisions * 2];
			float[] yArray = new float[numDivisions * 2];
			float[] zArray = new float[numDivisions * 2];
			for (int i = 0; i < numDivisions*2; i+=2) {
				
				xArray[i] = currentPosition.x;
				xArray[i+1] = xArray[i] + (normal.x * tickLength);
				
				yArray[i] = currentPosition.y;
				yArray[i+1] = yArray[i] + (normal.y * tickLength);
				
				zArray[i] = currentPosition.z;
				zArray[i+1] = zArray[i] + (normal.z * tickLength);
				
				currentPosition += distanceBetweenGraduations;
			}
			GenerateLineStrip (xArray, yArray, zArray);
			// The color is set again after the strip is regenerated.
			Color = Axis.DEFAULT_COLOR;
		}

		public virtual void RefreshLabels()
		{
			if (!showLabels)
			{
				return;
			}
			int numDivisions = (int)(Vertex.Magnitude (upperBound - lowerBound) / distance);
			// Uses the same division count as the ticks so each label sits on a tick. For values 0
			// to 20 over 4 divisions the labels are 0, 5, 10 and 15.
			float valueRange = (upperValue - lowerValue)/numDivisions;
			Vertex currentPosition = lowerBound;

			Vertex distanceBetweenGraduations = (upperBound - lowerBound) / numDivisions;
			for (int i = 0; i < numDivisions; i ++) {
				float textValue = lowerValue + (valueRange * i);
				// Existing labels get only new text. A Text2D is created only for indices not yet
				// in the list.
				if(labels.Count-1 < i)
				{
					labels.Add (new Text2D(GenerateLabelString(textValue), "Arial", MAJOR_LENGTH));
					labels[i].Color = Axis.DEFAULT_COLOR;
					labels[i].Scale (FONT_SCALE);
					AddChild (labels[i]);
				}
				else
				{
					labels[i].CurrentText = GenerateLabelString(textValue);
				}
				// The position is reset before translating so repeated refreshes don't add offsets
				// together.
				labels[i].ResetPosition();
				labels[i].Translate (currentPosition);

				currentPosition += distanceBetweenGraduations;
			}
			// When the division count drops, surplus labels from index numDivisions onward are
			// disposed and removed.
			while(labels.Count > numDivisions)
			{
				labels[numDivisions].Dispose ();
				labels.Remove (labels[numDivisions]);
			}
		}
	}
}
