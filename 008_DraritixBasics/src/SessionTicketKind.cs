namespace Draritix.Basics;

/// <summary>
/// Kinds of ticket printed for the user.
/// </summary>
public enum SessionTicketKind
{
    /// <summary>
    /// Request which went out to the system.
    /// </summary>
    Request = 10,

    /// <summary>
    /// Session of the state helper of an ASP.NET Core program, carried over to work outside the request.
    /// </summary>
    AspNetCoreStateHelperBase = 20
}
