/*
 * Sends requests to Moneybird, reads its rate limit headers, turns its error answers into retry
 * instructions, lists administrations as partitions and converts fetched records into named
 * arrays. Each write sent through SendRequest leaves its path in seenNames.
 * GetAdministrationCacheSettings later checks those paths and stops reading cached answers for the
 * affected table or administration. GetRateLimitInfo (when few requests remain) and the back off
 * of a 429 answer both call PauseReportRequestsUntil, marking report limits by the size of the
 * limit or, failing that, by the url. SendJsonRequestWithStatistics wraps SendRequest and turns
 * empty, non-JSON or error-envelope answers into validation exceptions, while every file
 * management call goes to one file tree that is built on first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;             // DataTable

using System.Text.Json;                  // JsonElement, JsonELement, ...
using System.Text.Json.Nodes;            // JsonNode, JsonArray, JsonObject

using System.IO;
using System.Net;
using System.Security.Cryptography;

using Discretion;

#nullable enable

namespace Draritix.Data.Providers.Moneybird
{
   /// <summary>
   /// Provider providing access to Moneybird.
   /// </summary>
   public partial class MoneybirdProvider
      : OData.JsonProviderFromHttpWithOAuthBase
        ,IFileManagementProvider
        ,IFileManagementWebAddressProvider
   {
      /// <summary>
      /// Whether the url requests a report.
      /// </summary>
      internal static bool IsReportUrl(string? url)
         => url != null && url.Contains("/reports/", StringComparison.Ordinal);

      /// <summary>
      /// Whether a rate limit counts report requests: a limit of at most 50 requests does.
      /// </summary>
      internal static bool? IsReportLimit(long? rateLimitMaximumRequests)
         => rateLimitMaximumRequests is { } limit
            ? limit <= 50
            : null;

      /// <summary>
      /// Reads the rate limit headers of an answer into a RateLimitInfo and, when the counter is
      /// nearly spent, pauses requests of the matching kind until the reset time. Returns null when
      /// there is nothing to report, so the caller gets no rate limit information for that answer.
      /// </summary>
      protected override RateLimitInfo? GetRateLimitInfo
      (Draritix.Basics.GlobalState owner,
       Draritix.Basics.ExecutionOptions executionOptions,
       string? partitionCode,
       Dictionary<string, string>? headers,
       ObjectDefinition? objectDefinition,
       string? remoteCorrelationIds)
      {
         // Without headers there is nothing to read.
         if (headers == null)
         {
            return null;
         }

         // All three headers are read as longs and each may be absent; the reset header is taken
         // as a Unix time in seconds further down.
         var rateLimitMaximumRequests            = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, rateLimitLimitHeader);
         var rateLimitRemainingRequests          = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, rateLimitRemainingHeader);
         var rateLimitRefresh                    = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, rateLimitResetHeader);

         // A reset time alone says nothing about the counter, so at least the limit or the
         // remaining count must be present to build an info.
         if (!rateLimitMaximumRequests.HasValue
             && !rateLimitRemainingRequests.HasValue)
         {
            return null;
         }

         // Example: a reset header of 1700000300 becomes that second as a UTC DateTime; a missing
         // header leaves the reset time null, which also skips the pause below.
         var rateLimitResetsInUtc =
            rateLimitRefresh.HasValue
               ? (DateTime?)DateTimeOffset.FromUnixTimeSeconds(rateLimitRefresh.Value).UtcDateTime
               : null;

         // Nearly spent: requests of this kind pause until Moneybird resets the counter.
         if (rateLimitRemainingRequests is { } remainingRequests
             && remainingRequests <= 2
             && rateLimitResetsInUtc is { } resetsInUtc
             && resetsInUtc > DateTime.UtcNow)
         {
            // Example: remaining 2, limit 50 and a reset one minute ahead pause report requests
            // for that minute; with limit 150 the flag is false, and a missing limit header also
            // counts as false. A reset time already in the past causes no pause.
            PauseReportRequestsUntil
            (resetsInUtc,
             IsReportLimit(rateLimitMaximumRequests) ?? false);
         }

         // Only the limit, remaining count, reset time, partition, object and correlation ids are
         // filled in; the other positions are left null.
         return new RateLimitInfo
         (owner
         ,executionOptions
         ,1
         ,null
         ,null
         ,null
         ,null
         ,null
         ,null

         ,rateLimitMaximumRequests
         ,rateLimitRemainingRequests
         ,rateLimitResetsInUtc
         ,null
         ,null
         ,null
         ,partitionCode
         ,objectDefinition
         ,remoteCorrelationIds
         );
      }


      /// <summary>
      /// Cache settings with all caching disabled.
      /// </summary>
      internal CacheSettings GetDisabledCacheSettings
      (Draritix.Basics.GlobalState owner,
       Draritix.Basics.ExecutionOptions executionOptions)
         => PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

      /// <summary>
      /// Cache settings as configured through the execution options.
      /// </summary>
      internal CacheSettings GetCacheSettings
      (Draritix.Basics.GlobalState owner,
       Draritix.Basics.ExecutionOptions executionOptions)
         => HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

      /// <summary>
      /// Cache settings for a table of an administration: once a path of the table or of the administration was written to, answers are no longer retrieved from the caches.
      /// </summary>
      internal CacheSettings GetAdministrationCacheSettings
      (Draritix.Basics.GlobalState owner,
       Draritix.Basics.ExecutionOptions executionOptions,
       TableDescriptor objectDefinition,
       string? administration)
      {
         // The configured settings are the answer unless a write touched this table or
         // administration.
         var cacheSettings = GetCacheSettings(owner, executionOptions);

         // With no write remembered, or no administration to scope the check to, nothing can have
         // been written here.
         if (seenNames.IsEmpty
             || string.IsNullOrEmpty(administration))
         {
            return cacheSettings;
         }

         // Report tables are matched on the administration alone, so a write anywhere in the
         // administration counts for them. Example: administration "123" with table path
         // "/sales_invoices" gives "/123/sales_invoices", while a "/reports/..." path gives just
         // "/123".
         var prefix =
            "/" + administration + (objectDefinition.Path.StartsWith("/reports", StringComparison.Ordinal) ? string.Empty : objectDefinition.Path);

         // A remembered path matches when it equals the prefix or continues it after a '/'.
         // Example: with prefix "/123/sales_invoices", "/123/sales_invoices/9/send" matches but
         // "/123/sales_invoices_x" does not; when the prefix is only "/" plus the administration,
         // any path starting with it matches without the '/' check.
         if (!seenNames.Keys.Any(p => p.Length == prefix.Length
                                        ? p == prefix
                                        : p.StartsWith(prefix, StringComparison.Ordinal) && (prefix.Length == administration.Length + 1 || p[prefix.Length] == '/')))
         {
            // No remembered path falls under this table, so cached answers may still be used.
            return cacheSettings;
         }

         // Copies every setting except the first and fourth arguments, which are set to false. Per
         // the method's summary this stops retrieval from the memory and disk caches, while the
         // store flags, ages, encryption, directory, prefix, compression and public flag carry
         // over.
         return new CacheSettings
                   (false,
                    cacheSettings.StoreAnswerInHttpMemoryCache,
                    cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec,
                    false,
                    cacheSettings.StoreAnswerInDiskCache,
                    cacheSettings.RetrieveFromDiskCacheMaxAgeSec,
                    cacheSettings.StoreAnswerInDiskCacheMaxAgeSec,
                    cacheSettings.RequireEncryption,
                    cacheSettings.UserDiskCacheRootDirectory,
                    cacheSettings.DiskCachePrefix,
                    cacheSettings.Compression,
                    cacheSettings.IsPublicData);
      }

      /// <summary>
      /// Remembers the path of a url written to, without query string and '.json' extension.
      /// </summary>
      private void RememberPath
      (string url)
      {
         // Normalizes a url into the key that GetAdministrationCacheSettings compares against.
         // Example: "/123/contacts.json?page=2" becomes "/123/contacts".
         var withoutQueryString = url;

         var startOfQueryString = withoutQueryString.IndexOf('?');

         // Only the first '?' counts; everything from it on is dropped.
         if (startOfQueryString >= 0)
         {
            withoutQueryString = withoutQueryString.Substring(0, startOfQueryString);
         }

         // The extension is stripped after the query string, because before that step a url with a
         // query string would not end in ".json".
         if (withoutQueryString.EndsWith(".json", StringComparison.Ordinal))
         {
            withoutQueryString = withoutQueryString.Substring(0, withoutQueryString.Length - ".json".Length);
         }

         // The map is used as a set: the value 0 carries no meaning, and TryAdd leaves a path that
         // is already there untouched.
         seenNames.TryAdd(withoutQueryString, 0);
      }

      /// <summary>
      /// The answer a url gives through the connection with the given method; the path of a write is remembered.
      /// </summary>
      internal string SendRequest(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep, string method, string url, byte[]? body, string? contentType, bool isWrite, bool requireEncryption, CacheSettings cacheSettings, ObjectDefinition? objectDefinition, QueryObject? queryObject, ParameterList? parameters, string? partitionCode, out ExecutionStatistics? executionStatistics, string? logicalTablePart = null)
      {
         // GET goes through the cached fetch path with the caller's cache settings; every other
         // method, including a read sent with POST, goes through Post.
         if (string.Equals(method, "GET", StringComparison.Ordinal))
         {
            // The error processing instructions returned here are not used; only the answer text
            // and the statistics are passed on.
            var answer =
               Http.HttpWorker.GetInternal
               (owner,
                executionOptions,
                sqlExecutionStep,
                this,
                url,
                null,
                "application/json",
                objectDefinition,
                queryObject,
                partitionCode,
                cacheSettings,
                logicalTablePart,
                requireEncryption,
                false,
                parameters,
                null,
                null,
                true,
                out var fetchDataExecutionStatistics,
                out var errorProcessingInstructions,
                null,
                true);

            // The out parameter must be assigned on both branches, so each branch hands over its
            // own statistics.
            executionStatistics = fetchDataExecutionStatistics;

            return answer;
         }

         // The method string is passed through, so PUT, PATCH and DELETE use this call too;
         // "WRITE" or "READ" follows the isWrite flag, not the method.
         var plainAnswer =
            Http.HttpWorker.Post
            (owner,
             executionOptions,
             sqlExecutionStep,
             this,
             isWrite ? "WRITE" : "READ",
             url,
             null,
             body,
             null,
             cacheSettings,
             objectDefinition,
             queryObject,
             requireEncryption,
             parameters,
             out var writeExecutionStatistics,
             out var errorInstructions,
             "application/json",
             contentType,
             true,
             false,
             null,
             method,
             logicalTablePart,
             true,
             null,
             null);

         // The write statistics take the place of fetch statistics for non-GET requests.
         executionStatistics = writeExecutionStatistics;

         // The path is remembered only after Post has returned, so a write that throws leaves no
         // mark and later reads may still use the caches. A GET flagged as a write is never
         // remembered, because it returns on the branch above.
         if (isWrite)
         {
            RememberPath(url);
         }

         // The raw answer text is returned; parsing is left to SendJsonRequestWithStatistics.
         return plainAnswer;
      }

      /// <summary>
      /// The answer a url gives through the connection with the given method, parsed as JSON.
      /// </summary>
      internal JsonNode? SendJsonRequest(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep, string method, string url, JsonNode? body, bool isWrite, bool requireEncryption, CacheSettings cacheSettings, ObjectDefinition? objectDefinition, QueryObject? queryObject, ParameterList? parameters, string? partitionCode, string? logicalTablePart = null)
         => SendJsonRequestWithStatistics(owner, executionOptions, sqlExecutionStep, method, url, body, isWrite, requireEncryption, cacheSettings, objectDefinition, queryObject, parameters, partitionCode, out _, logicalTablePart);

      /// <summary>
      /// The answer a url gives through the connection with the given method, parsed as JSON; the statistics of the request are returned as well.
      /// </summary>
      internal JsonNode? SendJsonRequestWithStatistics(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep, string method, string url, JsonNode? body, bool isWrite, bool requireEncryption, CacheSettings cacheSettings, ObjectDefinition? objectDefinition, QueryObject? queryObject, ParameterList? parameters, string? partitionCode, out ExecutionStatistics? executionStatistics, string? logicalTablePart = null)
      {
         // The body is serialized to UTF-8 bytes once, and a content type is sent only when there
         // is a body.
         var bodyAsBytes = body == null ? null : JsonNodeHelpers.ToUtf8Bytes(body);

         // Statistics flow straight through to this method's own out parameter.
         var answer =
            SendRequest
            (owner,
             executionOptions,
             sqlExecutionStep,
             method,
             url,
             bodyAsBytes,
             body == null ? null : "application/json; charset=utf-8",
             isWrite,
             requireEncryption,
             cacheSettings,
             objectDefinition,
             queryObject,
             parameters,
             partitionCode,
             out executionStatistics,
             logicalTablePart);

         // A read always returns content; an empty answer was lost in between.
         if (!isWrite && string.IsNullOrWhiteSpace(answer))
         {
            // Only reads are checked; a write may answer without content, and that answer goes on
            // to the parse below.
            throw new Draritix.Basics.ValidationException
            (owner
            ,executionOptions
            ,"itgenmbd021"
            ,Draritix.Basics.StringifyFormat.FormatSafe(Translate(owner, executionOptions, "fenladex_mbd_answer_empty_par1", "Moneybird answered {0} without content, which a read never does; the answer was lost in between. Try again."), url)
            ,null
            ,null
            ,null
            ,null
            ,false
            ,null
            ,true);
         }

         // Parse failures are turned into a validation exception that carries the url and the
         // parser's message.
         JsonNode? result;
         try
         {
            // The parse is kept apart from the envelope check below, so a JSON syntax error and an
            // error object get different messages.
            result = JsonNodeHelpers.ParseJson(answer);
         }
         catch (System.Text.Json.JsonException exceptionJson)
         {
            // A JsonException here usually means an HTML or text page instead of JSON, as the
            // message tells the user.
            throw new Draritix.Basics.ValidationException
            (owner
            ,executionOptions
            ,"itgenmbd021"
            ,Draritix.Basics.StringifyFormat.FormatSafe(Translate(owner, executionOptions, "fenladex_mbd_answer_not_json_par2", "Moneybird answered {0} with something that is no JSON, probably a page of a proxy in between ({1}). Try again."), url, exceptionJson.Message)
            ,null
            ,null
            ,null
            ,null
            ,false
            ,null
            ,true);
         }

         // An error envelope under a successful status probably comes from a proxy in between.
         if (result is JsonObject resultObject
             && resultObject.ContainsKey("error"))
         {
            // Only a top-level object with an "error" key is treated this way; arrays and scalar
            // answers pass through. The last argument is true for reads and false for writes,
            // unlike the two exceptions above, which pass true.
            throw new Draritix.Basics.ValidationException
            (owner
            ,executionOptions
            ,"itgenmbd021"
            ,Draritix.Basics.StringifyFormat.FormatSafe(Translate(owner, executionOptions, "fenladex_mbd_answer_error_envelope_par2", "Moneybird answered {0} with a successful status but an error, probably of a proxy in between: {1}. Try again, and after a write first check whether it took effect."), url, resultObject["error"]?.ToJsonString())
            ,null
            ,null
            ,null
            ,null
            ,false
            ,null
            ,!isWrite);
         }

         // May be null when the answer parses to a JSON null.
         return result;
      }


      /// <summary>
      /// Maps an error answer of Moneybird to an error with instructions on retrying.
      /// </summary>
      public override OData.ODataErrorProcessingInstructions GetErrorFromResponseContent
      (Draritix.Basics.GlobalState owner,
       Draritix.Basics.ExecutionOptions executionOptions,
       Basics.SqlExecutionStep? sqlExecutionStep,
       string responseText,
       ObjectDefinition? objectDefinition,
       QueryObject? queryObject,
       string? partitionCode,
       Draritix.Basics.HttpWebResponsePayload? httpWebResponse,
       ParameterList? parameters,
       string url,
       DateTime occurredUtc)
      {
         // A missing response counts as status 0.
         var statusCode                = (int?)httpWebResponse?.StatusCode ?? 0;

         // No status, a 401 under OAuth and any 5xx are left to the base class. A 401 that reaches
         // the branches below therefore comes only from an API token connection.
         if (statusCode == 0
             || (statusCode == (int)HttpStatusCode.Unauthorized && !UseApiToken)
             || statusCode >= 500)
         {
            return base.GetErrorFromResponseContent(owner, executionOptions, sqlExecutionStep, responseText, objectDefinition, queryObject, partitionCode, httpWebResponse, parameters, url, occurredUtc);
         }

         // The body may be HTML or plain text, so parsing is attempted without throwing; whether
         // it was JSON decides how a 403 is read below.
         var responseJson              = JsonNodeHelpers.TryParseJson(responseText);
         var responseWasJson           = responseJson != null;

         // Takes the first text found: "full_message", then "error" as text, then a non-scalar
         // "error" written out as JSON, then a bare JSON scalar, and last the raw body cut to 512
         // characters. Example: {"error":"record not found"} gives "record not found".
         var officialErrorMessage      = JsonNodeHelpers.GetPropertyText(responseJson, "full_message")
                                         ?? JsonNodeHelpers.GetPropertyText(responseJson, "error")
                                         ?? (responseJson is JsonObject errorObject && errorObject["error"] is { } errorNode && errorNode is not JsonValue ? JsonNodeHelpers.ToJsonText(errorNode) : null)
                                         ?? (responseJson is JsonValue ? JsonNodeHelpers.GetValueText(responseJson) : null)
                                         ?? (responseText != null ? Draritix.Basics.ExtensionMethods.CutOutWithEllipsis(responseText, 512) : null);

         // Moneybird's "symbolic" detail, when present, is written out as JSON and appended to the
         // message in parentheses.
         var symbolicErrorExplanation  = responseJson is JsonObject symbolicObject && symbolicObject["symbolic"] is { } symbolicNode
                                            ? JsonNodeHelpers.ToJsonText(symbolicNode)
                                            : null;

         var responseHeaders           = HttpHelperExtended.GetHttpHeadersDictionary(owner, executionOptions, httpWebResponse);
         // The request id is only used for the message and the trace, so the user can quote it;
         // "-" stands in when it is absent.
         var requestId                 = FindHeaderValue(responseHeaders, requestIdHeader);

         // These four flags default to a permanent, immediate failure with no back off; each
         // branch below switches on only what it needs.
         var isRetryable               = false;
         var isRecoverableWithoutDelay = false;
         var isNeverRecoverable        = false;
         var backoffTimeMs             = 0d;

         string officialCode;
         string officialMessage;

         // Branch order matters: a 403 mentioning "blacklisted" is checked before the non-JSON 403
         // and before the scope 403, and a 408 shares a branch with the non-JSON 403.
         if (statusCode == 429)
         {
            // The size of the limit in the 429 answer decides first (at most 50 means reports);
            // without that header the url decides. Example: a limit header of 150 marks the answer
            // as non-report even for a "/reports/" url.
            var isReport         = IsReportLimit(HttpHelperExtended.GetHeaderLong(owner, executionOptions, responseHeaders, rateLimitLimitHeader))
                                   ?? IsReportUrl(url);

            officialCode         = "itgenmbd007";
            officialMessage      =
               isReport
                  ? Translate(owner, executionOptions, "fenladex_mbd_too_many_report_requests", "Moneybird refused the request: the 50 report requests per 5 minutes of this IP address are spent. The request is tried again when the window ends; other requests go on.")
                  : Translate(owner, executionOptions, "fenladex_mbd_too_many_requests", "Moneybird refused the request: the 150 requests per 5 minutes of this IP address are spent. The request is tried again when the window ends.");

            // A 429 is both retryable and recoverable without delay; the wait comes from the back
            // off time below, and from the pause that GetBackoffMilliseconds sets.
            isRetryable          = true;
            isRecoverableWithoutDelay = true;

            // Also pauses requests of the same kind as a side effect, so other requests already
            // wait before any retry.
            backoffTimeMs        = GetBackoffMilliseconds
                                      (owner
                                      ,executionOptions
                                      ,responseHeaders
                                      ,isReport
                                      );
         }
         else if (statusCode == 403
                  && officialErrorMessage?.Contains("blacklisted", StringComparison.OrdinalIgnoreCase) == true)
         {
            // The text test runs on the extracted message, which may be the cut-off raw body when
            // the answer was not JSON.
            officialCode         = "itgenmbd009";
            officialMessage      = Translate(owner, executionOptions, "fenladex_mbd_address_blocked", "Moneybird blocked this IP address for API use, after too many requests beyond the limit. Ask the support of Moneybird to lift it; nothing is tried again until then.");
            // Marked never recoverable, so no retry happens until the block is lifted.
            isNeverRecoverable   = true;
         }
         else if (statusCode == 401)
         {
            // Reached only with an API token, because a 401 under OAuth went to the base class
            // above; a new token is required, so retrying is pointless.
            officialCode         = "itgenmbd034";
            officialMessage      = Translate(owner, executionOptions, "fenladex_mbd_personal_token_refused", "Moneybird refused the personal API token. Create a new token in Moneybird under Settings, External Applications, and log on again.");
            isNeverRecoverable   = true;
         }
         else if (statusCode == (int)HttpStatusCode.RequestTimeout
                  || (statusCode == (int)HttpStatusCode.Forbidden
                      && !responseWasJson))
         {
            // A timeout, or a 403 without JSON, comes from a proxy in between rather than from Moneybird.
            officialCode         = "itgenmbd014";
            // Uses the same code as the final fallback, so IsFatalError treats both alike; only
            // the recover-without-delay flag differs.
            officialMessage      = Translate(owner, executionOptions, "fenladex_mbd_refused_in_between", "The request did not reach Moneybird, or its answer did not come back: a proxy in between answered instead. The request is tried again.");
            isRecoverableWithoutDelay = true;
         }
         else if (statusCode == 403)
         {
            // A 403 with a JSON body and no "blacklisted" text is read as a missing scope or
            // missing rights; IsFatalError treats this code as fatal.
            officialCode         = "itgenmbd008";
            officialMessage      = Translate(owner, executionOptions, "fenladex_mbd_forbidden", "Moneybird refused the request: the token lacks the scope of this table, or the user may not see it. Log on again with the scopes of the table, or ask the owner of the administration for the rights.");
         }
         else if (statusCode == (int)HttpStatusCode.PaymentRequired)
         {
            // Not retryable, and IsFatalError treats this code as fatal as well.
            officialCode         = "itgenmbd012";
            officialMessage      = Translate(owner, executionOptions, "fenladex_mbd_account_limit", "Moneybird refused the request: the plan of the administration does not allow it, or its limit is reached. Upgrade the plan of the administration in Moneybird.");
         }
         else if (statusCode == (int)HttpStatusCode.NotFound)
         {
            // IsFatalError makes this code fatal only for the two table kinds it checks.
            officialCode         = "itgenmbd010";
            officialMessage      = Translate(owner, executionOptions, "fenladex_mbd_not_found", "Moneybird does not know the record or the administration asked for.");
         }
         else if (statusCode == (int)HttpStatusCode.UnprocessableEntity)
         {
            // Left non-retryable: the same values would be refused again.
            officialCode         = "itgenmbd011";
            officialMessage      = Translate(owner, executionOptions, "fenladex_mbd_validation_failed", "Moneybird refused the values written. Correct the values named by Moneybird and try again.");
         }
         else if (statusCode == (int)HttpStatusCode.BadRequest)
         {
            // Left non-retryable for the same reason as a validation failure.
            officialCode         = "itgenmbd013";
            officialMessage      = Translate(owner, executionOptions, "fenladex_mbd_bad_request", "Moneybird refused the request as invalid, for example a change of state it does not allow, a filter it does not know or a list of more than 100 matches. Correct the request as Moneybird names it and try again.");
         }
         else
         {
            // Any other 4xx status that is not handled above ends here.
            officialCode         = "itgenmbd014";
            officialMessage      = Translate(owner, executionOptions, "fenladex_mbd_request_refused", "Moneybird refused the request.");
         }

         // Example: a 404 with {"error":"not found"} and no request id gives "<translated text>
         // Moneybird: not found (HTTP 404, x-request-id -)".
         var resultMessage = $"{officialMessage} Moneybird: {officialErrorMessage}{(string.IsNullOrEmpty(symbolicErrorExplanation) ? null : " (" + symbolicErrorExplanation + ")")} (HTTP {statusCode}, x-request-id {requestId ?? "-"})";

         // The error carries the code chosen above, the combined message, the time the failure
         // occurred, the provider name and the qualified name of the object, when there is one.
         var error = new OData4Error
                        (owner
                        ,executionOptions
                        ,officialCode
                        ,resultMessage
                        ,null
                        ,null
                        ,null
                        ,occurredUtc
                        ,Name
                        ,objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                        ,partitionCode
                        );

         // Logs the mapping at Info level with the request id, so a refused request can be traced
         // back to its status.
         Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions,
            $"Mapped Moneybird HTTP {statusCode} to {officialCode}, x-request-id {requestId}.",
            "itgenmbd015",
            Basics.LoggingLevel.Info);

         // Minimum and maximum back off are set to the same value, so a 429 waits exactly the time
         // Moneybird names, capped; every other status has 0.
         return new OData.ODataErrorProcessingInstructions
        (error,
         isRetryable,
         isRecoverableWithoutDelay,
         false)
            {
               IsNeverRecoverable      = isNeverRecoverable,
               MinimumBackoffTimeMs    = backoffTimeMs,
               MaximumBackoffTimeMs    = backoffTimeMs
            };
      }

      /// <summary>
      /// The back off time Moneybird names, at most 330 seconds; requests of the same kind pause for that time.
      /// </summary>
      private double GetBackoffMilliseconds
      (Draritix.Basics.GlobalState owner,
       Draritix.Basics.ExecutionOptions executionOptions,
       Dictionary<string, string> headers,
       bool isReport)
      {
         // Stays 0 when neither header can be read, which leaves requests unpaused and writes no
         // trace.
         var backoffTimeMs                 = 0.0;

         // Retry-After takes precedence over the reset header. Example: "Retry-After: 120" gives
         // 120000 ms.
         if (Draritix.Basics.RetryAfterUtility.TryParseRetryAfterHeader(owner, executionOptions, FindHeaderValue(headers, "Retry-After"), out var retryAfterSeconds))
         {
            backoffTimeMs = retryAfterSeconds * 1000.0;
         }
         else if (HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, rateLimitResetHeader) is { } resetUnix)
         {
            // Example: a reset 90 seconds ahead gives about 90000 ms; a reset already past gives a
            // negative span, which is raised to 0.
            var resetInMs = (DateTimeOffset.FromUnixTimeSeconds(resetUnix).UtcDateTime - DateTime.UtcNow).TotalMilliseconds;
            backoffTimeMs = Math.Max(0, resetInMs);
         }

         // Example: a Retry-After of 600 seconds is cut to 330000 ms, so no request waits longer
         // than 330 seconds.
         backoffTimeMs = Math.Min(backoffTimeMs, 330000.0);

         // Requests of the same kind pause until the window ends, while all other requests go on.
         if (backoffTimeMs > 0)
         {
            // The pause starts from now, so it lasts as long as the back off time returned to the
            // caller.
            PauseReportRequestsUntil(DateTime.UtcNow.AddMilliseconds(backoffTimeMs), isReport);

            // The wait is also passed as the trace's last argument, next to the rounded seconds in
            // the text.
            Draritix.Basics.DraritixTrace.WriteLine
            (owner,
             executionOptions,
            $"Moneybird says the window of {(isReport ? "report requests" : "requests")} of this address is spent; those requests wait {backoffTimeMs / 1000.0:N0} seconds until it ends.",
             "itgenmbd028",
             Basics.LoggingLevel.Warning,
             null,
             null,
             backoffTimeMs
            );
         }

         // Returned in milliseconds, as both the minimum and the maximum back off of the
         // instructions.
         return backoffTimeMs;
      }

      /// <summary>
      /// Label for one partition.
      /// </summary>
      public override string GetPartitionsLabelSingular
      (Draritix.Basics.GlobalState               owner,
       Draritix.Basics.ExecutionOptions          executionOptions)
      {
         // Partitions of this provider are Moneybird administrations, hence the label.
         return Translate(owner, executionOptions, "fenladex_mbd_administration", "Administration");
      }

      /// <summary>
      /// Label for several partitions.
      /// </summary>
      public override string GetPartitionsLabelPlural
      (Draritix.Basics.GlobalState               owner,
       Draritix.Basics.ExecutionOptions          executionOptions)
      {
         return Translate(owner, executionOptions, "fenladex_mbd_administrations", "Administrations");
      }

      /// <summary>
      /// Provider supports partitions.
      /// </summary>
      public override bool SupportsPartitions
      {
         // Each administration is one partition, as GetPartitionsUncached builds them.
         get { return true; }
      }

      /// <summary>
      /// Provider requires at least one selected partition.
      /// </summary>
      public override bool SupportsNoSelectedPartitions
      {
         // False: queries need at least one administration.
         get { return false; }
      }

      /// <summary>
      /// Provider supports selecting multiple partitions.
      /// </summary>
      public override bool SupportsMultipleSelectedPartitions
      {
         get { return true; }
      }

      /// <summary>
      /// Schema does not depend on the configuration.
      /// </summary>
      public override bool IsDataModelStatic
      {
         get { return true; }
      }

      /// <summary>
      /// Get all administrations as partitions.
      /// </summary>
      public override ValueTuple<ActionResultStatus, PartitionInfo?> GetPartitionsUncached
      (Draritix.Basics.GlobalState          owner,
       Draritix.Basics.ExecutionOptions     executionOptions,
       Basics.SqlExecutionStep             sqlExecutionStep,
       Boolean                             failWhenPartitionListNotAvailable)
      {
         // Administrations can be listed only on an opened provider; otherwise the result is
         // Incapable with no partition info.
         if (!IsOpened)
         {
            Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "Get partitions uncached not possible since provider not open.", "itgenmbd019", Basics.LoggingLevel.Info);
            return new ValueTuple<ActionResultStatus, PartitionInfo?>(ActionResultStatus.Incapable, null);
         }

         // Both lists are sized to the number of administrations, although entries without an id
         // are skipped below.
         var partitions     = new PartitionCollection(Administrations.Count);
         var partitionCodes = new List<string>(Administrations.Count);

         // The cast in the loop requires every element of Administrations to be a JSON object.
         foreach (JsonObject administration in Administrations)
         {
            // Entries without an id are skipped, so the result may hold fewer partitions than
            // administrations.
            if (JsonNodeHelpers.GetPropertyText(administration, "id") is not { } partitionId)
            {
               // Without an administration identifier no partition can be made.
               continue;
            }

            // The id stands in for a missing name, so label and description are never empty.
            var administrationName = JsonNodeHelpers.GetPropertyText(administration, "name") ?? partitionId;

            Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "Register administration '" + partitionId + "' as a partition.", "itgenmbd020", Basics.LoggingLevel.Info);

            // With no selection every administration is logical; otherwise only the selected ids
            // are. Example: selection ["123"] marks "123" logical and "456" not.
            var isLogical = 
               SelectedPartitionCodes is null
                  || Array.IndexOf(SelectedPartitionCodes, partitionId) >= 0;

            // The id fills both code positions and the name both name positions; the description
            // is "name (id)", for example "Shop (123)".
            partitions.Add
            (owner
            ,executionOptions 
            ,new Partition
               (owner
               ,executionOptions
               ,partitionId
               ,partitionId
               ,administrationName
               ,administrationName
               ,false
               ,isLogical
               ,true
               ,administrationName + " (" + partitionId + ")"
               )
            );

            // Codes are added in the same order as the partitions.
            partitionCodes.Add(partitionId);
         }

         // The code array lists every administration with an id, including the ones not selected.
         var partitionInfo = new PartitionInfo
            (owner
            ,executionOptions
            ,this.Manager
            ,this
            ,partitions
            ,partitionCodes.ToArray()
            );

         // Successful even when no administration had an id, in which case both lists are empty.
         return new ValueTuple<ActionResultStatus, PartitionInfo?>(ActionResultStatus.Successful, partitionInfo);
      }
 
      /// <summary>
      /// Return queries for test purposes to get some sample output. Useful for demonstration or benchmarking purposes.
      /// </summary>
      public override IEnumerable<String> GetSampleSqlStatements
      (Draritix.Basics.GlobalState owner,
       Draritix.Basics.ExecutionOptions executionOptions,
       Basics.SqlExecutionStep sqlExecutionStep,
       Int64? productBasedLimit)
      {
         // Open and late sales invoices with the company name of their contact.
         yield return 
            """
            select cnt.company_name
            ,      sie.invoice_id
            ,      sie.invoice_date
            ,      sie.total_unpaid
            from   Moneybird.Sales.SalesInvoices sie
            join   Moneybird.Contacts.Contacts cnt
            on     cnt.id = sie.contact_id
            where  sie.state in ('open', 'late')
            """;

         // Number of sales invoices per state.
         yield return 
            """
            select sie.state
            ,      count(*) invoice_count
            from   Moneybird.Sales.SalesInvoices sie
            group
            by     sie.state
            """;

         // Purchase invoices that have no attachment.
         yield return 
            """
            select pie.reference
            ,      pie.date
            ,      pie.total_price_incl_tax
            from   Moneybird.Purchases.PurchaseInvoices pie
            where  not exists
                   ( select 1
                     from   Moneybird.Purchases.PurchaseInvoiceAttachments pat
                     where  pat.purchase_invoice_id = pie.id
                   )
            """;

         // Financial mutations with state 'unprocessed'.
         yield return 
            """
            select fmn.date
            ,      fmn.amount
            ,      fmn.message
            from   Moneybird.Financial.FinancialMutations fmn
            where  fmn.state = 'unprocessed'
            """;

      }

      #region File management
      /// <summary>
      /// The tree is built on the first file management call and then kept in fileTree for the life
      /// of the provider.
      /// </summary>
      private FileManagement.FileManagementTree FileTree => fileTree ??= new FileManagement.FileManagementTree(new DocumentFileTreeSource(this));

      /// <summary>
      /// Every file management member below forwards to the same tree with its arguments unchanged.
      /// </summary>
      public IReadOnlyList<FileManagementEntry> ListFolder(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, String folderPath)
         => FileTree.ListFolder(owner, executionOptions, folderPath);

      public Byte[] ReadFile(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, String filePath, String? version, Int64 offset, Int32 length)
         => FileTree.ReadFile(owner, executionOptions, filePath, version, offset, length);

      public FileManagementEntry WriteFile(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, String filePath, Int64 offset, Int64 size, Byte[] data, Boolean newVersion)
         => FileTree.WriteFile(owner, executionOptions, filePath, offset, size, data, newVersion);

      public FileManagementEntry CreateFolder(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, String folderPath)
         => FileTree.CreateFolder(owner, executionOptions, folderPath);

      public void Delete(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, String path)
         => FileTree.Delete(owner, executionOptions, path);

      public FileManagementEntry Move(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, String sourcePath, String targetPath)
         => FileTree.Move(owner, executionOptions, sourcePath, targetPath);

      public FileManagementChanges GetChanges(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, String? cursor)
         => FileTree.GetChanges(owner, executionOptions, cursor);

      /// <summary>
      /// Read-only status comes from the tree alone; owner and options are not used.
      /// </summary>
      public Boolean IsReadOnly(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
         => FileTree.IsReadOnly;

      public String? GetWebAddress(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, String path)
         => FileTree.GetWebAddress(owner, executionOptions, path);
      #endregion

      /// <summary>
      /// Fetches the records of a Moneybird table; other objects go through the base implementation.
      /// </summary>
      protected override IEnumerable<NamedArray> FetchDataOnePartition
      (Draritix.Basics.GlobalState                  owner,
       Draritix.Basics.ExecutionOptions             executionOptions,
       string                                      serviceUrl,
       string?                                     partitionCode,
       string?                                     basePath,
       List<OData.JsonWalkInfo>                    allFieldTypes,
       ObjectDefinition                            objectDefinition,
       JsonDatabaseColumnDefinitionCollection      fields,
       QueryObject                                 queryObject,
       ParameterList                               parameters,
       Basics.SqlExecutionStep                   sqlExecutionStep,
       String?                                     callSafeNameOverrule,
       HashSet<String>                             selectFields,
       NamedArrayPool                              namedArrayPool)
      {
         // Only objects tagged with a TableDescriptor are read by this provider's own code; all
         // others go to the base class.
         if (objectDefinition.Tag is not TableDescriptor table)
         {
            return base.FetchDataOnePartition(owner, executionOptions, serviceUrl, partitionCode, basePath, allFieldTypes, objectDefinition, fields, queryObject, parameters, sqlExecutionStep, callSafeNameOverrule, selectFields, namedArrayPool);
         }

         // Bundles the request's arguments for ReadRecords, which is defined in another part of
         // this class.
         var request = new Discretion.RequestContext
                             (owner
                             ,executionOptions
                             ,sqlExecutionStep
                             ,table
                             ,objectDefinition
                             ,queryObject
                             ,parameters
                             ,partitionCode);

         // The records are returned as the enumeration for this partition.
         return ReadRecords(request, allFieldTypes, fields, serviceUrl, partitionCode, selectFields, namedArrayPool);
      }

      /// <summary>
      /// The records of a request, each as a named array with its projected columns.
      /// </summary>
      private List<NamedArray> ConvertJsonToNamedArrays(Discretion.RequestContext request, List<JsonObject> records, List<OData.JsonWalkInfo> allFieldTypes, JsonDatabaseColumnDefinitionCollection fields, string serviceUrl, string? partitionCode, HashSet<string> selectFields, NamedArrayPool namedArrayPool)
      {
         // The list is sized to the record count; after the walk it holds the named arrays that
         // ReadDataFromJsonToken adds.
         var result = new List<NamedArray>(records.Count);

         // With no records the walk is skipped and an empty list is returned.
         if (records.Count == 0)
         {
            return result;
         }

         // The records go in one array, which the walks below project.
         var recordsRaw            = new JsonArray();
         // A JsonNode can have only one parent, so adding a record that already belongs to another
         // array or object throws; the records must be detached.
         foreach (var record in records)
         {
            recordsRaw.Add(record);
         }

         // The position counter starts at 0 for each call and is advanced by the walk through the
         // ref parameter.
         long recordPosition = 0;
         // The walk projects each record of the array into the result list, using the field walks,
         // the selected fields and the pool of named arrays.
         ReadDataFromJsonToken
         (request.GlobalState
         ,request.ExecutionOptions
         ,request.SqlStep
         ,JsonValueRef.Of(request.GlobalState, request.ExecutionOptions, (JsonNode)recordsRaw)
         ,null
         ,null
         ,allFieldTypes
         ,result
         ,request.ObjectDefinition
         ,fields
         ,request.QueryObject
         ,request.Parameters
         ,ref recordPosition
         ,new AdditionalResultInformation()
         ,serviceUrl
         ,partitionCode
         ,selectFields
         ,null
         ,namedArrayPool);

         return result;
      }

      /// <summary>
      /// Whether an error of a table is fatal: a refused scope or plan is, and for some kinds of table an unknown record too; a blocked address or a spent rate limit is not.
      /// </summary>
      private static bool IsFatalError(Exception exception, TableDescriptor table)
      {
         // An unknown record counts as fatal only for tables whose context is one of these two
         // kinds.
         var checkKind = table.Context is NumberKind.Value6 or NumberKind.Value7;

         // Walks the chain from the outermost exception inward, and the first message with a known
         // code decides. Example: an outer message naming itgenmbd007 and an inner one naming
         // itgenmbd008 give false.
         for (var inner = exception; inner != null; inner = inner.InnerException)
         {
            // A blocked address or a spent limit is checked first within each message, so it wins
            // over a scope or plan code in the same message.
            if (inner.Message.Contains("itgenmbd009", StringComparison.Ordinal)
                || inner.Message.Contains("itgenmbd007", StringComparison.Ordinal))
            {
               return false;
            }

            // A refused scope and a refused plan are fatal for every table.
            if (inner.Message.Contains("itgenmbd008", StringComparison.Ordinal)
                || inner.Message.Contains("itgenmbd012", StringComparison.Ordinal))
            {
               return true;
            }

            // Checked after the other codes in the same message, so itgenmbd010 decides only when
            // none of them appear.
            if (checkKind
                && inner.Message.Contains("itgenmbd010", StringComparison.Ordinal))
            {
               return true;
            }
         }

         // Any code not listed here, such as itgenmbd014, and exceptions without a code are not
         // fatal.
         return false;
      }
   }
}
