/*
 * Maps readable names to the Odoo method strings passed to execute_kw. These cover search, read,
 * field metadata, grouping, create, update, delete and translations.
 */
namespace Draritix.Data.Providers.Odoo.JsonRpc.ExecuteKw;

public static class Method
{
    public const string Search = "search";

    public const string Read = "read";

    public const string GetFields = "fields_get";

    public const string SearchAndRead = "search_read";

    public const string SearchCount = "search_count";

    public const string ReadGroup = "read_group";

    public const string FormattedReadGroup = "formatted_read_group";

    public const string Create = "create";

    /// <summary>
    /// Update maps to write and Delete to unlink, so the constant name and its value differ.
    /// </summary>
    public const string Update = "write";

    public const string Delete = "unlink";

    public const string GetFieldTranslations = "get_field_translations";

    public const string UpdateFieldTranslations = "update_field_translations";
}
