using Draritix.Basics;

#nullable enable
namespace Draritix.Data.Providers.OData;

/// <summary>
/// ODATA data container metadata.
/// </summary>
public class ODataDataContainerMetadata : Dictionary<string, ODataObjectDefinition>
{
    /// <summary>
    /// Constructs an empty OData data container.
    /// </summary>
    public ODataDataContainerMetadata() : this(0)
    {
    }

    /// <summary>
    /// Constructs a OData data container set with an estimated capacity.
    /// </summary>
    public ODataDataContainerMetadata(int capacity) : this(capacity, StringComparer.OrdinalIgnoreCase)
    {
    }

    /// <summary>
    /// Constructs an empty OData data container with a custom comparer.
    /// </summary>
    public ODataDataContainerMetadata(int capacity, StringComparer stringComparer) : base(capacity, stringComparer)
    {
    }

    /// <summary>
    /// Returns a uniform metadata object to provider-independent code.
    /// </summary>
    public DataContainerMetadata GetDataContainerMetadata(GlobalState             owner, ExecutionOptions executionOptions,
                                                          SqlExecutionStep        sqlExecutionStep,
                                                          IDataProvider           originatingProvider)
    {
        // Checked first, so no partly filled container is built without a provider.
        if (originatingProvider == null)
        {
            throw new
                DraritixSystemException(owner, executionOptions,
                                         "itgenoda703",
                                         "Missing originating provider.");
        }

        // Sized from the number of tables, since every entry is copied across.
        DataContainerMetadata performance = new DataContainerMetadata(owner, executionOptions, originatingProvider, Count);

        foreach (KeyValuePair<string, ODataObjectDefinition> pairNameTable in this)
        {
            // Keys are unique under the dictionary comparer, which ignores case unless another
            // comparer is given. So "Orders" and "ORDERS" never both reach Add.
            performance.Add(owner, executionOptions, sqlExecutionStep, pairNameTable.Key,
                            pairNameTable.Value);
        }

        return performance;
    }

    /// <summary>
    /// Returns hints for similar alternatives.
    /// </summary>
    public virtual string GetHintsForTable(GlobalState    owner, ExecutionOptions executionOptions,      string tableName,
                                           int            maxLengthHints = 128)
    {
        // An empty name has nothing to compare against, so it is rejected before any candidates
        // are collected.
        if (string.IsNullOrEmpty(tableName))
        {
            throw new
                DraritixSystemException(owner, executionOptions,
                                         "itgenoda704",
                                         "Missing table name.");
        }

        // The candidates are each definition's TableName, not the dictionary keys.
        string[]? tableNames =
            this
                ?.Values
                .Select(c => c.TableName)
                .ToArray();

        return tableName.GetSimilarAlternatives(owner, executionOptions, tableNames, maxLengthHints);
    }
}
