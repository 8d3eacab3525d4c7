using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;
using Draritix.Basics;

namespace Draritix.Data.DataModel;

/// <summary>
/// The driver's adapter over an imported data model: the tables of the
/// imported document, indexed for lookup by name.
/// </summary>
public sealed partial class DataModelDictionary
{
    /// <summary>
    /// One adapter per imported document, built on first use.
    /// </summary>
    private static readonly ConditionalWeakTable<ImportedDataModel, DataModelDictionary> Cache = new();

    /// <summary>
    /// Table names match without regard to case, so a lookup for "Orders" finds a table the model
    /// lists as "ORDERS".
    /// </summary>
    private readonly Dictionary<string, DataModelTableSemantics> _byTable = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Instances come only from Build, reached through Get or FromModel.
    /// </summary>
    private DataModelDictionary()
    {
    }

    /// <summary>
    /// The adapter over the model imported for this data provider's data
    /// container, or null without a matching import.
    /// </summary>
    public static DataModelDictionary? Get(
        GlobalState            owner,
        ExecutionOptions       executionOptions,
        IProviderManager       manager,
        IDataProvider          provider)
    {
        // A model imported for another data container is never used here, even when it is the
        // session's current model.
        var model = DataModelSession.Get(manager);

        if (model is null ||
            !string.Equals(model.DataContainerAlias, provider.DataContainerAlias, StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }

        // The table is keyed weakly by the imported document, so an adapter is built once per
        // document and can be collected along with it. The owner, options and platform of the
        // first call stay fixed into that adapter.
        return Cache.GetValue(
            model,
            document => Build(owner, executionOptions, document, DataModelSession.GetPlatform(provider)));
    }

    /// <summary>
    /// The adapter over an imported model without session or connection,
    /// assumed to be written for the given platform.
    /// </summary>
    public static DataModelDictionary FromModel(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        JsonObject       model,
        string?          platform)
    {
        // Without a session there is no data container to compare against, and the result bypasses
        // the cache, so every call builds afresh.
        var document = new ImportedDataModel(model, null, null, platform);

        return Build(owner, executionOptions, document, platform);
    }

    /// <summary>
    /// Projects the imported document for the platform and indexes the semantics of its tables and views by name.
    /// </summary>
    private static DataModelDictionary Build(
        GlobalState        owner,
        ExecutionOptions   executionOptions,
        ImportedDataModel  document,
        string?            platform)
    {
        var dictionary = new DataModelDictionary();
        var specification = DataModelProjection.Project(owner, executionOptions, document.Model, null, platform!, null, document.Files);

        foreach (var members in specification.ObjectMembers)
        {
            dictionary._byTable[members.Name] = new DataModelTableSemantics(members);
        }

        return dictionary;
    }

    /// <summary>
    /// The semantics the imported model gives the table, or null when the
    /// model does not describe it.
    /// </summary>
    public DataModelTableSemantics? GetTable(string? tableName)
    {
        // A null name gives null instead of the exception Dictionary would throw.
        return tableName is not null && _byTable.TryGetValue(tableName, out var table)
            ? table
            : null;
    }
}
