using System.Text.Json.Serialization;

namespace Draritix.Drive.Configuration;

/// <summary>
/// The state of one shown file or folder.
/// </summary>
[JsonConverter( typeof( JsonStringEnumConverter<SyncState> ) )]
public enum SyncState
{
    /// <summary>Nothing is in progress and no notification is in the way.</summary>
    Idle,

    /// <summary>Documents are being uploaded or kept.</summary>
    Busy,

    /// <summary>A notification is in the way.</summary>
    Failed,

    /// <summary>The step has been carried out.</summary>
    Done
}
