using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Sql.V1;

/// <summary>
/// Per-rule-group control for expression simplification.
/// <para>
/// Each <see cref="ExpressionNodeSimplifier"/> rule is assigned a rule group identifier
/// (see the constants on this class). Groups can be disabled at runtime to troubleshoot
/// simplification-induced regressions (result differences, exceptions or performance
/// issues) without redeploying.
/// </para>
/// <para>
/// The controller is a static singleton: the changes apply everywhere within the process.
/// All members are thread-safe.
/// </para>
/// </summary>
public static class ExpressionSimplificationControl
{
    // Rule group identifiers. Keep in sync with RuleGroups below.
    public const string All = "all"; // Virtual group addressing every rule group.

    public const string Contradiction = "contradiction";
    public const string Redundancy = "redundancy";
    public const string Tautology = "tautology";
    public const string OrUnion = "or-union";
    public const string SameText = "same-text";
    public const string Arithmetic = "arithmetic";
    public const string FunctionRange = "function-range";
    public const string FunctionIdentity = "function-identity";
    public const string Nvl = "nvl";
    public const string Like = "like";
    public const string InList = "in-list";
    public const string Case = "case";
    public const string DateRange = "date-range";
    public const string TypeRange = "type-range";
    public const string MoveConstant = "move-constant";
    public const string Boolean = "boolean";
    public const string Transitivity = "transitivity";
    public const string Nullability = "nullability";
    public const string OuterJoin = "outer-join";
    public const string JoinElimination = "join-elimination";
    public const string Sargable = "sargable";
    public const string PSqlFold = "psql-fold";
    public const string SemiJoin = "semi-join";
    public const string Subquery = "subquery";
    public const string Aggregate = "aggregate";
    public const string Distinct = "distinct";
    public const string OrderBy = "order-by";
    public const string Factoring = "factoring";
    public const string Range = "range";
    public const string GroupBy = "group-by";
    public const string Implication = "implication";
    public const string Metadata = "metadata";
    public const string TextDate = "text-date";
    public const string Having = "having";
    public const string AggregateStreaming = "aggregate-streaming";

    /// <summary>All rule group identifiers, in display order.</summary>
    public static IReadOnlyList<string> RuleGroups { get; } =
    [
        Contradiction, Redundancy, Tautology, OrUnion, SameText, Arithmetic, FunctionRange,
        FunctionIdentity, Nvl, Like, InList, Case, DateRange, TypeRange, MoveConstant, Boolean,
        Transitivity, Nullability, OuterJoin, JoinElimination, Sargable, PSqlFold, SemiJoin, Subquery, Aggregate, Distinct,
        OrderBy, Factoring, Range, GroupBy, Implication, Metadata, TextDate, Having, AggregateStreaming
    ];

    private static volatile bool disableAll;
    /// <summary>
    /// Keys compare case-insensitively, so "Like" and "like" share one entry. Only a key's presence
    /// matters; the stored value is always true.
    /// </summary>
    private static readonly ConcurrentDictionary<string, bool> disabledRuleGroups = new(StringComparer.OrdinalIgnoreCase);
    private static readonly ConcurrentDictionary<string, long> applications = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Read through Interlocked.Read so a 64-bit value is never seen half-written on 32-bit
    /// platforms.
    /// </summary>
    private static long version;

    static ExpressionSimplificationControl()
    {
        // A static constructor runs once, before the first member access. Later changes to the
        // runtime settings are not picked up here; only the setters below change state afterwards.
        var esSettings = RuntimeSettings.Current.Sql.V1.ExpressionSimplification;

        // An Enabled setting of false in the configuration starts the process with every rule
        // group off.
        disableAll = !esSettings.Enabled;

        foreach (var ruleGroupSetting in esSettings.RuleGroups)
        {
            if (!ruleGroupSetting.Value)
            {
                // Keys are trimmed so that, for example, " like " in the configuration matches the
                // Like constant. Groups set to true add no entry and stay enabled.
                disabledRuleGroups[ruleGroupSetting.Key.Trim()] = true;
            }
        }
    }

    /// <summary>
    /// Master switch: when true, no simplification rule fires anywhere.
    /// </summary>
    public static bool DisableAll
    {
        get => disableAll;
        set
        {
            // The flag is written before the version is bumped, so a caller that sees the new
            // version also sees the new flag.
            disableAll = value;
            // The version is bumped even when the value is unchanged, so assigning the same value
            // still makes cached statements look stale.
            Interlocked.Increment(ref version);
        }
    }

    /// <summary>
    /// Monotonically increasing version, incremented on every change. Lets callers detect
    /// that a simplified statement was cached under different simplifier settings.
    /// </summary>
    public static long Version => Interlocked.Read(ref version);

    /// <summary>
    /// Disables or re-enables a rule group. Use <see cref="All"/> to address all rule groups
    /// at once.
    /// </summary>
    public static void SetDisabled(string ruleGroup, bool disabled)
    {
        if (disabled)
        {
            // Disabling a group that is already disabled leaves the entry as it is but still bumps
            // the version.
            disabledRuleGroups[ruleGroup] = true;
        }
        else
        {
            // Removing a group that was never disabled does nothing, and the version is still
            // bumped below.
            disabledRuleGroups.TryRemove(ruleGroup, out _);
        }

        Interlocked.Increment(ref version);
    }

    /// <summary>
    /// Whether a rule group is enabled, i.e. neither disabled on its own nor via
    /// <see cref="DisableAll"/>.
    /// </summary>
    public static bool IsEnabled(string ruleGroup) =>
        !disableAll && !disabledRuleGroups.ContainsKey(All) && !disabledRuleGroups.ContainsKey(ruleGroup);

    /// <summary>
    /// Number of times a rule group has caused a subexpression to be rewritten, since the
    /// last <see cref="Reset"/> (or since start).
    /// </summary>
    public static long GetApplications(string ruleGroup) =>
        applications.TryGetValue(ruleGroup, out var count) ? count : 0L;

    /// <summary>
    /// Application counters for all rule groups that fired at least once since the last
    /// <see cref="Reset"/>.
    /// </summary>
    public static IReadOnlyDictionary<string, long> GetAllApplications() =>
        applications.ToDictionary(kv => kv.Key, kv => kv.Value, StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Resets all application counters; the disabled rule groups are left untouched.
    /// </summary>
    public static void Reset()
    {
        // The version is not bumped because counters do not change how expressions are simplified.
        applications.Clear();
    }

    /// <summary>
    /// Resets all application counters and re-enables all rule groups.
    /// </summary>
    public static void RestoreDefaults()
    {
        // This also drops groups that were disabled by the configuration at startup, so the
        // resulting state can differ from the configured one.
        disableAll = false;
        disabledRuleGroups.Clear();
        applications.Clear();
        Interlocked.Increment(ref version);
    }

    internal static void CountApplication(string ruleGroup)
    {
        // The first firing of a group stores 1. Later firings store the previous count plus one,
        // so three firings give 3.
        applications.AddOrUpdate(ruleGroup, 1L, (_, count) => Interlocked.Increment(ref count));

        // Credit the open statement recording session, if any, with this rule group firing.
        ExpressionNodeCache.Recorder.Current?.RecordSimplification(ruleGroup);
    }
}
