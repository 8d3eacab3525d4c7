using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Draritix.Data.Diagnostics;
using Draritix.Data.Enumerations;
using Draritix.Data.Providers.BaseClasses;
using Draritix.Data.Providers.Definitions;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Stateful;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;

namespace Draritix.Data.Providers.VismaNet;

/// <summary>
/// Implementation of the Visma.net provider.
/// </summary>
public partial class VismaNetProvider : SwaggerProvider
{
    #region Introspection

    /// <summary>
    /// Raised when out of rate limit.
    /// </summary>
    protected override void RaiseWhenOutOfHardApiUseLimits(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string partitionCode,
      RateLimitInfo rateLimitInfo,
      string payload,
      ObjectDefinition objectDefinition,
      Dictionary<string, string> headers)
    {
        if (headers != null)
        {
            // Visma.net may not return the rate limit reset header, especially when the
            // rate limiter is not to blame for a 429. Visma.net has an issue with
            // situations where they overload a database or even the whole server, the 429 
            // is merely a symptom, and not raised by the rate limiter. 

            DateTime? prohibitionExpirationUtc = HttpHelperExtended.GetHeaderUnixEpochOrMilliToDateTime(owner, executionOptions, headers, "X-RateLimit-Reset");

            if (prohibitionExpirationUtc != null)
            {
                string tryAgainString;

                double tryAfterSeconds = (prohibitionExpirationUtc.Value - DateTime.UtcNow).TotalSeconds;

                if (tryAfterSeconds > 0)
                {
                    tryAgainString = ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_retry_after_par1").FormatSafe(tryAfterSeconds);
                }
                else
                {
                    tryAgainString =
                        ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                            "fenladex_sql_retry_later");
                }

                string message = null;

                if (headers.TryGetValue("x-ratelimit-policy", out string rateLimitType))
                {
                    switch (rateLimitType)
                    {
                        case "IntervalLimit":
                            message = "itgenvnt060";

                            break;
                        case "SameRequestLimit":
                            message = "itgenvnt061";

                            break;
                        case "ClientErrorLimit":
                            message = "itgenvnt062";

                            break;
                        case "TenantIntervalLimit":
                            message = "itgenvnt063";

                            break;
                        case "CompanyIntervalLimit":
                            message = "itgenvnt067";

                            break;
                        default:
                            DraritixTrace.WriteLine(owner, executionOptions, $"Unsupported ratelimit policy '{rateLimitType}'.", "itgenvnt065", null, rateLimitType, null);

                            message = "itgenvnt064";

                            break;
                    }
                }
                else
                {
                    message = "itgenvnt007";
                }

                long? limit =
                    HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, "X-RateLimit-Limit");

                string objectName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                string userFriendlyString =
                    HttpHelper.GetHttpHeadersUserFriendlyString(owner, executionOptions, headers);

                DraritixTrace.WriteLine(
                    owner, executionOptions, "Raise out of API calls exception.", "itgenvnt066",
                    partitionCode: partitionCode,
                    objectName: objectName,
                    payload: userFriendlyString);

                throw
                    new ValidationException(
                        owner, executionOptions,
                        message,
                        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_vnt007_user_message"),
                        tryAgainString,
                        additionalInformation1: limit?.ToString(),
                        partitionCode: partitionCode,
                        objectName: objectName);
            }
        }

        base.RaiseWhenOutOfHardApiUseLimits(
            owner, executionOptions, sqlExecutionStep, partitionCode, rateLimitInfo, payload, objectDefinition,
            headers);
    }

    #endregion Introspection
}
