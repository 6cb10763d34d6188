/*
 * Value types for the messaging layer. Request carries arguments and a verb from a sender URL to a
 * target URL; Response carries result data and a success flag back. URL holds a
 * module/port/resource address as both a full string and its three parts, kept in step by
 * AssembleURL. It also holds the IPort that delivers to that address.
 */
using System;
using System.Linq;

namespace ModuleParadigm
{
    /// <summary>
    /// Request message to a IPort.
    /// </summary>
    public struct Request : IRequest
    {
        private object[] args;
        private URL sender;
        private URL target;
        private Verb verb;

        /// <summary>
        /// Note the argument order: target first and sender third, unlike Response.
        /// </summary>
        public Request(URL target, object[] args, URL sender, Verb verb)
        {
            this.target = target;
            this.args = args;
            this.sender = sender;
            this.verb = verb;
        }

        #region Properties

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

        #endregion

    }

    public struct Response : IResponse
    {
        private object[] data;
        private bool success;
        private URL sender;
        private URL target;

        public Response(URL sender, URL target, object[] data, bool success)
        {
            this.data = data;
            this.success = success;
            this.sender = sender;
            this.target = target;
        }

        /// <summary>
        /// Same as the other constructor with Data left null.
        /// </summary>
        public Response(URL sender, URL target, bool success)
        {
            data = null;
            this.success = success;
            this.sender = sender;
            this.target = target;
        }

        #region Properties

        /// <summary>
        /// Settable because a port reuses one stored subscription response and fills in Data and
        /// Success each time it advertises.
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

        public URL Target
        {
            get { return target; }
        }

        #endregion

    }

    public struct URL
    {
        private string url;
        private string module;
        private string port;
        private string ressource;
        /// <summary>
        /// The port that receives messages for this address; ports deliver by calling its
        /// HandleRequest or HandleResponse.
        /// </summary>
        private IPort device;

        /// <summary>
        /// Create a URL from a full URL string
        /// </summary>
        /// <param name="url"></param>
        /// <param name="device"></param>
        public URL(string url, IPort device)
        {
            // A struct constructor must assign every field before calling an instance method such
            // as AssembleURL.
            this.url = "";
            module = "";
            port = "";
            ressource = "";

            this.device = device;
            AssembleURL(url);
        }

        /// <summary>
        /// Create a URL by providing URL parts.
        /// </summary>
        /// <param name="module"></param>
        /// <param name="port"></param>
        /// <param name="ressource"></param>
        /// <param name="device"></param>
        public URL(string module, string port, string ressource, IPort device)
        {
            url = "";
            this.module = module;
            this.port = port;
            this.ressource = ressource;
            this.device = device;
            AssembleURL();
        }

        #region Private/Protected methods

        /// <summary>
        /// Assemble the full url string, based on the module, port and ressource parts.
        /// </summary>
        private void AssembleURL()
        {
            // Example: module "A", port "Out", resource "x" gives "/A/Out/x".
            url = "/" + module + "/" + port + "/" + ressource;
        }

        /// <summary>
        /// Separe the full url string into its parts.
        /// </summary>
        /// <param name="url"></param>
        private void AssembleURL(string url)
        {
            this.url = url;
            // Leading slashes are trimmed and the string is split into at most three parts, so
            // "/A/Out/x/y" gives module "A", port "Out", resource "x/y". A string with fewer than
            // three parts makes the indexing throw IndexOutOfRangeException.
            module = url.TrimStart('/').Split(new string[] { "/" }, 3, StringSplitOptions.None)[0];
            port = url.TrimStart('/').Split(new string[] { "/" }, 3, StringSplitOptions.None)[1];
            ressource = url.TrimStart('/').Split(new string[] { "/" }, 3, StringSplitOptions.None)[2];
        }

        #endregion

        #region properties

        public string FullURL
        {
            get { return url; }
            // Replaces all three parts from the parsed string, whereas each part setter rebuilds
            // the full string.
            set { AssembleURL(value); }
        }

        public string Module
        {
            get { return module; }
            set { module = value; AssembleURL(); }
        }

        public string Port
        {
            get { return port; }
            set { port = value; AssembleURL(); }
        }

        public string Ressource
        {
            get { return ressource; }
            set { ressource = value; AssembleURL(); }
        }

        public IPort Device
        {
            get { return device; }
            // Device is not part of the full string, so changing it leaves FullURL unchanged.
            set { device = value; }
        }

        #endregion
    }
}
