using System.Linq;

namespace ModuleParadigm
{
    /// <summary>
    /// Common base of requests and responses; each carries a sender and a target address.
    /// </summary>
    public interface IMessage
    {
        URL Sender { get; }

        URL Target { get; }
    }

    /// <summary>
    /// Request for a service from a module ressource.
    /// </summary>
    public interface IRequest : IMessage
    {
        object[] Args { get; }

        Verb Verb { get; }
    }

    public interface IResponse : IMessage
    {
        /// <summary>
        /// Data contained in the response.
        /// </summary>
        object[] Data { get; set; }

        bool Success { get; set; }
    }
}
