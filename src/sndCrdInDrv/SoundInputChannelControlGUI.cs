/*
 * Windows Forms control that shows and edits one sound input channel's rate, bits per sample and
 * buffer size. It listens on the channel's settings port for advertised values and shows them
 * through the Update operations, marshalled onto the UI thread. When the user changes a selection,
 * it sends a Set request for that setting to all connected ports. The inhibit flag keeps these two
 * paths apart, so a value shown from the channel is not sent straight back. UpdateGUI pulls the
 * current values with Get requests.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DeviceDriver;
using Elements;
using DataSetTypes;

namespace sndCrdInDrv
{
    public partial class SoundInputChannelControlGUI : InterfaceControlGUI
    {
        //Delegates
        protected delegate void UpdateRateDelegate(Rates r);
        /// <summary>
        /// These delegate types let the Update methods re-enter themselves on the UI thread through
        /// BeginInvoke.
        /// </summary>
        protected delegate void UpdateBitsPerSampleDelegate(Bps b);
        protected delegate void UpdateBufferSizeDelegate(uint bufferSize);

        //Classes
        protected class RateItem
        {
            /// <summary>
            /// A list entry that wraps a Rates value; its displayed text is the enum's numeric
            /// value followed by " KHz".
            /// </summary>
            public Rates rate;
            public RateItem(Rates rate)
            {
                this.rate = rate;
            }
            public override string ToString()
            {
                return ((int)rate) + " KHz";
            }
            /// <summary>
            /// Equality by rate lets UpdateCurrentRate select the existing entry with a fresh
            /// RateItem, since list selection looks items up by Equals.
            /// </summary>
            public override bool Equals(object obj)
            {
                if ( !(obj is RateItem) )
                    return false;
                if ( !(((RateItem)obj).rate == rate) )
                    return false;
                return true;
            }
        }
        /// <summary>
        /// Serves the same role as RateItem for Bps values, shown as "&lt;n&gt; Bit" and compared
        /// by value.
        /// </summary>
        protected class BpsItem
        {
            public Bps bps;
            public BpsItem(Bps bps)
            {
                this.bps = bps;
            }
            public override string ToString()
            {
                return ((int)bps) + " Bit";
            }
            public override bool Equals(object obj)
            {
                if ( !(obj is BpsItem) )
                    return false;
                if ( !(((BpsItem)obj).bps == bps) )
                    return false;
                return true;
            }
        }

        //Attributes
        protected bool inhibit=false;

        //Methods
        public SoundInputChannelControlGUI() :
            base("SoundInputChannelControl")
        {
            // The designer controls must exist before BuildGUI fills the rate and bit-depth lists.
            // The buffer sizes are already added by the designer as strings.
            InitializeComponent();
            BuildGUI();
        }
        protected override void InitElement()
        {
            base.InitElement();
            // Registers the Update methods as operations by name, so the settings listeners and
            // Get replies below can call them.
            interfacePort.AddRessourceHandler(
                new OperationRessourceHandler("UpdateBitsPerSample", this));
            interfacePort.AddRessourceHandler(
                new OperationRessourceHandler("UpdateCurrentRate", this));
            interfacePort.AddRessourceHandler(
                new OperationRessourceHandler("UpdateBufferSize", this));
        }

        protected virtual void BuildGUI()
        {
            rateListBox.Items.AddRange(new object[]{
                new RateItem(Rates.R_11KHz),
                new RateItem(Rates.R_22KHz),
                new RateItem(Rates.R_44KHz),
                new RateItem(Rates.R_48KHz),
                new RateItem(Rates.R_96KHz)});

            bpsComboBox.Items.AddRange(new object[]{
                new BpsItem(Bps.B_16Bits),
                new BpsItem(Bps.B_8Bits)});
        }
        public virtual void UpdateGUI()
        {
            // Each Get request names the Update operation that receives the value, which refreshes
            // all three controls from the connected channel.
            interfacePort.SendRequestToAll(
                "UpdateBufferSize", "BufferSize", null, Verb.Get);
            interfacePort.SendRequestToAll(
                "UpdateBitsPerSample", "BitsPerSample", null, Verb.Get);
            interfacePort.SendRequestToAll(
                "UpdateCurrentRate", "CurrentRate", null, Verb.Get);
        }
        public override void RegisterWithSettingsPort(IPort settingsPort)
        {
            // These resource names match the ones the channel advertises from its setters, so
            // every change there, including the re-advertisement on Start, reaches the matching
            // Update operation.
            interfacePort.Listen(
                settingsPort, "BufferSize", "UpdateBufferSize");
            interfacePort.Listen(
                settingsPort, "BitsPerSample", "UpdateBitsPerSample");
            interfacePort.Listen(
                settingsPort, "CurrentRate", "UpdateCurrentRate");
            base.RegisterWithSettingsPort(settingsPort);
        }
        public override void UnRegisterWithSettingsPort(IPort settingsPort)
        {
            // Mirrors RegisterWithSettingsPort, so no further updates arrive after detaching.
            interfacePort.Quiet(
                settingsPort, "BufferSize", "UpdateBufferSize");
            interfacePort.Quiet(
                settingsPort, "BitsPerSample", "UpdateBitsPerSample");
            interfacePort.Quiet(
                settingsPort, "CurrentRate", "UpdateCurrentRate");
            base.UnRegisterWithSettingsPort(settingsPort);
        }
        public virtual void UpdateBufferSize(uint bufferSize)
        {
            // Settings can arrive on a non-UI thread. BeginInvoke queues the same call on the UI
            // thread without waiting for it.
            if (this.InvokeRequired)
            {
                UpdateBufferSizeDelegate d =
                    new UpdateBufferSizeDelegate(UpdateBufferSize);
                this.BeginInvoke(d, bufferSize);
            }
            else
            {
                // inhibit is raised while the selection is set, because the SelectedIndexChanged
                // handler runs during the assignment and would otherwise send a Set request back.
                // The list holds strings, so the number is matched by its text; for example, 4096
                // selects "4096".
                inhibit = true;
                bufferSizeList.SelectedItem = bufferSize.ToString();
                inhibit = false;
            }
        }
        public virtual void UpdateBitsPerSample(Bps bps)
        {
            if (this.InvokeRequired)
            {
                UpdateBitsPerSampleDelegate d =
                    new UpdateBitsPerSampleDelegate(UpdateBitsPerSample);
                this.BeginInvoke(d, bps);
            }
            else
            {
                inhibit = true;
                // A new BpsItem matches the existing entry through Equals.
                bpsComboBox.SelectedItem = new BpsItem(bps);
                inhibit = false;
            }
        }
        public virtual void UpdateCurrentRate(Rates rate)
        {
            if (this.InvokeRequired)
            {
                UpdateRateDelegate d =
                    new UpdateRateDelegate(UpdateCurrentRate);
                this.BeginInvoke(d, rate);
            }
            else
            {
                inhibit = true;
                rateListBox.SelectedItem = new RateItem(rate);
                inhibit = false;
            }
        }

        private void bpsComboBox_SelectedIndexChanged
            (object sender, EventArgs e)
        {
            // Returns while the list has no items, so the cast below only runs once BuildGUI has
            // filled it.
            if (bpsComboBox.Items.Count == 0)
                return;
            if (inhibit)
                return;
            interfacePort.SendRequestToAll(
                "UpdateBitsPerSample", "BitsPerSample",
                new object[] {((BpsItem)bpsComboBox.SelectedItem).bps},
                Verb.Set);
        }
        private void bufferSizeList_SelectedIndexChanged
            (object sender, EventArgs e)
        {
            // 1024 is requested when the index matches no case, for example -1. The cases map
            // index n to 128 times 2 to the n (index 3 gives 1024), so they must follow the order
            // of the designer's list.
            uint bufferSize=1024;
            if(inhibit)
                return;
            switch (bufferSizeList.SelectedIndex)
            {
                case 0:
                    bufferSize=128;
                    break;
                case 1:
                    bufferSize=256;
                    break;
                case 2:
                    bufferSize=512;
                    break;
                case 3:
                    bufferSize=1024;
                    break;
                case 4:
                    bufferSize=2048;
                    break;
                case 5:
                    bufferSize=4096;
                    break;
                case 6:
                    bufferSize=8192;
                    break;
                case 7:
                    bufferSize=16384;
                    break;
                case 8:
                    bufferSize=32768;
                    break;
                case 9:
                    bufferSize=65536;
                    break;
                case 10:
                    bufferSize=131072;
                    break;
                case 11:
                    bufferSize=262144;
                    break;
                case 12:
                    bufferSize=524288;
                    break;
                case 13:
                    bufferSize=1048576;
                    break;
                default:
                    break;
            }
            interfacePort.SendRequestToAll(
                "UpdateBufferSize", "BufferSize",
                new object[] { bufferSize },
                Verb.Set);
        }
        private void rateListBox_SelectedIndexChanged(
            object sender, EventArgs e)
        {
            // Returns while the list has no items, as in the bits-per-sample handler.
            if (rateListBox.Items.Count == 0)
                return;
            if (inhibit)
                return;
            interfacePort.SendRequestToAll(
                "UpdateCurrentRate", "CurrentRate",
                new object[] { ((RateItem)rateListBox.SelectedItem).rate },
                Verb.Set);
        }
}
}
