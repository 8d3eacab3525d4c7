namespace Draritix.Data;

/// <summary>
/// What a client learned a recorded discovery to be, when reading its declaration.
/// </summary>
public enum DiscoveryRecordVerdict
{
    /// <summary>
    /// Recorded against a protocol of a shape and an application this client matches.
    /// </summary>
    Current,

    /// <summary>
    /// Recorded under a name the client does not know at all, in a protocol it matches, which is
    /// left to its own backend to answer.
    /// </summary>
    Unrecorded,

    /// <summary>
    /// Recorded against a protocol older than the one this client is served, so a new field or a
    /// new value the client cannot honour cannot be ruled out.
    /// </summary>
    ProtocolOlder,

    /// <summary>
    /// Recorded against the application a client among several on the backend is served, but as
    /// something its declaration could not be given a shape at all.
    /// </summary>
    ApplicationUnparsable,

    /// <summary>
    /// Recorded against a protocol a later version than a lagging client serves.
    /// </summary>
    ApplicationNewer,
}
