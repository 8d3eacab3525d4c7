using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Draritix.Basics;

/// <summary>
/// Per session totals of the input/output, by provider kind, provider form
/// and remote host.
///
/// The dictionary will not evict entries: the total is defined for the whole
/// session.
/// </summary>
public sealed class SessionIOTotals
{
    /// <summary>
    /// The totals by provider form, provider kind and remote host name (empty
    /// when the call did not carry one).
    /// </summary>
    private ConcurrentDictionary<(SessionIOProtocolKind, SessionIOProtocolForm, string), SessionIOTotalsEntry> totals;

    /// <summary>
    /// Registers a call.
    /// </summary>
    /// <param name="sessionIO">The call.</param>
    public void Add( LoggedSessionIO sessionIO )
    {
        // A null call is ignored, so callers may pass the result of a log lookup without checking
        // it.
        if ( sessionIO == null )
        {
            return;
        }

        // The host name stays as the call carried it; the key normalises null to empty further
        // down.
        Add(
            new SessionIOProtocol( sessionIO.ProtocolKind, sessionIO.ProtocolForm, sessionIO.RemoteHostName ),
            sessionIO.FromCache,
            sessionIO.Successful,
            sessionIO.BytesSent,
            sessionIO.BytesReceived
        );
    }

    /// <summary>
    /// Registers a call.
    /// </summary>
    /// <param name="protocol">The provider form, provider kind and remote host.</param>
    /// <param name="fromCache">Whether the call was served from a cache.</param>
    /// <param name="successful">Whether the call succeeded.</param>
    /// <param name="sent">The bytes sent, when known.</param>
    /// <param name="received">The bytes received, when known.</param>
    public void Add( SessionIOProtocol protocol, bool fromCache, bool successful, long? sent, long? received )
    {
        // Separate calls with the same kind, form and host land on one shared entry and add to it.
        GetOrCreateTotalsFor( protocol.Kind, protocol.Form, protocol.HostName )
            .Add( fromCache, successful, sent, received );
    }

    /// <summary>
    /// A copy which will not change any more.
    /// </summary>
    /// <returns>A copy of the totals.</returns>
    public SessionIOTotals Copy()
    {
        var one = new SessionIOTotals();

        // GetEntries returns a snapshot list, but each counter is read on its own. Calls
        // registered during the copy may show in one field and not in another.
        foreach ( var entry in GetEntries() )
        {
            // Entries keep their null host, and GetOrCreateTotalsFor normalises it again for the
            // key.
            one.GetOrCreateTotalsFor( entry.Kind, entry.Form, entry.HostName )
                .Add( entry.Calls, entry.CallsFromCache, entry.CallsFailed, entry.BytesSent, entry.BytesReceived );
        }

        return one;
    }

    /// <summary>
    /// What was registered on this set of totals after an earlier copy was made.
    /// </summary>
    /// <param name="earlier">A copy made earlier, or null.</param>
    /// <returns>The difference.</returns>
    public SessionIOTotals Since( SessionIOTotals earlier )
    {
        var one = new SessionIOTotals();

        foreach ( var entry in GetEntries() )
        {
            SessionIOTotalsEntry before = null;

            // The lookup must use the same null to empty normalisation as GetOrCreateTotalsFor, or
            // calls without a host would never match. With no earlier copy, or no entry in it,
            // before stays null and every count is taken from zero.
            earlier?.totals?.TryGetValue( (entry.Kind, entry.Form, entry.HostName ?? string.Empty), out before );

            // For instance 12 calls now and 9 in the earlier copy give 3. A key the earlier copy
            // lacks gives all 12.
            long calls = entry.Calls - (before?.Calls ?? 0);

            // Keys with no new calls are left out of the difference entirely. So is a drop, which
            // occurs only when earlier is not a copy of this set. The other counts are subtracted
            // without such a check.
            if ( calls <= 0 )
            {
                continue;
            }

            one.GetOrCreateTotalsFor( entry.Kind, entry.Form, entry.HostName )
                .Add(
                    calls,
                    entry.CallsFromCache - (before?.CallsFromCache ?? 0),
                    entry.CallsFailed - (before?.CallsFailed ?? 0),
                    entry.BytesSent - (before?.BytesSent ?? 0),
                    entry.BytesReceived - (before?.BytesReceived ?? 0)
                );
        }

        return one;
    }

    /// <summary>
    /// The entry for a provider form, provider kind and remote host, created when needed.
    /// </summary>
    private SessionIOTotalsEntry GetOrCreateTotalsFor( SessionIOProtocolKind kind, SessionIOProtocolForm form,
        string hostName )
    {
        // The dictionary is created on first use, so a set that never registered a call holds none
        // and GetEntries returns an empty array. Under a race EnsureInitialized publishes one
        // dictionary only. A null host is keyed as the empty string because the tuple key needs
        // one value per host, and it turns back into null on the entry. So HostName is never the
        // empty string.
        return LazyInitializer.EnsureInitialized( ref totals, () => new() )
            .GetOrAdd(
                (kind, form, hostName ?? string.Empty),
                k => new(k.Item1, k.Item2, k.Item3.Length == 0 ? null : k.Item3)
            );
    }

    /// <summary>
    /// Everything registered. Ordered by total volume first, then by the
    /// number of calls and then by remote host.
    /// </summary>
    /// <returns>The entries.</returns>
    public IReadOnlyList<SessionIOTotalsEntry> GetEntries() =>
        totals == null
            ? Array.Empty<SessionIOTotalsEntry>()
            : totals.Values
                    .OrderByDescending( b => b.BytesSent + b.BytesReceived )
                    .ThenByDescending( b => b.Calls )
                    .ThenBy( b => b.HostName, StringComparer.Ordinal )
                    .ToList();
}

///  <summary>
/// The total input/output of one session over one protocol and one remote host.
///  </summary>
public sealed class SessionIOTotalsEntry
{
    private long callsTotal;

    private long callsFromCacheTotal;

    private long callsFailedTotal;

    private long bytesSentTotal;

    private long bytesReceivedTotal;

    /// <summary>
    /// The protocol.
    /// </summary>
    private readonly SessionIOProtocolKind kind;

    /// <summary>
    /// The provider form.
    /// </summary>
    private readonly SessionIOProtocolForm form;

    /// <summary>
    /// The remote host, or null.
    /// </summary>
    private readonly string hostName;

    internal SessionIOTotalsEntry( SessionIOProtocolKind kind, SessionIOProtocolForm form, string hostName )
    {
        this.kind = kind;
        this.form = form;
        this.hostName = hostName;
    }

    /// <summary>
    /// The protocol this total is about.
    /// </summary>
    public SessionIOProtocolKind Kind =>
        kind;

    /// <summary>
    /// The provider form this total is about.
    /// </summary>
    public SessionIOProtocolForm Form =>
        form;

    /// <summary>
    /// The remote host, or null when the call did not carry one.
    /// </summary>
    public string HostName =>
        hostName;

    /// <summary>
    /// The number of calls registered.
    /// </summary>
    public long Calls =>
        Interlocked.Read( ref callsTotal );

    /// <summary>
    /// How many of those calls were served from a cache.
    /// </summary>
    public long CallsFromCache =>
        Interlocked.Read( ref callsFromCacheTotal );

    /// <summary>
    /// How many of those calls did not succeed.
    /// </summary>
    public long CallsFailed =>
        Interlocked.Read( ref callsFailedTotal );

    /// <summary>
    /// The bytes sent, summed over the calls where the transport reported them.
    /// </summary>
    public long BytesSent =>
        Interlocked.Read( ref bytesSentTotal );

    /// <summary>
    /// The bytes received, summed over the calls where the transport reported them.
    /// </summary>
    public long BytesReceived =>
        Interlocked.Read( ref bytesReceivedTotal );

    /// <summary>
    /// Registers a call.
    /// </summary>
    /// <param name="fromCache">Whether the call was served from a cache.</param>
    /// <param name="successful">Whether the call succeeded.</param>
    /// <param name="sent">The bytes sent, when known.</param>
    /// <param name="received">The bytes received, when known.</param>
    internal void Add( bool fromCache, bool successful, long? sent, long? received )
    {
        // Every call counts, whether served from a cache or not.
        Interlocked.Increment( ref callsTotal );

        if ( fromCache )
        {
            // A cache hit never counts as failed and adds no bytes, even when sent or received are
            // given. For instance a hit with 100 bytes sent raises Calls and CallsFromCache by 1
            // and leaves BytesSent unchanged.
            Interlocked.Increment( ref callsFromCacheTotal );
        }
        else
        {
            if ( !successful )
            {
                Interlocked.Increment( ref callsFailedTotal );
            }

            // Bytes the transport did not report count as zero, so the byte totals cover only the
            // calls that reported them.
            Interlocked.Add( ref bytesSentTotal, sent ?? 0 );
            Interlocked.Add( ref bytesReceivedTotal, received ?? 0 );
        }
    }

    /// <summary>
    /// Registers an accumulated call count.
    /// </summary>
    /// <param name="calls">The number of calls.</param>
    /// <param name="callsFromCache">Of which, how many came from a cache.</param>
    /// <param name="callsFailed">Of which, how many did not succeed.</param>
    /// <param name="bytesSent">The bytes sent.</param>
    /// <param name="bytesReceived">The bytes received.</param>
    internal void Add( long calls, long callsFromCache, long callsFailed, long bytesSent, long bytesReceived )
    {
        // The counts are taken as given and not checked. Since may pass negative differences for
        // the cache, failure and byte counts. The five adds are separate, so a concurrent reader
        // can see the calls before the other counts.
        Interlocked.Add( ref callsTotal, calls );
        Interlocked.Add( ref callsFromCacheTotal, callsFromCache );
        Interlocked.Add( ref callsFailedTotal, callsFailed );
        Interlocked.Add( ref bytesSentTotal, bytesSent );
        Interlocked.Add( ref bytesReceivedTotal, bytesReceived );
    }
}
