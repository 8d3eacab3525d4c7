/*
 * Extends the generic object definition with two EDI-specific values, a class name and a path from
 * the top-level schema parent, while every other piece of metadata goes unchanged to the base
 * constructor. The class name is required and checked at construction, but the path is stored as
 * given. Both properties stay settable afterwards, so the construction check only covers the
 * initial value.
 */
using System;

using Draritix.Basics;
using Draritix.Data.Providers.Edifact;

namespace Draritix.Data.Providers.Edifact;

/// <summary>
/// Definition of an object.
/// </summary>
public class EdiObjectDefinition
    : ObjectDefinition
{
    /// <summary>
    /// The arguments map one-to-one onto the base constructor in the same order, except className
    /// and pathFromMaster, which the base never receives. The three trailing optional parameters
    /// default to no qualified name, no technical documentation and client-side caching enabled.
    /// </summary>
    public EdiObjectDefinition(GlobalState   owner,
                               ExecutionOptions executionOptions,
                               string        catalog,
                               string        schema,
                               string        name,
                               string        type,
                               string        description,
                               string?       callSafeName,
                               string?       primaryKeyField,
                               string?       documentation,
                               string        labelSingular,
                               string        labelPlural,
                               DateTime?     creationDate,
                               DateTime?     lastUpdateDate,
                               long?         estimatedNumberOfRows,
                               long?         estimatedSizeBytes,
                               bool          canSelect,
                               bool          canInsert,
                               bool          canUpdate,
                               bool          canDelete,
                               string        shortName,
                               string?       example,
                               bool?         valid,
                               bool          isPartitionSpecific,
                               string?       labelList,
                               double?       staticAverageAccessLatencyMs,
                               int?          staticAverageFullScanRowsPerMinute,
                               int?          staticAveragePointQueryRowsPerMinute,
                               int?          staticAverageWriteRowsPerMinute,
                               TableFunctionParameterList parameters,
                               string       className,
                               string       pathFromMaster,
                               string?       fullQualifiedName = null,
                               string?       technicalDocumentation = null,
                               bool         clientSideCacheable = true)
        :
            base(owner,
                 executionOptions,
                 catalog,
                 schema,
                 name,
                 type,
                 description,
                 callSafeName,
                 primaryKeyField,
                 documentation,
                 labelSingular,
                 labelPlural,
                 creationDate,
                 lastUpdateDate,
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
                 parameters,
                 fullQualifiedName,
                 technicalDocumentation,
                 clientSideCacheable)
    {
        // This check runs only after the base constructor has finished, so an empty name still
        // goes through base initialisation before failing. Both null and "" are rejected, while a
        // whitespace-only name such as " " passes.
        if (string.IsNullOrEmpty(className))
        {
            // The exception carries the owner state and execution options along with a fixed error
            // code and message.
            throw new DraritixSystemException(owner,
                                               executionOptions,
                                               "itgenedi043",
                                               "Class name missing.");
        }

        // This is assigned only once the check has passed, so a newly constructed instance always
        // starts with a non-empty class name.
        ClassName = className;
        // No check applies here, so a null or empty path is kept as is.
        PathFromMaster = pathFromMaster;
    }

    /// <summary>
    /// Class name for the EDI fabric definition.
    /// </summary>
    public string ClassName { get; set; }
    
    /// <summary>
    /// Path from top -level schema parent of the object in scope.
    /// </summary>
    public string PathFromMaster { get; set; }
}
