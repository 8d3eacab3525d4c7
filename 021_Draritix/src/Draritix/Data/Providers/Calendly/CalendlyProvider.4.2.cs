/*
 * Adapts the OData-with-OAuth provider base to the Calendly API by overriding how requests are
 * built and how responses are read. GetParametersAsQueryString turns table function parameters
 * into a query string. ValueExtracted converts each JSON token into a column value according to
 * its data format. The rate-limit helpers read X-RateLimit-* response headers into a
 * RateLimitInfo. GetErrorFromResponseContent maps JSON error bodies to non-retriable OData4Error
 * labels. The partition overrides report a single source with no partitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Providers.Calendly.Errors;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.OData.OData2;
using Draritix.Data.Providers.OData.OData4;
// ReSharper disable CommentTypo
// ReSharper disable IdentifierTypo
// ReSharper disable StringLiteralTypo

namespace Draritix.Data.Providers.Calendly
{
  public partial class CalendlyProvider : ODataWithOAuthProvider
  {
    protected override string GetParametersAsQueryString (

      GlobalState owner,
      ExecutionOptions executionOptions,

      ODataObjectDefinition objectDefinition,
      ParameterList parameters,
      string[]? parametersThatMaybeMissing = null
      )
    {
      // Returns null, not an empty string, when there are no parameters or the definition declares
      // no table function parameters.
      if (parameters == null || objectDefinition?.TableFunctionParameters == null)
      {
        return null;
      }

      var queryString = new StringBuilder(128);
      bool isFirst = true;

      foreach (Parameter parameter in parameters)
      {
        // Parameters with a null definition, or whose definition is not relevant to the URL, add
        // nothing to the query.
        TableFunctionParameter tableFunctionParameter = objectDefinition.TableFunctionParameters[parameter.Name];

        if (tableFunctionParameter == null || !TableFunctionParameterIsUrlRelevant(tableFunctionParameter))
        {
          continue;
        }

        string value;

        // An Rfc3339 parameter whose value is not a DateTime gets a null value and is dropped by
        // the emptiness check further down.
        if (tableFunctionParameter.DataFormat == DataFormat.Rfc3339)
        {
          value =
            parameter.Value is DateTime dateTime
              ? DataUtility.ToRfc3339DateString(owner, executionOptions, dateTime) + "Z"
              : null;
        }
        else if (tableFunctionParameter.DotnetDataType == "boolean")
        {
          // Lower-casing makes a boolean render as "true" rather than "True".
          value = DataUtility.ConvertToString(owner, executionOptions, parameter.Value)?.ToLower();
        }
        else
        {
          value = DataUtility.ConvertToString(owner, executionOptions, parameter.Value);
        }

        // A parameter that appears as a "{name}" placeholder in the select URL is substituted into
        // the path, so it must not appear in the query string as well.
        if (objectDefinition.ServiceUrlForSelect?.Contains("{" + tableFunctionParameter.SourceDefaulted + "}") == true)
        {
          continue;
        }

        // Null or empty values are skipped. Only the value is URL-encoded, not the name. For
        // example, count 10 and active true yield "count=10&active=true". If nothing qualifies,
        // the result is an empty string.
        if (!string.IsNullOrEmpty(value))
        {
          if (!isFirst)
          {
            queryString.Append('&');
          }
          else
          {
            isFirst = false;
          }

          queryString.Append(parameter.Name);
          queryString.Append('=');
          queryString.Append(HttpHelper.UrlEncode(owner, executionOptions, value, false));
        }
      }

      return queryString.ToString();
    }

    public override bool SupportsPartitions => false;

    public override bool SupportsNoSelectedPartitions => false;

    public override bool SupportsMultipleSelectedPartitions => false;

    public override bool IsDataModelStatic => false;

    protected override (
      ActionResultStatus,
      PartitionInfo) GetPartitionsUncached(

        GlobalState owner,
        ExecutionOptions executionOptions,

        SqlExecutionStep sqlExecutionStep,
        bool failWhenPartitionListNotAvailable)
    {
      // Nothing is fetched here; the returned PartitionInfo carries no partition codes of its own,
      // which matches the Supports* flags above.
      return
        (
          ActionResultStatus.Success, // Done.
          new PartitionInfo(owner, executionOptions, Manager, this)
        );
    }

    public override IEnumerable<string> GetSampleSqlStatements (

      GlobalState owner,
      ExecutionOptions executionOptions,

      SqlExecutionStep sqlExecutionStep,
      long? productBasedLimit)
    {
      // Both callbacks always return false, and the shared generator yields the samples unchanged.
      foreach (var sql in GetSampleSqlStatementsShared(
                 owner,
                 executionOptions,
                 sqlExecutionStep,
                 delegate (GlobalState _owner, ExecutionOptions _, SqlExecutionStep _) { return false; },
                 delegate (GlobalState _owner, ExecutionOptions _, SqlExecutionStep _) { return false; }))
      {
        yield return sql;
      }
    }

    object ValueExtracted (

      GlobalState owner, ExecutionOptions executionOptions,
      JsonWalkInfo jwi, JToken jToken)
    {
      object result;

      // An array is flattened into one comma-separated string before the data format is
      // considered, so array fields never reach the conversions below.
      if (jToken is JArray jArray)
      {
        result = StringifyFormat.JoinNull(", ", jArray.ToObject<object[]>());
      }
      else
      {
        switch (jwi.DataFormat)
        {
          case DataFormat.Epoch:
            {
              long? val = jToken.ToObject<long?>();

              result = ConvertUnixEpochToDateTime(
                owner, executionOptions,
                val);

              break;
            }

          case DataFormat.Milliseconds:
            {
              long? val = jToken.ToObject<long?>();

              result = ConvertUnixEpochMilliToDateTime(owner, executionOptions, val);
              break;
            }

          // The token is read as text and parsed with the nl-nl culture. Null or empty text
          // becomes null instead of being parsed.
          case DataFormat.Decimal:
            {
              var val = jToken.ToObject<string>();

              result = string.IsNullOrEmpty(val)
                ? null
                : DataUtility.ConvertToDecimal(
                owner, executionOptions,
                val,
                System.Globalization.CultureInfo.GetCultureInfo("nl-nl"));
              break;
            }

          // With no data format, a JValue is converted to the field's declared type, while a
          // JObject is kept as the raw token.
          case null:
            try
            {
              object jsonValue =
                jToken is JValue
                  ? jToken.ToObject(jwi.Type)
                  : jToken is JObject
                    ? jToken
                    : throw new DraritixSystemException(owner, executionOptions, "itgenoda086", $"Unsupported JToken type {jToken.GetType().Name}.");

              // An optional per-field converter runs on that value, and any string result is then
              // trimmed.
              result =
                jwi.Converter != null
                  ? jwi.Converter(jsonValue)
                  : jsonValue;

              if (result is string resultAsString)
              {
                result = resultAsString.Trim();
              }

            }
            catch (Exception exception)
            {
              string jTokenRepresentation = jToken.Value<string>();

              DraritixSystemException isee = new DraritixSystemException(owner, executionOptions, "itgencly012",
                $"Can't convert field '{jwi.Name}' with value '{jTokenRepresentation}' to type '{jwi.Type.FullName}'.",
                null,
                null,
                null,
                exception);

              // The field name and type name go into Data so callers can find the failing column
              // without parsing the message.
              isee.Data
                .AddOrKeepUntyped(
                  owner, executionOptions,
                  "draritix-odata-extract-field-name", jwi.Name);

              isee.Data
                .AddOrKeepUntyped(
                  owner, executionOptions,
                  "draritix-odata-extract-field-type-name", jwi.Type.FullName);

              throw isee;
            }

            break;

          default:
            // Any data format not handled above is rejected rather than passed through unchanged.
            throw new DraritixSystemException(owner, executionOptions, "itgencly011", $"Unspecified conversion for data format '{jwi.DataFormat}'.");
        }
      }

      return result;
    }


    long? GetRequestsBeforeReset(
      GlobalState owner,
      ExecutionOptions executionOptions,
      Dictionary<string, string> headers)
    {
      // Uses X-RateLimit-Limit, or 10 when the header is absent, and keeps 90% of it truncated
      // toward zero. For example, a limit of 100 gives 90, and no header gives 9.
      long? ratePerMinuteCalendlyApiAllows =
        HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, "X-RateLimit-Limit")
        ?? 10;

      long? spaceLeft =
        (long)(ratePerMinuteCalendlyApiAllows.Value * 0.9);

      return spaceLeft;
    }

    long? GetRequestsLeftToday(
      GlobalState owner,
      ExecutionOptions executionOptions,

      Dictionary<string, string> headers)
    {
      // Read straight from X-RateLimit-Remaining; null when the header is missing.
      return HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, "X-RateLimit-Remaining");
    }

    [Obfuscation(Feature = "renaming",
      Exclude = true)]
    protected override RateLimitInfo GetRateLimitInfo (

      GlobalState owner,
      ExecutionOptions executionOptions,
      string partitionCode,

      Dictionary<string, string> headers,
      ObjectDefinition objectDefinition)
    {
      // Without headers there is nothing to read, so an empty RateLimitInfo is returned.
      if (headers == null)
      {
        return new RateLimitInfo();
      }

      long? remainingRequestsBeforeReset = GetRequestsBeforeReset(owner, executionOptions, headers);
      long? remainingRequestsLeftToday = GetRequestsLeftToday(owner, executionOptions, headers);

      // X-RateLimit-Reset is treated as a number of seconds from now, plus one second of margin.
      // For example, 30 gives UtcNow + 31 s. Without the header, ResetsAt stays null.
      DateTime? resetsAt =
        HttpHelperExtended.GetHeaderLong(
          owner, executionOptions,
          headers,
          "X-RateLimit-Reset") is { } epochSec
          ? DateTime.UtcNow.AddSeconds(epochSec + 1)
          : null;

      var result =
        new RateLimitInfo(partitionCode, objectDefinition)
        {
          RemainingRequestsBeforeReset = remainingRequestsBeforeReset,
          RemainingRequestsLeftToday = remainingRequestsLeftToday,
          ResetsAt = resetsAt
        };

      return
        result;
    }

    public override ODataErrorProcessingInstructions GetErrorFromResponseContent (

      GlobalState owner,
      ExecutionOptions executionOptions,

      SqlExecutionStep sqlExecutionStep,
      string responseText,

      ObjectDefinition objectDefinition,
      QueryObject queryObject,

      string partitionCode,
      HttpWebResponse httpWebResponse,
      ParameterList parameters,

      string url,
      DateTime occurredUtc
      )
    {
      // Only bodies that look like JSON are deserialized. Other bodies, and JSON that yields no
      // Error, fall through to the trace and the null return at the end.
      if (DataUtility.IsTextPossiblyJson(responseText))
      {
        string applicableTableName =
          objectDefinition?.GetFullQualifiedName(
            owner, executionOptions,
            sqlExecutionStep);

        var error =
          JsonConvert.DeserializeObject<Error>(responseText);

        if (error != null)
        {
          string errorLabel;
          string detail = error.ErrorMessage;

          // When Calendly gives no message, a translated generic "unknown error" sentence is used
          // instead.
          if (string.IsNullOrEmpty(detail))
          {
            detail = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_error_sentence");
          }

          // Each detail entry becomes "parameter: message". The joined list is appended in
          // parentheses, for example "Invalid (start_time: must be in the future)".
          string details
            =
            StringifyFormat.JoinNull(
              ", ",
              error.Details
                ?.Select(_ => _.Parameter + ": " + _.Message));

          if (!string.IsNullOrEmpty(details))
          {
            detail
              =
              detail
              + " ("
              + details
              + ")";
          }

          // Both labels depend on exact string matches. The enterprise label needs the detail to
          // equal the sentence verbatim, so appended details make it fall back to itgencly023.
          if (error.Title == "Permission Denied")
          {
            if (detail == "Please upgrade your Calendly account to Enterprise.")
            {
              errorLabel = "itgencly024";
            }
            else
            {
              errorLabel = "itgencly023";
            }
          }
          else
          {
            // Titles that are not recognized are still returned as errors under the generic label,
            // with a warning that holds up to 512 characters of the body.
            DraritixTrace.WriteLine(
              owner, executionOptions,
              "Could not map title '" + error.Title + "' to Calendly error: " + responseText?.CutOutWithEllipsis(512),
              "itgencly025",
              loggingLevel: LoggingLevel.Warning);

            errorLabel = "itgencly021";
          }

          var scimFarlandError =
            new OData4Error(
              owner, executionOptions,
              errorLabel,
              detail,
              null,
              null,
              null,
              occurredUtc,
              Name,
              applicableTableName,
              partitionCode);

          DraritixTrace.WriteLine(
            owner, executionOptions,
            "Mapped Calendly error to " + scimFarlandError.Label + ", from " + responseText?.CutOutWithEllipsis(512),
            "itgencly015",
            null,
            null,
            null,
            null,
            LoggingLevel.Warning,
            null,
            null,
            null,
            null,
            null,
            null,
            detail,
            errorLabel);

          // Mapped Calendly errors are never retried, either directly or after renewing the token.
          return
            new ODataErrorProcessingInstructions(
              scimFarlandError,
              retriableWhenSimpleRetryAllowed: false,
              retriableAfterTokenRenewal: false,
              informationOnly: false);
        }
      }

      if (!string.IsNullOrEmpty(responseText))
      {
        DraritixTrace.WriteLine(
          owner, executionOptions,
          "Could not map text to Calendly error: " + responseText?.CutOutWithEllipsis(512),
          "itgencly016",
          loggingLevel: LoggingLevel.Warning);
      }

      // A null result means the caller gets no Calendly-specific mapping for this response.
      return null;
    }

    public override string GetRemoteCorrelationIds(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string> httpHeaders)
    {
      // When the header named by Q is present, its value is returned as "request: <value>";
      // otherwise the result is null.
      if (httpHeaders?.TryGetValue(Q, out var requestIdentifier) == true)
      {
        return $"request: {requestIdentifier}";
      }

      return null;
    }
  }
}
