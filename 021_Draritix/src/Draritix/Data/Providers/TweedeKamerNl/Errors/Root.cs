/*
 * Wraps an Error under the JSON key "error" for either serializer; when a body lacks that key,
 * Error stays null.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.TweedeKamerNl.Errors
{
    public class Root
    {

        #region Properties

        Error _error;

        [JsonProperty("error")]
        [JsonPropertyName("error")]
        public Error Error
        {
            get
            {
                return _error;
            }

            set
            {
                _error = value;
            }
        }

        #endregion Properties
    }
}
