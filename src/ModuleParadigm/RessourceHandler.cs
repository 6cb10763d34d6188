/*
 * Resource handlers bind a named resource of a module to a method or property found by reflection.
 * A port passes a message to its owner's HandleRessource. That either calls Invoke directly or,
 * for queued handlers, calls DeferInvoke and later AsyncInvoke on the module's handler thread.
 * Invoke routes requests by verb to Get, Post or Put and replies through the target port, while
 * responses go straight to Call with their data. OperationRessourceHandler wraps a method and
 * AttributeRessourceHandler a property.
 */
using System;
using System.Reflection;

namespace ModuleParadigm
{
    /// <summary>
    /// Delegate adopted by the templated constructor.
    /// </summary>
    /// <param name="args"></param>
    public delegate void Method(object[] args);
    /// <summary>
    /// GET is 1, so a default Verb of 0 matches no branch in Invoke(IRequest), which then returns
    /// false.
    /// </summary>
    public enum Verb { GET = 1, POST, PUT }

    /// <summary>
    /// A strongly typed handler for dealing with "inner" module messages.
    /// </summary>
    public abstract class RessourceHandler
    {
        /// <summary>
        /// When set, requests bypass the verb dispatch and pass their raw arguments to Call, and no
        /// response is sent.
        /// </summary>
        protected bool noHandling = false;
        /// <summary>
        /// When set, Invoke marks the handler Blocked while it runs, so HandleRessource drops
        /// messages arriving meanwhile, and PUT requests are refused.
        /// </summary>
        protected bool blockOnInvoke = false;
        protected bool enqueue = false;
        protected bool blocked = false;
        protected string ressourceName;
        /// <summary>
        /// Holds the message for DeferInvoke and AsyncInvoke, and lets Call see which kind of
        /// message it is serving.
        /// </summary>
        protected IMessage lastMessage;
        protected object owner;

        #region Abstract methods

        // Invokes the message into the actual module.
        protected abstract void Call(object[] args);

        // Get operation, to access a module ressource.
        protected abstract object Get(object[] args);

        // Put operation, to change a module ressource.
        protected abstract void Put(object[] args);

        // Post operation, to canll a module method.
        protected abstract object Post(object[] args);

        #endregion

        #region Properties

        public virtual string RessourceName
        {
            get { return ressourceName; }
            set { ressourceName = value; }
        }

        public virtual bool BlockOnInvoke
        {
            get { return blockOnInvoke; }
            set { blockOnInvoke = value; }
        }

        public virtual bool Blocked
        {
            get { return blocked; }
            set { blocked = value; }
        }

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

        #endregion

        #region Public handlers
        
        public RessourceHandler(object owner)
        {
            this.owner = owner;
        }

        protected virtual bool Invoke(IResponse response)
        {
            lastMessage = response;
            // Responses skip verb dispatch: their Data array becomes the method or property
            // arguments.
            Call(response.Data);
            return true;
        }

        public virtual bool DeferInvoke(IMessage message)
        {
            lastMessage = message;
            return true;
        }

        public virtual bool AsyncInvoke()
        {
            // Uses whatever message DeferInvoke stored last.
            return Invoke(lastMessage);
        }

        public virtual bool Invoke(IMessage message)
        {
            // Blocked is cleared again on each normal return below; an exception from the invoked
            // member leaves it set.
            if (blockOnInvoke)
            {
                blocked = true;
            }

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
                blocked = false;
                return false;
            }

            blocked = false;
            return true;
        }

        protected virtual bool Invoke(IRequest request)
        {
            lastMessage = request;
            if (noHandling)
            {
                Call(request.Args);
                return true;
            }
            if (request.Verb == Verb.GET)
            {
                // The result is wrapped as a single-element array and sent back through the target
                // port, with success always true.
                SendResponse(request, new object[] { Get(request.Args) }, true);
            }
            else if (request.Verb == Verb.POST)
            {
                SendResponse(request, new object[] { Post(request.Args) }, true);
            }
            else if (request.Verb == Verb.PUT)
            {
                if (blockOnInvoke)
                {
                    // With BlockOnInvoke set, PUT is refused and returns false without calling
                    // Put.
                    return false;
                }
                Put(request.Args);
            }
            else
            {
                return false;
            }
            return true;
        }

        protected virtual void SendResponse(IRequest request, object[] data, bool success)
        {
            // request.Target.Device is the port that received the request, and its SendResponse
            // swaps sender and target.
            request.Target.Device.SendResponse(request, data, success);
        }

        #endregion

        public override string ToString()
        {
            return ressourceName + "Handler";
        }
    }

    /// <summary>
    /// Handles invocation of module methods.
    /// </summary>
    public class OperationRessourceHandler : RessourceHandler
    {
        protected MethodInfo ressource;

        public OperationRessourceHandler(string name, object owner)
            : base(owner)
        {
            // Looks for a public method first, then a non-public instance method. A missing name
            // leaves ressource null, and the next line throws NullReferenceException; overloaded
            // public names make GetMethod throw AmbiguousMatchException.
            ressource = owner.GetType().GetMethod(name);
            if (ressource == null)
            {
                ressource = owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic);
            }
            ressourceName = ressource.Name;
        }

        protected override void Call(object[] args)
        {
            ressource.Invoke(owner, args);
        }

        protected override object Get(object[] args)
        {
            // GET requests to an operation fail with NotSupportedException.
            throw new NotSupportedException();
        }

        protected override object Post(object[] args)
        {
            // Returns the method's result, which becomes the single element of the response data.
            return ressource.Invoke(owner, args);
        }

        protected override void Put(object[] args)
        {
            ressource.Invoke(owner, args);
        }
    }

    /// <summary>
    /// Handles invocation of module attributes.
    /// </summary>
    public class AttributeRessourceHandler : RessourceHandler
    {
        protected PropertyInfo ressource;

        public AttributeRessourceHandler(PropertyInfo ressource, object owner)
            : base(owner)
        {
            this.ressource = ressource;
            // The handler is named after the property, so messages address it by property name.
            ressourceName = ressource.Name;
        }

        public AttributeRessourceHandler(string name, object owner)
            : base(owner)
        {
            ressource = owner.GetType().GetProperty(name);
            ressourceName = ressource.Name;
        }

        protected override bool Invoke(IResponse response)
        {
            // A response's data is written to the property, so subscribing a property to an
            // advertised resource keeps it updated.
            Put(response.Data);
            return true;
        }

        protected override void Call(object[] args)
        {
            // Call is reached only from noHandling requests, because the response overload above
            // writes through Put. GET reads the value and discards it, while POST and PUT write
            // args[0].
            if (lastMessage is IResponse)
            {
                ressource.SetValue(owner, args[0], null);
            }
            if (lastMessage is IRequest)
            {
                switch (((IRequest)lastMessage).Verb)
                {
                    case Verb.GET:
                        ressource.GetValue(owner, null);
                        break;
                    case Verb.POST:
                        ressource.SetValue(owner, args[0], null);
                        break;
                    case Verb.PUT:
                        ressource.SetValue(owner, args[0], null);
                        break;
                }
            }
            return;
        }

        protected override object Post(object[] args)
        {
            // A null argument array sets the property to null; otherwise the first argument is
            // written and any further ones are ignored.
            if (args == null)
            {
                ressource.SetValue(owner, null, null);
                return null;
            }
            ressource.SetValue(owner, args[0], null);
            return null;
        }

        protected override void Put(object[] args)
        {
            if (args == null)
            {
                ressource.SetValue(owner, null, null);
                return;
            }
            ressource.SetValue(owner, args[0], null);
        }

        protected override object Get(object[] args)
        {
            return ressource.GetValue(owner, null);
        }
    }
}
