/*
 * Models an error object read or written by Newtonsoft.Json, mapping each snake_case JSON member
 * onto a string or int property backed by its own private field. The properties do no checks or
 * conversion, so whatever the serializer sets is returned unchanged. Every member uses
 * Required.Default, so any of them may be missing from the JSON without the serializer raising an
 * error.
 */
using System.Diagnostics;
using DRABEDEX;

namespace Draritix.Data.Providers.Chargebee.Errors
{
    [QVX(0), HVX(1)]
    public class Error
    {
        /// <summary>
        /// Each backing field is hidden from the debugger, so a watch window shows only the
        /// property and not the same value twice.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string message;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string type;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string apiErrorCode;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string param;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string errorCode;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string errorMsg;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string errorParam;
        
        /// <summary>
        /// Because this is a plain int, a response without "http_status_code" leaves it at 0, so 0
        /// means the code was not supplied.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int httpStatusCode;
        
        /// <summary>
        /// Leaves every string null and the status code 0 until the serializer or a caller sets
        /// them.
        /// </summary>
        public Error()
        {
        }
        
        /// <summary>
        /// "message" and "error_msg" are separate members kept in separate fields, and nothing here
        /// copies one into the other. A caller wanting the text should check both, as with "param"
        /// and "error_param" and with "api_error_code" and "error_code".
        /// </summary>
        [Newtonsoft.Json.JsonProperty("message", Required = Newtonsoft.Json.Required.Default)]
        public string Message
        {
            get
            {
                return this.message;
            }
            set
            {
                this.message = value;
            }
        }
        
        [Newtonsoft.Json.JsonProperty("type", Required = Newtonsoft.Json.Required.Default)]
        public string Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }
        
        [Newtonsoft.Json.JsonProperty("api_error_code", Required = Newtonsoft.Json.Required.Default)]
        public string ApiErrorCode
        {
            get
            {
                return this.apiErrorCode;
            }
            set
            {
                this.apiErrorCode = value;
            }
        }
        
        [Newtonsoft.Json.JsonProperty("param", Required = Newtonsoft.Json.Required.Default)]
        public string Param
        {
            get
            {
                return this.param;
            }
            set
            {
                this.param = value;
            }
        }
        
        [Newtonsoft.Json.JsonProperty("error_code", Required = Newtonsoft.Json.Required.Default)]
        public string ErrorCode
        {
            get
            {
                return this.errorCode;
            }
            set
            {
                this.errorCode = value;
            }
        }
        
        [Newtonsoft.Json.JsonProperty("error_msg", Required = Newtonsoft.Json.Required.Default)]
        public string ErrorMsg
        {
            get
            {
                return this.errorMsg;
            }
            set
            {
                this.errorMsg = value;
            }
        }
        
        [Newtonsoft.Json.JsonProperty("error_param", Required = Newtonsoft.Json.Required.Default)]
        public string ErrorParam
        {
            get
            {
                return this.errorParam;
            }
            set
            {
                this.errorParam = value;
            }
        }
        
        [Newtonsoft.Json.JsonProperty("http_status_code", Required = Newtonsoft.Json.Required.Default)]
        public int HttpStatusCode
        {
            get
            {
                return this.httpStatusCode;
            }
            set
            {
                this.httpStatusCode = value;
            }
        }
    }
}
