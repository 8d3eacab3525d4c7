/*
 * Turns a session's I/O totals and a snapshot of managed file metadata into one network sentence,
 * one disk sentence and an optional warning for HTTP requests the runtime saw but the session did
 * not register. Create does all the work in one pass. It merges session and optional process
 * network entries, groups them per host, form and origin, then appends local and unknown call
 * counts and runtime observations. It then sums the file counters. The background request count is
 * read from the shared IOMeter.Background at the time of the call, and the private constructor
 * only stores the finished strings and totals.
 */
using System.Globalization;
using System.Text;

namespace Draritix.Basics;

/// <summary>
/// Summarizes a session I/O totals register as usage statistics lines.
/// </summary>
/// <remarks>
/// Builds the user-visible statistics lines from an immutable totals register, without logging. These
/// lines never suggest escaping the visibility: they state what was counted and whether the escape
/// warning applies.
/// </remarks>
public sealed class SessionIOSummary
{
    /// <summary>
    /// Line stating the Network I/O of the counted protocol forms per host.
    /// </summary>
    public string NetworkLine { get; }

    /// <summary>
    /// Line stating the Disk I/O of the managed files.
    /// </summary>
    public string DiskLine { get; }

    /// <summary>
    /// Escape warning when the runtime observed more HTTP requests than were registered as session I/O;
    /// otherwise <c>null</c>.
    /// </summary>
    public string EscapeWarning { get; }

    /// <summary>
    /// Number of calls recorded over the visibility in the counted protocol forms.
    /// </summary>
    public long NetworkCalls { get; }

    /// <summary>
    /// Bytes the visibility recorded as sent.
    /// </summary>
    public long BytesSent { get; }

    /// <summary>
    /// Bytes the visibility recorded as received.
    /// </summary>
    public long BytesReceived { get; }

    /// <summary>
    /// Bytes the visibility recorded as read.
    /// </summary>
    public long BytesRead { get; }

    /// <summary>
    /// Bytes the visibility recorded as written.
    /// </summary>
    public long BytesWritten { get; }

    /// <summary>
    /// Only reached through Create, so every instance holds lines that were already fully built.
    /// </summary>
    private SessionIOSummary(
        string networkLine,
        string diskLine,
        string escapeWarning,
        long networkCalls,
        long bytesSent,
        long bytesReceived,
        long bytesRead,
        long bytesWritten)
    {
        NetworkLine = networkLine;
        DiskLine = diskLine;
        EscapeWarning = escapeWarning;
        NetworkCalls = networkCalls;
        BytesSent = bytesSent;
        BytesReceived = bytesReceived;
        BytesRead = bytesRead;
        BytesWritten = bytesWritten;
    }

    /// <summary>
    /// Creates the usage statistics lines for a totals register and a snapshot of managed files.
    /// </summary>
    /// <param name="totals">Register of the visibility.</param>
    /// <param name="files">Snapshot of the managed files.</param>
    /// <param name="observed">
    /// Process level observations; when given, HTTP requests of the process that escaped the registration
    /// as session I/O are reported.
    /// </param>
    /// <param name="process">
    /// Process totals on protocol forms the visibility does not mediate; stated with those inside.
    /// </param>
    public static SessionIOSummary Create(SessionIOTotals totals, IEnumerable<ManagedFileMetadata> files, IOObservationReading observed, SessionIOTotals process = null)
    {
        // Fetched once; the network part uses it, and the local and unknown counts later come only
        // from these session entries, never from the process register.
        var entries = totals.GetEntries();
        // Tags each network entry with its origin; a null process register adds nothing, while a
        // given one also feeds NetworkCalls and the byte totals.
        var networkEntries = entries
            .Where(c => c.Kind == SessionIOProtocolKind.Network)
            .Select(c => (Entry: c, Process: false))
            .Concat(
                (process?.GetEntries() ?? Array.Empty<SessionIOTotalsEntry>())
                .Where(c => c.Kind == SessionIOProtocolKind.Network)
                .Select(c => (Entry: c, Process: true)))
            .ToList();

        // Formats with the invariant culture, so N0 always groups with commas, e.g. 1234 becomes
        // "1,234" whatever the current culture is.
        string t(FormattableString template) => template.ToString(CultureInfo.InvariantCulture);

        long networkCalls = networkEntries.Sum(e => e.Entry.Calls);
        long bytesSent = networkEntries.Sum(e => e.Entry.BytesSent);
        long bytesReceived = networkEntries.Sum(e => e.Entry.BytesReceived);

        var network = new StringBuilder();
        // Decided by calls alone, so bytes recorded without any call still give "none".
        if (networkCalls == 0)
        {
            network.Append("Network I/O: none");
        }
        else
        {
            // The same host yields separate parts when reached by two forms or from both
            // registers; null host names become "unknown host". Parts sort by sent plus received
            // bytes, ties by calls.
            var lines = networkEntries
                .GroupBy(c => (c.Entry.HostName ?? "unknown host", c.Entry.Form, c.Process))
                .Select(g => (g.Key.Item1, g.Key.Item2, g.Key.Item3,
                    Calls: g.Sum(e => e.Entry.Calls),
                    Cache: g.Sum(e => e.Entry.CallsFromCache),
                    Failed: g.Sum(e => e.Entry.CallsFailed),
                    Sent: g.Sum(e => e.Entry.BytesSent),
                    Received: g.Sum(e => e.Entry.BytesReceived)))
                .OrderByDescending(h => h.Sent + h.Received)
                .ThenByDescending(h => h.Calls)
                .ToList();

            // The host count takes distinct names across parts, so one host reached over HTTP and
            // the operating system counts as 1 host with 2 parts.
            network.Append(t($"Network I/O: {networkCalls:N0} {Noun(networkCalls, "call", "calls")} to ")
                + t($"{lines.Select(h => h.Item1).Distinct().Count():N0} {Noun(lines.Select(h => h.Item1).Distinct().Count(), "host", "hosts")}, ")
                + t($"{FormatBytes(bytesSent)} sent and {FormatBytes(bytesReceived)} received"));
            network.Append(':');
            var first = true;
            foreach (var (host, form, byProcess, calls, cache, failed, sent, received) in lines)
            {
                // The first part follows the colon after a space; later parts are separated by
                // semicolons.
                network.Append(first ? " " : "; ");
                first = false;
                network.Append(t($"{host} ({Describe(form)}{(byProcess ? ", by the process" : string.Empty)}) ")
                    + t($"{calls:N0} {Noun(calls, "call", "calls")}"));
                // The cache and failure clauses appear only when nonzero, so 3 calls with 1
                // failure and no cache hit read "3 calls and 1 failed".
                if (cache > 0)
                {
                    network.Append(t($" of which {cache:N0} from cache"));
                }
                if (failed > 0)
                {
                    network.Append(t($" and {failed:N0} failed"));
                }
                network.Append(t($", {FormatBytes(sent)} sent, {FormatBytes(received)} received"));
            }
        }

        // These counts stay out of NetworkCalls.
        long localCalls = entries.Where(c => c.Kind == SessionIOProtocolKind.Local).Sum(c => c.Calls);
        long unknownCalls = entries.Where(c => c.Kind == SessionIOProtocolKind.Unknown).Sum(c => c.Calls);

        // Appended even after "none". When only unknown calls exist the sentence still states "0
        // local calls" first.
        if (localCalls > 0 || unknownCalls > 0)
        {
            network.Append(t($". Besides: {localCalls:N0} local {Noun(localCalls, "call", "calls")} without network or disk"));
            if (unknownCalls > 0)
            {
                network.Append(t($", {unknownCalls:N0} {Noun(unknownCalls, "call", "calls")} of unknown kind"));
            }
        }

        // Read whether or not observations are given, but only used in the runtime sentence.
        long processRequests = IOMeter.Background.Read().NetworkRequestsObserved;
        string escapeWarning = null;

        // Matches only non-null observations with network data; otherwise neither the runtime
        // sentence nor the warning is produced.
        if (observed is { NetworkAvailable: true })
        {
            network.Append(t($". The runtime observed {observed.HttpRequests:N0} HTTP {Noun(observed.HttpRequests, "request", "requests")}, ")
                + t($"{processRequests:N0} of them for background work, and {observed.SocketConnects:N0} socket {Noun(observed.SocketConnects, "connect", "connects")} for the process"));

            // HTTP calls from both registers count as registered, minus cache hits; null hosts map
            // to the empty string to match observed keys.
            var registeredByHost = networkEntries
                .Where(c => c.Entry.Form == SessionIOProtocolForm.Http)
                .GroupBy(c => c.Entry.HostName ?? string.Empty)
                .ToDictionary(g => g.Key, g => g.Sum(e => e.Entry.Calls - e.Entry.CallsFromCache));

            // Per observed host: observed minus background minus registered, e.g. 10 − 2 − 5 = 3.
            // Hosts at zero or below are dropped, and ties sort by ordinal host name for a stable
            // order.
            var undelivered = observed.HttpRequestsByHost
                .Select(c => (Host: c.Key, Count: c.Value
                    - (observed.BackgroundHttpRequestsByHost.TryGetValue(c.Key, out var background) ? background : 0L)
                    - (registeredByHost.TryGetValue(c.Key, out var registered) ? registered : 0L)))
                .Where(h => h.Count > 0)
                .OrderByDescending(h => h.Count)
                .ThenBy(h => h.Host, StringComparer.Ordinal)
                .ToList();

            long undeliveredRequests = undelivered.Sum(h => h.Count);

            if (undeliveredRequests > 0)
            {
                // An empty host name is shown as "unknown host".
                escapeWarning = t($"{undeliveredRequests:N0} HTTP {Noun(undeliveredRequests, "request", "requests")} of the process escaped the registration as session I/O: ")
                    + t($"{string.Join(", ", undelivered.Select(h => t($"{(h.Host.Length == 0 ? "unknown host" : h.Host)} {h.Count:N0}")))}");
            }
        }

        // Closes the network line in every branch.
        network.Append('.');

        // Materialized once because the file sequence is enumerated eight times below.
        var snapshot = files.ToList();
        // Files without a byte total count as zero bytes.
        long bytesRead = snapshot.Sum(c => c.TotalReadBytes ?? 0L);
        long bytesWritten = snapshot.Sum(c => c.TotalWriteBytes ?? 0L);
        int readFiles = snapshot.Count(c => c.NumberOfReads > 0);
        int filesWritten = snapshot.Count(c => c.NumberOfWrites > 0);
        int deletedFiles = snapshot.Count(c => c.NumberOfDeletes > 0);
        long reads = snapshot.Sum(c => c.NumberOfReads);
        long writes = snapshot.Sum(c => c.NumberOfWrites);
        long deletes = snapshot.Sum(c => c.NumberOfDeletes);

        var disk = new StringBuilder();
        // "none" requires all three operation counts to be zero, even if byte totals are not.
        if (reads == 0 && writes == 0 && deletes == 0)
        {
            disk.Append("Disk I/O: none");
        }
        else
        {
            var parts = new List<string>();
            if (reads > 0)
            {
                parts.Add(t($"{FormatBytes(bytesRead)} read in {reads:N0} {Noun(reads, "read", "reads")} of {readFiles:N0} {Noun(readFiles, "file", "files")}"));
            }
            if (writes > 0)
            {
                parts.Add(t($"{FormatBytes(bytesWritten)} written in {writes:N0} {Noun(writes, "write", "writes")} of {filesWritten:N0} {Noun(filesWritten, "file", "files")}"));
            }
            // Uses the number of files with deletes, not the number of delete operations.
            if (deletedFiles > 0)
            {
                parts.Add(t($"{deletedFiles:N0} {Noun(deletedFiles, "file", "files")} deleted"));
            }
            disk.Append("Disk I/O: ");
            disk.Append(string.Join(", ", parts));
        }

        // Depends only on the counters being present, not on NetworkAvailable, so it can follow
        // "Disk I/O: none".
        if (observed?.Process is ProcessIOCounters counters)
        {
            disk.Append(t($". The operating system counted {FormatBytes(counters.ReadBytes)} read and {FormatBytes(counters.WriteBytes)} written by the process, network and pipes included"));
        }

        disk.Append('.');

        // The period is added last so the host list ends the sentence.
        if (escapeWarning != null)
        {
            escapeWarning += ".";
        }

        return new SessionIOSummary(
            networkLine: network.ToString(),
            diskLine: disk.ToString(),
            escapeWarning: escapeWarning,
            networkCalls: networkCalls,
            bytesSent: bytesSent,
            bytesReceived: bytesReceived,
            bytesRead: bytesRead,
            bytesWritten: bytesWritten);
    }

    /// <summary>
    /// Listed forms use the lowercased enum name and OperatingSystem is spelled out; any other form
    /// is uppercased, e.g. Http becomes "HTTP".
    /// </summary>
    private static string Describe(SessionIOProtocolForm form)
    {
        switch (form)
        {
            case SessionIOProtocolForm.OperatingSystem:
                return "operating system";
            case SessionIOProtocolForm.Unknown:
            case SessionIOProtocolForm.File:
            case SessionIOProtocolForm.Memory:
            case SessionIOProtocolForm.Other:
                return form.ToString().ToLowerInvariant();
            default:
                return form.ToString().ToUpperInvariant();
        }
    }

    private static string FormatBytes(long bytes)
    {
        // Uses the shared byte formatter with the invariant culture so sizes match the number
        // formatting above.
        return ProgressFileLines.FormatBytes(bytes, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Only exactly 1 takes the singular; 0 and negative counts take the plural.
    /// </summary>
    private static string Noun(long count, string singular, string plural)
    {
        return count == 1 ? singular : plural;
    }
}
