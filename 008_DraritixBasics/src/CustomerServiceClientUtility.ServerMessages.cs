/*
 * Builds Customer Service request URLs, posts JSON messages to the Customer Service server with
 * bounded retries, and keeps the static counters that decide when batched messages are sent and
 * how large a batch may be. The base URL is resolved once under a lock and cached in a shared
 * static field, and ConstructPath builds on it for every path except the myinfo v4 call. The typed
 * send methods check an envelope and pass its fields to SendMessageToCustomerServiceServer, which
 * deserializes the answer into the response type. SendMessageToCustomerServiceUrl runs the same
 * retry loop but returns the raw answer text and tags failures with the URL and body. The batch
 * helpers read and rewrite the shared fields maxLoggingMessagesPerBatch,
 * maxLoggingMessagesPerBatchLoweredReason and lastSendStartedForSessionIo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;

namespace Draritix.Basics;

public static partial class CustomerServiceClientUtility
{
	private static string GetCurrentCustomerServiceBaseUrl(GlobalState owner, ExecutionOptions executionOptions)
	{
		// The first check runs without the lock so that later calls return the cached value at
		// once; the second check inside the lock stops a thread that waited on the lock from
		// resolving the URL again.
		if (
			string.IsNullOrEmpty(currentCustomerServiceBaseUri)
		)
		{
			lock (currentCustomerServiceBaseUriLock)
			{
				if (
					string.IsNullOrEmpty(currentCustomerServiceBaseUri)
				)
				{
					// The setting is judged in a fixed order: empty falls back to
					// CS_CURRENT_BASE_URL, a value ending in .draritix.eu or .draritix.com is
					// taken as is, and any other value needs the UserTypeDraritix license. The
					// suffix test covers the whole string, so a value with a trailing slash or
					// path reaches the license check.
					var baseUrl = RuntimeSettings.Current.Basics.CustomerService.BaseUrl;

					if (
						string.IsNullOrEmpty(baseUrl)
					)
					{
						DraritixTrace.WriteLine(owner, executionOptions, "No custom Customer Service URL defined in the runtime setting 'Draritix.Basics.CustomerService.BaseUrl'.", "itgencsy085", LoggingLevel.Info, null, null, null, null, LoggingTags.CustomerServiceLoggerTags);

						baseUrl = CS_CURRENT_BASE_URL;
					}
					else if (
						baseUrl.EndsWith(".draritix.eu")
						|| baseUrl.EndsWith(".draritix.com")
					)
					{
						DraritixTrace.WriteLine(owner, executionOptions, $"Using custom Customer Service URL '{baseUrl}' as defined in the runtime setting 'Draritix.Basics.CustomerService.BaseUrl' for draritix.eu or draritix.com site.", "itgencsy086", LoggingLevel.Info, null, null, null, null, LoggingTags.CustomerServiceLoggerTags);
					}
					else if (
						LicenseUtility.IsModuleLicensed(owner, executionOptions, "UserTypeDraritix")
					)
					{
						DraritixTrace.WriteLine(owner, executionOptions, $"Using custom Customer Service URL '{baseUrl}' as defined in the runtime setting 'Draritix.Basics.CustomerService.BaseUrl' for Draritix-owned license.", "itgencsy087", LoggingLevel.Info, null, null, null, null, LoggingTags.CustomerServiceLoggerTags);
					}
					else
					{
						// Any other custom address needs the UserTypeDraritix module license;
						// otherwise the call fails with a translated validation message.
						var message = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_csy032_msg_par1");

						// Because this throws before the assignment below, nothing is cached, and
						// the next call reads the setting and checks the license again.
						throw new ValidationException(owner, executionOptions, "itgencsy032", StringifyFormat.FormatSafe(message, baseUrl));
					}

					currentCustomerServiceBaseUri = baseUrl;
				}
			}
		}

		return currentCustomerServiceBaseUri;
	}

	/// <summary>
	/// An empty draretro is looked up first. For base "B", postfix "/api/x" and draretro "a b", the
	/// result is "B/api/x?draretro=a+b", because WebUtility.UrlEncode turns a space into a plus.
	/// </summary>
	public static string ConstructPath(GlobalState owner, ExecutionOptions executionOptions, string postfix, string draretro)
	{
		if (
			string.IsNullOrEmpty(draretro)
		)
		{
			draretro = DraretroUtility.GetDraretro(owner, executionOptions);
		}

		// The myinfo v4 call skips the configured URL and its license check, so it works with
		// CS_CURRENT_BASE_URL even when a custom setting would throw.
		var csBaseUrl =
			postfix != "/api/system/myinfo/v4"
				? GetCurrentCustomerServiceBaseUrl(owner, executionOptions)
				: CS_CURRENT_BASE_URL
			;

		if (
			string.IsNullOrEmpty(csBaseUrl)
		)
		{
			throw new DraritixSystemException(owner, executionOptions, "itgencsy028", "Customer Service prefix missing.");
		}

		var path =
			csBaseUrl +
			postfix +
			"?" +
			"draretro=" +
			WebUtility.UrlEncode(draretro)
			;

		return path;
	}

	private static MyInfoResponse SendMyInfoToCustomerService(
		GlobalState owner, ExecutionOptions executionOptions,
		IBasicProviderManager manager,
		CustomerServiceEnvelope<MyInfoRequest> envelope)
	{
		return SendPackagedMessageToCustomerService<MyInfoRequest, MyInfoResponse>(owner, executionOptions, manager, envelope, 30 * 1000);
	}

	private static OnlineHelpTipsResponse SendOnlineHelpTipsToCustomerService(
		GlobalState owner, ExecutionOptions executionOptions,
		IBasicProviderManager manager,
		CustomerServiceEnvelope<OnlineHelpTipsRequest> envelope
	)
	{
		// Online help tips get a 3 second base timeout instead of 30 seconds; a restartable
		// envelope can still be retried with the delays below.
		return SendPackagedMessageToCustomerService<OnlineHelpTipsRequest, OnlineHelpTipsResponse>(owner, executionOptions, manager, envelope, 3 * 1000);
	}

	private static ValidateResponse SendValidateToCustomerService(
		GlobalState owner, ExecutionOptions executionOptions,
		IBasicProviderManager manager,
		CustomerServiceEnvelope<ValidateRequest> envelope
	)
	{
		return SendPackagedMessageToCustomerService<ValidateRequest, ValidateResponse>(owner, executionOptions, manager, envelope, 30 * 1000);
	}

	/// <summary>
	/// The envelope, its message, its Iuid and its addressee URL are checked in that order, each
	/// with its own error code, before the envelope's state and restart flags are passed on.
	/// </summary>
	private static TR SendPackagedMessageToCustomerService<T, TR>(
		GlobalState owner, ExecutionOptions executionOptions, 
		IBasicProviderManager manager,
		CustomerServiceEnvelope<T> envelope, long baseTimeoutMs = 30 * 1000
		)
	where T: IMeasurable
	{
		if (envelope == null)
		{
			throw new DraritixSystemException(owner, executionOptions, "itgencsy004", "Envelope missing for registration.");
		}

		var itemToSend = envelope.Message;

		if (itemToSend == null)
		{
			throw new DraritixSystemException(owner, executionOptions, "itgencsy005", "Message missing for registration.");
		}

		if (
			string.IsNullOrEmpty(envelope.Iuid)
		)
		{
			throw new DraritixSystemException(owner, executionOptions, "itgencsy215", $"Iuid missing for registration on envelope ID {envelope.Id} - {envelope.DataContainerId} of type {itemToSend.GetType().FullName}.");
		}

		if (
			string.IsNullOrEmpty(envelope.AddresseeUrl)
		)
		{
			throw new DraritixSystemException(owner, executionOptions, "itgencsy216", "Addressee url missing for registration.");
		}

		return SendMessageToCustomerServiceServer<TR>(
			owner, executionOptions,
			manager,
			envelope.AddresseeUrl, itemToSend, envelope.Iuid, envelope.DataContainerId,
			baseTimeoutMs,
			envelope.IsChangingCustomerServiceState,
			envelope.IsRestartable
		);
	}

	private static TR SendMessageToCustomerServiceServer<TR>(
		GlobalState owner, ExecutionOptions executionOptions,
		IBasicProviderManager manager,
		string url, object itemToSend, string iuid, string dataContainerId,
		long baseTimeoutMs,
		bool isChangingCustomerServiceState,
		bool isRestartable
	)
	{
		// The body is serialized once before the loop, so every attempt posts the same bytes.
		var jsonMessage =
			Newtonsoft.Json.JsonConvert.SerializeObject(
				itemToSend,
				BasicJsonUtility.DefaultJsonSerializerSettings
			);

		var byteArray = EncodingUtility.Utf8NoBom.GetBytes(jsonMessage);

		string answer = null;

		var sent = false;

		var attempt = 0;

		var timeoutMs = baseTimeoutMs;

		// With a restartable send there are at most six attempts: failures 1 to 3 wait from a
		// suggested 2.5 seconds, failures 4 and 5 from a suggested 15 seconds and raise the
		// timeout to 60 seconds, and failure 6 rethrows. Without the restart flag the exception
		// filter is false and the first failure propagates unchanged.
		while (!sent)
		{
			try
			{
				attempt ++;

				answer =
					PostMessageToCustomerServiceUrl(
						owner, executionOptions,
						manager,
						url,
						byteArray,
						iuid,
						dataContainerId,
						GetUserAgent(owner, executionOptions),
						isChangingCustomerServiceState,
						isRestartable,
						null,
						false,
						timeoutMs,
						"application/json",
						sharedCookies
					);

				sent = true;
			}
			catch (Exception exception) when (isRestartable)
			{
				if (attempt >= 6)
				{
					throw;
				}

				var delayMs = attempt >= 4 ? 15000L : 2500L;

				// This holds the response payload of a DraritixHttpException and is null for any
				// other exception; RetryAfterUtility decides from it whether to retry and how long
				// to wait.
				var httpStatusCode = ((exception as DraritixHttpException)?.ResponsePayload);
				if (
					!RetryAfterUtility.ShouldRetry(owner, executionOptions, httpStatusCode, true, delayMs, 60 * 1000L, out var waitTimeMs)
				)
				{
					throw;
				}

				if (attempt >= 4)
				{
					ThreadBasicUtility.Sleep(owner, executionOptions, waitTimeMs, "itgencsy250", "send CS message", null, null, attempt);
					timeoutMs = 60 * 1000L;
				}
				else
				{
					ThreadBasicUtility.Sleep(owner, executionOptions, waitTimeMs, "itgencsy251", "send CS message", null, null, attempt);
				}

				// Cancellation is checked after the sleep, so a cancelled caller gets the last
				// exception rethrown instead of another attempt.
				if (executionOptions.CancellationToken.IsCancellationRequested)
				{
					DraritixTrace.WriteLine(owner, executionOptions, $"Stop retrying after {attempt:N0} tries, since the caller's time is up.", "itgencsy311", LoggingLevel.Warning, null, null, null, attempt, LoggingTags.CustomerServiceLoggerTags);
					throw;
				}

			}
		}

		// A null or empty answer gives default(TR), which is null for reference response types.
		if (
			!string.IsNullOrEmpty(answer)
		)
		{
			var responseObject =
				_deserializeObjectWithErrorDetail<TR>(
					owner, executionOptions,
					answer,
					BasicJsonUtility.DefaultJsonSerializerSettings
				);

			return responseObject;
		}

		return default;
	}

	private static string GetUserAgent(
		GlobalState owner, ExecutionOptions executionOptions)
	{
		return HttpHelper.GetDraritixProductUserAgent(owner, executionOptions);
	}

	/// <summary>
	/// The retry rules match SendMessageToCustomerServiceServer, but the base timeout is fixed at
	/// 30 seconds and the raw answer text is returned without deserialization.
	/// </summary>
	private static string SendMessageToCustomerServiceUrl(
		GlobalState owner, ExecutionOptions executionOptions,
		IBasicProviderManager manager,
		string url,
		object itemToSend,
		string iuid,
		string dataContainerId,
		bool isChangingCustomerServiceState,
		bool isRestartable
	)
	{
		if (
			string.IsNullOrEmpty(url)
		)
		{
			throw new DraritixSystemException(owner, executionOptions, "itgencsy033", "Address URL is missing.");
		}

		var jsonMessage =
			Newtonsoft.Json.JsonConvert.SerializeObject(
				itemToSend,
				BasicJsonUtility.DefaultJsonSerializerSettings
			);

		var byteArray = EncodingUtility.Utf8NoBom.GetBytes(jsonMessage);

		string answer = null;

		var sent = false;

		var attempt = 0;

		var timeoutMs = 30 * 1000L;

		while (!sent)
		{
			try
			{
				try
				{
					attempt ++;

					answer =
						PostMessageToCustomerServiceUrl(
							owner, executionOptions,
							manager,
							url,
							byteArray,
							iuid,
							dataContainerId,
							GetUserAgent(owner, executionOptions),
							isChangingCustomerServiceState,
							isRestartable,
							null,
							false,
							timeoutMs,
							"application/json",
							sharedCookies
						);

					sent = true;
				}
				catch (Exception exception)
				{
					// The inner catch runs for every failure, the last one included, so the
					// exception that reaches the caller carries the URL and JSON body in its Data.
					ExtensionMethods.AddOrKeepUntyped(exception.Data, owner, executionOptions, "draritix-customer-service-utility-send-message-url", url, false);
					ExtensionMethods.AddOrKeepUntyped(exception.Data, owner, executionOptions, "draritix-customer-service-utility-send-message-message", jsonMessage, false);

					throw;
				}
			}
			catch (Exception exception) when (isRestartable)
			{
				if (attempt >= 6)
				{
					throw;
				}

				var delayMs = attempt >= 4 ? 15000L : 2500L;

				var responsePayload = ((exception as DraritixHttpException)?.ResponsePayload);
				if (
					!RetryAfterUtility.ShouldRetry(owner, executionOptions, responsePayload, true, delayMs, 60 * 1000L, out var waitTimeMs)
				)
				{
					throw;
				}

				if (attempt >= 4)
				{
					ThreadBasicUtility.Sleep(owner, executionOptions, waitTimeMs, "itgencsy252", "send CS message", null, null, attempt);
					timeoutMs = 60 * 1000L;
				}
				else
				{
					ThreadBasicUtility.Sleep(owner, executionOptions, waitTimeMs, "itgencsy253", "send CS message", null, null, attempt);
				}

				if (executionOptions.CancellationToken.IsCancellationRequested)
				{
					DraritixTrace.WriteLine(owner, executionOptions, $"Stop retrying after {attempt:N0} tries, since the caller's time is up.", "itgencsy312", LoggingLevel.Warning, null, null, null, attempt, LoggingTags.CustomerServiceLoggerTags);
					throw;
				}
			}
		}

		return answer;
	}

	/// <summary>
	/// Should messages be sent to the customer service based upon timing and size constraints?
	/// </summary>
	/// <param name="currentbatchSize">total size of the current batch.</param>
	/// <param name="utcStart">timestamp to compare the last use against.</param>
	private static bool ShouldMessagesBeSent(
		GlobalState owner,
		ExecutionOptions executionOptions,
		int currentbatchSize,
		DateTime utcStart,
		out int timeoutBodySeconds,
		out int timeoutSignalsSeconds,
		out string context)
	{

		// Machines on the Draritix cloud use wider thresholds: 300 seconds and 1000 messages,
		// against 180 seconds and 250 messages elsewhere.
		if (
			DeviceInfoUtility.MachineOnDraritixCloud
		)
		{
			timeoutBodySeconds = 300;
			timeoutSignalsSeconds = 1000;
		}
		else
		{
			timeoutBodySeconds = 180;
			timeoutSignalsSeconds = 250;
		}

		// The first call seeds the last send time with utcStart, so on that call the age check
		// below cannot pass and only the size check can return true.
		lastSendStartedForSessionIo ??= utcStart;

		// Despite its name, timeoutSignalsSeconds acts here as a message count. Example off the
		// cloud: a batch of 400 with 100 unresolved at the last process gives 300, which reaches
		// 250 and returns true with context itgencsy263.
		if (
			currentbatchSize - countUnresolvedAtLastProcess >= timeoutSignalsSeconds
		)
		{
			context = "itgencsy263";
			return true;
		}

		// Example off the cloud: with utcStart 12:10:00 the cutoff is 12:07:00, so a last send at
		// 12:06:00 returns true with context itgencsy264.
		if (
			lastSendStartedForSessionIo < utcStart.AddSeconds(-timeoutBodySeconds)
		)
		{
			context = "itgencsy264";
			return true;
		}

		context = "itgencsy266";
		return false;
	}

	/// <summary>
	/// Indicates whether an envelope was taken back.
	/// The delivery of the envelope will be attempted again after a minute, unless it already failed three times.
	/// </summary>
	private static bool BackupBodyEnvelope(ICustomerServiceEnvelope currentEnvelope, List<ICustomerServiceEnvelope> batchEnvelopes)
	{
		// The counter is raised before the test, so failures one and two put the envelope back
		// into the caller's list with a one-minute delay, and the third failure returns false
		// without adding it.
		currentEnvelope.AttemptsFailed++ ;

		if (
			currentEnvelope.AttemptsFailed >= 3
		)
		{
			return false;
		}

		currentEnvelope.DoNotDeliverBeforeUtc =
			DateTime.UtcNow
				.AddSeconds(1 * 60)
			;

		batchEnvelopes.Add(currentEnvelope);

		return true;
	}

	/// <summary>
	/// After a certain Hypertext Transfer Protocol (HTTP) exception, the maximum message size for a batch will be adjusted.
	/// </summary>
	private static void AdjustmentOnHttpException(GlobalState owner, ExecutionOptions executionOptions, int bodyBatchEnvelopesCount, Exception exception)
	{
		var oldLimit = maxLoggingMessagesPerBatch;
		// The new limit is half the smaller of the current limit and the failed batch size, but
		// never below 10. For example, limit 250 and a batch of 120 give 60, limit 250 and a batch
		// of 300 give 125, and limit 15 and a batch of 15 give 10.
		var newLimit = Math.Max(10, Math.Min(oldLimit, bodyBatchEnvelopesCount) / 2);
		// The reason text is replaced on every call, also when the limit is already at 10 and
		// stays unchanged; only an actual change is logged.
		maxLoggingMessagesPerBatchLoweredReason = $"{exception.GetType().Name} of a batch of {bodyBatchEnvelopesCount:N0} logging messages at {DateTime.UtcNow:u}";

		if (newLimit != oldLimit)
		{
			maxLoggingMessagesPerBatch = newLimit;
			DraritixTrace.WriteLine(owner, executionOptions, $"Lowered the maximum number of logging messages per batch from {oldLimit:N0} to {newLimit:N0} after {maxLoggingMessagesPerBatchLoweredReason}.", "itgencsy315", LoggingLevel.Error, null, null, null, newLimit, LoggingTags.CustomerServiceLoggerTags);
		}
	}

	/// <summary>
	/// Takes small steps to raise the batch size until the maximum value is reached.
	/// </summary>
	private static void AdjustmentOnNoHttpException()
	{
		if (maxLoggingMessagesPerBatch >= 250)
		{
			return;
		}

		// Each successful call doubles the limit up to 250, for example 10, 20, 40, 80, 160, then
		// 250.
		maxLoggingMessagesPerBatch = Math.Min(250, maxLoggingMessagesPerBatch * 2);

		if (
			maxLoggingMessagesPerBatch >= 250
		)
		{
			// The reason for lowering the limit is cleared only once the limit is back at 250, so
			// it stays set during the whole climb.
			maxLoggingMessagesPerBatchLoweredReason = null;
		}
	}
}
