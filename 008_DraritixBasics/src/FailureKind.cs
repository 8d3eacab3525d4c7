namespace Draritix.Basics;

/// <summary>
/// Defines the category of an execution failure.
/// </summary>
public enum FailureKind
{
    /// <summary>
    /// The failure is unknown.
    /// </summary>
    Unknown,

    /// <summary>
    /// The failure is transient and can be retried.
    /// </summary>
    Transient,

    /// <summary>
    /// The failure is due to throttling of endpoint and can be retried.
    /// </summary>
    Throttled,
    
    /// <summary>
    /// The failure is permanent and cannot be retried.
    /// </summary>
    Permanent,
    
    /// <summary>
    /// Re-authorising of a provider is required, HTTP 401 'Unauthorised'.
    /// </summary>
    Reauthorise,
    
    /// <summary>
    /// Execution was cancelled by the user or system, possibly after a timeout.
    /// </summary>
    Cancelled
}
