/*
 * Holds four strings read from matching JSON keys through Newtonsoft.Json; each is stored
 * verbatim, and a key missing from the input leaves its property null.
 */
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Salesforce.Metadata.Fields
{
    public class Urls
    {
        [JsonProperty("rowTemplate")]
        public string rowTemplate
        {
            get;
            set;
        }

        [JsonProperty("defaultValues")]
        public string defaultValues
        {
            get;
            set;
        }

        [JsonProperty("describe")]
        public string describe
        {
            get;
            set;
        }

        [JsonProperty("sobject")]
        public string sobject
        {
            get;
            set;
        }
    }
}
