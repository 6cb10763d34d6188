/*
 * Tests the 3D data-set visualizer: the XYZ demo reacting to the mouse and keys, an XYZDataSetView
 * fed through element ports, and the color gradient, graduation and axis helpers it draws with.
 * OpenXYZDemo and OpenXYZView subclass the demo and the view to expose their non-public view, data
 * and axis. Protected Control input handlers and private fields are reached by reflection. Several
 * tests sleep briefly to let the view's display thread catch up before they read what it built.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DataSetTypes;
using DataSetVisualizer;
using Elements;
using Math32.LinearAlgebra;
using Motr3D;
using Motr3D.D3DImplementation;
using Motr3D.Primitives;
using XYZDataSetVisualizer;
using XYZDataSetVisualizer.GUI.Demo;
using Xunit;

public class OpenXYZDemo : XYZDataSetVisualizerDemo
{
    /// <summary>
    /// Builds the demo on a Motr3DD3DImplementation and exposes its mouseDataSet view as View.
    /// </summary>
    public OpenXYZDemo() : base(new Motr3DD3DImplementation()) { }
    public XYZDataSetView View { get { return mouseDataSet; } }
}

public class OpenXYZView : XYZDataSetView
{
    public OpenXYZView() : base("View") { }
    /// <summary>
    /// Returns values indexed by axis, then row, then sample; position selects a history row, which
    /// the freeze check uses.
    /// </summary>
    public float[][][] Data(int position = 0) { return GetDisplayData(position); }
    public int XHistoryCount { get { return xAxis.HistoryCount; } }
}

public class VisualizerTests
{
    static DataSet Blocks(byte[] bytes)
    {
        // A master parameter of 10 and 0 in s, a slave parameter of 1 and -1 in V, and one byte
        // per sample.
        return new DataSet(bytes, new Parameter<float>(10, 0, "s"), new Parameter<float>(1, -1, "V"), 1);
    }

    [Fact]
    public void MouseMoveOverTheDemoRaisesABumpInTheSurface()
    {
        OpenXYZDemo demo = new OpenXYZDemo();
        // A 20 by 20 grid, hence the 400 vertices checked below.
        demo.GenerateDataSet(20, 20);
        Thread.Sleep(300); // the view's display thread shows its first frames
        Visualizer display = demo.Controls.OfType<Visualizer>().Single();
        // OnMouseMove is protected on Control, so it is invoked by reflection to place the pointer
        // at the middle of the demo.
        typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(display, new object[] { new MouseEventArgs(MouseButtons.None, 0, demo.Width / 2, demo.Height / 2, 0) });
        Vertex[] grid = demo.View.View.Children.OfType<Surface>().First().Vertices;
        Assert.Equal(400, grid.Length);
        // The centre vertex, row 10 and column 10, reaches the peak height of 50.
        Assert.Equal(50, grid[10 * 20 + 10].y);
        // Vertex (1,1) lies sqrt(81 + 81) = sqrt(162) ≈ 12.73 from the centre, so its expected
        // height is 20 / 12.73 * 10 ≈ 15.71.
        Assert.Equal(20 / (float)Math.Sqrt(162) * 10, grid[1 * 20 + 1].y, 3);
        // The corner stays flat, and no vertex leaves the range 0 to 50.
        Assert.Equal(0, grid[0].y);
        Assert.All(grid, v => Assert.InRange(v.y, 0, 50));

        // the view in focus goes: the default axes are shown again
        Reference defaultAxes = (Reference)typeof(Visualizer).GetField("defaultAxes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(display);
        demo.View.OnFocused();
        Assert.True(defaultAxes.BlockRenderLoop);
        demo.View.Dispose();
        Assert.False(defaultAxes.BlockRenderLoop);
    }

    [Fact]
    public void KeySShowsTheSettingsAtTheBottomLeftOfTheView()
    {
        OpenXYZDemo demo = new OpenXYZDemo();
        demo.Show();
        demo.ClientSize = new Size(300, 280); // resized while the settings are hidden
        Visualizer display = demo.Controls.OfType<Visualizer>().Single();
        // Presses S through the protected OnKeyDown.
        typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(display, new object[] { new KeyEventArgs(Keys.S) });
        Control settings = display.Controls["settingsGroupBox"];
        Assert.True(settings.Visible);
        // The group box must lie inside the display and sit as far from its left edge as from its
        // bottom.
        Assert.True(display.ClientRectangle.Contains(settings.Bounds));
        Assert.Equal(settings.Left, display.Height - settings.Bottom);
        demo.Close();
        demo.View.Dispose();
    }

    [Fact]
    public void ViewFedThroughItsPortsBuildsTheDataItsAxesMap()
    {
        OpenXYZView view = new OpenXYZView();
        ValueElement source = new ValueElement("Source");
        // All three sources point at one ValueElement's port, under different ressource names.
        view.XDataSource = new URL("Source", "ControlPort", "XOut", source.Port);
        view.YDataSource = new URL("Source", "ControlPort", "YOut", source.Port);
        view.ZDataSource = new URL("Source", "ControlPort", "ZOut", source.Port);
        view.XDisplayMode = DisplayModes.SAMPLE_MASTER;
        view.YDisplayMode = DisplayModes.SAMPLE_SLAVE;
        view.ZDisplayMode = DisplayModes.INCREMENT;
        byte[] ramp = Enumerable.Range(0, 100).Select(i => (byte)i).ToArray();
        // X and Z carry zeros and Y a ramp from 0 to 99.
        source.Port.AdvertiseRessource("XOut", Blocks(new byte[100]));
        source.Port.AdvertiseRessource("YOut", Blocks(ramp));
        source.Port.AdvertiseRessource("ZOut", Blocks(new byte[100]));
        // The view receives its data sets later, so the test waits until all three axes have one.
        Assert.True(Wait.Until(() => view.X != null && view.Y != null && view.Z != null));

        float[][][] data = view.Data();
        // X in SAMPLE_MASTER mode gives 5 per sample position, so sample 99 sits at 495.
        Assert.Equal(Enumerable.Range(0, 100).Select(i => 5f * i), data[0][0]);
        // Y in SAMPLE_SLAVE mode maps byte 99 onto -500..500 in 255 steps: -500 + 99 * 1000 / 255
        // ≈ -111.76.
        Assert.Equal(-500 + 99 * 1000 / 255f, data[1][0][99], 2);
        // Z in INCREMENT mode counts the samples 0, 1, 2 and so on.
        Assert.Equal(Enumerable.Range(0, 100).Select(i => (float)i), data[2][0]);

        view.Freeze();
        Thread.Sleep(100); // the display thread is done with its last unfrozen frame
        Assert.Equal(data[0][0], view.Data(view.XHistoryCount)[0][0]); // one past the history shows its last row
        view.Unfreeze();
        view.DisplayData(new float[0][], new float[0][], new float[0][]); // no line yet: nothing drawn, nothing left locked
        view.DisplayStyle = DisplayStyle.BARGRAPH; // no bar graph for a line: the line stays
        // Neither call may dispose any child of the 3D view.
        Assert.All(view.View.Children, child => Assert.False(child.Disposed));

        // In HISTORY mode Z gives each row its index. After two more reads, row 0 is all 0 and row
        // 1 is all 1.
        view.ZDisplayMode = DisplayModes.HISTORY;
        view.Data();
        data = view.Data();
        Assert.All(data[2][0], v => Assert.Equal(0, v));
        Assert.All(data[2][1], v => Assert.Equal(1, v));

        // Of the two URLs offered, only the one whose ressource is ChannelOutput becomes a data
        // source.
        view.NewRessources(new[] { new URL("Scope", "ChannelOutput", "ChannelOutput", null), new URL("Generator", "Output", "Sample", null) });
        Assert.Equal(new[] { "ChannelOutput" }, view.DataSources.Select(u => u.Ressource));
        view.Dispose();
    }

    [Fact]
    public void ColorGradientBlendsBetweenItsStopsAndKeepsTheOuterStopsOutside()
    {
        // Over -250 to 250, red is asserted at -250, blue at 0 and green at the top.
        ColorGradient gradient = new ColorGradient(-250, 250, Color.Red.ToArgb(), Color.Green.ToArgb(), Color.Red.ToArgb(), Color.Blue.ToArgb(), Color.Green.ToArgb());
        Assert.Equal(Color.Red.ToArgb(), gradient.GetColorForValue(-250));
        Assert.Equal(Color.Blue.ToArgb(), gradient.GetColorForValue(0));
        // 125 is halfway from the blue stop at 0 to the green one at 250: blue's 255 halves to
        // 127, and Color.Green's 128 halves to 64.
        Assert.Equal(Color.FromArgb(255, 0, 64, 127).ToArgb(), gradient.GetColorForValue(125));
        // Values past either end take the outer colours.
        Assert.Equal(Color.Green.ToArgb(), gradient.GetColorForValue(1000));
        Assert.Equal(Color.Red.ToArgb(), gradient.GetColorForValue(-300));
        // Over 0 to 200 the stops fall at 0, 100 and 200, so 150 is again halfway from blue to
        // green.
        gradient = new ColorGradient(0, 200, Color.Red.ToArgb(), Color.Green.ToArgb(), Color.Red.ToArgb(), Color.Blue.ToArgb(), Color.Green.ToArgb());
        Assert.Equal(Color.FromArgb(255, 0, 64, 127).ToArgb(), gradient.GetColorForValue(150)); // between two stops above 0
    }

    [Fact]
    public void GraduationsTickAndLabelTheirRange()
    {
        // The graduation runs from x 0 to 100 with ticks along y, spaced every 25 and 5 long.
        AxisGraduation graduation = new AxisGraduation(new Vertex(0, 0, 0), new Vertex(100, 0, 0), new Vertex(0, 1, 0), 25, 5, true);
        graduation.UpperValue = 100;
        // Each tick is a pair of vertices from y 0 to y 5, at x 0, 25, 50 and 75, with no tick at
        // 100.
        Assert.Equal(new float[] { 0, 0, 25, 25, 50, 50, 75, 75 }, graduation.Vertices.Select(v => v.x));
        Assert.Equal(new float[] { 0, 5, 0, 5, 0, 5, 0, 5 }, graduation.Vertices.Select(v => v.y));
        // Labels carry one decimal place.
        Assert.Equal(new[] { "0.0", "25.0", "50.0", "75.0" }, graduation.Children.OfType<Text2D>().Select(t => t.CurrentText));

        ProportionalAxisGraduation proportional = new ProportionalAxisGraduation(new Vertex(0, 0, 0), new Vertex(100, 0, 0), new Vertex(0, 1, 0), 5, 5, false);
        proportional.UpperBound = new Vertex(50, 0, 0);
        // With the upper bound at 50, the five ticks spread every 10 over 0 to 50; the even
        // vertices are the ticks' bases.
        Assert.Equal(new float[] { 0, 10, 20, 30, 40 }, proportional.Vertices.Where((v, i) => i % 2 == 0).Select(v => v.x));
    }

    [Fact]
    public void AxisGetValuesPastItsHistoryGivesTheLastRow()
    {
        Axis axis = new Axis(new Vertex(0, 0, 0), new Vertex(500, 0, 0), new Vertex(0, -1, -1), new Reference(), "X");
        // Two CreateValues calls leave two rows. Asking for row 5, past them, must return a single
        // row.
        axis.CreateValues(3);
        axis.CreateValues(3);
        Assert.Single(axis.GetValues(5));

        HistoryAxis history = new HistoryAxis(new Vertex(0, 0, 0), new Vertex(0, 0, 500), new Vertex(-1, -1, 0), new Reference(), "Z");
        // 90 rows go into the history axis before row 85 is requested.
        for (int i = 0; i < 90; i++)
            history.CreateValues(3);
        Assert.Equal(5, history.GetValues(85).Length); // near the end of a history not yet full
    }
}
