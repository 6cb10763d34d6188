/*
 * Shows data set views in one shared 3D scene and lets the user orbit, zoom and restyle it.
 * InitDisplay builds the hierarchy world → center → origin → axisOrigin, with the camera under
 * world and the indicators under center, so rotating center turns every view, axis and indicator
 * together. AddSignal hangs each view under origin and its axes under axisOrigin, and a view's
 * Focused event drives DataSetFocused, which keeps one view opaque with its axes shown and dims
 * the others. Keyboard shortcuts and the settings box call the public properties, and the mouse
 * handler and projection setter share cameraDistance and cameraScaling to bound zooming.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using Math32;
using Math32.LinearAlgebra;

using Motr3D;
using Motr3D.Primitives;
using Motr3D.Prebuilt;

using DataSetTypes;

namespace DataSetVisualizer
{
    public partial class Visualizer : Motr3DViewport
    {
        /*
         * Constants
         */
        public const float NOMINAL_LENGTH = 1000;      // The length between the indicators and the center (also the minimum length allowed for a dataset view)
        protected const float MIN_CAMERA_SCALING_FACTOR = 0.01f;  // The maximum and minimum camera scaling factor to avoid perspective/clipping issues
        protected const float MAX_CAMERA_SCALING_FACTOR = 100;
        protected const float MAX_CAMERA_DISTANCE = 10000; // The maximum camera distance from the center
        /// <summary>
        /// Alpha given to every view that lacks focus; the focused view gets 255, full opacity.
        /// </summary>
        protected const byte OUT_OF_FOCUS_TRANSPARENCY = 150;

        /*
         * Variables
         */
        protected List<DataSetView> dataSetViews = new List<DataSetView>(); // All open data set views
        /// <summary>
        /// Null when no view has focus, and the default axes are then drawn instead.
        /// </summary>
        protected DataSetView dataSetViewInFocus;        // The data set view with the current focus

        protected Reference world = new Reference();     // The root 3D object
        protected Reference origin = new Reference();    // The origin of the 3D world...
        protected Reference center = new Reference();    // ...that rotates around the "center"...
        protected Reference axisOrigin = new Reference();// ...and translates from the "axisOrigin"

        /// <summary>
        /// Holds the three default axes, drawn only while no data set view has focus.
        /// </summary>
        protected Reference defaultAxes = new Reference();
        
        protected Reference indicators = new Reference();// A group of all indicators
        protected Reference screen = new Reference();
        protected IMotr3DImplementation motr3DImplementation; // The motr 3d implementation
        protected Camera camera;                         // The camera in the 3d world

        protected Sphere[] planIndicators = new Sphere[]{new Sphere(50,8,8), new Sphere(50,8,8), new Sphere(50,8,8), // Indicators for the 6 ortho planes from each axis (X or Red, Y or Green, Z or Blue)
                                                                new Sphere(50,8,8), new Sphere(50,8,8), new Sphere(50,8,8)};
        protected Sphere[] lightIndicators = new Sphere[]{new Sphere(50,8,8), new Sphere(50,8,8), new Sphere(50,8,8), // Indicators for the 6 axial lights
                                                                 new Sphere(50,8,8), new Sphere(50,8,8), new Sphere(50,8,8)}; 
        protected Light[] lights = new Light[]{};                        // An array of lights

        /// <summary>
        /// Position from the previous mouse event, so each move handles only the delta since the
        /// last event.
        /// </summary>
        protected float lastMouseX;
        protected float lastMouseY;
        /// <summary>
        /// Running product of every world.Scale applied in orthographic mode, kept between the MIN
        /// and MAX constants; perspective mode resets it to 1.
        /// </summary>
        protected float cameraScaling = 1;
        /// <summary>
        /// Starts at NOMINAL_LENGTH to match InitDisplay's camera.Translate(-NOMINAL_LENGTH, 0, 0)
        /// and grows or shrinks with right-button drags.
        /// </summary>
        protected float cameraDistance = NOMINAL_LENGTH;

        protected Axis defaultXAxis;
        protected Axis defaultYAxis;
        protected Axis defaultZAxis;

        /*
         * Constructor
         */
        public Visualizer(IMotr3DImplementation motr3DImplementation) : base(motr3DImplementation)
        {
            InitializeComponent();
            // Runs after InitializeComponent and creates the camera, so BackgroundColor cannot be
            // read or set before this call.
            InitDisplay();  // Initialize the 3D objects
        }

        /*
         * Public methods
         */
        public virtual bool OrthogonalProjection
        {
            get
            {
                if (world.Projection == Projection.Ortho)
                    return true;

                return false;
            }

            set
            {
                if (value)
                {
                    // Orthographic mode has no depth shrinking, so distance is shown by scaling
                    // the world instead: a camera 2000 units away scales it by 2000 / 1000 = 2 and
                    // records cameraScaling = 2.
                    world.Scale(cameraDistance / NOMINAL_LENGTH);
                    cameraScaling = cameraDistance / NOMINAL_LENGTH;
                    world.Projection = Projection.Ortho;
                }
                else
                {
                    world.Projection = Projection.Perspective;
                    // Perspective already shrinks with distance, so any orthographic scaling is
                    // undone and the tracked factor goes back to 1.
                    world.ResetScaling();
                    cameraScaling = 1;
                }
            }
        }

        public Color BackgroundColor
        {
            get
            {
                return camera.BackgroundColor;
            }

            set
            {
                camera.BackgroundColor = value;
                // The dialog and the swatch panel are kept in step with the camera, so they always
                // show the color currently in use.
                colorDialog.Color = value;
                backgoundColorPanel.BackColor = value;
            }
        }

        public bool ShowAxes
        {
            get
            {
                return !axisOrigin.BlockRenderLoop;
            }

            set
            {
                // Default axes and every view's axes sit under axisOrigin (see AddSignal), so this
                // one flag hides or shows all of them.
                axisOrigin.BlockRenderLoop = !value;
            }
        }

        public bool ShowIndicators
        {
            get
            {
                return !indicators.BlockRenderLoop;
            }

            set
            {
                // Hides or shows all twelve light and plan spheres at once, since they are
                // children of indicators.
                indicators.BlockRenderLoop = !value;
            }
        }
        
        /*
         * Event handlers
         */
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            // When focus is lost the OnKeyDown event is never fired (I guess the focus event is considered the "Key Down" event).
            // So this little work-around retains focus.
            if (ContainsFocus)
                Focus();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.R)
            {
                // Returns to the starting orientation InitDisplay sets: rotation cleared, then -90
                // degrees about Y.
                center.ResetRotation();
                center.RotateY(-90);
            }

            if (e.KeyCode == Keys.S)
            {
                // Top puts the box's bottom margin equal to its left margin; with Height 411, box
                // height 176 and Left 3 this gives 232, the designer's position.
                settingsGroupBox.Visible = !settingsGroupBox.Visible;
                // Mono leaves a hidden control where it was when its parent is resized: back to the bottom left
                settingsGroupBox.Top = Height - settingsGroupBox.Height - settingsGroupBox.Left;
            }

            if (e.KeyCode == Keys.B)
                BackgroundColor = Color.Black;
        }

        // This override solves the problem with forcing the parent form to capture the arrow keys (preventing focus from jumping to another control)
        protected override bool ProcessKeyPreview(ref Message m)
        {
            KeyEventArgs keyEventArgs = null;
            // Key messages sent to child controls pass here first; every message except three
            // excluded codes gets a KeyEventArgs built from the WParam key code plus the current
            // modifier keys.
            if (m.Msg != 0x102 && m.Msg != 0x106 && m.Msg != 0x286)
            {
                keyEventArgs = new KeyEventArgs((Keys)((int)(long)m.WParam) | ModifierKeys);
                // Only these two codes go to OnKeyDown, so the R, S and B shortcuts work even
                // while a settings control has focus.
                if (m.Msg == 0x100 || m.Msg == 0x104)
                {
                    this.OnKeyDown(keyEventArgs);
                }
                
                // The OnKeyDown shown here never sets Handled, so with it the message still goes
                // on to the base processing.
                if (keyEventArgs.Handled)
                    return keyEventArgs.Handled;
            }

            return base.ProcessKeyPreview(ref m);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Rotate around scene
            if (e.Button == MouseButtons.Left)
            {
                // Dragging half the control's height turns 90 degrees about Z; with Height 400, a
                // 20 pixel drag downward gives -(20) / 200 * 90 = -9 degrees.
                center.RotateZ(-(e.Y - lastMouseY) / (Height / 2) * 90.0f);
                center.RotateY((e.X - lastMouseX) / (Width / 2) * 90.0f);
            }

            else if (e.Button == MouseButtons.Right)
            {
                // Each pixel of vertical right-button drag moves the camera 10 units; a 5 pixel
                // drag downward gives 50, applied only if 1000 + 50 stays below
                // MAX_CAMERA_DISTANCE.
                float cameraDist = (e.Y - lastMouseY) * 10;
                if (cameraDist + cameraDistance < MAX_CAMERA_DISTANCE)
                {
                    cameraDistance += cameraDist;
                    cameraDistance = Math.Abs(cameraDistance);
                    camera.Translate(cameraDist, 0, 0);
                }

                if (world.Projection == Projection.Ortho)
                {
                    // A drag of dy pixels scales by dy / 10 + 1: 5 gives 1.5, -5 gives 0.5, and
                    // -10 or less gives zero or a negative factor, which the lower bound rejects.
                    float scaleFactor = ((e.Y - lastMouseY) / 10 + 1);
                    // The check uses the product with cameraScaling, so the total scale stays
                    // strictly between 0.01 and 100 whatever the drag sequence.
                    if (scaleFactor * cameraScaling < MAX_CAMERA_SCALING_FACTOR && scaleFactor * cameraScaling > MIN_CAMERA_SCALING_FACTOR)
                    {
                        world.Scale(scaleFactor);
                        cameraScaling *= scaleFactor;
                    }
                }
            }

            lastMouseX = e.X;
            lastMouseY = e.Y;
        }
        
        /*
         * Helpers
         */
        protected virtual void DataSetFocused(object sender, EventArgs args)
        {
            // A null sender means no view has focus, so the default axes come back; RemoveSignal
            // calls it this way.
            if (sender == null)
                defaultAxes.BlockRenderLoop = false;

            else
            {
                defaultAxes.BlockRenderLoop = true;

                // Focusing the view that already has focus changes nothing beyond keeping the
                // default axes hidden.
                if (sender.Equals(dataSetViewInFocus))
                    return;

                if (dataSetViewInFocus != null)
                {
                    // The previous view is dimmed and loses its axes before the new one takes
                    // focus, so only one view is ever shown opaque with axes.
                    dataSetViewInFocus.AxesOrigin.BlockRenderLoop = true;
                    dataSetViewInFocus.Transparency = OUT_OF_FOCUS_TRANSPARENCY;
                }

                dataSetViewInFocus = sender as DataSetView;
                dataSetViewInFocus.Transparency = 255;
                dataSetViewInFocus.AxesOrigin.BlockRenderLoop = false;
            }
        }

        // Initialize 3D objects
        protected virtual void InitDisplay()
        {
            // X and Z run from the origin to +500, while Y runs from -500 to +500.
            defaultXAxis = new Axis(new Vertex(0, 0, 0), new Vertex(NOMINAL_LENGTH / 2, 0f, 0f), new Vertex(), origin, "X");
            defaultYAxis = new Axis(new Vertex(0, -NOMINAL_LENGTH / 2, 0), new Vertex(0, NOMINAL_LENGTH / 2, 0f), new Vertex(), origin, "Y");
            defaultZAxis = new Axis(new Vertex(0, 0, 0), new Vertex(0, 0f, NOMINAL_LENGTH / 2), new Vertex(), origin, "Z");

            // Construct 3D world
            camera = new Camera(world);
            camera.BackgroundColor = System.Drawing.Color.White;

            AddCameras(new Camera[] { camera });
            world.Projection = Projection.Ortho;
            world.FillMode = FillMode.Solid;
            world.AddChildren(new Object3D[] { center });
            world.AddChild(camera);

            // Moves the data origin by -250 on X and Z relative to the rotating center.
            origin.Translate(-NOMINAL_LENGTH / 4, 0, -NOMINAL_LENGTH / 4);
            // Indicators are children of center but not of origin, so they rotate with the scene
            // but skip the origin offset.
            center.AddChildren(new Object3D[] {origin, indicators});
            
            defaultAxes.AddChildren(new Object3D[] { defaultXAxis, defaultYAxis, defaultZAxis });
            defaultXAxis.Visibility = Visibility.Visible;
            defaultYAxis.Visibility = Visibility.Visible;
            defaultZAxis.Visibility = Visibility.Visible;

            axisOrigin.AddChild(defaultAxes);
            origin.AddChild(axisOrigin);

            camera.FarClipDistance = MAX_CAMERA_DISTANCE;
            camera.NearClipDistance = MIN_CAMERA_SCALING_FACTOR;

            // Puts the camera NOMINAL_LENGTH from the center, the starting value of
            // cameraDistance.
            camera.Translate(-NOMINAL_LENGTH, 0, 0);

            camera.NearClipDistance = 10;
            center.RotateY(-90);

            // Initialize light indicators
            lightIndicators[0].Color = System.Drawing.Color.Yellow;
            // Light spheres sit at ±NOMINAL_LENGTH on each axis, in the order +X, -X, +Y, -Y, +Z,
            // -Z.
            lightIndicators[0].MoveTo(NOMINAL_LENGTH, 0, 0);
            lightIndicators[0].Transparency = 150;
            lightIndicators[0].Click += LightIndicatorClicked;

            lightIndicators[1].Color = System.Drawing.Color.Yellow;
            lightIndicators[1].MoveTo(-NOMINAL_LENGTH, 0, 0);
            lightIndicators[1].Transparency = 150;
            lightIndicators[1].Click += LightIndicatorClicked;

            lightIndicators[2].Color = System.Drawing.Color.Yellow;
            lightIndicators[2].MoveTo(0, NOMINAL_LENGTH, 0);
            lightIndicators[2].Transparency = 150;
            lightIndicators[2].Click += LightIndicatorClicked;

            lightIndicators[3].Color = System.Drawing.Color.Yellow;
            lightIndicators[3].MoveTo(0, -NOMINAL_LENGTH, 0);
            lightIndicators[3].Transparency = 150;
            lightIndicators[3].Click += LightIndicatorClicked;

            lightIndicators[4].Color = System.Drawing.Color.Yellow;
            lightIndicators[4].MoveTo(0, 0, NOMINAL_LENGTH);
            lightIndicators[4].Transparency = 150;
            lightIndicators[4].Click += LightIndicatorClicked;

            lightIndicators[5].Color = System.Drawing.Color.Yellow;
            lightIndicators[5].MoveTo(0, 0, -NOMINAL_LENGTH);
            lightIndicators[5].Transparency = 150;
            lightIndicators[5].Click += LightIndicatorClicked;

            // Initalize plan indicators
            planIndicators[0].Color = System.Drawing.Color.Blue;
            // Plan spheres use the same order but 100 units closer in, at ±900, so they sit inside
            // the light spheres.
            planIndicators[0].MoveTo(NOMINAL_LENGTH - 100, 0, 0);
            planIndicators[0].Click += PlanIndicatorClicked;

            planIndicators[1].Color = System.Drawing.Color.Blue;
            planIndicators[1].MoveTo(-NOMINAL_LENGTH + 100, 0, 0);
            planIndicators[1].Click += PlanIndicatorClicked;

            planIndicators[2].Color = System.Drawing.Color.Blue;
            planIndicators[2].MoveTo(0, NOMINAL_LENGTH - 100, 0);
            planIndicators[2].Click += PlanIndicatorClicked;

            planIndicators[3].Color = System.Drawing.Color.Blue;
            planIndicators[3].MoveTo(0, -NOMINAL_LENGTH + 100, 0);
            planIndicators[3].Click += PlanIndicatorClicked;

            planIndicators[4].Color = System.Drawing.Color.Blue;
            planIndicators[4].MoveTo(0, 0, NOMINAL_LENGTH - 100);
            planIndicators[4].Click += PlanIndicatorClicked;

            planIndicators[5].Color = System.Drawing.Color.Blue;
            planIndicators[5].MoveTo(0, 0, -NOMINAL_LENGTH + 100);
            planIndicators[5].Click += PlanIndicatorClicked;

            // Add light and plan indicators to indicator group
            indicators.AddChildren(lightIndicators);
            indicators.AddChildren(planIndicators);
            // Hidden at start, matching the unchecked Indicators box in the designer.
            indicators.BlockRenderLoop = true;

        }

        protected virtual void PlanIndicatorClicked(object sender, MouseEventArgs args)
        {
        }

        protected virtual void LightIndicatorClicked(object sender, MouseEventArgs args)
        {
        }

        /*
         * Management functions
         */
        public virtual void AddSignal(DataSetView s)
        {
            dataSetViews.Add(s);
            // The view goes under origin so it rotates with the scene; its axes go under
            // axisOrigin so ShowAxes covers them.
            origin.AddChild(s.View);
            axisOrigin.AddChild(s.AxesOrigin);
            s.Focused += DataSetFocused;
            s.Disposed += DataSetDisposed;
            // A new view starts out of focus: axes hidden and dimmed until its Focused event
            // fires.
            s.AxesOrigin.BlockRenderLoop = true;
            s.Transparency = OUT_OF_FOCUS_TRANSPARENCY;
        }

        public virtual void RemoveSignal(DataSetView s)
        {
            // Undoes every step of AddSignal and gives the view back at full opacity with its axes
            // flag cleared.
            dataSetViews.Remove(s);
            origin.RemoveChild(s.View);
            axisOrigin.RemoveChild(s.AxesOrigin);
            s.Transparency = 255;
            s.Focused -= DataSetFocused;
            s.Disposed -= DataSetDisposed;
            s.AxesOrigin.BlockRenderLoop = false;
            // Clearing the field first lets DataSetFocused(null, null) show the default axes
            // without touching the removed view.
            if (s == dataSetViewInFocus)
            {
                dataSetViewInFocus = null;
                DataSetFocused(null, null); // no view in focus: the default axes are shown
            }
        }

        protected virtual void DataSetDisposed(object sender, EventArgs args)
        {
            // A disposed view removes itself from the scene and from the event wiring through
            // RemoveSignal.
            RemoveSignal((DataSetView)sender);
        }

        /*
         * Event handlers
         */
        private void backgoundColorButton_Click(object sender, EventArgs e)
        {
            // The dialog's result is not checked; whatever color the dialog holds once it closes
            // is applied.
            colorDialog.ShowDialog();

            BackgroundColor = colorDialog.Color;
            backgoundColorPanel.BackColor = colorDialog.Color;
        }

        private void orthogonalRadioButton_Click(object sender, EventArgs e)
        {
            OrthogonalProjection = true;
            perspectiveRadioButton.Checked = false;
        }

        private void perspectiveRadioButton_Click(object sender, EventArgs e)
        {
            OrthogonalProjection = false;
            orthogonalRadioButton.Checked = false;
        }

        private void indicatorsCheckBox_Click(object sender, EventArgs e)
        {
            // Click fires after the check state toggles, so Checked already holds the new choice.
            ShowIndicators = indicatorsCheckBox.Checked;
        }

        private void axesCheckBox_Click(object sender, EventArgs e)
        {
            ShowAxes = axesCheckBox.Checked;
        }

        /*
         * Dispose
         */
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
