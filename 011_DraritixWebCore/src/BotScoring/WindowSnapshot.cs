namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// One window of request behaviour: the counts the features are computed from,
/// plus the rates derived from them, so the features never need to know how the
/// window is laid out.
/// </summary>
public readonly record struct WindowSnapshot(
    double Requests,
    int Pages,
    int Assets,
    int Status4xx,
    int WithCookie,
    int UniquePaths,
    int Seconds)
{
    /// <summary>Requests per second across the whole window.</summary>
    public double RequestsPerSecond => Seconds == 0 ? 0 : Requests / Seconds;

    /// <summary>Share of requests that came back 4xx. The probing signal.</summary>
    public double Share4xx => Requests <= 0 ? 0 : Status4xx / Requests;

    /// <summary>Assets fetched per page. Well below 1 means the client never renders anything.</summary>
    public double AssetsPerPage => Pages == 0 ? 0.0 : (double)Assets / Pages;
}
