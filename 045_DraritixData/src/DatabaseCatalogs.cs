namespace Draritix.Data;

/// <summary>
/// Collection of database catalogs.
/// </summary>
public class DatabaseCatalogs : System.Collections.Generic.Dictionary<string, DatabaseCatalog>
{
    /// <summary>
    /// Initiates an instance of the 'DatabaseCatalogs' class.
    /// </summary>
    public DatabaseCatalogs() {}
}
