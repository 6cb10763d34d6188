using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;

namespace Elements
{
    // This object is an abstraction of an application or module that needs its own thread, and 
    // exchanges messages through ports, on ressources. Ports are independend from applications.
    // Ressources are defined through the RessourceHandler Class.
    // Each application has to have a controlPort to enable the use of ControlApps or Launchers.
    public abstract class Element : Component, IElement
    {

        protected bool disposed; // Has Dispose already been called?

        // This variable is only used by the DiagnosticModule
        protected bool diagnosticMode; // when true, all information form the ports is sent to the DiagnosticPort
        /// <summary>
        /// Used by the parameterless constructor. The ports built in InitElement take their URL
        /// module name from it.
        /// </summary>
        protected string moduleName = "Anonymous_Module";// Name of this module. Also addresses messages sent to it.

        // This collection holds all ports of this module. That way the object can be disposed, and it is possible
        // to list all connections to one specific module.
        protected List<IPort> ports = new List<IPort>();

        // All RessourceHandlers made on the ports of this element
        protected List<RessourceHandler> ressourceHandlers = new List<RessourceHandler>();

        // Raised when a ressource of this element is advertised
        public event RessourceChangedHandler RessourceChanged;

        // Threadhandling
        private Thread ressourceHandlingThread;
        protected object ressourceHandlingLock = new object();
        protected Queue<RessourceHandler> ressourceHandlingQueue = new Queue<RessourceHandler>();

        //Event handling that is used to wait for new Ressources to handle
        AutoResetEvent newRessourceHandlerEvent = new AutoResetEvent(false);

        /// <summary>
        /// InitElement is virtual and is called from the constructor, so overrides run before the
        /// derived constructor body. At that point only the field initializers of derived classes
        /// have run.
        /// </summary>
        protected Element()
        {
            InitElement();
        }

        protected Element(string name)
        {
            // Set before InitElement because each Port builds its URL from ModuleName when it is
            // constructed.
            moduleName = name;
            InitElement();
        }

        // Initialize ports
        protected virtual void InitElement()
        {
            controlPort = new Port(this, "ControlPort");
            ports.Add(controlPort);
            // These handlers find their methods by name through reflection. Renaming Dispose,
            // NewRessources or RessourcesLost breaks construction.
            controlPort.AddRessourceHandler(new OperationRessourceHandler("Dispose", this));
            controlPort.AddRessourceHandler(new OperationRessourceHandler("NewRessources", this));
            controlPort.AddRessourceHandler(new OperationRessourceHandler("RessourcesLost", this));


            diagnosticPort = new Port(this, "DiagnosticPort");
            ports.Add(diagnosticPort);


            ressourceHandlingThread = new Thread(new ThreadStart(RessourceHandlingMethod));
            // A background thread, so it does not keep the process alive after the last foreground
            // thread ends.
            ressourceHandlingThread.IsBackground = true;
            ressourceHandlingThread.Start(); // Starting the thread
        }

        protected Port controlPort;   // Control port, used for syncronising operations and diagnostic mode
        protected Port diagnosticPort; // Port.

        protected override void Dispose(bool dispose)
        {
            if (!disposed) // Check whether the object has already been disposed.
            {
                // Set first so that a repeated Dispose call does nothing.
                disposed = true;
                if (dispose)
                {
                    // Runs before the ports are disposed, so a derived element can still use its
                    // ports while releasing its resources.
                    DisposeElement();

                    // Dispose all open ports
                    foreach (IPort p in ports)
                        p.Dispose();

                    ressourceHandlingThread.Abort();

                    base.Dispose(true); // Because this object contains subobjects, the finalizer of them is supressed.
                }
                else
                {
                    base.Dispose(false);
                }
            }
        }

        // Name of the Module needed for the underlying URL
        public virtual string ModuleName
        {
            get { return moduleName; }
        }

        // Can be used to acces a specific Port
        public virtual List<IPort> Ports
        {
            get { return ports; }
        }

        public virtual IPort ControlPort
        {
            get { return controlPort; }
        }

        // Can be set to true for diagnosting. Enables the DiagnosticPort
        public virtual bool DiagnosticMode
        {
            get { return diagnosticMode; }
            set { diagnosticMode = value; }
        }

        public virtual IPort DiagnosticPort
        {
            get { return diagnosticPort; }
        }

        public virtual List<RessourceHandler> RessourceHandlers
        {
            get { return ressourceHandlers; }
        }

        // Called with the URLs a locator has added, when the ControlPort listens to its LastAddedURLs
        public virtual void NewRessources(URL[] newRessources)
        {
        }

        // Called with the URLs a locator has removed, when the ControlPort listens to its LastRemovedURLs
        public virtual void RessourcesLost(URL[] lostRessources)
        {
        }

        // Releases what a derived element holds, called when the element is disposed
        protected virtual void DisposeElement()
        {
        }

        // Called by the RessourceHandlers of this element when they advertise
        internal void OnRessourceChanged(string ressource)
        {
            if (RessourceChanged != null)
                RessourceChanged(this, ressource);
        }

        // This function is only called internally by the ports that are owned by this
        // object.
        public virtual void HandleRessource(RessourceHandler resh, IMessage message)
        {
            // Redirect all messages for Diagnostic Purposes
            if (diagnosticMode)
                diagnosticPort.AdvertiseRessource("DiagnosticData", new object[] { message });

            // Why that locking? Maybe two Requests arrive at the same time. They should not be 
            // handled at they same time. This is because they may alter the same attributes.
            lock (ressourceHandlingLock)
            {
                // Messages for a blocked handler are dropped without notice.
                if (!resh.Blocked)
                {
                    if (resh.Enqueue)
                    {
                        Enqueue(resh, message);
                    }
                    else
                    {
                        // Runs on the caller's thread while ressourceHandlingLock is held, so
                        // direct invocations on this element never overlap.
                        resh.Invoke(message);
                    }
                }
            }
        }

        protected virtual void Enqueue(RessourceHandler r, IMessage m)
        {
            // DeferInvoke is called before queueing, so it has returned by the time the handling
            // thread dequeues this handler.
            r.DeferInvoke(m);
            lock (ressourceHandlingQueue)
            {
                ressourceHandlingQueue.Enqueue(r);
            }
            // An AutoResetEvent collapses several Sets into one wake-up, which is why the handling
            // thread drains the whole queue each time.
            newRessourceHandlerEvent.Set(); //Signals the ressourcehandling thread
        }

        private void RessourceHandlingMethod()
        {
            while (true)
            {
                newRessourceHandlerEvent.WaitOne(); // Wait for an event
                while (ressourceHandlingQueue.Count > 0) // sent Answers to distant ressources when requested
                {
                    RessourceHandler handler = null;

                    lock (ressourceHandlingQueue)
                    {
                        // Dequeued under the same lock Enqueue uses, because Enqueue runs on
                        // sender threads. The handler then runs without ressourceHandlingLock, so
                        // it can overlap a direct Invoke from HandleRessource.
                        handler = ressourceHandlingQueue.Dequeue();
                    }

                    // Invokes the async handling
                    handler.AsyncInvoke();

                    Thread.Sleep(0); // Give up the remaining time for this thread. This will not make
                    // that call any way faster, since the soon to be runned method will
                    // block the whole processor for a moment.
                    // But possible in a GUI application the whole application will lack
                    // feedback when the runned method is blocked and this thread does
                    // invoke no methods on that gui.
                }
            }
        }

        public override string ToString()
        {
            return moduleName;
        }
    }
}
