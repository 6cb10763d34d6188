using System;

namespace Elements
{
    // All information that describe a Port.
    // Implements the weburl concept.
    public struct URL
    {
        string url; // The complete URL
        string module;  // The module name 
        string port;    // The Port name
        string ressource; // THe ressource that should be called or changed
        IPort device;    // to what port does this URL belong (can be null if it doesnt belong to an application)
        /// <summary>
        /// Never derived from the text; both constructors set it to true. A default(URL) has false
        /// here and null strings.
        /// </summary>
        bool isValid;    // false for an empty URL, that points to no ressource

        /// <summary>
        /// A struct constructor must assign every field before it may call an instance method,
        /// hence the empty strings before AssembleURL.
        /// </summary>
        public URL(string url, IPort device)
        {
            this.url = "";
            module = "";
            port = "";
            ressource = "";
            this.device = device;
            isValid = true;
            AssembleURL(url);
        }

        public URL(string module, string port, string ressource, IPort device)
        {
            url = "";
            this.module = module;
            this.port = port;
            this.ressource = ressource;
            this.device = device;
            isValid = true;
            AssembleURL();
        }

        private void AssembleURL()
        {
            // Always adds a leading slash. Example: module "m", port "p", ressource "r" gives
            // "/m/p/r".
            url = "/" + module + "/" + port + "/" + ressource;
        }

        private void AssembleURL(string url)
        {
            // The text is stored as given, so a URL built without a leading slash keeps it out of
            // FullURL. The property setters rebuild it with one.
            this.url = url;
            // the sting has 3 slashes that sepperate it into the name of the module the name of the 
            // port, and the name of the message; the leading slash is optional
            this.module = url.TrimStart('/').Split(new string[] { "/" }, 3, StringSplitOptions.None)[0]; // Very simple version. Usually there would be http statuses and locator codes
            this.port = url.TrimStart('/').Split(new string[] { "/" }, 3, StringSplitOptions.None)[1];   // but this will change later.
            this.ressource = url.TrimStart('/').Split(new string[] { "/" }, 3, StringSplitOptions.None)[2];  // Holds only the last part of the URL \..\..**\ The Method that should be called
        }

        // Returns the complete URL
        public string FullURL
        {
            set { AssembleURL(value); }
            get { return url; }
        }

        // Returns the Module name
        public string Module
        {
            set { module = value; AssembleURL(); }
            get { return module; }
        }

        // Returns the Port name
        public string Port
        {
            set { port = value; AssembleURL(); }
            get { return port; }
        }

        // Returns the method name
        public string Ressource
        {
            set { ressource = value; AssembleURL(); }
            get { return ressource; }
        }

        // Whether this URL points to a ressource
        public bool IsValid
        {
            set { isValid = value; }
            get { return isValid; }
        }

        //Returns the device, witch is associated witth this URL 
        public IPort Device
        {
            set { device = value; }
            get { return device; }
        }
    }
}
