/*
 * Turns parallel x, y and z coordinate arrays into a vertex array and a segment index list. Both
 * constructors, the X, Y and Z setters and GenerateLineStrip rebuild that data at once, and
 * drawing passes the primitive to the camera's viewport implementation.
 */
using Math32;
using Math32.LinearAlgebra;
using System.Drawing;
namespace Motr3D.Primitives
{
	public class LineStrip : VertexPrimitive
	{
		protected float[] x;
		protected float[] y;
		protected float[] z;
		protected float lineWidth = 1.0f;
		/// <summary>
		/// Spaces segments+1 points evenly along the x axis from 0 to length; length 10 with 4
		/// segments gives x = 0, 2.5, 5, 7.5, 10 and y = z = 0.
		/// </summary>
		public LineStrip(float length, int segments)
		{
			float segmentLength = length / segments;
			x = new float[segments+1];
			y = new float[segments+1];
			z = new float[segments+1];
			for(int i = 0; i <= segments; i++) {
				x[i] = i * segmentLength;
				y[i] = 0;
				z[i] = 0;
			}
			GenerateVertexData();
		}
		public LineStrip(float[] x, float[] y, float[] z)
		{
			this.x = x;
			this.y = y;
			this.z= z;
			GenerateVertexData();
		}

		public float[] X {
			get{
				return x;
			}
			set
			{
				// The vertex data is rebuilt right away, so Y and Z must already have at least as
				// many elements as the new array.
				x = value;
				GenerateVertexData();
			}
		}
		public float[] Y {
			get {
				return y;
			}
			set
			{
				y = value;
				GenerateVertexData();
			}
		}
		public float[] Z {
			get {
				return z;
			}
			set
			{
				z = value;
				GenerateVertexData();
			}
		}
		public float LineWidth {
			get {
				return lineWidth;
			}
			set {
				lineWidth = value;
			}
		}
		public virtual void GenerateLineStrip(float[] x, float[] y, float[] z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			GenerateVertexData();

		}
		protected override void DrawSelf(Camera camera)
		{
			camera.Viewport.Implementation.DrawObject(this);
		}
		protected override void GenerateVertexData()
		{
			Vertex[] vertices = new Vertex[x.Length];
			// Each consecutive pair of indices is one segment, and each inner point is shared by
			// two segments: 4 points give indices 0,1,1,2,2,3.
			short[] indices = new short[2*(x.Length-1)];
			vertices[0].x = x[0];
			vertices[0].y = y[0];
			vertices[0].z = z[0];
			vertices[0].color = Color.ToArgb();
			indices[0] = 0;
			for(int i = 1; i < x.Length - 1; ++i) {
				vertices[i].x = x[i];
				vertices[i].y = y[i];
				vertices[i].z = z[i];
				vertices[i].color = Color.ToArgb();
				indices[2 * i - 1] = (short)i;
				indices[2 * i] = (short)i;
			}
			vertices[x.Length-1].x = x[x.Length-1];
			vertices[x.Length-1].y = y[x.Length-1];
			vertices[x.Length-1].z = z[x.Length-1];
			vertices[x.Length-1].color = Color.ToArgb();
			indices[2*(x.Length-1)-1] = (short)(x.Length-1);

			Indices = indices;
			Vertices  = vertices;
		}


	}


}
