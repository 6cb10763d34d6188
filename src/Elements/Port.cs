using System;
using System.Collections.Generic;

namespace Elements
{
    // A port is the devices connection to another device. A device can have unlimited ports.
    // There are 4 deferent kind of connections:
    // 1. One for connecting devices that are part of a complex sybsystem
    // 2. One for controlling the device
    // 3. One for diagnostics of that device
    public class Port : IPort
    {
        protected bool disposed; // Has Dispose already been called?

        // This is the Element, containing this Port.
        protected IElement owner;

        // Qualified name 
        protected URL url;

        // The Name of this Port
        protected string portName = "AnonymousPort";

        // A port can have many recievers. Used to distinguish them from each other
        protected List<IResponse> listeners = new List<IResponse>();

        // All recievers of this port. 
        protected List<IResponse> listening = new List<IResponse>();

        // Connections to other ports
        protected List<IPort> connections = new List<IPort>();

        // All RessourceHandlers of this port
        protected List<RessourceHandler> ressourceHandlers = new List<RessourceHandler>();

        // Constructor
        public Port(IElement owner, string name)
        {
            this.owner = owner;
            portName = name;
            // The module name is read only once, here. The port's own URL uses "*" as its
            // ressource.
            url = new URL(owner.ModuleName, name, "*", this);
        }

        // Public dispose method. Is used to supress the class finalizer because all references are managed.
        public virtual void Dispose()
        {
            Dispose(true);
        }

        // Called by Dispose() to disopse object either internally or externally.
        protected virtual void Dispose(bool dispose)
        {
            if (!disposed) // Check whether the object has already been disposed.
            {
                if (dispose)
                {
                    // This only sets a flag. Handlers, listeners and connections stay in their
                    // lists.
                    disposed = true; // This object is already disposed
                    GC.SuppressFinalize(this);
                }
            }
        }

        // Returns the Name of this Port
        public string PortName
        {
            get { return portName; }
        }

        // Returns the URL$ of this Port
        public URL URL
        {
            get { return url; }
        }

        // The element containing this Port
        public IElement Owner
        {
            get { return owner; }
        }

        // The URLs of the ressources handled on this Port
        public URL[] AvailableRessources
        {
            get
            {
                List<URL> urls = new List<URL>();
                foreach (RessourceHandler resh in ressourceHandlers)
                    urls.Add(new URL(url.Module, portName, resh.RessourceName, this));
                return urls.ToArray();
            }
        }

        // Returns all recievers of this Port
        public List<IResponse> Listeners
        {
            get { return listeners; }
        }

        // Adds a RessourceHandler to this Port
        public virtual void AddRessourceHandler(RessourceHandler resh)
        {
            ressourceHandlers.Add(resh);
        }

        // Removes a RessourceHandler from this Port
        public virtual void RemoveRessourceHandler(RessourceHandler resh)
        {
            ressourceHandlers.Remove(resh);
        }

        // Connects this device to a ressource (the Response) of another device (p)
        public virtual void Listen(IPort p, string listenedRessource, string targetRessource)
        {
            // The same Response object goes into this port's listening list and into p's
            // Listeners, so Quiet can remove it from both by reference. AdvertiseRessource later
            // fills in its Data.
            IResponse l = new Response(new URL(p.URL.Module, p.URL.Port, listenedRessource, p), new URL(url.Module, url.Port, targetRessource, this), true); // An Empty IResponse is send to retain the information about this reciever
            listening.Add(l);
            p.Listeners.Add(l);
        }

        // Breaks the connection to a ressource (the Response) of another device (p)
        public virtual void Quiet(IPort p, string listenedRessource, string targetRessource)
        {
            // Only the first matching subscription is removed. The break also leaves the foreach
            // before the modified list would throw InvalidOperationException.
            foreach (IResponse r in listening)
            {
                if (r.Sender.Device.Equals(p)) // We only acess the infromation we want to change
                {
                    if (r.Sender.Ressource.Equals(listenedRessource))
                    {
                        if (r.Target.Ressource.Equals(targetRessource))
                        {
                            p.Listeners.Remove(r);
                            listening.Remove(r);
                            break;
                        }
                    }
                }
            }
        }

        // This port registers the reference at another port. This is used to be able to call SendRequestToAll().
        public virtual void Connect(IPort p)
        {
            // Duplicates are not checked, so a port connected twice receives each SendRequestToAll
            // request twice.
            connections.Add(p);
        }

        // Disconnects a port from this port. See Connect(IPort p)
        public virtual void Disconnect(IPort p)
        {
            // List.Remove drops only the first occurrence, and a port that is not in the list is
            // ignored.
            connections.Remove(p);
        }

        // Sends a Response message, with the given data to all ports that listen to the given ressource
        public virtual void AdvertiseRessource(string ressource, object[] data)
        {
            foreach (IResponse r in listeners)
            {
                // Exact, case-sensitive comparison: advertising "State" reaches only listeners of
                // "State", not listeners of "*".
                if (r.Sender.Ressource.Equals(ressource)) // Is this Port a listener for this ressource?, (this must be checked since recievers with sockets waint to this)
                {
                    // The stored listener response is reused, so every advertisement overwrites
                    // its Data and Success before delivery.
                    r.Data = data;
                    r.Success = true;
                    // Delivery is synchronous, so AdvertiseRessource returns only after each
                    // target port has passed the response on to its owner.
                    r.Target.Device.HandleResponse(r);
                }

            }
        }

        // Send a request (GET,POST or PUT), to this port, containing a reference in V-Object
        // That should be caled from by the Requestsender to call the desired method
        public virtual void HandleRequest(IRequest r)
        {
            // Requests and responses go through the same dispatch, and handlers tell them apart by
            // message type.
            PreProcessMessage(r);
        }

        // Invokes the HandleRequest(IRequest r) method of the target port of the desired V-Object.
        public virtual void SendRequest(IRequest r)
        {
            r.Target.Device.HandleRequest(r);
        }

        // Sends a request (GET,POST or PUT), to all ports connected with this port, containing a reference in V-Object
        public virtual void SendRequestToAll(string sendingRessource, string targetRessource, object[] args, Verb verb)
        {
            foreach (IPort p in connections)
            {
                URL target = p.URL;
                URL sender = url;
                target.Ressource = targetRessource;
                sender.Ressource = sendingRessource;
                SendRequest(new Request(target, args, sender, verb));
            }
        }

        // Sends a Response message with a single value
        public virtual void AdvertiseRessource(string ressource, object data)
        {
            AdvertiseRessource(ressource, new object[] { data });
        }

        // That should be caled from by the V-Object to call the desired method
        public virtual void HandleResponse(IResponse r)
        {
            PreProcessMessage(r);
        }

        // The response will be invoked at the port that requested it.
        public virtual void SendResponse(IResponse r)
        {
            r.Target.Device.HandleResponse(r);
        }

        public virtual void SendResponse(IRequest request, object[] data, bool success)
        {
            // Sender and target are swapped so that the response travels back to the requesting
            // port.
            SendResponse(new Response(request.Target, request.Sender, data, success));
        }

        protected virtual void PreProcessMessage(IMessage message)
        {
            foreach (RessourceHandler resh in ressourceHandlers)
            {
                // Exact string match. Every handler with that name gets the message, and a message
                // that matches no handler is ignored.
                if (resh.RessourceName == message.Target.Ressource)
                {
                    // The owner decides, under its lock, whether the handler runs now or is
                    // queued.
                    owner.HandleRessource(resh, message);
                }
            }
        }

        // Returns the name of this Port
        public override string ToString()
        {
            return portName;
        }
    }
}
