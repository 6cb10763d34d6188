using System;
using Engine3D;

namespace Engine3D.Primitives
{
	/// <summary>
	/// A collection of *connected* line-segments.  
	/// Can be thought of as a
	/// simple polyline.  The user specifies
	/// the endpoints of each segment by passing
	/// X, Y and Z arrays in the constructor.
	/// </summary>
	public class LineStrip : Primitive
	{		
		/// <summary>
		/// x, y and z are parallel arrays where point i is (x[i], y[i], z[i]), so y and z need at
		/// least x.Length entries.
		/// </summary>
		protected Single [] x;
		protected Single [] y;
		protected Single [] z;
		protected Single lineWidth = 1.0f;

		/// <summary>
		/// Builds segments + 1 evenly spaced points from 0 to length along X; length 10 with 4
		/// segments gives x = 0, 2.5, 5, 7.5, 10.
		/// </summary>
		public LineStrip(float length, int segments)
		{
			float stepASegments = length / segments;
			this.x = new float[segments + 1];
			this.y = new float[segments + 1];
			this.z = new float[segments + 1];
			// Plot the line-strip out along the X axis
			for (int i = 0; i <= segments; i++)
			{
				x[i] = i * stepASegments;
				y[i] = 0.0f;
				z[i] = 0.0f;
			}
			GenerateVertexData();
		}
		
		public LineStrip(Single [] x, Single [] y, Single [] z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			GenerateVertexData();
		}
				
		/// <summary>
		/// Each setter rebuilds vertex data at once against the other two arrays as they stand, so
		/// to change the point count replace all three together through GenerateLineStrip.
		/// </summary>
		public Single []	X
		{
			get { return x; }
			set
			{
				x = value;
				GenerateVertexData();
			}
		}
		
		public Single [] Y
		{
			get { return y; }
			set
			{
				y = value;
				GenerateVertexData();
			}
		}
		
		public Single [] Z
		{
			get { return z; }
			set
			{
				z = value;
				GenerateVertexData();
			}	
		}

		/// <summary>
		/// Changing the width does not rebuild vertex data.
		/// </summary>
		public Single LineWidth
		{
			get { return lineWidth; }
			set { lineWidth = value; }
		}
		
		/// <summary>
		/// A utility method that allows users to pass new X, Y, and Z arrays
		/// defining the end-points of each segment the instance
		/// of LineStrip will be drawn with.  Defining the LineStrip
		/// this way after the object was initially created
		/// will overwrite what was previously (if anything) passed to the
		/// constructor or passed to this method.
		/// </summary>
		public virtual void GenerateLineStrip(Single [] x, Single [] y, Single [] z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			GenerateVertexData();
		}

		protected override void DrawSelf(Camera camera)
		{
			camera.RenderingEngine.DrawPrimitive(this);
		}
		
		/// <summary>
		/// Emits a line list in which each shared endpoint is repeated, so 3 points give indices
		/// 0,1,1,2. Needs at least two points.
		/// </summary>
		protected override void GenerateVertexData()
		{
			vertices = new VertexStruct[x.Length];
			indices = new Int16[2*(x.Length - 1)];
			
			vertices[0].x = x[0];
			vertices[0].y = y[0];
			vertices[0].z = z[0];
			// Each vertex stores the primitive's current colour packed as ARGB.
			vertices[0].color = color.ToArgb();
			indices[0] = 0;
			for (int i = 1; i < x.Length - 1; i++)
			{
				vertices[i].x = x[i];
				vertices[i].y = y[i];
				vertices[i].z = z[i];
				vertices[i].color = color.ToArgb();
				indices[2 * i - 1] = (Int16)(i);
				indices[2 * i] = (Int16)(i);
			}
			vertices[x.Length - 1].x = x[x.Length - 1];
			vertices[x.Length - 1].y = y[x.Length - 1];
			vertices[x.Length - 1].z = z[x.Length - 1];
			vertices[x.Length - 1].color = color.ToArgb();
			indices[2 * (x.Length - 1) - 1] = (Int16)(x.Length - 1);
			// Runs only after vertices and indices are both filled.
			base.GenerateVertexData();
		}
	}
}
