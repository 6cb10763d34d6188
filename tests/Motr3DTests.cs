/*
 * Tests the Motr3D scene graph, the geometry its primitives generate, and the viewport's render
 * loop without a graphics device. RecordingImplementation stands in for a rendering engine,
 * logging each call of the loop as a string and making a Drawn implementation for every object and
 * camera. The loop tests compare that log to the expected order, and the window test checks that
 * engine resets happen on the render thread and that the loop stops once the viewport's handle is
 * gone.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Math32.LinearAlgebra;
using Motr3D;
using Motr3D.Primitives;
using Xunit;

// Records the calls of the render loop; its object implementations record what they draw
public class RecordingImplementation : Motr3DImplementation
{
    /// <summary>
    /// Appended in call order; RenderLoopDrawsEachCameraSceneThenTheCameras compares the whole
    /// list.
    /// </summary>
    public List<string> Calls = new List<string>();

    /// <summary>
    /// One class serves both for drawing objects and for targeting cameras, logging the object's
    /// name.
    /// </summary>
    class Drawn : Object3DImplementation, ICameraImplementation
    {
        RecordingImplementation owner;
        public Drawn(Object3D object3D, RecordingImplementation owner) : base(object3D) { this.owner = owner; }
        public override void DrawSelf() { owner.Calls.Add("draw " + object3D.Name); }
        public void Target() { owner.Calls.Add("target " + object3D.Name); }
        public override void Update() { }
        public override void Optimize() { }
        protected override void DisposeImplementation() { }
    }

    public override FillMode CurrentFillMode { get; set; }
    public override CullMode CurrentCullMode { get; set; }
    public override Lighting EnableLighting { get; set; }
    public override bool DepthBuffer { get; set; }
    public override void InitializeImplementation(Control viewport) { Calls.Add("initialize"); }
    public Thread ResetThread;
    /// <summary>
    /// Records which thread reset the engine, so a test can tell it was not the UI thread.
    /// </summary>
    public override void ResetRenderingEngine() { ResetThread = Thread.CurrentThread; }
    protected override void DisposeRenderingEngine() { }
    public override void Target(Camera camera)
    {
        // A null camera means the viewport itself, targeted for the pass that draws the cameras.
        if (camera == null)
            Calls.Add("target view");
        else
            base.Target(camera);
    }
    public override void ClearTarget(Color color) { Calls.Add("clear " + color.Name); }
    public override void BeginRendering() { Calls.Add("begin"); }
    public override void EndRendering() { Calls.Add("end"); }
    public override void DisplayRender() { Calls.Add("display"); }
    public override Bitmap GetLastRender() { return null; }
    public override void SetPerspectiveProjection(float fieldOfView, float aspectRatio, float near, float far) { Calls.Add("perspective " + fieldOfView); }
    public override void SetOrthogonalProjection(float width, float height, float near, float far) { Calls.Add("ortho " + width); }
    /// <summary>
    /// Row 3 holds the translation, so [3,0] logs x and [3,2] below logs z.
    /// </summary>
    public override void TransformWorld(Matrix44 transform) { Calls.Add("world " + transform[3, 0]); }
    public override void TransformCamera(Matrix44 transform) { Calls.Add("camera " + transform[3, 2]); }
    public override void DrawObject(Object3D object3D)
    {
        // Logs the fill mode in force when each object is drawn.
        Calls.Add("fill " + CurrentFillMode);
        base.DrawObject(object3D);
    }
    protected override IObject3DImplementation MakeImplementation(Object3D object3D) { return new Drawn(object3D, this); }
}

public class Motr3DTests
{
    [Fact]
    public void NestedReferencesComposeTheirTransformsUpToGod()
    {
        Reference parent = new Reference();
        Reference child = new Reference();
        parent.AddChild(child);
        // A top-level Reference hangs under God, whose world transform is identity.
        Assert.IsType<God>(parent.Parent);
        Assert.True(parent.Parent.WorldTransformMatrix == Matrix44.Identity);
        parent.Translate(1, 2, 3);
        child.Translate(1, 0, 0);
        // The child's (1,0,0) plus the parent's (1,2,3) gives (2,2,3).
        Math32Tests.AssertAt(2, 2, 3, child.PositionInWorld);
        parent.RotateY(90);
        // Turning the parent 90 about Y takes the child's offset (1,0,0) to (0,0,1), giving
        // (1,2,4).
        Math32Tests.AssertAt(1, 2, 4, child.PositionInWorld);
        parent.Scale(2);
        // Scaling the parent by 2 doubles that offset to (0,0,2), giving (1,2,5).
        Math32Tests.AssertAt(1, 2, 5, child.PositionInWorld);

        child.MoveTo(new Vertex(0, 0, 0)); // a position in the world, under a moved, turned and scaled parent
        Math32Tests.AssertAt(0, 0, 0, child.PositionInWorld);
        float[] rotated = null;
        child.Rotated += (sender, x, y, z) => rotated = new[] { x, y, z };
        child.Rotate(10, 20, 30); // roll about Z, pitch about X, yaw about Y
        // Rotated reports the angles as x, y, z, so the arguments 10, 20, 30 come back as 20, 30,
        // 10.
        Assert.Equal(new[] { 20f, 30f, 10f }, rotated);

        Reference other = new Reference();
        other.AddChild(child); // moved to another parent: it has one
        Assert.DoesNotContain(child, parent.Children);
        parent.Dispose();
        // Disposing the old parent leaves the moved child undisposed.
        Assert.False(child.Disposed);
    }

    [Fact]
    public void PrimitivesGenerateTheirGeometry()
    {
        LineStrip line = new LineStrip(3, 3);
        // LineStrip(3, 3) makes four vertices at x = 0 to 3, joined pairwise by index.
        Assert.Equal(new float[] { 0, 1, 2, 3 }, line.Vertices.Select(v => v.x));
        Assert.Equal(new short[] { 0, 1, 1, 2, 2, 3 }, line.Indices);

        Sphere sphere = new Sphere(2, 2, 4);
        // Sphere(2, 2, 4) gives 15 vertices and 60 indices, that is 20 triangles, from the top
        // pole (0,2,0) to the bottom pole at index 14.
        Assert.Equal(15, sphere.Vertices.Length);
        Assert.Equal(60, sphere.Indices.Length);
        Assert.Equal(new short[] { 5, 0, 4, 5, 1, 0 }, sphere.Indices.Take(6));
        Math32Tests.AssertAt(0, 2, 0, sphere.Vertices[0]);
        Math32Tests.AssertAt(0, -2, 0, sphere.Vertices[14]);
        Assert.All(sphere.Vertices, v => Assert.Equal(2, Vertex.Magnitude(v), 3));

        PointList points = new PointList();
        points.Color = Color.Red;
        points.GeneratePointList(new float[] { 1, 2 }, new float[] { 3, 4 }, new float[] { 5, 6 });
        Math32Tests.AssertAt(2, 4, 6, points.Vertices[1]);
        Assert.Equal(Color.Red.ToArgb(), points.Vertices[1].color);
        points.Transparency = 128;
        // Transparency sets the alpha of every vertex color, and a later Color change keeps that
        // alpha of 128.
        Assert.Equal(Color.FromArgb(128, Color.Red).ToArgb(), points.Vertices[1].color);
        points.Color = Color.Blue;
        Assert.Equal(Color.FromArgb(128, Color.Blue).ToArgb(), points.Vertices[1].color);

        // each face of a cube turns the same side outwards, so that culling keeps them all
        Cube cube = new Cube(1, 1, 1);
        Vertex center = new Vertex(0.5f, 0.5f, 0.5f);
        for (int t = 0; t < cube.Indices.Length; t += 3)
        {
            Vertex a = cube.Vertices[cube.Indices[t]], b = cube.Vertices[cube.Indices[t + 1]], c = cube.Vertices[cube.Indices[t + 2]];
            // The cross product gives the face normal; dotted with three times the offset of the
            // face's centroid from the cube's center, it is positive only for an outward face.
            Assert.True(Vertex.DotProduct(Vertex.CrossProduct(b - a, c - a), a + b + c - center - center - center) > 0);
        }

        Surface surface = new Surface(3, 2, 0.5f);
        // Surface(3, 2, 0.5f) gives 6 vertices and 12 indices, that is four triangles.
        Assert.Equal(6, surface.Vertices.Length);
        Assert.Equal(12, surface.Indices.Length);
        Math32Tests.AssertAt(0.5f, 0, 1, surface.Vertices[5]);
        surface.GenerateSurface(new[] { new float[] { 0, 1 }, new float[] { 0, 1 } },
            new[] { new float[] { 5, 6 }, new float[] { 7, 8 } }, new[] { new float[] { 0, 0 }, new float[] { 1, 1 } });
        // Regenerating from 2 by 2 grids takes vertex 3 from the last entry of each grid: x 1, y
        // 8, z 1.
        Math32Tests.AssertAt(1, 8, 1, surface.Vertices[3]);
        // The indices are regenerated too: one cell, two triangles.
        Assert.Equal(new short[] { 0, 2, 3, 0, 3, 1 }, surface.Indices);
    }

    [Fact]
    public void RenderLoopDrawsEachCameraSceneThenTheCameras()
    {
        RecordingImplementation implementation = new RecordingImplementation();
        Motr3DViewport viewport = new Motr3DViewport(implementation);
        Reference world = new Reference();
        world.Name = "world";
        world.FillMode = FillMode.Solid;
        LineStrip line = new LineStrip(1, 1);
        line.Name = "line";
        // This offset shows up as "world 4", after the world's own "world 0".
        line.Translate(4, 0, 0);
        Reference blocked = new Reference();
        Sphere hidden = new Sphere(1, 2, 2);
        hidden.Name = "hidden";
        blocked.AddChild(hidden);
        // The blocked reference and its sphere never reach the log: the loop neither transforms
        // nor draws below it.
        blocked.BlockRenderLoop = true;
        world.AddChildren(line, blocked);
        Camera camera = new Camera(world);
        camera.Name = "camera";
        camera.BackgroundColor = Color.Blue;
        // The camera's move to z = -10 shows up as "camera 10" in the view transform.
        camera.Translate(0, 0, -10);
        camera.RotateY(90);
        viewport.AddCameras(camera);

        viewport.Render();

        // First the scene through the camera, with the default 45 perspective and the line filled
        // Solid from the world; then the view itself, drawing the camera in wireframe; one display
        // ends the frame.
        Assert.Equal(new[] { "target camera", "clear Blue", "begin", "perspective 45", "camera 10",
            "world 0", "world 4", "fill Solid", "draw line", "end",
            "target view", "begin", "fill Wireframe", "draw camera", "end", "display" }, implementation.Calls);
    }

    [Fact]
    public void RenderLoopEndsWithTheWindow()
    {
        RecordingImplementation implementation = new RecordingImplementation();
        Motr3DViewport viewport = new Motr3DViewport(implementation);
        viewport.AddCameras(new Camera(new Reference()));
        Form form = new Form();
        form.Controls.Add(viewport);
        // Showing the form starts the render loop, which reaches a display call.
        form.Show();
        Assert.True(Wait.Until(() => implementation.Calls.Contains("display")));
        implementation.ResetThread = null;
        // Resizing asks for a reset, which the render thread performs between frames, not the UI
        // thread.
        viewport.Width += 20; // the engine is reset by the render thread, between its frames
        Assert.True(Wait.Until(() => implementation.ResetThread != null));
        Assert.NotSame(Thread.CurrentThread, implementation.ResetThread);
        // Destroys the viewport's handle through the protected Control method; after a 100 ms
        // pause the log must stay unchanged for the next 200 ms.
        typeof(Control).GetMethod("DestroyHandle", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewport, null);
        Thread.Sleep(100);
        int calls = implementation.Calls.Count;
        Thread.Sleep(200);
        Assert.Equal(calls, implementation.Calls.Count);
        form.Dispose();
    }
}
