namespace Draritix.Basics;

/// <summary>
/// Kinds of ticket printed for the user.
/// </summary>
public enum SessionTicketKind
{
    /// <summary>
    /// Request which went out to the system.
    /// </summary>
    Request = 10
}
