/*
 * Turns the error part of an Odoo JSON-RPC response into a DraritixSqlException. EnsureSuccessful
 * chooses a message and an itgenodo message code by testing the top-level message, the data name
 * and prefixes of the data message in a fixed order. It then records the failure through
 * RegisterFailure and stores the request (when given, with its third argument masked), the raw
 * response and the table name in the exception's Data before throwing it. DescribeWhereOdooFailed
 * adds location text for some cases. The only normal return is a skipped access error.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared;
using Newtonsoft.Json;
using System;
using System.Text.RegularExpressions;
using RequestRoot = Draritix.Data.Providers.Odoo.JsonRpc.Request.Root;

namespace Draritix.Data.Providers.Odoo;

/// <summary>
///    Extensions for the various OpenAPI classes to make working with it easier.
/// </summary>
public static partial class OdooExtensionMethods
{
  /// <summary>
  ///    Ensures that no error is present in the response body.
  /// </summary>
  ///
  /// <param name="error">
  ///   The error.
  /// </param>
  /// <param name="owner">
  ///    The owning database connection.
  /// </param>
  /// <param name="executionOptions">
  ///    Execution options.
  /// </param>
  /// <param name="messageCode">
  ///    Message code of the failure or <c>null</c> when absent.
  /// </param>
  /// <param name="request">
  ///    The JSON-RPC request body, added to the exception for diagnostics; may be <c>null</c>.
  /// </param>
  /// <param name="responseJson">
  ///    The raw JSON response body, added to the exception for diagnostics; may be <c>null</c>.
  /// </param>
  /// <param name="skipErrorOnNoAccess">
  ///    If <c>true</c> do not throw the exception.
  /// </param>
  /// <exception cref="DraritixSqlException">
  ///    Error found in body of HTTP response.
  /// </exception>
  public static void EnsureSuccessful(this Error error, GlobalState owner, ExecutionOptions executionOptions, string? messageCode = null, RequestRoot? request = null, string? responseJson = null, ObjectDefinition? objectDefinition = null, bool skipErrorOnNoAccess = false, LoggedSessionIO? loggedSessionIO = null)
  {
    // Translates a JSON-RPC error into a coded DraritixSqlException and always throws, except when
    // an access error is skipped because skipErrorOnNoAccess is true. The messageCode passed in is
    // overwritten by every branch under "Odoo Server Error"; for other top-level messages it is
    // kept and only defaults to itgenodo023 when null or empty.
    var code = error.Code;

    // Every branch of the block below assigns message, except the skipped access error, which
    // returns, so message is always set before the common tail from 509 on.
    string message;

    {
      // All three data values are null when error.Data is null, so an "Odoo Server Error" without
      // data always lands in the first branch below.
      var error_message = error.Message;
      var error_data_message = error.Data?.Message;
      var error_data_debug = error.Data?.Debug;
      var error_data_name = error.Data?.Name;

      // Exact, case-sensitive comparison. Any other top-level message skips the whole
      // classification and leaves the caller's messageCode as it was.
      if (error_message == "Odoo Server Error")
      {
        if (error_data_message == null)
        {
          // With no data message there is nothing to show from the server, so a translated fixed
          // text is used instead.
          message =
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
              "fenladex_odo_no_error_msg_dot");

          messageCode = "itgenodo121";
        }
        else if (error_data_message == "not all arguments converted during string formatting")
        {
          message = error_data_message;

          messageCode = "itgenodo046";
        }
        else if (error_data_message == "lang")
        {
          if (!string.IsNullOrEmpty(error_data_debug))
          {
            // The group captures the rest of the debug line after the prefix, because '.' does not
            // match a newline. For example, a debug line "psycopg2.errors.UniqueViolation: X"
            // gives message "X" and code itgenodo059.
            var re =
              new Regex("psycopg2.errors.UniqueViolation: (.*)");

            var match = re.Match(error_data_debug);

            if (match.Success)
            {
              var errorDebug = match.Groups[1].Value;

              if (!string.IsNullOrEmpty(errorDebug))
              {
                message = errorDebug;

                messageCode = "itgenodo059";
              }
              else
              {
                // The prefix matched but nothing follows it, so the bare data message "lang" is
                // kept with its own code.
                message = error_data_message;

                messageCode = "itgenodo058";
              }
            }
            else
            {
              message = error_data_message;

              messageCode = "itgenodo057";
            }
          }
          else
          {
            message = error_data_message;

            messageCode = "itgenodo056";
          }
        }
        else
        if (error_data_message == "report_options")
        {
          message = error_data_message;

          messageCode = "itgenodo074";
        }
        else
        if (error_data_name == "odoo.exceptions.AccessError" &
            skipErrorOnNoAccess)
        {
          // Not clear why the used client credentials are no access.

          message = error_data_message;

          messageCode = "itgenodo187";

          // This test comes after the "lang" and "report_options" tests, so an access error with
          // one of those messages is not skipped. When skipErrorOnNoAccess is false, access errors
          // fall through to the two AccessError branches further down. The failure is still
          // registered and traced at Error level before returning without an exception.
          RegisterFailure(loggedSessionIO, message, messageCode);

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"The no access error from Odoo should be skipped." +
            $" Code: {code}, message: {error_message}, data message: {error_data_message}, data debug: {error_data_debug}, data name: {error_data_name}.",
            "itgenodo111",
            LoggingLevel.Error
          );

          return;
        }
        else if ( // Value error.
                   error_data_name == "builtins.ValueError" &&
                   error_data_message != null &&
                   (error_data_message.StartsWith("Invalid leaf ") ||
                    error_data_message.StartsWith("Invalid domain term ") ||
                    error_data_message.StartsWith("Wrong search operator ") ||
                    (error_data_message.StartsWith("Domain ") &&
                     error_data_message.Contains("is syntactically not correct")))
        )
        {
          // Groups several malformed-domain messages of a ValueError under one code. It must come
          // before the generic ValueError branch at 251, which would otherwise catch these
          // messages.
          message = error_data_message;

          messageCode = "itgenodo182";
        }
        else
        if (error_data_message != null && error_data_message.StartsWith("time data '") &&
            error_data_message.Contains("does not match format"))
        {
          message = error_data_message;

          messageCode = "itgenodo076";
        }
        else
        if (error_data_message != null && error_data_message.StartsWith("Wrong value for "))
        {
          message = error_data_message;

          messageCode = "itgenodo077";
        }
        else
        if (error_data_message != null && error_data_message.StartsWith("Invalid field "))
        {
          message = error_data_message;

          messageCode = "itgenodo107";
        }
        else
        if (error_data_message != null && error_data_message.StartsWith("You are not allowed to access '"))
        {
          // Within "not allowed to access" messages, the two known wordings get their own codes
          // and any other wording gets itgenodo157.
          if (error_data_message.Contains("No group currently allows this operation."))
          {
            message = error_data_message;

            messageCode = "itgenodo078";
          }
          else
          if (error_data_message.Contains("This operation is allowed for the following groups:"))
          {
            message = error_data_message;

            messageCode = "itgenodo156";
          }
          else
          {
            message = error_data_message;

            messageCode = "itgenodo157";
          }
        }
        else
        if (error_data_message != null && error_data_message.StartsWith("Compute method failed to assign "))
        {
          message = error_data_message;

          messageCode = "itgenodo079";
        }
        else
        if (error_data_message != null && error_data_message.StartsWith("keys must be str, int, float, bool or None, not frozendict"))
        {
          message = error_data_message;

          messageCode = "itgenodo096";
        }
        else
        if (error_data_message != null && error_data_message.StartsWith("'NoneType' object is not iterable"))
        {
          message = error_data_message;

          messageCode = "itgenodo151";
        }
        else
        if (error_data_name == "builtins.ValueError" &&
            error_data_message != null && error_data_message.StartsWith("Expected singleton"))
        {
          // Together with the domain test at 156, this must stay ahead of the generic
          // builtins.ValueError branch, or these messages would get itgenodo162.
          message = error_data_message;

          messageCode = "itgenodo181";
        }
        else
        if (error_data_name == "builtins.MemoryError")
        {
          message = error_data_message;

          messageCode = "itgenodo108";
        }
        else
        if (error_data_name == "builtins.TypeError")
        {
          message = error_data_message;

          messageCode = "itgenodo161";
        }
        else
        if (error_data_name == "builtins.ValueError")
        {
          message = error_data_message;

          messageCode = "itgenodo162";
        }
        else
        if (error_data_name == "psycopg2.errors.UndefinedTable")
        {
          message = error_data_message;

          messageCode = "itgenodo109";
        }
        else
        if (error_data_name == "psycopg2.errors.UndefinedColumn")
        {
          message = error_data_message;

          messageCode = "itgenodo110";
        }
        else
        if (error_data_name == "psycopg2.errors.CannotCoerce")
        {
          message = error_data_message;

          messageCode = "itgenodo099";
        }
        else
        if (error_data_name == "psycopg2.errors.SyntaxError")
        {
          message = error_data_message;

          messageCode = "itgenodo100";
        }
        else
        if (error_data_name == "odoo.exceptions.CacheMiss")
        {
          message = error_data_message;

          messageCode = "itgenodo102";
        }
        else
        if (error_data_name == "odoo.exceptions.MissingError")
        {
          // When reading a record where a column was added to the base table; in the context of a browse action.

          message = error_data_message;

          messageCode = "itgenodo103";
        }
        else
        if (error_data_name == "odoo.exceptions.RedirectWarning")
        {
          message = error_data_message;

          messageCode = "itgenodo104";
        }
        else
        if (error_data_name == "odoo.exceptions.ValidationError")
        {
          message = error_data_message;

          if (error_data_message is { } odooValidationMessage &&
              odooValidationMessage.StartsWith("The operation cannot be completed") &&
              odooValidationMessage.Contains("a mandatory field is not set"))
          {
            // The checks go from most to least specific. A "cannot be completed" message that
            // matches neither the mandatory-field wording nor the deleted-record wording still
            // gets itgenodo180 when it is followed by ": ".
            messageCode = "itgenodo178";
          }
          else
          if (error_data_message is { } odooValidationMessage1 &&
              odooValidationMessage1.StartsWith("The operation cannot be completed") &&
              (odooValidationMessage1.Contains("another model requires the record being deleted") ||
               odooValidationMessage1.Contains("Another model is using the record you are trying to delete")))
          {
            messageCode = "itgenodo179";
          }
          else
          if (error_data_message is { } odooValidationMessage2 &&
              odooValidationMessage2.StartsWith("The operation cannot be completed: "))
          {
            messageCode = "itgenodo180";
          }
          else
          {
            messageCode = "itgenodo105";
          }
        }
        else
        if (error_data_name == "odoo.exceptions.AccessDenied")
        {
          message = error_data_message;

          messageCode = "itgenodo106";
        }
        else
        if (error_data_name == "odoo.exceptions.AccessError" &&
            error_data_message != null && error_data_message.StartsWith("Database fetch misses ids "))
        {
          // Placed before the general AccessError branch so that missing-id fetch failures keep a
          // separate code.
          message = error_data_message;

          messageCode = "itgenodo185";
        }
        else
        if (error_data_name == "odoo.exceptions.AccessError")
        {
          message = error_data_message;

          messageCode = "itgenodo160";
        }
        else
        if (error_data_name == "odoo.exceptions.UserError" &&
            error_data_message == "This file could not be decoded as an image file.")
        {
          message = error_data_message;

          messageCode = "itgenodo159";
        }
        else
        if (error_data_name == "odoo.exceptions.UserError" &&
            error_data_message != null &&
            error_data_message.StartsWith("Object ") && error_data_message.EndsWith(" doesn't exist"))
        {
          // Both the start and the end of the message must match. "Object x doesn't exist"
          // qualifies, while other UserErrors fall to itgenodo101.
          message = error_data_message;

          messageCode = "itgenodo184";
        }
        else
        if (error_data_name == "odoo.exceptions.UserError")
        {
          message = error_data_message;

          messageCode = "itgenodo101";
        }
        else
        if (string.IsNullOrEmpty(error_data_message))
        {
          // error_data_message cannot be null here, because null was handled first. This catches
          // the empty string and uses the top-level message instead. Every later branch therefore
          // has a non-empty data message.
          message = error_message;

          messageCode = "itgenodo075";
        }
        else
        if (error_data_name == "builtins.ZeroDivisionError")
        {
          // The result of DescribeWhereOdooFailed is placed directly before the advice text, so
          // whatever separator that text needs comes from that method.
          message = $"{error_message}: {error_data_message}. {DescribeWhereOdooFailed(request, error_data_debug)}A record that is read makes Odoo divide by zero; read fewer columns to find the field, or ask the Odoo administrator to correct the data of the record.";

          messageCode = "itgenodo169";
        }
        else
        if (error_data_name == "psycopg2.OperationalError")
        {
          message = $"{error_message}: {error_data_message}";

          messageCode = "itgenodo170";
        }
        else
        if (error_data_name == "psycopg2.errors.SerializationFailure")
        {
          message = $"{error_message}: {error_data_message}";

          messageCode = "itgenodo171";
        }
        else
        if (error_data_name == "psycopg2.errors.DeadlockDetected")
        {
          // Example: code 500, data name "psycopg2.errors.DeadlockDetected", data message
          // "deadlock detected" gives "Odoo Server Error: deadlock detected". Step 509 later turns
          // this into "Odoo Server Error: deadlock detected (500)", with code itgenodo172.
          message = $"{error_message}: {error_data_message}";

          messageCode = "itgenodo172";
        }
        else
        if (error_data_name == "psycopg2.errors.LockNotAvailable")
        {
          message = $"{error_message}: {error_data_message}";

          messageCode = "itgenodo173";
        }
        else
        if (error_data_name == "psycopg2.errors.UndefinedFunction")
        {
          message = $"{error_message}: {error_data_message}";

          messageCode = "itgenodo174";
        }
        else
        if (error_data_name == "psycopg2.errors.InvalidTextRepresentation")
        {
          message = $"{error_message}: {error_data_message}";

          messageCode = "itgenodo175";
        }
        else
        if (error_data_name == "psycopg2.errors.AmbiguousColumn")
        {
          message = $"{error_message}: {error_data_message}";

          messageCode = "itgenodo176";
        }
        else
        if (error_data_name == "psycopg2.errors.InFailedSqlTransaction")
        {
          message = $"{error_message}: {error_data_message}";

          messageCode = "itgenodo177";
        }
        else
        if (error_data_name == "builtins.AttributeError" &&
            error_data_message != null && error_data_message.StartsWith("The method '") &&
            error_data_message.EndsWith(" does not exist"))
        {
          message = $"{error_message}: {error_data_message}";

          messageCode = "itgenodo183";
        }
        else
        {
          // Catch-all for unrecognised server errors. It tries to add where the failure happened,
          // based on the request and the debug trace.
          string? causedWhere =
            DescribeWhereOdooFailed(request, error_data_debug);

          var apiAsPostgresqlMessage =
            $"{error_message}: {error_data_message}";

          // With no location text, this avoids a dangling ". " after the data message. In the
          // other branch, TrimEnd removes trailing whitespace left by the location text.
          if (causedWhere.Length == 0)
          {
            message = apiAsPostgresqlMessage;
          }
          else
          {
            message =
              $"{error_message}: {error_data_message}. {causedWhere}".TrimEnd();
          }

          messageCode = "itgenodo047";
        }
      }
      else
      if (!string.IsNullOrEmpty(error_message) &&
          !string.IsNullOrEmpty(error_data_message))
      {
        // For non-Odoo-server messages, the first non-empty source wins, in this order: message
        // plus data message, message, data message, debug text, then a fixed fallback.
        message = $"{error_message}: {error_data_message} ({code})";
      }
      else
      if (!string.IsNullOrEmpty(error_message))
      {
        message = error_message;
      }
      else
      if (!string.IsNullOrEmpty(error_data_message))
      {
        message = error_data_message;
      }
      else
      if (!string.IsNullOrEmpty(error_data_debug))
      {
        message = error_data_debug;
      }
      else
      {
        message = "Unknown Odoo error";
      }
    }

    // A missing code or the value 200 adds nothing. Any other code is appended in parentheses, so
    // code 500 turns "abc" into "abc (500)".
    if (code.HasValue && code != 200)
    {
      message = $"{message} ({code})";
    }

    // This default only takes effect on the paths that do not set messageCode, that is, messages
    // other than "Odoo Server Error" when the caller passed null or an empty string.
    if (string.IsNullOrEmpty(messageCode))
    {
      messageCode = "itgenodo023";
    }

    // The failure is registered before the exception is built, so it is recorded even though the
    // method always throws after this point.
    RegisterFailure(loggedSessionIO, message, messageCode);

    // The Odoo data name, when present, becomes the exception type, so callers can tell psycopg2
    // and Odoo exception classes apart.
    var exception =
      new DraritixSqlException(owner, executionOptions, messageCode,
        message, type: error.Data?.Name);

    if (request is { } requestAvailable)
    {
      var requestForErrorReporting =
        requestAvailable.Clone();

      // The null-conditional chain makes the comparison false when Params or Args is null, so a
      // short or absent argument list is serialized unchanged. The masking is applied to the Clone
      // result, not to requestAvailable.
      if (requestForErrorReporting is { } &&
          requestForErrorReporting.Params?.Args?.Count >= 3)
      {
        // Prevent storage of password in exception details.

        requestForErrorReporting.Params.Args[2] = "secret";
      }

      var requestJson =
        JsonConvert.SerializeObject(requestForErrorReporting);

      exception.
        Data.
        AddOrKeepUntyped(owner, executionOptions,
          "draritix-odoo-request-json", requestJson);
    }

    // Stored even when responseJson is null, unlike the request, which is added only when one was
    // passed.
    exception.
      Data.
      AddOrKeepUntyped(owner, executionOptions,
        "draritix-odoo-response-json", responseJson);

    // The table name is null when no objectDefinition was passed.
    if (exception.Data is { })
    {
      exception.
        Data.
        AddOrKeepUntyped(owner, executionOptions,
          "draritix-odoo-table-name", objectDefinition?.TableName);
    }

    throw
      exception;
  }
}
