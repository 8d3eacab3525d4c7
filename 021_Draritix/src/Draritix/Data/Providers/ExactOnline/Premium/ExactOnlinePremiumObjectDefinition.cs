using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline.Premium;

/// <summary>
/// Presents an object in-memory.
/// </summary>
public class ExactOnlinePremiumObjectDefinition : ObjectDefinition
{
  /// <summary>
  /// Optional, defaulting to null; when null the column list depends entirely on what the base
  /// definition holds.
  /// </summary>
  private readonly GetViewFieldsDelegate _getFieldsFunc;
  /// <summary>
  /// Alternative definition for querying through Microsoft SQL Server when in-memory processing is
  /// slow; the constructor stores it without any check.
  /// </summary>
  private readonly ObjectDefinition      _sqlServerObjectDefinition;

  /// <summary>
  /// Constructor.
  /// </summary>
  /// <param name="owner">Owning module.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="catalogName">Name of the catalog.</param>
  /// <param name="schemaName">Name of the schema.</param>
  /// <param name="tableName">Name of the object.</param>
  /// <param name="tableType">Type of the object.</param>
  /// <param name="callSafeName">Name of the name which can be called. This may or may not contain the complete path.</param>
  /// <param name="description">Description</param>
  /// <param name="primaryKeyField">Name of the primary key field.</param>
  /// <param name="documentation">Functional documentation in HTML.</param>
  /// <param name="labelSingular">Label, singular.</param>
  /// <param name="labelPlural">Label, plural.</param>
  /// <param name="creationDateUtc">Date the object was created. Can <c>null</c> if unknown.</param>
  /// <param name="lastUpdateDateUtc">Date the object was last updated. Can <c>null</c> if unknown.</param>
  /// <param name="estimatedNumberOfRows">Estimated number of rows (cardinality).</param>
  /// <param name="estimatedSizeBytes">Estimate size in bytes.</param>
  /// <param name="canSelect">Can the object be queried by a SELECT-statement?.</param>
  /// <param name="canInsert">Can rows be added to the object by an INSERT-statement?</param>
  /// <param name="canUpdate">Can rows of the object be changed by an UPDATE-statement?</param>
  /// <param name="canDelete">Can rows be removed from the object by a DELETE-statement?</param>
  /// <param name="shortName">Name of the object you can use instead of its full name.</param>
  /// <param name="example">Example query.</param>
  /// <param name="valid">Is this object valid?</param>
  /// <param name="isPartitionSpecific">Does this object apply partitioning?</param>
  /// <param name="labelList">List of titles in a report.</param>
  /// <param name="staticAverageAccessLatencyMs">Optional static latency.</param>
  /// <param name="staticAverageFullScanRowsPerMinute">Optional static full scan rows per minute.</param>
  /// <param name="staticAveragePointQueryRowsPerMinute">Optional static point query rows per minute.</param>
  /// <param name="staticAverageWriteRowsPerMinute">Optional static write rows per minute.</param>
  /// <param name="tableFunctionParameterList">Parameters to pass if this object is filled by invocation of a table function.</param>
  /// <param name="fullQualifiedName">Full qualified name.</param>
  /// <param name="technicalDocumentation">Technical documentation in HTML.</param>
  /// <param name="clientSideCacheable">Can the result of this object be buffered in a client-side cache with the provider?</param>
  /// <param name="resultCache">Optional setting on the use of the resultCache.</param>
  /// <param name="getFieldsFunc">Function to get the fields.</param>
  /// <param name="sqlServerObjectDefinition">Alternative implementation in Microsoft SQL Server when slow in-memory performance.</param>
  public ExactOnlinePremiumObjectDefinition(GlobalState             owner, ExecutionOptions executionOptions, string catalogName, string schemaName,
                                            string                  tableName, string tableType, string description,
                                            string                  callSafeName,
                                            string                  primaryKeyField, string documentation, string labelSingular,
                                            string                  labelPlural, DateTime? creationDateUtc, DateTime? lastUpdateDateUtc,
                                            long?                   estimatedNumberOfRows, long? estimatedSizeBytes, bool canSelect, bool canInsert,
                                            bool                    canUpdate, bool canDelete, string shortName, string example,
                                            bool?                   valid,
                                            bool                    isPartitionSpecific,
                                            string                  labelList,
                                            double?                 staticAverageAccessLatencyMs,
                                            int?                    staticAverageFullScanRowsPerMinute,
                                            int?                    staticAveragePointQueryRowsPerMinute,
                                            int?                    staticAverageWriteRowsPerMinute,
                                            TableFunctionParameterList  tableFunctionParameterList,
                                            ObjectDefinition        sqlServerObjectDefinition,
                                            string                  fullQualifiedName          = null,
                                            string                  technicalDocumentation     = null,
                                            bool                    clientSideCacheable        = true,
                                            GetViewFieldsDelegate   getFieldsFunc = null,
                                            bool?                   resultCache                = null
                                            ) : base(owner, executionOptions, catalogName, schemaName,
                                                     tableName, tableType, description, callSafeName, primaryKeyField, documentation, labelSingular,
                                                     labelPlural, creationDateUtc, lastUpdateDateUtc, estimatedNumberOfRows, estimatedSizeBytes,
                                                     canSelect, canInsert, canUpdate, canDelete, shortName, example,
                                                     valid,
                                                     isPartitionSpecific,
                                                     labelList,
                                                     staticAverageAccessLatencyMs,
                                                     staticAverageFullScanRowsPerMinute,
                                                     staticAveragePointQueryRowsPerMinute,
                                                     staticAverageWriteRowsPerMinute,
                                                     tableFunctionParameterList: tableFunctionParameterList,
                                                     fullQualifiedName: fullQualifiedName,
                                                     technicalDocumentation: technicalDocumentation,
                                                     clientSideCacheable: clientSideCacheable,
                                                     resultCache: resultCache) 
  {
    // Both values are stored exactly as given, with no null checks, so either may be null
    // afterwards.
    _getFieldsFunc = getFieldsFunc;
    _sqlServerObjectDefinition = sqlServerObjectDefinition;
  }

  /// <summary>
  /// Function to get the fields.
  /// </summary>
  public GetViewFieldsDelegate GetFieldsFunc => _getFieldsFunc;

  
  /// <summary>
  /// Gets the fields for this object.
  /// </summary>
  /// <param name="owner">Governing module.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Calling execution step.</param>
  public override DatabaseColumnDefinitionCollection GetFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // The base result must not be null, since Any() is called on it directly.
    var existingResult = base.GetFields(owner, executionOptions, sqlExecutionStep);

    // Columns come from the delegate only when the base definition has none, so columns already
    // set take precedence and the delegate is never consulted again once they exist. With no
    // delegate, the empty base result is returned as is.
    if (!existingResult.Any() && GetFieldsFunc != null)
    {
      // The delegate receives this definition itself, so one delegate can serve several objects
      // and build the column list for whichever one is asked.
      var result = GetFieldsFunc(owner, executionOptions, sqlExecutionStep, this);

      // Only null is rejected; an empty list passes this check and is stored and returned like any
      // other result.
      if (result is null)
      {
        // The message uses the full qualified name so the failing view can be identified when many
        // objects share one delegate.
        throw new DraritixSystemException(owner, executionOptions, "itgeneop021", "The method to get fields for the view '" + GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) + "' must return the field list. No fields were returned.");
      }

      // Stores the produced columns on this definition, so the delegate's work is kept with the
      // object rather than thrown away after this call.
      SetFields(owner, executionOptions, result);

      // Returns the delegate's list directly instead of reading it back from the base definition.
      return result;
    }

    // Reached when columns already exist or when no delegate was supplied, which may leave an
    // empty collection.
    return existingResult;
  }


  /// <summary>
  /// Exposed for callers that choose between in-memory processing and the Microsoft SQL Server
  /// definition; GetFields never reads it, and it may be null.
  /// </summary>
  public ObjectDefinition SqlServerObjectDefinition => _sqlServerObjectDefinition;
}
