using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.ActiveCampaign.Errors
{
    /// <summary>
    /// Maps an error body that carries only a top-level "message".
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class ErrorMessageFormatAlternative
    {
        [JsonProperty("message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// Points at the request field an error refers to. FormattedErrorMessage uses it to name the
    /// column.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Source
    {
        [JsonProperty("pointer")]
        public string Pointer { get; set; }
    }

    /// <summary>
    /// One entry of the service's "errors" array. FormattedErrorMessage turns it into a single
    /// readable line.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Error
    {
        internal const string ERROR_CODE_FIELD_MISSING = "field_missing";
        internal const string ERROR_CODE_FIELD_INVALID = "field_invalid";
        internal const string ERROR_CODE_DUPLICATE     = "duplicate";

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("detail")]
        public string Details { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("error")]
        public string ErrorText { get; set; }

        [JsonProperty("source")]
        public Source Source { get; set; }

        public string FormattedErrorMessage
        {
            get {
              string field;
              if (!string.IsNullOrEmpty(Source?.Pointer))
              {
                var baseText = Source.Pointer;

                // "/data/attributes/email" gives field "email". Any other pointer is used whole.
                if (baseText.StartsWith("/data/attributes/"))
                {
                  field = baseText.Substring("/data/attributes/".Length);
                }
                else
                {
                  field = baseText;
                }
              }
              else
              {
                field = null;
              }

              var sb = new StringBuilder(128);

              // https://developer.activecampaign.com/page/service-level-errors
              switch (Code)
              {
                case ERROR_CODE_FIELD_MISSING:
                  sb.Append($"Value missing for required column '{field}'.");
                  
                  break;

                case ERROR_CODE_FIELD_INVALID:
                  sb.Append($"Value invalid for column '{field}'.");

                  break;

                case ERROR_CODE_DUPLICATE:
                default:
                  sb.Append(Code);

                  // For duplicate error the Source.Pointer is empty; so don't add it.
                  if (!string.IsNullOrEmpty(field))
                  {
                    sb.Append(" ");
                    sb.Append(field);
                    sb.Append(": ");
                  }

                  break;
              }

              // Title is appended unconditionally. StringBuilder appends nothing for a null Title,
              // leaving only the space.
              sb.Append(" ");
              sb.Append(Title);

              if (!string.IsNullOrEmpty(Details))
              {
                sb.Append(" (");
                sb.Append(Details);
                sb.Append(")");
              }

              if (!string.IsNullOrEmpty(ErrorText))
              {
                sb.Append(" ");
                sb.Append(ErrorText);
              }

              return sb.ToString();
            }
        }
    }

    /// <summary>
    /// Wrapper for the "errors" array. The list stays null when the key is absent.
    /// </summary>
    public class Message
    {
        [JsonProperty("errors")]
        public List<Error> Errors { get; set; }
    }
}
