/*
 * Catches any exception thrown further down the ASP.NET Core pipeline and reports it to tracing,
 * Elastic APM, a data context's error handler or the static one, and the centralized monitoring
 * view. It then either hands the response to a configured callback or rethrows. Each reporting
 * step has its own try/catch, so a failure there is traced and the later steps still run. Every
 * request bumps a static counter, and every caught exception is added to a shared, locked queue.
 * The two static methods read that queue to estimate how often exceptions arrive per millisecond
 * and per request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core.CentralizedMonitoring;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc.ViewFeatures;

namespace Draritix.Web.Core
{
    public class DraritixExceptionLoggerMiddleware
    {
        /// <summary>
        /// May be null; a null value skips the data context lookup and makes Invoke rethrow every
        /// caught exception.
        /// </summary>
        private readonly DraritixExceptionLoggerMiddlewareOptions options;

        private readonly RequestDelegate nextRequestDelegate;

        /// <summary>
        /// Cap for the shared queue; BufferForLaterAnalysis dequeues as soon as the count reaches
        /// this value, so at most 99 events remain after each call.
        /// </summary>
        private const int MaxRecentExceptionCount = 100;

        /// <summary>
        /// Shared by all instances and written only through Interlocked.Increment; each buffered
        /// exception stores its current value so GetExceptionRatio can relate exception counts to
        /// request counts.
        /// </summary>
        private static long RequestNumber = 0;

        public DraritixExceptionLoggerMiddleware(RequestDelegate next, DraritixExceptionLoggerMiddlewareOptions options)
        {
            // The middleware cannot forward requests without a successor, so construction fails
            // with a DraritixSystemException built from default execution options.
            if (next == null)
            {
                GlobalState owner0 = GlobalState.ForMethod(nameof(DraritixExceptionLoggerMiddleware));
                ExecutionOptions executionOptions0 = AspNetCoreHelper.GetDefaultExecutionOptions(owner0, null);
                
                throw new DraritixSystemException(owner0, executionOptions0, "itgeniee002", "Missing next request delegate.");
            }

            nextRequestDelegate = next;
            this.options = options;
        }

        public async Task Invoke(HttpContext httpContext, IDataContextService dataContextService)
        {
            // Incremented before the pipeline runs, so requests that fail are counted as well.
            Interlocked.Increment(ref RequestNumber);

            try
            {
                await nextRequestDelegate(httpContext);
            }
            catch (System.Exception ex)
            {
                // Resolving the owner from the ASP.NET Core context can itself fail inside error
                // handling; a session-based owner is used instead so the reporting below always
                // has one.
                GlobalState owner;
                try
                {
                    owner = GlobalState.FromAspNetCore(nameof(Invoke));
                }
                catch (System.Exception)
                {
                    owner = GlobalState.FromAspNetCoreSession("EXCEPTION", "itgeniee017");
                }

                ExecutionOptions executionOptions;
                // Context-based options are tried first, then default options with the flag true,
                // then with it false, then bootstrapping options; each fallback traces every
                // earlier exception in order, e.g. ex -> ex2 -> ex3.
                try
                {
                    executionOptions = AspNetCoreHelper.GetExecutionOptions(owner, httpContext);
                }
                catch (System.Exception ex2)
                {
                    try
                    {
                        // Don't store; will ruin analysis leading to that.
                        executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(Invoke));

                        DraritixTrace.WriteLine(owner, executionOptions, $"Could not establish default execution options, use alternative with IP address lookup: {ex.ToStringWithData(owner, executionOptions)} -> {ex2.ToStringWithData(owner, executionOptions)}", "itgeniee016");
                    }
                    catch (System.Exception ex3)
                    {
                        try
                        {
                            // Don't store; will ruin analysis leading to that.
                            executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false, nameof(Invoke));

                            DraritixTrace.WriteLine(owner, executionOptions, $"Could not establish default execution options, use no IP address lookup: {ex.ToStringWithData(owner, executionOptions)} -> {ex2.ToStringWithData(owner, executionOptions)} -> {ex3.ToStringWithData(owner, executionOptions)}", "itgeniee015");
                        }
                        catch (System.Exception ex4)
                        {
                            // Don't store; will ruin analysis leading to that.
                            executionOptions = ExecutionOptions.GetEmptyExecutionOptionsForBootstrapping(owner, "itgeniee018");

                            DraritixTrace.WriteLine(owner, executionOptions, $"Could not establish default execution options, use fallback: {ex.ToStringWithData(owner, executionOptions)} -> {ex2.ToStringWithData(owner, executionOptions)} -> {ex3.ToStringWithData(owner, executionOptions)} -> {ex4.ToStringWithData(owner, executionOptions)}", "itgeniee014");
                        }
                    }
                }

                // Warning or Unknown level counts as unhandled, e.g. a Warning-level exception is
                // reported to APM with handled false and traced below at Warning as "Unhandled
                // exception".
                LoggingLevel lvl = ex.GetLoggingLevel(owner, executionOptions);

                var handled = (lvl != LoggingLevel.Warning && lvl != LoggingLevel.Unknown);

                // Elastic
                try
                { 
                    // Failure to reach APM is only traced so the remaining reporting and the
                    // response still happen.
                    WebExtensionMethods.RegisterElasticApmExceptionUnlocked(executionOptions, owner, null, httpContext, ex, handled);
                }
                catch (System.Exception ex2)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Could not register exception on Elastic APM: {ex2.ToStringWithData(owner, executionOptions)}", "itgeniee012");
                }

                // Passes the static counter, which may already include requests that started after
                // this one; the event takes its own UTC timestamp.
                BufferForLaterAnalysis(owner, executionOptions, RequestNumber, ex);

                DataContextBase dataContext = null;

                try
                {
                    // A data context is fetched only when the options allow it and a session
                    // feature is present; otherwise dataContext stays null and the static error
                    // path below is used.
                    if (options != null && options.TryUseDataContext)
                    {
                        if (httpContext.Features.Get<ISessionFeature>() != null)
                        {
                            try
                            {
                                dataContext = await dataContextService.GetDataContext(owner, executionOptions, httpContext, GetDataContextMode.AllowGeneric);
                            }
                            catch (System.Exception ex2)
                            {   
                                // A cancelled lookup is expected noise and traced at Info; any
                                // other lookup failure is traced at Warning.
                                LoggingLevel lvl2 = ErrorConstants.IsCancellationException(owner, executionOptions, ex2) ? LoggingLevel.Info : LoggingLevel.Warning;

                                DraritixTrace.WriteLine(owner, executionOptions, $"Can't retrieve DataContext to handle error: {ex2.ToStringWithData(owner, executionOptions)}", "itgeniee010", lvl2);
                            }
                        }
                    }

                    try
                    {
                        AspNetCoreHelper.AddWebMetricsToException(owner, executionOptions, httpContext, ex);
                    }
                    catch (System.Exception ex2)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring error when adding web metric to exception: {ex2.ToStringWithData(owner, executionOptions)}", "itgeniee005");
                    }

                    // With a data context its own Error object handles the exception; without one
                    // the static handler runs and the exception is also traced, because there is
                    // no context-based logging.
                    if (dataContext != null)
                    {
                        dataContext.Error.HandleUnexpectedException(owner, executionOptions, null, ex);
                    }
                    else
                    {
                        Draritix.Data.Error.HandleUnexpectedException(owner, executionOptions, null, null, ex);

                        DraritixTrace.WriteLine(owner, executionOptions, $"{(handled ? $"Exception handled without data context: {ex}" : $"Unhandled exception: {ex}")}", "itgeniee006", handled ? lvl : LoggingLevel.Warning);
                    }
                }
                catch (System.Exception ex2)
                {
                    // Reached when handling or tracing above throws; the original exception is
                    // traced again at Warning together with the reason central logging failed.
                    DraritixTrace.WriteLine(owner, executionOptions, $"Unhandled exception: {ex.ToStringWithData(owner, executionOptions)}", "itgeniee007", LoggingLevel.Warning);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Could not write to central logging due to exception: {ex2.ToStringWithData(owner, executionOptions)}", "itgeniee008", LoggingLevel.Warning);
                }

                // Add to Centralized Monitoring view

                try
                {
                    // GetService returns null when no monitoring service is registered, in which
                    // case this step is skipped.
                    var cm = httpContext.RequestServices.GetService<IDraritixCentralizedMonitoring>();
                    if (cm != null)
                    {
                        // Only requests this instance is tracking get the exception and a new
                        // phase.
                        if (cm.HasLocalRequest(owner, executionOptions, httpContext))
                        {
                            await cm.SetMonitoredRequestException(owner, executionOptions, httpContext, ex);

                            string plainException;
                            string status;
                            string exceptionType;
                            string alternatePlainException;

                            // Validation exceptions show their own collected messages. Any other
                            // exception shows a translated generic text under the type key, so the
                            // exception's own text is not passed to the phase.
                            if (ex is ValidationException)
                            {
                                status = "itgeniee011";
                                plainException = ex.GetAllMessages(owner, executionOptions);

                                exceptionType = "fenladex_bridge_iee011_phase_message";
                                alternatePlainException = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, exceptionType);
                            }
                            else
                            {
                                status = "itgeniee013";

                                exceptionType = "fenladex_system_error_occurred_dot";
                                plainException = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, exceptionType);

                                alternatePlainException = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_iee011_alt_phase_message");
                            }

                            await cm.AddMonitoredRequestPhase(owner, executionOptions, status, httpContext, alternatePlainException, plainException, exceptionType);
                        }
                    }
                }
                catch (System.Exception ex2)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring exception adding request phase for exception. Exception: {ex2.ToStringWithData(owner, executionOptions)}", "itgeniee009");
                }

                // In case we have Http Context, we can also replace it here.
                if (this.options != null)
                {
                    // A configured WriteResponse writes the answer and the exception stops here;
                    // with no options or no callback, throw rethrows the original exception with
                    // its stack trace to the outer pipeline.
                    if (options.WriteResponse != null)
                        await options.WriteResponse(owner, executionOptions, httpContext, dataContext, ex);
                    else
                        throw;
                }
                else
                    throw;
            }
        }

        #region Exception Arrival Ratio
        /// <summary>
        /// Shared by every instance and every thread; all access goes through lock on this queue.
        /// </summary>
        private static readonly Queue<ExceptionEvent> RecentExceptions = new(MaxRecentExceptionCount);

        /// <summary>
        /// Events are enqueued in arrival order and the oldest one is dropped once the queue is
        /// full, so the buffer holds a sliding window of recent exceptions.
        /// </summary>
        private static void BufferForLaterAnalysis(GlobalState state, ExecutionOptions executionOptions, long requestNumber, System.Exception ex)
        {
            var e = new ExceptionEvent(requestNumber, ex);

            lock (RecentExceptions)
            {
                RecentExceptions.Enqueue(e);
                if (RecentExceptions.Count >= MaxRecentExceptionCount)
                {
                    RecentExceptions.Dequeue();
                }
            }
        }

        /// <summary>
        /// Returns the average milliseconds per buffered exception, or null when the buffer is too
        /// small or spans too little time.
        /// </summary>
        public static double? GetExceptionIntervalMs(int minExceptionCount = 5, int minDurationMs = 1000)
        {
            DateTime minUtc = DateTime.MaxValue;
            DateTime maxUtc = DateTime.MinValue;
            long numberOfExceptions = 0;

            lock (RecentExceptions)
            {
                if (RecentExceptions.Count == 0)
                {
                    return null;
                }

                // Below minExceptionCount the sample is too small; with the default 5, four
                // buffered exceptions give null.
                if (RecentExceptions.Count < minExceptionCount)
                {
                    return null;
                }

                // The window's first and last timestamps are found by scanning, so the method does
                // not rely on queue order.
                foreach (var ex in RecentExceptions)
                {
                    if (ex.OccurrenceUtc < minUtc)
                    {
                        minUtc = ex.OccurrenceUtc;
                    }

                    if (ex.OccurrenceUtc > maxUtc)
                    {
                        maxUtc = ex.OccurrenceUtc;
                    }

                    numberOfExceptions++;
                }
            }

            double dt;

            // Example: 5 events whose timestamps span 2000 ms give dt = 2000, which passes both
            // checks and returns 2000 / 5 = 400.
            dt = (maxUtc - minUtc).TotalMilliseconds;

            // All events in the same clock tick give dt 0; null is returned instead of an average
            // of zero.
            if (dt == 0)
            {
                return null;
            }

            if (dt < minDurationMs)
            {
                // Not enough to do this relatively complex detection; let the developers do it.
                return null;
            }

            return dt / numberOfExceptions;
        }

        /// <summary>
        /// Retrieves the exception ratio: number of exceptions in the buffered requests over the number of requests.
        /// </summary>
        public static double? GetExceptionRatio(int minExceptionCount = 5, int minRequests = 25)
        {
            long minRequestNumber = long.MaxValue;
            long maxRequestNumber = long.MinValue;
            long numberOfExceptions = 0;

            lock (RecentExceptions)
            {
                if (RecentExceptions.Count == 0)
                {
                    return null;
                }

                if (RecentExceptions.Count < minExceptionCount)
                {
                    return null;
                }

                foreach (var ex in RecentExceptions)
                {
                    if (ex.RequestNumber < minRequestNumber)
                    {
                        minRequestNumber = ex.RequestNumber;
                    }

                    if (ex.RequestNumber > maxRequestNumber)
                    {
                        maxRequestNumber = ex.RequestNumber;
                    }

                    numberOfExceptions++;
                }
            }

            // Span of request numbers covered by the buffered exceptions, e.g. events from
            // requests 100 through 150 give 50.
            long numberOfRequests = maxRequestNumber - minRequestNumber;

            // With the default 25, a span under 25 requests returns null.
            if (numberOfRequests < minRequests)
            {
                // Not enough to do this relatively complex detection; let the developers do it.
                return null;
            }

            // Continuing the example, 10 exceptions over a span of 50 give 10 / 50 = 0.2
            // exceptions per request.
            return numberOfExceptions / (double)numberOfRequests;
        }
        #endregion
    }
}
