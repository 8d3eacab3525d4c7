/*
 * Reads one column's entry from an imported data model's JSON into read-only nullable properties,
 * all set once in the constructor. A key that is absent or of the wrong kind generally leaves its
 * property null, so callers can tell "unstated" apart from a stated value. Stricter merges the
 * model's discretion level with one supplied by the driver.
 */
using System.Text.Json.Nodes;

namespace Draritix.Data.DataModel;

/// <summary>
/// One column's semantics as an imported data model states them, for one table.
/// </summary>
public sealed class DataModelColumnDictionarySemantics
{
    /// <summary>
    /// The inDisplayColumns flag says whether the table lists this column among its display
    /// columns; it only supplies the default for DisplayInLov.
    /// </summary>
    internal DataModelColumnDictionarySemantics(
        JsonObject moduleColumnObject,
        bool       inDisplayColumns)
    {

        Label               = DataModelWriter.Text(moduleColumnObject["label"]);
        LabelPlural         = DataModelWriter.Text(moduleColumnObject["labelPlural"]);
        LabelHeading        = DataModelWriter.Text(moduleColumnObject["labelHeading"]);
        Documentation       = DataModelWriter.Text(moduleColumnObject["documentation"]);
        // Only a scalar JSON value is taken; an object or array given as the example leaves
        // Example null.
        Example             = (moduleColumnObject["example"] as JsonValue)?.AsScalarText();
        SemanticType        = DataModelWriter.Text(moduleColumnObject["semanticType"]);
        UnitOfMeasure       = DataModelWriter.Text(moduleColumnObject["unitOfMeasure"]);
        UnitOfMeasureColumn = DataModelWriter.Text(moduleColumnObject["unitOfMeasureColumn"]);
        Currency            = DataModelWriter.Text(moduleColumnObject["currency"]);
        CurrencyColumn      = DataModelWriter.Text(moduleColumnObject["currencyColumn"]);
        // The allowed values are kept as the array's JSON text, for example ["a","b"]. An empty
        // array or a non-array gives null, so an empty list counts the same as no list.
        AllowedValues       = moduleColumnObject["allowedValues"] is JsonArray allowedValuesArray && allowedValuesArray.Count > 0
            ? allowedValuesArray.ToJsonString()
            : null;

        // A logicalReference that is not an object leaves both the table and the column null.
        LogicalReferenceTable = (moduleColumnObject["logicalReference"] as JsonObject) is { } logicalReference
            ? DataModelWriter.Text(logicalReference["table"])
            : null;

        // The same node is read and type-tested again for the column, so a reference naming a
        // table but no column yields a table with a null column.
        LogicalReferenceColumn = (moduleColumnObject["logicalReference"] as JsonObject) is { } logicalReference2
            ? DataModelWriter.Text(logicalReference2["column"])
            : null;

        DisplayControl     = DataModelWriter.Text(moduleColumnObject["displayControl"]);
        DisplayFormat      = DataModelWriter.Text(moduleColumnObject["displayFormat"]);
        DisplayOrder       = DataModelWriter.Whole(moduleColumnObject["displayOrder"]);
        DisplayInResults   = moduleColumnObject["displayInResults"].Logical();
        DisplayInRecord    = moduleColumnObject["displayInRecord"].Logical();
        DisplayInFilter    = moduleColumnObject["displayInFilter"].Logical();

        // Without an explicit setting, a column among the table's display
        // columns is shown in lists of values.
        DisplayInLov       = moduleColumnObject["displayInLov"].Logical() ?? (inDisplayColumns ? true : null);
        UserChangeable     = moduleColumnObject["userChangeable"].Logical();
        DerivedValue       = moduleColumnObject["derivedValue"].Logical();
        CheckSpelling      = moduleColumnObject["checkSpelling"].Logical();
        MinimumLength      = DataModelWriter.Whole(moduleColumnObject["minimumLength"]);
        MinimumValue       = moduleColumnObject["minimumValue"].Number();
        MaximumValue       = moduleColumnObject["maximumValue"].Number();
        Pattern            = DataModelWriter.Text(moduleColumnObject["pattern"]);
        // Matching is case-sensitive, so a differently cased or unknown name gives null rather
        // than an error.
        DiscretionType     = Enum.TryParse<DiscretionType>(DataModelWriter.Text(moduleColumnObject["discretionType"]), ignoreCase: false, out var discretionTypeValue)
            ? discretionTypeValue
            : null;

        // A level that DiscretionUtility cannot parse is treated as unstated and gives null.
        DiscretionLevel = DiscretionUtility.TryParseLevel(DataModelWriter.Text(moduleColumnObject["discretionLevel"]), out var discretionLevelValue)
            ? discretionLevelValue
            : null;
    }

    public string? Label               { get; }
    public string? LabelPlural         { get; }
    public string? LabelHeading        { get; }
    public string? Documentation       { get; }
    public string? Example             { get; }
    public string? SemanticType        { get; }
    public string? UnitOfMeasure       { get; }
    public string? UnitOfMeasureColumn { get; }
    public string? Currency            { get; }
    public string? CurrencyColumn      { get; }
    public string? AllowedValues       { get; }
    public string? LogicalReferenceTable  { get; }
    public string? LogicalReferenceColumn { get; }
    public string? DisplayControl      { get; }
    public string? DisplayFormat       { get; }
    public int?    DisplayOrder        { get; }
    public bool?   DisplayInResults    { get; }
    public bool?   DisplayInRecord     { get; }
    public bool?   DisplayInFilter     { get; }
    public bool?   DisplayInLov        { get; }
    public bool?   UserChangeable      { get; }
    public bool?   DerivedValue        { get; }
    public bool?   CheckSpelling       { get; }
    public int?    MinimumLength       { get; }
    public decimal? MinimumValue       { get; }
    public decimal? MaximumValue       { get; }
    public string? Pattern             { get; }
    public DiscretionType?  DiscretionType  { get; }
    public DiscretionLevel? DiscretionLevel { get; }

    /// <summary>
    /// The discretion level the model and the driver together ask:
    /// whichever is stricter; none where neither speaks.
    /// </summary>
    public DiscretionLevel? Stricter(DiscretionLevel? engine)
    {
        // When the driver states no level, the model's level is returned as is, including null.
        if (engine is null)
        {
            return DiscretionLevel;
        }

        if (DiscretionLevel is null)
        {
            return engine;
        }

        // The higher underlying number is treated as stricter: with the driver at 1 and the model
        // at 3, the result is the level whose value is 3.
        return (DiscretionLevel)Math.Max((int)engine, (int)DiscretionLevel);
    }
}
