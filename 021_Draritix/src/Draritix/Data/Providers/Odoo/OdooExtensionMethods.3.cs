using System;
using System.Reflection;
using System.Text.RegularExpressions;

using Draritix.Basics;
using Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Odoo;

/// <summary>
/// Extension methods for Odoo actions.
/// </summary>
[Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
public static class OdooExtensionMethods
{
  #region Error

  /// <summary>
  /// Checks the error in given root and throws an exception if required.
  /// </summary>
  /// <param name="root">The JSON-RPC object to check.</param>
  /// <param name="owner">Owner of exception.</param>
  /// <param name="executionOptions">Extended options for execution, set in GlobalState and SessionState."/></param>
  /// <param name="messageCode">Producer-specific code of message</param>
  /// <param name="request">The request resulting in the error.</param>
  /// <param name="responseJson">The JSON result if applicable.</param>
  /// <param name="objectDefinition">The definition of the thing to create or update in the entry attribute.</param>
  public static void EnsureSuccessful(
    this Root root,
    GlobalState owner,
    ExecutionOptions executionOptions,
    string messageCode,
    JsonRpc.Request.Root request,
    string responseJson,
    ObjectDefinition objectDefinition
  )
  {
    // A reply without an error returns normally; only a non-null error reaches the checking
    // overload below.
    Error error = root.Error;

    if (error != null)
    {
      error.EnsureSuccessful(owner, executionOptions, messageCode, request, responseJson, objectDefinition);
    }
  }

  /// <summary>
  /// Checks the given error and throws an exception if required.
  /// </summary>
  /// <param name="error">The JSON-RPC object to check.</param>
  /// <param name="owner">Owner of exception.</param>
  /// <param name="executionOptions">Extended options for execution, set in GlobalState and SessionState."/></param>
  /// <param name="messageCode">Producer-specific code of message</param>
  /// <param name="request">The request resulting in the error.</param>
  /// <param name="responseJson">The JSON result if applicable.</param>
  /// <param name="objectDefinition">The definition of the thing to create or update in the entry attribute.</param>
  public static void EnsureSuccessful(
    this Error? error,
    GlobalState owner,
    ExecutionOptions executionOptions,
    string messageCode,
    JsonRpc.Request.Root? request,
    string responseJson,
    ObjectDefinition objectDefinition)
  {
    int? errorCode = error.Code;
    string errorMessage = error.Message;
    string errorDataMessage = error.Data?.Message;
    string errorDataDebug = error.Data?.Debug;

    string errorDataName = error.Data?.Name;

    string headerErrorMessage;

    switch (errorMessage)
    {
      // This guarded case must stay above the plain "Odoo Server Error" case, which takes the same
      // message with any other code or with no code.
      case "Odoo Server Error" when errorCode == 200:
      {
        // Cases are tried in order, so a message matching one of the text prefixes gets that code
        // even if its Data.Name also matches a case further down.
        switch (errorDataMessage)
        {
          // The null case must come first, because the guards below call StartsWith and Contains
          // on errorDataMessage.
          case null:
            headerErrorMessage = "No error message.";
            messageCode = "itgenodo121";
            break;
          case "not all arguments converted during string formatting":
            // FROM AND TO DATE.
            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo046";

            break;
          // For this message the header comes from the debug text when it names a unique
          // violation.
          case "lang" when errorDataMessage == "lang":
          {
            // E.g. When updating a record in addons/auth_totp with a duplicate value,
            // the reported message is more detailed in the errorDataDebug, e.g.
            // psycopg2.errors.UniqueViolation: duplicate key value violates unique constraint "res_users_login_key"
            
            if (!string.IsNullOrEmpty(errorDataDebug))
            {
              // The dots in "psycopg2.errors" match any character. Match searches the whole debug
              // text, and the group takes the rest of that line, e.g. duplicate key value violates
              // unique constraint "res_users_login_key".
              Regex regex = new Regex("psycopg2.errors.UniqueViolation: (.*)");
              System.Text.RegularExpressions.Match something = regex.Match(errorDataDebug);
              if (something.Success)
              {
                string takenExpression = something.Groups[1].Value;

                // The group is empty when the prefix ends its line, so the plain message is used
                // instead.
                if (!string.IsNullOrEmpty(takenExpression))
                {
                  headerErrorMessage = takenExpression;
                  messageCode = "itgenodo059";
                }
                else
                {
                  headerErrorMessage = errorDataMessage;
                  messageCode = "itgenodo058";
                }
              }
              else
              {
                headerErrorMessage = errorDataMessage;
                messageCode = "itgenodo057";
              }
            }
            else
            {
              headerErrorMessage = errorDataMessage;
              messageCode = "itgenodo056";
            }

            break;
          }
          case "report_options":
            // Website.
            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo074";

            break;
          case var _ when errorDataMessage.StartsWith("time data '") &&
                          errorDataMessage.Contains("does not match format"):
            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo076";

            break;
          case var _ when errorDataMessage.StartsWith("Wrong value for "):
            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo077";

            break;
          case var _ when errorDataMessage.StartsWith("Invalid field "):
            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo107";

            break;
          case var _ when
            errorDataMessage.StartsWith("You are not allowed to access '") &&
            errorDataMessage.Contains("No group currently allows this operation."):
            // Not possible to update a record from many2one field (using a lookup value). Maybe create should work(?).

            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo078";
            break;
          case var _ when
            errorDataMessage.StartsWith("Compute method failed to assign "):
            // addons/phone_validation validate_phone_field()
            // Probably lookup failed with None.

            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo079";

            break;
          case var _ when errorDataMessage.StartsWith("keys must be str, int, float, bool or None, not frozendict"):
            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo096";

            break;
          case var _ when errorDataMessage.StartsWith("'NoneType' object is not iterable"):
            // Error Line: 166, Error Code: 200, Error: Odoo Server Error: 'NoneType' object is not iterable

            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo151";

            break;

          // Cases from here on are chosen by the exception name Odoo reports, not by the message
          // text.
          case var _ when errorDataName == "builtins.MemoryError":
            // Specified results too many rows, too much memory needed.
            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo108";

            break;
          case var _ when errorDataName == "psycopg2.errors.UndefinedTable":
            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo109";

            break;
          case var _ when errorDataName == "psycopg2.errors.UndefinedColumn":
            // Error Line: 166, Error Code: 200, Error: Odoo Server Error: column project_task_1.time_delta does not exist LINE 4: project_task_1.time_delta AS channel_name ^ HINT: Perhaps you meant to reference the column "project_task_1.display_name".
            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo110";

            break;
          case var _ when errorDataName == "builtins.ValueError":
            // E.g.
            // 16:40:03.831 120 Exception: 'NoneType' object has no attribute 'endswith'
            // 16:40:03.833 120 Traceback (most recent call last):
            //                  File "/usr/lib/python3/dist-packages/odoo/http.py", line 671, in _serve_db
            //                    return service_model.retrying(self._serve_ir_http, self.env)
            //                  File "/usr/lib/python3/dist-packages/odoo/service/model.py", line 97, in retrying
            //                    result = func()
            //                  File "/usr/lib/python3/dist-packages/odoo/http.py", line 693, in _serve_ir_http
            //                    response = self.dispatcher.dispatch(rule.endpoint, args)
            //                File "/usr/lib/python3/dist-packages/odoo/addons/web/controllers/main.py", line 424, in dispatch
            //                  if not identity_check.endswith(plus_tag):
            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo111";

            break;
          case var _ when errorDataName == "psycopg2.errors.CannotCoerce":
            // Error Line: 166, Error Code: 200, Error: Odoo Server Error: functions in index expression must be markedIMMUTABLE
            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo099";

            break;
          case var _ when errorDataName == "psycopg2.errors.SyntaxError":
            // Error Line: 166, Error Code: 200, Error: Odoo Server Error: argument of WHERE must be type boolean, not type text
            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo100";

            break;

          case var _ when errorDataName == "odoo.exceptions.CacheMiss":
            // Possible in the case of an on-create computed field, where the value is not present.
            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo102";
            break;
          case var _ when errorDataName == "odoo.exceptions.MissingError":
            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo103";
            break;
          case var _ when errorDataName == "odoo.exceptions.RedirectWarning":
            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo104";
            break;
          case var _ when errorDataName == "odoo.exceptions.ValidationError":
            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo105";
            break;
          case var _ when errorDataName == "odoo.exceptions.AccessDenied":
            // Invalid login / Wrong login/password.
            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo106";
            break;
          case var _ when errorDataName == "odoo.exceptions.UserError":
            // Settlement allocations cannot be processed as the payment was not fully reconciled
            headerErrorMessage = errorDataMessage;
            messageCode = "itgenodo101";
            break;
          case var _ when errorDataName == "odoo.exceptions.AccessError":
            // Traceback (most recent call last):
            //  File "/usr/lib/python3/dist-packages/odoo/http.py", line 671, in _serve_db
            //    return service_model.retrying(self._serve_ir_http, self.env)
            //  File "/usr/lib/python3/dist-packages/odoo/service/model.py", line 97, in retrying
            //    result = func()
            //  File "/usr/lib/python3/dist-packages/odoo/http.py", line 693, in _serve_ir_http
            //    response = self.dispatcher.dispatch(rule.endpoint, args)
            //  File "/usr/lib/python3/dist-packages/odoo/http.py", line 343, in dispatch
            //    return self.request.registry['ir.http']._dispatch(endpoint)
            //  File "/usr/lib/python3/dist-packages/odoo/addons/base/ir/ir_http.py", line 222, in _dispatch
            //    result = endpoint(**request.params)
            //  File "/usr/lib/python3/dist-packages/odoo/http.py", line 701, in route_wrapper
            //    result = endpoint(self, *args, **params_ok)
            //  File "/usr/lib/python3/dist-packages/odoo/http.py", line 347, in response_wrap
            //    response = f(*args, **kw)
            //  File "/usr/lib/python3/dist-packages/odoo/addons/web/controllers/main.py", line 1312, in call_button
            //    action = self._call_kw(model, method, args, {})
            //  File "/usr/lib/python3/dist-packages/odoo/http.py", line 333, in _call_kw
            //    return call_kw(self.env[model], method, args, kwargs)
            //  File "/usr/lib/python3/dist-packages/odoo/api.py", line 436, in call_kw
            //    return _call_kw_multi(method, model, args, kwargs)
            //  File "/usr/lib/python3/dist-packages/odoo/api.py", line 419, in _call_kw_multi
            //    result = method(recs, *args, **kwargs)
            //  File "/usr/lib/python3/dist-packages/odoo/api.py", line 313, in wrapper
            //    return downgrade(method, *args, **kwargs)
            //  File "/usr/lib/python3/dist-packages/odoo/api.py", line 135, in downgrade
            //    return method(self, *args, **kwargs)
            //  File "/usr/lib/python3/dist-packages/odoo/models.py", line 1679, in onchange
            //    self.check_access_rights('write')
            //  File "/usr/lib/python3/dist-packages/odoo/api.py", line 313, in wrapper
            //    return downgrade(method, *args, **kwargs)
            //  File "/usr/lib/python3/dist-packages/odoo/api.py", line 138, in downgrade
            //    return method(self, *args, **args_drop)
            //  File "/usr/lib/python3/dist-packages/odoo/models.py", line 3655, in check_access_rights
            //    raise AccessError(_("No value found for %s.%s") % (self._name, operation))
            // odoo.exceptions.AccessError: No value found for account.move.write

            headerErrorMessage = errorDataMessage;
            break;
          // With code 200, an unlisted message gives "Odoo Server Error: <data message>", or just
          // "Odoo Server Error" when there is no data message.
          default:
            if (string.IsNullOrEmpty(errorDataMessage))
            {
              headerErrorMessage = errorMessage;
              messageCode = "itgenodo075";
            }
            else
            {
              headerErrorMessage = $"{errorMessage}: {errorDataMessage}";
              messageCode = "itgenodo047";
            }
            break;
        }

        break;
      }
      case "Odoo Server Error":
      {
        // A null data message here still leaves the colon, e.g. "Odoo Server Error: ".
        headerErrorMessage = $"{errorMessage}: {errorDataMessage}";
        messageCode = "itgenodo048";

        break;
      }
      // Other top-level messages keep the messageCode passed in. The header uses the first of
      // these that is present: "message: data message", the message alone, the data message, the
      // debug text, or a fixed text.
      default:
      {
        if (!string.IsNullOrEmpty(errorMessage) &&
            !string.IsNullOrEmpty(errorDataMessage))
        {
          headerErrorMessage = $"{errorMessage}: {errorDataMessage}";
        }
        else if (!string.IsNullOrEmpty(errorMessage))
        {
          headerErrorMessage = errorMessage;
        }
        else if (!string.IsNullOrEmpty(errorDataMessage))
        {
          headerErrorMessage = errorDataMessage;
        }
        else if (!string.IsNullOrEmpty(errorDataDebug))
        {
          headerErrorMessage = errorDataDebug;
        }
        else
        {
          headerErrorMessage = "Unknown Odoo error";
        }

        break;
      }
    }

    // Appends the JSON-RPC code, e.g. "Invalid field x (200)".
    if (errorCode.HasValue)
    {
      headerErrorMessage = $"{headerErrorMessage} ({errorCode})";
    }

    // No inner exception is attached.
    Exception exceptionEscalateTo = null;

    // Fallback code for when a caller passes an empty code and the default branch kept it.
    if (string.IsNullOrEmpty(messageCode))
    {
      messageCode = "itgenodo023";
    }

    DraritixSqlException ourException = new DraritixSqlException(
      owner,
      executionOptions,
      messageCode,
      headerErrorMessage,
      null,
      null,
      errorDataName,
      exceptionEscalateTo);

    if (request != null)
    {
      // The password is blanked on the value Clone returns, not on the request itself. Requests
      // with fewer than three args are serialized as they are.
      JsonRpc.Request.Root requestClean = request.Clone();
      if (requestClean?.Params?.Args?.Count >= 3)
      {
        requestClean.Params.Args[2] = "secret";
      }
  
      string requestJson = JsonConvert.SerializeObject(requestClean);
      ourException.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-odoo-request-json",
        requestJson);
    }
    
    // The response text is stored as given, without any blanking.
    ourException.Data.AddOrKeepUntyped(
      owner,
      executionOptions,
      "draritix-odoo-response-json",
      responseJson);
    
    // Stores null when no object definition was passed.
    ourException.Data.AddOrKeepUntyped(
      owner,
      executionOptions,
      "draritix-odoo-table-name",
      objectDefinition?.TableName);

    // Every case that breaks out of the switch ends in this throw.
    throw ourException;
  }

  #endregion Error
}
