namespace Elements
{
    // A response to a request. Can have other variables, such as Errorcodes etc.
    public interface IResponse : IMessage
    {
        // The desired data
        object[] Data { get; set; }
        /// <summary>
        /// Settable, so a handler can fill in data and result later.
        /// </summary>
        bool Success { get; set; }
    }
}
