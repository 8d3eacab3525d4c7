namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// Types of client- and server responses.
/// </summary>
public static class ProductToServerResponseTypes
{
    /// <summary>
    /// Authentication response.
    /// </summary>
    public const string Authenticate = "AUT";

    /// <summary>
    /// New request message.
    /// </summary>
    public const string Request = "REQ";

    /// <summary>
    /// Request cancellation was submitted.
    /// </summary>
    public const string CancelRequest = "CRQ";

    /// <summary>
    /// Echo.
    /// </summary>
    public const string Echo = "ECH";

    /// <summary>
    /// Update to request.
    /// </summary>
    public const string RequestUpdates = "URQ";

    /// <summary>
    /// Requests initially.
    /// </summary>
    public const string InitializeRequests = "IRQS";
}
