using System;

namespace Math32.LinearAlgebra {
    /// <summary>
    /// An OpenGL transformation matrix class in C# that can be used to form a 4x4 affine 
    /// transformation. This matrix can then work with <see cref="Vertex"/> class. Matricies can be multiplied
    /// together to create a transformation matrix to represent more than one transformation consective transformations.
    /// This data type assumes row major encoding.
    /// </summary>
    public struct Matrix44 {

        /// <summary>
        /// The floating point array that
        /// represents the matrix.
        /// </summary>
        public float[,] m;


        /// <summary>
        /// Returns an identity matrix.
        /// </summary>
        public static Matrix44 Identity {
            get {
                Matrix44 mat;
                // A new array is built on every call, so callers may modify the result without
                // affecting later identities.
                mat.m = new float[,] {  {1.0f,0.0f,0.0f,0.0f}, 
                                        {0.0f,1.0f,0.0f,0.0f}, 
                                        {0.0f,0.0f,1.0f,0.0f}, 
                                        {0.0f,0.0f,0.0f,1.0f}};
                return mat;
            }
        }

        /// <summary>
        /// A shortcut indexer to allow
        /// easy access to the matricies
        /// </summary>
        /// <param name="i">The first dimension, which is the row.</param>
        /// <param name="j">The second dimension, which is the column.</param>
        /// <returns>The value of the matrix element at this point.</returns>
        public float this[int i, int j] {
            get {
                // Only the array reference is stored: copying a Matrix44 shares its elements, and
                // new Matrix44() or default has no array, so indexing throws.
                return m[i, j];
            }
            set {
                m[i, j] = value;
            }
        }

        /// <summary>
        /// Applys a transform to this matrix.
        /// This should not include cameras.
        /// </summary>
        /// <param name="transform">The transform we are applying to this matrix.</param>
        public void Transform(Matrix44 transform) {
            // The new transform goes on the left. Translation lives in row 3, which fits row
            // vectors multiplied as v * M, so under that convention the new transform acts before
            // those already stored. The product has its own array, so earlier copies of this
            // matrix keep their values.
            this = transform * this;
        }

        /// <summary>
        /// Applies a translation to the current matrix.
        /// </summary>
        /// <param name="dX">The x elements the matrix is translating by.</param>
        /// <param name="dY">The y elements the matrix is translating by.</param>
        /// <param name="dZ">The z elements the matrix is translating by.</param>
        public void Translate(float dX, float dY, float dZ) {
            // Example: Identity.Translate(1, 2, 3) leaves row 3 as (1, 2, 3, 1).
            this = Translation(dX, dY, dZ) * this;
        }

        /// <summary>
        /// Applies a translation to a new matrix.
        /// </summary>
        /// <param name="dX">The x elements the matrix is translating by.</param>
        /// <param name="dY">The y elements the matrix is translating by.</param>
        /// <param name="dZ">The z elements the matrix is translating by.</param>
        public static Matrix44 Translation(float dX, float dY, float dZ) {
            Matrix44 mat;
            float[,] temp = new float[4, 4] {   {1f, 0f, 0f, 0f},
                                                {0f, 1f, 0f, 0f},
                                                {0f, 0f, 1f, 0f},
                                                {0f, 0f, 0f, 1f}};
            // The offsets go in row 3, not column 3, matching the row-vector layout.
            temp[3, 0] = dX;
            temp[3, 1] = dY;
            temp[3, 2] = dZ;
            mat.m = temp;
            return mat;
        }

        /// <summary>
        /// Applies an X scaling factor to
        /// this matrix.
        /// </summary>
        /// <param name="scaleFactor">The multiplication factor.</param>
        public void ScaleX(float scaleFactor) {
            this = XScaling(scaleFactor) * this;
        }

        /// <summary>
        /// Creates an X scaling factor matrix.
        /// </summary>
        /// <param name="scaleFactor">The multiplication factor.</param>
        public static Matrix44 XScaling(float scaleFactor) {
            Matrix44 mat;
            float[,] temp = new float[4, 4] {   {1f, 0f, 0f, 0f},
                                                {0f, 1f, 0f, 0f},
                                                {0f, 0f, 1f, 0f},
                                                {0f, 0f, 0f, 1f}};
            temp[0, 0] = scaleFactor;
            mat.m = temp;
            return mat;
        }

        /// <summary>
        /// Applies a Y scaling factor to
        /// this matrix.
        /// </summary>
        /// <param name="scaleFactor">The multiplication factor.</param>
        public void ScaleY(float scaleFactor) {
            this = YScaling(scaleFactor) * this;
        }

        /// <summary>
        /// Creates an Y scaling factor matrix.
        /// </summary>
        /// <param name="scaleFactor">The multiplication factor.</param>
        public static Matrix44 YScaling(float scaleFactor) {
            Matrix44 mat;
            float[,] temp = new float[4, 4] {   {1f, 0f, 0f, 0f},
                                                {0f, 1f, 0f, 0f},
                                                {0f, 0f, 1f, 0f},
                                                {0f, 0f, 0f, 1f}};
            temp[1, 1] = scaleFactor;
            mat.m = temp;
            return mat;
        }

        /// <summary>
        /// Applies a Z scaling factor to
        /// this matrix.
        /// </summary>
        /// <param name="scaleFactor">The multiplication factor along the Z axis.</param>
        public void ScaleZ(float scaleFactor) {
            this = ZScaling(scaleFactor) * this;
        }

        /// <summary>
        /// Creates an Z scaling factor matrix.
        /// </summary>
        /// <param name="scaleFactor">The multiplication factor.</param>
        public static Matrix44 ZScaling(float scaleFactor) {
            Matrix44 mat;
            float[,] temp = new float[4, 4] { {1f, 0f, 0f, 0f},
                                                {0f, 1f, 0f, 0f},
                                                {0f, 0f, 1f, 0f},
                                                {0f, 0f, 0f, 1f}};
            temp[2, 2] = scaleFactor;
            mat.m = temp;
            return mat;
        }

        /// <summary>
        /// Applies an equal scaling factor to this matrix.
        /// </summary>
        /// <param name="scaleFactor">The multiplication factor.</param>
        public void Scale(float scaleFactor) {
            this = Scaling(scaleFactor) * this;
        }

        /// <summary>
        /// Creates an scaling matrix.
        /// </summary>
        /// <param name="scaleFactor">The multiplication factor.</param>
        public static Matrix44 Scaling(float scaleFactor) {
            Matrix44 mat;
            float[,] temp = new float[4, 4];
            // new float[4,4] starts at zero, so only the diagonal needs writing; [3,3] is 1 so w
            // is unscaled. Scaling(2) gives the diagonal 2, 2, 2, 1.
            temp[0, 0] = scaleFactor;
            temp[1, 1] = scaleFactor;
            temp[2, 2] = scaleFactor;
            temp[3, 3] = 1f;
            mat.m = temp;
            return mat;
        }

        /// <summary>
        /// Applies a vector scaling factor to
        /// this matrix.
        /// </summary>
        /// <param name="v">The multiplication factor.</param>
        public void ScaleVector(Vertex v) {
            this = VectorScaling(v) * this;
        }

        /// <summary>
        /// Creates an vector scaling matrix.
        /// </summary>
        /// <param name="v">The multiplication factor.</param>
        public static Matrix44 VectorScaling(Vertex v) {
            Matrix44 mat;
            float[,] temp = new float[4, 4];
            // Each component scales one axis; a zero component flattens that axis and makes the
            // matrix singular, for which Inverse yields infinities or NaN.
            temp[0, 0] = v.x;
            temp[1, 1] = v.y;
            temp[2, 2] = v.z;
            temp[3, 3] = 1f;
            mat.m = temp;
            return mat;
        }

        /// <summary>
        /// Creates a view matrix towards this position.
        /// </summary>
        /// <param name="cameraPostion">The position this matrix is being viewed from.</param>
        /// <param name="pointAt">The target position we want to look at.</param>
        public void PointAt(Vertex cameraPostion, Vertex pointAt)
        {
            // Unlike the other apply methods, the new matrix goes on the right, so under v * M the
            // view acts after the transforms already stored.
            this = this * LookAtCamera(cameraPostion, pointAt);
        }

        /// <summary>
        /// Creates a view matrix towards this position.
        /// </summary>
        /// <param name="cameraPosition">The position this matrix is being viewed from.</param>
        /// <param name="pointAt">The target position we want to look at.</param>
        public static Matrix44 LookAtCamera(Vertex cameraPosition, Vertex pointAt)
        {
            Vertex up, right, forward;
            up = new Vertex();
            up.x = 0;
            up.y = 1;
            up.z = 0;

            // pointAt equal to cameraPosition gives a zero forward vector, and looking straight
            // along the Y axis makes up and forward parallel so their cross product is zero;
            // neither case yields a usable basis.
            forward = Vertex.Normalize(pointAt - cameraPosition);
            right = Vertex.Normalize(Vertex.CrossProduct(up, forward));
            // forward and right are unit length and perpendicular, so their cross product is
            // already unit length and needs no normalising.
            up = Vertex.CrossProduct(forward, right);

            Matrix44 mat;
            // Columns 0-2 hold right, up and forward, so v * M gives a point's coordinates along
            // each camera axis, and row 3 subtracts the camera's own. Example: camera (0,0,-5)
            // looking at the origin gives forward (0,0,1) and a row-3 forward entry of 5, so the
            // origin ends up 5 units ahead.
            float[,] temp = new float[4,4] {  {right.x, up.x, forward.x, 0.0f},
	                                            {right.y, up.y, forward.y, 0.0f},
	                                            {right.z, up.z, forward.z, 0.0f},
	                                            {-Vertex.DotProduct(right, cameraPosition), -Vertex.DotProduct(up, cameraPosition), -Vertex.DotProduct(forward, cameraPosition), 1.0f}};
            mat.m = temp;
            return mat;
        }

        /// <summary>
        /// Rotates the current matrix by degrees
        /// about the Z X Y axis respectively.
        /// </summary>
        /// <param name="roll">Rotation around the Z axis.</param>
        /// <param name="pitch">Rotation around the X axis.</param>
        /// <param name="yaw">Rotation around the Y axis.</param>
        public void Rotate(float roll, float pitch, float yaw) {
            this = Rotation(roll, pitch, yaw) * this;
        }

        /// <summary>
        /// Returns rotation matrix of degrees
        /// about the Z X Y axis respectively.
        /// </summary>
        /// <param name="roll">Rotation around the Z axis.</param>
        /// <param name="pitch">Rotation around the X axis.</param>
        /// <param name="yaw">Rotation around the Y axis.</param>
        public static Matrix44 Rotation(float roll, float pitch, float yaw) {
            // Under v * M the leftmost factor acts first: yaw, then roll, then pitch.
            return RotationY(yaw) * RotationZ(roll) * RotationX(pitch);
        }

        /// <summary>
        /// Applies rotation about the x axis.
        /// </summary>
        /// <param name="degrees">Degrees in clock-wise rotation.</param>
        public void RotateX(float degrees) {
            this = RotationX(degrees) * this;
        }

        /// <summary>
        /// Returns a rotation matrix about the X axis.
        /// </summary>
        /// <param name="degrees">Degrees in clock-wise rotation.</param>
        /// <returns>A Matrix44 about the x axis.</returns>
        public static Matrix44 RotationX(float degrees) {
            Matrix44 mat;
            float[,] temp = new float[4, 4];
            temp[0, 0] = 1;
            // Degrees become radians in double before the cast to float. As a row vector, (0,1,0)
            // * RotationX(90) is (0,0,-1), up to the rounding of cos 90.
            temp[1, 1] = (float)Math.Cos(degrees * (Math.PI / 180d));
            temp[1, 2] = -(float)Math.Sin(degrees * (Math.PI / 180d));
            temp[2, 1] = (float)Math.Sin(degrees * (Math.PI / 180d));
            temp[2, 2] = (float)Math.Cos(degrees * (Math.PI / 180d));
            temp[3, 3] = 1;
            mat.m = temp;
            return mat;
        }

        /// <summary>
        /// Applies rotation about the y axis.
        /// </summary>
        /// <param name="degrees">Degrees in clock-wise rotation.</param>
        public void RotateY(float degrees) {
            this = RotationY(degrees) * this;
        }

        /// <summary>
        /// Returns a rotation matrix about the Y axis.
        /// </summary>
        /// <param name="degrees">Degrees in clock-wise rotation.</param>
        /// <returns>A Matrix44 about the y axis.</returns>
        public static Matrix44 RotationY(float degrees) {
            Matrix44 mat;
            float[,] temp = new float[4, 4];
            temp[0, 0] = (float)Math.Cos(degrees * (Math.PI / 180d));
            // The sine signs are mirrored relative to RotationX and RotationZ; (1,0,0) *
            // RotationY(90) is (0,0,1).
            temp[0, 2] = (float)Math.Sin(degrees * (Math.PI / 180d));
            temp[1, 1] = 1f;
            temp[2, 0] = -(float)Math.Sin(degrees * (Math.PI / 180d));
            temp[2, 2] = (float)Math.Cos(degrees * (Math.PI / 180d));
            temp[3, 3] = 1f;
            mat.m = temp;
            return mat;
        }

        /// <summary>
        /// Applies rotation about the z axis.
        /// </summary>
        /// <param name="degrees">Degrees in clock-wise rotation.</param>
        public void RotateZ(float degrees) {
            this = RotationZ(degrees) * this;
        }

        /// <summary>
        /// Returns a rotation matrix about the Z axis.
        /// </summary>
        /// <param name="degrees">Degrees in clock-wise rotation.</param>
        /// <returns>A Matrix44 about the z axis.</returns>
        public static Matrix44 RotationZ(float degrees) {
            Matrix44 mat;
            float[,] temp = new float[4, 4];
            temp[0, 0] = (float)Math.Cos(degrees * (Math.PI / 180d));
            // As a row vector, (1,0,0) * RotationZ(90) is (0,-1,0).
            temp[0, 1] = -(float)Math.Sin(degrees * (Math.PI / 180d));
            temp[1, 0] = (float)Math.Sin(degrees * (Math.PI / 180d));
            temp[1, 1] = (float)Math.Cos(degrees * (Math.PI / 180d));
            temp[2, 2] = 1f;
            temp[3, 3] = 1f;
            mat.m = temp;
            return mat;
        }

        /// <summary>
        /// Creates rotation matrix representing a rotation. Pass in a vector to rotate rotate around. 
        /// </summary>
        /// <param name="degrees">Degrees to rotate in clockwise direction.</param>
        /// <param name="vector">Vector to rotate around, must be normalized!</param>
        public void RotateVector(float degrees, Vertex vector) {
            this = RotationVector(degrees, vector) * this;
        }

        /// <summary>
        /// Returns a rotation matrix representing a rotation. Pass in a vector to rotate rotate around. 
        /// </summary>
        /// <param name="degrees">Degrees to rotate in clockwise direction.</param>
        /// <param name="vector">Vector to rotate around, must be normalized!</param>
        /// <returns>A rotation matrix.</returns>
        public static Matrix44 RotationVector(float degrees, Vertex vector) {
            Matrix44 mat;
            float c = (float)Math.Cos(degrees * (Math.PI / 180d));
            float s = (float)Math.Sin(degrees * (Math.PI / 180d));

            float[,] temp = new float[4, 4];

            // The axis must be unit length, otherwise the result is not a pure rotation. With axis
            // (0,0,1) this equals RotationZ(-degrees), so the two methods turn in opposite senses
            // for the same angle.
            temp[0, 0] = vector.x * vector.x * (1 - c) + c;
            temp[0, 1] = vector.x * vector.y * (1 - c) + vector.z * s;
            temp[0, 2] = vector.z * vector.x * (1 - c) - vector.y * s;
            temp[1, 0] = vector.x * vector.y * (1 - c) - vector.z * s;
            temp[1, 1] = vector.y * vector.y * (1 - c) + c;
            temp[1, 2] = vector.z * vector.y * (1 - c) + vector.x * s;
            temp[2, 0] = vector.x * vector.z * (1 - c) + vector.y * s;
            temp[2, 1] = vector.y * vector.z * (1 - c) - vector.x * s;
            temp[2, 2] = vector.z * vector.z * (1 - c) + c;
            temp[3, 3] = 1;

            mat.m = temp;

            return mat;
        }

        /// <summary>
        /// Transposes a matrix, this will essentially
        /// invert a rotation matrix.
        /// </summary>
        /// <param name="src">The source matrix we are transposing.</param>
        public static Matrix44 TransposedMatrix(Matrix44 src) {
            Matrix44 dst = new Matrix44();
            // Writing into a fresh array keeps src intact even when src is this matrix.
            dst.m = new float[4, 4];

            dst[0, 0] = src[0, 0];
            dst[1, 0] = src[0, 1];
            dst[2, 0] = src[0, 2];
            dst[3, 0] = src[0, 3];

            dst[0, 1] = src[1, 0];
            dst[1, 1] = src[1, 1];
            dst[2, 1] = src[1, 2];
            dst[3, 1] = src[1, 3];

            dst[0, 2] = src[2, 0];
            dst[1, 2] = src[2, 1];
            dst[2, 2] = src[2, 2];
            dst[3, 2] = src[2, 3];

            dst[0, 3] = src[3, 0];
            dst[1, 3] = src[3, 1];
            dst[2, 3] = src[3, 2];
            dst[3, 3] = src[3, 3];

            return dst;
        }

        /// <summary>
        /// Applies a matrix transpose.
        /// </summary>
        public void Transpose() {
            this = TransposedMatrix(this);
        }

        /// <summary>
        /// Applies the matrix inverse to this
        /// matrix.
        /// </summary>
        public void Invert() {
            // Replaces this matrix; a singular matrix produces infinities or NaN rather than an
            // exception.
            this = Inverse(this);
        }

        /// <summary>
        /// Returns the inverse of a matrix.
        /// </summary>
        public static Matrix44 Inverse(Matrix44 mat) {
            // Forming transpose(M) * M squares the condition number, so float precision runs out
            // sooner on nearly singular matrices. Example: Inverse(Translation(1, 2, 3)) is
            // Translation(-1, -2, -3) up to rounding.
            Matrix22 a, b, c, d, e, f, g, h, k, l;
            // The blocks of the symmetric positive definite transpose times matrix are all invertible
            Matrix44 transposed = TransposedMatrix(mat);
            mat = transposed * mat;

            a.m = new float[2,2];
            a[0,0] = mat[0, 0];
            a[0,1] = mat[0, 1];
            a[1,0] = mat[1, 0];
            a[1,1] = mat[1, 1];

            // b is the inverse of the top-left 2x2 block; c, d and e are the top-right,
            // bottom-left and bottom-right blocks.
            b = Matrix22.Inverse(a);

            c.m = new float[2,2];
            c[0, 0] = mat[0, 2];
            c[0, 1] = mat[0, 3];
            c[1, 0] = mat[1, 2];
            c[1, 1] = mat[1, 3];

            d.m = new float[2,2];
            d[0, 0] = mat[2, 0];
            d[0, 1] = mat[2, 1];
            d[1, 0] = mat[3, 0];
            d[1, 1] = mat[3, 1];

            e.m = new float[2,2];
            e[0, 0] = mat[2, 2];
            e[0, 1] = mat[2, 3];
            e[1, 0] = mat[3, 2];
            e[1, 1] = mat[3, 3];

            // l is the inverse of the Schur complement e - d*b*c; if that is singular, every block
            // below fills with infinities or NaN.
            l = Matrix22.Inverse(e - d * b * c);

            // These four blocks form the inverse of transpose(M) * M, laid out as [[h, k], [f,
            // g]].
            h = b + b * c * l * d * b;
            k = -(b * c * l);
            f = -l * d * b;
            g = l;

            // mat.m was replaced by the product's new array, so the caller's array is never
            // written.
            mat.m = new float[4, 4];
            mat[0, 0] = h[0, 0]; mat[0, 1] = h[0, 1]; mat[0, 2] = k[0, 0]; mat[0, 3] = k[0, 1];
            mat[1, 0] = h[1, 0]; mat[1, 1] = h[1, 1]; mat[1, 2] = k[1, 0]; mat[1, 3] = k[1, 1];
            mat[2, 0] = f[0, 0]; mat[2, 1] = f[0, 1]; mat[2, 2] = g[0, 0]; mat[2, 3] = g[0, 1];
            mat[3, 0] = f[1, 0]; mat[3, 1] = f[1, 1]; mat[3, 2] = g[1, 0]; mat[3, 3] = g[1, 1];

            // inverse(transpose(M) * M) * transpose(M) equals inverse(M).
            return mat * transposed;
        }

        /// <summary>
        /// Multiplies two matricies together.
        /// </summary>
        /// <param name="a">The first matrix to multiply.</param>
        /// <param name="b">The second matrix to multiply.</param>
        /// <returns>A multiplied matrix.</returns>
        public static Matrix44 operator *(Matrix44 a, Matrix44 b) {
            Matrix44 newMat;
            newMat.m = new float[4, 4];

            // Row i of a times column j of b. The result gets its own array, so this = X * this
            // never reads a half-written operand. Order matters: a * b generally differs from b *
            // a.
            newMat[0, 0] = a[0, 0] * b[0, 0] + a[0, 1] * b[1, 0] + a[0, 2] * b[2, 0] + a[0, 3] * b[3, 0];
            newMat[0, 1] = a[0, 0] * b[0, 1] + a[0, 1] * b[1, 1] + a[0, 2] * b[2, 1] + a[0, 3] * b[3, 1];
            newMat[0, 2] = a[0, 0] * b[0, 2] + a[0, 1] * b[1, 2] + a[0, 2] * b[2, 2] + a[0, 3] * b[3, 2];
            newMat[0, 3] = a[0, 0] * b[0, 3] + a[0, 1] * b[1, 3] + a[0, 2] * b[2, 3] + a[0, 3] * b[3, 3];

            newMat[1, 0] = a[1, 0] * b[0, 0] + a[1, 1] * b[1, 0] + a[1, 2] * b[2, 0] + a[1, 3] * b[3, 0];
            newMat[1, 1] = a[1, 0] * b[0, 1] + a[1, 1] * b[1, 1] + a[1, 2] * b[2, 1] + a[1, 3] * b[3, 1];
            newMat[1, 2] = a[1, 0] * b[0, 2] + a[1, 1] * b[1, 2] + a[1, 2] * b[2, 2] + a[1, 3] * b[3, 2];
            newMat[1, 3] = a[1, 0] * b[0, 3] + a[1, 1] * b[1, 3] + a[1, 2] * b[2, 3] + a[1, 3] * b[3, 3];

            newMat[2, 0] = a[2, 0] * b[0, 0] + a[2, 1] * b[1, 0] + a[2, 2] * b[2, 0] + a[2, 3] * b[3, 0];
            newMat[2, 1] = a[2, 0] * b[0, 1] + a[2, 1] * b[1, 1] + a[2, 2] * b[2, 1] + a[2, 3] * b[3, 1];
            newMat[2, 2] = a[2, 0] * b[0, 2] + a[2, 1] * b[1, 2] + a[2, 2] * b[2, 2] + a[2, 3] * b[3, 2];
            newMat[2, 3] = a[2, 0] * b[0, 3] + a[2, 1] * b[1, 3] + a[2, 2] * b[2, 3] + a[2, 3] * b[3, 3];

            newMat[3, 0] = a[3, 0] * b[0, 0] + a[3, 1] * b[1, 0] + a[3, 2] * b[2, 0] + a[3, 3] * b[3, 0];
            newMat[3, 1] = a[3, 0] * b[0, 1] + a[3, 1] * b[1, 1] + a[3, 2] * b[2, 1] + a[3, 3] * b[3, 1];
            newMat[3, 2] = a[3, 0] * b[0, 2] + a[3, 1] * b[1, 2] + a[3, 2] * b[2, 2] + a[3, 3] * b[3, 2];
            newMat[3, 3] = a[3, 0] * b[0, 3] + a[3, 1] * b[1, 3] + a[3, 2] * b[2, 3] + a[3, 3] * b[3, 3];

            return newMat;
        }

        /// <summary>
        /// Comparison operator.
        /// </summary>
        /// <param name="a">First matrix.</param>
        /// <param name="b">Second matrix.</param>
        /// <returns>A true statement of equality or false otherwise.</returns>
        public static bool operator ==(Matrix44 a, Matrix44 b) {
            // Exact float comparison: results that went through rounding rarely compare equal, and
            // a NaN element makes a matrix unequal to itself. A matrix with no array throws.
            for (byte i = 0; i < 4; i++)
                for (byte j = 0; j < 4; j++)
                    if (a[i, j] != b[i, j])
                        return false;
            return true;
        }

        /// <summary>
        /// Comparison operator (inequality).
        /// </summary>
        /// <param name="a">First matrix.</param>
        /// <param name="b">Second matrix.</param>
        /// <returns>A true statement of inequality or false otherwise.</returns>
        public static bool operator !=(Matrix44 a, Matrix44 b) {
            return !(a == b);
        }

        /// <summary>
        /// Comparison operator between this matrices.
        /// </summary>
        /// <param name="obj">The input object we are comparing against.</param>
        public override bool Equals(object obj)
        {
            // null or any other type returns false.
            if (obj is Matrix44)
            {
                Matrix44 m = (Matrix44)obj;
                return (this == m);
            }
            return false;
        }
    }
}
