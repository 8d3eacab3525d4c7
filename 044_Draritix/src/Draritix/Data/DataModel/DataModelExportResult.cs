using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Draritix.Data.DataModel;

/// <summary>
/// The model of one schema of a database, together with what about its export the model does not carry.
/// </summary>
public sealed class DataModelExportResult
{
    /// <summary>
    /// Initialises a new instance.
    /// </summary>
    public DataModelExportResult(JsonObject model, IReadOnlyList<string> notes)
    {
        Model = model;
        Notes = notes;
    }

    /// <summary>
    /// The model of the schema.
    /// </summary>
    public JsonObject Model { get; }

    /// <summary>
    /// What about the export the model does not carry.
    /// </summary>
    public IReadOnlyList<string> Notes { get; }
}
