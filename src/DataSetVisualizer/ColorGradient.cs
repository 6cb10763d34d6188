/*
 * Maps a float to a packed int color by blending linearly between color stops kept sorted by
 * value. The constructors always set up a first stop at float.MinValue and a last one at
 * float.MaxValue from the low and high colors. Added stops are inserted between them in order.
 * Each color is held as four bytes, and each byte is blended on its own.
 */
using System;
using System.Collections.Generic;

namespace DataSetVisualizer
{
	public class ColorGradient
	{
		protected struct ColorValuePair
		{
			public byte[] color;
			public float value;
		}
		
		protected List<ColorValuePair> colorList = new List<ColorValuePair>();

		public ColorGradient (int lowColor, int highColor)
		{
			InitializeColorList (lowColor, highColor);
		}

		public ColorGradient (float rangeMinus, float rangePlus, int lowColor, int highColor, params int[] colors)
		{
			// Spaces the given colors evenly. For example, -1 to 1 with three colors puts stops at
			// -1, 0 and 1.
			float stepDistance = (rangePlus - rangeMinus) / (colors.Length - 1);
			InitializeColorList (lowColor, highColor);
			for (int i = 0; i < colors.Length; i++) {
				AddColorValue (colors[i], rangeMinus + (stepDistance * i));
			}
		}

		protected virtual void InitializeColorList(int lowColor, int highColor)
		{
			ColorValuePair low;
			low.color = BitConverter.GetBytes(lowColor);
			low.value = float.MinValue;
			ColorValuePair high;
			high.color = BitConverter.GetBytes(highColor);
			high.value = float.MaxValue;
			colorList.Add (low);
			colorList.Add (high);
		}

		/// <summary>
		/// Replaces only the color of stop i and keeps its value. Index 0 and the last index are
		/// the bounding stops.
		/// </summary>
		public virtual int this[int i]
		{
			get
			{
				return BitConverter.ToInt32(colorList[i].color, 0);
			}
			set
			{
				ColorValuePair modified;
				modified.color = BitConverter.GetBytes (value);
				modified.value = colorList[i].value;
				colorList[i] = modified;
			}
		}

		public int GetColorForValue(float value)
		{
			byte alpha = 0;
			byte blue = 0;
			byte green = 0;
			byte red = 0;
			// Blends between the first stop strictly above the value and the stop before it. With
			// stops 0 (byte 0) and 10 (byte 200), the value 2.5 gives a factor of 0.25 and a byte
			// of 50. A value equal to a stop falls into the next segment with factor 0. If no stop
			// is higher, as with NaN, every byte stays 0.
			for(int i = 1; i < colorList.Count;i++)
			{
				if(value < colorList[i].value)
				{
					float blendFactor = ((value - colorList[i-1].value) / (colorList[i].value - colorList[i-1].value));
					// found the correct blend values
					unchecked
					{
						alpha = (byte)(colorList[i-1].color[0] + ((colorList[i].color[0] - colorList[i-1].color[0]) * blendFactor));
						blue = (byte)(colorList[i-1].color[1] + ((colorList[i].color[1] - colorList[i-1].color[1]) * blendFactor));
						green = (byte)(colorList[i-1].color[2] + ((colorList[i].color[2] - colorList[i-1].color[2]) * blendFactor));
						red = (byte)(colorList[i-1].color[3] + ((colorList[i].color[3] - colorList[i-1].color[3]) * blendFactor));
					}
					break;
				}
			}
			return BitConverter.ToInt32 (new byte[]{alpha, blue, green, red}, 0);
		}

		public int[] GetColorForValues(float[] values)
		{
			int[] retVal = new int[values.Length];
			for (int i = 0; i < values.Length; i++) {
				retVal[i] = GetColorForValue(values[i]);
			}
			return retVal;
		}

		public float GetValueAtIndex(int index)
		{
			return colorList[index].value;
		}

		public void AddColorValue(int color, float value)
		{
			// Inserts before the first stop whose value is greater or equal, which keeps the list
			// sorted. An equal value lands ahead of the existing stop.
			for (int i = 0; i < colorList.Count;i++) {
				if(value <= colorList[i].value)
				{
					ColorValuePair newPair;
					newPair.value = value;
					newPair.color = BitConverter.GetBytes (color);
					colorList.Insert (i, newPair);
					break;
				}
			}
		}

		public void RemoveColorValue(float value)
		{
			// Skips the first and last stops, so the bounding stops can't be removed. Only the
			// first exact match is deleted.
			for(int i = 1; i < colorList.Count-1;i++)
			{
				if(colorList[i].value == value)
				{
					colorList.RemoveAt (i);
					break;
				}
			}
		}

	}
	
}
