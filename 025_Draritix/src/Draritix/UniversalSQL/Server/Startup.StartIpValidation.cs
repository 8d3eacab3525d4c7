/*
 * Both methods serve server startup. One fills a test endpoint response with cloud API HTTP
 * request statistics. The other validates a client's IP address and throws a TDS exception when
 * the address is not accepted.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Web.Core;
using Draritix.Web.Core.IpValidation;
using Draritix.Web.Core.TestEndpoint;
using Microsoft.AspNetCore.Http;
using Microsoft.Data.Tools.TdsLib;

namespace Draritix.UniversalSQL.Server
{
	public partial class Startup 
	{
		/// <summary>
		/// Adds the cloud API statistics to the test endpoint response.
		/// </summary>
		private static async Task LogTestEndpointAsync(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext, TestEndpointResponse testResponse)
		{
			var cfg =
				StaticContext.Config.TestEndpoint;

			// Without a test endpoint configuration the response is left untouched, and AppData
			// stays unset.
			if (cfg == null)
			{
				return;
			}

			testResponse.AppData =
				new Dictionary<string, object>();

			var statistics =
				await CalculateStatisticsAsync(owner, executionOptions, null, httpContext, cfg).ConfigureAwait(false);

			var (total, totalTries, failed, failedTries, timestamp)
				= statistics;

			// Each ratio falls back to 1 when its count is zero, which avoids dividing by zero.
			// For example, total 10 and failed 2 gives (10 - 2) / 10 = 0.8.
			var cloudApiSuccessRatioAsked =
				total == 0
					? 1
					: (double)(total - failed) / total;

			var cloudApiSuccessRatioTries =
				totalTries == 0
					? 1
					: (double)(totalTries - failedTries) / totalTries;

			// This is the average number of attempts per request. For example, 6 tries over 4
			// requests gives 1.5.
			var cloudApiAttemptsPerRequest
				= total == 0
					? 1
					: (double)totalTries / total;

			var cloudApiSubset = new Dictionary<string, object>();

			// The figures are added only when the response includes sensitive data. Otherwise
			// "CloudApi" still appears, but it maps to an empty dictionary.
			if (testResponse.IncludesSensitiveData == true)
			{
				cloudApiSubset.AddSafe(owner, executionOptions, "HttpRequestStatisticsStartUtc", timestamp);

				cloudApiSubset.AddSafe(owner, executionOptions, "AttemptsPerRequest", cloudApiAttemptsPerRequest);

				cloudApiSubset.AddSafe(owner, executionOptions, "TotalCloudApiHttpRequestsSinceLastReset", total);

				cloudApiSubset.AddSafe(owner, executionOptions, "FailedCloudApiHttpRequestsSinceLastReset", failed);

				cloudApiSubset.AddSafe(owner, executionOptions, "SuccessRatioRequests", cloudApiSuccessRatioAsked);

				cloudApiSubset.AddSafe(owner, executionOptions, "TotalCloudApiHttpRequestAttemptsSinceLastReset", totalTries);

				cloudApiSubset.AddSafe(owner, executionOptions, "FailedCloudApiHttpRequestAttemptsSinceLastReset", failedTries);

				cloudApiSubset.AddSafe(owner, executionOptions, "SuccessRatioRequestAttempts", cloudApiSuccessRatioTries);
			}

			((Dictionary<string, object>)testResponse.AppData).AddSafe(owner, executionOptions, "CloudApi", cloudApiSubset);
		}

		private static async Task StartIpValidationAsync(GlobalState owner, ExecutionOptions executionOptions, Guid connectionId, IpValidationOptions ipValidationOptions, IPAddress clientIpV6Address, ushort? clientIpV6Port, string contextCode)
		{
			// The context code is forwarded behind a fixed prefix, and the literal true is passed
			// along with the address and port.
			var response =
				await
					ValidateClientAddressAsync(owner, executionOptions, connectionId, ipValidationOptions, clientIpV6Address,
							clientIpV6Port, true, $"itgensme019,{contextCode}")
						.ConfigureAwait(false);

			if (!response.IsIpAddressAccepted)
			{
				var connectionIdText = connectionId.ToString();

				// The refusal's message keys are resolved through Translate with the same owner
				// and options.
				var rejectionRefusal = response.GetIpRefusal(owner, executionOptions, key => key.Translate(owner, executionOptions));

				DraritixTrace.WriteLine(owner, executionOptions, $"Refuse the connection on failed IP address validation for '{response.IpV6Address}' with reason '{response.RejectionReasonCode}' as '{rejectionRefusal.MessageCode}'.",
					"itgenpgm169", LoggingLevel.Error);

				// Throwing here ends the connection attempt, using the refusal's message code and
				// text.
				throw new DraritixTdsException(owner, executionOptions, rejectionRefusal.MessageCode, rejectionRefusal.Message);
			}
		}
	}
}
