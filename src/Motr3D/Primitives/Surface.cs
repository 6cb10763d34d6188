/*
 * Surface keeps a grid of points as three jagged arrays x, y and z, indexed by row and then
 * column, and rebuilds a triangle mesh from them through GenerateVertexData. The constructor lays
 * out a flat grid at y = 0. GenerateSurface replaces all three arrays and rebuilds.
 * GenerateVertexData trims the arrays to the row and column counts that all three share, writes
 * the vertices row by row, and adds two triangles for each grid cell.
 */
using System;
using System.Windows.Forms;
using Math32.LinearAlgebra;

namespace Motr3D.Primitives
{
	public class Surface : Mesh
	{
		/// <summary>
		/// The same row and column in x, y and z together make one vertex.
		/// </summary>
		protected Single[][] x;
		protected Single[][] y;
		protected Single[][] z;

		/// <summary>
		/// The setter writes the new x values into the existing vertices in place when the outer
		/// array length equals the vertex count, and otherwise rebuilds all vertex and index data;
		/// Y and Z follow the same pattern.
		/// </summary>
		public Single[][] X
		{
			get
			{
				return this.x;
			}
			set
			{
				this.x = value;

				if (value.Length == this.Vertices.Length)
				{
					for (int i = 0; i < x.Rank; i++)
					{
						for (int j = 0; j < this.x.GetLength(0); j++)
						{
							this.Vertices[i * this.x.GetLength(0) + j].x = this.x[i][j];
						}
					}
				}
				else
				{
					this.GenerateVertexData();
				}
			}
		}

		public Single[][] Y
		{
			get
			{
				return this.y;
			}
			set
			{
				this.y = value;

				if (value.Length == this.Vertices.Length)
				{
					for (int i = 0; i < y.Rank; i++)
					{
						for (int j = 0; j < this.y.GetLength(0); j++)
						{
							this.Vertices[i * this.y.GetLength(0) + j].y = this.y[i][j];
						}
					}
				}
				else
				{
					this.GenerateVertexData();
				}
			}
		}

		public Single[][] Z
		{
			get
			{
				return this.z;
			}
			set
			{
				this.z = value;

				if (value.Length == this.Vertices.Length)
				{
					for (int i = 0; i < z.Rank; i++)
					{
						for (int j = 0; j < this.z.GetLength(0); j++)
						{
							this.Vertices[i * this.z.GetLength(0) + j].z = this.z[i][j];
						}
					}
				}
				else
				{
					this.GenerateVertexData();
				}
			}
		}

		/// <summary>
		/// Generates a surface with a given lengthwise division, depthwise division, and a given
		/// size for each square grid.  Grid coordinates created have y = 0
		/// </summary>
		public Surface(int lengthDivision, int depthDivision, float squareSize)
		{
			//Allocate the first rank
			this.x = new float[lengthDivision][];
			this.y = new float[lengthDivision][];
			this.z = new float[lengthDivision][];

			//Allocate the second rank
			for (int i = 0; i < lengthDivision; i++)
			{
				this.x[i] = new float[depthDivision];
				this.y[i] = new float[depthDivision];
				this.z[i] = new float[depthDivision];
			}

			//Assign the x values
			for (int i = 0; i < lengthDivision; i++)
			{
				for (int j = 0; j < depthDivision; j++)
				{
					// Column j sets x and row i sets z, so with a squareSize of 2 the point at row
					// 1, column 3 lies at x = 6, z = 2.
					this.x[i][j] = squareSize * j;
				}
			}

			//Assign the y values
			for (int i = 0; i < lengthDivision; i++)
			{
				for (int j = 0; j < depthDivision; j++)
				{
					this.y[i][j] = 0;
				}
			}

			//Assign the z values
			for (int i = 0; i < lengthDivision; i++)
			{
				for (int j = 0; j < depthDivision; j++)
				{
					this.z[i][j] = squareSize * i;
				}

			}

			// This call comes last because it reads all three arrays, which must be filled first.
			this.GenerateVertexData();
		}

		/// <summary>
		/// Generates a surface from two dimensions of points and stores it as a surface.
		/// </summary>
		public virtual void GenerateSurface(Single[][] x, Single[][] y, Single[][] z)
		{
			this.x = x;
			this.y = y;
			this.z = z;

			this.GenerateVertexData();
		}

		public virtual void AppendToEnd(Single[] x, Single[] y, Single[] z)
		{
		}


		public virtual void AppendToStart(Single[] x, Single[] y, Single[] z)
		{
		}

		public virtual void AppendInside(Single[] x, Single[] y, Single[] z, int index)
		{
		}

		/// <summary>
		/// It returns the shortest of the three row lengths at row i, so a vertex is only built
		/// where x, y and z all hold a value.
		/// </summary>
		protected int GetMinLengthAtIndex(int i)
		{
			if ((this.x[i].Length <= this.y[i].Length) && (this.x[i].Length <= this.z[i].Length))
			{
				return this.x[i].Length;
			}
			else if ((this.y[i].Length <= this.x[i].Length) && (this.y[i].Length <= this.z[i].Length))
			{
				return this.y[i].Length;
			}
			else if ((this.z[i].Length <= this.x[i].Length) && (this.z[i].Length <= this.y[i].Length))
			{
				return this.z[i].Length;
			}
			return ((this.x[i].Length));
		}

		protected override void GenerateVertexData()
		{
			int indexCount = 0;
			int depth;

			// The column count starts from row 0, and the loop below lowers it to the shortest row
			// in any array, so ragged rows are cut to a common width.
			int shortestLength = this.GetMinLengthAtIndex(0);


			// Depth is the smallest row count among x, y and z.
			if ((this.x.GetLength(0) <= this.y.GetLength(0)) && (this.x.GetLength(0) <= this.z.GetLength(0)))
			{
				depth = this.x.GetLength(0);
			}
			else if ((this.y.GetLength(0) <= this.x.GetLength(0)) && (this.y.GetLength(0) <= this.z.GetLength(0)))
			{
				depth = this.y.GetLength(0);
			}
			else if ((this.z.GetLength(0) <= this.y.GetLength(0)) && (this.z.GetLength(0) <= this.x.GetLength(0)))
			{
				depth = this.z.GetLength(0);
			}
			else
			{
				depth = this.x.GetLength(0);
			}

			for (int i = 0; i < depth; i++)
			{
				if (this.GetMinLengthAtIndex(i) < shortestLength)
					shortestLength = this.GetMinLengthAtIndex(i);
			}



			// For a grid of 3 rows and 4 columns this gives 12 vertices and 2 * 3 * 6 = 36
			// indices; a grid with a single row or a single column gets no indices.
			Vertex[] vertices = new Vertex[depth * shortestLength];
			Int16[] indices = new Int16[(depth - 1) * (shortestLength - 1) * 6];

			for (int i = 0; i < depth; i++)
			{

				for (int j = 0; j < shortestLength; j++)
				{
					//Calculate vertices
					vertices[j + i * shortestLength] = new Vertex(this.x[i][j], this.y[i][j], this.z[i][j], this.Color);

					//Calculate indices
					if ((i < depth - 1) && (j < shortestLength - 1))
					{
						// Each cell gets two triangles; in a grid 4 columns wide, the cell at row
						// 0, column 0 gives 0, 4, 5 and 0, 5, 1.
						indices[indexCount++] = (short)(j + i * shortestLength);
						indices[indexCount++] = (short)(j + (i + 1) * shortestLength);
						indices[indexCount++] = (short)((j + 1) + (i + 1) * shortestLength);

						indices[indexCount++] = (short)((j) + i * shortestLength);
						indices[indexCount++] = (short)((j + 1) + (i + 1) * shortestLength);
						indices[indexCount++] = (short)((j + 1) + i * shortestLength);
					}
				}
			}

			this.Indices = indices;
			this.Vertices = vertices;
		}
	}
}
