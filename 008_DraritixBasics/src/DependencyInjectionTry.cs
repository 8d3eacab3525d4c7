namespace Draritix.Basics;

/// <summary>
/// Outcome of registering a helper type with <see cref="DependencyInjectionContainer"/>.
/// </summary>
public sealed class DependencyInjectionTry
{
    /// <summary>
    /// Construct an outcome.
    /// </summary>
    public DependencyInjectionTry(bool? isRegistered, Exception exception)
    {
        IsRegistered = isRegistered;
        Exception = exception;
    }

    /// <summary>
    /// Whether the type was registered; null when unknown.
    /// </summary>
    public bool? IsRegistered { get; }

    /// <summary>
    /// The failure that prevented the registration, if any.
    /// </summary>
    public Exception Exception { get; }
}
