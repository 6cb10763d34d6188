using System;
using System.Collections.Generic;
using Elements;
using DataSetTypes;

namespace SignalProcessing
{
    /// <summary>
    /// A class which provides a triggering mechanism on a signal that comes in.
    /// </summary>
    public class Trigger : SignalProcessor
    {
        #region Internal/Explicit Members
        /// <summary>
        /// Values between 0 and 1.
        /// </summary>
        protected volatile float preTriggerRatio;
        /// <summary>
        /// The ratio between pre-trigger area length and post-trigger area length.
        /// Values between 0 and 1;
        /// </summary>
        protected volatile float postTriggerRatio = 0.5f;
        /// <summary>
        /// The level on which the rising/falling edge gets detected.
        /// Values between 0 and 1.
        /// </summary>
        protected volatile float levelRatio;
        /// <summary>
        /// If true is a rising edge detected else a falling edge.
        /// </summary>
        protected volatile bool isRisingEdge = true;
        protected volatile bool isExternalTrigger = false;
        protected volatile bool triggered = false;
        protected IPort triggerInputPort;
        protected IPort triggerOutputPort;
        protected int lastTriggeredIndex = 0;
        private RessourceHandler preTriggerRatioResH;
        private RessourceHandler postTriggerRatioResH;
        private RessourceHandler levelRatioResH;
        private RessourceHandler isRisingEdgeResH;
        private RessourceHandler externalTriggerResH;
        private RessourceHandler enableResH;
        /// <summary>
        /// Enables/Disables the trigger.
        /// </summary>
        protected volatile bool enable = true;

        #endregion

        public Trigger(string name)
            : base(name)
        { 
        }

        /// <summary>
        /// The handlers are created here, so the advertising setters fail with a null handler if
        /// called before InitElement has run.
        /// </summary>
        protected override void InitElement()
        {
            base.InitElement();
            this.triggerInputPort = new Port(this, "TriggerInput");
            this.ports.Add(triggerInputPort);
            this.triggerOutputPort = new Port(this, "TriggerOutput");
            this.ports.Add(triggerOutputPort);

            this.preTriggerRatioResH = new AttributeRessourceHandler("PreTriggerRatio", this.controlPort);
            this.postTriggerRatioResH = new AttributeRessourceHandler("PostTriggerRatio", this.controlPort);
            this.levelRatioResH = new AttributeRessourceHandler("LevelRatio", this.controlPort);
            this.isRisingEdgeResH = new AttributeRessourceHandler("IsRisingEdge", this.controlPort);
            this.externalTriggerResH = new AttributeRessourceHandler("ExternalTrigger", this.controlPort);
            this.enableResH = new AttributeRessourceHandler("Enable", this.controlPort);
        }

        #region Public Members

        /// <summary>
        /// Stored without range checks. ProcessSignal limits the derived sample count to the
        /// samples available before the trigger point.
        /// </summary>
        public float PreTriggerRatio
        {
            get { return this.preTriggerRatio; }
            set
            { 
                this.preTriggerRatio = value;
                this.preTriggerRatioResH.Advertise(value);
            }
        }
        public float PostTriggerRatio
        {
            get { return this.postTriggerRatio; }
            set 
            { 
                this.postTriggerRatio = value;
                this.postTriggerRatioResH.Advertise(value);
            }
        }
        public float LevelRatio
        {
            get { return this.levelRatio; }
            set
            {
                this.levelRatio = value;
                this.levelRatioResH.Advertise(value);
            }
        }
        public bool IsRisingEdge
        {
            get { return this.isRisingEdge; }
            set
            {
                this.isRisingEdge = value;
                this.isRisingEdgeResH.Advertise(value);
            }
        }
        public bool ExternalTrigger
        {
            get { return this.isExternalTrigger; }
            set
            {
                this.isExternalTrigger = value;
                this.externalTriggerResH.Advertise(value);
            }
        }
        public bool Triggered
        {
            get { return this.triggered; }
        }
        public bool Enable
        {
            get { return this.enable; }
            set { this.enable = value; }
        }

        /// <summary>
        /// Ignored unless ExternalTrigger is on. The flag may be set from another thread, hence
        /// volatile.
        /// </summary>
        public virtual void FireTrigger()
        {
            if (!isExternalTrigger)
                return;
            triggered = true;
        }

        #endregion

        #region SignalProcessor Members

        /// <summary>
        /// Scans the signal block by block for a level crossing and returns a window around it.
        /// Returns the input unchanged when disabled, and null when no trigger point is found or
        /// the lock can't be taken.
        /// </summary>
        public override DataSet ProcessSignal(DataSet signal)
        {
            // byte range of the desired level
            byte _level = (byte)(levelRatio * 255);
            int triggerIndex = -1;
            // The edge direction is read once, so a change from another thread can't switch
            // direction in the middle of a scan.
            bool _isRisingEdge = this.isRisingEdge;

            if (!enable)
                return signal;

            if (signal.BlockSize * signal.Buffer.Length < 2)
                throw new ArgumentException("Signal.Buffer.Length < 2");

            // signal[k * BlockSize - 1] is the last byte of block k (1-based), so with multi-byte
            // blocks only that byte is compared. Blocks 1 and 2 are preloaded here.
            byte signalfirst = signal[signal.BlockSize-1];
            byte signalsecond = signal[2 * signal.BlockSize-1];
            int j;
            // j is the number of the next block to load, which is why it starts at 3 after the two
            // preloaded blocks.
            for (j = 3; j < signal.BlocksLength; j++)
            {
                // A pending FireTrigger forces the trigger at the current position, with no edge
                // check.
                if (triggered)
                {
                    triggerIndex = j;
                    break;
                }
                // check for rising edge
                if (signalfirst < _level && signalsecond > _level)
                {
                    if (_isRisingEdge)
                    {
                        triggerIndex = j;
                        break;
                    }
                }
                // check for falling edge
                else if (signalfirst > _level && signalsecond < _level)
                {
                    if (!_isRisingEdge)
                    {
                        triggerIndex = j;
                        break;
                    }
                }
                // if any of both values is exactly the level
                else if (signalfirst == _level || signalsecond == _level)
                {
                    triggerIndex = j;
                    break;
                }

                // Slides the two-sample window forward by one block.
                signalfirst = signalsecond;
                signalsecond = signal[j*signal.BlockSize - 1];
            }

            // if no trigger position could be found exit the method and return null
            if (triggerIndex == -1)
                return null;
            triggerIndex -= 2; // the loop compares the samples j-3 and j-2

            // calculate how many samples are necessary before and after the trigger point
            int preTriggerSamples = (int)(preTriggerRatio * signal.BlocksLength);
            // Example: with BlocksLength 1000 and both ratios at 0.5, this asks for 500 samples
            // before and 500 after the trigger point before clamping.
            int postTriggerSamples = (int)(postTriggerRatio * signal.BlocksLength);
            // Clamped so the copied window can't run past the end of the signal.
            if (postTriggerSamples > signal.BlocksLength - triggerIndex)
                postTriggerSamples = signal.BlocksLength - triggerIndex;
            // Clamped so the window's start, triggerIndex - preTriggerSamples, can't go negative.
            if (preTriggerSamples > triggerIndex)
                preTriggerSamples = triggerIndex;

            // prepare the output array
            byte[] result = new byte[(preTriggerSamples + postTriggerSamples) * signal.BlockSize];
            // On lock failure triggered is left set, so a pending external trigger is still
            // honoured on the next call.
            if (signal.Lock(20))
            {
                // Copy the needed part of the input signal to output
                signal.ReadBytes((triggerIndex - preTriggerSamples) * signal.BlockSize, result.Length).CopyTo(result, 0);
                signal.Unlock();
            }
            else
                return null;

            // Clearing the flag only once a frame is built makes one FireTrigger yield one frame.
            // The returned master range is scaled by result.Length / BufferLength, so 500 of 1000
            // halves Upper and Lower.
            triggered = false;

            // generate a DataSet from the output array
            return new DataSet(result, 
                new Parameter<float>(signal.MasterParameter.Upper * ((float)result.Length / signal.BufferLength), 
                    signal.MasterParameter.Lower * ((float)result.Length / signal.BufferLength), signal.MasterParameter.Name), 
                signal.SlaveParameter, signal.BlockSize);
        }

        #endregion
    }
}
