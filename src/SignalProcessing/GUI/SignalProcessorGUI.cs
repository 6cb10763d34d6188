using System.ComponentModel;
using System.Windows.Forms;
using Elements;

namespace SignalProcessing.GUI
{
    /// <summary>
    /// Base editor control for a SignalProcessor. It keeps the owner's RessourceChanged event
    /// subscribed to OwnerRessourceChanged.
    /// </summary>
    public class SignalProcessorGUI : UserControl
    {
        private SignalProcessor owner;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        private SignalProcessorGUI()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner"></param>
        public SignalProcessorGUI(SignalProcessor owner)
        {
            // The setter only subscribes and never calls the handler, so running it before
            // InitializeComponent touches no controls.
            this.Owner = owner;

            InitializeComponent();
        }

        public SignalProcessor Owner
        {
            get
            {
                return owner;
            }
            set
            {
                // Unsubscribe from the previous owner first, so it no longer calls into this
                // control or keeps it reachable.
                if (owner != null)
                    owner.RessourceChanged -= OwnerRessourceChanged;

                owner = value;

                if (value != null)
                    owner.RessourceChanged += OwnerRessourceChanged;
            }
        }

        /// <summary>
        /// Does nothing here. Subclasses override it to refresh their controls when the named
        /// resource changes.
        /// </summary>
        protected virtual void OwnerRessourceChanged(IElement sender, string ressource)
        {}

        /// <summary>
        /// Releases the unmanaged resources used by the Control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The owner can outlive this control, so the subscription is removed or the owner's
            // event would still reference the disposed control.
            if (disposing && owner != null)
                owner.RessourceChanged -= OwnerRessourceChanged;
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
