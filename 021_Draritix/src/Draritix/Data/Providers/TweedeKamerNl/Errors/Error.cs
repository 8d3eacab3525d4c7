/*
 * Holds an error's code and message as read from JSON, through plain backing fields with no
 * checks.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.TweedeKamerNl.Errors
{
    public class Error
    {

        #region Properties

        string _code;

        /// <summary>
        /// Both attributes give the key "code", so Newtonsoft.Json and System.Text.Json bind it
        /// alike; Message is paired the same way.
        /// </summary>
        [JsonProperty("code")]
        [JsonPropertyName("code")]
        public string Code
        {
            get
            {
                return _code;
            }

            set
            {
                _code = value;
            }
        }

        string _message;

        [JsonProperty("message")]
        [JsonPropertyName("message")]
        public string Message
        {
            get
            {
                return _message;
            }

            set
            {
                _message = value;
            }
        }

        #endregion Properties

    }
}
