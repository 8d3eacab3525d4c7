/*
 * Error model with three snake_case string properties, error, error_description and error_uri.
 * Each is pinned to its JSON key by PropertyName, and each is null when its key is absent.
 */
using System.Diagnostics;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.VismaNet.Errors
{
    public class Error
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string errorField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string error_descriptionField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string error_uriField;

        /// <summary>
        /// PropertyName keeps the key fixed even if the property is renamed; the lowercase property
        /// name simply mirrors the key.
        /// </summary>
        [JsonProperty(PropertyName = "error")]
        public string error
        {
            get
            {
                return errorField;
            }
            set
            {
                errorField = value;
            }
        }

        /// <summary>
        /// A missing description leaves null, so check it before showing it to users.
        /// </summary>
        [JsonProperty(PropertyName = "error_description")]
        public string error_description
        {
            get
            {
                return error_descriptionField;
            }
            set
            {
                error_descriptionField = value;
            }
        }

        [JsonProperty(PropertyName = "error_uri")]
        public string error_uri
        {
            get
            {
                return error_uriField;
            }
            set
            {
                error_uriField = value;
            }
        }
    }
}
