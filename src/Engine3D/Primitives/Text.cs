/*
 * Abstract text primitive that keeps the string, font family, size and style next to a Font built
 * from them. Changing the family, size or style rebuilds the Font through UpdateFont, which
 * assigns the Font property and so raises OnPrimitiveChanged; changing the text raises it
 * directly.
 */
using System;
using System.Drawing;

namespace Engine3D.Primitives
{
	public abstract class Text : Mesh
	{
		protected Font font;
		protected FontFamily fontFamily;
		protected String text = "";
		protected Single emSize = 8.0f;
		protected FontStyle fontStyle = FontStyle.Regular;

		public Text(string text)
		{
			this.text = text;
			fontFamily = new FontFamily("Arial");
			font = new Font(fontFamily, emSize);
		}

		public Text(string text, string fontName, Single emSize)
		{
			this.text = text;
			this.fontFamily = new FontFamily(fontName);
			this.emSize = emSize;
			font = new Font(fontFamily, emSize);
		}

		public virtual FontFamily FontFamily
		{
			get { return fontFamily; }
			set
			{
				fontFamily = value;
				UpdateFont();
			}
		}

		public virtual Font Font
		{
			get { return font; }
			set
			{
				// A Font assigned here is not copied back into fontFamily, emSize or fontStyle, so
				// a later UpdateFont rebuilds from those fields.
				font = value;
				OnPrimitiveChanged();
			}
		}

		public virtual FontStyle FontStyle
		{
			get { return fontStyle; }
			set
			{
				fontStyle = value;
				UpdateFont();
			}
		}

		public virtual string CurrentText
		{
			get { return text; }
			set
			{
				text = value;
				OnPrimitiveChanged();
			}
		}

		public virtual Single EmSize
		{
			get { return emSize; }
			set
			{
				emSize = value;
				UpdateFont();
			}
		}

		protected virtual void UpdateFont()
		{
			Font = new Font(fontFamily, emSize, fontStyle);
		}

	}

}
