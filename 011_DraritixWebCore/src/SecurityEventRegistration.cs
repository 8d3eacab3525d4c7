using System.Collections.Concurrent;
using Draritix.Basics;

namespace Draritix.Web.Core;

/// <summary>
/// Registration of security events to Customer Service, purely as metadata (not shown to the user).
/// </summary>
public static class SecurityEventRegistration
{
    // One event per (code, subject) per window; identical events inside the window are suppressed
    // to cut noise and Customer Service row/metadata growth. The dictionary is bounded by clearing
    // once it exceeds the maximum number of tracked events, so it cannot grow unbounded.
    private static readonly ConcurrentDictionary<string, DateTime> SCarLastAnnouncedUtc =
        new(StringComparer.Ordinal);

    private static readonly TimeSpan SCarDedupeWindow = TimeSpan.FromHours(1);

    private const int SCarMaxTrackedEvents = 10000;

    /// <summary>
    /// Registers a security event with Customer Service. Best-effort: a failure to register must
    /// never break the calling security path.
    /// </summary>
    /// <param name="owner">Global state owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="messageCode">Stable machine-readable event code.</param>
    /// <param name="text">Short user text; must not contain a secret.</param>
    /// <param name="subject">Subject of the event; must not contain a secret.</param>
    /// <param name="quantity">Optional quantity metadata.</param>
    /// <param name="userEmailAddress">Optional affected-user e-mail address.</param>
    public static void Register(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string messageCode,
        string text,
        string subject,
        long? quantity = null,
        string? userEmailAddress = null)
    {
        DateTime nowUtc = DateTime.UtcNow;

        // The slot is claimed before sending, so a failed send still counts and the same pair is
        // not retried until the window passes.
        if (!SCarClaim(messageCode, subject, nowUtc))
        {
            return;
        }

        // Building the message is inside the try as well, so a failure reading application or
        // device details is also only traced.
        try
        {
            CustomerServiceLoggingMessage message = SCarBuildMessage(
                owner,
                executionOptions,
                messageCode,
                text,
                subject,
                quantity,
                userEmailAddress,
                nowUtc);

            // The call is synchronous; a slow Customer Service send delays the calling security
            // path.
            CustomerServiceClientUtility.SendEventLoggingMessageToCustomerService(
                owner,
                executionOptions,
                null,
                message,
                false);
        }
        catch (Exception ex)
        {
            // Never let security-event registration break the security path; log locally only.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Security event '{messageCode}' on '{subject}' could not be registered with Customer Service: {ex.GetMessageWithData(owner, executionOptions)}",
                "itgenach090",
                LoggingLevel.Error,
                references: subject);
        }
    }

    // Separated from Register so the message shape can be unit-tested in isolation.
    internal static CustomerServiceLoggingMessage SCarBuildMessage(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string messageCode,
        string text,
        string subject,
        long? quantity,
        string? userEmailAddress,
        DateTime nowUtc)
    {
        string applicationName = Application.GetApplicationName(owner, executionOptions);
        string applicationVersion = Application.GetApplicationVersion(owner, executionOptions);

        string draretro = Basics.DraretroUtility.GetDraretro(owner, executionOptions);
        string iuid = DeviceInfoUtility.GetIuid(owner, executionOptions, draretro);

        return new CustomerServiceLoggingMessage
        {
            UserMessageWithoutCode = text,

            MessageCode = messageCode,
            MessageUid = Uuid7Utility.CreateNew(),
            Level = LoggingLevel.Error,
            Data = new Dictionary<string, dynamic?>
            {
                { "draritix-security-subject", subject },
                { "draritix-security-quantity", quantity },
            },

            // Register the managing product as GUI module so the event stays tied to the product
            // that detected it.
            ApplicationNameVersion = $"{applicationName} {applicationVersion}",
            ApplicationNameWithoutVersion = applicationName,
            ApplicationVersion = applicationVersion,
            GuiModuleName = applicationName,
            GuiModuleVersion = applicationVersion,
            GuiMachine = DeviceInfoUtility.MachineNameFull,
            IsApplicationManaged = true,
            LastNK = subject,
            ShownToUser = false,
            TimeOccurredUtc = nowUtc,

            Draretro = draretro,
            Iuid = iuid,
            CallerMachineName = DeviceInfoUtility.MachineNameFull,
            CallerModule = applicationName,
            RequestId = executionOptions.RequestId,

            UserEmailAddress = userEmailAddress,
        };
    }

    // Returns true if this (code, subject) is new or its prior report is outside the dedupe window;
    // false suppresses an identical repeat inside the window.
    internal static bool SCarClaim(string messageCode, string subject, DateTime nowUtc)
    {
        // Code and subject are joined with "|", so a code or subject that itself contains "|" can
        // share a key with a different pair.
        string key = messageCode + "|" + subject;

        // The whole map is dropped rather than trimmed, so right after a clear every pair is
        // reported again once. Count and Clear are not atomic with the update below; concurrent
        // callers can push the size slightly past the limit before it is cleared.
        if (SCarLastAnnouncedUtc.Count > SCarMaxTrackedEvents)
        {
            SCarLastAnnouncedUtc.Clear();
        }

        // AddOrUpdate may run a factory more than once under contention; the flag holds whatever
        // the last run set, which matches the value actually stored.
        bool claimed = false;

        SCarLastAnnouncedUtc.AddOrUpdate(
            key,
            _ => { claimed = true; return nowUtc; },
            (_, last) =>
            {
                // Example: last report at 10:00, now 10:59 gives 59 minutes, under the one-hour
                // window, so it is suppressed and the 10:00 stamp is kept; at 11:00 the difference
                // equals the window and the pair is reported again.
                if (nowUtc - last < SCarDedupeWindow)
                {
                    claimed = false;
                    // Keeping the old stamp means repeats do not push the window forward, so a
                    // steady stream is still reported once per hour.
                    return last;
                }

                claimed = true;
                return nowUtc;
            });

        return claimed;
    }
}
