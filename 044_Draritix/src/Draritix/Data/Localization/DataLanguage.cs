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
}
