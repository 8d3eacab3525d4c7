/*
 * Lists the Odoo field type names as string constants for comparison against the type text of a
 * field.
 */
namespace Draritix.Data.Providers.Odoo;

public static class OdooDataType
{
    public const string Boolean = "boolean";

    public const string Date = "date";

    /// <summary>
    /// Inside this class the bare name DateTime refers to this string constant, not to
    /// System.DateTime.
    /// </summary>
    public const string DateTime = "datetime";

    public const string Char = "char";

    public const string Text = "text";

    public const string Json = "json";

    public const string Html = "html";

    public const string Integer = "integer";

    public const string Float = "float";

    public const string Monetary = "monetary";

    public const string Binary = "binary";

    public const string Selection = "selection";

    /// <summary>
    /// Relational types keep Odoo's spelling, in lower case with the digit in the middle, such as
    /// many2one.
    /// </summary>
    public const string Many2Many = "many2many";

    public const string Many2One = "many2one";

    public const string One2Many = "one2many";

    public const string Many2OneReference = "many2one_reference";

    public const string Properties = "properties";

    public const string PropertiesDefinition = "properties_definition";

    public const string Reference = "reference";

    public const string Vector = "vector";
}
