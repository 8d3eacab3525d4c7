namespace Draritix.Web.Core.IpValidation;

/// <summary>
/// Outcome of one step in a chain of IP validation steps; only Continue lets the next step run.
/// </summary>
public enum IpValidationStepOutcome
{
    /// <summary>
    /// No information, continue to the next validation step.
    /// </summary>
    Continue,

    /// <summary>
    /// Stop the validation and accept based on an earlier decided outcome.
    /// </summary>
    UseEarlier,

    /// <summary>
    /// Stop the validation and accept.
    /// </summary>
    Accept,

    /// <summary>
    /// Stop the validation and refuse.
    /// </summary>
    Refuse
}
