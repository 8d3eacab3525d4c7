using System.Collections.Generic;
using System;

using Draritix.Basics;

namespace Draritix.Producer;

/// <summary>
/// Pure helpers for the 'Inspect recent activity' surface.
///
/// They map and filter a snapshot of <see cref="LoggedSessionIO"/> entries into display
/// primitives. They deliberately hold no state: the caller supplies a snapshot and the
/// surface re-renders from it.
/// </summary>
public static class ConnectionActivityCalls
{
    /// <summary>
    /// Maximum length of a statement/table address when floated for display, dock or export.
    /// </summary>
    public const int MAXIMUM_ADDRESS_LENGTH = 400;

    /// <summary>
    /// Pseudo-call names carried as their own <see cref="LoggedSessionIO"/> entries for the
    /// nested operations of a bulk <c>Fetch</c>.
    /// </summary>
    private static readonly System.Collections.Generic.HashSet<string> ContainedCallNames =
        new(System.StringComparer.Ordinal)
        {
            "Fetch",
            "Create table",
            "Insert bulk",
            "Drop table"
        };

    /// <summary>
    /// Maximum length of the drill-down text.
    /// </summary>
    public const int MAXIMUM_DRILL_DOWN_LENGTH = 200;

    /// <summary>
    /// Returns the full, untruncated address of a logged call: the URL when present, otherwise
    /// the call name, with the call name appended when the address is one of the pseudo-call names.
    /// </summary>
    public static string GetFullAddress(LoggedSessionIO call)
    {
        // The URL wins over the call name; with neither the address is empty.
        string result = call.Url ?? call.CallSafeName ?? string.Empty;

        // A pseudo-call name on its own says little, so the call name is appended, for example
        // "Fetch Fetch" when both are the same.
        if (!string.IsNullOrEmpty(call.CallSafeName) && ContainedCallNames.Contains(result))
        {
            result = result + " " + call.CallSafeName;
        }

        return result;
    }

    /// <summary>
    /// Removes embedded line breaks by turning them into spaces.
    /// </summary>
    public static string Flatten(string address) => address.Replace("\r", " ").Replace("\n", " ");

    /// <summary>
    /// Returns the address floated for display, dock and export: flattened and capped at
    /// <see cref="MAXIMUM_ADDRESS_LENGTH"/>.
    /// </summary>
    public static string Shorten(string address)
    {
        string flattened = Flatten(address);

        // The cap applies to the flattened text and the ellipsis is added on top, so output can
        // reach 403 characters.
        return flattened.Length > MAXIMUM_ADDRESS_LENGTH
            ? flattened.Substring(0, MAXIMUM_ADDRESS_LENGTH) + "..."
            : flattened;
    }

    /// <summary>
    /// Returns the shortened address of a logged call.
    /// </summary>
    public static string GetAddress(LoggedSessionIO call) => Shorten(GetFullAddress(call));

    /// <summary>
    /// Returns the compact Read/Write letter for the GUI action, or the empty string when the
    /// action is neither.
    /// </summary>
    public static string GetActionLetter(string action)
    {
        if (string.Equals(action, "READ", StringComparison.OrdinalIgnoreCase))
        {
            return "R";
        }

        if (string.Equals(action, "WRITE", StringComparison.OrdinalIgnoreCase))
        {
            return "W";
        }

        return string.Empty;
    }

    /// <summary>
    /// Keeps the calls whose span (execution date plus its duration)
    /// intersects the inclusive <paramref name="fromUtc"/>..<paramref name="toUtc"/> interval.
    ///
    /// When either bound is <c>null</c> every call is returned.
    /// </summary>
    public static IReadOnlyList<LoggedSessionIO> FilterToPeriod(
        IReadOnlyList<LoggedSessionIO> calls,
        DateTime? fromUtc,
        DateTime? toUtc,
        DateTime nowUtc)
    {
        // A half-open range is treated as no filter and the same list instance is returned.
        if (!fromUtc.HasValue || !toUtc.HasValue)
        {
            return calls;
        }

        var result = new List<LoggedSessionIO>();

        foreach (LoggedSessionIO call in calls)
        {
            DateTime start = call.ExecutionDateUtc;
            // Calls without a known duration count as instantaneous at their start time.
            DateTime end = start.AddMilliseconds(
                ConnectionActivityFigures.GetDurationMs(call, nowUtc) ?? 0);

            // Overlap test with inclusive bounds: a call ending exactly at the start of the range
            // is kept.
            if (end >= fromUtc.Value && start <= toUtc.Value)
            {
                result.Add(call);
            }
        }

        return result;
    }

    /// <summary>
    /// Keeps the calls matching the row filter: an optional case-insensitive substring over the
    /// full address, call name, data container alias, partition and GUI action, then the
    /// failed-only and remote-only toggles.
    /// </summary>
    public static IReadOnlyList<LoggedSessionIO> FilterToRow(
        IReadOnlyList<LoggedSessionIO> calls,
        string search,
        bool onlyFailed,
        bool onlyRemote)
    {
        string trimmed = (search ?? string.Empty).Trim();

        // With no criteria the input list itself is returned.
        if (trimmed.Length == 0 && !onlyFailed && !onlyRemote)
        {
            return calls;
        }

        var result = new List<LoggedSessionIO>();

        foreach (LoggedSessionIO call in calls)
        {
            // Only completed, unsuccessful calls count as failed; calls still running are
            // excluded.
            if (onlyFailed && (call.Successful || !call.IsCompleted))
            {
                continue;
            }

            if (onlyRemote && call.FromCache)
            {
                continue;
            }

            if (trimmed.Length > 0)
            {
                // Fields are joined with spaces so a search term cannot match across two adjacent
                // fields; null fields become empty.
                string haystack = Flatten(GetFullAddress(call))
                    + " " + call.CallSafeName
                    + " " + call.DataContainerAlias
                    + " " + call.Partition
                    + " " + call.GuiAction;

                if (haystack.IndexOf(trimmed, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    continue;
                }
            }

            result.Add(call);
        }

        return result;
    }
}
