using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Math32.LinearAlgebra;

namespace Motr3D.Primitives
{
	/// <summary>
	/// A collection of points with x, y and z floats
	/// </summary>
	public class PointList : VertexPrimitive
	{
		protected Int32 numberOfPoints;
		protected float[] x, y, z;

		public PointList()
		{
			this.name = "Point List";
			numberOfPoints = 1;
			// With the arrays starting at zero, the default is a single point at (0, 0, 1).
			x = new float[1];
			y = new float[1];
			z = new float[] { 1f };

			this.GenerateVertexData();
		}

		public PointList(int numberOfPoints)
		{
			this.name = "Point List";
			this.numberOfPoints = numberOfPoints;
			x = new float[1];
			y = new float[1];
			z = new float[] { 1f };

			this.GenerateVertexData();
		}

		/// <summary>
		/// Sets a point list given x, y and z coordinates as 3 corresponding arrays.
		/// These points appear to be slightly larger than normal, probably
		/// because of rasterization.
		/// </summary>
		/// <param name="x"> array containing x values of coordinate array</param>
		/// <param name="y"> array containing y values of coordinate array</param>
		/// <param name="z"> array containing z values of coordinate array</param>
		public virtual void GeneratePointList(float[] x, float[] y, float[] z)
		{
			// The arrays are kept by reference, not copied. Later edits by the caller change these
			// fields but not Vertices until GenerateVertexData runs again.
			this.x = x;
			this.y = y;
			this.z = z;

			this.GenerateVertexData();
		}

		/// <summary>
		/// Makes one vertex per entry of x. y and z must be at least as long as x or the loop
		/// throws. No indices are set, so the points are used unindexed.
		/// </summary>
		protected override void GenerateVertexData()
		{
			Vertex[] vertices = new Vertex[x.Length];

			for (int i = 0; i < x.Length; i++)
			{
				vertices[i].color = Color.ToArgb();
				vertices[i].x = x[i];
				vertices[i].y = y[i];
				vertices[i].z = z[i];
			}

			this.Vertices = vertices;
		}
	}
}
