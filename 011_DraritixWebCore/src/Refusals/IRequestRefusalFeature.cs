namespace Draritix.Web.Core.Refusals;

/// <summary>
/// Contains information about a refusal.
/// </summary>
public interface IRequestRefusalFeature
{
    /// <summary>
    /// Explanation of the refusal for logging.
    /// </summary>
    string Reason { get; }

    /// <summary>
    /// Code of the configured pattern responsible for refusal.
    /// </summary>
    string PatternCode { get; }

    /// <summary>
    /// The message code.
    /// </summary>
    string? MessageCode { get; }
}
