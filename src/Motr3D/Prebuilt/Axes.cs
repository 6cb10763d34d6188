/*
 * Builds a coordinate-axis marker: three 5-unit line segments from the origin along +X, +Y and +Z,
 * colored green, blue and red. Each line has a matching text label as its child, so the label
 * moves with its line. All three lines are added as children of this Reference.
 */
using Math32.LinearAlgebra;
using Motr3D.Primitives;
using System.Drawing;

namespace Motr3D.Prebuilt
{
    /// <summary>
    /// Axes is used to display a coordinate system.  It consists of a line and three text primitives
    /// </summary>
    public class Axes : Reference
    {
        LineList x;
        LineList y;
        LineList z;

        public Axes()
            : base()
        {
            Text2D xLabel = new Text2D("X+");
            xLabel.Color = System.Drawing.Color.Green;
            // The three arrays are x, y and z columns, and entry i of each forms point i, so this
            // segment runs from (0,0,0) to (5,0,0).
            x = new LineList(
                new float[] { 0, 5 },
                new float[] { 0, 0 },
                new float[] { 0, 0 });
            x.Color = System.Drawing.Color.Green;
            x.AddChild(xLabel);
            // Each label is shrunk to a tenth and then offset near the far end of its line.
            xLabel.Scale(.1f);
            xLabel.Translate(4, 2, 0);

            Text2D yLabel = new Text2D("Y+");
            yLabel.Color = System.Drawing.Color.Blue;
            y = new LineList(
                new float[] { 0, 0 },
                new float[] { 0, 5 },
                new float[] { 0, 0 });
            y.Color = System.Drawing.Color.Blue;
            y.AddChild(yLabel);
            yLabel.Scale(.1f);
            yLabel.Translate(.5f, 5, 0);

            Text2D zLabel = new Text2D("Z+");
            zLabel.Color = System.Drawing.Color.Red;
            z = new LineList(
                new float[] { 0, 0 },
                new float[] { 0, 0 },
                new float[] { 0, 5 });
            z.Color = System.Drawing.Color.Red;
            z.AddChild(zLabel);
            zLabel.Scale(.1f);
            zLabel.Translate(1, 1, 5);

            this.AddChildren(new Object3D[] { x, y, z });
        }
    }
}
