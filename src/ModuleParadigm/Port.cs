using System;
using System.Collections.Generic;

namespace ModuleParadigm
{
    public class Port : IPort
    {
        #region Protected members

        protected bool disposed = false;

        protected string portName = "AnonymousPort";

        protected IModule owner;

        protected URL url;

        /// <summary>
        /// Subscriptions in which this port is the sender; AdvertiseRessource answers them.
        /// </summary>
        protected List<IResponse> listeners = new List<IResponse>();
        /// <summary>
        /// Subscriptions this port made on other ports; the same response objects also sit in those
        /// ports' Listeners lists.
        /// </summary>
        protected List<IResponse> listening = new List<IResponse>();
        protected List<IPort> connections = new List<IPort>();

        protected List<RessourceHandler> ressourceHandlers = new List<RessourceHandler>();

        #endregion

        #region Contructors

        public Port(IModule owner, string name)
        {
            this.owner = owner;
            portName = name;
            url = new URL(owner.ModuleName, name, "*", this);
        }

        #endregion

        public virtual void Dispose() => Dispose(true);



        protected virtual void Dispose(bool dispose)
        {
            if (!disposed)
            {
                if (dispose)
                {
                    disposed = true;
                    GC.SuppressFinalize(this);
                }
            }
        }

        #region Properties
        public string PortName
        {
            get { return portName; }
        }

        public URL URL
        {
            get { return url; }
        }

        public List<IResponse> Listeners
        {
            get { return listeners; }
        }

        #endregion

        #region Listeners

        // Ressource Handlers

        public virtual void AddRessourceHandler(RessourceHandler resh)
        {
            ressourceHandlers.Add(resh);
        }

        public virtual void RemoveRessourceHandler(RessourceHandler resh)
        {
            ressourceHandlers.Remove(resh);
        }

        #endregion

        #region Connections

        public virtual void Listen(IPort p, string listenedRessource, string targetRessource)
        {
            // One response records the subscription: the sender is the listened resource on p, and
            // the target is targetRessource on this port.
            IResponse listenConnection =
                new Response(new URL(p.URL.Module, p.URL.Port, listenedRessource, p),
                    new URL(this.url.Module, this.url.Port, targetRessource, this), true);

            listening.Add(listenConnection);
            // Added to p's list too, so p's AdvertiseRessource can find and answer it.
            p.Listeners.Add(listenConnection);
        }

        public virtual void Quiet(IPort p, 
            string listenedRessource, string targetRessource)
        {
            // Removes only the first subscription matching the port and both resource names; the
            // break also ends the loop right after the list is changed.
            foreach (IResponse lc in listening)
            {
                if (lc.Sender.Device.Equals(p))
                {
                    if (lc.Sender.Ressource.Equals(listenedRessource))
                    {
                        if (lc.Target.Ressource.Equals(targetRessource))
                        {
                            p.Listeners.Remove(lc);
                            listening.Remove(lc);
                            break;
                        }
                    }
                }
            }
        }

        public virtual void Connect(IPort p)
        {
            connections.Add(p);
        }

        public virtual void Disconnect(IPort p)
        {
            connections.Remove(p);
        }

        #endregion

        #region Messaging

        #region Advertising

        /// <summary>
        /// If a ressource is being listened to, sends a response to the port
        /// that registered.
        /// </summary>
        public virtual void AdvertiseRessource(string ressource, object[] data)
        {
            foreach (IResponse lc in listeners)
            {
                if (lc.Sender.Ressource.Equals(ressource))
                {
                    // Listeners hold boxed Response values, so setting Data and Success through
                    // the interface changes the stored subscription itself, which is then
                    // delivered to the subscriber.
                    lc.Data = data;
                    lc.Success = true;
                    lc.Target.Device.HandleResponse(lc);
                }
            }
        }

        #endregion

        #region Request

        /// <summary>
        /// Handles an incomming Request message.
        /// </summary>
        /// <param name="r"> The IRequest that arrived. </param>
        public virtual void HandleRequest(IRequest r)
        {
            PreProcessMessage(r);
        }

        /// <summary>
        /// Sends a message to the destination specified in the IRequest.
        /// </summary>
        /// <param name="r"></param>
        public virtual void SendRequest(IRequest r)
        {
            // Delivery is a direct synchronous call on the target port, so the target URL must
            // carry a Device.
            r.Target.Device.HandleRequest(r);
        }

        /// <summary>
        /// Sends an IRequest to all the connections of this port.
        /// </summary>
        /// <param name="targetRessource"></param>
        /// <param name="args"></param>
        public virtual void SendRequestToAll(string sendingRessource, 
            string targetRessource, object[] args, Verb verb)
        {
            foreach (IPort ip in connections)
            {
                URL targurl = ip.URL;
                URL sendurl = url;
                targurl.Ressource = targetRessource;
                sendurl.Ressource = sendingRessource;
                SendRequest(new Request(targurl, args, sendurl, verb));
            }
        }

        #endregion

        #region Reply

        public virtual void HandleResponse(IResponse r)
        {
            PreProcessMessage(r);
        }

        public virtual void SendResponse(IResponse r)
        {
            r.Target.Device.HandleResponse(r);
        }

        public virtual void SendResponse(IRequest request, 
            object[] data, bool success)
        {
            // The reply swaps the request's sender and target, so it returns to the requesting
            // port.
            SendResponse(
                new Response(request.Target, request.Sender, data, success));
        }

        #endregion

        protected virtual void PreProcessMessage(IMessage message)
        {
            foreach (RessourceHandler r in ressourceHandlers)
            {
                // Plain string equality: a handler named "*" only matches messages whose target
                // resource is exactly "*", and several handlers with the same name all fire.
                if (r.RessourceName == message.Target.Ressource)
                {
                    owner.HandleRessource(r, message);
                }
            }
        }

        #endregion

        public override string ToString()
        {
            return portName;
        }
    }
}
