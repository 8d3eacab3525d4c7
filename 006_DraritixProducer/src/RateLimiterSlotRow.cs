using System;

namespace Draritix.Producer;

/// <summary>
/// A row of one slot of the slot based rate limiters.
/// </summary>
public sealed class RateLimiterSlotRow
{
    public RateLimiterSlotRow(long slotNumber, DateTime? lastRegistrationUtc)
    {
        SlotNumber = slotNumber;
        LastRegistrationUtc = lastRegistrationUtc;
    }

    public long SlotNumber { get; }
    public DateTime? LastRegistrationUtc { get; }
}
