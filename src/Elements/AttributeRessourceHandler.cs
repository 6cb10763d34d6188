using System.Reflection;

namespace Elements
{
    // Use this handler for modifying simple attributes
    // If you need more complicated things, create a new handler
    // and override its methods
    public class AttributeRessourceHandler : RessourceHandler
    {
        protected PropertyInfo ressource;

        public AttributeRessourceHandler(PropertyInfo ressource, object owner)
            : base(owner)
        {
            this.ressource = ressource;
            ressourceName = ressource.Name;
        }

        public AttributeRessourceHandler(string name, object owner)
            : base(owner)
        {
            // GetProperty only finds public properties. For an unknown name it returns null, and
            // the next line then throws NullReferenceException.
            ressource = owner.GetType().GetProperty(name);
            ressourceName = ressource.Name;
        }

        // The owner is the element of the ports, the handler is registered on each port
        public AttributeRessourceHandler(string name, params IPort[] ports)
            : this(name, ports[0].Owner)
        {
            // The owner is taken from the first port, so an empty ports array throws before this
            // line runs. The handler is then registered on every port given.
            Register(ports);
        }

        /// <summary>
        /// Incoming responses are written straight into the property through Put.
        /// </summary>
        protected override bool Invoke(IResponse response)
        {
            // Remember, everything you receive is
            // a response. A request is processed on
            // the sending side and not reaching the
            // device's input port
            Put(response.Data);
            return true;
        }

        protected override void Call(object[] args)
        {
            if (lastMessage is IResponse)
            {
                // A response writes args[0] into the property. Here, and for POST and PUT, args
                // must hold at least one element.
                ressource.SetValue(owner, args[0], null);
            }
            if (lastMessage is IRequest)
            {
                // Invoke via protocol
                Verb verb = ((IRequest)lastMessage).Verb;

                switch (verb)
                {
                    case Verb.GET:
                        // GET reads the property but discards the value.
                        ressource.GetValue(owner, null);
                        break;

                    case Verb.POST:
                        ressource.SetValue(owner, args[0], null);
                        break;

                    case Verb.PUT:
                        ressource.SetValue(owner, args[0], null);
                        break;

                    default:
                        break;
                }
            }
        }

        protected override object Post(object[] args)
        {
            // Null args sets the property to null instead of failing on args[0].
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
            }
            else
                ressource.SetValue(owner, args[0], null);
        }

        protected override object Get(object[] args)
        {
            return ressource.GetValue(owner, null);
        }
    }
}
