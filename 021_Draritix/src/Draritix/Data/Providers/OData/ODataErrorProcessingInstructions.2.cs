/*
 * Carries an error returned by an OData service, as either a version 3 or a version 4 error body,
 * together with the caller's decisions on how to handle it: whether the service is overloaded,
 * whether the failure is recoverable or can be ignored, and a backoff window. Each constructor
 * stores one error and sets the other to null, so `Label`, `GetException` and the two
 * `Complete...` methods act on whichever error is present. Because all constructors set the
 * backoff times to zero, set them through the properties before calling `GetOverloadException`.
 */
using System;

using Draritix.Basics;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Instructions about contents of error received from OData service.
    /// </summary>
    public class ODataErrorProcessingInstructions
    {
        public OData3Error oData3Error
        {
            get;
            set;
        }

        public OData4Error oData4Error
        {
            get;
            set;
        }

        public bool IsApiOverload
        {
            get;
            set;
        }

        public bool IsRecoverable
        {
            get;
            set;
        }

        /// <summary>
        /// Only the single-argument version 3 constructor leaves this null; the other constructors
        /// always store true or false.
        /// </summary>
        public bool? IsIgnorable
        {
            get;
            set;
        }

        public long MinimumBackoffTimeMs
        {
            get;
            set;
        }

        public long MaximumBackoffTimeMs
        {
            get;
            set;
        }

        public object Label
        {
            get
            {
                // The version 3 error is checked first, so if both errors were assigned through
                // the setters, the version 3 label wins.
                if (oData3Error != null)
                {
                    return oData3Error.Label;
                }
                else if (oData4Error != null)
                {
                    return oData4Error.Label;
                }
                else
                {
                    // When no error is held, the label falls back to "-" instead of null.
                    return "-";
                }
            }
        }

        public ODataErrorProcessingInstructions(OData3Error oData3Error)
        {
            this.oData3Error = oData3Error;
            this.oData4Error = null;

            IsApiOverload = false;
            IsRecoverable = false;
            IsIgnorable = null;
            MinimumBackoffTimeMs = 0;
            MaximumBackoffTimeMs = 0;
        }

        public ODataErrorProcessingInstructions(OData3Error oData3Error, bool isApiOverload, bool isRecoverable, bool isIgnorable = false)
        {
            this.oData3Error = oData3Error;
            this.oData4Error = null;

            IsApiOverload = isApiOverload;
            IsRecoverable = isRecoverable;
            IsIgnorable = isIgnorable;
            MinimumBackoffTimeMs = 0;
            MaximumBackoffTimeMs = 0;
        }

        public ODataErrorProcessingInstructions(OData4Error oData4Error, bool isApiOverload = false, bool isRecoverable = false, bool isIgnorable = false)
        {
            this.oData3Error = null;
            this.oData4Error = oData4Error;

            IsApiOverload = isApiOverload;
            IsRecoverable = isRecoverable;
            IsIgnorable = isIgnorable;
            MinimumBackoffTimeMs = 0;
            MaximumBackoffTimeMs = 0;
        }

        /// <summary>
        /// The backoff window is read when this is called, so any later change to the two
        /// properties does not affect an exception that has already been built.
        /// </summary>
        public ApiOverloadException GetOverloadException(GlobalState owner, ExecutionOptions executionOptions, string validationName, string errorMessage = null, string kindRequest = null, string stackTrace = null, string nk = null, Exception innerException = null)
        {
            return new ApiOverloadException(owner, executionOptions, validationName, errorMessage, kindRequest, stackTrace, nk, innerException, MinimumBackoffTimeMs, MaximumBackoffTimeMs);
        }

        public Exception GetException(GlobalState owner, ExecutionOptions executionOptions, string naturalKey)
        {
            // A version 3 error yields an exception only when its message text is non-empty.
            // Otherwise control moves on to the version 4 check.
            if (!string.IsNullOrEmpty(this?.oData3Error?.Error?.Message?.Value))
            {
                var messageCode = oData3Error.Error.Code;

                // An empty or null service code is replaced by a fixed fallback code, so the
                // exception always carries a message code.
                if (string.IsNullOrEmpty(messageCode))
                {
                    messageCode = "itgenoda146";
                }

                return
                    new ValidationException(owner, executionOptions, messageCode, oData3Error.Error.Message.Value, null, null, naturalKey);
            }

            if (!string.IsNullOrEmpty(this?.oData4Error?.Error?.Message))
            {
                var messageCode = oData4Error.Error.Code;

                if (string.IsNullOrEmpty(messageCode))
                {
                    messageCode = "itgenoda360";
                }

                return
                    new ValidationException(owner, executionOptions, messageCode, oData4Error.Error.Message, null, null, naturalKey);
            }

            // Returns null when neither error has a message, so callers must handle a null result
            // rather than throw it.
            return null;
        }

        /// <summary>
        /// Only the error that is present receives the key. The null-conditional calls make both
        /// lines safe no-ops for the absent one.
        /// </summary>
        public void CompleteNaturalKey(string naturalKey)
        {
            oData3Error?.CompleteNaturalKey(naturalKey);
            oData4Error?.CompleteNaturalKey(naturalKey);
        }

        public void CompleteErrorCode(string messageCode, bool force)
        {
            oData3Error?.CompleteMessageCode(messageCode, force);
            oData4Error?.CompleteMessageCode(messageCode, force);
        }
    }
}
