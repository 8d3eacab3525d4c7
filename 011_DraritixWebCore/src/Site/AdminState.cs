namespace Draritix.Web.Core.Site;

/// <summary>Traffic-light state for administration pages.</summary>
public enum AdminState
{
    /// <summary>
    /// Values rise with severity, so the worst of several states is the greatest; None means no
    /// state.
    /// </summary>
    None    = 0,
    Ok      = 1,
    Warning = 2,
    Bad     = 3,
}
