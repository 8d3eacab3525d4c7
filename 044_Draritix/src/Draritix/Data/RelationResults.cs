/*
 * Turns a driver's rate-limit report into allowances per time window, and decides whether a
 * reading may go on, must wait for a window to end, or must stop. FromRateLimitInfo builds the
 * allowance list. AllowanceGate.Decide compares the calls spent in each window against a
 * configured share of that window's limit. It uses the driver's remaining count when there is one,
 * and otherwise the gate's own tally, which RegisterCalls adds to. The gate keeps two pieces of
 * state between calls: usage, the tally per window, and waitedFor, the resume moment last handed
 * out per window. Both methods read time only through the injected clock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data;

/// <summary>
/// One declared allowance of calls for a window, as reported by the driver.
/// </summary>
public sealed class RelationAllowance
{
    private readonly AllowanceWindow window;
    private readonly Int64 limit;
    /// <summary>
    /// Null means the driver gave no remaining count. The gate then falls back on its own tally for
    /// this window.
    /// </summary>
    private readonly Int64? remaining;
    private readonly DateTime? resetUtc;

    public RelationAllowance( AllowanceWindow window, Int64 limit, Int64? remaining, DateTime? resetUtc )
    {
        this.window = window;
        this.limit = limit;
        this.remaining = remaining;
        this.resetUtc = resetUtc;
    }

    public AllowanceWindow Window
    {
        get { return window; }
    }

    public Int64 Limit
    {
        get { return limit; }
    }

    public Int64? Remaining
    {
        get { return remaining; }
    }

    public DateTime? ResetUtc
    {
        get { return resetUtc; }
    }

    /// <summary>
    /// The declared allowances, ordered from <see cref="AllowanceWindow.Second"/> to
    /// <see cref="AllowanceWindow.Day"/>. A window without a positive limit is left out.
    /// </summary>
    public static IReadOnlyList<RelationAllowance> FromRateLimitInfo( RateLimitInfo rateLimitInfo )
    {
        // Holds at most one allowance per window, four in all.
        List<RelationAllowance> result = new List<RelationAllowance>( 4 );

        // A missing report gives an empty list, and Decide turns an empty list into ProceedNow.
        if ( rateLimitInfo == null )
        {
            return result;
        }

        // A null, zero or negative limit leaves the window out. Because the checks run from Second
        // to Day, the list keeps that order.
        if ( rateLimitInfo.SecondlyLimit.HasValue && rateLimitInfo.SecondlyLimit > 0 )
        {
            result.Add(
                new RelationAllowance(
                    AllowanceWindow.Second, rateLimitInfo.SecondlyLimit.Value,
                    rateLimitInfo.SecondlyLastRemaining, rateLimitInfo.SecondlyResetDateUtc ) );
        }

        if ( rateLimitInfo.MinutelyLimit.HasValue && rateLimitInfo.MinutelyLimit > 0 )
        {
            result.Add(
                new RelationAllowance(
                    AllowanceWindow.Minute, rateLimitInfo.MinutelyLimit.Value,
                    rateLimitInfo.MinutelyLastRemaining, rateLimitInfo.MinutelyResetDateUtc ) );
        }

        if ( rateLimitInfo.HourlyLimit.HasValue && rateLimitInfo.HourlyLimit > 0 )
        {
            result.Add(
                new RelationAllowance(
                    AllowanceWindow.Hour, rateLimitInfo.HourlyLimit.Value,
                    rateLimitInfo.HourlyLastRemaining, rateLimitInfo.HourlyResetDateUtc ) );
        }

        if ( rateLimitInfo.DailyLimit.HasValue && rateLimitInfo.DailyLimit > 0 )
        {
            result.Add(
                new RelationAllowance(
                    AllowanceWindow.Day, rateLimitInfo.DailyLimit.Value,
                    rateLimitInfo.DailyLastRemaining, rateLimitInfo.DailyResetDateUtc ) );
        }

        return result;
    }
}

/// <summary>
/// A decision by the allowance gate; see <see cref="AllowanceGateDecision.Action"/>.
/// </summary>
public sealed class AllowanceGateDecision
{
    private readonly AllowanceGateAction action;
    private readonly DateTime? resumeUtc;
    private readonly AllowanceWindow? window;
    private readonly String reason;

    public AllowanceGateDecision( AllowanceGateAction action, DateTime? resumeUtc, AllowanceWindow? window, String reason )
    {
        this.action = action;
        this.resumeUtc = resumeUtc;
        this.window = window;
        this.reason = reason;
    }

    public AllowanceGateAction Action
    {
        get { return action; }
    }

    /// <summary>
    /// The moment from which calls may be spent again, when known.
    /// </summary>
    public DateTime? ResumeUtc
    {
        get { return resumeUtc; }
    }

    public AllowanceWindow? Window
    {
        get { return window; }
    }

    public String Reason
    {
        get { return reason; }
    }

    /// <summary>
    /// One shared instance with no resume moment, window or reason. It is returned whenever no
    /// window calls for waiting or stopping.
    /// </summary>
    public static readonly AllowanceGateDecision ProceedNow =
        new AllowanceGateDecision( AllowanceGateAction.Proceed, null, null, null );
}

/// <summary>
/// Decides whether a reading may spend its next batch for a statement with declared allowances.
/// </summary>
public sealed class AllowanceGate
{
    private readonly RelationAnalysisSettings settings;
    private readonly Func<DateTime> utcNow;
    /// <summary>
    /// For each window, its aligned start moment and the calls counted since then. It is used only
    /// for allowances that have no driver-reported remaining count.
    /// </summary>
    private readonly Dictionary<AllowanceWindow, (DateTime windowStartUtc, Int64 callsSpent)> usage =
        new Dictionary<AllowanceWindow, (DateTime, Int64)>();

    // For each window the transition last waited for, so that the same transition is not
    // waited for again once it has passed.
    private readonly Dictionary<AllowanceWindow, DateTime> waitedFor = new Dictionary<AllowanceWindow, DateTime>();

    public AllowanceGate( RelationAnalysisSettings settings, Func<DateTime> utcNow )
    {
        this.settings = settings;
        this.utcNow = utcNow;
    }

    /// <summary>
    /// The decision for these allowances.
    /// </summary>
    public AllowanceGateDecision Decide( IReadOnlyList<RelationAllowance> allowances )
    {
        // Time is read once, so every window in this decision is judged against the same moment.
        DateTime checkedUtc = utcNow();

        AllowanceGateDecision result = null;

        foreach ( RelationAllowance allowance in allowances )
        {
            // Even an exhausted one-second window never produces a decision.
            if ( allowance.Window == AllowanceWindow.Second )
            {
                // Windows of a second are left out entirely.
                continue;
            }

            double share = this.settings.GetShare( allowance.Window );
            // The limit is scaled by the configured share and rounded down. A limit of 1000 with
            // share 0.8 gives 800, and a limit of 5 with share 0.5 gives 2.
            Int64 sharedLimit = (Int64) Math.Floor( allowance.Limit * share );

            Int64 spentInWindow;
            DateTime? resetUtc = allowance.ResetUtc;

            if ( allowance.Remaining.HasValue )
            {
                // A limit of 1000 with 150 remaining counts as 850 spent.
                spentInWindow = allowance.Limit - allowance.Remaining.Value;
            }
            else
            {
                // No report from the driver: use the calls registered in the current window.
                (DateTime windowStartUtc, Int64 callsSpent) recorded = this.GetOrStartWindow( allowance.Window, checkedUtc );

                spentInWindow = recorded.callsSpent;

                if ( resetUtc == null )
                {
                    // A reset moment reported by the driver is kept. Only a missing one is
                    // replaced by the end of the tallied window.
                    resetUtc = GetEndOfWindowUtc( allowance.Window, recorded.windowStartUtc );
                }
            }

            if ( spentInWindow < sharedLimit )
            {
                // Clearing the entry means a later exhaustion of this window can produce a new
                // wait.
                this.waitedFor.Remove( allowance.Window );
                continue;
            }

            DateTime waitedUntilUtc;

            // Once the moment the gate last told the caller to wait for has passed, one decision
            // lets this window through even if the counts still show it exhausted. The entry is
            // removed, so the next Decide with the same counts issues a new wait. For example,
            // with a wait until 12:01:00 and a check at 12:01:02, the window is skipped once.
            if ( this.waitedFor.TryGetValue( allowance.Window, out waitedUntilUtc ) && waitedUntilUtc <= checkedUtc )
            {
                // The transition waited for has passed; do not wait for it again.
                this.waitedFor.Remove( allowance.Window );
                continue;
            }

            // This applies only to driver reports, since a tallied window would already have been
            // restarted by GetOrStartWindow. A report whose reset moment has passed is treated as
            // stale.
            if ( resetUtc.HasValue && resetUtc.Value <= checkedUtc && allowance.Remaining.HasValue )
            {
                // The reported window has already ended.
                continue;
            }

            String reason =
                "The share of the " + allowance.Window.ToString().ToLowerInvariant() + " allowance is used: "
                + spentInWindow.ToString( "N0" ) + " of " + allowance.Limit.ToString( "N0" )
                + " calls, of which " + sharedLimit.ToString( "N0" ) + " may be used.";

            AllowanceGateDecision decision;

            // An exhausted day window stops the reading rather than making it wait. The resume
            // moment stays null if the driver reported a remaining count but no reset moment. No
            // waitedFor entry is written, so the stop repeats on every Decide while the counts
            // stay the same.
            if ( allowance.Window == AllowanceWindow.Day )
            {
                decision = new AllowanceGateDecision(
                    AllowanceGateAction.Stop, resetUtc, allowance.Window, reason );
            }
            else
            {
                // Without a reset moment, the reading resumes at the end of the window containing
                // now. For a minute window checked at 12:00:40, that is 12:01:00.
                DateTime resumeUtc = resetUtc ?? GetEndOfWindowUtc( allowance.Window, checkedUtc );

                decision = new AllowanceGateDecision(
                    AllowanceGateAction.Wait, resumeUtc, allowance.Window, reason );

                // This is recorded before it is known whether this decision wins, so a wait that
                // loses to another decision still marks its window as waited for.
                this.waitedFor[allowance.Window] = resumeUtc;
            }

            // Keep the decision with the higher action; among equal ones, the later resume moment.
            if ( result != null && decision.Action <= result.Action )
            {
                if ( decision.Action != result.Action )
                {
                    continue;
                }

                if ( !( ( decision.ResumeUtc ?? DateTime.MinValue ) > ( result.ResumeUtc ?? DateTime.MinValue ) ) )
                {
                    continue;
                }
            }

            result = decision;
        }

        return result ?? AllowanceGateDecision.ProceedNow;
    }

    public void RegisterCalls( IReadOnlyList<RelationAllowance> allowances, Int64 calls )
    {
        // A zero or negative number of calls changes nothing.
        if ( calls <= 0 )
        {
            return;
        }

        DateTime checkedUtc = utcNow();

        foreach ( RelationAllowance allowance in allowances )
        {
            // Windows with a driver report are never tallied, so their usage entries are not
            // created here.
            if ( allowance.Remaining.HasValue )
            {
                // A driver report already tells what was spent.
                continue;
            }

            (DateTime windowStartUtc, Int64 callsSpent) recorded = this.GetOrStartWindow( allowance.Window, checkedUtc );

            // If the window has ended, the count starts again from zero in the new window before
            // these calls are added.
            this.usage[allowance.Window] = (recorded.windowStartUtc, recorded.callsSpent + calls);
        }
    }

    private (DateTime windowStartUtc, Int64 callsSpent) GetOrStartWindow( AllowanceWindow window, DateTime checkedUtc )
    {
        (DateTime windowStartUtc, Int64 callsSpent) recorded;

        // The entry is reused only while its window ends after now. For example, a minute window
        // started at 12:00:00 and checked at 12:01:05 ends at 12:01:00, so a new window starting
        // at 12:01:00 with zero calls replaces it.
        if ( this.usage.TryGetValue( window, out recorded ) && GetEndOfWindowUtc( window, recorded.windowStartUtc ) > checkedUtc )
        {
            return recorded;
        }

        // A new window starts at the start of its second, minute, hour or day.
        DateTime startUtc = GetStartOfWindowUtc( window, checkedUtc );

        recorded = (startUtc, 0);
        this.usage[window] = recorded;

        return recorded;
    }

    private static DateTime GetStartOfWindowUtc( AllowanceWindow window, DateTime utc )
    {
        // SpecifyKind relabels a local or unspecified moment as UTC without converting it, so its
        // clock reading is taken as UTC.
        DateTime atUtc = utc.Kind == DateTimeKind.Utc ? utc : DateTime.SpecifyKind( utc, DateTimeKind.Utc );

        switch ( window )
        {
            case AllowanceWindow.Second:
                return new DateTime( atUtc.Year, atUtc.Month, atUtc.Day, atUtc.Hour, atUtc.Minute, atUtc.Second, DateTimeKind.Utc );
            case AllowanceWindow.Minute:
                return new DateTime( atUtc.Year, atUtc.Month, atUtc.Day, atUtc.Hour, atUtc.Minute, 0, DateTimeKind.Utc );
            case AllowanceWindow.Hour:
                return new DateTime( atUtc.Year, atUtc.Month, atUtc.Day, atUtc.Hour, 0, 0, DateTimeKind.Utc );
            // Day, and any other window value, aligns to midnight.
            default:
                return new DateTime( atUtc.Year, atUtc.Month, atUtc.Day, 0, 0, 0, DateTimeKind.Utc );
        }
    }

    /// <summary>
    /// The moment the window containing the given moment ends.
    /// </summary>
    public static DateTime GetEndOfWindowUtc( AllowanceWindow window, DateTime startUtc )
    {
        // The parameter may be any moment, not only a window start, because it is aligned first.
        // For an hour window, 14:37:12 aligns to 14:00:00 and ends at 15:00:00.
        DateTime atUtc = GetStartOfWindowUtc( window, startUtc );

        switch ( window )
        {
            case AllowanceWindow.Second:
                return atUtc.AddSeconds( 1 );
            case AllowanceWindow.Minute:
                return atUtc.AddMinutes( 1 );
            case AllowanceWindow.Hour:
                return atUtc.AddHours( 1 );
            default:
                return atUtc.AddDays( 1 );
        }
    }

    /// <summary>
    /// The length of a window of the given kind.
    /// </summary>
    public static TimeSpan GetLengthOfWindow( AllowanceWindow window )
    {
        switch ( window )
        {
            case AllowanceWindow.Second:
                return TimeSpan.FromSeconds( 1 );
            case AllowanceWindow.Minute:
                return TimeSpan.FromMinutes( 1 );
            case AllowanceWindow.Hour:
                return TimeSpan.FromHours( 1 );
            default:
                // Any window that is not a second, minute or hour counts as one day, the same
                // fallback the two methods above use.
                return TimeSpan.FromDays( 1 );
        }
    }
}
