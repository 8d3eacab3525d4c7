namespace Draritix.Data.Providers.Odoo;

/// <summary>
/// List of odoo data types.
/// </summary>
public static class OdooDataType
{
    /// <summary>
    /// Boolean flag.
    /// </summary>
    public const string Boolean = "boolean";

    /// <summary>
    /// Date.
    /// </summary>
    public const string Date = "date";

    /// <summary>
    /// Datetime.
    /// </summary>
    public const string DateTime = "datetime";

    /// <summary>
    /// Character data.
    /// </summary>
    public const string Char = "char";

    /// <summary>
    /// Text unstructered data.
    /// </summary>
    public const string Text = "text";

    /// <summary>
    /// Json structured data.
    /// </summary>
    public const string Json = "json";

    /// <summary>
    /// Html structured data.
    /// </summary>
    public const string Html = "html";

    /// <summary>
    /// Integer numeric data.
    /// </summary>
    public const string Integer = "integer";

    /// <summary>
    /// Floating point numeric data.
    /// </summary>
    public const string Float = "float";

    /// <summary>
    /// Monetary numeric data.
    /// </summary>
    public const string Monetary = "monetary";

    /// <summary>
    /// Binary data.
    /// </summary>
    public const string Binary = "binary";

    /// <summary>
    /// Nominal data: limited text options available.
    /// </summary>
    public const string Selection = "selection";

    /// <summary>
    /// Relation N-N.
    /// </summary>
    public const string Many2Many = "many2many";

    /// <summary>
    /// Relation N-1.
    /// </summary>
    public const string Many2One = "many2one";

    /// <summary>
    /// Relation 1-N.
    /// </summary>
    public const string One2Many = "one2many";

    /// <summary>
    /// Relation N-1 by reference.
    /// </summary>
    public const string Many2OneReference = "many2one_reference";

    /// <summary>
    /// Properties.
    /// </summary>
    public const string Properties = "properties";

    /// <summary>
    /// Properties Definition.
    /// </summary>
    public const string PropertiesDefinition = "properties_definition";

    /// <summary>
    /// Reference.
    /// </summary>
    public const string Reference = "reference";

    /// <summary>
    /// Vector.
    /// </summary>
    public const string Vector = "vector";
}
