using System;
using System.Drawing;
using System.Windows.Forms;

namespace Motr3D.Primitives
{
	public abstract class Primitive : Object3D
	{

		#region Fields and Properties
		private Color color = System.Drawing.Color.YellowGreen;

		public event EventHandler ColorChanged;
		public event EventHandler PrimitiveChanged;
		public event MouseEventHandler Click;
		public event MouseEventHandler MouseUp;
		public event MouseEventHandler MouseDown;
		public event MouseEventHandler MouseEnter;
		public event MouseEventHandler MouseLeave;
		public event MouseEventHandler MouseOver;

		/// <summary>
		/// Gets or sets the color.
		/// </summary>
		/// <value>
		/// The color.
		/// </value>
		public virtual Color Color {
			get {
				return color;
			}
			set {
				// The alpha of the incoming colour is replaced by the stored transparency, so
				// alpha can only be changed through Transparency.
				color = Color.FromArgb(transparency, value);
				OnColorChanged();
				OnPrimitiveChanged();

			}
		}

		private volatile byte transparency = 255;

		/// <summary>
		/// Gets or sets the transparency.
		/// </summary>
		/// <value>
		/// The transparency.
		/// </value>
		public virtual byte Transparency {
			get {
				return transparency;
			}
			set {
				// Keeps the RGB of the current colour and swaps in the new alpha. For example, 128
				// gives half-transparent YellowGreen by default.
				color = Color.FromArgb(value, color);
				transparency = value;
				OnColorChanged();
				OnPrimitiveChanged();
			}
		}
		protected volatile bool pickable = true;

		/// <summary>
		/// Allow this primitive to be "picked" in the width and height of its
		/// frustrum. Like selecting an object in a DX app by clicking a mouse.
		/// </summary>
		public virtual bool Pickable {
			get {
				return pickable;
			}
			set {
				pickable = value;
				// Clearing this means no MouseLeave is raised for a hover already in progress, and
				// the next hit starts again with MouseEnter.
				hasMouseOver = false;

			}
		}

		protected volatile bool hasMouseOver = false;

		protected volatile bool isMouseDown = false;

		protected volatile bool optimize = false;
		#endregion

		#region Pickable
		/// <summary>
		/// Main 'Pick' logic: Analyzes the state of this primitive,
		/// raising appropriate events ... should be called by
		/// a MouseMove handler on an object which is a child
		/// of this object.
		/// </summary>
		/// <param name="args">
		/// A <see cref="MouseEventArgs"/>.
		/// </param>
		public virtual void PickSelf(MouseEventArgs args, bool picked)
		{
			// Order per call: MouseEnter once on entry, then MouseOver on every hit. MouseDown
			// fires once per press and Click on every hit while any button is held. After that
			// come MouseLeave when no longer hit and MouseUp once the buttons are released.
			if(picked) {
				if(pickable) {
					if (!hasMouseOver)
					{
						OnMouseEnter (args);
						hasMouseOver = true;
					}
					OnMouseOver(args);
					if (args.Button!=MouseButtons.None)
					{
						if (!isMouseDown) {
							OnMouseDown (args);
							isMouseDown = true;
						}
						OnClick (args);
					}

				}
			}

			// Runs whether the miss comes from the ray or from pickable being false, so every
			// MouseEnter is followed by a MouseLeave.
			if (hasMouseOver && !(picked && pickable))
			{
				OnMouseLeave(args);
				hasMouseOver = false;
			}
			// The release is tracked even off the primitive, so a press that drags away still gets
			// its MouseUp.
			if (isMouseDown && (args.Button == MouseButtons.None))
			{
				isMouseDown = false;
				OnMouseUp (args);
			}

		}
		#endregion

		/// <summary>
		/// All events here are raised with null EventArgs; handlers must not read them.
		/// </summary>
		public void OnColorChanged() {
			if (ColorChanged != null)
				ColorChanged(this, null);
		}
		public void OnPrimitiveChanged() {
			if (PrimitiveChanged != null)
				PrimitiveChanged(this, null);
		}
		public void OnClick(MouseEventArgs args) {
			if (Click != null)
				Click(this, args);
		}
		public void OnMouseUp(MouseEventArgs args) {
			if (MouseUp != null)
				MouseUp(this, args);
		}
		public void OnMouseDown(MouseEventArgs args) {
			if (MouseDown != null)
				MouseDown(this, args);
		}
		public void OnMouseEnter(MouseEventArgs args) {
			if (MouseEnter != null)
				MouseEnter(this, args);
		}
		public void OnMouseLeave(MouseEventArgs args) {
			if (MouseLeave != null)
				MouseLeave(this, args);
		}
		public void OnMouseOver(MouseEventArgs args) {
			if (MouseOver != null)
				MouseOver(this, args);
		}

	}
}
