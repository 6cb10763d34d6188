using System;
using System.Collections.Generic;
using Elements;
using System.ComponentModel;

namespace DeviceDriver
{
    /// <summary>
    /// Kindof a proxy that holds and manages DriverDataInterfaces.
    /// </summary>
    public abstract class InterfaceEnumerator: Component
    {
        #region C'tors / D'tors
        
            public InterfaceEnumerator() : 
                base() 
            {
                // Runs from the base constructor, before any derived constructor body, so
                // overrides must not rely on fields that body sets.
                FindDevices();
            }
                

            public InterfaceEnumerator(IContainer container):
                base()
            {
                // Sites this component under the name from ToString before devices are found.
                container.Add(this, this.ToString());
                FindDevices();
                AddServiceToSite();
            }

            ~InterfaceEnumerator()
            {
                Dispose(false);
            }

        #endregion

        #region Properties & Abstract functions


            /// <summary>
            /// The drivers
            /// </summary>
            public virtual List<DriverDataInterface> Drivers
            {
                // Returns the live list, so changes made through it affect GetDriver and Dispose.
                get { return dataInterfaces; }
            }

        /// <summary>
        /// Add this dataInterface to the future site.
        /// This will be called before this.site is initialized,
        /// so don't use this.Site in it!
        /// </summary>
        public abstract void AddServiceToSite();

            #endregion

        #region Fields
        /// <summary>
        /// Contains references to all usable DeviceInterfaces
        /// </summary>
        protected List<DriverDataInterface> dataInterfaces = new List<DriverDataInterface>();
        /// <summary>
        /// Stores if the Component is disposed
        /// </summary>
        protected bool disposed = false;
        #endregion

        #region Abstract functions   
        /// <summary>
        /// Find all devices
        /// </summary>
        protected abstract void FindDevices();

        #endregion

        #region Common functions

            /// <summary>
            /// returns the "Data Interface Server"
            /// </summary>
            public override string ToString()
            {
                return "Data Interface Server";
            }

            /// <summary>
            /// Closes all devices
            /// </summary>
            protected override void 
                    Dispose(bool disposing)
            {
                if (!disposed)
                {
                    base.Dispose(disposing);
                    // Only the disposing path marks this disposed and closes the drivers; the
                    // finalizer path leaves managed objects alone.
                    if (disposing)
                    {
                        disposed = true;
                        foreach (DriverDataInterface dataInterface in dataInterfaces)
                        {
                            dataInterface.Dispose();
                        }
                    }
                }
            }

        /// <summary>
        /// Returns the driver with given Id
        /// </summary>
        public virtual DriverDataInterface GetDriver(uint id)
        {
            // Count-1 is int, so the comparison widens both sides to long; with no drivers it is
            // -1 and every id throws. With 3 drivers, ids 0 to 2 pass and 3 throws.
            if (id > dataInterfaces.Count-1)
            {
                throw new ArgumentOutOfRangeException();
            }
            return dataInterfaces[(int)id];
        }

        #endregion

    }
}
