using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Provides a container with metadata for the provider.
/// </summary>
public class ODataDataContainerMetadata
    : Dictionary<string, ODataObjectDefinition>
{
    /// <summary>Constructs the metadata.
    /// </summary>
    public ODataDataContainerMetadata()
        : this(0)
    {
    }

    /// <summary>Constructs the metadata.
    /// </summary>
    /// <param name="capacity"></param>
    public ODataDataContainerMetadata(int capacity)
        : this(capacity, StringComparer.OrdinalIgnoreCase)
    {
    }

    /// <summary>Constructs the metadata.
    /// </summary>
    /// <param name="capacity"></param>
    /// <param name="stringComparer"></param>
    public ODataDataContainerMetadata(int capacity, StringComparer stringComparer)
        : base(capacity, stringComparer)
    {
    }

    /// <summary>Returns the public DataContainerMetadata based on the table definitions.
    /// </summary>
    /// <param name="owner">The owner of the dialog.</param>
    /// <param name="executionOptions">The execution options of the current dialog.</param>
    /// <param name="sqlExecutionStep">The SQL execution step which currently evaluated this expression or <value>null</value> if none. This can be used to for example cancel the evaluation in the middle of an expression.</param>
    /// <param name="originatingProvider">Provider from which this metadata container was requested.</param>
    /// <returns>DataContainerMetadata object.</returns>
    public DataContainerMetadata GetDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDataProvider originatingProvider)
    {
        // The result is bound to this provider, so it cannot be null.
        if (originatingProvider == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenoda703", "Missing originating provider.");
        }

        // Presized to the number of definitions, since every entry is copied.
        var result = new DataContainerMetadata(originatingProvider, Count);

        // Copies each key and definition one to one. With the default OrdinalIgnoreCase comparer,
        // table keys differing only in case cannot coexist.
        foreach (var importantMatch in this)
        {
            result.Add(
                owner, executionOptions, sqlExecutionStep,
                importantMatch.Key, importantMatch.Value);
        }

        return result;
    }

    /// <summary>Gets the hints for a table not found.
    /// </summary>
    /// <param name="owner">The owner of the dialog.</param>
    /// <param name="executionOptions">The execution options of the current dialog.</param>
    /// <param name="tableName">Name of the table.</param>
    /// <param name="maxLengthHints">The maximum length hints.</param>
    /// <returns>System.String.</returns>
    /// <exception cref="DraritixSystemException">Missing table name.</exception>
    public virtual string GetHintsForTable(GlobalState owner, ExecutionOptions executionOptions, string tableName, int maxLengthHints = 128)
    {
        // Empty names are rejected as well as null ones.
        if (string.IsNullOrEmpty(tableName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenoda704", "Missing table name.");
        }

        // Suggestions are drawn from the TableName of every definition and bounded by
        // maxLengthHints, which is 128 by default.
        return tableName.GetSimilarAlternatives(
            owner,
            executionOptions,
            this?.Values.Select(d => d.TableName).ToArray(),
            maxLengthHints);
    }
}
