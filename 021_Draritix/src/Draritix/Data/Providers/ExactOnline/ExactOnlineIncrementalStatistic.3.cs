using System;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Statistics on an incremental replication.
/// </summary>
internal partial class ExactOnlineIncrementalStatistic
{
    /// <inheritdoc />
    public override String ToString()
    {
        // N0 uses the current culture's group separator, so the text varies by culture and is for
        // display rather than parsing.
        return $"{Version:N0}: {RowCount:N0} rows of {CreatedUtc}";
    }
}
