using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;

namespace Elements
{
    public class ElementControl : UserControl, IControlElement
    {
        protected bool disposed;       // Has Dispose already been called?
        protected bool diagnosticMode; // When true, all information form the ports is sent to the DiagnosticPort
        /// <summary>
        /// Port's constructor reads this for the URL module name, so it must hold its final value
        /// before InitElement runs.
        /// </summary>
        protected string moduleName = "Anonymous_Module";// Name of this module. Also addresses messages sent to it.

        // This collection holds all ports of this module. That way the object can be disposed, and it is possible
        // to list all connections to one specific module.
        protected List<IPort> ports = new List<IPort>();

        // Threadhandling
        private Thread ressourceHandlingThread; //Main thread that handles receiving data and invoking code
        protected object ressourceHandlingLock = new object();   // Mutex
        protected Queue<RessourceHandler> ressourceHandlingQueue = new Queue<RessourceHandler>();  // Deferred RessourceHandler Execution

        //Event handling that is used to wait for new Ressources to handle
        AutoResetEvent newRessourceHandlerEvent = new AutoResetEvent(false);

        protected List<IPort> registeredSettingsPort = new List<IPort>();

        /// <summary>
        /// InitElement runs from here, before a derived control's constructor body and its
        /// InitializeComponent. Overrides must not touch designer controls.
        /// </summary>
        protected ElementControl()
        {
            InitElement();
        }

        protected ElementControl(string name)
        {
            // Assigned first because the ports built in InitElement take their URL from
            // ModuleName.
            moduleName = name;
            InitElement();
        }

        protected virtual void InitElement()
        {
            // This port is used to control the behavior of the objekt. E.g. switching diagnostic mode on/off.
            controlPort = new Port(this, "ControlPort");
            ports.Add(controlPort);
            // Looked up by name through reflection, so this handler calls the public Dispose()
            // inherited from Component.
            controlPort.AddRessourceHandler(new OperationRessourceHandler("Dispose", this));

            // The diagnostic port is used to broadcast diagnostic information. 
            diagnosticPort = new Port(this, "DiagnosticPort");
            ports.Add(diagnosticPort);

            // The interface port is used to broadcast user interaction information. 
            interfacePort = new Port(this, "InterfacePort");
            // Unlike Element, a control also has an InterfacePort. Its connections are managed
            // through RegisterWithSettingsPort.
            ports.Add(interfacePort);

            // These are messages that are received by this module.
            ressourceHandlingThread = new Thread(new ThreadStart(RessourceHandlingMethod));
            // A background thread, so a control that is never disposed does not keep the process
            // running.
            ressourceHandlingThread.IsBackground = true;
            ressourceHandlingThread.Start(); // Starting the thread
        }


        protected Port controlPort;   // Control port, used for syncronising operations and diagnostic mode
        protected Port diagnosticPort; // Port.
        protected Port interfacePort; // Port used for interfacing with the user 

        protected override void Dispose(bool dispose)
        {
            if (!disposed) // Check whether the object has already been disposed.
            {
                // Marked first so that a repeated Dispose does nothing.
                disposed = true;
                if (dispose)
                {

                    // Dispose all open ports
                    foreach (IPort p in ports)
                        p.Dispose();

                    // Ports are disposed before the handling thread stops. Unlike in Element, no
                    // DisposeElement hook is called here.
                    lock (ressourceHandlingThread)
                    {
                        ressourceHandlingThread.Abort();
                    }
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

        public virtual IPort InterfacePort
        {
            get { return interfacePort; }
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

        // This function is only called internally by the ports that are owned by this
        // object.
        //
        // And from the HandlingThread!
        public virtual void HandleRessource(RessourceHandler resh, IMessage message)
        {
            // Redirect all messages for Diagnostic Purposes
            if (diagnosticMode)
                diagnosticPort.AdvertiseRessource("DiagnosticData", new object[] { message });

            // Why that locking? Maybe two Requests arrive at the same time. They should not be 
            // handled at they same time. This is because they may alter the same attributes.
            lock (ressourceHandlingLock)
            {
                // A blocked handler's message is dropped.
                if (!resh.Blocked)
                {
                    if (resh.Enqueue)
                    {
                        Enqueue(resh, message);
                    }
                    else
                    {
                        // Runs synchronously on the calling port's thread under
                        // ressourceHandlingLock. A handler that touches controls has to move to
                        // the UI thread itself.
                        resh.Invoke(message);
                    }
                }
            }
        }

        protected virtual void Enqueue(RessourceHandler r, IMessage m)
        {
            // DeferInvoke happens before the handler is queued, so the handling thread never
            // dequeues a handler before DeferInvoke has returned.
            r.DeferInvoke(m);
            lock (ressourceHandlingQueue)
            {
                ressourceHandlingQueue.Enqueue(r);
            }
            // Several Sets before the thread wakes count as one, hence the inner loop that empties
            // the queue.
            newRessourceHandlerEvent.Set(); //Signals the ressourcehandling thread
        }

        private void RessourceHandlingMethod()
        {
            while (true)
            {
                newRessourceHandlerEvent.WaitOne(); // Wait for an event
                while (ressourceHandlingQueue.Count > 0) // Empty the ressourcequeue and set the return values for async calls
                {
                    RessourceHandler handler = null;

                    lock (ressourceHandlingQueue)
                    {
                        // Locked because Enqueue adds from other threads. AsyncInvoke then runs
                        // without ressourceHandlingLock held.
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

        public virtual void RegisterWithSettingsPort(IPort settingsPort)
        {
            // Adds settingsPort to the InterfacePort's connections so that SendRequestToAll
            // reaches it. Registering twice sends every request twice, and each unregister removes
            // only one entry.
            interfacePort.Connect(settingsPort);
        }

        public virtual void UnRegisterWithSettingsPort(IPort settingsPort)
        {
            interfacePort.Disconnect(settingsPort);
        }
    }
}
