namespace Draritix.Data;

/// <summary>
/// One .NET exception a client may want to pause on.
/// </summary>
/// <remarks>
/// Without a rule the client receives a .NET exception as a
/// <see cref="PSqlDebugEventKind.Message"/>, not as a <see cref="PSqlDebugEventKind.Paused"/>.
/// The target identifier of a .NET exception is its type, not the message of the exception.
/// </remarks>
public sealed class PSqlExceptionRule
{
    /// <summary>
    /// Matches the exception type name, MessageCode or MessageText; * and ? are wildcards.
    /// </summary>
    public string Pattern { get; set; } = string.Empty;

    /// <summary>
    /// Pause at the statement that raises the exception.
    /// </summary>
    public bool WhenRaised { get; set; }

    /// <summary>
    /// Pause where the program handles or terminates the exception.
    /// </summary>
    public bool WhenUncaught { get; set; } = true;

    /// <summary>
    /// Only pause inside these unit names; empty means every unit.
    /// </summary>
    public List<string> OnlyIn { get; set; } = new List<string>();

    /// <summary>
    /// Never pause inside these unit names.
    /// </summary>
    public List<string> NeverIn { get; set; } = new List<string>();
}

/// <summary>
/// Which .NET exceptions the server pauses on.
/// </summary>
public sealed class PSqlExceptionSettings
{
    /// <summary>
    /// The default is Uncaught, so leaving Mode out of the JSON does not turn exception pauses off.
    /// </summary>
    public PSqlExceptionPauseMode Mode { get; set; } = PSqlExceptionPauseMode.Uncaught;

    /// <summary>
    /// Used only when <see cref="Mode"/> is <see cref="PSqlExceptionPauseMode.When"/>.
    /// </summary>
    public List<PSqlExceptionRule> Rules { get; set; } = new();
}
