namespace Draritix.Web.Core;

/// <summary>
/// The refusal of a request on the IP address of its client, as answered to that client.
/// </summary>
/// <param name="MessageCode">The message code of the refusal.</param>
/// <param name="HttpStatusCode">The HTTP status of the answer; null leaves the status to the caller.</param>
/// <param name="Message">The message shown to the client.</param>
/// <param name="Hint">What the client can do about it.</param>
/// <param name="RetryAfterSec">Seconds after which the client may try again; null when a retry does not help.</param>
public sealed record IpRefusal(string MessageCode, int? HttpStatusCode, string Message, string Hint, int? RetryAfterSec)
{
    /// <summary>
    /// The HTTP status of the answer: 403 Forbidden when the refusal names none.
    /// </summary>
    public int StatusCode => HttpStatusCode ?? 403;
}
