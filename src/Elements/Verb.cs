namespace Elements
{
    // Describes the variables that are potentially send from A to B
    public enum Verb
    {
        GET = 1,
        POST = 2,
        PUT = 3,
        /// <summary>
        /// The aliases share values, so Verb.Get == Verb.GET, and a switch cannot list both as
        /// separate cases.
        /// </summary>
        Get = GET, // reads a value
        Set = PUT, // sets a value
    }
}
