using System;
using System.Collections.Generic;

namespace Elements
{
    // Describes a port.
    public interface IPort
    {
        // Returns the Name of this Port
        string PortName { get; }

        // Returns the URL$ of this Port
        URL URL { get; }

        // The element containing this Port
        IElement Owner { get; }

        // The URLs of the ressources handled on this Port
        URL[] AvailableRessources { get; }


        // Public dispose method. Is used to supress the class finalizer because 
        // all references are managed and disposed when the Elements host is disposed.
        void Dispose();

        // Connects this device to a ressource (the Response) of another device (p)
        void Listen(IPort p, string listenedRessource, string targetRessource);

        // Breaks the connection to a ressource (the Response) of another device (p)
        void Quiet(IPort p, string listenedRessource, string targetRessource);

        // Sends a Response message, with the given data to all ports that listen to the given ressource
        void AdvertiseRessource(string ressource, object[] data);

        // Sends a Response message with a single value
        void AdvertiseRessource(string ressource, object data);

        // That should be caled from by the Requestsender to call the desired method
        void HandleRequest(IRequest r);

        // Invokes the HandleRequest(IRequest r) method of the target port.
        void SendRequest(IRequest r);

        // That should be caled from by the V-Object to handle the Response.
        void HandleResponse(IResponse r);

        // Returns all recievers of this Port
        List<IResponse> Listeners { get; }

        // The response will be invoked at the port that requested it.
        void SendResponse(IResponse r);

        /// <summary>
        /// Port builds this response with request.Target as sender and request.Sender as target, so
        /// the reply reaches the port that made the request.
        /// </summary>
        void SendResponse(IRequest request, object[] data, bool sucess);

        // This port registers the reference at another port. This is used to be able to call SendRequestToAll().
        void Connect(IPort p);

        // Disconnects a port from the this port. See Connect(IPort p)
        void Disconnect(IPort p);

        // Sends a request (GET,POST or PUT), to all ports connected with this port, containing a reference in V-Object
        void SendRequestToAll(string sendingRessource, string targetRessource, object[] args, Verb verb);

        // Adds a RessourceHandler to this Port
        void AddRessourceHandler(RessourceHandler resh);

        // Removes a RessourceHandler from this Port
        void RemoveRessourceHandler(RessourceHandler resh);
    }
}
