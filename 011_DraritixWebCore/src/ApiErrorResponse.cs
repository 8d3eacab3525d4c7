using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Web.Core
{
    /// <summary>
    /// The body of an error answer in the ApiErrorResponse JSON format, with Pascal-cased keys.
    /// </summary>
    public class ApiErrorResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApiErrorResponse"/> class.
        /// </summary>
        /// <param name="owner">Mandatory session execution context.</param>
        /// <param name="executionOptions">Optional further execution options.</param>
        /// <param name="sqlExecutionStep">Optional data to better track the errors.</param>
        /// <param name="uid">Unique identifier of the error.</param>
        /// <param name="messageCode">Message code of the error.</param>
        /// <param name="message">Complete error message.</param>
        /// <param name="kindRequest">Kind of the request or a hint.</param>
        /// <param name="naturalKey">Natural key of the subject.</param>
        /// <param name="typeCode">Type of the subject.</param>
        /// <param name="url">The URL or path of the request.</param>
        /// <param name="isRecoverable">Whether the caller may retry.</param>
        public ApiErrorResponse(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Guid uid,
            string messageCode,
            string message,
            string kindRequest,
            string naturalKey,
            string typeCode,
            string url,
            bool? isRecoverable = null)
        {
            Uid = uid;
            MessageCode = messageCode;
            Message = message;
            KindRequest = kindRequest;
            NaturalKey = naturalKey;
            TypeCode = typeCode;
            Url = url;
            IsRecoverable = isRecoverable;
            PoolIdentityId = executionOptions?.PoolIdentityId;
            RequestId = executionOptions?.RequestId;
        }

        /// <summary>
        /// The error answer of an exception: the values of a validation exception, else only its code and message.
        /// </summary>
        /// <param name="ex">The exception answered.</param>
        /// <param name="onlineHelpTips">Tips of the online help for the error.</param>
        /// <param name="url">The URL or path of the request.</param>
        public ApiErrorResponse(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Exception ex,
            List<OnlineHelpTip> onlineHelpTips,
            string url)
        {
            MessageCode = ex.GetMessageCode(owner, executionOptions, "itgenaee001");
            Message = ex.Message;
            OnlineHelpTips = onlineHelpTips;
            Url = url;

            if (ex is ValidationException vex)
            {
                Message = vex.ErrorMessage;
                KindRequest = vex.KindRequest;
                Uid = vex.Uid;
                NaturalKey = vex.NaturalKey;
                TypeCode = vex.TypeCode;
                IsRecoverable = vex.IsRecoverable;
                PoolIdentityId = vex.PoolIdentityId ?? executionOptions?.PoolIdentityId;
                RequestId = executionOptions?.RequestId;
            }
        }

        [JsonPropertyName("MetadataType")]
        public string MetadataType { get; } = typeof(ApiErrorResponse).FullName;

        [JsonPropertyName("Uid")]
        public Guid? Uid { get; set; }

        [JsonPropertyName("MessageCode")]
        public string MessageCode { get; set; }

        [JsonPropertyName("Message")]
        public string Message { get; set; }

        [JsonPropertyName("KindRequest")]
        public string KindRequest { get; set; }

        [JsonPropertyName("NaturalKey")]
        public string NaturalKey { get; set; }

        [JsonPropertyName("TypeCode")]
        public string TypeCode { get; set; }

        [JsonPropertyName("IsRecoverable")]
        public bool? IsRecoverable { get; set; }

        [JsonPropertyName("RetryAfterSec")]
        public int? RetryAfterSec { get; set; }

        [JsonPropertyName("PoolIdentityId")]
        public string PoolIdentityId { get; set; }

        [JsonPropertyName("RequestId")]
        public string RequestId { get; set; }

        [JsonPropertyName("SessionId")]
        public string SessionId { get; set; }

        [JsonPropertyName("Url")]
        public string Url { get; set; }

        [JsonPropertyName("HelpUrl")]
        public string HelpUrl { get; set; }

        [JsonPropertyName("OnlineHelpTips")]
        public List<OnlineHelpTip> OnlineHelpTips { get; set; }
    }
}
