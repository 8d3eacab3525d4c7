/*
 * Wraps each request in a chain of concurrency limits built from the configured throttle groups,
 * then runs the rest of the pipeline through that chain. The constructor checks the next delegate
 * and the options once. Per request, Invoke asks each throttle whether it applies and which key
 * and limit to use, fetches a limiter from the instance-wide cache, and nests that limiter's wait
 * around the pipeline call. When any throttle applies, a monitoring phase is recorded before and
 * after the wrapped call.
 */
using Draritix.Basics;
using Draritix.Web.Core.CentralizedMonitoring;
using Draritix.Web.Core.RequestThrottling.ConcurrentRequests;
using Draritix.Web.Core.Translations;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Text;

namespace Draritix.Web.Core;

/// <summary>
/// Middleware for request throttling in Draritix services.
/// </summary>
public class DraritixRequestThrottlingMiddleware
{
	internal const string PHASE_THROTTLE = "Throttle";

	private readonly RequestDelegate next;
	private readonly DraritixRequestThrottlingMiddlewareOptions options;

	/// <summary>
	/// One cache per middleware instance, so limiters keyed by throttle identifier are shared by
	/// every request passing through this instance.
	/// </summary>
	private readonly ConcurrentRequestThrottleCache throttler = new();

	/// <summary>
	/// CTor.
	/// </summary>
	public DraritixRequestThrottlingMiddleware(
		RequestDelegate next,
		DraritixRequestThrottlingMiddlewareOptions options)
	{
		var owner = GlobalState.ForMethod(nameof(DraritixRequestThrottlingMiddleware));
		var executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner);

		if (next is null)
		{
			throw new DraritixSystemException(
				owner,
				executionOptions,
				"itgentmm004",
				"Missing next request delegate.");
		}

		if (options is null)
		{
			throw new DraritixSystemException(
				owner,
				executionOptions,
				"itgentmm005",
				"Missing options for next request delegate.");
		}

		this.next = next;
		this.options = options;

		DraritixTrace.WriteLine(owner, executionOptions, "Configured request throttling middle ware.", "itgentmm030", LoggingLevel.Debug);
	}

	/// <summary>
	/// Invocation of the request.
	/// </summary>
	public async Task Invoke(HttpContext context)
	{
		var (owner, executionOptions) = AspNetCoreHelper.GetRequestContext(context);

		try
		{
			// GetService yields null when no monitoring is registered; both
			// AddMonitoredRequestPhase calls use ?. so throttling still runs without it.
			var monitoring = context.RequestServices.GetService<IDraritixCentralizedMonitoring>();
			IEnumerable<RequestThrottleConfigurationGroup> throttles = this.options.Throttles;

			if (throttles is null)
			{
				throw new DraritixSystemException(
					owner,
					executionOptions,
					"itgentmm006",
					"No throttles defined.");
			}

			// Starts as a plain call of the next middleware; if no throttle applies, it is awaited
			// unchanged and the request is not limited.
			Func<Task> callPipelineAction = () => 
				this.next(context);

			var throttleDescriptionBuilder = new StringBuilder(128);
			var throttlesAppliedCnt = 0;

			// Groups are walked from last to first, and each applied throttle wraps the action
			// built so far, so the first group in the list ends up outermost. Example: if groups
			// A, B and C all apply, C wraps next, B wraps C and A wraps B, so a request waits on
			// A, then B, then C before reaching next.
			foreach (var group in throttles.Reverse())
			{
				foreach (var throttle in group.Throttles)
				{
					var (
						apply,
						throttleIdentifier,
						maxConcurrentRequests,
						semaphoreStyle,
						licenseContractCode) = await throttle.GetThrottleIdentifier(owner, executionOptions, context);

					var labelI18n = await throttle.GetLabelI18n(owner, executionOptions, context);

					if (apply)
					{
						// With neither a key nor a limit there is nothing to throttle; the break
						// leaves the inner loop, so the group's remaining throttles are skipped
						// and not even listed as not applicable.
						if (string.IsNullOrEmpty(throttleIdentifier) && !maxConcurrentRequests.HasValue)
						{
							// No use in throttling. break to next one.
							break;
						}

						// Having only one of key and limit is a configuration error and aborts the
						// request.
						if (string.IsNullOrEmpty(throttleIdentifier))
						{
							throw new DraritixSystemException(
								owner,
								executionOptions,
								"itgentmm017",
								$"Throttle '{throttle.Name}' returns a null value for its key.");
						}

						if (!maxConcurrentRequests.HasValue)
						{
							throw new DraritixSystemException(
								owner,
								executionOptions,
							   "itgentmm046",
								$"Throttle '{throttle.Name}' returns a null value for the maximum number of concurrent requests.");
						}

						if (throttle.Mode == ThrottleMode.MaxActiveRequests)
						{
							var currentThrottle = await this
								.throttler
								.GetThrottle(
									owner,
									executionOptions,
									context,
									throttle,
									throttleIdentifier,
									maxConcurrentRequests.Value,
									semaphoreStyle,
									licenseContractCode);

							// Copies the current chain into a local so the new lambda calls the
							// previous chain; capturing callPipelineAction itself would make the
							// lambda call itself after the reassignment.
							var action = callPipelineAction;
							callPipelineAction = () =>
								currentThrottle
									.Wait(
										owner,
										executionOptions,
										context,
										monitoring,
										action,
										group.SemaphoreTimeOutSec);

							var limitDescription = StringifyFormat
								.FormatSafe(
									await TranslationsHelper.GetTranslationUsingTranslatorService(
										owner,
										executionOptions,
										context,
										"fenladex_web_limit_act_requests_par1"),
									currentThrottle.MaxActiveRequestCount);

							throttleDescriptionBuilder
								.AppendSeparated($"{labelI18n} ({limitDescription})", ", ");
						}
						else
						{
							throw new DraritixSystemException(
								owner,
								executionOptions,
								"itgentmm011",
								$"Category {throttle.Name} throttle {throttleIdentifier} has an invalid throttle mode '{throttle.Mode}'.");
						}

						// Only the first applying throttle of a group is used; the break skips the
						// rest of that group.
						throttlesAppliedCnt++;

						break;
					}
					else
					{
						throttleDescriptionBuilder
							.AppendSeparated($"{labelI18n} (not applicable)", ", ");
					}
				}
			}

			string throttleDescription = throttleDescriptionBuilder.ToString();

			var startUtc = DateTime.UtcNow;
			
			// The user message lists every collected throttle label, applied or not applicable,
			// joined with commas.
			if (throttlesAppliedCnt > 0)
			{
				var licenseContractCode = "fenladex_web_tmm020_user_message_par1";
				object resourceParameter1 = throttleDescription;
				
				var userMessage = StringifyFormat.FormatSafe(
					await TranslationsHelper.GetTranslationUsingTranslatorService(
						owner,
						executionOptions,
						context,
						licenseContractCode),
					resourceParameter1);
				
				monitoring
					?.AddMonitoredRequestPhase(
						owner,
						executionOptions,
						"itgentmm020",
						context,
						PHASE_THROTTLE,
						description: userMessage,
						featureValue1: licenseContractCode,
						resourceParameter1: resourceParameter1);
			}

			// Will lead to requests in serialized / throttled fashion.
			await callPipelineAction();

			// The closing phase is recorded only after the wrapped pipeline completes; an
			// exception from it propagates and skips this entry.
			if (throttlesAppliedCnt > 0)
			{
				var endUtc = DateTime.UtcNow;
				
				var licenseContractCode = "fenladex_web_tmm021_user_message";
				
				var userMessage = await TranslationsHelper.GetTranslationUsingTranslatorService(
					owner,
					executionOptions,
					context,
					licenseContractCode);
				
				monitoring
					?.AddMonitoredRequestPhase(
						owner,
						executionOptions,
						"itgentmm021",
						context,
						PHASE_THROTTLE,
						description: userMessage,
						featureValue1: licenseContractCode);
			}
		}
		catch (Exception)
		{
			throw;
		}
	}
}
