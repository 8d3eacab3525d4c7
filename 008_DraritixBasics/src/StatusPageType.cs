using System.Diagnostics.CodeAnalysis;

namespace Draritix.Basics;

/// <summary>
/// Types of status page.
/// </summary>
public enum StatusPageType
{
    /// <summary>
    /// Does not exist.
    /// </summary>
    None,

    /// <summary>
    /// Own status page, anywhere.
    /// </summary>
    Custom,

    /// <summary>
    /// Atlassian Statuspage.
    /// </summary>
    Atlassian,

    /// <summary>
    /// Freshstatus.
    /// </summary>
    Freshstatus,

    /// <summary>
    /// Crisp.
    /// </summary>
    Crisp
}
