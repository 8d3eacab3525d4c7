namespace Draritix.Producer;

/// <summary>
/// A database the current user has pinned as a favourite and/or has recently connected to; one entry carries both roles.
/// </summary>
[System.Serializable]
[System.Xml.Serialization.XmlRoot(ElementName = "FavoriteDatabase")]
[Draritix.Basics.JsonDocumentation(
    Title = "Favorite Database",
    AvailableSince = "27.0")]
public class FavoriteDatabase
{
    /// <summary>
    /// Full name of the database, composed of the name of the database group and the name of the database.
    /// </summary>
    [Draritix.Basics.JsonDocumentation(
        Example = "Production\\Oracle",
        AvailableSince = "27.0")]
    [System.Xml.Serialization.XmlElement("FullName")]
    [System.Text.Json.Serialization.JsonPropertyName("fullName")]
    public string? FullName { get; set; }

    /// <summary>
    /// Identifier of the database as known when the entry was registered.
    /// </summary>
    [Draritix.Basics.JsonDocumentation(
        Example = "19345bf9-cba1-473d-ac62-1b8ee7e74fbf",
        AvailableSince = "27.0")]
    [System.Xml.Serialization.XmlElement("DatabaseId")]
    [System.Text.Json.Serialization.JsonPropertyName("databaseId")]
    public System.Guid? DatabaseId { get; set; }

    /// <summary>
    /// Whether the user pinned this database as a favourite. Null leaves an earlier proposal of `starred`
    /// standing, false is the user declining it, and an entry which merely records a connection keeps null
    /// instead of pretending the user unpinned anything.
    /// </summary>
    [Draritix.Basics.JsonDocumentation(
        AvailableSince = "27.0")]
    [System.Xml.Serialization.XmlElement("Pinned")]
    [System.Text.Json.Serialization.JsonPropertyName("pinned")]
    public bool? Pinned { get; set; }

    /// <summary>
    /// Date and time the user last connected to this database successfully, respective to UTC.
    /// </summary>
    [Draritix.Basics.JsonDocumentation(
        Example = "2022-11-21T15:32:47Z",
        AvailableSince = "27.0")]
    [System.Xml.Serialization.XmlElement("LastUsedUtc")]
    [System.Text.Json.Serialization.JsonPropertyName("lastUsedUtc")]
    public System.DateTime? LastUsedUtc { get; set; }

    /// <summary>
    /// Number of successful connections to this database.
    /// </summary>
    [Draritix.Basics.JsonDocumentation(
        Default = 0,
        AvailableSince = "27.0")]
    [System.Xml.Serialization.XmlElement("UseCount")]
    [System.Text.Json.Serialization.JsonPropertyName("useCount")]
    [System.ComponentModel.DefaultValue(0)]
    public int UseCount { get; set; }

    /// <summary>
    /// Parameterless constructor for XML and JSON deserialization.
    /// </summary>
    public FavoriteDatabase()
    {
    }

    public FavoriteDatabase(
        string? databaseFullName)
    {
        FullName = databaseFullName;
    }

    public override string ToString()
    {
        // Intended for trace output; null Pinned and LastUsedUtc show as empty text.
        return $"{FullName} (pinned: {Pinned}, used: {UseCount:N0}x, last used: {LastUsedUtc})";
    }
}
