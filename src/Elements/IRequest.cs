namespace Elements
{
    // All information for a GET,PUT or POST request
    public interface IRequest : IMessage
    {
        /// <summary>
        /// Untyped arguments; their meaning depends on the Verb and the target.
        /// </summary>
        object[] Args { get; }
        Verb Verb { get; } // This variable defines in what way a message is send, what meaning the data has. 
        // For example its the same difference between POST and GET as with HTTP.
    }
}
