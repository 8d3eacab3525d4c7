using System;
using System.Threading;

namespace Draritix.Sql.V1;

/// <summary>
/// Process-wide switches for the three cost-model decisions, plus the global counters for the cost-model counter bank.
/// </summary>
/// <remarks>
/// The runtime configuration is read once when the type is initialized; any runtime change goes through these public properties.
/// </remarks>
public static class CostModelControl
{
    #region Fields
    // Switches that disable a cost decision: disabled = keep the textual decision.
    private static volatile bool disableJoinOrder;
    /// <summary>
    /// Each switch is volatile so a change made through a property on one thread is seen by
    /// planners on other threads without a lock; the three switches are independent and are not
    /// read as one consistent set.
    /// </summary>
    private static volatile bool disableJoinSet;
    private static volatile bool disableRowCap;
    // Maximum number of join orders; never below 0.
    private static volatile int joinOrderMaximumOrders;

    /// <summary>
    /// Counters are only touched through Interlocked, so increments from concurrent planners are
    /// never lost, and a 64-bit read cannot be torn on a 32-bit process.
    /// </summary>
    private static long joinOrdersChosen;
    private static long keySetsDecidedByEstimate;
    private static long leftInputsStreamedByEstimate;
    private static long leftInputsStreamedByForeignKey;
    private static long rowCapsOfferedBelowFilter;
    private static long rowCapsDroppedAtLeaf;
    #endregion

    /// <summary>
    /// Runs once per process, before first use of the type; later changes to the runtime settings
    /// are not picked up here, only through the public setters.
    /// </summary>
    static CostModelControl()
    {
        var value = Draritix.Basics.RuntimeSettings.Current.Sql.V1.CostModel;

        // The 'disable' switch is the exact opposite of the 'enabled' switch.
        disableJoinOrder = !value.JoinOrderEnabled;
        disableJoinSet = !value.JoinSetEnabled;
        disableRowCap = !value.RowCapEnabled;

        // A negative configured maximum is clamped, so -3 is stored as 0 and readers never see a
        // negative limit.
        joinOrderMaximumOrders = Math.Max(0
                                        , value.JoinOrderMaximumOrders);
    }

    /// <summary>
    /// Maximum number of join orders. Negative values are stored as 0.
    /// </summary>
    public static int JoinOrderMaximumOrders
    {
        get => joinOrderMaximumOrders;
        // The same clamp as at start-up applies, so the stored value stays at or above 0 whatever
        // the caller passes.
        set => joinOrderMaximumOrders = Math.Max(0, value);
    }

    /// <summary>
    /// When TRUE, the optimiser keeps the textual join order.
    /// </summary>
    public static bool DisableJoinOrder
    {
        get => disableJoinOrder;
        set => disableJoinOrder = value;
    }

    /// <summary>
    /// When TRUE, the join set decision is not taken by the cost model but keeps the textual assignment.
    /// </summary>
    public static bool DisableJoinSet
    {
        get => disableJoinSet;
        set => disableJoinSet = value;
    }

    /// <summary>
    /// When TRUE, the row cap decision is not taken by the cost model.
    /// </summary>
    public static bool DisableRowCap
    {
        get => disableRowCap;
        set => disableRowCap = value;
    }

    /// <summary>
    /// Sets or resets all cost-model switches at once.
    /// </summary>
    /// <param name="disabled">TRUE when the cost-model decisions are disabled, that is they keep the textual decision.</param>
    public static void SetAll(bool disabled)
    {
        // The three writes are separate, so another thread may briefly see a mix of old and new
        // switch values.
        disableJoinOrder = disabled;
        disableJoinSet = disabled;
        disableRowCap = disabled;
    }

    /// <summary>
    /// Counter: number of join orders chosen.
    /// </summary>
    public static long JoinOrdersChosen
    {
        get => Interlocked.Read(ref joinOrdersChosen);
    }

    /// <summary>
    /// Counter: number of key sets decided by estimate.
    /// </summary>
    public static long KeySetsDecidedByEstimate
    {
        get => Interlocked.Read(ref keySetsDecidedByEstimate);
    }

    /// <summary>
    /// Counter: number of left inputs streamed based on an estimate.
    /// </summary>
    public static long LeftInputsStreamedByEstimate
    {
        get => Interlocked.Read(ref leftInputsStreamedByEstimate);
    }

    /// <summary>
    /// Counter: number of left inputs streamed based on a foreign key.
    /// </summary>
    public static long LeftInputsStreamedByForeignKey
    {
        get => Interlocked.Read(ref leftInputsStreamedByForeignKey);
    }

    /// <summary>
    /// Counter: number of row caps offered below a filter.
    /// </summary>
    public static long RowCapsOfferedBelowFilter
    {
        get => Interlocked.Read(ref rowCapsOfferedBelowFilter);
    }

    /// <summary>
    /// Counter: number of row caps dropped at a leaf.
    /// </summary>
    public static long RowCapsDroppedAtLeaf
    {
        get => Interlocked.Read(ref rowCapsDroppedAtLeaf);
    }

    /// <summary>
    /// Resets all cost model counters.
    /// </summary>
    public static void Reset()
    {
        // Each counter is zeroed atomically on its own, but the reset as a whole is not; an
        // increment racing with this method may land before or after its counter is cleared.
        Interlocked.Exchange(ref joinOrdersChosen
                           , 0);

        Interlocked.Exchange(ref keySetsDecidedByEstimate
                           , 0);

        Interlocked.Exchange(ref leftInputsStreamedByEstimate
                           , 0);

        Interlocked.Exchange(ref leftInputsStreamedByForeignKey
                           , 0);

        Interlocked.Exchange(ref rowCapsOfferedBelowFilter
                           , 0);

        Interlocked.Exchange(ref rowCapsDroppedAtLeaf
                           , 0);
    }

    #region Internal counter increments
    /// <summary>
    /// Internal so that only the planner counts decisions; outside code can read and reset the
    /// counters but not raise them.
    /// </summary>
    internal static void CountJoinOrderChosen()
    {
        Interlocked.Increment(ref joinOrdersChosen);
    }

    internal static void CountKeySetDecidedByEstimate()
    {
        Interlocked.Increment(ref keySetsDecidedByEstimate);
    }

    internal static void CountLeftInputStreamedByEstimate()
    {
        Interlocked.Increment(ref leftInputsStreamedByEstimate);
    }

    internal static void CountLeftInputStreamedByForeignKey()
    {
        Interlocked.Increment(ref leftInputsStreamedByForeignKey);
    }

    internal static void CountRowCapOfferedBelowFilter()
    {
        Interlocked.Increment(ref rowCapsOfferedBelowFilter);
    }

    internal static void CountRowCapDroppedAtLeaf()
    {
        Interlocked.Increment(ref rowCapsDroppedAtLeaf);
    }
    #endregion
}
