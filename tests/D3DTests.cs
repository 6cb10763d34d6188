/*
 * Tests the Direct3D rendering backend and the demo built on it, reaching protected members
 * through two small subclasses. OpenD3DImplementation opens the implementation factory, the lookup
 * of made implementations and the control the implementation was initialized with. OpenDemo opens
 * the demo's body list, camera and its two viewports. The tests check which implementation type
 * each primitive gets, that initializing again rebuilds implementations, that one frame renders at
 * the viewport's size, and that the demo moves its bodies and switches their fill mode on key 1.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Math32.LinearAlgebra;
using Motr3D;
using Motr3D.D3DImplementation;
using Motr3D.Demo;
using Motr3D.Primitives;
using Xunit;

public class OpenD3DImplementation : Motr3DD3DImplementation
{
    /// <summary>
    /// Calls the protected factory directly, so each call builds a new implementation for the given
    /// object.
    /// </summary>
    public IObject3DImplementation Make(Object3D object3D) { return MakeImplementation(object3D); }
    public IObject3DImplementation Get(Object3D object3D) { return GetImplementation(object3D); }
    /// <summary>
    /// The control last passed to InitializeImplementation, which lets a test check where rendering
    /// presents.
    /// </summary>
    public Control View { get { return viewport; } }
}

public class OpenDemo : Motr3DDemo
{
    /// <summary>
    /// Passing an OpenD3DImplementation lets the viewports' Implementation be cast back to it when
    /// checking where each window presents.
    /// </summary>
    public OpenDemo() : base(new OpenD3DImplementation()) { }
    public List<Planet> Bodies { get { return SolarSystem; } }
    public Camera Camera { get { return camera1; } }
    /// <summary>
    /// A new two-element array on each read.
    /// </summary>
    public Motr3DViewport[] Viewports { get { return new[] { viewport1, viewport2 }; } }
}

public class D3DTests
{
    [Fact]
    public void MakesTheImplementationOfEachKindOfObject()
    {
        OpenD3DImplementation implementation = new OpenD3DImplementation();
        // The device needs a control before any implementation can be made, so an unshown bare
        // Control is enough here.
        implementation.InitializeImplementation(new Control());
        float[] line = { 0, 1 };
        Camera camera = new Camera(new Reference());
        // Each primitive kind maps to its own implementation class, checked by type name; a Sphere
        // gets the generic mesh class.
        Assert.Equal("D3DLineList", implementation.Make(new LineList(line, line, line)).GetType().Name);
        Assert.Equal("D3DLineStrip", implementation.Make(new LineStrip(line, line, line)).GetType().Name);
        Assert.Equal("D3DText2D", implementation.Make(new Text2D("2D")).GetType().Name);
        Assert.Equal("D3DPointList", implementation.Make(new PointList()).GetType().Name);
        Assert.Equal("D3DText3D", implementation.Make(new Text3D("3D")).GetType().Name);
        Assert.Equal("D3DMesh", implementation.Make(new Sphere(1, 4, 4)).GetType().Name);
        Assert.Equal("D3DCamera", implementation.Make(camera).GetType().Name);

        // a sphere's mesh has a face for each three indices
        Sphere sphere = new Sphere(1, 4, 4);
        IObject3DImplementation made = implementation.Get(sphere);
        // Reads the private field "mesh" by reflection, so renaming that field breaks this line
        // with a null reference.
        object mesh = made.GetType().GetField("mesh", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(made);
        Assert.Equal(sphere.Indices.Length / 3, ((Microsoft.DirectX.Direct3D.Mesh)mesh).NumberFaces);
        // a lost device is made anew by initializing again: what was made on the old one is made anew
        implementation.InitializeImplementation(implementation.View);
        Assert.NotSame(made, implementation.Get(sphere));
    }

    [Fact]
    public void DrawsASceneThroughTheViewportLoop()
    {
        Motr3DD3DImplementation implementation = new Motr3DD3DImplementation();
        Motr3DViewport viewport = new Motr3DViewport(implementation);
        // Sized before initializing, so the device's back buffer and the last render both come out
        // 320 by 240.
        viewport.Size = new Size(320, 240);
        implementation.InitializeImplementation(viewport);
        Reference world = new Reference();
        Sphere sphere = new Sphere(1, 8, 8);
        sphere.FillMode = FillMode.Solid;
        world.AddChildren(sphere, new LineStrip(2, 4), new LineList(new float[] { 0, 1 }, new float[] { 0, 1 }, new float[] { 0, 0 }), new Text2D("label"));
        // Ortho makes the loop take the orthogonal projection path.
        world.Projection = Projection.Ortho;
        Camera camera = new Camera(world);
        world.AddChild(camera);
        viewport.AddCameras(camera);
        viewport.Render();
        // The sphere asked for Solid, yet the last state is Wireframe, because the camera pass
        // drawn after the scene uses wireframe.
        Assert.Equal(FillMode.Wireframe, implementation.CurrentFillMode);
        Assert.Equal(new Size(320, 240), implementation.GetLastRender().Size);
    }

    [Fact]
    public void DemoPlacesTheBodiesMovesThemAndKeyOneSwitchesTheirFillMode()
    {
        OpenDemo demo = new OpenDemo();
        // Indices 3, 4 and 5 of the body list are earth, moon and mars.
        Planet earth = demo.Bodies[3], moon = demo.Bodies[4], mars = demo.Bodies[5];
        Object3D earthOrbit = earth.Children[0], moonOrbit = moon.Children[0], marsOrbit = mars.Children[0];
        Assert.Equal(10, demo.Bodies.Count);
        // Mars's first child sits 38 units from the origin, in the y = 0 plane.
        Assert.Equal(38, Vertex.Magnitude(marsOrbit.PositionInWorld), 3);
        Assert.Equal(0, marsOrbit.PositionInWorld.y, 3);
        Assert.Equal(2, Vertex.Magnitude(moonOrbit.PositionInWorld - earthOrbit.PositionInWorld), 3);
        Vertex before = marsOrbit.PositionInWorld;
        // Polls until mars has moved more than 0.1; the radius staying 38 shows the motion is a
        // turn about the origin.
        Assert.True(Wait.Until(() => Vertex.Magnitude(marsOrbit.PositionInWorld - before) > 0.1f));
        Assert.Equal(38, Vertex.Magnitude(marsOrbit.PositionInWorld), 3);

        // Key 1 toggles every body's fill mode, so two presses go Solid then back to Wireframe.
        demo.Camera.OnKeyDown(new KeyEventArgs(Keys.D1));
        Assert.All(demo.Bodies, body => Assert.Equal(FillMode.Solid, body.FillMode));
        demo.Camera.OnKeyDown(new KeyEventArgs(Keys.D1));
        Assert.All(demo.Bodies, body => Assert.Equal(FillMode.Wireframe, body.FillMode));

        demo.Show(); // each window presents into itself
        Assert.All(demo.Viewports, viewport => Assert.Same(viewport, ((OpenD3DImplementation)viewport.Implementation).View));
        demo.Dispose();
    }
}
