namespace Engine3D.Primitives
{
	/// <summary>
	/// This class represent a cube.
	/// </summary>
	public class Cube : Mesh
	{
		/// <summary>
		/// The cube's x size.
		/// </summary>
		protected float x;
		/// <summary>
		/// The cube's y size.
		/// </summary>
		protected float y;
		/// <summary>
		/// The cube's z size.
		/// </summary>
		protected float z;

		/// <summary>
		/// Constructor initialise the cube with three values.
		/// </summary>
		/// <param name="x">The cube's x size.</param>
		/// <param name="y">The cube's y size.</param>
		/// <param name="z">The cube's z size.</param>
		public Cube(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			// Must run after the three sizes are stored, because the corners are built from x, y
			// and z.
			this.GenerateVertexData();
		}

		/// <summary>
		/// Access the cube's size on x axis.
		/// </summary>
		public float X
		{
			get
			{
				return x;
			}
			set
			{
				x = value;
				// Both arrays are rebuilt from scratch, so arrays fetched before this set keep the
				// old corners. A size of zero puts two opposite faces in one plane.
				this.GenerateVertexData();
			}
		}

		/// <summary>
		/// Access the cube's size on y axis.
		/// </summary>
		public float Y
		{
			get
			{
				return y;
			}
			set
			{
				y = value;
				this.GenerateVertexData();
			}
		}

		/// <summary>
		/// Access the cube's size on z axis.
		/// </summary>
		public float Z
		{
			get
			{
				return z;
			}
			set
			{
				z = value;
				this.GenerateVertexData();
			}
		}

		/// <summary>
		/// This method is used to generate the cube's vertex data.
		/// </summary>
		override protected void  GenerateVertexData()
		{
			// the vertex map
			vertices = new VertexStruct[] {
												  new VertexStruct(0, 0, 0, color),
												  new VertexStruct(x, 0, 0, color),
												  new VertexStruct(x, 0, z, color),
												  new VertexStruct(0, 0, z, color),
												  new VertexStruct(0, y, 0, color),
												  new VertexStruct(x, y, 0, color),
												  new VertexStruct(x, y, z, color),
												  new VertexStruct(0, y, z, color)
											 };
			// Corners 0-3 lie at height 0 and 4-7 at height y in the same order, so corner n+4
			// sits above corner n. Two triangles per face give 36 indices, each below 8.
			indices = new short[] {
										 0, 1, 2, 0, 2, 3,	//	bottom
										 0, 5, 1, 0, 4, 5,	//	front
										 0, 7, 4, 0, 3, 7,	//	left
										 3, 6, 7, 3, 2, 6,	//	back
										 4, 7, 6, 4, 6, 5,	//	top
										 1, 5, 2, 5, 6, 2,	//	right
								  };
		}
	}
}
