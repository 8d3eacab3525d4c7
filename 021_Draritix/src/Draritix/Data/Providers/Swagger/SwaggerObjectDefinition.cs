/*
 * Describes one table-like object exposed by a Swagger/OpenAPI source by reusing the OData object
 * definition and adding the OpenAPI details. The constructor passes nearly all catalog, access and
 * statistics metadata to the base unchanged. Between clientSideCacheable and supportsFiltering it
 * hands the base the constant false, and between supportsFiltering and tag the constant null, so
 * callers cannot choose those two values. It then records the operations for select, insert,
 * update and delete, together with the response schema, response content type and pre-mapping
 * table name. These values have private setters and are assigned only in the constructor, so they
 * stay fixed for the lifetime of the definition.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using NJsonSchema;
using NSwag;

namespace Draritix.Data.Providers.Swagger
{
    public class SwaggerObjectDefinition : ODataObjectDefinition
    {
        #region Interface ODataObjectDefinition

        /// <summary>
        /// The parameter order must match the base constructor position by position, because most
        /// arguments are forwarded in the same sequence. Inserting a parameter in the wrong place
        /// would shift every later value into the wrong base slot.
        /// </summary>
        public SwaggerObjectDefinition(

            GlobalState owner
            , ExecutionOptions executionOptions
            , string serviceUrl
            , string serviceUrlForInsert
            , string serviceUrlForUpdate
            , string serviceUrlForDelete
            , string metadataUrl
            , ServerSideFilters serverSideFilterFields
            , Dictionary<string, string>? defaultFilters
            , ODataFieldSelectionMethod fieldSelectionMethod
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
            , long? estimatedSizeKb
            , bool canSelect
            , bool canInsert
            , bool canUpdate
            , bool canDelete
            , string shortName
            , string? example
            , bool? valid
            , bool isPartitionSpecific
            , string labelList
            , double? staticAverageAccessLatencyMs
            , int? staticAverageFullScanRowsPerMinute
            , int? staticAveragePointQueryRowsPerMinute
            , int? staticAverageWriteRowsPerMinute
            , TableFunctionParameterList? parameters
            , string webhookTopic
            , string technicalDocumentation
            , bool clientSideCacheable
            , OpenApiOperationDescription selectOperation
            , OpenApiOperationDescription insertOperation
            , OpenApiOperationDescription updateOperation
            , OpenApiOperationDescription deleteOperation
            , JsonSchema responseSchema
            , string responseContentType
            , string preMappingTableName
            , bool supportsFiltering
            , object tag
            )
            : base(owner
                  , executionOptions
                  , serviceUrl
                  , serviceUrlForInsert
                  , serviceUrlForUpdate
                  , serviceUrlForDelete

                  , metadataUrl

                  , serverSideFilterFields
                  , defaultFilters

                  , fieldSelectionMethod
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
                  , estimatedSizeKb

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
                  , false
                  , supportsFiltering
                  , null
                  , tag
                  )
        {
            // The OpenAPI-specific values are stored only after the base constructor has finished.
            // None of them is checked for null here, so any operation that was not supplied stays
            // null.
            SelectOperation = selectOperation;
            InsertOperation = insertOperation;
            UpdateOperation = updateOperation;
            DeleteOperation = deleteOperation;
            ResponseSchema = responseSchema;
            ResponseContentType = responseContentType;
            PreMappingTableName = preMappingTableName;
        }

        #endregion Interface ODataObjectDefinition


        /// <summary>
        /// This is the OpenAPI operation used to read rows; the next three properties hold the
        /// operations used for writing.
        /// </summary>
        public OpenApiOperationDescription SelectOperation { get; private set; }
        public OpenApiOperationDescription InsertOperation { get; private set; }
        public OpenApiOperationDescription UpdateOperation { get; private set; }
        public OpenApiOperationDescription DeleteOperation { get; private set; }
        /// <summary>
        /// This is the JSON schema of the response, kept together with the content type on the next
        /// line.
        /// </summary>
        public JsonSchema ResponseSchema { get; private set; }
        public string ResponseContentType { get; private set; }
        /// <summary>
        /// This is the table name from before any mapping. It is kept alongside the base name,
        /// which may differ from it.
        /// </summary>
        public string PreMappingTableName { get; private set; }
    }
}
