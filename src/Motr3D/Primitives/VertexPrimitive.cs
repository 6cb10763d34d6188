/*
 * Holds a primitive's vertex and index arrays and keeps each vertex's packed color in step with
 * the primitive's color and transparency. Setters take the object's monitor, the same one
 * Object3D.Draw tries to enter, so a draw waits for an update in progress; subclasses fill the
 * arrays in GenerateVertexData.
 */
using System;
using System.Threading;
using System.Drawing;
using Math32.LinearAlgebra;

namespace Motr3D.Primitives
{
	public abstract class VertexPrimitive : Primitive
	{
		private Vertex[] vertices=new Vertex[]{};
		private short[] indices = new short[]{};


		public override Color Color {
			get {
				return base.Color;
			}
			set {
				base.Color = value;
				Monitor.Enter(this);
				for(uint i= 0; i < vertices.Length; ++i) {
					// Keeps the RGB of the new color and puts Transparency in the top byte: red
					// 0xFFFF0000 with Transparency 128 gives 0x80FF0000.
					vertices[i].color = (value.ToArgb() & 0x00FFFFFF) | (this.Transparency << 24);
				}
				OnColorChanged();

				Monitor.Exit(this);
			}
		}

		public override byte Transparency {
			get {
				return base.Transparency;
			}
			set {
				Monitor.Enter(this);
				for(uint i= 0; i < vertices.Length; ++i) {
					vertices[i].color =  (Color.ToArgb() & 0x00FFFFFF) | (value << 24);
				}
				Monitor.Exit(this);
				// Runs after the vertices are updated, so the base class stores the new alpha and
				// raises its change events last.
				base.Transparency = value;
			}
		}

		public virtual Vertex[] Vertices {
			get {
				return vertices;
			}
			set {
				Monitor.Enter(this);
				vertices = value;
				OnVertexChanged();
				OnPrimitiveChanged();
				Monitor.Exit(this);
			}
		}

		public virtual short[] Indices {
			get {
				return indices;
			}
			set {
				Monitor.Enter(this);
				indices = value;
				OnIndiceChanged();
				OnPrimitiveChanged();
				Monitor.Exit(this);
			}
		}

		public virtual bool Optimize {
			get {
				return optimize;
			}
			set {
				optimize = value;
			}
		}

		public event EventHandler VertexChanged;
		public event EventHandler IndiceChanged;


		protected  override void DrawSelf(Camera camera) {
			camera.Viewport.Implementation.DrawObject(this);
		}


		protected abstract void GenerateVertexData();

		public void OnVertexChanged() {
			if (VertexChanged != null)
				VertexChanged(this, null);
		}
		public void OnIndiceChanged() {
			if (IndiceChanged != null)
				IndiceChanged(this, null);
		}

	}
}
