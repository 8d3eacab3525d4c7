/*
 * Builds the JSON body returned when an API call fails, readable by both Newtonsoft.Json and
 * System.Text.Json because every serialized property carries both attribute sets with identical
 * names. The default constructor gives each instance a fresh Uid. The exception-based constructor
 * chains to it, then copies details out of a ValidationException or, for any other exception,
 * keeps only its message. The field-based constructor takes the details explicitly and fills pool
 * identity and request id from the execution options. FullMessage renders a one-line text form
 * that is excluded from serialization.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json.Serialization;
using static Draritix.Basics.ExtensionMethods;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// API error response formatter.
    /// </summary>
    public class ApiErrorResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApiErrorResponse"/> class.
        /// </summary>
        public ApiErrorResponse()
        {
            // Set first so the parameterless path, used by deserializers and by both other
            // constructors through this(), starts with a unique id; the other constructors may
            // then replace it.
            Uid = Guid.NewGuid();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiErrorResponse"/> class.
        /// </summary>
        /// <param name="owner">Mandatory session execution context.</param>
        /// <param name="executionOptions">Optional further execution options.</param>
        /// <param name="sqlExecutionStep">Mandatory data to better track the errors.</param>
        /// <param name="ex">Exception raised.</param>
        /// <param name="onlineHelpTips">Optional online help tips.</param>
        public ApiErrorResponse(
            GlobalState owner,
            ExecutionOptions? executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Exception ex,
            List<OnlineHelpTip>? onlineHelpTips) : this()
        {
            // Resolved before the type check so both branches share it; the helper receives owner,
            // options and a fixed code string.
            MessageCode = ex.GetMessageCode(owner, executionOptions, "itgenaee001");

            OnlineHelpTips = onlineHelpTips;

            // A ValidationException carries structured details that are copied field by field; any
            // other exception contributes only its Message.
            if (ex is ValidationException vex)
            {
                Message = vex.ErrorMessage;
                KindRequest = vex.KindRequest;
                Uid = vex.Uid;
                NK = vex.NaturalKey;
                IsRecoverable = vex.IsRecoverable;
                Parameter1 = vex.Parameter1;
                Parameter2 = vex.Parameter2;
                Parameter3 = vex.Parameter3;
                Parameter4 = vex.Parameter4;
                Parameter5 = vex.Parameter5;
                // The exception's own pool identity wins, and the options value is used only when
                // the exception has none: null on the exception and "p1" in the options gives
                // "p1".
                PoolIdentityId = vex.PoolIdentityId ?? executionOptions?.PoolIdentityId;
                TypeCode = vex.TypeCode;
                // The request id comes only from the options, never from the exception.
                RequestId = executionOptions?.RequestId;
                PartitionCode = vex.GetPartitionCode(owner, executionOptions);
            }
            else
            {
                Message = ex.Message;
                KindRequest = null;
                // Overwrites the Guid set by the default constructor, so responses for plain
                // exceptions serialize Uid as null.
                Uid = null;
                NK = null;
                IsRecoverable = null;
                Parameter1 = null;
                Parameter2 = null;
                Parameter3 = null;
                Parameter4 = null;
                Parameter5 = null;
                PoolIdentityId = null;
                TypeCode = null;
                // Stays null here even when the options carry a request id.
                RequestId = null;
                PartitionCode = null;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiErrorResponse"/> class.
        /// </summary>
        /// <param name="owner">Mandatory session execution context.</param>
        /// <param name="executionOptions">Optional further execution options.</param>
        /// <param name="sqlExecutionStep">Mandatory data to better track the errors.</param>
        /// <param name="typeCode">Type of object, often equal to entity name, but may be a foreign entity.</param>
        /// <param name="uid">Unique identifier of the object.</param>
        /// <param name="messageCode">Message code of the error.</param>
        /// <param name="message">Complete error message.</param>
        /// <param name="kindRequest">Kind of the request, e.g. Update, Insert or Delete.</param>
        /// <param name="naturalKey">Natural key of the subject.</param>
        public ApiErrorResponse(
            GlobalState owner,
            ExecutionOptions? executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Guid uid,
            string messageCode,
            string message,
            string? kindRequest,
            string naturalKey,
            string typeCode) : this()
        {
            Uid = uid;
            MessageCode = messageCode;
            Message = message;
            KindRequest = kindRequest;
            NK = naturalKey;
            TypeCode = typeCode;
            // Both values stay null when no execution options are given.
            PoolIdentityId = executionOptions?.PoolIdentityId;
            RequestId = executionOptions?.RequestId;

            // Validation-only details are cleared, and this constructor never attaches help tips.
            IsRecoverable = null;
            Parameter1 = null;
            Parameter2 = null;
            Parameter3 = null;
            Parameter4 = null;
            Parameter5 = null;
            PartitionCode = null;
            OnlineHelpTips = null;
        }

        [JsonProperty("Uid")]
        [JsonPropertyName("Uid")]
        public Guid? Uid { get; set; }

        [JsonProperty("NK")]
        [JsonPropertyName("NK")]
        public string? NK { get; set; }

        [JsonProperty("IsRecoverable")]
        [JsonPropertyName("IsRecoverable")]
        public bool? IsRecoverable { get; set; }

        [JsonProperty("MessageCode")]
        [JsonPropertyName("MessageCode")]
        public string MessageCode { get; set; } = null!;

        [JsonProperty("KindRequest")]
        [JsonPropertyName("KindRequest")]
        public string? KindRequest { get; set; }

        [JsonProperty("Message")]
        [JsonPropertyName("Message")]
        public string Message { get; set; } = null!;

        /// <summary>
        /// Ignored by both serializers, so it is available only to code that reads it, for example
        /// for logging. Uid is appended as an object, so a null Uid adds nothing, and KindRequest
        /// is appended after a space only when it is non-empty. Example: Uid g, MessageCode "E1",
        /// Message "Bad" and KindRequest "Update" give "g - E1: Bad Update"; with KindRequest null
        /// the text ends at "Bad".
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string FullMessage
        {
            get
            {
                var result = new StringBuilder(200);

                _ = result.Append(Uid);
                _ = result.Append(" - ");
                _ = result.Append(MessageCode);
                _ = result.Append(": ");
                _ = result.Append(Message);

                if (!string.IsNullOrEmpty(KindRequest))
                {
                    _ = result.Append(" ");
                    _ = result.Append(KindRequest);
                }

                return result.ToString();
            }
        }

        [JsonProperty("PoolIdentityId")]
        [JsonPropertyName("PoolIdentityId")]
        public string? PoolIdentityId { get; set; }

        [JsonProperty("TypeCode")]
        [JsonPropertyName("TypeCode")]
        public string? TypeCode { get; set; }

        [JsonProperty("PartitionCode")]
        [JsonPropertyName("PartitionCode")]
        public string? PartitionCode { get; set; }

        [JsonProperty("RequestId")]
        [JsonPropertyName("RequestId")]
        public string? RequestId { get; set; }

        [JsonProperty("Parameter1")]
        [JsonPropertyName("Parameter1")]
        public string? Parameter1 { get; set; }

        [JsonProperty("Parameter2")]
        [JsonPropertyName("Parameter2")]
        public string? Parameter2 { get; set; }

        [JsonProperty("Parameter3")]
        [JsonPropertyName("Parameter3")]
        public string? Parameter3 { get; set; }

        [JsonProperty("Parameter4")]
        [JsonPropertyName("Parameter4")]
        public string? Parameter4 { get; set; }

        [JsonProperty("Parameter5")]
        [JsonPropertyName("Parameter5")]
        public string? Parameter5 { get; set; }

        [JsonProperty("OnlineHelpTips")]
        [JsonPropertyName("OnlineHelpTips")]
        public List<OnlineHelpTip>? OnlineHelpTips { get; set; }

        /// <summary>
        /// Get-only with an initializer, so it always holds this class's full name and is written
        /// out on serialization but not read back.
        /// </summary>
        [JsonProperty("MetadataType")]
        [JsonPropertyName("MetadataType")]
        public string? MetadataType { get; } = typeof(ApiErrorResponse).FullName;
    }
}
