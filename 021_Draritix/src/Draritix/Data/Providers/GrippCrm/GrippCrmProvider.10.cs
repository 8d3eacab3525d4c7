/*
 * Ties the GrippCrm provider type to its HTTP JSON base and its provider interfaces, and defines
 * the object definition used to describe its tables. GrippCrmObjectDefinition is an OData object
 * definition that also keeps a Gripp class name and a Gripp method name, and it derives two flags
 * from its table name. Its constructor passes almost every argument unchanged to the OData base
 * and fills the remaining base slots with fixed values. It then stores the two Gripp names.
 */
using Draritix.Basics;
using Draritix.Data.Core;
using Draritix.Data.Providers.OData;
using System;
using System.Collections.Generic;
using ExecutionOptions = Draritix.Basics.ExecutionOptions;

namespace Draritix.Data.Providers.GrippCrm;

public partial class GrippCrmProvider : JsonProviderFromHttpBase, Draritix.Data.IFileManagementProvider
                                                                , Draritix.Data.IConnectionDataProvider
                                                                , Draritix.Data.IDataProvider
                                                                , Draritix.Data.DrabeDexProvider
                                                                , Draritix.Basics.IBasicProviderInfo
                                                                , Draritix.Data.IDmlProvider
{
}

/// <summary>
/// Adds the Gripp class and method names to the inherited OData metadata. The constructor sets
/// every added value, because none of the added properties can be set from outside the class.
/// </summary>
public class GrippCrmObjectDefinition : ODataObjectDefinition
{
    /// <summary>
    /// Set only by the constructor, and the private setter keeps it fixed for callers once the
    /// object is built.
    /// </summary>
    public string GrippClassName { get; private set; }

    /// <summary>
    /// Stored exactly as given, with no check for null or empty.
    /// </summary>
    public string GrippMethodName { get; private set; }

    /// <summary>
    /// Case-sensitive suffix test on TableName using ordinal comparison: "ProjectCustomFieldValues"
    /// gives true and "projectcustomfieldvalues" gives false. Because EndsWith is called on the
    /// instance, TableName must be non-null.
    /// </summary>
    public bool IsCustomFieldValues
    {
        get { return TableName.EndsWith("CustomFieldValues", StringComparison.Ordinal); }
    }

    /// <summary>
    /// Exact, case-sensitive match against FileContents. Unlike IsCustomFieldValues, it uses the
    /// static string.Equals, so a null TableName yields false instead of throwing.
    /// </summary>
    public bool IsFileContents
    {
        get { return string.Equals(TableName, "FileContents", StringComparison.Ordinal); }
    }

    /// <summary>
    /// Takes the base parameters plus grippClassName and grippMethodName. It passes null for the
    /// four base arguments after serviceUrl and fixes field selection to
    /// ODataFieldSelectionMethod.NotAllowed whatever the caller wants. It also passes
    /// default(bool?), which is null, just before tag. Every other argument goes through in the
    /// same order.
    /// </summary>
    public GrippCrmObjectDefinition( GlobalState owner
                                   , ExecutionOptions executionOptions
                                   , string serviceUrl
                                   , ServerSideFilters serverSideFilterFields
                                   , Dictionary<string, string> defaultFilters
                                   , string basePath
                                   , string catalog
                                   , string schema
                                   , string name
                                   , string type
                                   , string description
                                   , string callSafeName
                                   , string primaryKeyField
                                   , string documentation
                                   , string labelSingular
                                   , string labelPlural
                                   , DateTime? creationDate
                                   , DateTime? lastUpdateDate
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
                                   , TableFunctionParameterList parameters
                                   , string webhookTopic
                                   , string technicalDocumentation
                                   , bool clientSideCacheable
                                   , bool supportsBatchInsert
                                   , bool supportsFiltering
                                   , string grippClassName
                                   , string grippMethodName
                                   , object tag
                                   ) : base( owner
                                           , executionOptions
                                           , serviceUrl
                                           , null
                                           , null
                                           , null
                                           , null
                                           , serverSideFilterFields
                                           , defaultFilters
                                           , ODataFieldSelectionMethod.NotAllowed
                                           , basePath
                                           , catalog
                                           , schema
                                           , name
                                           , type
                                           , description
                                           , callSafeName
                                           , primaryKeyField
                                           , documentation
                                           , labelSingular
                                           , labelPlural
                                           , creationDate
                                           , lastUpdateDate
                                           , estimatedNumberOfRows
                                           , estimatedSizeBytes
                                           , canSelect
                                           , canInsert
                                           , canUpdate
                                           , canDelete
                                           , shortName
                                           , example
                                           , valid
                                           , isPartitionSpecific
                                           , labelList
                                           , staticAverageAccessLatencyMs
                                           , staticAverageFullScanRowsPerMinute
                                           , staticAveragePointQueryRowsPerMinute
                                           , staticAverageWriteRowsPerMinute
                                           , parameters
                                           , webhookTopic
                                           , technicalDocumentation
                                           , clientSideCacheable
                                           , supportsBatchInsert
                                           , supportsFiltering
                                           , default(bool?)
                                           , tag)
    {
        // Assigned after the base constructor has run, so code in the base constructor still sees
        // both names as null.
        GrippMethodName = grippMethodName;
        GrippClassName = grippClassName;
    }
}
