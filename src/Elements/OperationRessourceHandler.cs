using System;

namespace Elements
{
    // A Method that will be called from the ressourcehandling method.
    public class OperationRessourceHandler : RessourceHandler
    {
        // The CLR based method that should be called(!). Not more than functionpointers are suppoerted.
        protected System.Reflection.MethodInfo ressource;

        public OperationRessourceHandler(string name, object owner)
            : base(owner)
        {
            ressource = owner.GetType().GetMethod(name);
            // GetMethod(name) sees only public methods and throws AmbiguousMatchException for
            // overloads. The fallback finds non-public instance methods. If both lookups fail, the
            // next line throws NullReferenceException.
            if (ressource == null)
                ressource = owner.GetType().GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            ressourceName = ressource.Name;
        }

        // The owner is the element of the ports, the handler is registered on each port
        public OperationRessourceHandler(string name, params IPort[] ports)
            : this(name, ports[0].Owner)
        {
            Register(ports);
        }

        protected override void Call(object[] args)
        {
            // args must match the method's parameter count, otherwise reflection throws
            // TargetParameterCountException.
            ressource.Invoke(owner, args);
        }

        protected override object Get(object[] args)
        {
            // GET on an operation always throws.
            throw new NotSupportedException();
        }

        protected override object Post(object[] args)
        {
            return ressource.Invoke(owner, args);
        }

        protected override void Put(object[] args)
        {
            ressource.Invoke(owner, args);
        }
    }
}
