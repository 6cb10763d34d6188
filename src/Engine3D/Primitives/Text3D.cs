/*
 * Text primitive with an extrusion depth, default 1, whose changes raise the primitive-changed
 * notification.
 */
using System;


namespace Engine3D.Primitives
{
	public class Text3D : Text
	{
		protected Single extrusion = 1.0f;
		
		public Text3D(string text) : base(text)
		{
		}

		public virtual Single Extrusion
		{
			get { return extrusion; }
			set
			{
				extrusion = value;
				OnPrimitiveChanged();
			}

		}
							
	}

}
