/*
 * Helpers for a data dictionary provider that reports its data model as static, decides whether a
 * column is requested by checking a sparse array pool, and describes an object's primary key.
 * Metadata and partitions are fetched from a data container so that any failure other than
 * cancellation is written to the trace and turned into a null or Error result, which leaves that
 * container out of the dictionary view. A view's public source definition is looked up by name
 * among the backing database provider's views.
 */
using System;
using Draritix.Sql;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// An aggregated data provider for any source for the purpose of making an overview of the data model.
/// </summary>
public partial class DataDictionaryProvider
    : GenericServiceDataProvider
{
    /// <summary>
    /// We assume the data model is static.
    /// </summary>
    public override bool IsDataModelStatic
    {
        get {
            return true;
        }
    }

    private static bool IsColumnRequested(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool, DatabaseColumnDefinitionCollection objectDefinitionFields, string columnName, int position)
    {
        // A null field collection yields a null definition here, which the next line treats as
        // requested.
        var databaseColumnDefinition = objectDefinitionFields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, columnName, true);

        // A column counts as requested when there is no pool or no matching definition; otherwise
        // the pool decides from the definition's position and the given position.
        return sparseArrayPool == null || databaseColumnDefinition == null || sparseArrayPool.IsPositionInUse(databaseColumnDefinition.Position, position);
    }

    private static string GetPrimaryKeyDescription(ObjectDefinition objectDefinition)
    {
        // A single key field takes precedence; otherwise composite fields such as ["A", "B"] give
        // "A, B", and a null or empty array gives null.
        if (!string.IsNullOrEmpty(objectDefinition.PrimaryKeyField))
        {
            return objectDefinition.PrimaryKeyField;
        }

        var compositePrimaryKeyFields = objectDefinition.CompositePrimaryKeyFields;

        if (compositePrimaryKeyFields == null || compositePrimaryKeyFields.Length <= 0)
        {
            return null;
        }

        return string.Join(", ", compositePrimaryKeyFields);
    }

    private static DataContainerMetadata TryGetDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDataProvider dataContainer)
    {
        // Cancellation still propagates; any other exception is traced and becomes null, so one
        // failing container does not stop the whole view.
        try
        {
            return dataContainer.GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            TraceDataContainerLeftOut(owner, executionOptions, dataContainer, "metadata", ex);
            return null;
        }
    }

    private static (ActionResultStatus, PartitionInfo) TryGetPartitions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDataProvider dataContainer, bool useCache = true)
    {
        try
        {
            return dataContainer.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, useCache, true);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            TraceDataContainerLeftOut(owner, executionOptions, dataContainer, "partitions", ex);
            // The Error status with null partition info lets the caller skip this container
            // instead of failing.
            return (
                ActionResultStatus.Error,
                null
            );
        }
    }

    private static void TraceDataContainerLeftOut(GlobalState owner, ExecutionOptions executionOptions, IDataProvider dataContainer, string missingInformation, Exception exception)
    {
        // The message is logged at Debug level under the container alias, naming which information
        // was missing.
        DraritixTrace.WriteLine(owner, executionOptions, $"The data container '{dataContainer.DataContainerAlias}' ({dataContainer.Name}) is left out of a view of the data dictionary, since its {missingInformation} could not be retrieved: {exception.GetAllMessages(owner, executionOptions)}", "itgenddr060", LoggingLevel.Debug, null, dataContainer.DataContainerAlias, null, null, null, null, (string)null);
    }

    internal string GetViewPublicSourceDefinition(GlobalState owner, ExecutionOptions executionOptions, string viewName)
    {
        var viewPublicQualifiedName = viewName;

        var viewSpecSource = this.BackingDatabaseProvider;

        // The first view whose name matches under the SQL column name comparer wins; the result is
        // null with no backing provider or no match.
        var viewSpec = viewSpecSource?.GetSqlViews(owner, executionOptions).OfType<SqlViewSpec>().FirstOrDefault(candidate =>
                                                   {
                                                       return SqlUtility.ColumnNameComparer.Equals(candidate.Name, viewPublicQualifiedName);
                                                   }
                                           );

        return viewSpec?.PublicSourceDefinition;
    }
}
