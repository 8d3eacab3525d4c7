using System;

namespace Draritix.Drive.Repository;

/// <summary>
/// The limited beta period is over, every connect refused.
///</summary>
public sealed class BetaPeriodOverException : Exception
{
    private readonly DateTime _endsUtc;

    /// <summary>
    /// The message shows the end date in the machine's local zone, so it can read a day earlier
    /// than the UTC end date.
    /// </summary>
    public BetaPeriodOverException(DateTime endsUtc)
        : base($"{BetaPeriod.MessageCode}: this beta of Draritix Drive ended on {endsUtc.ToLocalTime():yyyy-MM-dd}. Install a newer release of Draritix Drive.")
    {
        _endsUtc = endsUtc;
    }

    public DateTime EndsUtc => _endsUtc;
}
