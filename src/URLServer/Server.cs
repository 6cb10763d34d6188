/*
 * Runs a URL registry element that keeps a list of unique URLs. Two operations arriving on the
 * input port add or remove URLs, and each change is announced on the output port through
 * LastAddedURLs or LastRemovedURLs. Lookups by resource name read the same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elements;

namespace URLServer
{
    public class Server: Element, IRessourceLocator
    {
        private IPort urlRegisterInput;
        private IPort urlRegisterOutput;
        private URL[] lastAddedURLs;
        private URL[] lastRemovedURLs;
        private RessourceHandler lastAddedURLsResH;
        private RessourceHandler lastRemovedURLsResH;
        private RessourceHandler registerURLsResH;
        private RessourceHandler unRegisterURLsResH;
        private RessourceHandler searchRessourceResH;
        private RessourceHandler urlsRessourceResH;

        /// <summary>
        /// Insertion order is kept, and duplicates are prevented only by the Contains check in
        /// RegisterURLs.
        /// </summary>
        private List<URL> register = new List<URL>();

        public Server(string name) : base(name)
        {}

        protected override void InitElement()
        {
            base.InitElement();

            urlRegisterInput = new Port(this, "URLRegisterInput");
            urlRegisterOutput = new Port(this, "URLRegiterOutput");

            // Attributes and the search operation are bound to the output port; the register and
            // unregister operations are bound to the input port.
            lastAddedURLsResH = new AttributeRessourceHandler("LastAddedURLs", new IPort[] { urlRegisterOutput });
            lastRemovedURLsResH = new AttributeRessourceHandler("LastRemovedURLs", new IPort[] { urlRegisterOutput });
            searchRessourceResH = new OperationRessourceHandler("SearchRessource", new IPort[] { urlRegisterOutput });
            registerURLsResH = new OperationRessourceHandler("RegisterURLs", new IPort[] { urlRegisterInput });
            unRegisterURLsResH = new OperationRessourceHandler("UnRegisterURLs", new IPort[] { urlRegisterInput });
            urlsRessourceResH = new AttributeRessourceHandler("URLs", new IPort[] { urlRegisterOutput });
        }

        public IPort URLRegisterInput
        {
            get { return urlRegisterInput; }
        }
        public IPort URLRegisterOutput
        {
            get { return urlRegisterOutput; }
        }

        public URL[] URLs
        {
            // ToArray returns a copy, so callers cannot change the register through it.
            get { return register.ToArray(); }
        }

        public URL[] LastAddedURLs
        {
            get { return lastAddedURLs; }
            set
            {
                lastAddedURLs = value;
                urlRegisterOutput.AdvertiseRessource("LastAddedURLs", new object[] { value });
            }
        }

        public URL[] LastRemovedURLs
        {
            get { return lastRemovedURLs; }
            set
            {
                lastRemovedURLs = value;
                urlRegisterOutput.AdvertiseRessource("LastRemovedURLs", new object[] { value });
            }
        }

        public void RegisterURLs(params URL[] urls)
        {
            for (int i = 0; i < urls.Length; i++)
            {
                // Already-present URLs are skipped, yet LastAddedURLs below still reports the
                // whole input: with register {a}, RegisterURLs(a, b) leaves {a, b} and announces
                // {a, b}.
                if (!register.Contains(urls[i])) register.Add(urls[i]);
            }
            LastAddedURLs = urls;
        }

        public void UnRegisterURLs(params URL[] urls)
        {
            for (int i = 0; i < urls.Length; i++)
            {
                // List.Remove drops only the first matching entry and does nothing if the URL is
                // absent, but LastRemovedURLs still reports every argument.
                register.Remove(urls[i]);
            }
            LastRemovedURLs = urls;
        }

        public URL[] SearchRessource(string ressource)
        {
            List<URL> matchURLs = new List<URL>();
            foreach (URL url in register)
            {
                // Uses exact, case-sensitive string equality; matches come back in register order,
                // or as an empty array if none match.
                if (url.Ressource == ressource)
                {
                    matchURLs.Add(url);
                }
            }
            return matchURLs.ToArray();
        }
    }
}
