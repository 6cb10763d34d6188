/*
 * Exposes one channel of a sound capture driver as a data interface: each PCM block the driver
 * raises is cut down to this channel's bytes, wrapped as an AnalogDataSet and advertised on the
 * sample port. Rate, buffer size and bits per sample start as copies of the driver's values.
 * Setting any of them updates the channel's copy, pushes the value to the shared driver and
 * advertises it on the settings port. Start and Stop switch the channel state, which gates sample
 * handling, and forward to the driver. Convert reads the settings under propertiesLock, so one
 * conversion sees a consistent set.
 */
using System;

using DeviceDriver;
using Elements;
using DataSetTypes;
using Buffer=Microsoft.DirectX.DirectSound.CaptureBuffer;

namespace sndCrdInDrv
{
    public class SoundInputChannel : DriverDataInterface
    {
        //Attributes
        protected SoundInputDriver owner;
        /// <summary>
        /// These per-channel copies of the driver settings are the target format that Convert
        /// produces.
        /// </summary>
        protected Rates currentRate;
        protected Bps bitsPerSample;
        protected uint bufferSize;
        /// <summary>
        /// Holds the last block received from the driver; it is written under sampleLock.
        /// </summary>
        protected PcmSample currentPcmSample;
        /// <summary>
        /// Holds the last converted result, which Sample returns; it is null until the first block
        /// has been converted.
        /// </summary>
        protected AnalogDataSet analogSample;
        protected Port samplePort;
        protected volatile bool invalid=false;
        protected object sampleLock = new object();

        //Metodhs
        protected internal SoundInputChannel(SoundInputDriver owner,
                                             uint channelNumber) :
            base(owner.Name + "_Ch_" + (channelNumber + 1))
        {
            // Channel numbers are zero-based here, while the name adds one, so channel 0 becomes
            // "<driver>_Ch_1". Convert uses this number to find the channel's bytes in each frame.
            this.interfaceNumber = channelNumber;
            this.owner = owner;
            // Every channel of the same driver subscribes, so each receives every block and
            // extracts its own part of it.
            owner.OnNewPcmSample +=
                new NewPcmSampleHandler(NewPcmSample);

            //Get all settings from the driver
            currentRate = owner.CurrentRate;
            bufferSize = owner.BufferSize;
            bitsPerSample = owner.BitsPerSample;
        }

        #region |  Initialization  |
        protected override void InitElement()
        {
            // Base initialisation must run first because it creates settingsPort, which is used
            // below.
            base.InitElement();
            //settingsPort is initialized in the base class
            samplePort = new Port(this, "SamplePort");
            ports.Add(samplePort);

            //Setting the Ressource Handlers
            settingsPort.AddRessourceHandler(
                new AttributeRessourceHandler("CurrentRate", this));
            settingsPort.AddRessourceHandler(
                new AttributeRessourceHandler("BufferSize", this));
            settingsPort.AddRessourceHandler(
                new AttributeRessourceHandler("BitsPerSample", this));
            AttributeRessourceHandler sampleRH =
                new AttributeRessourceHandler("Sample", this);
            sampleRH.Enqueue = true;
            sampleRH.BlockOnInvoke = true;
            samplePort.AddRessourceHandler(sampleRH);
        }
        #endregion

        #region | Advertised properties |
        public virtual Rates CurrentRate
        {
            get { return currentRate;  }
            // The field is written under propertiesLock so Convert never mixes old and new values.
            // The driver and settings port are updated outside the lock, and the driver is shared
            // by all channels of the device, whose own copies are not changed by this setter.
            set
            {
                lock (propertiesLock)
                    currentRate = value;
                owner.CurrentRate = value;
                settingsPort.AdvertiseRessource(
                    "CurrentRate", currentRate);
            }
        }
        public virtual uint BufferSize
        {
            get
            {
                return bufferSize;
            }
            set
            {
                lock (propertiesLock)
                    bufferSize = value;
                owner.BufferSize = value;
                settingsPort.AdvertiseRessource(
                    "BufferSize", bufferSize);
            }
        }
        public virtual Bps BitsPerSample
        {
            get
            {
                return bitsPerSample;
            }
            set
            {
                lock (propertiesLock)
                    bitsPerSample = value;
                owner.BitsPerSample = value;
                settingsPort.AdvertiseRessource(
                    "BitsPerSample", bitsPerSample);
            }
        }
        public virtual Port SamplePort
        {
            get
            {
                return samplePort;
            }
        }
        public virtual AnalogDataSet Sample
        {
            get
            {
                return analogSample;
            }
        }
        #endregion

        #region | Sampling Timing and Event Handling |
        /// <summary>
        /// Blocks arriving while the channel is Stopped are dropped. Otherwise the block is stored,
        /// converted with the current settings and advertised under "Sample".
        /// </summary>
        protected virtual void NewPcmSample(PcmSample sample)
        {
            lock (objectLock)
                if (state == States.Stopped)
                    return;
            lock (sampleLock)
                currentPcmSample = sample;
            invalid = true;
            analogSample = Convert(currentPcmSample);
            samplePort.AdvertiseRessource("Sample", analogSample);
        }
        #endregion

        #region | Control Method |
        /// <summary>
        /// Re-assigning each setting to itself runs the setters, so the driver holds this channel's
        /// values, and they are re-advertised, before owner.Start() is called.
        /// </summary>
        public override void Start()
        {
            lock (objectLock)
                state = States.Running;
            BitsPerSample = bitsPerSample;
            BufferSize = bufferSize;
            CurrentRate = currentRate;
            owner.Start();
        }
        /// <summary>
        /// The state is set to Stopped before the driver is stopped, so NewPcmSample drops any
        /// block that arrives in between.
        /// </summary>
        public override void Stop()
        {
            lock (objectLock)
                state = States.Stopped;
            owner.Stop();
        }
        #endregion

        #region | Conversion Method|
        /* This function converts from a PCM sample format to an analog
         * sample format. Sample data is organized as such:
         * Format: Mono - PCM 44.1 KHz, 16 bits per sample
         * Sample1_ch1_LSB | Sample1_ch1_MSB
         * 
         * Format: Stereo - PCM 44.1 KHz, 16 bits
         * Sample1_ch1_LSB | Sample1_ch1_MSB | Sample1_ch2_LSB | ...
         * Sample1_ch2_MSB | Sample2_ch1_LSB | ...
         * 
         * Format: Stereo - PCM 44.1 KHz, 8 bits
         * Sample1_ch1 | Sample1_ch2 | Sample2_ch1 | ...
         */
        protected virtual AnalogDataSet Convert(PcmSample s)
        {
            // Snapshot the settings under propertiesLock so a concurrent setter cannot change them
            // mid-conversion.
            uint bufferSize;
            ushort bitsPerSample;
            uint outputRate;
            lock (propertiesLock)
            {
                bufferSize = this.bufferSize;
                bitsPerSample = (ushort)this.bitsPerSample;
                outputRate = (uint)this.currentRate;
            }
            // When the block is already mono at the target depth and rate, its stream is passed to
            // the data set directly, without per-channel extraction or trimming to bufferSize.
            if((s.channels == Channels.MONO) &&
                        ((ushort)s.bps == bitsPerSample) &&
                        ((uint)s.rate == outputRate) )
            {
                //Direct ready-to-use one channel PCM signal
                return
                new AnalogDataSet(
                    s.sample,outputRate,1,//make single channel
                    +0.7F,-0.7F);//hardcoded stuff needed. We're guessing here!
            }
            /*else CONVERT!!! */
            uint dec = Math.Max((uint)s.rate/outputRate, 1)*(s.blockAlign);//at least a frame a sample
            // dec is the byte step between chosen frames: the whole-number ratio of input to
            // output rate, at least 1, times blockAlign. If the input rate value is twice the
            // output and blockAlign is 4, dec is 8 and every second frame is taken. The buffer
            // holds bufferSize samples of bitsPerSample/8 bytes each; any tail not reached stays
            // zero.
            byte[] buffer = new byte[bufferSize*(bitsPerSample / 8)];//bufferSize samples of this channel
            ushort incr = (ushort)(bitsPerSample / 8);//Valid incrs: 2,1
            // pos is this channel's offset in the first frame: the channel index times the input
            // bytes per sample, plus the input/output bit ratio minus one, so a narrower output
            // takes the high byte. For example, 16-bit input, 8-bit output and channel 1 give
            // 2-1+2 = 3, the MSB of the second channel's sample.
            uint pos = (uint)((ushort)s.bps/bitsPerSample) - 1 +
                       ((ushort)s.bps/8u*interfaceNumber);//the channel's sample in the frame
            uint posn=0;
            s.sample.Position=0;
            // The loop ends at the end of the input stream or when the buffer is full, whichever
            // comes first.
            for (uint i = pos; i < s.sample.Length && posn < buffer.Length; i+=dec)
            {
                s.sample.Position=i;
                switch (incr)
                {
                    // Two-byte samples fall through to case 1, so LSB then MSB are copied in input
                    // order.
                    case 2:
                        buffer[posn++]=(byte)s.sample.ReadByte();
                        goto case 1;
                    case 1:
                        buffer[posn++]=(byte)s.sample.ReadByte();
                        break;
                    default:
                        break;
                }
            }
            return
                new AnalogDataSet(
                    buffer,outputRate,1,//make single channel
                    +0.7F,-0.7F);//hardcoded stuff needed. We're guessing here!
        }
        #endregion
    }
}
