/*
 * A Windows Forms control that shows the sender and target URLs of messages reaching its
 * DiagnosticInfoPort. InitElement registers a queued handler for DisplayMessage, so those messages
 * run on the module's background thread. DisplayInfo then moves the text onto the UI thread before
 * appending it. The Start and Pause buttons toggle a flag that makes DisplayInfo drop lines, and
 * highlight the active mode.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ModuleParadigm.Diagnostic
{
    public class DiagnosticModule : GUIModule
    {
        /// <summary>
        /// Set by the button handlers on the UI thread; while true, incoming lines are discarded
        /// rather than buffered.
        /// </summary>
        protected volatile bool paused = false;
        protected delegate void DisplayInfoDelegate(string info);
        private IPort diagnosticInfoPort;
        #region MSFT code

        private IContainer components;
        private TextBox diagTextBox;
        private Button startButton;
        private Button pauseButton;

        #endregion

        public DiagnosticModule()
            : base()
        {
            InitializeComponent();
        }

        public virtual void DisplayInfo(string info)
        {
            if (InvokeRequired)
            {
                // BeginInvoke posts the same call to the UI thread without waiting, so the
                // background handler thread never blocks on the UI.
                BeginInvoke(new DisplayInfoDelegate(DisplayInfo), info);
                return;
            }
            if (!paused)
            {
                diagTextBox.AppendText(info + "\r\n");
            }
        }

        protected override void InitElement()
        {
            base.InitElement();
            diagnosticInfoPort = new Port(this, "DiagnosticInfoPort");
            ports.Add(diagnosticInfoPort);

        
            // DisplayMessage is protected, so OperationRessourceHandler finds it through its
            // non-public lookup.
            OperationRessourceHandler resh = 
                new OperationRessourceHandler("DisplayMessage", this);
            // The name "*" matches only messages whose target resource is exactly "*", the default
            // resource segment of a port URL.
            resh.RessourceName = "*";
            resh.Enqueue = true;
            diagnosticInfoPort.AddRessourceHandler(resh);
        }

        protected virtual void DisplayMessage(IMessage m)
        {
            DisplayInfo("Sender: " + m.Sender.FullURL + "\nTarget: " + m.Target.FullURL + "\n");
        }

        private void startButton_Click(object sender, EventArgs e)
        {
            paused = false;

            startButton.BackColor = System.Drawing.Color.Gold;
            pauseButton.BackColor = BackColor;
        }

        private void pauseButton_Click(object sender, EventArgs e)
        {
            paused = true;

            pauseButton.BackColor = System.Drawing.Color.Gold;
            startButton.BackColor = BackColor;
        }

        #region MSFT Code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // 
        // InitializeComponent
        // 
        private void InitializeComponent()
        {
            this.diagTextBox = new System.Windows.Forms.TextBox();
            this.startButton = new System.Windows.Forms.Button();
            this.pauseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // diagTextBox
            // 
            this.diagTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.diagTextBox.Location = new System.Drawing.Point(0, 0);
            this.diagTextBox.Multiline = true;
            this.diagTextBox.Name = "diagTextBox";
            this.diagTextBox.ReadOnly = true;
            this.diagTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.diagTextBox.Size = new System.Drawing.Size(306, 244);
            this.diagTextBox.TabIndex = 0;
            // 
            // startButton
            // 
            this.startButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.startButton.Location = new System.Drawing.Point(5, 247);
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(75, 23);
            this.startButton.TabIndex = 1;
            this.startButton.Text = "Start";
            this.startButton.UseVisualStyleBackColor = false;
            this.startButton.Click += new System.EventHandler(this.startButton_Click);
            // 
            // pauseButton
            // 
            this.pauseButton.Location = new System.Drawing.Point(86, 247);
            this.pauseButton.Name = "pauseButton";
            this.pauseButton.Size = new System.Drawing.Size(75, 23);
            this.pauseButton.TabIndex = 2;
            this.pauseButton.Text = "Pause";
            this.pauseButton.UseVisualStyleBackColor = true;
            this.pauseButton.Click += new System.EventHandler(this.pauseButton_Click);
            // 
            // DiagnosticModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pauseButton);
            this.Controls.Add(this.startButton);
            this.Controls.Add(this.diagTextBox);
            this.Name = "DiagnosticModule";
            this.Size = new System.Drawing.Size(306, 273);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion


    }
}
