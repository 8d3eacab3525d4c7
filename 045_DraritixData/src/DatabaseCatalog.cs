namespace Draritix.Data;

/// <summary>
/// Collection of database schemas belonging to a database catalog.
/// </summary>
public class DatabaseCatalog : System.Collections.Generic.Dictionary<string, DatabaseSchema>
{
    /// <summary>
    /// Initiates an instance of the 'DatabaseCatalog' class.
    /// </summary>
    public DatabaseCatalog() { }
}
