using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elements.Diagnostic
{
    public partial class DiagnosticModule : ElementControl
    {
        protected delegate void DisplayInfoDelegate(string info);

        public DiagnosticModule()
        {
            InitializeComponent();
        }

        // Overriden to dispose the designer components
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public virtual void DisplayInfo(string info)
        {
            // DisplayMessage runs on the ressource handling thread, so text box access is moved to
            // the UI thread. BeginInvoke does not wait for it to finish.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DisplayInfoDelegate(DisplayInfo), new object[] { info });
            }
            else
            {
                // While paused, messages are dropped, not buffered.
                if (!paused)
                    diagTextBox.AppendText(info + "\r\n");
            }
        }

        // No thread needed because we use the ressourcehandlingthread!!!
        protected override void InitElement()
        {
            base.InitElement();

            // InitElement runs from the base constructor, before InitializeComponent in this
            // class. Only ports and handlers can be set up here, not controls.
            diagnosticInfoPort = new Port(this, "DiagnosticInfoPort");
            ports.Add(diagnosticInfoPort);
            // We don't use the GetHandler here, since this means the handler has to 
            // - Check if the URL send with the request exists,
            // - Send a response with the status of the URL
            // - Wait for a new request from the same Sender
            // - Register the Method. One step less. (I don't think many devices need this behavior)
            // We just use a NewRessournceHandler that directly registers the information about the new Module
            OperationRessourceHandler resh = new OperationRessourceHandler("DisplayMessage", this);
            // DisplayMessage is protected and is found through the non-public lookup.
            // Port.PreProcessMessage compares names with ==, so this handler receives messages
            // whose target ressource is "*".
            resh.RessourceName = "*"; // Catch all Messages
            // Queued, so DisplayMessage runs on the ressource handling thread rather than on the
            // sender's thread.
            resh.Enqueue = true;
            diagnosticInfoPort.AddRessourceHandler(resh);
        }

        protected virtual void DisplayMessage(IMessage m)
        {
            // We don't need to check if it is a Request or a Response.
            // Only one Ressourcehandler is configured that redirects all Messages.
            DisplayInfo("Sender: " + m.Sender.FullURL + "\nTarget: " + m.Target.FullURL + "\n");
        }

        protected volatile bool paused;

        private void startButton_Click(object sender, EventArgs e)
        {
            paused = false;
            startButton.BackColor = Color.Gold;
            pauseButton.BackColor = this.BackColor;
        }

        private void pauseButton_Click(object sender, EventArgs e)
        {
            paused = true;
            pauseButton.BackColor = Color.Gold;
            startButton.BackColor = this.BackColor;
        }

        // This port broadcasts all information that can for example be display in diagTextBox
        IPort diagnosticInfoPort;
    }
}
