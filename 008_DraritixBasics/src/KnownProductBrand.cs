namespace Draritix.Basics
{
    public enum KnownProductBrand
    {
        /// <summary>
        /// The values are implicit and follow declaration order. Inserting a brand shifts every
        /// later value, CyteMex included.
        /// </summary>
        Zenlalix,

        /// <summary>
        /// https://www.exact.com
        /// </summary>
        Exact,

        /// <summary>
        /// Naming the same brand elsewhere uses different identifiers, such as the
        /// Draritix-prefixed provider codes.
        /// </summary>
        Draritix,

        /// <summary>
        /// https://www.cytemex.nl
        /// </summary>
        CyteMex,
        Microsoft,
        DataDirect,
        Zipowl,
        DataAssistInsurance,
    }
}
