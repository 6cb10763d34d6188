/*
 * Edits a Trigger's settings through paired controls: rising and falling radio buttons for the
 * edge, an enable check box, and a numeric box plus a track bar for each of the level, pre-trigger
 * and post-trigger ratios. The trigger stores ratios as fractions while the controls show
 * percentages, so values are multiplied by 100 on the way in and divided by 100 on the way out.
 * Assigning Owner subscribes to RessourceChanged and replays every resource name to load the
 * current values. While OwnerRessourceChanged updates the controls, inhibit is set so their change
 * handlers do not echo the values back.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Elements;

namespace SignalProcessing.GUI
{
    public class TriggerGUI : SignalProcessorGUI
    {
        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox1;
        private TabControl tabControl;
        private TabPage settingsTab;
        private TabPage dataTab;
        private Label sourceLabel;
        private ComboBox sourceComboBox;
        private CheckBox enableCheckBox;
        private Panel panel1;
        private RadioButton fallingRadioButton;
        private RadioButton risingRadioButton;
        private TrackBar levelTrackBar;
        private Label levelLabel;
        private NumericUpDown levelNumericUpDown;
        private Trigger owner;

        /// <summary>
        /// Set only inside OwnerRessourceChanged, to mark control updates that come from the
        /// trigger rather than from the user.
        /// </summary>
        protected bool inhibit = false;
        protected bool isRisingEdge = true;
        protected bool enable = true;
        protected int  levelRatio = 50;
        protected int preTriggerRatio = 0;
        protected int postTriggerRatio = 100;
        private Label postTriggerLabel;
        private Label preTriggerLabel;
        private TrackBar postTriggerTrackBar;
        private TrackBar preTriggerTrackBar;
        private NumericUpDown postTriggerNumericUpDown;
        private NumericUpDown preTriggerNumericUpDown;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.settingsTab = new System.Windows.Forms.TabPage();
            this.enableCheckBox = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.levelNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.levelLabel = new System.Windows.Forms.Label();
            this.levelTrackBar = new System.Windows.Forms.TrackBar();
            this.sourceLabel = new System.Windows.Forms.Label();
            this.sourceComboBox = new System.Windows.Forms.ComboBox();
            this.fallingRadioButton = new System.Windows.Forms.RadioButton();
            this.risingRadioButton = new System.Windows.Forms.RadioButton();
            this.dataTab = new System.Windows.Forms.TabPage();
            this.postTriggerNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.preTriggerNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.postTriggerLabel = new System.Windows.Forms.Label();
            this.preTriggerLabel = new System.Windows.Forms.Label();
            this.postTriggerTrackBar = new System.Windows.Forms.TrackBar();
            this.preTriggerTrackBar = new System.Windows.Forms.TrackBar();
            this.groupBox1.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.settingsTab.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.levelNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.levelTrackBar)).BeginInit();
            this.dataTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.postTriggerNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.preTriggerNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.postTriggerTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.preTriggerTrackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tabControl);
            this.groupBox1.Location = new System.Drawing.Point(4, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(232, 215);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Trigger";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.settingsTab);
            this.tabControl.Controls.Add(this.dataTab);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(3, 16);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(226, 196);
            this.tabControl.TabIndex = 0;
            // 
            // settingsTab
            // 
            this.settingsTab.BackColor = System.Drawing.Color.Transparent;
            this.settingsTab.Controls.Add(this.enableCheckBox);
            this.settingsTab.Controls.Add(this.panel1);
            this.settingsTab.Location = new System.Drawing.Point(4, 22);
            this.settingsTab.Name = "settingsTab";
            this.settingsTab.Padding = new System.Windows.Forms.Padding(3);
            this.settingsTab.Size = new System.Drawing.Size(218, 170);
            this.settingsTab.TabIndex = 0;
            this.settingsTab.Text = "Settings";
            // 
            // enableCheckBox
            // 
            this.enableCheckBox.AutoSize = true;
            this.enableCheckBox.Checked = true;
            this.enableCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.enableCheckBox.Location = new System.Drawing.Point(4, 7);
            this.enableCheckBox.Name = "enableCheckBox";
            this.enableCheckBox.Size = new System.Drawing.Size(59, 17);
            this.enableCheckBox.TabIndex = 5;
            this.enableCheckBox.Text = "Enable";
            this.enableCheckBox.UseVisualStyleBackColor = true;
            this.enableCheckBox.CheckedChanged += new System.EventHandler(this.enableCheckBox_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.levelNumericUpDown);
            this.panel1.Controls.Add(this.levelLabel);
            this.panel1.Controls.Add(this.levelTrackBar);
            this.panel1.Controls.Add(this.sourceLabel);
            this.panel1.Controls.Add(this.sourceComboBox);
            this.panel1.Controls.Add(this.fallingRadioButton);
            this.panel1.Controls.Add(this.risingRadioButton);
            this.panel1.Location = new System.Drawing.Point(3, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(215, 141);
            this.panel1.TabIndex = 4;
            // 
            // levelNumericUpDown
            // 
            this.levelNumericUpDown.Location = new System.Drawing.Point(65, 72);
            this.levelNumericUpDown.Name = "levelNumericUpDown";
            this.levelNumericUpDown.Size = new System.Drawing.Size(40, 20);
            this.levelNumericUpDown.TabIndex = 6;
            this.levelNumericUpDown.ValueChanged += new System.EventHandler(this.levelNumericUpDown_ValueChanged);
            // 
            // levelLabel
            // 
            this.levelLabel.AutoSize = true;
            this.levelLabel.Location = new System.Drawing.Point(3, 74);
            this.levelLabel.Name = "levelLabel";
            this.levelLabel.Size = new System.Drawing.Size(56, 13);
            this.levelLabel.TabIndex = 5;
            this.levelLabel.Text = "Level (%) :";
            // 
            // levelTrackBar
            // 
            this.levelTrackBar.Location = new System.Drawing.Point(6, 100);
            this.levelTrackBar.Maximum = 100;
            this.levelTrackBar.Name = "levelTrackBar";
            this.levelTrackBar.Size = new System.Drawing.Size(203, 45);
            this.levelTrackBar.SmallChange = 5;
            this.levelTrackBar.TabIndex = 4;
            this.levelTrackBar.TickFrequency = 5;
            this.levelTrackBar.ValueChanged += new System.EventHandler(this.levelTrackBar_ValueChanged);
            // 
            // sourceLabel
            // 
            this.sourceLabel.AutoSize = true;
            this.sourceLabel.Location = new System.Drawing.Point(3, 6);
            this.sourceLabel.Name = "sourceLabel";
            this.sourceLabel.Size = new System.Drawing.Size(47, 13);
            this.sourceLabel.TabIndex = 1;
            this.sourceLabel.Text = "Source :";
            // 
            // sourceComboBox
            // 
            this.sourceComboBox.FormattingEnabled = true;
            this.sourceComboBox.Location = new System.Drawing.Point(50, 3);
            this.sourceComboBox.Name = "sourceComboBox";
            this.sourceComboBox.Size = new System.Drawing.Size(159, 21);
            this.sourceComboBox.TabIndex = 0;

            // 
            // fallingRadioButton
            // 
            this.fallingRadioButton.AutoSize = true;
            this.fallingRadioButton.Location = new System.Drawing.Point(124, 43);
            this.fallingRadioButton.Name = "fallingRadioButton";
            this.fallingRadioButton.Size = new System.Drawing.Size(85, 17);
            this.fallingRadioButton.TabIndex = 3;
            this.fallingRadioButton.TabStop = true;
            this.fallingRadioButton.Text = "Falling Slope";
            this.fallingRadioButton.UseVisualStyleBackColor = true;
            this.fallingRadioButton.CheckedChanged += new System.EventHandler(this.fallingRadioButton_CheckedChanged);
            // 
            // risingRadioButton
            // 
            this.risingRadioButton.AutoSize = true;
            this.risingRadioButton.Location = new System.Drawing.Point(6, 43);
            this.risingRadioButton.Name = "risingRadioButton";
            this.risingRadioButton.Size = new System.Drawing.Size(84, 17);
            this.risingRadioButton.TabIndex = 2;
            this.risingRadioButton.TabStop = true;
            this.risingRadioButton.Text = "Rising Slope";
            this.risingRadioButton.UseVisualStyleBackColor = true;
            this.risingRadioButton.CheckedChanged += new System.EventHandler(this.risingRadioButton_CheckedChanged);
            // 
            // dataTab
            // 
            this.dataTab.Controls.Add(this.postTriggerNumericUpDown);
            this.dataTab.Controls.Add(this.preTriggerNumericUpDown);
            this.dataTab.Controls.Add(this.postTriggerLabel);
            this.dataTab.Controls.Add(this.preTriggerLabel);
            this.dataTab.Controls.Add(this.postTriggerTrackBar);
            this.dataTab.Controls.Add(this.preTriggerTrackBar);
            this.dataTab.Location = new System.Drawing.Point(4, 22);
            this.dataTab.Name = "dataTab";
            this.dataTab.Padding = new System.Windows.Forms.Padding(3);
            this.dataTab.Size = new System.Drawing.Size(218, 170);
            this.dataTab.TabIndex = 1;
            this.dataTab.Text = "Data";
            this.dataTab.UseVisualStyleBackColor = true;
            // 
            // postTriggerNumericUpDown
            // 
            this.postTriggerNumericUpDown.Location = new System.Drawing.Point(142, 95);
            this.postTriggerNumericUpDown.Name = "postTriggerNumericUpDown";
            this.postTriggerNumericUpDown.Size = new System.Drawing.Size(47, 20);
            this.postTriggerNumericUpDown.TabIndex = 5;
            this.postTriggerNumericUpDown.ValueChanged += new System.EventHandler(this.postTriggerNumericUpDown_ValueChanged);
            // 
            // preTriggerNumericUpDown
            // 
            this.preTriggerNumericUpDown.Location = new System.Drawing.Point(142, 11);
            this.preTriggerNumericUpDown.Name = "preTriggerNumericUpDown";
            this.preTriggerNumericUpDown.Size = new System.Drawing.Size(47, 20);
            this.preTriggerNumericUpDown.TabIndex = 4;
            this.preTriggerNumericUpDown.ValueChanged += new System.EventHandler(this.preTriggerNumericUpDown_ValueChanged);
            // 
            // postTriggerLabel
            // 
            this.postTriggerLabel.AutoSize = true;
            this.postTriggerLabel.Location = new System.Drawing.Point(6, 97);
            this.postTriggerLabel.Name = "postTriggerLabel";
            this.postTriggerLabel.Size = new System.Drawing.Size(130, 13);
            this.postTriggerLabel.TabIndex = 3;
            this.postTriggerLabel.Text = "Post-Trigger Samples (%) :";
            // 
            // preTriggerLabel
            // 
            this.preTriggerLabel.AutoSize = true;
            this.preTriggerLabel.Location = new System.Drawing.Point(6, 13);
            this.preTriggerLabel.Name = "preTriggerLabel";
            this.preTriggerLabel.Size = new System.Drawing.Size(125, 13);
            this.preTriggerLabel.TabIndex = 2;
            this.preTriggerLabel.Text = "Pre-Trigger Samples (%) :";
            // 
            // postTriggerTrackBar
            // 
            this.postTriggerTrackBar.Location = new System.Drawing.Point(3, 116);
            this.postTriggerTrackBar.Maximum = 100;
            this.postTriggerTrackBar.Name = "postTriggerTrackBar";
            this.postTriggerTrackBar.Size = new System.Drawing.Size(212, 45);
            this.postTriggerTrackBar.SmallChange = 5;
            this.postTriggerTrackBar.TabIndex = 1;
            this.postTriggerTrackBar.TickFrequency = 5;
            this.postTriggerTrackBar.ValueChanged += new System.EventHandler(this.postTriggerTrackBar_ValueChanged);
            // 
            // preTriggerTrackBar
            // 
            this.preTriggerTrackBar.Location = new System.Drawing.Point(3, 32);
            this.preTriggerTrackBar.Maximum = 100;
            this.preTriggerTrackBar.Name = "preTriggerTrackBar";
            this.preTriggerTrackBar.Size = new System.Drawing.Size(212, 45);
            this.preTriggerTrackBar.SmallChange = 5;
            this.preTriggerTrackBar.TabIndex = 0;
            this.preTriggerTrackBar.TickFrequency = 5;
            this.preTriggerTrackBar.ValueChanged += new System.EventHandler(this.preTriggerTrackBar_ValueChanged);
            // 
            // TriggerGUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.groupBox1);
            this.MinimumSize = new System.Drawing.Size(240, 219);
            this.Name = "TriggerControlGUI";
            this.Size = new System.Drawing.Size(240, 219);
            this.groupBox1.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.settingsTab.ResumeLayout(false);
            this.settingsTab.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.levelNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.levelTrackBar)).EndInit();
            this.dataTab.ResumeLayout(false);
            this.dataTab.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.postTriggerNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.preTriggerNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.postTriggerTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.preTriggerTrackBar)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public TriggerGUI(Trigger owner)
            :base(owner)
        {
            // Controls are created first because the Owner setter writes the trigger's current
            // values into them right away.
            InitializeComponent();

            this.Owner = owner;
        }

        /// <summary>
        /// Hides the base Owner with a Trigger-typed property backed by this class's own field.
        /// </summary>
        new public Trigger Owner
        {
            get
            {
                return owner;
            }
            set
            {
                if (owner != null)
                    owner.RessourceChanged -= OwnerRessourceChanged;

                owner = value;

                owner.RessourceChanged += OwnerRessourceChanged;

                // Each resource name is pushed through OwnerRessourceChanged so the controls start
                // in sync with the new trigger.
                foreach(RessourceHandler handler in owner.RessourceHandlers)
                    OwnerRessourceChanged(owner, handler.RessourceName);
            }
        }

        protected override void OwnerRessourceChanged(IElement sender, string ressource)
        {
            inhibit = true;

            switch (ressource)
            {
            case "IsRisingEdge":
                // Both buttons are set explicitly so the displayed pair matches the trigger even
                // while inhibit suppresses their handlers.
                risingRadioButton.Checked = owner.IsRisingEdge;
                fallingRadioButton.Checked = !owner.IsRisingEdge;
                break;

            case "LevelRatio":
                // A ratio of 0.374 becomes 37.4, rounds to 37 and sets both controls; both accept
                // 0 to 100, so a ratio whose rounded percentage falls outside that range throws
                // ArgumentOutOfRangeException.
                levelNumericUpDown.Value = (int)Math.Round(owner.LevelRatio * 100);
                levelTrackBar.Value = (int)Math.Round(owner.LevelRatio * 100);
                break;

            case "PostTriggerRatio":
                postTriggerNumericUpDown.Value = (int)Math.Round(owner.PostTriggerRatio * 100);
                postTriggerTrackBar.Value = (int)Math.Round(owner.PostTriggerRatio * 100);
                break;

            case "PreTriggerRatio":
                preTriggerNumericUpDown.Value = (int)Math.Round(owner.PreTriggerRatio * 100);
                preTriggerTrackBar.Value = (int)Math.Round(owner.PreTriggerRatio * 100);
                break;

            case "Enable":
                enableCheckBox.Checked = owner.Enable;
                break;
            }

            inhibit = false;
        }

        private void risingRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (inhibit)
                return;

            // Selecting one radio button clears the other, so both handlers run and both store the
            // same edge value, and their order does not matter.
            owner.IsRisingEdge = risingRadioButton.Checked;
        }

        private void fallingRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (inhibit)
                return;

            owner.IsRisingEdge = !fallingRadioButton.Checked;
        }

        private void levelNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (inhibit)
                return;

            // The box and the track bar both write LevelRatio; a box value of 37 stores 0.37.
            owner.LevelRatio = (float)levelNumericUpDown.Value / 100.0f;
        }

        private void levelTrackBar_ValueChanged(object sender, EventArgs e)
        {
            if (inhibit)
                return;

            owner.LevelRatio = levelTrackBar.Value / 100.0f;
        }

        private void enableCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (inhibit)
                return;

            owner.Enable = enableCheckBox.Checked;
        }

        private void preTriggerNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (inhibit)
                return;

            owner.PreTriggerRatio = (float)preTriggerNumericUpDown.Value / 100.0f;
        }

        private void postTriggerNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (inhibit)
                return;

            owner.PostTriggerRatio = (float)postTriggerNumericUpDown.Value / 100.0f;
        }

        private void preTriggerTrackBar_ValueChanged(object sender, EventArgs e)
        {
            if (inhibit)
                return;

            // Whole-number track positions give ratios in steps of 0.01, so a position of 25
            // stores 0.25.
            owner.PreTriggerRatio = preTriggerTrackBar.Value / 100.0f;
        }

        private void postTriggerTrackBar_ValueChanged(object sender, EventArgs e)
        {
            if (inhibit)
                return;

            owner.PostTriggerRatio = postTriggerTrackBar.Value / 100.0f;
        }
    }
}
