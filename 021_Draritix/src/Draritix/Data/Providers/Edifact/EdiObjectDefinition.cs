namespace Draritix.Data.Providers.Edifact
{
    using Draritix.Basics;
    using System;

    /// <summary>
    ///   Describes the Edi object.
    /// </summary>
    public class EdiObjectDefinition : ObjectDefinition
    {
        /// <summary>
        ///   Constructs an Edi object definition.
        /// </summary>
        /// <param name="owner">              Database provider which has the object.</param>
        /// <param name="executionOptions"> Context of the execution of the action in the database provider.</param>
        /// <param name="catalog">                Catalog the object is in or <c>null</c>.</param>
        /// <param name="schema">                 Schema the object is in.</param>
        /// <param name="name">                   Name within the schema.</param>
        /// <param name="type">                   Technical type of the object.</param>
        /// <param name="description">            Default description of the object.</param>
        /// <param name="callSafeName">           Default name of the object for execution.</param>
        /// <param name="primaryKeyField">        Name of the field which is the primary key.</param>
        /// <param name="documentation">          Documentation about this object.</param>
        /// <param name="labelSingular">          Default singular label of the object from the database meta-data.</param>
        /// <param name="labelPlural">            Default plural label of the object from the database meta-data.</param>
        /// <param name="creationDate">           Creation date of the object or <c>null</c> when unknown.</param>
        /// <param name="lastUpdateDate">         Last update date of the object or <c>null</c> when unknown.</param>
        /// <param name="canSelect">              Whether the user may use this object in queries.</param>
        /// <param name="canInsert">              Whether the user may use this object in inserts.</param>
        /// <param name="canUpdate">              Whether the user may use this object in updates.</param>
        /// <param name="canDelete">              Whether the user may use this object in deletes.</param>
        /// <param name="shortName">              Short name to view the object in tabular output.</param>
        /// <param name="example">                Example statement for querying this object. <c>null</c> when no example present.</param>
        /// <param name="valid">                  Whether the object is valid in the current context.</param>
        /// <param name="isPartitionSpecific">    Whether the object is valid only within the current partition.</param>
        /// <param name="labelList">               List of labels used in object names in the same order as the actual call safe names.</param>
        /// <param name="staticAverageAccessLatencyMs">Static average access latency of the object in milliseconds.</param>
        /// <param name="staticAverageFullScanRowsPerMinute">Static rows per minute returned during full scan when the object returns boundless lists.</param>
        /// <param name="staticAveragePointQueryRowsPerMinute">Static rows per minute returned during point queries.</param>
        /// <param name="staticAverageWriteRowsPerMinute">Static rows per minute written to the object.</param>
        /// <param name="parameters">             The parameters of the table function.</param>
        /// <param name="className">             Name of the type backing this table.</param>
        /// <param name="pathFromMaster">              Path within the master file to the object.</param>
        public EdiObjectDefinition(
            GlobalState owner, ExecutionOptions executionOptions,
            String catalog,
            String schema,
            String name,
            String type,
            String description,
            String callSafeName,
            String primaryKeyField,
            String documentation,
            String labelSingular,
            String labelPlural,
            DateTime? creationDate,
            DateTime? lastUpdateDate,
            long? estimatedNumberOfRows,
            long? estimatedSizeBytes,
            Boolean canSelect,
            Boolean canInsert,
            Boolean canUpdate,
            Boolean canDelete,
            String shortName,
            String example,
            Boolean? valid,
            Boolean isPartitionSpecific,
            String labelList,
            Double? staticAverageAccessLatencyMs,
            Int32? staticAverageFullScanRowsPerMinute,
            Int32? staticAveragePointQueryRowsPerMinute,
            Int32? staticAverageWriteRowsPerMinute,
            TableFunctionParameterList parameters,
            String className,
            String pathFromMaster,
            String fullQualifiedName = null,
            String technicalDocumentation = null,
            Boolean clientSideCacheable = true
        ) : base(owner, executionOptions, catalog, schema, name, type, description, callSafeName, primaryKeyField, documentation, labelSingular, labelPlural, creationDate, lastUpdateDate, estimatedNumberOfRows, estimatedSizeBytes, canSelect, canInsert, canUpdate, canDelete, shortName, example, valid, isPartitionSpecific, labelList, staticAverageAccessLatencyMs, staticAverageFullScanRowsPerMinute, staticAveragePointQueryRowsPerMinute, staticAverageWriteRowsPerMinute, parameters, fullQualifiedName, technicalDocumentation, clientSideCacheable)
        {
            // C# runs the base constructor before this check, so the base is already initialised
            // when this throws. Null and empty are both rejected, with code "itgenedi043". Neither
            // check covers pathFromMaster, so it may be null or empty. Optional arguments left
            // unspecified reach the base as null, and as true for clientSideCacheable.
            if (String.IsNullOrEmpty(className))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenedi043", "Class name missing.");
            }

            // The class name is only checked at construction. The public ClassName setter accepts
            // any value afterwards, including null or empty.
            ClassName = className;
            // Stored exactly as passed, with no check for null, empty or path format.
            PathFromMaster = pathFromMaster;
        }

        /// <summary>
        ///   Name of the type backing this table.
        /// </summary>
        public String ClassName { get => this.className; set => this.className = value; }

        /// <summary>
        ///   Path within the master file to the object.
        /// </summary>
        public String PathFromMaster { get => this.pathFromMaster; set => this.pathFromMaster = value; }

        /// <summary>
        /// Backing field for ClassName. It holds the name of the type backing this table and is
        /// non-empty when construction succeeds.
        /// </summary>
        private String className;

        /// <summary>
        /// Backing field for PathFromMaster. It holds the path within the master file and may be
        /// null.
        /// </summary>
        private String pathFromMaster;
    }
}
