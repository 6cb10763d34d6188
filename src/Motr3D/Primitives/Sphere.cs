/*
 * Builds a sphere mesh as rings of latitude running from the top pole (y = radius) down to the
 * bottom pole. Each ring holds nSegments + 1 vertices, so the seam vertex appears twice. Six
 * indices, forming two triangles, are written for every vertex above the last ring, and the
 * finished arrays go to the Indices and Vertices properties.
 */
using System;
using Math32.LinearAlgebra;

namespace Motr3D.Primitives
{

	public class Sphere : Mesh
	{

		#region Protected Fields

		protected Single radius;
		protected int nRings;
		protected int nSegments;

		#endregion

		public Sphere(Single radius, int rings, int segments)
		{
			this.radius = radius;
			this.nRings = rings;
			this.nSegments = segments;
			GenerateVertexData();
		}

		#region Overriden protected methods

		protected override void GenerateVertexData()
		{
			int count = 0, index = 0;

			// Generate the X, Y and Z coordinates for each vertex.  Then, proceed
			// to draw the sphere about these points
			Single fDeltaRingAngle = (Single)(Math.PI / nRings);
			Single fDeltaSegAngle = (Single)(2 * Math.PI / nSegments);
			Vertex[] vertices = new Vertex[(nRings + 1) * (nSegments + 1)];
			// Example: 2 rings and 4 segments give 15 vertices and 60 indices. Indices are 16-bit,
			// so vertex positions past 32767 do not fit.
			short[] indices = new short[6 * nRings * (nSegments + 1)];


			for (int ring = 0; ring <= nRings; ring++)
			{
				Single r0 = (Single)(radius * Math.Sin(ring * fDeltaRingAngle));
				Single y0 = (Single)(radius * Math.Cos(ring * fDeltaRingAngle));


				for (int seg = 0; seg <= nSegments; seg++)
				{
					Single x0 = (Single)(r0 * Math.Sin(seg * fDeltaSegAngle));
					Single z0 = (Single)(r0 * Math.Cos(seg * fDeltaSegAngle));
					
					vertices[count].x = x0;
					vertices[count].y = y0;
					vertices[count].z = z0;
					vertices[count].color = Color.ToArgb();

					if (ring < nRings)
					{
						indices[index++] = (Int16)(count + nSegments + 1);
						indices[index++] = (Int16)(count);
						indices[index++] = (Int16)(count + nSegments);
						indices[index++] = (Int16)(count + nSegments + 1);
						indices[index++] = (Int16)(count + 1);
						indices[index++] = (Int16)(count);
					}

					count++;
				}
			}
			Indices = indices;
			Vertices = vertices;
		}

		#endregion		
	
	}

}
