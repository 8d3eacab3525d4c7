using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Draritix.Data.DataModel;

/// <summary>
/// The files of an exported model, by path, and the bundle that holds them.
/// </summary>
public static class DataModelFolderExport
{
    /// <summary>
    /// The files of a model: the model itself as &lt;product&gt;.datamodel.json in its canonical layout.
    /// </summary>
    public static SortedDictionary<string, string> GetFiles(JsonObject model)
    {
        string name = DataModelWriter.Text((model["products"] as JsonArray)?.FirstOrDefault()?["name"]) ?? "model";

        return new SortedDictionary<string, string>(StringComparer.Ordinal)
        {
            [name + ".datamodel.json"] = DataModelWriter.FormatModel(model)
        };
    }

    /// <summary>
    /// The bundle of the files, sorted by path.
    /// </summary>
    public static JsonObject GetBundle(SortedDictionary<string, string> files)
    {
        var items = new JsonArray();

        foreach (var file in files)
            items.Add(new JsonObject { ["path"] = file.Key, ["content"] = file.Value });

        return new JsonObject
        {
            ["comment"] = "Draritix data model bundle in JSON format.",
            ["format"] = "draritix-data-model-bundle",
            ["formatVersion"] = "1",
            ["files"] = items
        };
    }
}
