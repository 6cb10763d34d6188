/*
 * Tests the Matrix44 and Vertex types: the order in which chained transforms act, the look-at view
 * matrix, inversion, rotation about an arbitrary axis and transposition. AssertAt is shared with
 * the Motr3D tests.
 */
using Math32.LinearAlgebra;
using Xunit;

public class Math32Tests
{
    /// <summary>
    /// Compares each coordinate to three decimal places.
    /// </summary>
    internal static void AssertAt(float x, float y, float z, Vertex v)
    {
        Assert.Equal(x, v.x, 3);
        Assert.Equal(y, v.y, 3);
        Assert.Equal(z, v.z, 3);
    }

    [Fact]
    public void ComposedMatrixMovesAVertex()
    {
        Matrix44 m = Matrix44.Identity;
        m.Scale(2);
        m.RotateZ(90);
        m.Translate(1, 2, 3);
        Vertex v = new Vertex(1, 0, 0);
        v.Transform(m);
        // translated to (2,2,3), turned a quarter about Z to (2,-2,3), doubled
        AssertAt(4, -4, 6, v);
    }

    [Fact]
    public void LookAtCameraPutsTheTargetOnTheForwardAxis()
    {
        // Camera at z = -10 looking at the origin: the origin ends 10 ahead on +z, and a point one
        // unit right keeps x = 1.
        Matrix44 view = Matrix44.LookAtCamera(new Vertex(0, 0, -10), new Vertex(0, 0, 0));
        Vertex target = new Vertex(0, 0, 0);
        target.Transform(view);
        AssertAt(0, 0, 10, target);
        Vertex right = new Vertex(1, 0, 0);
        right.Transform(view);
        AssertAt(1, 0, 10, right);
    }

    [Fact]
    public void InverseTimesTransformIsIdentity()
    {
        // the second one's upper-left 2x2 block is singular
        foreach (Matrix44 t in new[] { Matrix44.Rotation(30, 20, 10) * Matrix44.Translation(1, 2, 3) * Matrix44.Scaling(2), Matrix44.RotationY(90) * Matrix44.Translation(1, 2, 3) })
        {
            // Each product is checked entry by entry against identity to four decimals.
            Matrix44 product = Matrix44.Inverse(t) * t;
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    Assert.Equal(i == j ? 1f : 0f, product[i, j], 4);
        }
    }

    [Fact]
    public void RotationAboutAVectorTakesDegreesAndTransposeMovesTheTranslation()
    {
        Matrix44 m = Matrix44.Identity;
        // Angle in degrees: 90 about +z takes (1,0,0) to (0,1,0).
        m.RotateVector(90, new Vertex(0, 0, 1));
        Vertex v = new Vertex(1, 0, 0);
        v.Transform(m);
        AssertAt(0, 1, 0, v);

        Matrix44 t = Matrix44.Translation(1, 2, 3);
        t.Transpose();
        // Translation keeps its offsets in row 3; after transposing they sit in column 3 and [3,0]
        // becomes 0.
        Assert.Equal(new float[] { 1, 2, 3, 0 }, new[] { t[0, 3], t[1, 3], t[2, 3], t[3, 0] });
    }
}
