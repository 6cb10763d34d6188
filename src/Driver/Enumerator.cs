using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Driver {
    /// <summary>
    /// Abstract driver enumerator
    /// 
    /// Database for computer interfaces and has the ability to enumerate the available
    /// interface hardware. 
    /// 
    /// There is only one instance of a class derived from Enumerator. This instance acts like 
    /// a database for the available interface drivers. Just like a singleton class. 
    /// </summary>
    public abstract class Enumerator : Component {
        protected abstract void FindDevices();
        protected List<AbstractDriver> dataInterfaces = new List<AbstractDriver>();
		protected bool disposed = false;

		/// <summary>
		/// public constructor, automatically called when the object gets created
		/// </summary>
		public Enumerator() : base() {
            // FindDevices runs before the derived constructor body, so it can rely only on field
            // initializers such as dataInterfaces, not on state set there.
            FindDevices();
        }

        /// <summary>
        /// used by the controller to find all child components.
        /// </summary>
        /// <param name="container"></param>
        public Enumerator(IContainer container)  : base() {
            container.Add(this, ToString());
            FindDevices();
        }

        /// <summary>
        /// Destructor. Calls dispose.
        /// </summary>
		~Enumerator()
		{
			Dispose(false);
		}

        public virtual List<AbstractDriver> Drivers { get { return dataInterfaces; } }
        public override string ToString() { return "Data Interface Server"; }

		protected override void Dispose(bool disposing)
		{
			if (!disposed)
			{
				base.Dispose(disposing);
				if (disposing)
				{
					// Set only on the disposing path; a finalizer call leaves the drivers alone.
					disposed = true;
					foreach(AbstractDriver di in dataInterfaces)
					{
						di.Dispose();
					}
				}
			}
		}

        public virtual AbstractDriver GetDriver(uint id) {
            // For an empty list Count - 1 is -1 and the comparison is done as long, so every id
            // throws.
            if(id > dataInterfaces.Count - 1) throw new ArgumentOutOfRangeException();
            return dataInterfaces[ (int) id ];
        }
	}
}
