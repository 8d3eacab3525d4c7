namespace Draritix.Data.Localization;

/// <summary>
/// Texts of the errors of the entity factories.
/// </summary>
internal static class DataLanguage
{
    /// <summary>
    /// An entity read at an earlier moment in time cannot be inserted, updated or deleted.
    /// </summary>
    public static string CannotInsertUpdateDeleteTimeTravelled => "Rows read at an earlier moment in time cannot be inserted, updated or deleted.";

    /// <summary>
    /// An update without conditions would change every row.
    /// </summary>
    public static string CannotInsertUpdateAll => "An update without conditions would change all rows, which is not allowed here.";

    /// <summary>
    /// A delete without conditions would remove every row.
    /// </summary>
    public static string CannotDeleteAll => "A delete without conditions would remove all rows, which is not allowed here.";

    /// <summary>
    /// A fetch of a single row found more than one.
    /// </summary>
    public static string NotASingleRow => "More than one row matches where a single row is expected.";

    /// <summary>
    /// The filter of an entity collection was set a second time.
    /// </summary>
    public static string EntityCollectionBaseFilterCanOnlyBeSetOnce => "The filter of an entity collection can be set only once.";

    /// <summary>
    /// Milliseconds (negative: back from now) within which a new page fetch of an entity collection loads all rows at once.
    /// </summary>
    public static int EntityCollectionFetchThreshold => -1000;

    /// <summary>
    /// Paged fetching of an entity collection is too slow: all rows are fetched at once.
    /// </summary>
    public static string EntityCollectionTooSlowFetchingAllEntities => "Fetching the entities page by page is too slow; all entities are fetched at once.";

    /// <summary>
    /// The enumerator of an entity collection stands before the first or after the last entity.
    /// </summary>
    public static string EntityCollectionCollectionWasModified => "The enumerator stands before the first or after the last entity, or the collection was modified.";
}
