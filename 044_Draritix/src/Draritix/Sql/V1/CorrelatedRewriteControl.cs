using System.Threading;

using Draritix.Basics;

namespace Draritix.Sql.V1;

/// <summary>
/// Process-wide switches that disable correlated-subquery rewrites,
/// forcing the per-row execution. The switches are read from
/// <see cref="RuntimeSettings" /> at class initialisation and may still be
/// toggled at run time via the individual properties.
/// </summary>
public static class CorrelatedRewriteControl
{
    /// <summary>
    /// Volatile so a toggle from one thread is seen by the others without a lock.
    /// </summary>
    private static volatile bool disableOrdered;
    private static volatile bool disableJoined;
    private static volatile bool disableOnClause;
    private static volatile bool disableMarked;
    private static volatile bool disableLimits;
    private static volatile bool disableScalarPush;
    private static volatile bool disableOnClauseRight;
    private static volatile bool disableJoinedWide;
    private static volatile bool disableJoinedSemi;
    private static volatile bool disableMarkedIn;
    /// <summary>
    /// Counters are changed only through Interlocked and read with Interlocked.Read.
    /// </summary>
    private static long orderedRewritten;
    private static long joinedRewritten;
    private static long onClauseRewritten;
    private static long markedRewritten;
    private static long limitsRewritten;
    private static long onClauseRightRewritten;
    private static long joinedWideRewritten;
    private static long joinedSemiRewritten;
    private static long markedInRewritten;
    private static long fallenBack;

    static CorrelatedRewriteControl()
    {
        // Runs once, before the first member access; later changes to the settings are not read
        // again, only the properties change the switches.
        var settings = RuntimeSettings.Current.Sql.V1.CorrelatedRewrite;

        // Settings say enabled, the fields store the inverse, so a disabled setting starts the
        // switch as true.
        disableOrdered    = !settings.OrderedEnabled;
        disableJoined     = !settings.JoinedEnabled;
        disableOnClause   = !settings.OnClauseEnabled;
        disableMarked     = !settings.MarkedEnabled;
        disableLimits     = !settings.LimitsEnabled;
        disableScalarPush = !settings.ScalarPushEnabled;
        disableOnClauseRight = !settings.OnClauseRightEnabled;
        disableJoinedWide = !settings.JoinedWideEnabled;
        disableJoinedSemi = !settings.JoinedSemiEnabled;
        disableMarkedIn   = !settings.MarkedInEnabled;
    }

    /// <summary>
    /// When set, the anti-join (ORDERED) rewrite is skipped.
    /// </summary>
    public static bool DisableOrdered
    {
        get => disableOrdered;
        set => disableOrdered = value;
    }

    /// <summary>
    /// When set, the SEMI/LEFT JOIN rewrite is skipped.
    /// </summary>
    public static bool DisableJoined
    {
        get => disableJoined;
        set => disableJoined = value;
    }

    /// <summary>
    /// When set, the LEFT JOIN ... ON (inner for preserved relations) rewrite is skipped.
    /// </summary>
    public static bool DisableOnClause
    {
        get => disableOnClause;
        set => disableOnClause = value;
    }

    /// <summary>
    /// When set, the mark-join (MARKED) rewrite is skipped.
    /// </summary>
    public static bool DisableMarked
    {
        get => disableMarked;
        set => disableMarked = value;
    }

    /// <summary>
    /// When set, the TOP/FETCH composable shape is not used for shaped semi/anti/marked.
    /// </summary>
    public static bool DisableLimits
    {
        get => disableLimits;
        set => disableLimits = value;
    }

    /// <summary>
    /// When set, single-row column subqueries stay as text expressions instead of pushable maps.
    /// </summary>
    public static bool DisableScalarPush
    {
        get => disableScalarPush;
        set => disableScalarPush = value;
    }

    /// <summary>
    /// When set, the swapped ON-clause rewrite is skipped (R LEFT JOIN (EXISTS L) relations).
    /// </summary>
    public static bool DisableOnClauseRight
    {
        get => disableOnClauseRight;
        set => disableOnClauseRight = value;
    }

    /// <summary>
    /// When set, the wide joined rewrite (inner row enumeration) is skipped.
    /// </summary>
    public static bool DisableJoinedWide
    {
        get => disableJoinedWide;
        set => disableJoinedWide = value;
    }

    /// <summary>
    /// When set, the batched IN-subquery rewrite is skipped.
    /// </summary>
    public static bool DisableJoinedSemi
    {
        get => disableJoinedSemi;
        set => disableJoinedSemi = value;
    }

    /// <summary>
    /// When set, the batched IN-marked mark-join rewrite is skipped.
    /// </summary>
    public static bool DisableMarkedIn
    {
        get => disableMarkedIn;
        set => disableMarkedIn = value;
    }

    /// <summary>
    /// Rewrites applied since the last <see cref="Reset" />.
    /// </summary>
    public static long OrderedRewritten => Interlocked.Read(ref orderedRewritten);

    /// <summary>
    /// Each counter below has the same meaning as OrderedRewritten for its own rewrite.
    /// </summary>
    public static long JoinedRewritten => Interlocked.Read(ref joinedRewritten);

    public static long OnClauseRewritten => Interlocked.Read(ref onClauseRewritten);

    public static long MarkedRewritten => Interlocked.Read(ref markedRewritten);

    public static long LimitsRewritten => Interlocked.Read(ref limitsRewritten);

    public static long OnClauseRightRewritten => Interlocked.Read(ref onClauseRightRewritten);

    public static long JoinedWideRewritten => Interlocked.Read(ref joinedWideRewritten);

    public static long JoinedSemiRewritten => Interlocked.Read(ref joinedSemiRewritten);

    public static long MarkedInRewritten => Interlocked.Read(ref markedInRewritten);

    /// <summary>
    /// Times a rewrite was attempted and fell back to the per-row path.
    /// </summary>
    public static long FallenBack => Interlocked.Read(ref fallenBack);

    /// <summary>
    /// Clears the counters only; the disable switches keep their values.
    /// </summary>
    public static void Reset()
    {
        Interlocked.Exchange(ref orderedRewritten, 0);
        Interlocked.Exchange(ref joinedRewritten, 0);
        Interlocked.Exchange(ref onClauseRewritten, 0);
        Interlocked.Exchange(ref markedRewritten, 0);
        Interlocked.Exchange(ref limitsRewritten, 0);
        Interlocked.Exchange(ref onClauseRightRewritten, 0);
        Interlocked.Exchange(ref joinedWideRewritten, 0);
        Interlocked.Exchange(ref joinedSemiRewritten, 0);
        Interlocked.Exchange(ref markedInRewritten, 0);
        Interlocked.Exchange(ref fallenBack, 0);
    }

    /// <summary>
    /// The Count methods below each add one to their rewrite's counter.
    /// </summary>
    internal static void CountMarked()
    {
        Interlocked.Increment(ref markedRewritten);
    }

    internal static void CountMarkedIn()
    {
        Interlocked.Increment(ref markedInRewritten);
    }

    internal static void CountLimits()
    {
        Interlocked.Increment(ref limitsRewritten);
    }

    internal static void CountOnClauseRight()
    {
        Interlocked.Increment(ref onClauseRightRewritten);
    }

    internal static void CountJoinedWide()
    {
        Interlocked.Increment(ref joinedWideRewritten);
    }

    internal static void CountJoinedSemi()
    {
        Interlocked.Increment(ref joinedSemiRewritten);
    }

    internal static void CountOrdered()
    {
        Interlocked.Increment(ref orderedRewritten);
    }

    internal static void CountJoined()
    {
        Interlocked.Increment(ref joinedRewritten);
    }

    internal static void CountOnClause()
    {
        Interlocked.Increment(ref onClauseRewritten);
    }

    /// <summary>
    /// Counted separately from the rewrite counters when an attempted rewrite falls back to the
    /// per-row path.
    /// </summary>
    internal static void CountFallenBack()
    {
        Interlocked.Increment(ref fallenBack);
    }
}
