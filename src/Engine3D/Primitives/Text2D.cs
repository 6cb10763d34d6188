/*
 * Concrete two-dimensional text primitive adding nothing beyond the shared Text behavior.
 */
using System;

namespace Engine3D.Primitives
{
	public class Text2D : Text
	{
	
		public Text2D(string text) : base(text)
		{	
		}
		
		public Text2D(string text, string fontName, Single emSize)
			: base(text, fontName, emSize)
		{	
		}		
		
	}

}
