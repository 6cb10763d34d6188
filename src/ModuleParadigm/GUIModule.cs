/*
 * A Windows Forms base control for modules with a user interface, repeating Module's messaging on
 * top of UserControl. InitElement creates the ControlPort, DiagnosticPort and InterfacePort and
 * starts a background thread. Ports pass matching messages to HandleRessource, which either
 * invokes the handler at once under a lock or queues it for that thread. Enqueue and
 * RessourceHandlingMethod share the queue and an auto-reset event: each enqueue signals the event,
 * and the thread drains the queue. Dispose disposes the ports and stops the thread.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

namespace ModuleParadigm
{
    public class GUIModule : UserControl, IGUIModule
    {
        #region Protected members

        protected bool disposed = false;

        protected string moduleName = "Anonymous_Module";

        protected bool diagnosticMode = false;

        protected Port controlPort, diagnosticPort, interfacePort;

        protected List<IPort> ports = new List<IPort>();

        /// <summary>
        /// Serialises every HandleRessource call, so immediate handler invocations never overlap
        /// one another; queued ones run later on the handler thread outside this lock.
        /// </summary>
        protected object ressourceHandlingLock = new object();

        protected Queue<RessourceHandler> ressourceHandlingQueue = new Queue<RessourceHandler>();
        private Thread ressourceHandlingThread;
        private AutoResetEvent newRessourceHandlerEvent = new AutoResetEvent(false);

        protected List<IPort> registeredSettingsPort = new List<IPort>();

        #endregion

        #region Contructors

        protected GUIModule()
            : base()
        {
            // InitElement is virtual and runs from this constructor, so overrides execute before a
            // derived constructor body.
            InitElement();
        }

        protected GUIModule(string name)
            : base()
        {
            moduleName = name;
            InitElement();
        }

        #endregion

        protected virtual void InitElement()
        {
            controlPort = new Port(this, "ControlPort");
            ports.Add(controlPort);
            // A message whose target resource is "Dispose" reaches the public Dispose method
            // through the control port.
            controlPort.AddRessourceHandler(new OperationRessourceHandler("Dispose", this));

            diagnosticPort = new Port(this, "DiagnosticPort");
            ports.Add(diagnosticPort);

            interfacePort = new Port(this, "InterfacePort");
            ports.Add(interfacePort);

            ressourceHandlingThread = new Thread(RessourceHandlingMethod);
            // Background, so the endless handler loop does not keep the process alive.
            ressourceHandlingThread.IsBackground = true;
            ressourceHandlingThread.Start();
        }

        /// <summary>
        /// Disposes the module and all of its resources.
        /// </summary>
        /// <param name="dispose"> If true, managed resources are released too. </param>
        protected override void Dispose(bool dispose)
        {
            if (!disposed)
            {
                disposed = true;
                if (dispose)
                {
                    foreach (IPort ip in ports)
                    {
                        ip.Dispose();
                    }

                    lock (ressourceHandlingThread)
                    {
                        // Aborting ends the endless loop in RessourceHandlingMethod; handlers
                        // still queued are not run.
                        ressourceHandlingThread.Abort();
                    }

                    base.Dispose(true);
                }
                else 
                {
                    base.Dispose(false);
                }
            }
        }



        #region Properties

        public virtual string ModuleName
        {
            get { return moduleName; }
        }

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

        /// <summary>
        /// Gets or Sets the module diagnostic mode. If set to True, the diagnositc port will
        /// advertise all internal messages.
        /// </summary>
        public virtual bool DiagnosticMode
        {
            get { return diagnosticMode; }
            set { diagnosticMode = value; }
        }

        public virtual IPort DiagnosticPort
        {
            get { return diagnosticPort; }
        }

        #endregion



        #region Messaging

        public virtual void HandleRessource(RessourceHandler resh, IMessage message)
        {
            if (diagnosticMode)
            {
                // With diagnostic mode on, every handled message is advertised as resource
                // "DiagnosticData" before dispatch, including messages for blocked handlers.
                diagnosticPort.AdvertiseRessource("DiagnosticData", new object[] { message });
            }
            lock (ressourceHandlingLock)
            {
                // A handler marked Blocked drops the message entirely; it is not retried later.
                if (!resh.Blocked)
                {
                    if (resh.Enqueue)
                    {
                        Enqueue(resh, message);
                    }
                    else
                    {
                        resh.Invoke(message);
                    }
                }
            }
        }

        protected virtual void Enqueue(RessourceHandler r, IMessage m)
        {
            // The queue holds handlers, not messages: DeferInvoke stores the message on the
            // handler for AsyncInvoke to read.
            r.DeferInvoke(m);
            lock (ressourceHandlingQueue)
            {
                ressourceHandlingQueue.Enqueue(r);
            }
            // Signalled after the enqueue so the woken thread finds the item.
            newRessourceHandlerEvent.Set();
        }

        private void RessourceHandlingMethod()
        {
            while (true)
            {
                // An auto-reset event collapses several signals into one wake-up; the inner loop
                // drains everything queued, including items added while it runs.
                newRessourceHandlerEvent.WaitOne();
                while (ressourceHandlingQueue.Count != 0)
                {
                    RessourceHandler r;
                    lock (ressourceHandlingQueue)
                    {
                        r = ressourceHandlingQueue.Dequeue();
                    }
                    r.AsyncInvoke();
                    // Yields the rest of the time slice between handlers.
                    Thread.Sleep(0);
                }
            }
        }

        #endregion                                                  


        public override string ToString()
        {
            return moduleName;
        }

        #region GUIModule Requirements

        /// <summary>
        /// Registers this module to recive messages from the specified instance of 
        /// ISettingsModule.
        /// </summary>
        /// <param name="settingsPort"></param>
        public virtual void RegisterWithSettingsPort(IPort settingsPort)
        {
            // Registration is only a connection from InterfacePort to the given port, so
            // InterfacePort's SendRequestToAll reaches it.
            interfacePort.Connect(settingsPort);
        }

        /// <summary>
        /// Unregisters this module from recieving messages from the specified instance of
        /// ISettings module.
        /// </summary>
        /// <param name="settingsPort"></param>
        public virtual void UnRegisterWithSettingsPort(IPort settingsPort)
        {
            interfacePort.Disconnect(settingsPort);
        }

        #endregion
    }
}
