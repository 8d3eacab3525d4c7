namespace Draritix.Data;

using Draritix.Basics;

/// <summary>
/// Database table definition which is a view.
/// </summary>
public class ViewObjectDefinition
    : ObjectDefinition
{
    /// <summary>
    /// Initialize.
    /// </summary>
    /// <param name="owner">Owner global state.</param>
    /// <param name="executionOptions">Options for query execution performed.</param>
    /// <param name="catalogName">Catalog name of the table or view this metadata was retrieved for, or <c>null</c> when none in use.</param>
    /// <param name="schemaName">Schema name of the table or view this metadata was retrieved for, or <c>null</c> when none in use.</param>
    /// <param name="tableName">Name of the table or view this metadata was retrieved for or <c>null</c> when not known.</param>
    /// <param name="tableType">Type of the table or view.</param>
    /// <param name="description">Description of the table or view.</param>
    /// <param name="callSafeName">Allowed characters are <code>[a-z0-9_]</code>.</param>
    /// <param name="primaryKeyField">Primary key as defined for the source system.</param>
    /// <param name="documentation">Documentation, possibly <code>null</code>.</param>
    /// <param name="labelSingular">Name of the view in singular.</param>
    /// <param name="labelPlural">Name of the table or view in plural.</param>
    /// <param name="creationDateUtc">Date of creation of the table or view in UTC.</param>
    /// <param name="lastUpdateDateUtc">Date of last update of the table or view in UTC.</param>
    /// <param name="estimatedNumberOfRows">Estimated number of rows in this table or view.</param>
    /// <param name="estimatedSizeBytes">Estimated number of bytes for this table or view.</param>
    /// <param name="canSelect">Selectable records.</param>
    /// <param name="canInsert">Insertable records.</param>
    /// <param name="canUpdate">Modifiable records.</param>
    /// <param name="canDelete">Deletable records.</param>
    /// <param name="shortName">Shortname as defined by administrator.</param>
    /// <param name="example">Definition of an example for this table or view.</param>
    /// <param name="valid">Flag indicating the values are properly filled.</param>
    /// <param name="isPartitionSpecific">Whether this view returns different results when applied to different partitions.</param>
    /// <param name="labelList">Singleton in the collection, defaults to label plural.</param>
    /// <param name="staticAverageAccessLatencyMs">Average latency in milliseconds before the first record is accessable for reading when the backend source cannot be queried.</param>
    /// <param name="staticAverageFullScanRowsPerMinute">Average connection read throughput in number of results when a full scan takes place and backend source cannot be queried.</param>
    /// <param name="staticAveragePointQueryRowsPerMinute">Average connection read throughput in number of results when a query (by primary key or filter clause) takes place and backend source cannot be queried.</param>
    /// <param name="staticAverageWriteRowsPerMinute">Average connection write throughput in number of results when the backend source cannot be queried.</param>
    /// <param name="tableFunctionParameterList">Parameters in case this is a table-valued function.</param>
    /// <param name="fullQualifiedName">Optional full qualified name.</param>
    /// <param name="technicalDocumentation">Optional documentation in technical format (csv).</param>
    /// <param name="getFieldsFunc">Optional function to obtain the fields.</param>
    /// <param name="clientSideCacheable">Whether this object can be cached on the Draritix SQL Service client side.</param>
    /// <param name="resultCache">If set, overrides the source system's query result caching for this object; <c>null</c> keeps the source system's setting.</param>
    /// <param name="publicSourceDefinition">View definition in the <see cref="IViewDefinitionProvider">public, tooling-facing dialect</see>, or <c>null</c> when the source provides none.</param>
    public ViewObjectDefinition(
        GlobalState owner
        , ExecutionOptions executionOptions
        , string catalogName
        , string schemaName
        , string tableName
        , string tableType
        , string description

        , string callSafeName
        , string primaryKeyField

        , string documentation
        , string labelSingular
        , string labelPlural

        , DateTime? creationDateUtc
        , DateTime? lastUpdateDateUtc

        , long? estimatedNumberOfRows
        , long? estimatedSizeBytes

        , bool canSelect
        , bool canInsert
        , bool canUpdate
        , bool canDelete

        , string shortName
        , string example
        , bool? valid
        , bool isPartitionSpecific
        , string labelList
        , double? staticAverageAccessLatencyMs
        , int? staticAverageFullScanRowsPerMinute
        , int? staticAveragePointQueryRowsPerMinute
        , int? staticAverageWriteRowsPerMinute
        , TableFunctionParameterList tableFunctionParameterList
        , string fullQualifiedName = null
        , string technicalDocumentation = null
        , bool clientSideCacheable = true
        , GetViewFieldsDelegate getFieldsFunc = null
        , bool? resultCache = null
        , string publicSourceDefinition = null
    )
        : base(
            owner,
            executionOptions,
            catalogName,
            schemaName,
            tableName,
            tableType,
            description,
            callSafeName,
            primaryKeyField,
            documentation,
            labelSingular,
            labelPlural,
            creationDateUtc,
            lastUpdateDateUtc,
            estimatedNumberOfRows,
            estimatedSizeBytes,
            canSelect,
            canInsert,
            canUpdate,
            canDelete,
            shortName,
            example,
            valid,
            isPartitionSpecific,
            labelList,
            staticAverageAccessLatencyMs,
            staticAverageFullScanRowsPerMinute,
            staticAveragePointQueryRowsPerMinute,
            staticAverageWriteRowsPerMinute,
            tableFunctionParameterList,
            fullQualifiedName,
            technicalDocumentation,
            clientSideCacheable,
            null,
            null,
            resultCache,
            null,
            publicSourceDefinition
        )
    {
        // The field delegate is stored here rather than passed to the base constructor. GetFields
        // uses it as a fallback when the base holds no fields yet.
        GetFieldsFunc = getFieldsFunc;
    }

    /// <summary>
    /// Function to get the fields.
    /// </summary>
    public GetViewFieldsDelegate GetFieldsFunc { get; }

    /// <summary>
    /// Retrieves columns for this.
    /// </summary>
    /// <param name="owner">Owner of this.</param>
    /// <param name="executionOptions">Options for the execution of this.</param>
    /// <param name="sqlExecutionStep">Execution step in case of a SQL query. May be <code>null</code>.</param>
    public override DatabaseColumnDefinitionCollection GetFields(
        GlobalState owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep sqlExecutionStep)
    {
        // The base result comes first. Fields that are already set, or supplied by the base, take
        // precedence, and the delegate is not called.
        var result = base.GetFields(owner, executionOptions, sqlExecutionStep);

        // The delegate runs only when the base returns no fields and a delegate is present.
        // Without a delegate, the empty base result is returned as is. A view whose delegate
        // returns an empty list still has no fields, so the delegate runs again on the next call.
        if (!result.Any() && GetFieldsFunc != null)
        {
            // This passes the view itself so the delegate can read its names and settings while
            // building the column list.
            var fields = GetFieldsFunc(owner, executionOptions, sqlExecutionStep, this);

            // A null result is treated as a broken delegate rather than a view without columns.
            // Failing here stops a null from reaching SetFields and the callers.
            if (fields == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenvod001",
                    "The method to get fields for the view '" + GetFullQualifiedName(
                        owner
                        , executionOptions
                        , sqlExecutionStep)
                    + "' must return the field list. No fields were returned.");
            }

            // The fetched fields are stored, so later calls are served by the base call above and
            // the delegate is not called again, as long as the list is not empty.
            SetFields(owner, executionOptions, fields);

            // The fetched list is returned directly, without a second trip through the base.
            return fields;
        }

        return result;
    }
}
