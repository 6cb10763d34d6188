/*
 * Holds a 4x4 float transform laid out for row vectors: translation sits in the bottom row, and a
 * point is transformed as a row times the matrix. Each static factory method builds a fresh array
 * for one transform. The matching instance method combines that transform with the current value
 * and reassigns this to the product. Because Matrix is a struct wrapping an array reference, a
 * copy shares the array until either side is reassigned. The indexer writes through to every copy
 * sharing the array, while the combining methods replace the array and leave other copies
 * untouched.
 */
using System;

// Matrix struct for dealing with matrix arithmetic
namespace Engine3D
{
	public struct Matrix
	{
		// 4x4 floating point array containing link to matrix values
		public float [ , ] m;

		// Identity
		public static Matrix Identity
		{
			get
			{
				// Declared without new, since assigning the only field m makes mM definitely
				// assigned; each get builds a new array, so callers may change the result without
				// altering later Identity values.
				Matrix mM;
				mM.m = new float[ , ] { { 1, 0, 0, 0 },
										{ 0, 1, 0, 0 },
										{ 0, 0, 1, 0 },
										{ 0, 0, 0, 1 } };
				return mM;
			}
		}
		
		// Indexer to allow easier access to the matrix
		public float this[int i, int j]
		{
			// Indexes m as [row, column]; m must already be assigned, because new Matrix() and
			// default(Matrix) leave it null.
			set { m[i, j] = value; }
			get { return m[i, j]; }
		}
		
		// (Pre) multiplies this object's matrix by the given matrix
		public void Transform(Matrix transform)
		{
			// With row vectors, pre-multiplying applies transform before the transforms already
			// held here. The product is a new array, so copies of the old value keep their data.
			this = transform * this;
		}

		// Translate
		public void Translate(float dX, float dY, float dZ)
		{
			// Example: Identity followed by Translate(2, 0, 0) puts 2 at [3,0], so the point
			// (1,1,1,1) times it becomes (3,1,1,1).
			this = Translation(dX, dY, dZ) * this;
		}
		public static Matrix Translation(float dX, float dY, float dZ)
		{
			Matrix newM;
			float[ , ] tM = new float[ , ] { { 1, 0, 0, 0 },
											 { 0, 1, 0, 0 },
											 { 0, 0, 1, 0 },
											 { 0, 0, 0, 1 } };
			// Offsets go in the bottom row, which a point's w of 1 picks up; direction vectors
			// with w = 0 are not moved.
			tM[3, 0] = dX;
			tM[3, 1] = dY;
			tM[3, 2] = dZ;
			newM.m = tM;
			return newM;
		}

		// X scaling
		public void ScaleX(float scaleFactor)
		{
			this = XScaling(scaleFactor) * this;
		}
		public static Matrix XScaling(float scaleFactor)
		{
			Matrix newM;
			float[ , ] sM = new float[ , ] { { 0, 0, 0, 0 },
											 { 0, 1, 0, 0 },
											 { 0, 0, 1, 0 },
											 { 0, 0, 0, 1 } };
			// The template's zero at [0,0] is always overwritten, so with scaleFactor 3 the point
			// (1,2,3,1) becomes (3,2,3,1).
			sM[0, 0] = scaleFactor;
			newM.m = sM;
			return newM;
		}

		// Y scaling
		public void ScaleY(float scaleFactor)
		{
			this = YScaling(scaleFactor) * this;
		}
		public static Matrix YScaling(float scaleFactor)
		{
			Matrix newM;
			float[ , ] sM = new float[ , ] { { 1, 0, 0, 0 },
											 { 0, 0, 0, 0 },
											 { 0, 0, 1, 0 },
											 { 0, 0, 0, 1 } };
			sM[1, 1] = scaleFactor;
			newM.m = sM;
			return newM;
		}
		
		// Z scaling
		public void ScaleZ(float scaleFactor)
		{
			this = ZScaling(scaleFactor) * this;
		}
		public static Matrix ZScaling(float scaleFactor)
		{
			Matrix newM;
			float[ , ] sM = new float[ , ] { { 1, 0, 0, 0 },
											 { 0, 1, 0, 0 },
											 { 0, 0, 0, 0 },
											 { 0, 0, 0, 1 } };
			sM[2, 2] = scaleFactor;
			newM.m = sM;
			return newM;
		}
		
		// Scaling
		public void Scale(float scaleFactor)
		{
			this = Scaling(scaleFactor) * this;
		}
		public static Matrix Scaling(float scaleFactor)
		{
			Matrix newM;
			// w stays 1, so Scaling(2) maps (1,2,3,1) to (2,4,6,1). Scale places this factor
			// before an existing translation, which is therefore left unscaled.
			float[ , ] sM = new float[ , ] { { scaleFactor, 0, 0, 0 },
											 { 0, scaleFactor, 0, 0 },
											 { 0, 0, scaleFactor, 0 },
											 { 0, 0, 0, 1 } };
			newM.m = sM;
			return newM;
		}
		
		// Scaling by vector
		public void ScaleVector(VertexStruct v)
		{
			this = VectorScaling(v) * this;
		}
		public static Matrix VectorScaling(VertexStruct v)
		{
			Matrix newM;
			// Each component of v scales its own axis; a zero component collapses that axis.
			float[ , ] sM = new float[ , ] { { v.x, 0, 0, 0 },
											 { 0, v.y, 0, 0 },
											 { 0, 0, v.z, 0 },
											 { 0, 0, 0, 1 } };
			newM.m = sM;
			return newM;
		}
		
		// Look at camera
		public void PointAt(VertexStruct cameraPostion,
							VertexStruct pointAt)
		{
			// Unlike the other combining methods this post-multiplies, so the view transform is
			// applied after whatever this matrix already holds.
			this = this * LookAtCamera(cameraPostion, pointAt);
		}
		public static Matrix LookAtCamera(VertexStruct cameraPosition,
										  VertexStruct pointAt)
		{
			VertexStruct right, up, forward, worldUp;

			worldUp = new VertexStruct();
			worldUp.x = 0;
			worldUp.y = 1;
			worldUp.z = 0;

			// forward points from the camera to the target; a target equal to the camera position
			// gives a zero vector here.
			forward = VertexStruct.Normalize(pointAt - cameraPosition);

			// When forward is parallel to the y axis the cross product is the zero vector, so no
			// right axis is defined.
			right = VertexStruct.Normalize(VertexStruct.CrossProduct(worldUp,
																 forward));

			// forward and right are unit length and perpendicular, so up needs no normalizing.
			up = VertexStruct.CrossProduct(forward, right);

			Matrix newM;
			// The axes fill the columns, so a row vector dotted with each column gives its right,
			// up and forward coordinates. The bottom row subtracts the camera's own coordinates,
			// which maps the camera position to the origin.
			float[ , ] cM = { { right.x, up.x, forward.x, 0 },
							  { right.y, up.y, forward.y, 0 },
							  { right.z, up.z, forward.z, 0 },
							  { -VertexStruct.DotProduct(right,
													  cameraPosition),
								-VertexStruct.DotProduct(up,
													  cameraPosition),
								-VertexStruct.DotProduct(forward,
													  cameraPosition),
								1 } };
			newM.m = cM;
			return newM;
		}

		// Rotation
		public void Rotate(float roll, float pitch, float yaw)
		{
			this = Rotation(roll, pitch, yaw) * this;
		}
		public static Matrix Rotation(float roll, float pitch, float yaw)
		{
			// With row vectors the leftmost factor acts first: yaw about Y, then roll about Z,
			// then pitch about X. This is not the order of the parameters.
			return RotationY(yaw) * RotationZ(roll) * RotationX(pitch);
		}

		// X rotation
		public void RotateX(float degrees)
		{
			this = RotationX(degrees) * this;
		}
		public static Matrix RotationX(float degrees)
		{
			Matrix newM;
			float[ , ] rM = new float[ , ] { { 1, 0, 0, 0 },
											 { 0, 1, 0, 0 },
											 { 0, 0, 1, 0 },
											 { 0, 0, 0, 1 } };
			// Degrees are converted to radians in double, then cast to float, so 90 gives a cosine
			// of about 6e-17 rather than exactly zero. At 90 degrees the row vector (0,1,0,1)
			// becomes about (0,0,-1,1).
			rM[1, 1] = (float)Math.Cos(degrees *
								  System.Math.PI / 180d);
			rM[1, 2] = (float)-Math.Sin(degrees *
									   System.Math.PI / 180d);
			rM[2, 1] = (float)Math.Sin(degrees *
									  System.Math.PI / 180d);
			rM[2, 2] = (float)Math.Cos(degrees *
									   System.Math.PI / 180d);
			newM.m = rM;
			return newM;
		}

		// Y rotation
		public void RotateY(float degrees)
		{
			this = RotationY(degrees) * this;
		}
		public static Matrix RotationY(float degrees)
		{
			Matrix newM;
			float[ , ] rM = new float[ , ] { { 1, 0, 0, 0 },
											 { 0, 1, 0, 0 },
											 { 0, 0, 1, 0 },
											 { 0, 0, 0, 1 } };
			// Only the X and Z rows and columns change; at 90 degrees the row vector (1,0,0,1)
			// becomes about (0,0,1,1).
			rM[0, 0] = (float)Math.Cos(degrees *
									   System.Math.PI / 180d);
			rM[0, 2] = (float)Math.Sin(degrees *
									   System.Math.PI / 180d);
			rM[2, 0] = (float)-Math.Sin(degrees *
									   System.Math.PI / 180d);
			rM[2, 2] = (float)Math.Cos(degrees *
									   System.Math.PI / 180d);
			newM.m = rM;
			return newM;
		}
		
		// Z rotation
		public void RotateZ(float degrees)
		{
			this = RotationZ(degrees) * this;
		}
		public static Matrix RotationZ(float degrees)
		{
			Matrix newM;
			float[ , ] rM = new float[ , ] { { 1, 0, 0, 0 },
											 { 0, 1, 0, 0 },
											 { 0, 0, 1, 0 },
											 { 0, 0, 0, 1 } };
			// Only the X and Y rows and columns change; at 90 degrees the row vector (1,0,0,1)
			// becomes about (0,-1,0,1).
			rM[0, 0] = (float)Math.Cos(degrees *
									   System.Math.PI / 180d);
			rM[0, 1] = (float)-Math.Sin(degrees *
									   System.Math.PI / 180d);
			rM[1, 0] = (float)Math.Sin(degrees *
									   System.Math.PI / 180d);
			rM[1, 1] = (float)Math.Cos(degrees *
									   System.Math.PI / 180d);
			newM.m = rM;
			return newM;
		}
		
		// Transforming a matrix around a vector.
		// This calculation requires:
		// A unit vector along the rotation axis.
		//		This means that if it's defined in terms of an angle and an
		//		arbitrary vector, the vector must first be normalized.  However,
		//		the user also has the alternative of directly creating a unit
		//		vector in terms of an angle and pass that to the method, since
		//		mathematically they will be the same.
		// A rotation angle in degrees (not radians).
		public void RotateVector(float degrees, VertexStruct vector)
		{
			this = RotationVector(degrees, vector) * this;
		}
		public static Matrix RotationVector(float degrees, VertexStruct vector)
		{
			Matrix newM;
			float cos, sin;
			// Computed once and reused in all nine rotation terms.
			cos = (float)Math.Cos(degrees * System.Math.PI / 180d);
			sin = (float)Math.Sin(degrees * System.Math.PI / 180d);
			// Each diagonal term is axis component squared times (1 - cos) plus cos. Each
			// off-diagonal pair shares the product of two components times (1 - cos) and differs
			// by plus or minus the third component times sin. For axis (0,0,1) at 90 degrees the
			// row vector (1,0,0,1) becomes about (0,1,0,1).
			float[ , ] aM = new float[ , ] { { (vector.x * vector.x) *
														(1 - cos) + cos,
											  (vector.x * vector.y) *
														(1 - cos) + (vector.z *
																	 sin),
											    (vector.z * vector.x) *
														(1 - cos) - (vector.y *
																	 sin), 0 },
											{ (vector.x * vector.y) *
														(1 - cos) - (vector.z *
																	 sin),
											  (vector.y * vector.y) *
														(1 - cos) + cos,
												(vector.z * vector.y) *
														(1 - cos) + (vector.x *
																	 sin), 0 },
											{ (vector.x * vector.z) *
														(1 - cos) + (vector.y *
																	 sin),
											  (vector.y * vector.z) *
														(1 - cos) - (vector.x *
																	 sin),
												(vector.z * vector.z) *
														(1 - cos) + cos, 0 },
											{ 0, 0, 0, 1 }
										 };
			newM.m = aM;
			return newM;
		}

		/// <summary>
		/// The Transpose method is based
		/// on the D3DXMatrixTranspose
		/// function from Microsoft's DirectX SDK:
		/// http://msdn.microsoft.com/archive/default.asp?url=/archive/en-us/dndirectx/html/directx06162002.asp
		/// </summary>
		public static Matrix TransposedMatrix(Matrix src)
		{
			// Fills a separate array, so src is left unchanged and Transpose can pass this in.
			Matrix dest = new Matrix();
			dest.m = new float[4, 4];
			
			// Each dest[j,i] takes src[i,j]; the diagonal entries copy to the same place.
			dest[0,0] = src[0,0];
            dest[1,0] = src[0,1];
            dest[2,0] = src[0,2];
            dest[3,0] = src[0,3];

            dest[0,1] = src[1,0];
            dest[1,1] = src[1,1];
            dest[2,1] = src[1,2];
            dest[3,1] = src[1,3];

            dest[0,2] = src[2,0];
            dest[1,2] = src[2,1];
            dest[2,2] = src[2,2];
            dest[3,2] = src[2,3];

			dest[0,3] = src[3,0];
			
			dest[1,3] = src[3,1];
			
			dest[2,3] = src[3,2];

            dest[3,3] = src[3,3];

			return dest;
		}
		// Transposes this
		public void Transpose()
		{
			// Reassigns this to the new array, so copies that shared the old array keep the
			// untransposed values.
			this = TransposedMatrix(this);
		}

		// Matrix multiplication
		public static Matrix operator *(Matrix a, Matrix b)
		{
			Matrix newM;
			// The new array starts at zero, which the += accumulation relies on. Writing to a new
			// array also lets a call such as transform * this read this while building the result.
			newM.m = new float[4, 4];
			// Entry [i,j] is row i of a dotted with column j of b, and a acts first on row
			// vectors. Translation(1,0,0) * Scaling(2) maps the origin to (2,0,0,1), while the
			// reverse order maps it to (1,0,0,1).
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					for (int k = 0; k < 4; k++)
						newM.m[i, j] += (a[i, k] * b[k, j]);
			return newM;
		}
	}

}
