namespace Draritix.Web.Core.Lists;

/// <summary>
/// CSS class names for list badges.
/// </summary>
public static class ListBadgeClasses
{
    /// <summary>
    /// The base class.
    /// </summary>
    public const string Badge = "list-badge";

    /// <summary>
    /// Successful.
    /// </summary>
    public const string Success = "list-badge-success";

    /// <summary>
    /// Informational.
    /// </summary>
    public const string Info = "list-badge-info";

    /// <summary>
    /// Needs attention.
    /// </summary>
    public const string Warning = "list-badge-warning";

    /// <summary>
    /// Failed.
    /// </summary>
    public const string Danger = "list-badge-danger";

    /// <summary>
    /// Uncategorized.
    /// </summary>
    public const string Neutral = "list-badge-neutral";

    /// <summary>
    /// Failed badly or, beyond a threshold, too late.
    /// </summary>
    public const string LateError = "list-badge-late-error";
}
