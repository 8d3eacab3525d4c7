namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// How an observation is folded into the accumulated state of a node.
/// </summary>
public enum NodeStateMerge
{
    /// <summary>
    /// Add sums observations, Greatest keeps the maximum, Last keeps the newest even when null,
    /// LastNotNull ignores null observations.
    /// </summary>
    Add            = 0 ,
    Greatest       = 1 ,
    Last           = 2 ,
    LastNotNull    = 3 ,
}
