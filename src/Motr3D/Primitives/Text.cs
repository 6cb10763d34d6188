/*
 * Holds a string plus its font settings for drawing as a primitive. The FontFamily, FontStyle and
 * EmSize setters rebuild the Font through UpdateFont, which assigns through the Font setter, so
 * each such change raises OnPrimitiveChanged; CurrentText and Extrusion raise it directly. Drawing
 * is handed to the camera's viewport implementation. Text2D only forwards constructors, while
 * Text3D adds an extrusion depth.
 */
using Math32.LinearAlgebra;
using System.Drawing;

namespace Motr3D.Primitives
{
    /// <summary>
    /// The Text object is used to display characters within an Image
    /// </summary>
    public abstract class Text : Primitive
    {
        protected Font font;
        protected FontFamily fontFamily;
        protected FontStyle fontStyle;
        protected string text = "";
        protected float emSize = 8;

        /// <summary>
        /// Uses Arial at the default size of 8 with the default FontStyle, Regular.
        /// </summary>
        public Text(string text)
        {
            this.text = text;
            fontFamily = new FontFamily("Arial");
            font = new Font(fontFamily, emSize);
        }

        public Text(string text, string fontName, float emSize)
        {
            this.text = text;
            fontFamily = new FontFamily(fontName);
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

        /// <summary>
        /// Assigning Font directly leaves fontFamily, emSize and fontStyle unchanged, so a later
        /// FontFamily, FontStyle or EmSize change rebuilds the font from those older values.
        /// </summary>
        public virtual Font Font
        {
            get { return font; }
            set
            {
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
                // Locks the instance so the text change and its notification happen together with
                // respect to other code locking this object.
                lock (this)
                {
                    text = value;
                    OnPrimitiveChanged();
                }
            }
        }

        public virtual float EmSize
        {
            get { return emSize; }
            set
            {
                emSize = value;
                UpdateFont();
            }
        }

        /// <summary>
        /// Requires camera.Viewport to be set before drawing.
        /// </summary>
        protected override void DrawSelf(Camera camera)
        {
            camera.Viewport.Implementation.DrawObject(this);
        }

        protected virtual void UpdateFont()
        {
            this.Font = new System.Drawing.Font(fontFamily, emSize, fontStyle);
        }
    }

    /// <summary>
    /// Represents a raster 2D rendered string
    /// </summary>
    public class Text2D : Text
    {
        public Text2D(string text)
            : base(text)
        {
        }

        public Text2D(string text, string fontName, float emSize)
            : base(text, fontName, emSize)
        {
        }
    }

    /// <summary>
    /// Represents a raster 3D render string
    /// </summary>
    public class Text3D : Text
    {
        /// <summary>
        /// An extrusion of 1 applies when the single-argument constructor is used.
        /// </summary>
        protected float extrusion = 1f;

        public Text3D(string text)
            : base(text)
        {

        }

        public Text3D(string text, string fontName, float emSize, float extrusion)
            : base(text, fontName, emSize)
        {
            this.extrusion = extrusion;
        }

        public virtual float Extrusion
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
