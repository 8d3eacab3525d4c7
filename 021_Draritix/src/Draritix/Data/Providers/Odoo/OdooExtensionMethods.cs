/*
 * Turns a JSON-RPC response from an Odoo server into either a debug trace or a thrown
 * DraritixSqlException. A response without an error only produces the trace. An error is sorted by
 * its Odoo message, its data message and its Python exception type name into a readable text and a
 * message code. That pair is also recorded on the optional session log. Some branches add where
 * the server failed, read from the request arguments and the Python traceback in the error's debug
 * text. The exception carries the request with its third argument masked, the raw response and the
 * table name.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Draritix.Basics;
using Draritix.Data.Providers.Odoo.JsonRpc.Request;
using Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared;
using Newtonsoft.Json;
using RequestRoot = Draritix.Data.Providers.Odoo.JsonRpc.Request.Root;
using ResponseRoot = Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared.Root;

namespace Draritix.Data.Providers.Odoo
{
    using Error = Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared.Error;

    /// <summary>
    /// Static extension methods on the response root and its error. Both EnsureSuccessful overloads
    /// share the same parameter list, so the root can pass everything through unchanged.
    /// </summary>
    public static class OdooExtensionMethods
    {
        /// <summary>
        /// Entry point after a response is parsed. When root.Error is set, the error overload
        /// decides whether to throw. Otherwise this only writes a debug trace naming the
        /// messageCode. The return after delegating keeps the "no error" trace from being written
        /// for a skipped access error.
        /// </summary>
        public static void EnsureSuccessful(this ResponseRoot root, GlobalState owner, ExecutionOptions executionOptions, string messageCode, RequestRoot request, string responseJson, ObjectDefinition objectDefinition, bool skipErrorOnNoAccess, LoggedSessionIO loggedSessionIO)
        {
            Error error = root.Error;
            if (error != null)
            {
                error.EnsureSuccessful(owner, executionOptions, messageCode, request, responseJson, objectDefinition, skipErrorOnNoAccess, loggedSessionIO);
                return;
            }

            DraritixTrace.WriteLine(owner, executionOptions, "No error to check for " + messageCode + ".", "itgenodo158", LoggingLevel.Debug);
        }

        /// <summary>
        /// Marks the session log entry as failed with the final text and code. A null log is
        /// allowed and simply skipped. Both the skipped access error path and the throwing path
        /// call this before leaving.
        /// </summary>
        private static void RegisterFailure(LoggedSessionIO loggedSessionIO, string errorMessage, string errorMessageCode)
        {
            if (loggedSessionIO != null)
            {
                loggedSessionIO.Successful = false;
                loggedSessionIO.ErrorMessage = errorMessage;
                loggedSessionIO.ErrorMessageCode = errorMessageCode;
            }
        }

        /// <summary>
        /// Matches one frame line of a Python traceback. Group 1 captures the quoted file path and
        /// group 2 the function name after "in". The line number is matched but not captured.
        /// </summary>
        private static readonly Regex PythonFrameRegex = new Regex(
            "File \"([^\"]+)\", line \\d+, in (\\S+)",
            RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// Builds a sentence prefix such as "Odoo failed in function 'f' of 'p' while executing m
        /// on 'x', rows 1 to 80. ". Either half may be missing. If both are, it returns an empty
        /// string. The trailing space lets callers append more text directly.
        /// </summary>
        private static string DescribeWhereOdooFailed(RequestRoot request, string debug)
        {
            var parts = new List<string>();

            // Both conditional operators guard against a missing request or parameters. A short or
            // missing argument list then just omits the "while executing" part.
            List<Object> args = request?.Params?.Args;

            // The model name is read from argument index 3 and the method name from index 4. Both
            // must be strings, or the subject is skipped.
            if (args != null && args.Count >= 5
                             && args[3] is string modelName
                             && args[4] is string methodName)
            {
                string subject = $"{methodName} on '{modelName}'";

                // A row range is only added when a SortAndLimit sits at argument index 6 and has a
                // Limit.
                if (args.Count >= 7)
                {
                    SortAndLimit sortAndLimit = args[6] as SortAndLimit;

                    if (sortAndLimit != null && sortAndLimit.Limit.HasValue)
                    {
                        // Offset is zero-based and the text is one-based. With Offset 20 and Limit
                        // 10, first is 21 and the text reads "rows 21 to 30". A missing Offset
                        // counts as 0, giving "rows 1 to 10".
                        int first = sortAndLimit.Offset.GetValueOrDefault() + 1;
                        subject += $", rows {first} to {first - 1 + sortAndLimit.Limit.Value}";
                    }
                }

                parts.Add("while executing " + subject);
            }

            if (!string.IsNullOrEmpty(debug))
            {
                // Match.Empty has Success false, so the first frame found is always taken.
                Match in_odoo_source = Match.Empty;

                foreach (Match frame in PythonFrameRegex.Matches(debug))
                {
                    // After the first frame, a frame replaces the choice only if its path contains
                    // "/addons/". The result is the last such frame, or the first frame when no
                    // path contains "/addons/".
                    if (frame.Groups[1].Value.Contains("/addons/") || !in_odoo_source.Success)
                        in_odoo_source = frame;
                }

                if (in_odoo_source.Success)
                {
                    string path = in_odoo_source.Groups[1].Value;
                    // Ordinal search for the last "/addons/" so that nested addons folders cut at
                    // the innermost one. For ".../addons/sale/models/sale.py" the text shows
                    // "sale/models/sale.py". Paths without the marker are shown whole.
                    int addons = path.LastIndexOf("/addons/", StringComparison.Ordinal);

                    // Inserted at the front so the location reads before the "while executing"
                    // part.
                    parts.Insert(0, $"in function '{in_odoo_source.Groups[2].Value}' of '{(addons >= 0 ? path.Substring(addons + "/addons/".Length) : path)}'");
                }
            }

            // Joined with single spaces and closed with ". ", so callers that concatenate it need
            // no separator of their own.
            return parts.Count == 0 ? string.Empty : "Odoo failed " + string.Join(" ", parts) + ". ";
        }

        /// <summary>
        /// Throws a DraritixSqlException in every case but one. The exception is an AccessError on
        /// a server error when skipErrorOnNoAccess is set. That case records the failure on the
        /// session log and returns normally. The caller's messageCode is replaced only for a server
        /// error. Otherwise it is kept, or set to itgenodo023 when empty.
        /// </summary>
        public static void EnsureSuccessful(this Error error, GlobalState owner, ExecutionOptions executionOptions, string messageCode, RequestRoot request, string responseJson, ObjectDefinition objectDefinition, bool skipErrorOnNoAccess, LoggedSessionIO loggedSessionIO)
        {
            // Pulls out the error fields once. Data may be null, in which case dataMessage, debug
            // and type all stay null.
            int? code = error.Code;
            string message = error.Message;
            string dataMessage = error.Data?.Message;
            string debug = error.Data?.Debug;
            string type = error.Data?.Name;

            string returnMessage;

            // Only this generic server error text is sorted into the detailed categories below.
            // Every other message takes the plain branches further down and keeps the caller's
            // messageCode.
            if (message == "Odoo Server Error")
            {
                // Handled first so every later branch can call StartsWith and Contains on
                // dataMessage without meeting null. The text then comes from the translation key
                // instead of the server.
                if (dataMessage == null)
                {
                    returnMessage = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_odo_no_error_msg_dot");
                    messageCode = "itgenodo121";
                }
                else if (dataMessage == "not all arguments converted during string formatting")
                {                    
                    returnMessage = dataMessage;
                    messageCode = "itgenodo046";
                }
                else if (dataMessage == "lang")
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo056";

                    if (!string.IsNullOrEmpty(debug))
                    {
                        // The pattern's "." does not cross line breaks, so only the remainder of
                        // the matching line is captured.
                        Regex REGEX = new Regex("psycopg2.errors.UniqueViolation: (.*)");

                        Match m = REGEX.Match(debug);

                        if (m.Success)
                        {
                            string subError = m.Groups[1].Value;

                            if (!string.IsNullOrEmpty(subError))
                            {
                                returnMessage = subError;
                                messageCode = "itgenodo059";
                            }
                            else
                            {
                                returnMessage = dataMessage;
                                messageCode = "itgenodo058";
                            }
                        }
                        else
                        {
                            returnMessage = dataMessage;
                            messageCode = "itgenodo057";
                        }
                    }                    
                }
                else if (dataMessage == "report_options")
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo074";
                }
                else if (type == "odoo.exceptions.AccessError" && skipErrorOnNoAccess)
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo187";
                    RegisterFailure(loggedSessionIO, returnMessage, messageCode);

                    DraritixTrace.WriteLine(owner, executionOptions, $"The no access error from Odoo should be skipped. Code: {code}, message: {message}, data message: {dataMessage}, data debug: {debug}, data name: {type}.", "itgenodo111", LoggingLevel.Debug);
                    return;
                }
                else if (dataMessage.StartsWith("time data '") && dataMessage.Contains("does not match format"))
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo076";
                }
                else if (dataMessage.StartsWith("Wrong value for "))
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo077";
                }
                else if (dataMessage.StartsWith("Invalid field "))
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo107";
                }
                else if (dataMessage.StartsWith("You are not allowed to access '"))
                {
                    if (dataMessage.Contains("No group currently allows this operation."))
                    {
                        returnMessage = dataMessage;
                        messageCode = "itgenodo078";
                    }
                    else if (dataMessage.Contains("This operation is allowed for the following groups:"))
                    {
                        returnMessage = dataMessage;
                        messageCode = "itgenodo156";
                    }
                    else
                    {
                        returnMessage = dataMessage;
                        messageCode = "itgenodo157";
                    }
                }
                else if (dataMessage.StartsWith("Compute method failed to assign "))
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo079";
                }
                else if (dataMessage.StartsWith("keys must be str, int, float, bool or None, not frozendict"))
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo096";
                }
                else if (dataMessage.StartsWith("'NoneType' object is not iterable"))
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo151";
                }
                else if (
                    type == "builtins.ValueError"
                    &&
                    dataMessage.StartsWith("Expected singleton"))
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo181";
                }
                else if (
                    (type == "builtins.ValueError"
                        &&
                        (
                            dataMessage.StartsWith("Invalid leaf ")
                            ||
                            dataMessage.StartsWith("Invalid domain term ")
                            ||
                            dataMessage.StartsWith("Wrong search operator ")
                            ||
                            (
                                dataMessage.StartsWith("Domain ")
                                &&
                                dataMessage.Contains("is syntactically not correct")
                            )
                        )
                    ))
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo182";
                }
                else if (type == "builtins.MemoryError")
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo108";
                }
                else if (type == "builtins.TypeError")
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo161";
                }
                else if (type == "builtins.ValueError")
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo162";
                }
                else if (type == "psycopg2.errors.UndefinedTable")
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo109";
                }
                else if (type == "psycopg2.errors.UndefinedColumn")
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo110";
                }
                else if (type == "psycopg2.errors.CannotCoerce")
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo099";
                }
                else if (type == "psycopg2.errors.SyntaxError")
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo100";
                }
                else if (type == "odoo.exceptions.CacheMiss")
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo102";
                }
                else if (type == "odoo.exceptions.MissingError")
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo103";
                }
                else if (type == "odoo.exceptions.RedirectWarning")
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo104";
                }
                else if (type == "odoo.exceptions.ValidationError")
                {
                    returnMessage = dataMessage;

                    // The first two tests need only the prefix without a colon. The third needs
                    // the prefix followed by ": " and catches the rest of that form. Anything else
                    // falls to itgenodo105. The text is the data message in every case.
                    if (
                        dataMessage.StartsWith("The operation cannot be completed")
                        &&
                        dataMessage.Contains("a mandatory field is not set")
                        )
                    {
                        messageCode = "itgenodo178";
                    }
                    else if (
                        dataMessage.StartsWith("The operation cannot be completed")
                        &&
                        (
                            dataMessage.Contains("another model requires the record being deleted")
                            ||
                            dataMessage.Contains("Another model is using the record you are trying to delete")
                        ))
                    {
                        messageCode = "itgenodo179";
                    }
                    else if (
                            dataMessage.StartsWith("The operation cannot be completed: ")
                        )
                    {
                        messageCode = "itgenodo180";
                    }
                    else
                    {
                        messageCode = "itgenodo105";
                    }
                }
                else if (type == "odoo.exceptions.AccessDenied")
                {
                    returnMessage = dataMessage;
                    messageCode = "itgenodo106";
                }
                else if (type == "odoo.exceptions.AccessError")
                {
                    returnMessage = dataMessage;

                    if (dataMessage.StartsWith("Database fetch misses ids "))
                    {
                        messageCode = "itgenodo185";
                    }
                    else
                    {
                        messageCode = "itgenodo160";
                    }
                }
                else if (type == "odoo.exceptions.UserError")
                {
                    if (dataMessage == "This file could not be decoded as an image file.")
                    {
                        returnMessage = dataMessage;
                        messageCode = "itgenodo159";
                    }
                    else if (
                        dataMessage.StartsWith("Object ")
                        &&
                        dataMessage.EndsWith(" doesn't exist")
                    )
                    {
                        returnMessage = dataMessage;
                        messageCode = "itgenodo184";
                    }
                    else
                    {
                        returnMessage = dataMessage;
                        messageCode = "itgenodo101";
                    }
                }
                else if (string.IsNullOrEmpty(dataMessage))
                {
                    returnMessage = message;
                    messageCode = "itgenodo075";
                }
                else if (type == "builtins.ZeroDivisionError")
                {
                    // Describe what a division by zero means and how to resolve it
                    // instead of leaving the user with the raw message.
                    returnMessage = $"{message}: {dataMessage}. {DescribeWhereOdooFailed(request, debug)}A record that is read makes Odoo divide by zero; read fewer columns to find the field, or ask the Odoo administrator to correct the data of the record.";
                    messageCode = "itgenodo169";
                }
                else if (type == "psycopg2.OperationalError")
                {
                    returnMessage = message + ": " + dataMessage;
                    messageCode = "itgenodo170";
                }
                else if (type == "psycopg2.errors.SerializationFailure")
                {
                    returnMessage = message + ": " + dataMessage;
                    messageCode = "itgenodo171";
                }
                else if (type == "psycopg2.errors.DeadlockDetected")
                {
                    returnMessage = message + ": " + dataMessage;
                    messageCode = "itgenodo172";
                }
                else if (type == "psycopg2.errors.LockNotAvailable")
                {
                    returnMessage = message + ": " + dataMessage;
                    messageCode = "itgenodo173";
                }
                else if (type == "psycopg2.errors.UndefinedFunction")
                {
                    returnMessage = message + ": " + dataMessage;
                    messageCode = "itgenodo174";
                }
                else if (type== "psycopg2.errors.InvalidTextRepresentation")
                {
                    returnMessage = message + ": " + dataMessage;
                    messageCode = "itgenodo175";
                }
                else if (type == "psycopg2.errors.AmbiguousColumn")
                {
                    returnMessage = message + ": " + dataMessage;
                    messageCode = "itgenodo176";
                }
                else if (type == "psycopg2.errors.InFailedSqlTransaction")
                {
                    returnMessage = message + ": " + dataMessage;
                    messageCode = "itgenodo177";
                }
                else if (type == "builtins.AttributeError" && dataMessage.StartsWith("The method '") && dataMessage.EndsWith(" does not exist"))
                {
                    returnMessage = message + ": " + dataMessage;
                    messageCode = "itgenodo183";
                }
                else
                {
                    // Whatever failed, name what Odoo was asked and, when the diagnostics
                    // show where, the function that raised the error.
                    string whereFailed = DescribeWhereOdooFailed(request, debug);

                    returnMessage = whereFailed.Length == 0
                        ? message + ": " + dataMessage
                        : $"{message}: {dataMessage}. {whereFailed}".TrimEnd();

                    messageCode = "itgenodo047";
                }
            }
            else if (!string.IsNullOrEmpty(message) && !string.IsNullOrEmpty(dataMessage))
            {
                returnMessage = $"{message}: {dataMessage} ({code})";
            }
            else if (!string.IsNullOrEmpty(message))
            {
                returnMessage = message;
            }
            else if (!string.IsNullOrEmpty(dataMessage))
            {
                returnMessage = dataMessage;
            }
            else if (!string.IsNullOrEmpty(debug))
            {
                returnMessage = debug;
            }
            else
            {
                returnMessage = "Unknown Odoo error";
            }

            // Applies to every branch that reached this point, server errors included. For
            // example, code 500 turns "X" into "X (500)". A null code or 200 adds nothing.
            if (code.HasValue && code != 200)
            {
                returnMessage = $"{returnMessage} ({code})";
            }

            if (string.IsNullOrEmpty(messageCode))
            {
                messageCode = "itgenodo023";
            }

            // Recorded before the throw, so the session log holds the same text and code as the
            // exception.
            RegisterFailure(loggedSessionIO, returnMessage, messageCode);

            // The Python exception type name is passed along, so catchers can tell errors apart
            // beyond the message code.
            DraritixSqlException exception = new DraritixSqlException(owner, executionOptions, messageCode, returnMessage, null, null, type);            

            if (request != null)
            {                
                // Works on a clone so the caller's request object keeps its own argument list.
                RequestRoot clone = (RequestRoot)request.Clone();
                
                // Argument index 2 is overwritten with a fixed placeholder in the clone only. The
                // JSON stored below then never holds the value that was actually sent there.
                // Shorter argument lists are serialized as they are.
                if (clone?.Params?.Args?.Count >= 3)
                {
                    clone.Params.Args[2] = "secret";                    
                }

                string requestJson = JsonConvert.SerializeObject(clone);

                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-request-json", requestJson);
            }

            // Stored even when responseJson is null. The table name is likewise null when no
            // object definition was given.
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-response-json", responseJson);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-table-name", objectDefinition?.TableName);

            throw exception;
        }
    }
}
