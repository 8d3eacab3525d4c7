namespace Draritix.Basics;

/// <summary>
/// Editability.
/// </summary>
public enum Editability
{
    /// <summary>
    /// Editability is determined by the parent.
    /// </summary>
    Auto,

    /// <summary>
    /// Element is never editable.
    /// </summary>
    ReadOnly,

    /// <summary>
    /// Element is not visible or accessible.
    /// </summary>
    Hidden,

    /// <summary>
    /// Element is never asked for, such as the user logon code and password of a connection which
    /// signs in otherwise.
    /// </summary>
    Never,

    /// <summary>
    /// Element is always editable.
    /// </summary>
    Editable
}
