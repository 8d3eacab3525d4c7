using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Datasources.Result;
using Draritix.Data.Query.ProviderModel.SqlExecutionPlanModel;
using Draritix.Data.Spans.StaticData.InformationSchema.Columns;
using Draritix.Data.Spans.StaticData.InformationSchema.Columns.FieldList;

namespace Draritix.Data.Providers.ExactOnline.Premium
{
    /// <summary>
    /// Object definition for Exact Online Premium.
    /// </summary>
    public class ExactOnlinePremiumObjectDefinition
        : ObjectDefinition
    {
        /// <summary>
        /// Gets fields.
        /// </summary>
        private readonly GetViewFieldsDelegate getFieldsFunc;

        /// <summary>
        /// SQL Server object definition, if used.
        /// </summary>
        private readonly ObjectDefinition sqlServerObjectDefinition;

        /// <summary>
        /// ExactOnlinePremiumObjectDefinition.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="catalogName">Catalog name.</param>
        /// <param name="schemaName">Schema name aka table_owner or life cycle.</param>
        /// <param name="tableName">Name of the object.</param>
        /// <param name="tableType">Table type aka resource kind.</param>
        /// <param name="description">Description.</param>
        /// <param name="callSafeName">Safe name for API calls.</param>
        /// <param name="primaryKeyField">Primary key field to search for.</param>
        /// <param name="documentation">Documentation.</param>
        /// <param name="labelSingular">Label for the document add function.</param>
        /// <param name="labelPlural">Label for the list documents function.</param>
        /// <param name="creationDateUtc">Creation date in Coordinated Universal Time.</param>
        /// <param name="lastUpdateDateUtc">Last update date in Coordinated Universal Time.</param>
        /// <param name="estimatedNumberOfRows">Estimated number of rows.</param>
        /// <param name="estimatedSizeBytes">Estimated number of bytes used by the object.</param>
        /// <param name="canSelect">Can SELECT statement be used on the object?</param>
        /// <param name="canInsert">Can INSERT statement be used on the object?</param>
        /// <param name="canUpdate">Can UPDATE statement be used on the object?</param>
        /// <param name="canDelete">Can DELETE statement be used on the object?</param>
        /// <param name="shortName">Short name of object.</param>
        /// <param name="example">Example.</param>
        /// <param name="valid">Valid?</param>
        /// <param name="isPartitionSpecific">Does the object contain partition-specific data?</param>
        /// <param name="labelList">Label for the list documents action.</param>
        /// <param name="staticAverageAccessLatencyMs">Average access latency (in ms)</param>
        /// <param name="staticAverageFullScanRowsPerMinute">Average number of rows to load in full scans</param>
        /// <param name="staticAveragePointQueryRowsPerMinute">Average number of row to load in a point query</param>
        /// <param name="staticAverageWriteRowsPerMinute">Average write to speed to load rows</param>
        /// <param name="tableFunctionParameterList">List of parameters.</param>  
        /// <param name="sqlServerObjectDefinition">SQL Server object definition, if used.</param>
        /// <param name="fullQualifiedName">Property FullQuallifiedName.</param>
        /// <param name="clientSideCacheable">Result can be cached, i.e. is a top-level request. Slower response, faster overall user experience.</param>
        /// <param name="getFieldsFunc">Delegate to get fields to be used only if view fields have not been stored for this object definition and server type.</param>
        /// <param name="resultCache">Can result data of the table be cached (and return result of earlier execution with the same parameters)?</param>
        public ExactOnlinePremiumObjectDefinition(GlobalState owner, ExecutionOptions executionOptions, string catalogName, string schemaName, string tableName, string tableType, string description, string callSafeName, string primaryKeyField, string documentation, string labelSingular, string labelPlural, DateTime? creationDateUtc, DateTime? lastUpdateDateUtc, long? estimatedNumberOfRows, long? estimatedSizeBytes, bool canSelect, bool canInsert, bool canUpdate, bool canDelete, string shortName, string example, bool? valid, bool isPartitionSpecific, string labelList, long? staticAverageAccessLatencyMs, int? staticAverageFullScanRowsPerMinute, int? staticAveragePointQueryRowsPerMinute, int? staticAverageWriteRowsPerMinute, TableFunctionParameterList tableFunctionParameterList, ObjectDefinition sqlServerObjectDefinition, string fullQualifiedName = null, bool clientSideCacheable = true, GetViewFieldsDelegate getFieldsFunc = null, bool? resultCache = default(bool?))
         : base(owner, executionOptions, catalogName, schemaName, tableName, tableType, description, callSafeName, primaryKeyField, documentation, labelSingular, labelPlural, creationDateUtc, lastUpdateDateUtc, estimatedNumberOfRows, estimatedSizeBytes, canSelect, canInsert, canUpdate, canDelete, shortName, example, valid, isPartitionSpecific, labelList, staticAverageAccessLatencyMs, staticAverageFullScanRowsPerMinute, staticAveragePointQueryRowsPerMinute, staticAverageWriteRowsPerMinute, tableFunctionParameterList, fullQualifiedName, clientSideCacheable, null, null, resultCache, null)
        {
            // May be null; in that case GetFields only ever returns the stored fields.
            this.getFieldsFunc = getFieldsFunc;
            // This is kept only on this class and is not handed to the base constructor. It may be
            // null when no SQL Server object is linked.
            this.sqlServerObjectDefinition = sqlServerObjectDefinition;
        }

        /// <summary>
        /// Delegate to get fields to be used only if view fields have not been stored for this object definition and server type.
        /// </summary>
        public GetViewFieldsDelegate GetFieldsFunc
        {
            get
            {
                return getFieldsFunc;
            }
        }

        /// <summary>
        /// Returns the datatable containing field definitions.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Step the request originates from.</param>
        /// <returns>Fields prepared to use by name.</returns>
        /// <exception cref="InvantiveSystemException">InvantiveSystemException</exception>
        public override DatabaseColumnDefinitionCollection GetFields(GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            // Stored fields are read first; the delegate is only a fallback for when that returns
            // nothing.
            var fields = base.GetFields(owner, executionOptions, sqlExecutionStep);

            // The delegate is consulted only when the base returned no fields. A stored field list
            // therefore always wins. When no delegate is set, the empty collection is returned
            // unchanged.
            if (!fields.Any() && GetFieldsFunc != null)
            {
                // This instance is passed along so the delegate can build the columns for this
                // specific object definition.
                var dynamicFields = GetFieldsFunc(owner, executionOptions, sqlExecutionStep, this);

                // Only null is rejected here. An empty collection from the delegate is not
                // checked: it is stored and returned like any other list.
                if (dynamicFields == null)
                {
                    // The message carries the full qualified name so the failing view can be
                    // identified. The code itgeneop021 identifies this failure.
                    throw new InvantiveSystemException(owner, executionOptions, "itgeneop021",
                        "The method to get fields for the view '" + GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) + "' must return the field list. No fields were returned.");
                }

                // The fetched list is stored before it is returned. The caller gets the same
                // collection instance that was stored, not a copy made here.
                SetFields(owner, executionOptions, dynamicFields);

                return dynamicFields;
            }
            return fields;
        }

        /// <summary>
        /// SQL Server object definition, if used.
        /// </summary>
        public ObjectDefinition SqlServerObjectDefinition
        {
            get
            {
                return sqlServerObjectDefinition;
            }
        }
    }
}
