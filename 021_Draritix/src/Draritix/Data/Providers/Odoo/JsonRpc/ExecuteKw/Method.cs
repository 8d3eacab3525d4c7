namespace Draritix.Data.Providers.Odoo.JsonRpc.ExecuteKw;

/// <summary>
/// List of methods of Odoo models.
/// </summary>
public static class Method
{
    /// <summary>
    /// The name of the method that provides search capabilities..
    /// </summary>
    public const string Search = "search";

    /// <summary>
    /// The name of the method that provides read capabilities.
    /// </summary>
    public const string Read = "read";

    /// <summary>
    /// The name of the method that provides fields structure description.
    /// </summary>
    public const string GetFields = "fields_get";

    /// <summary>
    /// The name of the method that provides combined search-and-read capabilities.
    /// </summary>
    public const string SearchAndRead = "search_read";

    /// <summary>
    /// The name of the method that provides counting capabilities.
    /// </summary>
    public const string SearchCount = "search_count";

    /// <summary>
    /// The name of the method that provides grouped read capabilities.
    /// </summary>
    public const string ReadGroup = "read_group";

    /// <summary>
    /// The name of the method that provides grouped and formatted read capabilities.
    /// </summary>
    public const string FormattedReadGroup = "formatted_read_group";

    /// <summary>
    /// The name of the method that provides create capabilities.
    /// </summary>
    public const string Create = "create"; // (create one or more resources)

    /// <summary>
    /// The name of the method that provides updating capabilities.
    /// </summary>
    public const string Update = "write";

    /// <summary>
    /// The name of the method that provides deletion capabilities.
    /// </summary>
    public const string Delete = "unlink";

    /// <summary>
    /// Get the terms for the requested fields
    /// </summary>
    public const string GetFieldTranslations = "get_field_translations";

    /// <summary>
    /// Update field terms in the database.
    /// </summary>
    public const string UpdateFieldTranslations = "update_field_translations";
}
