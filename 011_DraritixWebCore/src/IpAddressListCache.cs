/*
 * Keeps an in-memory snapshot of customer and blocked IP address rows and answers requests for the
 * entries changed since a given time. Replace installs a whole new snapshot, AddBlocks merges
 * incoming blocks into the current one, and GetAnswer reads the snapshot without taking the lock
 * and builds both lists from it. Writers take the lock and publish a new Snapshot object through a
 * volatile field, so a reader works on one snapshot from start to end. Until Replace has been
 * called, AddBlocks returns false and GetAnswer returns null.
 */
namespace Draritix.Web.Core;

public sealed class IpAddressListCache
{
    public const string LIST_CUSTOMERS = "customers";
    public const string LIST_BLOCKED = "blocked";

    readonly object syncRoot = new();
    /// <summary>
    /// Volatile so that GetAnswer, which does not lock, sees the snapshot reference most recently
    /// assigned by a writer.
    /// </summary>
    private volatile Snapshot snapshot;

    public bool IsBuilt => snapshot != null;

    public void Replace(DateTime generatedUtc,
                        int lookbackMonths,
                        IReadOnlyList<CustomerAddressRow> customers,
                        IReadOnlyList<BlockedAddressRow> blocked)
    {
        lock (syncRoot)
        {
            snapshot = new Snapshot(generatedUtc, lookbackMonths, customers, blocked);
        }
    }

    public bool AddBlocks(IEnumerable<BlockedAddressRow> blocks, DateTime receivedUtc)
    {
        lock (syncRoot)
        {
            var current = snapshot;
            if (current == null)
            {
                return false;
            }

            // Existing blocked rows must have distinct normalized addresses here, or ToDictionary
            // throws.
            var byAddress = current.Blocked.ToDictionary(row => IpAddressLists.Normalize(row.Address));
            foreach (var block in blocks)
            {
                var ip = IpAddressLists.Normalize(block.Address);

                // The longer block wins: an existing block until 12:00 is replaced by an incoming
                // one until 14:00, while an incoming one until 10:00, or one with an equal
                // UntilUtc, is dropped.
                if (!byAddress.TryGetValue(ip, out var existing) || existing.UntilUtc < block.UntilUtc)
                {
                    // Stamping ChangedUtc with the receipt time makes the merged block show up in
                    // later incremental answers.
                    byAddress[ip] = block with
                    {
                        Address    = ip,
                        ChangedUtc = receivedUtc
                    };
                }
            }

            // The record copy keeps GeneratedUtc and the customer list and swaps in the merged
            // blocked list.
            snapshot = current with { Blocked = byAddress.Values.ToList() };

            return true;
        }
    }

    public IpAddressListsAnswer? GetAnswer(DateTime? sinceUtc, int sinceMarginSec, DateTime utcNow)
    {
        var current = snapshot;
        if (current == null)
        {
            return null;
        }

        // With a lookback of 6 months and sinceUtc 7 months back, the answer is complete and every
        // row passes the filter.
        var complete = sinceUtc == null || sinceUtc.Value < utcNow.AddMonths(-current.LookbackMonths);
        // A margin of 30 returns rows changed up to 30 seconds before sinceUtc. A negative margin
        // counts as 0.
        var from     = complete ? DateTime.MinValue : sinceUtc!.Value.AddSeconds(-Math.Max(0, sinceMarginSec));

        // Latest LastSeenUtc or ChangedUtc across both lists. It falls back to GeneratedUtc when
        // no row has a later timestamp.
        var watermark = DateTime.MinValue;

        foreach (var v in current.Customers)
        {
            watermark = v.LastSeenUtc > watermark ? v.LastSeenUtc : watermark;
        }
            
        foreach (var v in current.Blocked)
        {
            watermark = v.ChangedUtc > watermark ? v.ChangedUtc : watermark;
        }

        return new IpAddressListsAnswer
        {
            GeneratedUtc = current.GeneratedUtc,
            Complete     = complete,
            WatermarkUtc = watermark == DateTime.MinValue ? current.GeneratedUtc : watermark,
            Lists =
            {
                [LIST_CUSTOMERS] = new IpAddressList
                {
                    Description  = $"Successful log-on or product use in the last {current.LookbackMonths} months.",
                    LookbackMonths = current.LookbackMonths,
                    Entries = current.Customers.Where(row => row.LastSeenUtc > from)
                                 .Select(
                                     row => new IpAddressListEntry
                                     {
                                         Address      = IpAddressLists.Normalize(row.Address).ToString(),
                                         LastSeenUtc  = row.LastSeenUtc,
                                         LanguageCode = row.LanguageCode
                                     })
                                 .ToList()
                },
                [LIST_BLOCKED] = new IpAddressList
                {
                    Description = "Blocked by attack prevention on one of the servers.",

                    Entries = current.Blocked.Where(row => row.ChangedUtc > from && row.UntilUtc > utcNow)
                                 .Select(
                                     row => new IpAddressListEntry
                                     {
                                         Address    = IpAddressLists.Normalize(row.Address).ToString(),
                                         UntilUtc   = row.UntilUtc,
                                         ReasonCode = row.ReasonCode,
                                         Origin     = row.Origin
                                     })
                                 .ToList()
                }
            }
        };
    }

    private sealed record Snapshot(DateTime GeneratedUtc, int LookbackMonths, IReadOnlyList<CustomerAddressRow> Customers, IReadOnlyList<BlockedAddressRow> Blocked);
}
