using System;

namespace Draritix.Data;

/// <summary>
/// The allowance gate said stop: the reading of a partition ends for now, with the reason of the gate and the moment
/// from which it may continue.
/// </summary>
public sealed class AllowanceReached : Exception
{
    public AllowanceReached(AllowanceGateDecision stop)
        : base(stop?.Reason)
    {
        Stop = stop;
    }

    /// <summary>
    /// The decision of the gate to stop.
    /// </summary>
    public AllowanceGateDecision Stop { get; }
}
