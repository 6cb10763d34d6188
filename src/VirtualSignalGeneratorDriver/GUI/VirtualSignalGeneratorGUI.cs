/*
 * Keeps a signal generator's lower and upper references in step with amplitude and DC offset
 * controls, and its signal type with a list box. Changes reported by the owner are written into
 * the controls with the inhibit flag set, so the value-changed handlers do not push them back.
 * User edits set the center and the half-spans, then UpdateReferences writes both references and
 * redraws the amplitude once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Driver;
using Elements;

namespace VirtualSignalGeneratorDriver.GUI {
    public partial class VirtualSignalGeneratorGUI : DriverControl {

        private VirtualSignalGenerator owner;
        /// <summary>
        /// True only while OwnerRessourceChanged writes to controls; the up/down handlers return
        /// early then, so no write-back loop.
        /// </summary>
        private bool inhibit = false;
        /// <summary>
        /// Center of the signal; lowRef and upRef are offsets from it, each half the amplitude.
        /// </summary>
        private float dcOffset;
        private float lowRef;
        private float upRef;

        public VirtualSignalGeneratorGUI(VirtualSignalGenerator owner) {
            InitializeComponent();

            this.Owner = owner;
            typeListBox.Items.AddRange(
                new Object[] {SignalType.SINE,
                    SignalType.COSINE,
                    SignalType.SQUARE,
                    SignalType.TRIANGLE});
        }

        public VirtualSignalGenerator Owner {
            get { return owner; }
            // Moves the subscription to the new owner, then replays every resource name so the
            // controls show its current state.
            set {
                if (owner != null) {
                    owner.RessourceChanged -= OwnerRessourceChanged;
                }

                owner = value;
                owner.RessourceChanged += OwnerRessourceChanged;

                foreach (RessourceHandler rh in owner.RessourceHandlers)
                    OwnerRessourceChanged(owner, rh.RessourceName);
            }
        }

        /// <summary>
        /// E.g. references 0.5 and 3.0 give offset 1.75, amplitude 2.5 and track bar 25, since the
        /// track bar counts tenths.
        /// </summary>
        private void OwnerRessourceChanged(IElement sender, string ressource) {
            inhibit = true;
            switch (ressource) {
                case "LowerReference":
                    dcOffset = (owner.UpperReference + owner.LowerReference) / 2.0f;
                    amplitudeUpDown.Value = (Decimal)Math.Round(owner.UpperReference - owner.LowerReference, 5); // without the float subtraction's rounding
                    amplitudeTrackBar.Value = (Int32)(amplitudeUpDown.Value * 10);
                    break;
                case "UpperReference":
                    dcOffset = (owner.UpperReference + owner.LowerReference) / 2.0f;
                    amplitudeUpDown.Value = (Decimal)Math.Round(owner.UpperReference - owner.LowerReference, 5); // without the float subtraction's rounding
                    amplitudeTrackBar.Value = (Int32)(amplitudeUpDown.Value * 10);
                    break;
                case "SignalType":
                    typeListBox.SelectedItem = owner.SignalType;
                    break;
            }
            inhibit = false;
        }

        private void UpdateReferences() {
            // Detached so that setting the lower reference first does not refresh the controls
            // from a half-updated pair.
            owner.RessourceChanged -= OwnerRessourceChanged;
            owner.LowerReference = lowRef + dcOffset;
            owner.UpperReference = dcOffset + upRef;
            owner.RessourceChanged += OwnerRessourceChanged;
            OwnerRessourceChanged(owner, "UpperReference"); // the amplitude once both are set
        }

        private void dcOffetUpDown_ValueChanged(object sender, EventArgs e) {
            if (inhibit)
                return;
            dcOffset = (Single) dcOffetUpDown.Value;
            amplitudeUpDown_ValueChanged(sender, e); // the references as far apart as the amplitude shown
        }

        private void dcOffsetTrackBar_Scroll(object sender, EventArgs e) {
            // The track bar counts tenths: 15 gives an offset of 1.5.
            dcOffset = dcOffsetTrackBar.Value / 10.0f;
            amplitudeUpDown_ValueChanged(sender, e);
        }
        private void amplitudeTrackBar_Scroll(object sender, EventArgs e) {
            // Divided by 20, i.e. tenths halved: 25 gives ±1.25, a span of 2.5.
            lowRef = -(amplitudeTrackBar.Value / 20.0f);
            upRef = amplitudeTrackBar.Value / 20.0f;
            UpdateReferences();
        }

        private void amplitudeUpDown_ValueChanged(object sender, EventArgs e) {
            if (inhibit)
                return;
            lowRef = -((Single) amplitudeUpDown.Value / 2.0f);
            upRef = (Single)amplitudeUpDown.Value / 2.0f;
            UpdateReferences();
        }

        private void typeListBox_Click(object sender, EventArgs e) {
            // The cast holds because the constructor fills the list only with SignalType values.
            owner.SignalType = (SignalType) typeListBox.SelectedItem;
        }
    }
}
