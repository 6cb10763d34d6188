/*
 * Shows a PerformanceFilter's Decimate and Skip values in two numeric boxes and writes the user's
 * edits back to the filter. Assigning Owner subscribes to the filter's RessourceChanged event and
 * replays every resource name, so OwnerRessourceChanged copies the current values into the boxes.
 * While that copy runs, the inhibit flag is raised so the ValueChanged handlers do not write the
 * same values back to the filter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Elements;

namespace SignalProcessing.GUI
{
    public class PerformanceFilterGUI : SignalProcessorGUI
    {
        private System.ComponentModel.IContainer components = null;
        private GroupBox decimateBox;
        private NumericUpDown decimateIntervalUpDown;
        private Label decimateIntervalLabel;
        private GroupBox skipGroupBox;
        private Label skipIntervalLabel;
        private NumericUpDown skipIntervalUpDown;
        private PerformanceFilter owner;

        protected bool inhibit = false;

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
            this.decimateBox = new System.Windows.Forms.GroupBox();
            this.decimateIntervalLabel = new System.Windows.Forms.Label();
            this.decimateIntervalUpDown = new System.Windows.Forms.NumericUpDown();
            this.skipGroupBox = new System.Windows.Forms.GroupBox();
            this.skipIntervalUpDown = new System.Windows.Forms.NumericUpDown();
            this.skipIntervalLabel = new System.Windows.Forms.Label();
            this.decimateBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.decimateIntervalUpDown)).BeginInit();
            this.skipGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.skipIntervalUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // decimateBox
            // 
            this.decimateBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.decimateBox.Controls.Add(this.decimateIntervalLabel);
            this.decimateBox.Controls.Add(this.decimateIntervalUpDown);
            this.decimateBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.decimateBox.Location = new System.Drawing.Point(0, 0);
            this.decimateBox.Name = "decimateBox";
            this.decimateBox.Size = new System.Drawing.Size(150, 47);
            this.decimateBox.TabIndex = 0;
            this.decimateBox.TabStop = false;
            this.decimateBox.Text = "Decimate";
            // 
            // decimateIntervalLabel
            // 
            this.decimateIntervalLabel.AutoSize = true;
            this.decimateIntervalLabel.Location = new System.Drawing.Point(7, 20);
            this.decimateIntervalLabel.Name = "decimateIntervalLabel";
            this.decimateIntervalLabel.Size = new System.Drawing.Size(42, 13);
            this.decimateIntervalLabel.TabIndex = 1;
            this.decimateIntervalLabel.Text = "Interval";
            // 
            // decimateIntervalUpDown
            // 
            this.decimateIntervalUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.decimateIntervalUpDown.Location = new System.Drawing.Point(55, 19);
            this.decimateIntervalUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.decimateIntervalUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.decimateIntervalUpDown.Name = "decimateIntervalUpDown";
            this.decimateIntervalUpDown.Size = new System.Drawing.Size(89, 20);
            this.decimateIntervalUpDown.TabIndex = 0;
            this.decimateIntervalUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.decimateIntervalUpDown.ThousandsSeparator = true;
            this.decimateIntervalUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.decimateIntervalUpDown.ValueChanged += new System.EventHandler(this.decimateIntervalUpDown_ValueChanged);
            // 
            // skipGroupBox
            // 
            this.skipGroupBox.Controls.Add(this.skipIntervalUpDown);
            this.skipGroupBox.Controls.Add(this.skipIntervalLabel);
            this.skipGroupBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.skipGroupBox.Location = new System.Drawing.Point(0, 47);
            this.skipGroupBox.Name = "skipGroupBox";
            this.skipGroupBox.Size = new System.Drawing.Size(150, 43);
            this.skipGroupBox.TabIndex = 1;
            this.skipGroupBox.TabStop = false;
            this.skipGroupBox.Text = "Skip";
            // 
            // skipIntervalUpDown
            // 
            this.skipIntervalUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.skipIntervalUpDown.Location = new System.Drawing.Point(55, 16);
            this.skipIntervalUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.skipIntervalUpDown.Name = "skipIntervalUpDown";
            this.skipIntervalUpDown.Size = new System.Drawing.Size(89, 20);
            this.skipIntervalUpDown.TabIndex = 3;
            this.skipIntervalUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.skipIntervalUpDown.ValueChanged += new System.EventHandler(this.skipIntervalUpDown_ValueChanged);
            // 
            // skipIntervalLabel
            // 
            this.skipIntervalLabel.AutoSize = true;
            this.skipIntervalLabel.Location = new System.Drawing.Point(6, 18);
            this.skipIntervalLabel.Name = "skipIntervalLabel";
            this.skipIntervalLabel.Size = new System.Drawing.Size(42, 13);
            this.skipIntervalLabel.TabIndex = 2;
            this.skipIntervalLabel.Text = "Interval";
            // 
            // PerformanceFilterGUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.skipGroupBox);
            this.Controls.Add(this.decimateBox);
            this.MaximumSize = new System.Drawing.Size(0, 90);
            this.MinimumSize = new System.Drawing.Size(150, 90);
            this.Name = "PerformanceFilterControlGUI";
            this.Size = new System.Drawing.Size(150, 90);
            this.decimateBox.ResumeLayout(false);
            this.decimateBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.decimateIntervalUpDown)).EndInit();
            this.skipGroupBox.ResumeLayout(false);
            this.skipGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.skipIntervalUpDown)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public PerformanceFilterGUI(PerformanceFilter owner)
            :base(owner)
        {
            // Controls must exist before Owner is assigned, because the setter immediately writes
            // the filter's values into them.
            InitializeComponent();

            this.Owner = owner;
        }

        new public PerformanceFilter Owner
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

                // Replaying each resource name fills the boxes with the new owner's current
                // values; names other than Skip and Decimate fall through the switch and change
                // nothing.
                foreach(RessourceHandler handler in owner.RessourceHandlers)
                    OwnerRessourceChanged(owner, handler.RessourceName);
            }
        }

        protected override void OwnerRessourceChanged(IElement sender, string ressource)
        {
            inhibit = true;

            switch (ressource)
            {
                case "Skip":
                    // NumericUpDown throws ArgumentOutOfRangeException for a value outside its
                    // range, which is 0 to 1000 for this box and 1 to 100000 for the decimate box.
                    skipIntervalUpDown.Value = owner.Skip;
                    break;
                case "Decimate":
                    decimateIntervalUpDown.Value = owner.Decimate;
                    break;
            }

            inhibit = false;
        }

        private void decimateIntervalUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (inhibit)
                return;

            // The box holds whole numbers from 1 to 100000, so the uint cast loses nothing.
            owner.Decimate = (uint) decimateIntervalUpDown.Value;
        }

        private void skipIntervalUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (inhibit)
                return;

            owner.Skip = (uint)skipIntervalUpDown.Value;
        }
    }
}
