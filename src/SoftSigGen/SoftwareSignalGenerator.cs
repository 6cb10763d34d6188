using System;
using System.Linq;



using Elements;
using Driver;
using System.Threading;
using DataSetTypes;


namespace SoftSigGen
{
    public enum SignalType { NONE, SINE, SQUARE, TRIANGLE, SAWTOOTH, DC, RAMP, FILE, MATH, ARRAY}
    internal interface ISignalGenerator
    {
        Byte[] GenerateSignal(int samples);
    }
        
	/**
	 * @brief Software signal generator
	 */
    public class SoftwareSignalGenerator : AbstractDriver
    {

        #region private members

        //Ports
        private IPort outputPort;

        //Res
        private RessourceHandler outputSignalResH;

        private volatile AnalogDataSet outputSignal;

        private ISignalGenerator signal = new Sine();
        protected System.Type sampleType = typeof(Byte);
        protected Timer timer;
        /// <summary>
        /// Created signaled, so the worker builds the first signal as soon as it starts.
        /// </summary>
        AutoResetEvent generateEvent = new AutoResetEvent(true);

        private SignalType signalType = SignalType.NONE;

        private int intervalMs = 100;
        private int samplesPerPeriod = 100;
        private int periodLengthMs = 10;
        //huuuuuge amount of samples
        private int numberOfSamples = 1000;

        // reference on the lower end of the quantization 
        private float lowerRef = -1f;
        // reference on the upper end of the quantization
        private float upperRef = 1f;
        //DC offset will be added to reference*
        private float dcOffset = 0;

        private volatile bool invalid = true;

        #endregion

        #region Constructor

        public SoftwareSignalGenerator()
            : base("SoftwareSignalGenerator")
        {
            // The timer runs from construction on. Early ticks do nothing while outputSignal is
            // still null.
            timer = new Timer(new TimerCallback(TimerCallBack));
            //start the timer immediately with the configured interval
            timer.Change(0, intervalMs);
            // Background thread, so its endless loop never keeps the process alive.
            new Thread(GenerateSignal) { IsBackground = true }.Start();
        }

        protected override void InitElement()
        {

            base.InitElement();

            this.outputPort = new Port(this, "OutputPort");
            this.outputSignalResH = new AttributeRessourceHandler("OutputSignal", outputPort);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// when set advertise the output signal
        /// </summary>
        public AnalogDataSet OutputSignal
        {
            get { return outputSignal; }
            set
            {
                outputSignal = value;
                outputSignalResH.Advertise(value);
            }
        }

        /// <summary>
        /// Type of signal
        /// </summary>
        public SignalType SignalType {
            get { return signalType; } 
            set
            {
                signalType = value;
                // Only SINE swaps the generator. Any other type keeps the current generator but
                // still triggers a rebuild.
                switch (signalType)
                {
                    case SignalType.SINE:
                        signal = new Sine();
                        break;
                    default:
                        break;
                }
                generateEvent.Set();
            }
        }

        /// <summary>
        /// interval of the timer in ms after which the signal should be advertised in the rt
        /// </summary>
        public int IntervalMs
        {
            get { return intervalMs; }
            set { intervalMs = value; 
                // The timer restarts at once with the new period.
                timer.Change(0,value);
            }
        }



        /// <summary>
        /// samples per period
        /// </summary>
        public int SamplesPerPeriod
        {
            get { return samplesPerPeriod; }
            // The event auto-resets, so several changes made before the worker wakes lead to a
            // single rebuild.
            set { samplesPerPeriod = value; generateEvent.Set(); }
        }

        /// <summary>
        /// length of a single period in ms
        /// </summary>
        public int PeriodLengthMs
        {
            get { return periodLengthMs; }
            set { periodLengthMs = value; generateEvent.Set(); }
        }

        /// <summary>
        /// total number of samples in the output signal
        /// </summary>
        public int NumberOfSamples
        {
            get { return numberOfSamples; }
            set { numberOfSamples = value; generateEvent.Set(); }
        }

        /// <summary>
        /// Lower reference of the (fixed point) signal set
        /// </summary>
        public float LowerRef
        {
            get
            {
                return lowerRef;
            }
            set
            {
                lowerRef = value;
                // Only the current set is adjusted here. Sets built later apply lowerRef +
                // dcOffset themselves.
                if (outputSignal != null)
                {
                    outputSignal.LowerReference = lowerRef + dcOffset;
                }
            }
        }

        /// <summary>
        /// Upper reference of the (fixed point) signal set
        /// </summary>
        public float UpperRef
        {
            get
            {
                return upperRef;
            }
            set
            {
                upperRef = value;
                if (outputSignal != null)
                {
                    outputSignal.UpperReference = upperRef + dcOffset;
                }
            }
        }

        /// <summary>
        /// DC offset of the shell signal, output signal will be shifted around this amount
        /// </summary>
        public float DCOffset
        {
            get
            {
                return dcOffset;
            }
            set
            {
                dcOffset = value;
                if (outputSignal != null)
                {
                    outputSignal.LowerReference = lowerRef + dcOffset;
                    outputSignal.UpperReference = upperRef + dcOffset;
                } 
            }
        }

        public override void Start()
        {
            // Only the state changes. The timer and the worker thread keep running either way.
            state = States.STARTED;
        }

        public override void Stop()
        {
            state = States.STOPPED;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Waits for a parameter change and regenerates the output signal from the current generator
        /// </summary>
        private void GenerateSignal()
        {
            while (true)
            {
                generateEvent.WaitOne();
                byte[] sampleRow;
                // Settings are read without a lock. A change made during a build sets the event
                // again, so another rebuild follows.
                byte[] samples = signal.GenerateSignal(this.samplesPerPeriod);
                sampleRow = new byte[this.numberOfSamples];

                int k = 0;
                // Tiles one period until numberOfSamples is filled. Example: 100 per period and
                // 1000 total gives 10 periods.
                for (int i = 0; k < sampleRow.Length;)
                {
                    if (i > samples.Length - 1)
                        i = 0;
                    sampleRow[k] = samples[i];
                    k++;
                    i++;
                }

                // Span = periodLengthMs * total / per period, so 10 ms * 1000 / 100 = 100 ms.
                // Writing the field skips advertising; the timer does that.
                outputSignal = new AnalogDataSet(sampleRow, (float)this.periodLengthMs*sampleRow.Length/samples.Length, 1, this.upperRef + dcOffset, this.lowerRef + dcOffset);

                // Yields the rest of the time slice before waiting again.
                Thread.Sleep(0);
            }
        }
        /// <summary>
        /// This fuction will be periodically called to advertise the outputSignal with its new parameters
        /// </summary>
        /// <param name="state"></param>
        public virtual void TimerCallBack(object state)
        {

            // While stopped nothing is advertised. Otherwise the latest set is re-advertised on
            // every tick, changed or not.
            if (State == States.STOPPED)
            {
                return;//do nothing
            }
            if (outputSignal != null)
                OutputSignal = outputSignal;
        }
        #endregion
    }
}
