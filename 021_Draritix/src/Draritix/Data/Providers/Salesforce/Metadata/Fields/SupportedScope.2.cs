/*
 * Pairs a label with a name as two strings mapped by Newtonsoft.Json attributes, with no further
 * logic.
 */
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Salesforce.Metadata.Fields
{
    public class SupportedScope
    {
        [JsonProperty("label")]
        public string label
        {
            get;
            set;
        }

        [JsonProperty("name")]
        public string name
        {
            get;
            set;
        }
    }
}
