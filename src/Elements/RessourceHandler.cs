namespace Elements
{
    // Describes a resource handling of a port, with several features, such as blocking or enqueueing. 
    // The provided methods should only be called by the top class (in the default case this is ElementControl).
    public abstract class RessourceHandler
    {
        /// <summary>
        /// When set, a request's Args go straight to Call and the verb is never looked at, so no
        /// response is sent.
        /// </summary>
        protected bool noHandling;
        /// <summary>
        /// Blocks all ports that are connected to this RessourceHandler
        /// </summary>
        protected bool blockOnInvoke;

        protected bool enqueue; // Derfered Invokation. That is the method is invoked by the threading manager
        protected bool blocked;
        protected string ressourceName;
        protected IMessage lastMessage; // Holds the value of the last message delivered to that handler for deferred Invocation
        protected object owner;
        /// <summary>
        /// Starts empty, so Advertise before Register reaches no port instead of failing on null.
        /// </summary>
        protected IPort[] ports = new IPort[0]; // The ports this handler is registered on

        // Contains the specific RessourceCall when derfered called
        protected abstract void Call(object[] args);

        // A TableController is a method, with several different modalities. For example it can be a Get/Post/Put or a AttributeController. So
        // that we have this difference without additional overhead.
        protected abstract object Get(object[] args);

        /// <summary>
        /// Put returns nothing, so a PUT request never gets a response, unlike GET and POST.
        /// </summary>
        protected abstract void Put(object[] args);

        protected abstract object Post(object[] args);

        /// <summary>
        /// The owner is kept as object. Register later requires it to be an Element, while
        /// Advertise only notifies it if it is one.
        /// </summary>
        public RessourceHandler(object owner)
        {
            this.owner = owner;
        }

        // Registers this handler on the ports and with the element that owns them
        protected void Register(IPort[] ports)
        {
            // The port list is set before the ports are told. The cast below throws if owner is
            // not an Element, and by then every port already holds this handler.
            this.ports = ports;
            foreach (IPort p in ports)
                p.AddRessourceHandler(this);
            ((Element)owner).RessourceHandlers.Add(this);
        }

        // Sends the data (with no data, the current value) to all listeners of this ressource on its ports
        public virtual void Advertise(params object[] data)
        {
            // With no arguments the current value is read through Get(null), so every Get must
            // accept a null args array.
            if (data.Length == 0)
                data = new object[] { Get(null) };
            foreach (IPort p in ports)
                p.AdvertiseRessource(ressourceName, data);
            // This uses "as", not a cast, so an owner that is not an Element is skipped here
            // instead of throwing.
            Element element = owner as Element;
            if (element != null)
                element.OnRessourceChanged(ressourceName);
        }

        // The Name of the adressed Ressource
        public virtual string RessourceName
        {
            get { return ressourceName; }
            set { ressourceName = value; }
        }

        // If Ressource shouldn't localy blocked
        public virtual bool BlockOnInvoke
        {
            get { return blockOnInvoke; }
            set { blockOnInvoke = value; }
        }

        // If a connected port should be blocked
        public virtual bool Blocked
        {
            get { return blocked; }
            set { blocked = value; }
        }

        // If the ressource should be deferred called
        public virtual bool Enqueue
        {
            get { return enqueue; }
            set { enqueue = value; }
        }

        public virtual IMessage LastMessage
        {
            get { return lastMessage; }
        }

        public virtual bool NoHandling
        {
            get { return noHandling; }
            set { noHandling = value; }
        }

        // Just for the purpose of a cleaner interface
        protected virtual bool Invoke(IResponse response) // No Blocking!
        {
            // Responses skip noHandling and the verb dispatch. Their Data always goes to Call.
            lastMessage = response;
            Call(response.Data);  // Should the RessourceHandler have the same handling as for Requests? Seems not to be as usefull.
            return true;
        }

        /// <summary>
        /// Invokes deffered isoktation
        /// </summary>
        /// <returns>Successstate of the request</returns>
        public virtual bool DeferInvoke(IMessage message)
        {
            // Only stores the message. Nothing runs until AsyncInvoke, which replays whatever
            // message was stored last.
            lastMessage = message;
            return true;
        }

        /// <summary>
        /// Invokes deffered isoktation
        /// </summary>
        /// <returns>Successstate of the request</returns>
        public virtual bool AsyncInvoke()
        {
            // Start the process
            return Invoke(lastMessage);
        }

        // Allows simplified invokation of Request and Response messages
        public virtual bool Invoke(IMessage message)
        {
            // Blockes the next invoke until this one is finished. This is used to block the ressource that was requested by this ressource.
            // Or the ressource this ressource was request from. Pretty useless for a normal request, since the request has to be deliverd anyway.
            if (blockOnInvoke)
                blocked = true;

            // Requests are tested first, so a message that is both IRequest and IResponse is
            // handled as a request. With a null lastMessage from AsyncInvoke, both tests fail and
            // false is returned.
            if (message is IRequest)
            {
                Invoke((IRequest)message);
            }
            else if (message is IResponse)
            {
                Invoke((IResponse)message);
            }
            else
            {
                // blocked is cleared on every path, so it is true only while a call is running.
                blocked = false;
                return false;
            }

            // The result of the typed Invoke is not used, so any request or response yields true
            // here, even a refused PUT.
            blocked = false;
            return true;
        }

        // Defines if the method is a Get/Put or Post method, and additionally invokes the desired Method, much like a proxy would.
        // So the implementing method can be clearly seperated from the methods that are used to call it.
        protected virtual bool Invoke(IRequest request)
        {
            // Stored before dispatch, so LastMessage already shows this request while Get, Post,
            // Put or Call runs.
            lastMessage = request;
            if (noHandling)
            {
                Call(request.Args);
                return true; // the verb is not handled again
            }

            if (request.Verb == Verb.GET)
            {
                // GET and POST answer right away with a one-element array and success true.
                // Example: Get returning 5 sends { 5 }.
                SendResponse(request, new object[] { Get(request.Args) }, true);   // Im not sure if i should use sync calls or async calls here. With sync calls
            }                                               // the GET ressources can't be created seperately so that 
            else if (request.Verb == Verb.POST)             // Post(,,,) is sended by Get(,) from the device.
            {                                               // With the other variant, a new call task is genereated
                SendResponse(request, new object[] { Post(request.Args) }, true);  // each time GET(,) is invoked. Retuning a 
            }                                               // response becomes complicated.
            else if (request.Verb == Verb.PUT)
            {
                // When blockOnInvoke is set, Invoke(IMessage) has already set blocked, and PUT is
                // refused without calling Put.
                if (blockOnInvoke)
                    return false; // The PUT method is usually invoked by the device directly, and not thought of as an remote call.
                Put(request.Args);
            }
            else
                return false; // There is currently no call to the object. (I guess)
            return true;
        }

        protected virtual void SendResponse(IRequest request, object[] data, bool success)
        {
            // Needs a request whose Target.Device is not null.
            request.Target.Device.SendResponse(request, data, success);
        }

        // Returns the name 
        public override string ToString()
        {
            // Example: ressourceName "Lamp" gives "LampHandler"; a null name gives "Handler".
            return ressourceName + "Handler";
        }
    }
}
