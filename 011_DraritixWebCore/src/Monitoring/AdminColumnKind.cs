namespace Draritix.Web.Core.Monitoring;

/// <summary>How a column is placed on an administration page.</summary>
public enum AdminColumnKind
{
    /// <summary>
    /// Auto is the default value, left to the page to place.
    /// </summary>
    Auto, Start, Centre, End
}
