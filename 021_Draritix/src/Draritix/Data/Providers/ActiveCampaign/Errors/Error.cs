using Newtonsoft.Json;
using System.Text;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.ActiveCampaign.Errors {
    /// <summary>
    /// ActiveCampaign Error information.
    /// </summary>
    public class Error
    {
        /// <summary>
        /// https://developers.activecampaign.com/reference/create-a-contact: 
        /// code
        /// string
        /// The specific error code
        /// Possible Values:
        /// field_missing
        /// field_invalid
        /// duplicate
        /// email_invalid
        /// </summary>
        internal const string ERROR_CODE_FIELD_MISSING = "field_missing";

        /// <summary>
        /// https://developers.activecampaign.com/reference/create-a-contact: 
        /// code
        /// string
        /// The specific error code
        /// Possible Values:
        /// field_missing
        /// field_invalid
        /// duplicate
        /// email_invalid
        /// </summary>
        internal const string ERROR_CODE_FIELD_INVALID = "field_invalid";

        /// <summary>
        /// https://developers.activecampaign.com/reference/create-a-contact: 
        /// code
        /// string
        /// The specific error code
        /// Possible Values:
        /// field_missing
        /// field_invalid
        /// duplicate
        /// email_invalid
        /// </summary>
        internal const string ERROR_CODE_DUPLICATE = "duplicate";


        /// <summary>
        /// https://developers.activecampaign.com/reference/create-a-contact: 
        /// code
        /// string
        /// The specific error code
        /// Possible Values:
        /// field_missing
        /// field_invalid
        /// duplicate
        /// email_invalid
        /// </summary>
        internal const string ERROR_CODE_EMAIL_INVALID = "email_invalid";


        /// <summary>
        /// https://developers.activecampaign.com/reference/error-handling: 
        /// title
        /// string
        /// A general title for the error
        /// </summary>
        [JsonProperty("title")]
        [JsonPropertyName("title")]
        public string Title { get; set; }

        /// <summary>
        /// https://developers.activecampaign.com/reference/error-handling: 
        /// detail
        /// string
        /// A detailed message describing the error
        /// </summary>
        [JsonProperty("detail")]
        [JsonPropertyName("detail")]
        public string Details { get; set; }

        /// <summary>
        /// https://developers.activecampaign.com/reference/error-handling: 
        /// code
        /// string
        /// The specific error code
        /// Possible Values:
        /// field_missing
        /// field_invalid
        /// duplicate
        /// email_invalid
        /// </summary>
        [JsonProperty("code")]
        [JsonPropertyName("code")]
        public string Code { get; set; }

        /// <summary>
        /// https://developers.activecampaign.com/reference/create-a-contact: 
        /// error
        /// string
        /// A sentence describing why the error occurred.
        /// </summary>
        [JsonProperty("error")]
        [JsonPropertyName("error")]
        public string? ErrorText { get; set; }

        /// <summary>
        /// https://developers.activecampaign.com/reference/create-a-contact: 
        /// source
        /// object
        ///  Show Child Attributes
        /// The location in the request that caused the error
        /// </summary>
        [JsonProperty("source")]
        [JsonPropertyName("source")]
        public Source? Source { get; set; }

        /// <summary>
        /// https://developers.activecampaign.com/reference/error-handling: formatted error message
        /// </summary>
        [JsonProperty("FormattedErrorMessage")]
        [JsonPropertyName("FormattedErrorMessage")]
        public string? FormattedErrorMessage {
            // Built anew on every read, and also written out under the "FormattedErrorMessage"
            // name by both serializers.
            get {
                string strippedPointer;

                // With no pointer, strippedPointer is null. The interpolations below then render
                // it as empty quotes, e.g. "Value missing for required column ''.".
                if (!string.IsNullOrEmpty(Source?.Pointer)) {
                    string pointer = Source.Pointer;

                    // Only this exact prefix is removed: "/data/attributes/email" becomes "email".
                    // Any other pointer is shown whole.
                    if (pointer.StartsWith("/data/attributes/")) {
                        strippedPointer = pointer.Substring("/data/attributes/".Length);
                    }
                    else {
                        strippedPointer = pointer;
                    }
                }
                else {
                    strippedPointer = null;
                }

                // 128 is only the starting capacity; the builder grows as needed.
                StringBuilder message = new StringBuilder(128);

                switch (Code) {
                    case ERROR_CODE_FIELD_MISSING:
                            message.Append($"Value missing for required column '{strippedPointer}'.");
                            break;

                    case ERROR_CODE_FIELD_INVALID:
                            message.Append($"Value invalid for column '{strippedPointer}'.");
                            break;

                    // An empty case label falls through, so duplicate errors get the same
                    // code-first text as unknown codes.
                    case ERROR_CODE_DUPLICATE:
                            // Schema for duplicate record error:
                            // "errors":[{"title":"Duplicate Record","detail":"A record already exists for that email address","code":"duplicate","error":"This email address already exists. (duplicate A record already exists for that email address) (HTTP 422)"}
                    default:
                            message.Append(Code);

                            // The pointer is added only when present, giving "code pointer: ".
                            if (!string.IsNullOrEmpty(strippedPointer)) {
                                message.Append(" ");
                                message.Append(strippedPointer);
                                message.Append(": ");
                            }

                            break;
                }

                // Title is always appended after a space. StringBuilder.Append skips a null
                // string, so a null Title adds nothing but the space. Example: code field_missing,
                // pointer "/data/attributes/email", title "Missing", detail "x" gives "Value
                // missing for required column 'email'. Missing (x)".
                message.Append(" ");
                message.Append(Title);

                if (!string.IsNullOrEmpty(Details)) {
                    message.Append(" (");
                    message.Append(Details);
                    message.Append(")");
                }

                // ErrorText, when present, always comes last.
                if (!string.IsNullOrEmpty(ErrorText)) {
                    message.Append(" ");
                    message.Append(ErrorText);
                }

                return message.ToString();
            }
        }
    }
}
