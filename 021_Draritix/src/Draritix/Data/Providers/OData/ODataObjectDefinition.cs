using System.Text;
using Draritix.Basics;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Describes a OData object usable as a table or table-valued function for querying or interacting in SQL.
/// </summary>
public class ODataObjectDefinition : ObjectDefinition
{
    /// <summary>
    /// Describes an OData object with its service URLs, server side filters, field selection method and base path, on top of the object definition.
    /// </summary>
    public ODataObjectDefinition(
        GlobalState                 owner,
        ExecutionOptions            executionOptions,
        string?                     serviceUrlForSelect,
        string?                     serviceUrlForInsert,
        string?                     serviceUrlForUpdate,
        string?                     serviceUrlForDelete,
        string?                     metadataUrl,
        ServerSideFilters?          serverSideFilterFields,
        Dictionary<string, string>? defaultFilters,
        ODataFieldSelectionMethod   fieldSelectionMethod,
        string?                     basePath,
        string                      catalogName,
        string                      schemaName,
        string                      tableName,
        string                      tableType,
        string?                     description,
        string                      callSafeName,
        string?                     primaryKeyField,
        string?                     documentation,
        string?                     labelSingular,
        string?                     labelPlural,
        DateTime?                   creationDateUtc,
        DateTime?                   lastUpdateDateUtc,
        long?                       estimatedNumberOfRows,
        long?                       estimatedSizeBytes,
        bool                        canSelect,
        bool                        canInsert,
        bool                        canUpdate,
        bool                        canDelete,
        string?                     shortName,
        string?                     example,
        bool?                       valid,
        bool                        isPartitionSpecific,
        string?                     labelList,
        double?                     staticAverageAccessLatencyMs,
        int?                        staticAverageFullScanRowsPerMinute,
        int?                        staticAveragePointQueryRowsPerMinute,
        int?                        staticAverageWriteRowsPerMinute,
        TableFunctionParameterList? tableFunctionParameterList,
        string?                     webhookTopic,
        string?                     technicalDocumentation,
        bool                        clientSideCacheable,
        bool                        supportsBatchInsert,
        bool                        supportsFiltering,
        bool?                       serviceReturnsXml = null,
        object?                     tag               = null
    )
        : base(
               owner, executionOptions, catalogName, schemaName, tableName, tableType, description, callSafeName, primaryKeyField, documentation, labelSingular, labelPlural
             , creationDateUtc, lastUpdateDateUtc, estimatedNumberOfRows, estimatedSizeBytes, canSelect, canInsert, canUpdate, canDelete, shortName, example, valid, isPartitionSpecific, labelList
             , staticAverageAccessLatencyMs, staticAverageFullScanRowsPerMinute, staticAveragePointQueryRowsPerMinute, staticAverageWriteRowsPerMinute, tableFunctionParameterList
             , technicalDocumentation: technicalDocumentation, clientSideCacheable: clientSideCacheable, webhookTopic: webhookTopic, tag: tag
              )
    {
        ServiceUrlForSelect    = serviceUrlForSelect;
        ServiceUrlForInsert    = serviceUrlForInsert;
        ServiceUrlForUpdate    = serviceUrlForUpdate;
        ServiceUrlForDelete    = serviceUrlForDelete;
        MetadataUrl            = metadataUrl;
        ServerSideFilterFields = serverSideFilterFields;
        DefaultFilters         = defaultFilters;
        FieldSelectionMethod   = fieldSelectionMethod;
        BasePath               = basePath;
        SupportsBatchInsert    = supportsBatchInsert;
        SupportsFiltering      = supportsFiltering;
        ServiceReturnsXml      = serviceReturnsXml;
    }

    /// <summary>
    /// URL for metadata. To be replaced by schema definition.
    /// </summary>
    public string? MetadataUrl
    {
        get;
        private set;
    }

    /// <summary>
    /// URL for performing <b>select</b> operation on this object, for tables and column table-valued functions.
    /// </summary>
    public string? ServiceUrlForSelect
    {
        get;
        private set;
    }

    /// <summary>
    /// URL for performing <b>insert</b> operation on this object.
    /// </summary>
    public string? ServiceUrlForInsert
    {
        get;
        private set;
    }

    /// <summary>
    /// URL for performing <b>update</b> operation on this object.
    /// </summary>
    public string? ServiceUrlForUpdate
    {
        get;
        private set;
    }

    /// <summary>
    /// URL for performing <b>delete</b> operation on this object.
    /// </summary>
    public string? ServiceUrlForDelete
    {
        get;
        private set;
    }

    /// <summary>
    /// Filters which are also forwarded to the server, if possible.
    /// </summary>
    public ServerSideFilters? ServerSideFilterFields
    {
        get;
        private set;
    }
    
    /// <summary>
    /// Default value for filters of particular type if <see cref="ColumnDefinition"/> not specified.
    /// </summary>
    public Dictionary<string, string>? DefaultFilters
    {
        get;
        private set;
    }
    
    /// <summary>
    /// Method of selecting fields from an object.
    /// </summary>
    public ODataFieldSelectionMethod FieldSelectionMethod
    {
        get;
        private set;
    }

    /// <summary>
    /// Path on server starting with delimiter '/' to select from.
    /// Query parameters '$filter' and '$select' included.
    /// So 'InBox?$filter={filters_from_where_clause}&$select={columns_from_from_clause}'.
    /// </summary>
    public string? BasePath
    {
        get;
        // internal set, unlike the private setters above, so other code in this assembly can
        // assign BasePath after construction.
        internal set;
    }

    /// <summary>
    /// Indicates whether the source supports performing a batch insert.
    /// </summary>
    public bool SupportsBatchInsert
    {
        get;
        private set;
    }

    /// <summary>
    /// Indicates whether the source supports filtering.
    /// </summary>
    public bool SupportsFiltering
    {
        get;
        private set;
    }

    /// <summary>
    /// Indicates whether the source service returns XML; otherwise, it returns JSON.
    /// </summary>
    public bool? ServiceReturnsXml
    {
        // Has no setter, so only a constructor of this class can assign it.
        get;
    }

    /// <summary>
    /// Http method to use for selecting the data.
    /// </summary>
    public string? HttpMethodForSelect { get; internal set; }

    /// <summary>
    /// Instructs to treat and array response as a single row in terms of json2table.
    /// </summary>
    public bool TreatArrayResponseAsSingleRow { get; internal set; }

    /// <summary>
    /// Body to supply for a select when using method 'query'.
    /// </summary>
    public byte[]? RequestBodyForSelect { get; internal set; }
    
    /// <summary>
    /// Content-type over select when using method 'query'.
    /// </summary>
    public string? RequestContentTypeForSelect { get; internal set; }

    /// <summary>
    /// Additional select headers to provide, e.g., for REST services which use the GET, POST or another method.
    /// </summary>
    public Dictionary<string, string>? RequestHeadersForSelect { get; internal set; }
    
    /// <summary>
    /// Returns a tool tip in English for the metadata information about this object
    /// for usage in a PowerShell script.
    ///
    /// Suitable for the PowerShell command 'Get-Help'.
    /// </summary>
    /// <returns>Description in plain English text with tags.</returns>
    public override string ToolTipText()
    {
        // Only objects with server-side filters get the extra section; all others return the base
        // text unchanged.
        if (ServerSideFilterFields is not null)
        {
            StringBuilder sb = new StringBuilder(base.ToolTipText());

            // AppendSeparated is called with no piece, only for its separator, to add line breaks
            // between the base text and the filter section. The {res:...} tokens are written
            // literally at this point.
            sb
                .AppendSeparated(value: null, separator: Environment.NewLine)
                .AppendSeparated(value: null, separator: Environment.NewLine)
                .Append("{res:fenladex_additional_where_clause_columns_supported}")
                .Append("{res:fenladex_colon_as_separator}");

            // The first bullet is written here, and the same prefix goes to GetDocumentation as
            // the separator between entries. These breaks are always \r\n, while the separators
            // above use Environment.NewLine.
            sb.Append("\r\n- ");
            sb.Append(ServerSideFilterFields.GetDocumentation("\r\n- "));

            return sb.ToString();
        }
        else
        {
            return base.ToolTipText();
        }
    }
}
