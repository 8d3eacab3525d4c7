using System.Collections.Generic;

namespace Draritix.Data.Providers.Moneybird
{
    /// <summary>
    /// Members of the provider that its fragments use and that no file declares, written from their callers.
    /// </summary>
    public partial class MoneybirdProvider
    {
        /// <summary>
        /// The key:value terms of the filter parameter of a request, in the order they are sent (BuildFilterParameter, ReplaceTerm).
        /// </summary>
        private struct FilterTerms
        {
            internal List<KeyValuePair<string, string>> terms;
        }
    }
}
