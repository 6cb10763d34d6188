/*
 * Contract for a module's message endpoint. It covers subscriptions (Listen, Quiet,
 * AdvertiseRessource), request and response delivery, plain connections used for broadcasts, and
 * the resource handlers that route incoming messages to the owning module.
 */
using System.Collections.Generic;

namespace ModuleParadigm
{
    public interface IPort
    {
        string PortName { get; }

        URL URL { get; }

        void Dispose();

        #region Connections

        void Listen(IPort p, string listenedRessource, string targetRessource);
        void Quiet(IPort p, string listenedRessource, string targetRessource);

        
        void AdvertiseRessource(string ressource, object[] data);
        void HandleRequest(IRequest r);
        void SendRequest(IRequest r);
        void HandleResponse(IResponse r);
        List<IResponse> Listeners { get; }
        void SendResponse(IResponse r);
        void SendResponse(IRequest request, object[] data, bool sucess);

        
        void Connect(IPort p);
        void Disconnect(IPort p);

        #endregion

        /// <summary>
        /// Sends one request to every connected port, each addressed to targetRessource there and
        /// signed with sendingRessource here.
        /// </summary>
        void SendRequestToAll(string sendingRessource, string targetRessource, 
            object[] args, Verb verb);

        void AddRessourceHandler(RessourceHandler resh);

        void RemoveRessourceHandler(RessourceHandler resh);
    }
}
