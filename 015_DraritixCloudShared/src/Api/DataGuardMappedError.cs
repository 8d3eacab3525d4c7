namespace Draritix.Cloud.Shared.Api
{
    /// <summary>
    /// An HTTP failure mapped to an exception, together with whether it is recoverable.
    /// </summary>
    public sealed record DataGuardMappedError(Exception Exception, bool IsRecoverable);
}
