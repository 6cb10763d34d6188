using System;
using Elements;
using DataSetTypes;

namespace SignalProcessing
{
    /// <summary>
    /// The interface for every signal processor within the CNCoscope application.
    /// </summary>
    public abstract class SignalProcessor : Element
    {
        protected IPort inputSignalPort;
        protected IPort outputSignalPort;
        private RessourceHandler outputSignalResH;
        private RessourceHandler inputSignalResH;

        protected DataSet inputSignal;
        protected DataSet outputSignal;
        protected bool invalid;

        /// <summary>
        /// Processes the specified signal according to the used signal processor-algorithm.
        /// </summary>
        /// <param name="signal">The signal supposed to be processed</param>
        /// <returns>The resulting signal after the processing procedure is finished.</returns>
        public abstract DataSet ProcessSignal(DataSet signal);

        internal Object objectLock = new Object();

        #region ISignalProcessor Members


        /// <summary>
        /// Initializes a new instance of the <see cref="SignalProcessor"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public SignalProcessor(string name)
            : base(name)
        { 
        }

        /// <summary>
        /// Initializes the element.
        /// </summary>
        protected override void InitElement()
        {
            base.InitElement();
            this.inputSignalPort = new Port(this, "DataInput");
            this.ports.Add(inputSignalPort);
            this.outputSignalPort = new Port(this, "DataOutput");
            this.ports.Add(outputSignalPort);

            // Each handler is named after its property, InputSignal or OutputSignal, and takes the
            // port created above, so the ports must exist first.
            this.inputSignalResH = new AttributeRessourceHandler("InputSignal", inputSignalPort);
            this.inputSignalResH.Enqueue = true;
            this.inputSignalResH.BlockOnInvoke = true;
            this.outputSignalResH = new AttributeRessourceHandler("OutputSignal", outputSignalPort);
        }

        #region EventDeclarations
        #endregion

        /// <summary>
        /// Gets the port on which the input signal is expected.
        /// </summary>
        public virtual IPort SignalInputPort
        {
            get { return inputSignalPort; }
        }
        /// <summary>
        /// Gets the port which will contain the resulting signal.
        /// </summary>
        public virtual IPort SignalOutputPort
        {
            get { return outputSignalPort; }
        }

        /// <summary>
        /// Gets or sets the input signal.
        /// </summary>
        public virtual DataSet InputSignal
        {
            get
            {
                return inputSignal;
            }
            set
            {
                inputSignal = value;
                invalid = true;
                // ProcessSignal runs synchronously inside this setter, so the caller waits for the
                // whole processing step, and invalid is already true while it runs.
                outputSignal = ProcessSignal(inputSignal);
                // A null result leaves outputSignal null and advertises nothing, so connected
                // elements receive no update for this input.
                if (outputSignal == null)
                    return;
                // This ressource name must stay in step with the name given to outputSignalResH in
                // InitElement.
                outputSignalPort.AdvertiseRessource("OutputSignal", outputSignal);
            }
        }

        /// <summary>
        /// Gets or sets the resulting signal after the processing procedure.
        /// </summary>
        public virtual DataSet OutputSignal
        {
            get
            {
                return outputSignal;
            }
            set
            {
                // Assigning here neither calls ProcessSignal nor advertises the value on the
                // output port.
                outputSignal = value;
            }
        }

        #endregion
    }
}
