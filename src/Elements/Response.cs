namespace Elements
{
    // A response to a request. Can have other variables, such as Errorcodes etc.
    public struct Response : IResponse
    {
        private object[] data;
        private bool success;
        private URL sender; // This Link is used as the reply target, when the sender of the response 
        // ordered the task with a PORT
        private URL target; // The Response Receiver 

        /// <summary>
        /// Order is sender then target, the reverse of Request; both are URL, so a swap compiles
        /// unnoticed.
        /// </summary>
        public Response(URL sender, URL target, object[] data, bool success)
        {
            this.data = data;
            this.success = success;
            this.sender = sender;
            this.target = target;
        }

        // Constructor that is used when registering a listener to a Port
        public Response(URL sender, URL target, bool success)
        {
            // Data stays null here, so readers of Data must handle null.
            this.data = null;
            this.success = success;
            this.sender = sender;
            this.target = target;
        }

        #region IMessage Members

        /// <summary>
        /// Response is a struct: setting Data or Success on a copy, or on one boxed as IResponse,
        /// leaves the original unchanged.
        /// </summary>
        public object[] Data
        {
            get { return data; }
            set { data = value; }
        }

        public bool Success
        {
            get { return success; }
            set { success = value; }
        }

        public URL Sender
        {
            get { return sender; }
        }

        #endregion

        #region IResponse Members
        public URL Target
        {
            get { return target; }
        }
        #endregion
    }
}
