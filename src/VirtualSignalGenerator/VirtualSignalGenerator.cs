/*
 * Produces a repeating waveform as an analog data set and republishes it on a timer through the
 * output port. A background thread waits on an auto-reset event, and each setter that changes the
 * waveform signals it. The thread then builds one period with the current generator, repeats it to
 * the requested length and stores the result in a volatile field. A timer callback reads that
 * field at each interval and, unless the driver is stopped, advertises it. The reference setters
 * patch the current data set in place and advertise their own value on the control port.
 */
using System;
using System.Threading;

using Elements;
using Driver;
using DataSetTypes;

namespace VirtualSignalGenerator
{
    public enum SignalType {NONE, SINE, SQUARE, TRIANGLE, SAWTOOTH, DC, RAMP, FILE, MATH, ARRAY};

    interface ISignalGenerator
    {
        byte[] GenerateSignal(int samples);
    }

    struct Sine : ISignalGenerator
    {
       /// <summary>
       /// Samples one full sine cycle into bytes: sin+1 spans 0..2, and times 127.5 that spans
       /// 0..255. With 100 samples, index 0 gives 127.5, which Math.Round rounds to even as 128;
       /// index 25 gives 255 and index 75 gives 0.
       /// </summary>
       public byte[] GenerateSignal(int samples)
        {
            byte[] signal = new byte[samples];
            double stepSize = (2 * Math.PI / samples);

            for (int i=0; i < samples; i++)
            {
                signal[i] = (byte) Math.Round((Math.Sin(stepSize*i) + 1) * 127.5);
            }

            return signal;
        }
    }

    public class VirtualSignalGenerator : AbstractDriver
    {
        private IPort outputPort;
        private RessourceHandler outputSignalResH;
        private RessourceHandler lowRefResH;
        private RessourceHandler upRefResH;

        private SignalType signalType = SignalType.NONE;
        private ISignalGenerator signal = new Sine();
        protected Timer timer;

        /// <summary>
        /// Written by the generator thread and read by the timer callback on another thread.
        /// </summary>
        private volatile DataSetTypes.AnalogDataSet outputSignal;

        protected System.Type sampleType = typeof(byte);
        /// <summary>
        /// Starts signaled so the generator thread builds a first signal at once; being auto-reset,
        /// several Sets before one wait cause a single rebuild.
        /// </summary>
        private AutoResetEvent generateEvent = new AutoResetEvent(true);
        private int intervalMs = 100;
        private int samplesPerPeriod = 100;
        private int periodLengthMs = 10;
        private int numberOfSamples = 1000;
        private float lowerRef = -1f;
        private float upperRef = 1f;
        private volatile bool invalid = true;

        public VirtualSignalGenerator() : base("SoftwareSignalGenerator")
        {
            // The timer fires immediately and then every intervalMs, and the generator thread is a
            // background thread, so it does not keep the process alive.
            timer = new Timer(this.TimerCallBack);
            timer.Change(0, intervalMs);
            new Thread(GenerateSignal) { IsBackground = true }.Start();
        }

        protected override void InitElement()
        {
            base.InitElement();

            this.outputPort = new Port(this, "OutputPort");
            this.outputSignalResH = new AttributeRessourceHandler("OutputSignal", outputPort);
            this.lowRefResH = new AttributeRessourceHandler("LowerReference", this.controlPort);
            this.upRefResH = new AttributeRessourceHandler("UpperReference", this.controlPort);
        }

        #region Getter&Setter

        public DataSetTypes.AnalogDataSet OutputSignal
        {
            get {return this.outputSignal; }
            set
            {
                this.outputSignal = value;
                this.outputSignalResH.Advertise(value);
            }
        }

        public SignalType SignalType
        {
            get { return signalType; }
            set 
            { 
                signalType = value;
                switch (signalType)
                {
					// Only SINE installs a new generator; any other value keeps the previous one
					// but still triggers a rebuild.
					case SignalType.SINE:
						signal = new Sine();
						break;
					default:
						break;
                }

                this.generateEvent.Set();
            }
        }

        public int IntervalMs
        {
            get {return intervalMs;}
            set
            {
                intervalMs = value;
                // Due time 0 makes the timer fire at once, then at the new interval.
                this.timer.Change(0, value);
            }
        }

        public int SamplesPerPeriod
        {
            get { return samplesPerPeriod; }
            set 
            { 
                samplesPerPeriod = value;
                this.generateEvent.Set();
            }
        }

        public int PeriodLengthMs
        {
            get { return periodLengthMs; }
            set 
            { 
                periodLengthMs = value;
                this.generateEvent.Set();
            }
        }

        public int NumberOfSamples
        {
            get { return numberOfSamples; }
            set 
            { 
                numberOfSamples = value;
                this.generateEvent.Set();
            }
        }

        public float LowerReference
        {
            get { return this.lowerRef; }
            set
            {
                this.lowerRef = value;
                // Patches the already published data set so the new reference appears before the
                // next rebuild.
                if(this.outputSignal != null)
                {
                    this.outputSignal.LowerReference = this.lowerRef;
                }

                this.lowRefResH.Advertise(value);
            }
        }

        public float UpperReference
        {
            get { return this.upperRef; }
            set
            {
                this.upperRef = value;
                if(this.outputSignal != null)
                {
                    this.outputSignal.UpperReference = this.upperRef;
                }
                this.upRefResH.Advertise(value);
            }
        }

        #endregion

        /// <summary>
        /// Start and Stop only change the state that the timer callback checks; the generator
        /// thread keeps rebuilding either way.
        /// </summary>
        public override void Start()
        {
            base.state = States.STARTED;
        }

        public override void Stop()
        {
            base.state = States.STOPPED;
        }

        private void GenerateSignal()
        {
            while (true)
            {
				//Wait for event, when a paramater changed or signalType changed
                this.generateEvent.WaitOne();
                // Fields are read once so a whole pass uses one set of values, even if setters run
                // meanwhile.
                ISignalGenerator sig = this.signal;
                int samples = this.samplesPerPeriod;
                int periodLength = this.periodLengthMs;
                int number = this.numberOfSamples;
                float lower = this.lowerRef;
                float upper = this.upperRef;

                byte[] period;
                byte[] signal;

                period = sig.GenerateSignal(samples);
                signal = new byte[number];

                // cnt wraps at samples to tile the period: with 100 samples per period and 1000
                // samples, the period repeats 10 times. samples must be positive when number is,
                // or period[cnt] is out of range.
                for (int i = 0, cnt = 0; i < number; i++, cnt++)
                {
                    if (cnt > (samples - 1))
                    {
                        cnt = 0;
                    }
                    signal[i] = period[cnt];

                }
                // The second argument is periodLength*number/samples, e.g. 10*1000/100 = 100 for
                // the defaults; casting to float first keeps fractions such as 10*1005/100 =
                // 100.5.
                this.outputSignal = new AnalogDataSet(signal, (float)periodLength*number/samples, 1, upper, lower);
                // Yields the rest of the time slice before waiting again.
                Thread.Sleep(0);
            }

        }

        public virtual void TimerCallBack(Object state)
        {
            // Assigning the property its own value runs the setter, which re-advertises the latest
            // data set each tick; nothing is sent while stopped or before the first data set
            // exists.
            if (this.State == States.STOPPED)
			{
				return;
			}
            if (this.outputSignal != null)
            {
                this.OutputSignal = this.outputSignal;
            }
        }
    }
}
