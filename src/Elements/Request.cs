namespace Elements
{

    // All information for a GET,PUT or POST request
    public struct Request : IRequest
    {
        private object[] args;
        private URL sender; // This Link is used as the reply target, when the OR calls SendResponse(Response r).
        private URL target; // The Request target
        private Verb verb;  // GET PUT or POST...

        /// <summary>
        /// Order is target first, then sender; both are URL, so swapping them still compiles. Args
        /// keeps the caller's array, so later changes to it show through Args.
        /// </summary>
        public Request(URL target, object[] args, URL sender, Verb verb)
        {
            this.target = target;
            this.args = args;
            this.sender = sender;
            this.verb = verb;
        }

        public URL Target
        {
            get { return target; }
        }

        public object[] Args
        {
            get { return args; }
        }

        public URL Sender
        {
            get { return sender; }
        }

        public Verb Verb
        {
            get { return verb; }
        }
    }
}
