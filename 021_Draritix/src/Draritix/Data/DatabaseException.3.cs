/*
 * Converts a provider exception whose message matches errormessageRegex into a DatabaseException.
 * The error code, text, kind and source data come from the provider's GetLastError. The parts
 * parsed from the original message are used when that call fails or returns empty values. The
 * original exception becomes the inner exception and is marked with the
 * draritix-exception-message-hide entry.
 */
using System;
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Database exception.
    /// </summary>
    [Serializable]
    public partial class DatabaseException : ValidationException
    {
        /// <summary>
        /// Returns false with a null newException when the message doesn't match the pattern; every
        /// matching message yields true and a new exception.
        /// </summary>
        private static bool TryToExceptionGetLastError(GlobalState globalState, ExecutionOptions executionOptions, AnsiSqlProviderBase me, SqlExecutionStep sqlExecutionStep, Connection connection, Exception exception, string defaultMessageCode, out DatabaseException newException)
        {
            string exceptionMessage = exception.Message;
            System.Text.RegularExpressions.Match match = errormessageRegex.Match(exceptionMessage);

            if (match.Success == true)
            {
                string exceptionMessageMessage = match.Groups["msg"] == null ? String.Empty : match.Groups["msg"].Value;
                string remainder = match.Groups["remainder"] == null ? String.Empty : match.Groups["remainder"].Value;

                string lastErrorMessageCode;
                string lastErrorMessage;
                string lastErrorRemainder;
                string lastErrorKindRequest;
                string lastErrorSourceData;

                // A failing GetLastError must not hide the original error, so both catch branches
                // rebuild the details from the parsed message plus the secondary error's text.
                try
                {
                    me.GetLastError(globalState, executionOptions, connection, sqlExecutionStep, out lastErrorMessageCode, out lastErrorMessage, out lastErrorKindRequest, out lastErrorRemainder, out lastErrorSourceData);
                }
                catch (ValidationException getLastErrorException)
                {
                    // Example: a parsed msg of "deadlock" and a secondary error "no session" give
                    // "deadlock\nno session", with code and kind taken from the secondary
                    // exception.
                    lastErrorMessage      = exceptionMessageMessage + "\n" + getLastErrorException.ErrorMessage;
                    lastErrorRemainder    = remainder;
                    lastErrorMessageCode  = getLastErrorException.MessageCode;
                    lastErrorKindRequest  = getLastErrorException.KindRequest;
                    lastErrorSourceData   = null;
                }
                catch (Exception getLastErrorException)
                {
                    lastErrorMessage      = exceptionMessageMessage + "\n" + getLastErrorException.Message;
                    lastErrorRemainder    = remainder;
                    lastErrorMessageCode  = null;
                    lastErrorKindRequest  = null;
                    lastErrorSourceData   = null;
                }

                // A successful GetLastError that reports no text or remainder falls back to the
                // values parsed from the original message.
                if (string.IsNullOrEmpty(lastErrorMessage))
                {
                    lastErrorMessage = exceptionMessageMessage;
                }

                if (string.IsNullOrEmpty(lastErrorRemainder))
                {
                    lastErrorRemainder = remainder;
                }

                exception.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-exception-message-hide", true);

                // Code precedence: GetLastError's code, then a non-empty defaultMessageCode, then
                // the generic "itgendex001".
                if (string.IsNullOrEmpty(lastErrorMessageCode))
                {
                    if (string.IsNullOrEmpty(defaultMessageCode))
                    {
                        lastErrorMessageCode = "itgendex001";
                    }
                    else
                    {
                        lastErrorMessageCode = defaultMessageCode;
                    }
                }

                newException =
                    new DatabaseException
                    (
                        globalState,
                        executionOptions,
                        lastErrorMessageCode,
                        lastErrorMessage,
                        lastErrorKindRequest,
                        lastErrorRemainder,
                        lastErrorSourceData,
                        exception
                    );

                return true;
            }

            newException = null;

            return false;
        }
    }
}
