using Draritix.Basics;

namespace Draritix.Data.Providers.TweedeKamerV2;

/// <summary>
/// The result of walking the SyncFeed.
/// </summary>
public sealed class TweedeKamerV2SyncFeedWalkResult
{
    /// <summary>
    /// The position to resume the next walk from, from the last page that carried one.
    /// </summary>
    public string? ResumeUrl
    {
        get;
        internal set;
    }

    /// <summary>
    /// Counts pages read, including a last page with no entries.
    /// </summary>
    public long PageCount
    {
        get;
        internal set;
    }

    public long EntryCount
    {
        get;
        internal set;
    }

    /// <summary>
    /// Withdrawn entries are also counted in EntryCount.
    /// </summary>
    public long WithdrawalCount
    {
        get;
        internal set;
    }
}

/// <summary>
/// Walks the pages of the SyncFeed the service holds.
/// </summary>
public static class TweedeKamerV2SyncFeedWalker
{
    /// <summary>
    /// Composes the first page request of a walk, optionally restricted to one entity type.
    /// </summary>
    public static string GetStartUrl(
        GlobalState owner, ExecutionOptions executionOptions, string? baseUrl, string? entityTypeName,
        Func<string, bool> isKnownEntityType)
    {
        if (String.IsNullOrEmpty(baseUrl))
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgentkv031",
                "A base URL is needed to walk the SyncFeed."
            );
        }

        // Without a type the whole feed is walked. baseUrl is joined as it stands, so it has to
        // end with the path separator.
        if (String.IsNullOrEmpty(entityTypeName))
        {
            return baseUrl + "Feed";
        }

        if (!isKnownEntityType(entityTypeName))
        {
            // The service does not refuse a category it has no feed for; the feed stays empty and says
            // nothing, which reads as a walk that finished and found nothing.
            throw new DraritixSystemException(
                owner, executionOptions, "itgentkv032",
                "The SyncFeed has no category for '" + entityTypeName + "'. The service would answer this with an empty feed and no error, which reads exactly like a walk that finished and found nothing."
            );
        }

        // 'Zaak' gives 'Feed?category=zaak'.
        var category = TweedeKamerV2SyncFeedReader.GetCategoryTerm(owner, executionOptions, entityTypeName);

        return baseUrl + "Feed?category=" + category;
    }

    /// <summary>
    /// Walks pages starting at <paramref name="startUrl"/> and following 'next' links until the service
    /// gives none, handing every entry to <paramref name="onEntry"/>.
    ///
    /// <paramref name="fetch"/> answers the page XML for an absolute URL. The walker follows the service's
    /// own links rather than rebuilding them.
    /// </summary>
    public static TweedeKamerV2SyncFeedWalkResult Walk(
        GlobalState owner, ExecutionOptions executionOptions, string startUrl,
        Func<string, string?> fetch, Action<TweedeKamerV2SyncFeedEntry> onEntry)
    {
        if (String.IsNullOrEmpty(startUrl))
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgentkv039",
                "A start URL is needed to walk the SyncFeed."
            );
        }

        var result = new TweedeKamerV2SyncFeedWalkResult();

        // A 'next' link that leads back to a position already read would make the walk endless and
        // re-deliver entries it already held; that is refused instead of followed.
        var seenLinks = new HashSet<string>(StringComparer.Ordinal);

        var nextUrl = startUrl;

        while (!String.IsNullOrEmpty(nextUrl))
        {
            // This is checked before fetching, so the start URL counts as read. Links are compared
            // ordinally, so the same position spelt differently is not recognised.
            if (!seenLinks.Add(nextUrl))
            {
                throw new DraritixSystemException(
                    owner, executionOptions, "itgentkv033",
                    $"The SyncFeed walk was sent back to a position it had already read after {result.PageCount:N0} page(s). A walk that revisits a position never finishes and quietly re-delivers what it holds."
                );
            }

            // A fetch that answers null or empty makes ReadPage throw. Entries already handed to
            // onEntry stay handed, and no result is returned.
            var page = TweedeKamerV2SyncFeedReader.ReadPage(owner, executionOptions, fetch(nextUrl));

            result.PageCount++;

            foreach (var entry in page.Entries)
            {
                result.EntryCount++;

                if (entry.IsDeleted)
                {
                    result.WithdrawalCount++;
                }

                // Entries are handed over in page order; an exception from onEntry ends the walk.
                onEntry(entry);
            }

            // Only the last resume position given is the one to keep.
            if (!String.IsNullOrEmpty(page.ResumeUrl))
            {
                result.ResumeUrl = page.ResumeUrl;
            }

            // A page without a next link ends the loop.
            nextUrl = page.NextUrl;
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Walked {result.PageCount:N0} SyncFeed page(s) holding {result.EntryCount:N0} entries, of which {result.WithdrawalCount:N0} withdrawn.",
            "itgentkv034", LoggingLevel.Warning,
            quantity: result.EntryCount
        );

        if (String.IsNullOrEmpty(result.ResumeUrl))
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "The SyncFeed walk finished without being given a position to resume from, so a later walk has to start from the beginning.",
                "itgentkv035", LoggingLevel.Warning
            );
        }

        return result;
    }
}
