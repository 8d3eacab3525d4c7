using System;
using System.Text.Json.Nodes;

namespace Draritix.Data.DataModel;

/// <summary>
/// What an export of a data model from a database platform does differently per platform.
/// </summary>
public sealed class DataModelExportDialect
{
    /// <summary>
    /// Constructs the dialect of a platform.
    /// </summary>
    /// <param name="platform">Name of the platform in the model, such as postgresql.</param>
    /// <param name="mapDataType">Maps a native data type to the type of the model with its length, precision and scale.</param>
    /// <param name="classifyDefault">Puts the default expression of a column in the column of the model.</param>
    /// <param name="prepare">Prepares a native SQL text for conversion to portable SQL.</param>
    public DataModelExportDialect(
        string platform,
        Func<string, (string Type, int? Length, int? Precision, int? Scale)> mapDataType,
        Action<JsonObject, string, string> classifyDefault,
        Func<string, string> prepare)
    {
        Platform = platform;
        MapDataType = mapDataType;
        ClassifyDefault = classifyDefault;
        Prepare = prepare;
    }

    /// <summary>
    /// Name of the platform in the model.
    /// </summary>
    public string Platform { get; }

    /// <summary>
    /// Maps a native data type to the type of the model with its length, precision and scale.
    /// </summary>
    public Func<string, (string Type, int? Length, int? Precision, int? Scale)> MapDataType { get; }

    /// <summary>
    /// Puts the default expression of a column (column, expression, schema) in the column of the model.
    /// </summary>
    public Action<JsonObject, string, string> ClassifyDefault { get; }

    /// <summary>
    /// Prepares a native SQL text for conversion to portable SQL.
    /// </summary>
    public Func<string, string> Prepare { get; }

    /// <summary>
    /// Whether the name of a primary key (table, name) is the one the platform gives by itself, so the model leaves it out.
    /// </summary>
    public Func<string, string, bool> IsDefaultPrimaryKeyName { get; init; } = (table, name) => false;

    /// <summary>
    /// The step that creates an index from its native definition; null when the index is not exported as a step.
    /// </summary>
    public Func<string, string> IndexStepText { get; init; } = definition => null;

    /// <summary>
    /// The native text of a view as the model holds it.
    /// </summary>
    public Func<string, string> ViewText { get; init; } = text => text;

    /// <summary>
    /// The data type of a sequence without one of its own.
    /// </summary>
    public string DefaultSequenceDataType { get; init; } = "bigint";
}
