using System.Collections.Concurrent;

namespace Draritix.Basics;

/// <summary>
/// Outbound exchanges of the process with outside services, such as licence servers, kept per
/// address: how many succeeded and failed, when the last of each happened and the bytes moved.
/// </summary>
public static class ProcessSessionGalvoDor
{
    /// <summary>
    /// Totals of the exchanges with one address.
    /// </summary>
    public sealed class Totals
    {
        public long Succeeded;
        public long Failed;
        public long BytesSent;
        public long BytesReceived;
        public DateTime? LastSucceededUtc;
        public DateTime? LastFailedUtc;
    }

    private static readonly ConcurrentDictionary<string, Totals> _totalsPerUrl = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Registers one exchange with an address.
    /// </summary>
    /// <param name="url">Address of the service.</param>
    /// <param name="success">Whether the service answered.</param>
    /// <param name="requestBytes">Size of the request, when known.</param>
    /// <param name="responseBytes">Size of the answer, when known.</param>
    public static void Register(string url, bool success, long? requestBytes = null, long? responseBytes = null)
    {
        var totals = _totalsPerUrl.GetOrAdd(url ?? string.Empty, _ => new Totals());

        lock (totals)
        {
            if (success)
            {
                totals.Succeeded++;
                totals.LastSucceededUtc = DateTime.UtcNow;
            }
            else
            {
                totals.Failed++;
                totals.LastFailedUtc = DateTime.UtcNow;
            }

            totals.BytesSent += requestBytes ?? 0;
            totals.BytesReceived += responseBytes ?? 0;
        }
    }
}
