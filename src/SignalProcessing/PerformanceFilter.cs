using System;
using Elements;
using DataSetTypes;

namespace SignalProcessing
{
    /// <summary>
    /// Lowers load by dropping whole signals (Skip) and keeping one block out of every Decimate
    /// blocks.
    /// </summary>
    public class PerformanceFilter : SignalProcessor
    {
        #region Public Members

        /// <summary>
        /// The default value for <see cref="Decimate"/>.
        /// </summary>
        public const uint DEFAULT_DECIMATE = 1;

        /// <summary>
        /// The default value for <see cref="Skip"/>
        /// </summary>
        public const uint DEFAULT_SKIP = 0;

        #endregion

        #region Protected Members

        /// <summary>
        /// The field that holds the value of <see cref="Skip"/>
        /// </summary>
        protected volatile uint skip;

        /// <summary>
        /// How many input signals have been skipped in <see cref="ProcessSignal" /> so far.
        /// </summary>
        protected volatile uint skipped;

        /// <summary>
        /// The field that holds the value of <see cref="Decimate"/>.
        /// </summary>
        protected volatile uint decimate = DEFAULT_DECIMATE;

        /// <summary>
        /// A handler to ressources of <see cref="Decimate"/>.
        /// </summary>
        private RessourceHandler decimateResH;
        /// <summary>
        /// A handler to ressources of <see cref="Skip"/>.
        /// </summary>
        private RessourceHandler skipResH;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PerformanceFilter"/> class.
        /// </summary>
        /// <param name="name">The name of the filter.</param>
        public PerformanceFilter(string name)
            : base(name)
        { 
        }

        #endregion

        /// <summary>
        /// The Decimate and Skip setters advertise through these handlers, so those properties must
        /// not be set before this has run.
        /// </summary>
        protected override void InitElement()
        {
            base.InitElement();
            this.decimateResH = new AttributeRessourceHandler("Decimate", this.controlPort);
            this.skipResH = new AttributeRessourceHandler("Skip", this.controlPort);
        }
        
        #region Public Members

        /// <summary>
        /// Gets or sets the amount of data that is skipped before continuing processing. Change to meet performance requirements.
        /// <para>
        /// A signal processor can not handle the broad amount of data it receives. So in order to avoid problems, e.g. 
        /// the programs gets stuck and cannot process further signals, signals are skipped dependent on how fast
        /// a processor works on it own. The higher the value the faster but less precise the processing will be.
        /// </para>
        /// </summary>
        /// <remarks>
        /// In order to have any effect you might want to use <see cref="Skip"/> as well.
        /// </remarks>
        public virtual uint Decimate
        {
            get { return this.decimate; }
            set
            {
                // ProcessSignal divides by this value, so it must be at least 1.
                this.decimate = value;
                decimateResH.Advertise(value);
            }
        }
        /// <summary>
        /// Gets or sets the amounnt of data that is skipped between two sampled data sets.
        /// <para>The higher this value, the less precise the output will be.</para>
        /// </summary>
        public virtual uint Skip
        {
            get { return this.skip; }
            set
            {
                this.skip = value;
                skipResH.Advertise(value);
            }
        }

        #endregion

        #region ISignalProcessor Members

        /// <summary>
        /// Processes the signal.
        /// </summary>
        /// <param name="signal">The signal.</param>
        public override DataSet ProcessSignal(DataSet signal)
        {
            // Read the volatile field once, so the output size and the read stride in one call use
            // the same value.
            uint _decimate = this.decimate;
            // With Skip = 2, two calls return null and the third is processed, so one in Skip + 1
            // signals passes. Skip = 0 processes every signal.
            if(this.skipped < this.skip)
            {
                this.skipped++;
                return null;
            }
            this.skipped = 0;
            // In order to skip data get the buffer...
            byte[] buffer = signal.Buffer;
            // ...and the block size,...
            UInt16 blockSize = signal.BlockSize;
            // ...how many blocks there are...
            UInt32 blockCount = (uint)buffer.Length / blockSize;
            // ...and initial the output buffer in the right size.
            byte[] result = new byte[blockCount / _decimate * blockSize];

            // Pick one block out of every _decimate blocks.
            for( uint j = 0; j < result.Length; j += blockSize )
            {
                // Example: a 1000-byte buffer with a block size of 4 holds 250 blocks. With
                // Decimate 3, 250 / 3 = 83 blocks (332 bytes) are kept, and trailing blocks that
                // do not complete a group are dropped. A block size of 0 divides by zero.
                for( uint i = 0; i < blockSize; i++ )
                {
                    // j is the start of an output block. Reading at j * _decimate takes input
                    // block k * _decimate; with block size 4 and Decimate 3, output bytes 4 to 7
                    // come from input bytes 12 to 15.
                    result[j + i] = buffer[j * _decimate + i];
                }
            }
            // The output keeps the input's parameters and block size, and only the block count
            // shrinks.
            return new DataSet(result, signal.MasterParameter, signal.SlaveParameter, blockSize);
        }

        #endregion
    }
}
