/*
 * Part of the partial Startup class: process-wide static state plus two request-handling helpers.
 * ValidateIpAddress packs its arguments into an IpValidationRequest, validates synchronously, and
 * returns the outcome as an already finished Task, so errors arrive as a faulted task instead of
 * being thrown. GetStatisticsSemaphore creates one shared semaphore on first use and returns that
 * same instance on every later call. InvokeAsync fits the inline middleware shape: it lets the
 * rest of the pipeline run, then reads the final response status code and writes a trace entry for
 * it. For some codes it also builds an exception and logs it at debug level.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Security.Cryptography;

using Antlr4.Runtime;

using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Microsoft.AspNetCore.HttpsPolicy;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using Draritix.Basics;
using Draritix.Cloud.Shared;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.UniversalSQL.Server.Statistics;
using Draritix.Web.Core;
using Draritix.Web.Core.IpValidation;
using Draritix.Web.Core.RequestStatistics;
using Draritix.Web.Core.TestEndpoint;
using System.Text.Json;
using System.Threading.Tasks;
using Draritix.UniversalSQL.Server.Logic;

namespace Draritix.UniversalSQL.Server
{
  public partial class Startup
  {
    #region static code.

    /// <summary>
    /// Static field initializers run in textual order, so this must stay above executionOptions,
    /// which reads it during type initialization.
    /// </summary>
    static readonly GlobalState globalState = GlobalState.ForAuto();

    /// <summary>
    /// Not readonly, unlike its neighbours. The parameters of ValidateIpAddress and the local in
    /// InvokeAsync have the same name and hide this field inside those methods.
    /// </summary>
    static ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(globalState, null);

    static readonly object cloudWatchLock = new object();
    /// <summary>
    /// One-minute span held as a ready TimeSpan value.
    /// </summary>
    static readonly TimeSpan cacheExpiry = TimeSpan.FromMinutes(1);

    static readonly object cacheLock = new object();

    /// <summary>
    /// Null until a value is stored; a stored value carries call counts and elapsed milliseconds,
    /// for normal and debug calls, plus the time they apply to.
    /// </summary>
    static (Int64 callCount, Int64 elapsedInMilliseconds, Int64 debugCallCount, Int64 debugElapsedInMilliseconds, DateTime dateTime)? cachedBuildStamp = null;

    static readonly object semaphoreLock = new object();
    /// <summary>
    /// Null until a time is stored.
    /// </summary>
    static DateTime? lastCalculationTime = null;

    /// <summary>
    /// Validates an IP address.
    /// </summary>
    public static Task<ValidateResponse> ValidateIpAddress(GlobalState owner, ExecutionOptions executionOptions, Guid connectionId, IpValidationOptions ipValidationOptions, Boolean failOnError, Boolean concernsPublicContent, string callContextCode)
    {
      // Any exception raised while building or validating the request is caught and returned as a
      // faulted task, so callers see it only when they await or inspect the task.
      try
      {
        // The connection id's string form becomes both RequestId and DisplayContext, so messages
        // about this validation can be matched to the same connection.
        var displayContext = connectionId.ToString();

        var ipValidationRequest = new IpValidationRequest()
        {
          Options = ipValidationOptions,
          RequestId = displayContext,
          DisplayContext = displayContext,
          FailOnError = failOnError,
          ConcernsPublicContent = concernsPublicContent,
          CallContextCode = callContextCode,
          Translate = s => Helpers.Translations.GetTranslationOfKey(owner, executionOptions, s)
        };

        // Runs synchronously on the caller's thread; the returned task is already complete.
        var response = WebExtensionMethods.ValidateIpAddressOfRequest(owner, executionOptions, ipValidationRequest);

        return Task.FromResult(response);
      }
      catch (Exception ex)
      {
        return Task.FromException<ValidateResponse>(ex);
      }
    }

    /// <summary>
    /// The owner and executionOptions arguments matter only on the call that creates the semaphore;
    /// later calls return the existing instance and ignore them.
    /// </summary>
    public static SemaphoreSlimInstrumented GetStatisticsSemaphore(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The first check skips the lock once the semaphore exists, so later calls take no lock.
      if (semaphore is null)
      {
        lock (semaphoreLock)
        {
          // The second check, inside the lock, stops two threads that both passed the outer check
          // from each creating a semaphore; only the first to take the lock creates it.
          if (semaphore is null)
          {
            semaphore = new SemaphoreSlimInstrumented(owner, executionOptions, null, "Static", 1, 1, "Statistics.Cache.", "itgenpgm165");
          }
        }
      }

      return semaphore;
    }

    #endregion

    #region Instance code.

    /// <summary>
    /// Static despite the region name. Its signature matches inline middleware that receives the
    /// context and a delegate to the next component.
    /// </summary>
    static async Task InvokeAsync(HttpContext httpContext, Func<Task> next)
    {
      // A new GlobalState is created for every request that passes through here.
      var owner = GlobalState.FromAspNetCore("Configure");
      var executionOptions = AspNetCoreHelper.GetExecutionOptions(owner, httpContext);

      // Awaiting the rest of the pipeline first is what lets the switch below see the status code
      // set downstream. If next throws, the exception propagates and none of the logging below
      // runs.
      await next().ConfigureAwait(false);

      var request = httpContext.Request;

      string path = request.Path.Value;
      string requestMethod = request.Method;

      // Referer may be absent. A null value is rendered as empty text by the interpolated messages
      // below.
      var refererHeaderValue = request.GetTypedHeaders().Referer;

      // Address and port come from the execution options built for this request, not from the
      // connection here, so every message below reports these values.
      var ipV6Address = executionOptions.GuiExternalIpV6Address;
      var ipV6Port = executionOptions.GuiExternalIpV6Port;

      // The trace identifier is included in each message so all entries for one request can be
      // correlated.
      string requestId = httpContext.TraceIdentifier;

      // Codes 101, 204, 301, 302, 304 and 499 only trace at Info. 429 and 451 only trace at
      // Warning. 400, 401, 404, 405 and 500 trace at Warning and also log an exception. 200 does
      // nothing, and any other code traces at Error and logs an exception. Each branch uses its
      // own message code.
      switch (httpContext.Response.StatusCode)
      {
        case 101:
          {
            var message = $"HTTP status code {httpContext.Response.StatusCode} on {requestMethod} '{path}', IPv6 address '{ipV6Address}:{ipV6Port}', request ID {requestId}.";

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , message
            , "itgenutp050"
            , LoggingLevel.Info
            , null, path, null, null, null, null, null, null, null, null
            , "UseHttpPage"
            , httpContext.Response.StatusCode
            , requestMethod
            );

            break;
          }

        case 301:
        // 301 and 302 share one branch and the same message code, so the two redirects can only be
        // told apart by the status code passed alongside.
        case 302:
          {
            var message = $"HTTP status code {httpContext.Response.StatusCode} on {requestMethod} '{path}', IPv6 address '{ipV6Address}:{ipV6Port}', request ID {requestId}.";

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , message
            , "itgenutp051"
            , LoggingLevel.Info
            , null, path, null, null, null, null, null, null, null, null
            , "UseHttpPage"
            , httpContext.Response.StatusCode
            , requestMethod
            );

            break;
          }

        case 401:
          {
            // Despite the wording, this branch only logs; it does not redirect or alter the
            // response.
            var message = $"Redirect to access denied due to 401 on {requestMethod} '{path}', referrer '{refererHeaderValue}', IPv6 address '{ipV6Address}:{ipV6Port}', request ID {requestId}.";

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , message
            , "itgenutp052"
            , LoggingLevel.Warning
            , null, path, null, null, null, null, null, null, null, null
            , "UseHttpPage"
            , httpContext.Response.StatusCode
            , requestMethod
            );

            // The exception is never thrown. It only carries the message and code into
            // WriteToLogging below.
            var exception = new DraritixSystemException(
              owner
            , executionOptions
            , "itgenutp053"
            , message
            );

            // Headers are attached before logging so the logged entry includes them. The 401, 405
            // and 500 branches do this; 404, 400 and the default branch do not.
            AspNetCoreHelper.AddRequestHeadersToException(owner, executionOptions, httpContext, exception, path);

            ControllerUtility.WriteToLogging(owner, executionOptions, httpContext, exception, null, null, null, LoggingLevel.Debug);

            break;
          }

        case 404:
          {
            var message = $"Not found 404 on {requestMethod} '{path}', referrer '{refererHeaderValue}', IPv6 address '{ipV6Address}:{ipV6Port}', request ID {requestId}.";

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , message
            , "itgenutp054"
            , LoggingLevel.Warning
            , null, path, null, null, null, null, null, null, null, null
            , "UseHttpPage"
            , httpContext.Response.StatusCode
            , requestMethod
            );

            var exception = new DraritixSystemException(
              owner
            , executionOptions
            , "itgenutp055"
            , message
            );

            ControllerUtility.WriteToLogging(owner, executionOptions, httpContext, exception, null, null, null, LoggingLevel.Debug);

            break;
          }

        case 400:
          {
            // Unlike the other branches, the referer is converted to a string explicitly here, and
            // the message says "IP address" rather than "IPv6 address" while printing the same
            // configured values.
            var refererValue = refererHeaderValue?.ToString();

            var message = $"Bad request (HTTP 400) on {requestMethod} '{path}', referrer '{refererValue}', IP address '{ipV6Address}:{ipV6Port}', request ID {requestId}.";

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , message
            , "itgenutp056"
            , LoggingLevel.Warning
            , null, path, null, null, null, null, null, null, null, null
            , "UseHttpPage"
            , httpContext.Response.StatusCode
            , requestMethod
            );

            var exception = new DraritixSystemException(
              owner
            , executionOptions
            , "itgenutp057"
            , message
            );

            ControllerUtility.WriteToLogging(owner, executionOptions, httpContext, exception, null, null, null, LoggingLevel.Debug);

            break;
          }

        case 405:
          {
            var message = $"Method not allowed due to 405 on {requestMethod} '{path}', referrer '{refererHeaderValue}', IPv6 address '{ipV6Address}:{ipV6Port}', request ID {requestId}.";

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , message
            , "itgenutp058"
            , LoggingLevel.Warning
            , null, path, null, null, null, null, null, null, null, null
            , "UseHttpPage"
            , httpContext.Response.StatusCode
            , requestMethod
            );

            var exception = new DraritixSystemException(
              owner
            , executionOptions
            , "itgenutp059"
            , message
            );

            AspNetCoreHelper.AddRequestHeadersToException(owner, executionOptions, httpContext, exception, path);

            ControllerUtility.WriteToLogging(owner, executionOptions, httpContext, exception, null, null, null, LoggingLevel.Debug);

            break;
          }

        case 500:
          {
            var message = $"Redirect to internal server error due to 500 on {requestMethod} '{path}', referrer '{refererHeaderValue}', IPv6 address '{ipV6Address}:{ipV6Port}', request ID {requestId}.";

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , message
            , "itgenutp060"
            , LoggingLevel.Warning
            , null, path, null, null, null, null, null, null, null, null
            , "UseHttpPage"
            , httpContext.Response.StatusCode
            , requestMethod
            );

            var exception = new DraritixSystemException(
              owner
            , executionOptions
            , "itgenutp061"
            , message
            );

            AspNetCoreHelper.AddRequestHeadersToException(owner, executionOptions, httpContext, exception, path);

            ControllerUtility.WriteToLogging(owner, executionOptions, httpContext, exception, null, null, null, LoggingLevel.Debug);

            break;
          }

        case 204:
          {
            var message = $"No content due to 204 on {requestMethod} '{path}', referrer '{refererHeaderValue}', IPv6 address '{ipV6Address}:{ipV6Port}', request ID {requestId}.";

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , message
            , "itgenutp062"
            , LoggingLevel.Info
            , null, path, null, null, null, null, null, null, null, null
            , "UseHttpPage"
            , httpContext.Response.StatusCode
            , requestMethod
            );

            break;
          }

        case 304:
          {
            var message = $"Not modified due to 304 on {requestMethod} '{path}', referrer '{refererHeaderValue}', IPv6 address '{ipV6Address}:{ipV6Port}', request ID {requestId}.";

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , message
            , "itgenutp063"
            , LoggingLevel.Info
            , null, path, null, null, null, null, null, null, null, null
            , "UseHttpPage"
            , httpContext.Response.StatusCode
            , requestMethod
            );

            break;
          }

        case 499:
          {
            var message = $"Client Closed Request due to 499 on {requestMethod} '{path}', referrer '{refererHeaderValue}', IPv6 address '{ipV6Address}:{ipV6Port}', request ID {requestId}.";

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , message
            , "itgenutp064"
            , LoggingLevel.Info
            , null, path, null, null, null, null, null, null, null, null
            , "UseHttpPage"
            , httpContext.Response.StatusCode
            , requestMethod
            );

            break;
          }

        case 451:
          {
            var message = $"Content not avalable for legal reasons, such as wrong country or anonymous VPN due to 451 on {requestMethod} '{path}', referrer '{refererHeaderValue}', IPv6 address '{ipV6Address}:{ipV6Port}', request ID {requestId}.";

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , message
            , "itgenutp065"
            , LoggingLevel.Warning
            , null, path, null, null, null, null, null, null, null, null
            , "UseHttpPage"
            , httpContext.Response.StatusCode
            , requestMethod
            );

            break;
          }

        case 429:
          {
            // Reads a value left in the request's Items by an earlier step that produced the 429.
            // The as-cast yields null if the key is missing or not a string, and the message then
            // shows an empty cause.
            var message = httpContext.Items["errorMessageCode"] as string;

            var diagMessage = $"Too many requests due to 429 on {requestMethod} '{path}', cause '{message}', IPv6 address '{ipV6Address}:{ipV6Port}', request ID {requestId}.";

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , diagMessage
            , "itgenutp107"
            , LoggingLevel.Warning
            , null, path, null, null, null, null, null, null, null, null
            , "UseHttpPage"
            , httpContext.Response.StatusCode
            , requestMethod
            );

            break;
          }

        // Successful responses are deliberately silent, so normal traffic does not write an entry
        // per request.
        case 200:
          {
            break;
          }

        default:
          {
            // Anything unlisted lands here at Error level, e.g. a 403 or 503, but also harmless
            // codes such as 201 or 206. Adding a case above moves that code out of this branch and
            // changes its log level.
            var message = $"No special error handling for HTTP status code {httpContext.Response.StatusCode} on {requestMethod} '{path}', IPv6 address '{ipV6Address}:{ipV6Port}', request ID {requestId}.";

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , message
            , "itgenutp066"
            , LoggingLevel.Error
            , null, path, null, null, null, null, null, null, null, null
            , "UseHttpPage"
            , httpContext.Response.StatusCode
            , requestMethod
            );

            var exception = new DraritixSystemException(
              owner
            , executionOptions
            , "itgenutp067"
            , message
            );

            ControllerUtility.WriteToLogging(owner, executionOptions, httpContext, exception, null, null, null, LoggingLevel.Debug);

            break;
          }
      }
    }

    #endregion
  }
}
