using Elements;

namespace Driver {
	/// <summary>
	/// New drivers report STOPPED until Start runs.
	/// </summary>
	public enum States { STARTED = 1, STOPPED = 2 };

	/// <summary>
	/// abstract driver. Base for all drivers.
	/// </summary>
	public abstract class AbstractDriver : Element {
        protected uint interfaceNumber;
        protected object propertiesLock = new object();
        protected object objectLock = new object();
		#region ressource handler
		private RessourceHandler stateResH;
		private RessourceHandler startResH;
		private RessourceHandler stopResH;
		#endregion

		#region contructors
		protected States state = States.STOPPED;

		/// <summary>
		/// default constructor
		/// </summary>
		protected internal AbstractDriver(string name) : base(name) { } 

		/// <summary>
		/// ressource handler instanciation
		/// </summary>
		protected override void InitElement() {
			base.InitElement();
			// Runs after base.InitElement so the handlers are built on the controlPort it has
			// prepared.
			stateResH = new AttributeRessourceHandler("State", controlPort);
			startResH = new OperationRessourceHandler("Start", controlPort);
			stopResH = new OperationRessourceHandler("Stop", controlPort);
		}
		#endregion

		#region public state management
		/// <summary>
		/// public state management. State can either be set to
		///  "Stopped"  -> stop driver and free hardware resources
		///  "Started"  -> start driver and take hardware resources
		/// </summary>
		/// <remarks>
		/// After disconnecting a driver from all modules it is a good idea
		/// to stop it so it will free its hardware resources.
		/// </remarks>
		public virtual States State {
			get { return state; }
			set { 
				// Any value other than STARTED, including an undefined enum value such as 0, stops
				// the driver.
				if(value == States.STARTED) Start();
				else Stop();
			}
		}

		/// <summary>
		/// Set state to "Started".
		/// Enable hardware access.
		/// </summary>
		public virtual void Start() {
            // State returns this field, so an override must call base.Start or set state itself.
            state = States.STARTED;
		}

		/// <summary>
		/// Set state to "Stopped".
		/// Stop hardware access.
		/// </summary>
		public virtual void Stop() {
            state = States.STOPPED;
		}

		#endregion
	}
}
