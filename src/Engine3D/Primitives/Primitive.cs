using System;
using System.Windows.Forms;
using System.Drawing;

namespace Engine3D.Primitives
{
    /// <summary>
    ///     Abstract class defining all members of a 3D shape. Shape can not be instanciated and all shapes should inherits from it.
    /// </summary>
    public abstract class Primitive : Object3D
    {

        #region attributes
        protected Color color               = Color.YellowGreen;
        protected VertexStruct[] vertices   = new VertexStruct[0];
        protected short[] indices           = new short[0];
        
        protected volatile byte transparency = 0;
        protected volatile bool hasMouseOver = false;
        protected volatile bool isMouseDown = false;
        protected volatile bool pickable    = true;
        protected volatile bool optimize    = false;
        #endregion attributes

        #region constructors
        /// <summary>
        ///     Creates a new Object2D shape.
        /// </summary>
        protected Primitive() { }
        #endregion constructors

        #region properties
        /// <summary>
        ///     Gets and sets the color of all nodes making up this shape.
        /// </summary>
        public virtual Color Color
        {
            get { return color; }
            set { 
                    color = value;

                    // Set the color of all vertices.
                    for(uint i = 0; i < vertices.Length; i++)
                    {

                        // Only the vertices present now are recoloured; an array set later through
                        // Vertices keeps its own colours. ToArgb packs the Color's own alpha,
                        // which is independent of Transparency.
                        vertices[i].color = color.ToArgb();
                    
                    }

                    // Raises only ColorChanged, not VertexChanged, even though vertex colours were
                    // rewritten.
                    OnColorChanged();
                }
        }

        /// <summary>
        ///     Gets and sets the transparency of the primitive. 0 is completely transparent. 255 is completely solid.
        /// </summary>
        public virtual byte Transparency
        {
            get { return transparency; }
            // Only stores the byte and raises ColorChanged; vertex colours are left as they are.
            set { transparency = value; OnColorChanged(); }
        }

        /// <summary>
        ///     Gets and sets the ability to be picked by a mouse, and consequently generate pick events.
        /// </summary>
        public virtual bool Pickable
        {
            get { return pickable; }
            // Hover state is cleared without raising MouseLeave, so a later hit starts again with
            // MouseEnter.
            set { pickable = value; hasMouseOver = false; }
        }

        /// <summary>
        ///     Gets and sets the drawable vertex data in X3d.
        /// </summary>
        public virtual VertexStruct[] Vertices
        {
            get { return vertices; }
            // The array is kept by reference; later edits to its elements raise no event.
            set { vertices = value; OnVertexChanged(); }
        }

        /// <summary>
        ///     Gets and sets the indices of the vertex data. Only necessary if you're going to render data as triangles.
        /// </summary>
        public virtual short[] Indices
        {
            get { return indices; }
            set { indices = value; OnIndiceChanged(); }
        }
        #endregion properties

        #region properties

        /// <summary>
        ///     Gets and Sets the speed optimization flag for this primitive.
        /// </summary>
        public virtual bool Optimize
        {
            get { return optimize; }
            set { optimize = value; }
        }

        #endregion properties

        #region 3D

        /// <summary>
        /// Generate vertex data for the X3D API. Called from constructor after properties are set.
        /// </summary>
        protected virtual void GenerateVertexData()
        {
            // just placeholder for whenever OnVertex, OnIndice, OnColor, and OnPrimitive are overridden.
            OnVertexChanged();
            OnIndiceChanged();
            OnPrimitiveChanged();
        }

        /// <summary>
        ///     Invoked when the shape has to draw itself.
        /// </summary>
        protected override void DrawSelf(Camera camera)
        {
            camera.RenderingEngine.DrawPrimitive(this);
        }

        /// <summary>
        ///     Invoked when the shape has to draw itself for picking purpose.
        /// </summary>
        public virtual void PickSelf(MouseEventArgs args, bool picked)
        {
            // Hover and press state carry over between calls, so each event fires on a transition
            // rather than on every pass.
            if(picked)
            {
                if(pickable == true) // IS PICKABLE
                {
                    if(!hasMouseOver)
                    {
                        OnMouseEnter(args);
                        hasMouseOver = true;
                    }

                    OnMouseOver(args);
                    if(args.Button != MouseButtons.None)     // MOUSE IS DOWN
                    {
                        // A held button does not repeat: MouseDown and then Click fire only on the
                        // pass where the press is first seen, so Click comes at press time, not at
                        // release.
                        if(isMouseDown == false)
                        {
                            OnMouseDown(args);
                            isMouseDown = true;   
                            OnClick(args); // once a press
                        }  
                    }
                }
            }

            // Runs whatever Pickable is, so a hover already begun gets its MouseLeave once the
            // pick misses.
            if(!picked && hasMouseOver) 
            {
                OnMouseLeave(args);
                hasMouseOver = false;
            }

            // Raised whether or not the primitive is still picked, so a press that began on it
            // ends with MouseUp on the first pass with no button down.
            if(isMouseDown && args.Button == MouseButtons.None)     // Mouse up
            {
                isMouseDown = false;
                OnMouseUp(args);
            }
        }

        #endregion 3D

        #region events

        public event EventHandler ColorChanged;
        public event EventHandler VertexChanged;
        public event EventHandler IndiceChanged;
        public event EventHandler PrimitiveChanged;
        public event MouseEventHandler Click;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseEnter;
        public event MouseEventHandler MouseLeave;
        public event MouseEventHandler MouseOver;

        /// <summary>
        /// Change events pass null for the EventArgs, so handlers must not read members of e.
        /// </summary>
        public void OnVertexChanged()
        { if(VertexChanged != null) { VertexChanged(this, null); } }
        
        public void OnIndiceChanged()
        { if(IndiceChanged != null) { IndiceChanged(this, null); } }
        
        public void OnColorChanged()
        { if(ColorChanged != null) { ColorChanged(this, null); } }
        
        public void OnPrimitiveChanged()
        { if(PrimitiveChanged != null) { PrimitiveChanged(this, null); } }

        public void OnClick(MouseEventArgs args)
        { if(Click != null) { Click(this, args); } }

        public void OnMouseUp(MouseEventArgs args)
        { if(MouseUp != null) { MouseUp(this, args); } }

        public void OnMouseDown(MouseEventArgs args)
        { if(MouseDown != null) { MouseDown(this, args); } }

        public void OnMouseEnter(MouseEventArgs args)
        { if(MouseEnter != null) { MouseEnter(this, args); } }

        public void OnMouseLeave(MouseEventArgs args)
        { if(MouseLeave != null) { MouseLeave(this, args); } }

        public void OnMouseOver(MouseEventArgs args)
        { if(MouseOver != null) { MouseOver(this, args); } }

        #endregion events

    }
}
