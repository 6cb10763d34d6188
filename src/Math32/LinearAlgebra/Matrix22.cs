using System;

namespace Math32.LinearAlgebra {
    /// <summary>
    /// A 2x2 matrix, used by <see cref="Matrix44"/> to invert by blocks.
    /// This data type assumes row major encoding.
    /// </summary>
    public struct Matrix22 {

        /// <summary>
        /// The floating point array that
        /// represents the matrix.
        /// </summary>
        public float[,] m;

        /// <summary>
        /// Access to the matrix elements.
        /// </summary>
        /// <param name="i">The row.</param>
        /// <param name="j">The column.</param>
        public float this[int i, int j] {
            get {
                // The struct holds only the array reference: copies of a Matrix22 share elements,
                // and a default Matrix22 has no array, so indexing it throws.
                return m[i, j];
            }
            set {
                m[i, j] = value;
            }
        }

        /// <summary>
        /// Returns the inverse of a matrix.
        /// </summary>
        public static Matrix22 Inverse(Matrix22 mat) {
            // A zero determinant is not checked; float division then gives infinities or NaN
            // instead of an exception. Example: {{2,1},{1,1}} has det 1 and inverse
            // {{1,-1},{-1,2}}.
            float det = mat[0, 0] * mat[1, 1] - mat[0, 1] * mat[1, 0];
            Matrix22 inv;
            inv.m = new float[,] { { mat[1, 1] / det, -mat[0, 1] / det },
                                   { -mat[1, 0] / det, mat[0, 0] / det } };
            return inv;
        }

        /// <summary>
        /// Multiplies two matricies together.
        /// </summary>
        public static Matrix22 operator *(Matrix22 a, Matrix22 b) {
            Matrix22 newMat;
            // A fresh array keeps the result from aliasing either operand.
            newMat.m = new float[2, 2];
            for (int i = 0; i < 2; i++)
                for (int j = 0; j < 2; j++)
                    newMat[i, j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j];
            return newMat;
        }

        /// <summary>
        /// Adds two matricies element by element.
        /// </summary>
        public static Matrix22 operator +(Matrix22 a, Matrix22 b) {
            return Combine(a, b, 1f);
        }

        /// <summary>
        /// Subtracts b from a element by element.
        /// </summary>
        public static Matrix22 operator -(Matrix22 a, Matrix22 b) {
            return Combine(a, b, -1f);
        }

        /// <summary>
        /// Negates every element.
        /// </summary>
        public static Matrix22 operator -(Matrix22 a) {
            Matrix22 zero;
            zero.m = new float[2, 2];
            // Computed as 0 + (-1) * a against a zero matrix.
            return Combine(zero, a, -1f);
        }

        // a + factor * b, element by element
        private static Matrix22 Combine(Matrix22 a, Matrix22 b, float factor) {
            Matrix22 newMat;
            newMat.m = new float[2, 2];
            for (int i = 0; i < 2; i++)
                for (int j = 0; j < 2; j++)
                    newMat[i, j] = a[i, j] + factor * b[i, j];
            return newMat;
        }
    }
}
