/*
 * Immutable records that report attack-prevention state: one per-address snapshot of hits, timing
 * and block status, and one aggregate.
 */
using System.Collections.Generic;

namespace Draritix.Web.Core.AttackPrevention;

/// <summary>
/// Snapshot of an attacking address.
/// </summary>
public sealed record AttackingAddressState(
    string Address,
    System.DateTime FirstHitUtc,
    System.DateTime LastHitUtc,
    System.DateTime UntilUtc,
    int Hits,
    bool Blocked,
    string? ContextCode,
    string? Path,
    bool IsDraritixLoadBalancer);

/// <summary>
/// The aggregate holds counts, the configured hit threshold and the top address snapshots.
/// </summary>
public sealed record AttackPreventionState(
    int Registered,
    int Blocked,
    bool LoadBalancerBlocked,
    int NotFoundWindows,
    int MaxHitsBeforeBlock,
    IReadOnlyList<AttackingAddressState> Top);
