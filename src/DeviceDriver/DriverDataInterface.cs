using System;
using Elements;

namespace DeviceDriver
{
    /// <summary>
    /// Running and Start are aliases of STARTED, and Stopped and Pause are aliases of STOPPED. An
    /// alias compares equal to its base value, so a test can use either name.
    /// </summary>
    public enum States { STARTED = 1, STOPPED = 2, Running = STARTED, Start = STARTED, Stopped = STOPPED, Pause = STOPPED }
    /// <summary>
    /// Provides basic template and interface for data interface driver classes
    /// </summary>
    public abstract class DriverDataInterface : ControllableElement
    {
        #region C'tor / D'tor

        protected internal DriverDataInterface(string name):
            base(name)
        {

        }

        #endregion

        #region Common functions & Variables

            public virtual States State
            {
                get
                {
                    return state;
                }
                set
                {
                    // Any value other than STARTED leads to Stop(), including an undefined number.
                    // The setter never writes state, so Start() and Stop() have to update it
                    // before the getter reports a change.
                    if (value == States.STARTED)
                    {
                        Start();
                    }
                    else
                    {
                        Stop();
                    }
                }
            }

        /// <summary>
        /// Contains the number of the interface that was created.
        /// For example: if interfaceNumber is 5, then the instance
        /// of this class is the 6th interface that was created.
        /// </summary>
            protected uint interfaceNumber;
        /// <summary>
        /// Lock of the properties.
        /// </summary>
            protected object propertiesLock = new object(); // Properties-Lock
        /// <summary>
        /// Lock of the object.
        /// </summary>
            protected object objectLock = new object(); // Object-Lock
        /// <summary>
        /// Holds device state.
        /// </summary>
            protected States state = States.STOPPED;

            protected override void InitElement()
            {
 	             base.InitElement();
                 // These names are resolved by reflection against the State property and the
                 // public Start and Stop methods. Renaming any of them makes the handler
                 // constructor throw.
                 settingsPort.AddRessourceHandler(new AttributeRessourceHandler("State", this));
                 settingsPort.AddRessourceHandler(new OperationRessourceHandler("Start", this));
                 settingsPort.AddRessourceHandler(new OperationRessourceHandler("Stop", this));
            }

        #endregion

        #region Interface implementation
            /// <summary>
            /// Start the driver.
            /// </summary>
            public abstract void Start();

            /// <summary>
            /// Stop the driver.
            /// </summary>
            public abstract void Stop();


        #endregion
    }
}
