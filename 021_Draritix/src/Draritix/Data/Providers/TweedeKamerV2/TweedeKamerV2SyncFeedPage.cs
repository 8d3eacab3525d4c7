namespace Draritix.Data.Providers.TweedeKamerV2;

#nullable enable

/// <summary>
/// One page of the SyncFeed as <see cref="TweedeKamerV2SyncFeedReader"/> reads it: its entries and the links to the
/// next page and to resume from.
/// </summary>
public sealed class TweedeKamerV2SyncFeedPage
{
    /// <summary>
    /// The entries of the page, in the order of the feed.
    /// </summary>
    public List<TweedeKamerV2SyncFeedEntry> Entries { get; set; } = new List<TweedeKamerV2SyncFeedEntry>();

    /// <summary>
    /// Link to the next page; null on the last page.
    /// </summary>
    public string? NextUrl { get; set; }

    /// <summary>
    /// Link to resume reading from later.
    /// </summary>
    public string? ResumeUrl { get; set; }

    /// <summary>
    /// Whether no next page follows.
    /// </summary>
    public bool IsLastPage => String.IsNullOrEmpty(NextUrl);
}

/// <summary>
/// One entry of a SyncFeed page: an addition, change or withdrawal of an entity.
/// </summary>
public sealed class TweedeKamerV2SyncFeedEntry
{
    /// <summary>
    /// Id of the entity (the title of the entry).
    /// </summary>
    public string? Id { get; set; }

    /// <summary>
    /// Kind of the entity (the term of the category), such as 'zaak'.
    /// </summary>
    public string? Category { get; set; }

    /// <summary>
    /// When the entry reached the register; null when unreadable.
    /// </summary>
    public DateTimeOffset? Updated { get; set; }

    /// <summary>
    /// Link to resume reading after this entry.
    /// </summary>
    public string? ResumeUrl { get; set; }

    /// <summary>
    /// Whether the entity was withdrawn.
    /// </summary>
    public bool IsDeleted { get; set; }

    /// <summary>
    /// XML of the entity in the content; null for a withdrawal.
    /// </summary>
    public string? EntityXml { get; set; }
}
