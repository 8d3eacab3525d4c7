/*
 * Turns Gripp CRM error responses into OData error-processing instructions, and sets up
 * authentication and per-connection identity for the provider. GetErrorFromResponseContent first
 * tries to read the response as a Message with a list of Errors. It tries a JSON array of Root
 * objects only when that first read throws a JsonException. It returns null, after a warning
 * trace, when neither shape yields an error. Each request is authenticated with the Password as a
 * bearer token, and no separate login step happens. After opening, the data container ID is
 * derived from the API base URL plus a checksum of that Password, and fixed user information is
 * set.
 */
using Draritix.Basics;
using Draritix.Data.Providers.GrippCrm.Errors;
using Draritix.Data.Providers.GrippCrm.Errors2;
using Draritix.Data.Providers.OData;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.GrippCrm;

/// <summary>
/// Data provider for the Gripp CRM through https://api.gripp.com/public/api3.php.
/// </summary>
public partial class GrippCrmProvider : JsonProviderFromHttpBase, IFileManagementProvider
{
  /// <summary>
  /// Gets the processing instructions based upon the error description.
  /// 
  /// Work-around for bad OData:
  /// - GetErrorFromResponseContent: HTTP 500 with error at https://api.gripp.com/public/api3.php
  /// {
  ///  "error":
  ///  {
  ///    "type":"internal api exception","time":"2024-11-27 06:23:08",
  ///    "message":"You do not have permission to view this supplier",
  ///    "code":1003,"file":"/var/local/production/gripp-api/apps/api/src/Api/Service/ClassMap/CompanyService.php",
  ///    "line":1786,
  ///    "trace":[
  ///     {"file":"/var/local/production/gripp-api/apps/api/src/Api/Service/ClassMap/CompanyService.php","line":1786,"function":"getSupplierRow","class":"Api\Service\ClassMap\CompanyService","type":"->"},
  ///   {"file":"/var/local/production/gripp-api/vendor/gripp/api-startup/src/Service/Reflection/ServiceReflector.php","line":259,"function":"retrievesupplier","class":"Api\Service\ClassMap\CompanyService","type":"->"},
  ///    {"file":"/var/local/production/gripp-api/apps/api/src/Api/Route/ApiRoute.php","line":64,"function":"callApiMethod","class":"Gripp\Api\Startup\Service\Reflection\ServiceReflector","type":"->"},
  ///     {"file":"/var/local/production/gripp-api/apps/api/src/Api/Route/RouteHandler.php","line":149,"function":"getResponse","class":"Api\Route\ApiRoute","type":"->"},
  ///      {"file":"/var/local/production/gripp-api/apps/api/src/Api/Route/RouteHandler.php","line":94,"function":"getResponseFromRoutes","class":"Api\Route\RouteHandler","type":"->"},
  ///       {"file":"/var/local/production/gripp-api/apps/api/index.php","line":431,"function":"start","class":"Api\Route\RouteHandler","type":"->"}
  ///       ],
  ///       "host":"api.gripp.com"
  ///       }
  ///       }
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="sqlExecutionStep"></param>
  /// <param name="responseText"></param>
  /// <param name="objectDefinition"></param>
  /// <param name="queryObject"></param>
  /// <param name="partitionCode"></param>
  /// <param name="httpWebResponse"></param>
  /// <param name="parameters"></param>
  /// <param name="url"></param>
  /// <param name="occurredUtc"></param>
  /// <returns>Instructions based upon the error.</returns>
  public override ODataErrorProcessingInstructions GetErrorFromResponseContent(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string responseText,
    ObjectDefinition objectDefinition,
    QueryObject queryObject,
    string partitionCode,
    HttpWebResponsePayload httpWebResponse,
    ParameterList parameters,
    string url,
    DateTime occurredUtc)
  {
    // Responses that do not look like JSON skip both parsing approaches and fall through to the
    // warning trace and a null result.
    if (DataUtility.IsTextPossiblyJson(responseText))
    {
      // The name stays null when no object definition is passed, and that null then goes into both
      // OData3Error constructors.
      var objectFullName =
        objectDefinition
          ?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

      // Only a JsonException moves control to approach 2. If approach 1 parses but finds no
      // errors, approach 2 is not tried and the method returns null. Exceptions of other types
      // propagate to the caller.
      try
      {
        DraritixTrace
          .WriteLine(
            owner,
            executionOptions,
            $"Try approach 1 to map text to Gripp CRM error: {responseText.CutOutWithEllipsis(512)}",
            "itgengrp044");

        Message? message;

        try
        {
          // This inner catch handles every exception type, but it rethrows each one. So the outer
          // catch still decides whether approach 2 runs.
          message =
            JsonConvert
              .DeserializeObject<Message>(
                responseText,
                BasicJsonUtility.DefaultJsonSerializerSettings);
        }
        catch (Exception x)
        {
          // Attaches up to 4096 characters of the response text to the exception's Data under a
          // fixed key before rethrowing, so the raw body travels with the failure.
          x
            .Data
            .AddOrKeepUntyped(
              owner,
              executionOptions,
              "draritix-gripp-error-json",
              responseText?.CutOutWithEllipsis(4096));

          // A bare throw keeps the original exception and stack trace. The outer JsonException
          // handler can therefore still catch it.
          throw;
        }

        // Errors.Count > 0 already rules out a null list. A parsed message with an empty or
        // missing Errors list is not mapped here.
        if (message is { Errors.Count: > 0, Errors: { } })
        {
          var errorMessageBuilder = new StringBuilder(128);

          // The message description comes first on its own line, followed by the joined error
          // texts.
          errorMessageBuilder.Append(message.Description);
          errorMessageBuilder.Append(System.Environment.NewLine);

          // The translated "all messages" heading and separator are added only when there are two
          // or more errors, so a single error follows the description directly.
          if (message.Errors.Count > 1)
          {
            errorMessageBuilder.Append(
              Translations
                .GetTranslationOfKey(
                  owner,
                  executionOptions,
                  "fenladex_sql_all_messages"));

            errorMessageBuilder.Append(
              Translations
                .GetTranslationOfKey(
                  owner,
                  executionOptions,
                  "fenladex_colon_as_separator"));

            errorMessageBuilder.Append(" ");
          }

          // Each error is formatted by FormatErrorMessage and joined with ", ". For example,
          // errors (missing_field, name, "x") and (no code, no field, "y") give "Missing required
          // field 'name'. x., y".
          errorMessageBuilder
            .Append(
              StringifyFormat
                .JoinNull(
                  ", ",
                  message
                    .Errors
                    ?.Select(
                      i => FormatErrorMessage(i))));

          // The label is the Code of the first error only. In the example above it would be
          // "missing_field", and codes of later errors are not used.
          var label =
            message
              .Errors
              ?.Select(i => i.Code)
              .FirstOrDefault();

          // A null or empty first code falls back to a fixed label, so the error always carries a
          // label.
          var labelWithFallback =
            string.IsNullOrEmpty(label)
              ? "itgengrp021"
              : label;

          var providerError =
            new OData3Error(
              owner,
              executionOptions,
              labelWithFallback,
              errorMessageBuilder.ToString(),
              null,
              null,
              null,
              occurredUtc,
              Name,
              objectFullName,
              partitionCode);

          // This path uses the single-argument constructor, so no access-key flags or back-off
          // times are set here.
          var instructions =
            new ODataErrorProcessingInstructions(
              providerError);

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Mapped Gripp CRM error to {providerError.Label}, from {responseText?.CutOutWithEllipsis(512)}",
            "itgengrp038");

          return
            instructions;
        }
      }
      catch (JsonException)
      {
        // Try next.
        //
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Try approach 2 to map text to Gripp CRM error: {responseText?.CutOutWithEllipsis(512)}",
          "itgengrp043");

        // Approach 2 runs inside the catch block. An exception from this second parse is rethrown
        // out of the method and is not caught again.
        List<Root> roots;

        if (!string.IsNullOrEmpty(responseText))
        {
          try
          {
            roots =
              JsonConvert
                .DeserializeObject<List<Root>>(
                  responseText,
                  BasicJsonUtility.DefaultJsonSerializerSettings);
          }
          catch (Exception x)
          {
            x
              .Data
              .AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-gripp-error-json",
                responseText?.CutOutWithEllipsis(4096));

            throw;
          }
        }
        else
        {
          // Empty text gives no list, and the Count check below then sends control to the final
          // warning and null result.
          roots = null;
        }

        // Only an array with exactly one element is mapped. An array with zero or several elements
        // falls through to return null.
        if (roots is
            {
              Count: 1
            })
        {
          // The only element can still be null, for example for the text "[null]". That case is
          // handled below with its own label.
          var root =
            roots.FirstOrDefault();

          string label;
          bool invalidAccessKeyUser;
          bool invalidAccessKey;
          long minimumBackOffTimeMs;
          long maximumBackOffTimeMs;

          // A null element gets a distinct label, no access-key flags and no back-off.
          if (root == null)
          {
            label = "itgengrp042";
            invalidAccessKeyUser = false;
            invalidAccessKey = false;
            minimumBackOffTimeMs = 0L;
            maximumBackOffTimeMs = 0L;
          }
          else
          {
            switch (root.ErrorCode)
            {
              // An element with no error code is mapped to its own label without flags or
              // back-off.
              case null:
                label = "itgengrp022";
                invalidAccessKeyUser = false;
                invalidAccessKey = false;
                minimumBackOffTimeMs = 0L;
                maximumBackOffTimeMs = 0L;
                break;

              case 1003:
                label = "itgengrp023";
                invalidAccessKeyUser = false;
                invalidAccessKey = false;
                minimumBackOffTimeMs = 0L;
                maximumBackOffTimeMs = 0L;
                break;

              // Code 1004 marks both the access-key user and the access key as invalid. It is the
              // only case that reads a back-off from the response headers.
              case 1004:
                label = "itgengrp032";
                invalidAccessKeyUser = true;
                invalidAccessKey = true;

                var headersDictionary =
                  HttpHelperExtended.GetHttpHeadersDictionary(
                    owner,
                    executionOptions,
                    httpWebResponse);

                // Reads the Retry-After header as a number of seconds. The value is null when the
                // header is absent.
                var minimumWaitSec =
                  HttpHelperExtended.GetHeaderDecimal(
                    owner,
                    executionOptions,
                    headersDictionary,
                    HeaderNames.RetryAfter);

                if (minimumWaitSec.HasValue)
                {
                  // Adds one second of margin before converting to milliseconds, and the cast
                  // truncates. For example, Retry-After 2 gives 3000 ms, and 0.5 gives 1500 ms.
                  var minimumWaitMs =
                    (long)((minimumWaitSec.Value + decimal.One) * 1000);

                  DraritixTrace
                    .WriteLine(
                      owner,
                      executionOptions,
                      "Throttle calls by indicated minimum delay.",
                      "itgengrp033",
                      LoggingLevel.Debug,
                      null,
                      null,
                      null,
                      minimumWaitMs);

                  minimumBackOffTimeMs = minimumWaitMs;
                }
                else
                {
                  // Without a Retry-After header no minimum back-off is requested.
                  minimumBackOffTimeMs = 0L;
                }

                // No case in this switch sets a maximum back-off; every branch leaves it at 0.
                maximumBackOffTimeMs = 0L;
                break;

              // Any other code gets a generic label and a warning trace that carries the numeric
              // code, so unmapped codes show up in logs.
              default:
                DraritixTrace
                  .WriteLine(
                    owner,
                    executionOptions,
                    $"Gripp CRM answered error code {root.ErrorCode} with message '{root.Message}', which has no message code of its own yet.",
                    "itgengrp057",
                    LoggingLevel.Warning,
                    null,
                    null,
                    null,
                    root.ErrorCode);

                label = "itgengrp057";
                invalidAccessKeyUser = false;
                invalidAccessKey = false;
                minimumBackOffTimeMs = 0L;
                maximumBackOffTimeMs = 0L;
                break;
            }
          }

          // The root's own Message becomes the error text. It is null when the root is null.
          var providerError =
            new OData3Error(
              owner,
              executionOptions,
              label,
              root
                ?.Message,
              null,
              null,
              null,
              occurredUtc,
              Name,
              objectFullName,
              partitionCode);

          // Passes the two access-key flags and a constant false as the third flag. The back-off
          // times are set through the initializer.
          var instructions =
            new ODataErrorProcessingInstructions(
              providerError,
              invalidAccessKeyUser,
              invalidAccessKey,
              false)
            {
              MinimumBackoffTimeMs =
                minimumBackOffTimeMs,
              MaximumBackoffTimeMs =
                maximumBackOffTimeMs
            };

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Mapped Gripp CRM error to {providerError.Label}, from {responseText?.CutOutWithEllipsis(512)}",
            "itgengrp039");

          return
            instructions;
        }
      }
    }

    // Reached when the text does not look like JSON or neither approach produced instructions.
    // Callers then get null instead of instructions.
    DraritixTrace
      .WriteLine(
        owner,
        executionOptions,
        $"Could not map text to Gripp CRM error: {responseText?.CutOutWithEllipsis(512)}",
        "itgengrp040",
        LoggingLevel.Warning);

    return null;
  }

  /// <summary>
  /// Produces the text of one error for the joined list in GetErrorFromResponseContent.
  /// </summary>
  private string FormatErrorMessage(Errors.Error pdeError)
  {
    // The "missing_field" code gets a fixed sentence that quotes the field and appends a period
    // after the message.
    if (pdeError.Code == "missing_field")
    {
      return $"Missing required field '{pdeError.Field}'. {pdeError.Message}.";
    }

    // Other errors are written as "code: field: message", and empty code or field parts are left
    // out. For example, code "invalid", no field and message "bad" give "invalid: bad".
    var errorMessageBuilder = new StringBuilder(128);

    if (!string.IsNullOrEmpty(pdeError.Code))
    {
      errorMessageBuilder.Append(pdeError.Code);
      errorMessageBuilder.Append(": ");
    }

    if (!string.IsNullOrEmpty(pdeError.Field))
    {
      errorMessageBuilder.Append(pdeError.Field);
      errorMessageBuilder.Append(": ");
    }

    errorMessageBuilder.Append(pdeError.Message);

    return errorMessageBuilder.ToString();
  }

  /// <summary>
  /// Indicates if the object can be used with the current license.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions">Execution options which may limit the amount of rows.</param>
  /// <param name="objectDefinition">Object definition to use.</param>
  /// <param name="queryObject">Query object to use.</param>
  /// <returns>True for allowed access, else false.</returns>
  public override bool IsObjectUseLicensed(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ObjectDefinition objectDefinition,
    QueryObject queryObject)
  {
    // Every object is reported as licensed, whatever the options, definition or query object.
    return true;
  }

  /// <summary>
  /// Performs the login.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="sqlExecutionStep"></param>
  /// <param name="credentials"></param>
  /// <returns>True when openening, else false (current connection is probably not valid).</returns>
  protected override bool Login(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    Credentials credentials)
  {
    // No login needed.
    //
    return true;
  }

  /// <summary>
  /// Performs authentication to include.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Current SQL execution step.</param>
  /// <param name="request">Request.</param>
  protected override void AddAuthenticationToRequest(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IDraritixHttpRequest request)
  {
    // The Password is checked before any header is added, so a request is never sent without a
    // bearer token from this method.
    if (string.IsNullOrEmpty(Password))
    {
      // A missing Password stops the request with a translated validation message and hint.
      throw new ValidationException(
        owner,
        executionOptions,
        "itgengrp001",
        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_grp001_user_message"),
        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_grp001_hint"));
    }

    // API in: https://api.gripp.com/public/api3.php/.
    //
    request
      .Headers
      .Add(
        HeaderNames.Authorization,
        $"Bearer {Password}");
  }

  /// <summary>
  /// Called after the physical thing is open.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep"></param>
  /// <param name="context">Description of this opening for logging.</param>
  protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
  {
    // The base behaviour runs first, before the data container and user information are set here.
    base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

    DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on Gripp CRM provider.", "itgengrp014");

    // Builds the data container ID as the trimmed API base URL, a slash, then a checksum of the
    // Password. Different keys on the same URL therefore get different IDs.
    var dataContainerIdBuilder = new StringBuilder(240);
    dataContainerIdBuilder.Append(GetApiBaseUrlTrimSlash(owner, executionOptions, null));
    dataContainerIdBuilder.Append('/');

    // The Password is checked again here, with its own label, because the ID below depends on it.
    // The hint is formatted with the translated commercial name.
    if (string.IsNullOrEmpty(Password))
    {
      throw new ValidationException(
        owner,
        executionOptions,
        "itgengrp041",
        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_grp041_user_message"),
        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_grp041_hint_par1").FormatSafe(((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, CommercialName)));
    }

    // A checksum of the Password is used in the ID rather than the Password text itself.
    dataContainerIdBuilder.Append(Encryption.DetermineChecksum(owner, executionOptions, Password));

    // The ID is handed over as a function that builds the string from the captured builder.
    SetDataContainerId(owner, executionOptions, () => dataContainerIdBuilder.ToString());

    // Logs the logon code reported by the base class; this provider does not set it here.
    DraritixTrace.WriteLine(owner, executionOptions, "User: logon code '" + GetUserLogOnCode(owner, executionOptions) + "'.", "itgengrp015");

    // The language is always set to "nl". It must be set before the call below that reads it back
    // into UserInformation.
    SetUserLanguageCode(owner, executionOptions, "nl");

    var description = "unknown";

    // User information combines the logon code, the fixed description and the language code set
    // just above.
    SetUserInformation(owner, executionOptions, new UserInformation(owner, executionOptions, GetUserLogOnCode(owner, executionOptions), description, GetUserLanguageCode(owner, executionOptions)));

    // Traces the resulting data container ID for diagnosis.
    DraritixTrace.WriteLine(owner, executionOptions, "Data container ID is '" + DataContainerId + "'.", "itgengrp016");
  }

  /// <summary>
  /// Gets the message label for a missing or wrong password.
  /// </summary>
  /// <returns>Message label.</returns>
  protected override string GetInvalidPasswordMessage()
  {
    // Returns the translation key used when the Password, which serves as the API key, is missing
    // or rejected.
    return "fenladex_incorrect_api_key";
  }
}
