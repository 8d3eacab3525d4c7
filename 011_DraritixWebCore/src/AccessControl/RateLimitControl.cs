/*
 * Decides whether a request may proceed by matching it against an ordered list of rules, then
 * counting it against the per-second, per-minute and per-hour limits of the slot the first
 * matching rule names. Counters live in a process-wide dictionary of measurements keyed by slot
 * name. Each window is tracked by the current UTC second, minute or hour number and its counter
 * resets when that number changes. On overflow the code can hold the request for a configured
 * delay and reports how long the caller should wait. It returns the slot's fail flag for the
 * exceeded window, the matched rule, and that remaining wait.
 */
using Draritix.Basics;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Draritix.Web.Core.AccessControl;

/// <summary>
/// Rate limit control of the web application: an ordered list of rules which assign
/// a request to a slot, and the slots holding the limits per second, minute and hour.
/// Part of the web application settings.
/// </summary>
[XmlRoot(ElementName = "RateLimitControl")]
[JsonDocumentation(
    "Rate limit control of the web application: an ordered list of rules which assign a request to a slot, and the slots holding the limits per second, minute and hour. Part of the web application settings.",
    Title = "Rate Limit Control",
	AvailableSince = "25.0"
	)]
public class RateLimitControl
{
	/// <summary>
	/// Shared by every instance in the process and keyed by slot name only, so two configurations
	/// using the same slot name count against one measurement. Reads and creation are both
	/// done under a lock.
	/// </summary>
	private static Dictionary<string, RateLimitControlSlotMeasurement> rateLimitMeasuremensPerSlotName = new Dictionary<string, RateLimitControlSlotMeasurement>();
	private List<RateLimitControlElement> rateLimitControlList;
	private List<RateLimitControlSlot> rateLimitControlSlotList;
	/// <summary>
	/// Rules in order of evaluation; the first rule which is valid at the moment
	/// and matches the request selects the slot whose limits apply. A request
	/// matching no rule is not limited.
	/// </summary>
	[XmlArray(ElementName = "RateLimitControlElementList", IsNullable = true)]
	[JsonProperty("RateLimitControlList")]
	[JsonPropertyName("RateLimitControlList")]
	[ConfigurationKeyName("RateLimitControlList")]
	[JsonDocumentation(
		"Rules in order of evaluation; the first rule which is valid at the moment and matches the request selects the slot whose limits apply. A request matching no rule is not limited.",
		AvailableSince = "25.0"
	)]
	public List<RateLimitControlElement> RateLimitControlList
	{
		set
		{
			rateLimitControlList = value;
		}
		get
		{
			return rateLimitControlList;
		}
	}

	/// <summary>
	/// Slots holding the limits, referred to by name from the rules.
	/// Each name must occur exactly once; a request whose rule refers
	/// to a missing or duplicate slot fails.
	/// </summary>
	[XmlArray(ElementName = "RateLimitControlSlotList", IsNullable = true)]
	[JsonProperty("RateLimitControlSlotList")]
	[JsonPropertyName("RateLimitControlSlotList")]
	[ConfigurationKeyName("RateLimitControlSlotList")]
	[JsonDocumentation(
		"Slots holding the limits, referred to by name from the rules. Each name must occur exactly once; a request whose rule refers to a missing or duplicate slot fails.",
		AvailableSince = "25.0"
	)]
	public List<RateLimitControlSlot> RateLimitControlSlotList
	{
		set
		{
			rateLimitControlSlotList = value;
		}
		get
		{
			return rateLimitControlSlotList;
		}
	}

	/// <summary>
	/// Counts the remaining whole seconds of the minute plus the rest of the current second. At
	/// 12:00:45.300 this gives (60 - 45 - 1) * 1000 + (1000 - 300) = 14700; at second 0 and
	/// millisecond 0 it gives 60000.
	/// </summary>
	internal static long millisecondsTillNextMinute(DateTime utcNow)
	{
		return (60 - utcNow.Second - 1) * 1000L + (1000 - utcNow.Millisecond);
	}

	/// <summary>
	/// Adds the remaining whole minutes of the hour to the same sum used for the minute. At
	/// 12:50:45.300 this gives 9 * 60000 + 14 * 1000 + 700 = 554700.
	/// </summary>
	internal static long millisecondsTillNextHour(DateTime utcNow)
	{
		return (60 - utcNow.Minute - 1) * 60L * 1000L + (60 - utcNow.Second - 1) * 1000L + (1000 - utcNow.Millisecond);
	}

	/// <summary>
	/// Evaluates the request against the rule list and rate limits it.
	/// </summary>
	/// <param name="owner">Global State.</param>
	/// <param name="executionOptions">Execution Options.</param>
	/// <param name="logOnCode">Code of the user logged on.</param>
	/// <param name="dataContainerId">Data Container Identifier.</param>
	/// <param name="ipV6AddressClient">IP Address Client (always IPv6).</param>
	/// <param name="context">Context or module.</param>
	/// <param name="httpVerb">HTTP Verb.</param>
	/// <param name="receivingUrl">Receiving URL.</param>
	public async Task<(bool failOnOverflow, RateLimitControlElement lastRelevantRcle, long delayTillNextActionInMs)> AccessAllowed(
		GlobalState owner,
		ExecutionOptions executionOptions,
		string logOnCode,
		string dataContainerId,
		IPAddress ipV6AddressClient,
		string context,
		string httpVerb,
		string receivingUrl)
	{
		// Stays null when no rule applies, and is returned as the middle element in every case. If
		// it is null, no slot is looked up and the result is (false, null, 0).
		RateLimitControlElement lastRelevantRcle = null;

		if (RateLimitControlList != null)
		{
			// Holds the rule's position, used only in trace messages. A matching rule breaks out
			// before the increment, so the logged number is still that rule's index.
			int c = 0;

			foreach (RateLimitControlElement rcle in RateLimitControlList)
			{
				// The validity window includes ValidFromUtc and excludes ValidToUtc. Each bound
				// reads the clock separately, and a null bound is open.
				if (rcle.ValidFromUtc != null && rcle.ValidFromUtc > DateTime.UtcNow)
				{
					DraritixTrace.WriteLine(owner, executionOptions, $"RCL #{c:N0} is not yet applicable, it is applicable starting {rcle.ValidFromUtc} (UTC).", "itgenrll011", LoggingLevel.Debug, numberValue: c);

					c++;
					continue;
				}

				if (rcle.ValidToUtc != null && rcle.ValidToUtc <= DateTime.UtcNow)
				{
					DraritixTrace.WriteLine(owner, executionOptions, $"RCL #{c:N0} has expired, it was applicable till {rcle.ValidToUtc} (UTC).", "itgenrll010", LoggingLevel.Debug, numberValue: c);

					c++;
					continue;
				}

				// Every condition is checked even after one fails, so each mismatch gets its own
				// trace line. A null or empty property on the rule acts as a wildcard for that
				// condition.
				bool allConditionsMet = true;

				if (!string.IsNullOrEmpty(rcle.LogOnCode) && rcle.LogOnCode != logOnCode)
				{
					string propertyName = "log on code";

					DraritixTrace.WriteLine(
						owner,
						executionOptions,
						$"RCL #{c:N0} does not match on '{propertyName}', required value is '{rcle.LogOnCode}'.",
						"itgenrll003",
						LoggingLevel.Debug,
						numberValue: c);

					allConditionsMet = false;
				}

				// The client address is given as IPv6, so the rule's CIDR range is tested against
				// that form through NetworkUtility.
				if (!string.IsNullOrEmpty(rcle.IpAddressClientCidr) && !NetworkUtility.IsIpAddressInCidrMaskRange(owner, executionOptions, ipV6AddressClient, rcle.IpAddressClientCidr))
				{
					string propertyName = "IP address CIDR";

					DraritixTrace.WriteLine(
						owner,
						executionOptions,
						$"RCL #{c:N0} does not match on '{propertyName}', required CIDR is '{rcle.IpAddressClientCidr}'.",
						"itgenrll004",
						LoggingLevel.Debug,
						numberValue: c);

					allConditionsMet = false;
				}

				if (!string.IsNullOrEmpty(rcle.DataContainerId) && rcle.DataContainerId != dataContainerId)
				{
					string propertyName = "data container ID";

					DraritixTrace.WriteLine(
						owner,
						executionOptions,
						$"RCL #{c:N0} does not match on '{propertyName}', required value is '{rcle.DataContainerId}'.",
						"itgenrll005",
						LoggingLevel.Debug,
						numberValue: c);

					allConditionsMet = false;
				}

				// A rule context ending in '*' matches any context that starts with the text
				// before the star. For example, "orders*" matches both "orders" and "orders/list".
				// Without a star, or when the prefix does not match, only exact equality matches.
				if (!string.IsNullOrEmpty(rcle.Context) && (!rcle.Context.EndsWith("*") || !context.StartsWith(rcle.Context.Substring(0, rcle.Context.Length-1))) && rcle.Context != context)
				{
					string propertyName = "context";

					DraritixTrace.WriteLine(
						owner,
						executionOptions,
						$"RCL #{c:N0} does not match on '{propertyName}', required value is '{rcle.Context}'.",
						"itgenrll006",
						LoggingLevel.Debug,
						numberValue: c);

					allConditionsMet = false;
				}

				// Uses the same trailing-star prefix rule as the context, applied to the receiving
				// URL.
				if (!string.IsNullOrEmpty(rcle.Url) && (!rcle.Url.EndsWith("*") || !receivingUrl.StartsWith(rcle.Url.Substring(0, rcle.Url.Length - 1))) && rcle.Url != receivingUrl)
				{
					string propertyName = "URL";

					DraritixTrace.WriteLine(
						owner,
						executionOptions,
						$"RCL #{c:N0} does not match on '{propertyName}', required value is '{rcle.Url}'.",
						"itgenrll007",
						LoggingLevel.Debug,
						numberValue: c);

					allConditionsMet = false;
				}

				// The first valid rule whose conditions all hold wins, and no later rule is
				// examined.
				if (allConditionsMet)
				{
					lastRelevantRcle = rcle;

					DraritixTrace.WriteLine(
						owner,
						executionOptions,
						$"RCL #{c:N0} matches on context '{context}', log on code '{logOnCode}', IPv6 address '{ipV6AddressClient}', data container ID '{dataContainerId}': {rcle.ToString()}.",
						"itgenrll008",
						LoggingLevel.Debug,
						numberValue: c);
					
					break;
				}
				else
                {
					DraritixTrace.WriteLine(
						owner,
						executionOptions,
						$"RCL #{c:N0} does NOT match on context '{context}', log on code '{logOnCode}', IPv6 address '{ipV6AddressClient}', data container ID '{dataContainerId}': {rcle.ToString()}. Continue evaluation.",
						"itgenrll009",
						LoggingLevel.Debug,
						numberValue: c);
				}

				c++;
			}
		}

		// Without a slot list or a matched rule, no counting happens and the final return reports
		// no overflow.
		if(RateLimitControlSlotList != null && lastRelevantRcle != null)
        {
			// Duplicates are checked only among slots carrying the matched rule's slot name.
			// Duplicates of other names do not cause a failure here.
			RateLimitControlSlot[] slots =
				RateLimitControlSlotList.Where(b => b.Name == lastRelevantRcle.SlotName).ToArray();

			if (slots.Length == 0)
			{
				throw new ValidationException(owner, executionOptions, "itgenrll001",
					Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_web_rll001_user_message_par1").FormatSafe(lastRelevantRcle.SlotName));
			}

			if (slots.Length >= 2)
			{
				throw new ValidationException(owner, executionOptions, "itgenrll002",
					Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_web_rll002_user_message_par1").FormatSafe(lastRelevantRcle.SlotName));
			}

			RateLimitControlSlot slot = slots[0];

			DateTime nowUtc = DateTime.UtcNow;

			// A slot with an empty name is found but not counted, so the request passes without
			// limits.
			if (!string.IsNullOrEmpty(slot.Name))
			{
				RateLimitControlSlotMeasurement slotMeasurement;
				{
					// Lookup and creation are done together under the dictionary lock, so
					// concurrent first requests for a slot name end up sharing one measurement.
					lock (rateLimitMeasuremensPerSlotName)
					{
						if (!rateLimitMeasuremensPerSlotName.TryGetValue(slot.Name, out slotMeasurement))
						{
							DraritixTrace.WriteLine(owner, executionOptions, $"Crete new slot measurement for '"+slot.Name+"'.", "itgenrll012", LoggingLevel.Debug);

							slotMeasurement = new RateLimitControlSlotMeasurement(slot.Name);

							rateLimitMeasuremensPerSlotName.AddOrKeep(owner, executionOptions, slot.Name, slotMeasurement);
						}
					}
				}

				// The second window is identified only by the second-of-minute value from 0 to 59,
				// captured once in nowUtc.
				int currentUtcSecondNumber = nowUtc.Second;

				// To avoid hot spot locking.
				if (slotMeasurement.CurrentUtcSecondNumber != currentUtcSecondNumber)
				{
					lock (slotMeasurement)
					{
						// Repeats the test under the lock so that only one thread resets the
						// counter when a new second number is seen. A thread that loses the race
						// keeps the counts already added by the winner.
						if (slotMeasurement.CurrentUtcSecondNumber != currentUtcSecondNumber)
						{
							DraritixTrace.WriteLine(owner, executionOptions, $"New second #{currentUtcSecondNumber:N0} has started; reset slot '{slot.Name}' to new second limit of {slot.ActionsPerSecond:N0} actions. Last slot had {slotMeasurement.ActionsInCurrentSecondNumber:N0} actions.", "itgenrll013", LoggingLevel.Debug, numberValue: slotMeasurement.ActionsInCurrentSecondNumber);

							slotMeasurement.CurrentUtcSecondNumber = currentUtcSecondNumber;
							slotMeasurement.ActionsInCurrentSecondNumber = 0;
						}
					}
				}

				int currentSecondNumberAction;

				lock (slotMeasurement)
				{
					// The counter is raised before it is compared, so a rejected request also
					// counts. When the second limit overflows, the method returns before the
					// minute and hour counters are raised.
					currentSecondNumberAction = ++slotMeasurement.ActionsInCurrentSecondNumber;
				}

				// A null ActionsPerSecond means no per-second limit, but the counter above is
				// still maintained.
				if (slot.ActionsPerSecond != null)
				{
					if (currentSecondNumberAction > slot.ActionsPerSecond)
					{
						// Time left in the current second. At millisecond 300 this is 700 ms.
						long delayTillNextActionInMs =
							1000 - nowUtc.Millisecond;

						if (slot.DelayMsOnOverflowSecond != null)
                        {
							long introducedDelayMs = (long)slot.DelayMsOnOverflowSecond;

							// The target time is fixed before waiting for the slot lock, so time
							// spent waiting for the lock counts toward the delay. If the lock
							// arrives after the target, no sleep happens.
							DateTime delayTillUtc = DateTime.UtcNow.AddMilliseconds(introducedDelayMs);

							DraritixTrace.WriteLine(owner, executionOptions, $"Rate limit of {slot.ActionsPerSecond:N0} actions per second exceeded; sleep additional {introducedDelayMs:N0} ms while locking slot measurement.", "itgenrll014", LoggingLevel.Warning, numberValue: slot.ActionsPerSecond, toBeMaskedValue: introducedDelayMs);

							// The slot's async lock is held for the whole sleep. Other requests of
							// the same slot that need this lock, whether for a delay or for the
							// minute and hour steps, wait until it is released.
							await slotMeasurement.GetLock(owner, executionOptions).WaitAsync(owner, executionOptions, "itgenrll037");

							try
							{
								TimeSpan timeSpan = delayTillUtc - DateTime.UtcNow;
								double durationMs = timeSpan.TotalMilliseconds;

								if (durationMs > 0)
								{
									await Task.Delay(TimeSpan.FromMilliseconds(durationMs));
								}
							}
							finally
                            {
								slotMeasurement.GetLock(owner, executionOptions).Release(owner, executionOptions, "itgenrll064");
							}

							// Subtracts the delay already served from the advised wait, never
							// going below zero. For example, 700 - 250 gives 450, and 700 - 1000
							// gives 0.
							delayTillNextActionInMs = Math.Max(delayTillNextActionInMs - introducedDelayMs, 0);
						}
						else
                        {
							DraritixTrace.WriteLine(owner, executionOptions, $"Rate limit of {slot.ActionsPerSecond:N0} actions per second exceeded.", "itgenrll015", LoggingLevel.Warning, numberValue: slot.ActionsPerSecond);
						}

						DraritixTrace.WriteLine(owner, executionOptions, $"Request user to delay {delayTillNextActionInMs:N0} ms till next request to stay within {slot.ActionsPerSecond:N0} actions per second.", "itgenrll016", LoggingLevel.Debug, numberValue: slot.ActionsPerSecond, toBeMaskedValue: delayTillNextActionInMs);

						// Only the per-second fail flag is returned here. It can be false while
						// the delay is non-zero, leaving the decision to the caller.
						return
							(slot.FailOnOverflowSecond,
							lastRelevantRcle,
							delayTillNextActionInMs);
					}
					else
                    {
						DraritixTrace.WriteLine(owner, executionOptions, $"Action #{currentSecondNumberAction:N0} in second {slotMeasurement.CurrentUtcSecondNumber} does not exceed limit of {slot.ActionsPerSecond:N0} actions per second in slot '{slot.Name}'.", "itgenrll017", LoggingLevel.Debug, numberValue: currentSecondNumberAction);
					}
				}

				// The minute window works like the second window, but its reset and increment use
				// the slot's async lock rather than a monitor lock.
				int currentUtcMinuteNumber = nowUtc.Minute;

				// To avoid hot spot locking.
				if (slotMeasurement.CurrentUtcMinuteNumber != currentUtcMinuteNumber)
				{
					await slotMeasurement.GetLock(owner, executionOptions).WaitAsync(owner, executionOptions, "itgenrll038");

					try
					{
						if (slotMeasurement.CurrentUtcMinuteNumber != currentUtcMinuteNumber)
						{
							DraritixTrace.WriteLine(owner, executionOptions, $"New minute {currentUtcMinuteNumber:N0} has started; reset slot '{slot.Name}' to new minute limit of {slot.ActionsPerMinute:N0} actions. Last slot had {slotMeasurement.ActionsInCurrentMinuteNumber:N0} actions.", "itgenrll018", LoggingLevel.Debug, numberValue: slotMeasurement.ActionsInCurrentMinuteNumber);

							slotMeasurement.CurrentUtcMinuteNumber = currentUtcMinuteNumber;
							slotMeasurement.ActionsInCurrentMinuteNumber = 0;
						}
					}
					finally
					{
						slotMeasurement.GetLock(owner, executionOptions).Release(owner, executionOptions, "itgenrll039");
					}
				}

				int actionsInMinute;

				// Increments under the async lock even when ActionsPerMinute is null, so the count
				// stays current if a limit applies later.
				await slotMeasurement.GetLock(owner, executionOptions).WaitAsync(owner, executionOptions, "itgenrll040");
				try
				{
					actionsInMinute = ++slotMeasurement.ActionsInCurrentMinuteNumber;
				}
				finally
				{
					slotMeasurement.GetLock(owner, executionOptions).Release(owner, executionOptions, "itgenrll041");
				}

				if (slot.ActionsPerMinute != null)
				{
					if (actionsInMinute > slot.ActionsPerMinute)
					{
						// The advised wait runs to the next UTC minute, measured from nowUtc as
						// captured before any lock waits.
						long delayTillNextActionInMs = millisecondsTillNextMinute(nowUtc);

						if (slot.DelayMsOnOverflowMinute != null)
						{
							long introducedDelayMs = (long)slot.DelayMsOnOverflowMinute;

							DateTime delayTillUtc = DateTime.UtcNow.AddMilliseconds(introducedDelayMs);

							DraritixTrace.WriteLine(owner, executionOptions, $"Rate limit of {slot.ActionsPerMinute:N0} actions per minute exceeded; sleep additional {introducedDelayMs:N0} ms while locking slot measurement.", "itgenrll019", LoggingLevel.Warning, numberValue: slot.ActionsPerMinute, toBeMaskedValue: introducedDelayMs);

							await slotMeasurement.GetLock(owner, executionOptions).WaitAsync(owner, executionOptions, "itgenrll042");

							try
							{
								TimeSpan timeSpan = delayTillUtc - DateTime.UtcNow;
								double durationMs = timeSpan.TotalMilliseconds;

								if (durationMs > 0)
								{
									await Task.Delay(TimeSpan.FromMilliseconds(durationMs));
								}
							}
							finally
							{
								slotMeasurement.GetLock(owner, executionOptions).Release(owner, executionOptions, "itgenrll043");
							}

							// As for the second window, the delay already served is subtracted and
							// the result is floored at zero.
							delayTillNextActionInMs = Math.Max(delayTillNextActionInMs - introducedDelayMs, 0);
						}
						else
						{
							DraritixTrace.WriteLine(owner, executionOptions, $"Rate limit of {slot.ActionsPerMinute:N0} actions per minute exceeded.", "itgenrll020", LoggingLevel.Warning, numberValue: slot.ActionsPerMinute);
						}

						DraritixTrace.WriteLine(owner, executionOptions, $"Request user to delay {delayTillNextActionInMs:N0} ms till next request to stay within {slot.ActionsPerMinute:N0} actions per minute.", "itgenrll021", LoggingLevel.Debug, numberValue: slot.ActionsPerMinute, toBeMaskedValue: delayTillNextActionInMs);

						return
							(slot.FailOnOverflowMinute,
							lastRelevantRcle,
							delayTillNextActionInMs);
					}
					else
					{
						DraritixTrace.WriteLine(owner, executionOptions, $"Action #{actionsInMinute:N0} in minute {slotMeasurement.CurrentUtcMinuteNumber} does not exceed limit of {slot.ActionsPerMinute:N0} actions per minute in slot '{slot.Name}'.", "itgenrll022", LoggingLevel.Debug, numberValue: actionsInMinute);
					}
				}

				// Same pattern again, with the window identified by the UTC hour number from 0 to
				// 23.
				int currentUtcHourNumber = nowUtc.Hour;

				if (slotMeasurement.CurrentUtcHourNumber != currentUtcHourNumber)
				{
					await slotMeasurement.GetLock(owner, executionOptions).WaitAsync(owner, executionOptions, "itgenrll044");
					try
					{
						if (slotMeasurement.CurrentUtcHourNumber != currentUtcHourNumber)
						{
							DraritixTrace.WriteLine(owner, executionOptions, $"New hour {currentUtcHourNumber:N0} has started; reset slot '{slot.Name}' to new hour limit of {slot.ActionsPerHour:N0} actions. Last slot had {slotMeasurement.ActionsInCurrentHourNumber:N0} actions.", "itgenrll023", LoggingLevel.Debug, numberValue: slotMeasurement.ActionsInCurrentHourNumber);

							slotMeasurement.CurrentUtcHourNumber = currentUtcHourNumber;
							slotMeasurement.ActionsInCurrentHourNumber = 0;
						}
					}
					finally
					{
						slotMeasurement.GetLock(owner, executionOptions).Release(owner, executionOptions, "itgenrll045");
					}
				}

				int actionsInHour;

				await slotMeasurement.GetLock(owner, executionOptions).WaitAsync(owner, executionOptions, "itgenrll046");
				try
				{
					actionsInHour = ++slotMeasurement.ActionsInCurrentHourNumber;
				}
				finally
				{
					slotMeasurement.GetLock(owner, executionOptions).Release(owner, executionOptions, "itgenrll047");
				}

				if (slot.ActionsPerHour != null)
				{
					if (actionsInHour > slot.ActionsPerHour)
					{
						// The advised wait runs to the next UTC hour. At 12:50:45.300 it is 554700
						// ms, before any introduced delay is subtracted.
						long delayTillNextActionInMs = millisecondsTillNextHour(nowUtc);

						if (slot.DelayMsOnOverflowHour != null)
						{
							long introducedDelayMs = (long)slot.DelayMsOnOverflowHour;

							DateTime delayTillUtc = DateTime.UtcNow.AddMilliseconds(introducedDelayMs);

							DraritixTrace.WriteLine(owner, executionOptions, $"Rate limit of {slot.ActionsPerHour:N0} actions per hour exceeded; sleep additional {introducedDelayMs:N0} ms while locking slot measurement.", "itgenrll024", LoggingLevel.Warning, numberValue: slot.ActionsPerHour, toBeMaskedValue: introducedDelayMs);

							await slotMeasurement.GetLock(owner, executionOptions).WaitAsync(owner, executionOptions, "itgenrll048");

							try
							{
								TimeSpan timeSpan = delayTillUtc - DateTime.UtcNow;
								double durationMs = timeSpan.TotalMilliseconds;

								if (durationMs > 0)
								{
									await Task.Delay(TimeSpan.FromMilliseconds(durationMs));
								}
							}
							finally
							{
								slotMeasurement.GetLock(owner, executionOptions).Release(owner, executionOptions, "itgenrll049");
							}

							delayTillNextActionInMs = Math.Max(delayTillNextActionInMs - introducedDelayMs, 0);
						}
						else
						{
							DraritixTrace.WriteLine(owner, executionOptions, $"Rate limit of {slot.ActionsPerHour:N0} actions per hour exceeded.", "itgenrll025", LoggingLevel.Warning, numberValue: slot.ActionsPerHour);
						}

						DraritixTrace.WriteLine(owner, executionOptions, $"Request user to delay {delayTillNextActionInMs:N0} ms till next request to stay within {slot.ActionsPerHour:N0} actions per hour.", "itgenrll026", LoggingLevel.Debug, numberValue: slot.ActionsPerHour, toBeMaskedValue: delayTillNextActionInMs);

						return
							(slot.FailOnOverflowHour,
							lastRelevantRcle,
							delayTillNextActionInMs);
					}
					else
					{
						DraritixTrace.WriteLine(owner, executionOptions, $"Action #{actionsInHour:N0} in hour {slotMeasurement.CurrentUtcHourNumber} does not exceed limit of {slot.ActionsPerHour:N0} actions per hour in slot '{slot.Name}'.", "itgenrll027", LoggingLevel.Debug, numberValue: actionsInHour);
					}
				}
			}
		}

		// Reached when no rule matched, the slot list is null, the slot name is empty, or every
		// configured limit holds. In each of these cases no fail flag and no wait are reported.
		return
			(false,
			lastRelevantRcle,
			0);
	}
}
