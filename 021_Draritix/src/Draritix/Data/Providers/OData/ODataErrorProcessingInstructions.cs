using System;

using Draritix.Basics;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Instructions for OData processing.
    /// </summary>
    public class ODataErrorProcessingInstructions
    {
        /// <summary>
        /// OData 3 error.
        /// </summary>
        private OData3Error _oData3Error;
        /// <summary>
        /// OData 4 error.
        /// </summary>
        private OData4Error _oData4Error;

        /// <summary>
        /// Indication if error seems to be an overload of the API.
        /// </summary>
        private bool _isApiOverload;
        /// <summary>
        /// Indication if the user should have offered a retry button.
        /// </summary>
        private bool _isRecoverable;
        /// <summary>
        /// Indicates if the error is unrecoverable by design. Perhaps a license issue.
        /// </summary>
        private bool _isNeverRecoverable;
        /// <summary>
        /// Indication if the running of the request can ignore failure and continue with a warning.
        /// </summary>
        private bool? _isIgnorable;

        /// <summary>
        /// Minimum backoff time in milliseconds.
        /// </summary>
        private double _minimumBackoffTimeMs;

        /// <summary>
        /// Maximum backoff time in milliseconds.
        /// </summary>
        private double _maximumBackoffTimeMs;

        /// <summary>
        /// OData 3 error.
        /// </summary>
        public OData3Error oData3Error
        {
            get => _oData3Error;
            set => _oData3Error = value;
        }

        /// <summary>
        /// OData 4 error.
        /// </summary>
        public OData4Error oData4Error
        {
            get => _oData4Error;
            set => _oData4Error = value;
        }

        /// <summary>
        /// Indication if error seems to be an overload of the API.
        /// </summary>
        public bool IsApiOverload
        {
            get => _isApiOverload;
            set => _isApiOverload = value;
        }

        /// <summary>
        /// Indication if the user should have offered a retry button.
        /// </summary>
        public bool IsRecoverable
        {
            get => _isRecoverable;
            set => _isRecoverable = value;
        }

        /// <summary>
        /// Indicates if the error is unrecoverable by design. Perhaps a license issue.
        /// </summary>
        public bool IsNeverRecoverable
        {
            get => _isNeverRecoverable;
            set => _isNeverRecoverable = value;
        }

        /// <summary>
        /// Indication if the running of the request can ignore failure and continue with a warning.
        /// </summary>
        public bool? IsIgnorable
        {
            get => _isIgnorable;
            set => _isIgnorable = value;
        }

        /// <summary>
        /// Minimum time to backoff in milliseconds.
        /// </summary>
        public double MinimumBackoffTimeMs
        {
            get => _minimumBackoffTimeMs;
            set => _minimumBackoffTimeMs = value;
        }

        /// <summary>
        /// Maximum time to backoff in milliseconds.
        /// </summary>
        public double MaximumBackoffTimeMs
        {
            get => _maximumBackoffTimeMs;
            set => _maximumBackoffTimeMs = value;
        }

        /// <summary>
        /// Short unique description. If none found: '-'.
        /// </summary>
        public object Label
        {
            get
            {
                // The OData 3 error wins when both are set. The constructors set only one, so this
                // matters only after a property assignment. With neither set the label is '-'.
                if (oData3Error != null)
                {
                    return oData3Error.Label;
                }

                if (oData4Error != null)
                {
                    return oData4Error.Label;
                }

                return "-";
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oData3Error">OData 3 error if any; <c>null</c> otherwise.</param>
        public ODataErrorProcessingInstructions(OData3Error oData3Error)
        {
            // IsNeverRecoverable is never set by any constructor, so it stays false until
            // assigned.
            this.oData3Error = oData3Error;
            oData4Error = null;

            IsApiOverload = false;
            IsRecoverable = false;
            // Null here means no decision was made about ignoring. The other constructors always
            // store true or false.
            IsIgnorable = null;
            // Backoff times start at zero in every constructor. Assign them through the properties
            // before calling GetOverloadException.
            MinimumBackoffTimeMs = 0;
            MaximumBackoffTimeMs = 0;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oData3Error">OData 3 error if any; <c>null</c> otherwise.</param>
        /// <param name="isApiOverload">Indication if error seems to be an overload of the API.</param>
        /// <param name="isRecoverable">Indication if the user should have offered a retry button.</param>
        /// <param name="isIgnorable">Indication if the running of the request can ignore failure and continue with a warning.</param>
        public ODataErrorProcessingInstructions(OData3Error oData3Error, bool isApiOverload, bool isRecoverable, bool isIgnorable)
        {
            this.oData3Error = oData3Error;
            oData4Error = null;
            IsApiOverload = isApiOverload;
            IsRecoverable = isRecoverable;
            IsIgnorable = isIgnorable;
            MinimumBackoffTimeMs = 0;
            MaximumBackoffTimeMs = 0;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oData4Error">OData 4 error if any; <c>null</c> otherwise.</param>
        /// <param name="isApiOverload">Indication if error seems to be an overload of the API.</param>
        /// <param name="isRecoverable">Indication if the user should have offered a retry button.</param>
        /// <param name="isIgnorable">Indication if the running of the request can ignore failure and continue with a warning.</param>
        public ODataErrorProcessingInstructions(OData4Error oData4Error, bool isApiOverload = false, bool isRecoverable = false, bool isIgnorable = false)
        {
            oData3Error = null;
            this.oData4Error = oData4Error;
            IsApiOverload = isApiOverload;
            IsRecoverable = isRecoverable;
            IsIgnorable = isIgnorable;
            MinimumBackoffTimeMs = 0;
            MaximumBackoffTimeMs = 0;
        }

        /// <summary>
        /// Gets the overload exception for this result.
        /// </summary>
        public ApiOverloadException GetOverloadException(GlobalState owner, ExecutionOptions executionOptions, string validationName, string errorMessage = null, string kindRequest = null, string stackTrace = null, string naturalKey = null, Exception innerException = null)
        {
            // The backoff values are read at the time of the call, so later changes to this
            // instance do not reach an exception already created.
            return new ApiOverloadException(
                owner,
                executionOptions,
                validationName,
                errorMessage,
                kindRequest,
                stackTrace,
                naturalKey,
                innerException,
                MinimumBackoffTimeMs,
                MaximumBackoffTimeMs);
        }

        /// <summary>
        /// Validation exception if pertinent to this result; <c>null</c> otherwise.
        /// </summary>
        /// <returns>Relevant exception.</returns>
        public Exception GetException(GlobalState owner, ExecutionOptions executionOptions, string naturalKey)
        {
            // An exception comes only from an error with non-empty message text. An error object
            // with an empty message falls through. OData 3 is checked first, so it wins when both
            // are set.
            if (!string.IsNullOrEmpty(this?.oData3Error?.Error?.Message?.Value))
            {
                var code = oData3Error.Error.Code;

                // A missing code falls back to a fixed code, so the exception always carries one.
                // The OData 4 branch uses a different fixed code.
                if (string.IsNullOrEmpty(code))
                {
                    code = "itgenoda146";
                }

                return new ValidationException(
                        owner,
                        executionOptions,
                        code,
                        oData3Error.Error.Message.Value,
                        naturalKey: naturalKey);
            }

            if (!string.IsNullOrEmpty(this?.oData4Error?.Error?.Message))
            {
                var code = oData4Error.Error.Code;

                if (string.IsNullOrEmpty(code))
                {
                    code = "itgenoda360";
                }

                return new ValidationException(
                        owner,
                        executionOptions,
                        code,
                        oData4Error.Error.Message,
                        naturalKey: naturalKey);
            }

            // Null when there is no error, or no error has message text. Callers must treat null
            // as nothing to report.
            return null;
        }

        /// <summary>
        /// Complete the missing natural key by overriding it.
        /// </summary>
        /// <param name="naturalKey">Natural key.</param>
        public void CompleteNaturalKey(string naturalKey)
        {
            // Each error is completed only if present. With no error this does nothing.
            oData3Error?.CompleteNaturalKey(naturalKey);
            oData4Error?.CompleteNaturalKey(naturalKey);
        }

        /// <summary>
        /// Complete the missing error code by overriding it.
        /// </summary>
        /// <param name="messageCode">Message code.</param>
        /// <param name="force">Enforce the code.</param>
        public void CompleteErrorCode(string messageCode, bool force)
        {
            // The message code and force flag are passed to whichever error is present. With no
            // error this does nothing.
            oData3Error?.CompleteMessageCode(messageCode, force);
            oData4Error?.CompleteMessageCode(messageCode, force);
        }
    }
}
