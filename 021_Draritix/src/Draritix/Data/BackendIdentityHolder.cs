namespace Draritix.Data;

/// <summary>
/// Backend identity (session id and process id) found for a pooled connection; null when none was found.
/// </summary>
internal sealed class BackendIdentityHolder
{
    public (string Id, long Pid)? Identity { get; set; }
}
