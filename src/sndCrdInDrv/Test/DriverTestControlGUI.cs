/*
 * Test control with Start and Stop buttons and a read-only log box. The buttons send Set requests
 * for the State resource, naming the Start and Stop operations, to all connected ports. The
 * DisplaySampleInfo operation appends a timestamped line for each sample it receives and ignores
 * the sample's content.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elements;
using DeviceDriver;
using DataSetTypes;

namespace sndCrdInDrv.Test
{
    public class DriverTestControlGUI : ElementControl
    {
        protected Port sampleSinkPort;

        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.Button stopButton;
        private System.Windows.Forms.TextBox diagInfoTextBox;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.startButton = new System.Windows.Forms.Button();
            this.stopButton = new System.Windows.Forms.Button();
            this.diagInfoTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // startButton
            // 
            this.startButton.Location = new System.Drawing.Point(0, 0);
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(75, 23);
            this.startButton.TabIndex = 0;
            this.startButton.Text = "Start";
            this.startButton.UseVisualStyleBackColor = true;
            this.startButton.Click += 
                new System.EventHandler(this.startButton_Click);
            // 
            // stopButton
            // 
            this.stopButton.Anchor = 
                ((System.Windows.Forms.AnchorStyles)((
                    System.Windows.Forms.AnchorStyles.Top | 
                    System.Windows.Forms.AnchorStyles.Right)));
            this.stopButton.Location = new System.Drawing.Point(81, 0);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(75, 23);
            this.stopButton.TabIndex = 1;
            this.stopButton.Text = "Stop";
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += 
                new System.EventHandler(this.stopButton_Click);
            // 
            // diagInfoTextBox
            // 
            this.diagInfoTextBox.AcceptsReturn = true;
            this.diagInfoTextBox.Anchor = 
                ((System.Windows.Forms.AnchorStyles)((
                (((System.Windows.Forms.AnchorStyles.Top | 
                    System.Windows.Forms.AnchorStyles.Bottom) | 
                    System.Windows.Forms.AnchorStyles.Left) | 
                    System.Windows.Forms.AnchorStyles.Right))));
            this.diagInfoTextBox.Location = new System.Drawing.Point(0, 29);
            this.diagInfoTextBox.Multiline = true;
            this.diagInfoTextBox.Name = "diagInfoTextBox";
            this.diagInfoTextBox.ReadOnly = true;
            this.diagInfoTextBox.ScrollBars = 
                System.Windows.Forms.ScrollBars.Both;
            this.diagInfoTextBox.Size = new System.Drawing.Size(156, 177);
            this.diagInfoTextBox.TabIndex = 2;
            this.diagInfoTextBox.Text = "No Samples Acquired\n";
            this.diagInfoTextBox.WordWrap = false;
            // 
            // DriverTestControlGUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.diagInfoTextBox);
            this.Controls.Add(this.stopButton);
            this.Controls.Add(this.startButton);
            this.MinimumSize = new System.Drawing.Size(156, 206);
            this.Size = new System.Drawing.Size(156, 206);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public DriverTestControlGUI():
            base("DriverTestControl")
        {
            InitializeComponent();
        }
        protected override void InitElement()
        {
            base.InitElement();
            // Registers DisplaySampleInfo by name, so a connected port can deliver samples to it.
            interfacePort.AddRessourceHandler(
                new OperationRessourceHandler("DisplaySampleInfo", this));
        }
        public void DisplaySampleInfo(DataSet sample)
        {
            UpdateDiagInfo("Sample received at " +
                DateTime.Now.ToString());
        }

        protected void UpdateDiagInfo(string text)
        {
            // Samples can arrive on a non-UI thread, so the call is re-queued on the UI thread
            // with BeginInvoke before it touches the text box.
            if (this.InvokeRequired)
            {
                UpdateDiagInfoDelegate d =
                    new UpdateDiagInfoDelegate(UpdateDiagInfo);
                this.BeginInvoke(d, text);
            }
            else
            {
                diagInfoTextBox.AppendText(text + "\n");
            }
        }

        private void startButton_Click(object sender, EventArgs e)
        {
            interfacePort.SendRequestToAll(
                "Start", "State",
                new object[] { States.Running},
                Verb.Set);
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            interfacePort.SendRequestToAll(
                "Stop", "State",
                new object[] { States.Stopped },
                Verb.Set);
        }
        protected delegate void UpdateDiagInfoDelegate(string text);
    }
}
