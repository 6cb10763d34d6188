namespace Elements
{
    // The message interface is implemted by requests and Responses and only requests the URL of
    // the sender. This URL is contained by both.
    // URL is a simple struct, so the compiler wont let me inherit from a given struct, but acceses
    // the variable identical. 
    public interface IMessage
    {
        // The sender of this message
        URL Sender { get; }

        // Describes to what kind of ports this message is send
        URL Target { get; }
    }
}
