/*
 * Builds the rows of a data dictionary that lists the objects each active data provider exposes,
 * plus a smaller listing of built-in table definitions. The first method walks the active data
 * containers, skips some providers, and narrows and sorts each provider's object definitions. It
 * then turns every remaining definition into a pooled 85-slot sparse array holding general,
 * statistics and provider-type-specific columns. The second method maps each built-in table
 * definition to a 7-slot array. Both methods are lazy iterators, so providers are queried and rows
 * are built only while the caller enumerates, and a new enumeration starts again from the top.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Edifact;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Swagger;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data;

/// <summary>
/// Data provider to manage virtual tables, views, sequences and synonyms.
/// </summary>
public partial class DataDictionaryProvider : GenericServiceDataProvider
{
 /// <summary>
 /// Returns an enumeration of the available objects in the draritix provider providers.
 /// </summary>
 [Obsolete]
  public static IEnumerable<ISparseArray> GetSparseArraysForAllFields(
    GlobalState                                        owner
  , ExecutionOptions                                   executionOptions
  , SqlExecutionStep                                   sqlExecutionStep
  , RuntimeConstruct?                                  runtimeConstruct
  , IProviderManager                                   manager
  , QueryObject                                        queryObject
  , SparseArrayPool                                    sparseArrayPool
  , ObjectDefinition?                                  objectDefinition
  )
 {
  // Column definitions of the result, used only to look up filter columns by name; when
  // objectDefinition is null this is null, and every lookup below then passes null to TryWhere
  // instead of a column.
  DatabaseColumnDefinitionCollection? toReturn =
    objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep)
    ;

  // Sequential row number written into each row; it grows only when a row is built, so skipped
  // providers and filtered-out objects use no numbers, and it keeps counting across providers,
  // e.g. a provider with three objects yields 0, 1, 2 and the next provider starts at 3.
  int pkI=0;

  // Evaluated once per enumeration, before any provider is visited, and reused for every provider
  // in the loop.
  bool osLevelAccess=LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

  // Each TryWhere call receives the query object, the result column with the given name and a
  // selector for the matching provider property, so the provider sequence can be narrowed on those
  // six provider columns before any object definition is read.
  foreach (KeyValuePair<string, IDataProvider> underlyingDataProviderByAliasKeyValuePair   in manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
                                                                                               .TryWhere(owner, executionOptions, queryObject, toReturn?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_NAME",                     true), ar => ar.Value.Name                             )
                                                                                               .TryWhere(owner, executionOptions, queryObject, toReturn?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DESCRIPTION",              true), ar => ar.Value.Description                      )
                                                                                               .TryWhere(owner, executionOptions, queryObject, toReturn?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_SHORT_NAME",                true), ar => ar.Value.ShortName                        )
                                                                                               .TryWhere(owner, executionOptions, queryObject, toReturn?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ALIAS",         true), ar => ar.Value.DataContainerAlias                )
                                                                                               .TryWhere(owner, executionOptions, queryObject, toReturn?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ID",            true), ar => ar.Value.DataContainerId                   )
                                                                                               .TryWhere(owner, executionOptions, queryObject, toReturn?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_INSTANCE_UID",               true), ar => ar.Value.ObjectId                          ))
  {
   // The provider behind the current alias; its identifying properties fill the first six slots of
   // every row emitted for it.
   IDataProvider underlyingDataProviderByAliasKeyValuePairDataProvider=underlyingDataProviderByAliasKeyValuePair.Value;

   // Without OS-level access, providers whose name counts as OS-level are dropped entirely, so
   // none of their objects appear.
   if (!osLevelAccess && KnownProviders.IsOsLevelProvider(owner, executionOptions, underlyingDataProviderByAliasKeyValuePairDataProvider.Name))
    {
     continue;
    }

   // Providers without an object definition map contribute no rows.
   if (GetObjectDefinitionsByLocalName(owner, executionOptions, sqlExecutionStep, underlyingDataProviderByAliasKeyValuePairDataProvider)                                    == null)
   {
    continue;
   }

   // Fetches the map again and takes its values; the empty fallback keeps the loop below valid
   // should this second call return null.
   IEnumerable<ObjectDefinition> toProcessList =
     GetObjectDefinitionsByLocalName(owner, executionOptions, sqlExecutionStep, underlyingDataProviderByAliasKeyValuePairDataProvider)?
      .Values
     ?? Enumerable.Empty<ObjectDefinition>()
     ;

   // Definitions are narrowed on catalog, schema, name and type first and only the survivors are
   // sorted by catalog, schema and table name; OrderBy is stable, so equal keys keep the order of
   // the map values.
   foreach (ObjectDefinition   objectDefinitionPerKeyValuePair in toProcessList
                                                                      .TryWhere(owner, executionOptions, queryObject, toReturn?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "CATALOG",      true), ar => ar.CatalogName)
                                                                      .TryWhere(owner, executionOptions, queryObject, toReturn?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "SCHEMA",       true), ar => ar.SchemaName )
                                                                      .TryWhere(owner, executionOptions, queryObject, toReturn?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "NAME",         true), ar => ar.TableName  )
                                                                      .TryWhere(owner, executionOptions, queryObject, toReturn?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "TYPE",         true), ar => ar.TableType  )
                                                                      .OrderBy         (ar => ar.CatalogName)
                                                                      .ThenBy          (ar => ar.SchemaName )
                                                                      .ThenBy          (ar => ar.TableName  )
            )
   {
    // Each label is translated only when the raw label is non-empty; otherwise, or when the
    // translation is null, the translated column stays null, and any translation found is trimmed.
    // The row holds both the raw and the translated label.
    string? labelList     = string.IsNullOrEmpty(objectDefinitionPerKeyValuePair.LabelList)     ? null : Helpers.Translations.GetTranslation(owner, executionOptions, objectDefinitionPerKeyValuePair.LabelList)?    .Trim();
    string? labelPlural   = string.IsNullOrEmpty(objectDefinitionPerKeyValuePair.LabelPlural)   ? null : Helpers.Translations.GetTranslation(owner, executionOptions, objectDefinitionPerKeyValuePair.LabelPlural)?  .Trim();
    string? labelSingular = string.IsNullOrEmpty(objectDefinitionPerKeyValuePair.LabelSingular) ? null : Helpers.Translations.GetTranslation(owner, executionOptions, objectDefinitionPerKeyValuePair.LabelSingular)?.Trim();

    // EDI-only columns stay null for all other definition types.
    string? className=null;
    string? pathFromMaster=null;

    // The type checks are separate if statements rather than else-if, so each block runs for any
    // definition matching its type.
    if (objectDefinitionPerKeyValuePair is EdiObjectDefinition ediObjectDefinition)
     {
      className      = ediObjectDefinition.ClassName;
      pathFromMaster = ediObjectDefinition.PathFromMaster;
     };

    // Column values specific to OData definitions; all remain null unless the definition is an
    // ODataObjectDefinition.
    string? dlfsServiceUrl=null;
    string? dliServiceUrl=null;
    string? dlusServiceUrl=null;
    string? dlddServiceUrl=null;
    string? metadataUrl=null;
    string? dlfsServerSideFilterFields=null;
    string? dlfsFieldSelectionMethod=null;
    string? dlfsBasePath=null;

    if (objectDefinitionPerKeyValuePair is ODataObjectDefinition oDataObjectDefinition)
     {
      dlfsServiceUrl            = oDataObjectDefinition.ServiceUrlForSelect;
      dliServiceUrl             = oDataObjectDefinition.ServiceUrlForInsert;
      dlusServiceUrl            = oDataObjectDefinition.ServiceUrlForUpdate;
      dlddServiceUrl            = oDataObjectDefinition.ServiceUrlForDelete;
      metadataUrl               = oDataObjectDefinition.MetadataUrl;
      // Server-side filter fields are rendered through GetDocumentation with a CRLF-plus-dash
      // separator, or null when none are set.
      dlfsServerSideFilterFields= oDataObjectDefinition.ServerSideFilterFields?.GetDocumentation("\r\n- ");
      // The enum value is stored as its member name rather than its number.
      dlfsFieldSelectionMethod  = oDataObjectDefinition.FieldSelectionMethod.ToString();
      dlfsBasePath              = oDataObjectDefinition.BasePath;
     };

    // Only SOAP definitions supply a SOAP action; it is null for every other type.
    string? soapAction=null;

    if (objectDefinitionPerKeyValuePair is SoapObjectDefinition soapObjectDefinition)
     {
      soapAction = soapObjectDefinition.SoapAction;
     };

    // Swagger operation columns hold "method path" text, null for any operation the definition
    // lacks.
    string? swSelectOperation=null;
    string? swInsertOperation=null;
    string? swUpdateOperation=null;
    string? swDeleteOperation=null;

    // Swagger response details, also null for non-Swagger definitions.
    string? swResponseSchemaDocumentation=null;
    string? swResponseContentType=null;
    string? swPreMappingTableName=null;

    if (objectDefinitionPerKeyValuePair is SwaggerObjectDefinition swaggerObjectDefinition)
     {
      // For example, a select operation with method GET and path /orders becomes "GET /orders".
      swSelectOperation          = swaggerObjectDefinition.SelectOperation == null ? null :
                                   $"{swaggerObjectDefinition.SelectOperation.Method} {swaggerObjectDefinition.SelectOperation.Path}";

      swInsertOperation          = swaggerObjectDefinition.InsertOperation == null ? null :
                                   $"{swaggerObjectDefinition.InsertOperation.Method} {swaggerObjectDefinition.InsertOperation.Path}";

      swUpdateOperation          = swaggerObjectDefinition.UpdateOperation == null ? null :
                                   $"{swaggerObjectDefinition.UpdateOperation.Method} {swaggerObjectDefinition.UpdateOperation.Path}";

      swDeleteOperation          = swaggerObjectDefinition.DeleteOperation == null ? null :
                                   $"{swaggerObjectDefinition.DeleteOperation.Method} {swaggerObjectDefinition.DeleteOperation.Path}";

      // The response schema is stored as its string form; null when no schema is set.
      swResponseSchemaDocumentation = swaggerObjectDefinition.ResponseSchema?.ToString();
      swResponseContentType         = swaggerObjectDefinition.ResponseContentType;
      swPreMappingTableName         = swaggerObjectDefinition.PreMappingTableName;
     };

    // Columns specific to XML definitions, null unless the definition is an XmlObjectDefinition.
    string? xmlServiceUrl=null;
    string? xmlTopicFilterField=null;
    string? xmlXPath=null;
    string? xmlNamedComplexType=null;
    string? xmlServerSideFilterFields=null;
    string? xmlDefaultNamespacePrefix=null;
    string? xmlBaseXPath=null;

    if (objectDefinitionPerKeyValuePair is XmlObjectDefinition xmlObjectDefinition)
     {
      xmlServiceUrl            = xmlObjectDefinition.ServiceUrl;
      xmlTopicFilterField      = xmlObjectDefinition.Topic;
      xmlXPath                 = xmlObjectDefinition.XPath;
      xmlNamedComplexType      = xmlObjectDefinition.NamedComplexType;
      // Uses the same CRLF-plus-dash documentation format as the OData filter fields.
      xmlServerSideFilterFields= xmlObjectDefinition.ServerSideFilterFields?.GetDocumentation("\r\n- ");
      xmlDefaultNamespacePrefix = xmlObjectDefinition.DefaultNamespacePrefix;
      xmlBaseXPath              = xmlObjectDefinition.BaseXPath;
     };

    // The count of 85 must match the number of values in the array below, and the value order must
    // match the column order of the result definition. Adding, removing or moving a value means
    // changing both the count and the column definitions.
    ISparseArray row=
      SparseArray.CreateWithPooling(
              owner
            , executionOptions
            , 85
            , sparseArrayPool
            , new object?[]
              {
                underlyingDataProviderByAliasKeyValuePairDataProvider.Name
              , underlyingDataProviderByAliasKeyValuePairDataProvider.Description
              , underlyingDataProviderByAliasKeyValuePairDataProvider.ShortName
              , underlyingDataProviderByAliasKeyValuePairDataProvider.DataContainerAlias
              , underlyingDataProviderByAliasKeyValuePairDataProvider.DataContainerId
              , underlyingDataProviderByAliasKeyValuePairDataProvider.ObjectId
              , pkI++
              , objectDefinitionPerKeyValuePair.TableName
              , objectDefinitionPerKeyValuePair.TableType
              , objectDefinitionPerKeyValuePair.Description
              , objectDefinitionPerKeyValuePair.Documentation
              , objectDefinitionPerKeyValuePair.Example
              , objectDefinitionPerKeyValuePair.EstimatedNumberOfRows
              , objectDefinitionPerKeyValuePair.EstimatedSizeBytes
              , objectDefinitionPerKeyValuePair.CallSafeName
              , objectDefinitionPerKeyValuePair.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
              , objectDefinitionPerKeyValuePair.TechnicalDocumentation
              , objectDefinitionPerKeyValuePair.CanSelect
              , objectDefinitionPerKeyValuePair.CanInsert
              , objectDefinitionPerKeyValuePair.CanUpdate
              , objectDefinitionPerKeyValuePair.CanDelete
              , objectDefinitionPerKeyValuePair.CatalogName
              , objectDefinitionPerKeyValuePair.CreationDateUtc
              , objectDefinitionPerKeyValuePair.IsPartitionSpecific
              , objectDefinitionPerKeyValuePair.LabelList
              , labelList
              , objectDefinitionPerKeyValuePair.LabelPlural
              , labelPlural
              , objectDefinitionPerKeyValuePair.LabelSingular
              , labelSingular
              , objectDefinitionPerKeyValuePair.LastUpdateDateUtc
              , objectDefinitionPerKeyValuePair.SchemaName
              , objectDefinitionPerKeyValuePair.ShortName
              , objectDefinitionPerKeyValuePair.Valid
                // statistics
              , objectDefinitionPerKeyValuePair.StaticAverageAccessLatencyMs
              , objectDefinitionPerKeyValuePair.StaticAverageFullScanRowsPerMinute
              , objectDefinitionPerKeyValuePair.StaticAveragePointQueryRowsPerMinute
              , objectDefinitionPerKeyValuePair.StaticAverageWriteRowsPerMinute
              , objectDefinitionPerKeyValuePair.MeasuredAverageAccessLatencyMs
              , objectDefinitionPerKeyValuePair.FullTableScanRowsRetrieved
              , objectDefinitionPerKeyValuePair.PointQueriesExecuted
              , objectDefinitionPerKeyValuePair.RowsWritten
              , objectDefinitionPerKeyValuePair.FullTableScansExecuted
              , objectDefinitionPerKeyValuePair.WritesExecuted
              , objectDefinitionPerKeyValuePair.FullTableScanRowRetrievalTotalClockTimeMs
              , objectDefinitionPerKeyValuePair.PointQueriesExecutionTotalClockTimeMs
              , objectDefinitionPerKeyValuePair.RowsWriteTotalClockTimeMs
              , LoggedSessionGalvoDor.ThroughputRowsPerMinute(objectDefinitionPerKeyValuePair.FullTableScansExecuted, objectDefinitionPerKeyValuePair.FullTableScanRowsRetrieved, objectDefinitionPerKeyValuePair.FullTableScanRowRetrievalTotalClockTimeMs)
              , LoggedSessionGalvoDor.ThroughputRowsPerMinute(objectDefinitionPerKeyValuePair.PointQueriesExecuted, objectDefinitionPerKeyValuePair.PointQueriesExecuted, objectDefinitionPerKeyValuePair.PointQueriesExecutionTotalClockTimeMs)
              , LoggedSessionGalvoDor.ThroughputRowsPerMinute(objectDefinitionPerKeyValuePair.WritesExecuted, objectDefinitionPerKeyValuePair.RowsWritten, objectDefinitionPerKeyValuePair.RowsWriteTotalClockTimeMs)
              , objectDefinitionPerKeyValuePair.ClientSideCacheable
              , GetProviderType(objectDefinitionPerKeyValuePair)
              , objectDefinitionPerKeyValuePair.WebhookTopic
              , objectDefinitionPerKeyValuePair.WebhookKeyField
              , objectDefinitionPerKeyValuePair.TableFunctionParameters?.ToString(", ", null, "(no name)", "(no parameters)", false)
              , objectDefinitionPerKeyValuePair.ResultCache
              , className
              , pathFromMaster
              , dlfsServiceUrl
              , dliServiceUrl
              , dlusServiceUrl
              , dlddServiceUrl
              , metadataUrl
              , dlfsServerSideFilterFields
              , dlfsFieldSelectionMethod
              , dlfsBasePath
              , soapAction
              , swSelectOperation
              , swInsertOperation
              , swUpdateOperation
              , swDeleteOperation
              , xmlServiceUrl
              , xmlTopicFilterField
              , xmlXPath
              , xmlNamedComplexType
              , xmlServerSideFilterFields
              , xmlDefaultNamespacePrefix
              , xmlBaseXPath
              , swResponseSchemaDocumentation
              , swResponseContentType
              , swPreMappingTableName
              , objectDefinitionPerKeyValuePair.EquivalentForReading
              , objectDefinitionPerKeyValuePair.HolderObjectName
              , GetFieldSignature(owner, executionOptions, sqlExecutionStep, underlyingDataProviderByAliasKeyValuePairDataProvider, objectDefinitionPerKeyValuePair)
              , GetFieldSignatureHash(owner, executionOptions, sqlExecutionStep, underlyingDataProviderByAliasKeyValuePairDataProvider, objectDefinitionPerKeyValuePair)
              }
            );

    // Each row is handed to the caller as soon as it is built, so later providers and definitions
    // are not processed until the caller asks for the next row.
    yield return row;
   }
  }
 }

 /// <summary>
 /// Returns an enumeration of the built-in table definitions.
 /// </summary>
 public static IEnumerable<ISparseArray> GetSparseArrays(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
 {
  // One row per built-in table definition, in the order GetTableDefinitions returns them, with no
  // filtering or sorting.
  foreach (TableDefinition tableDefinition in GetTableDefinitions(owner, executionOptions))
  {
   // The slot count of 7 must equal the number of values passed after the pool, and their order
   // (label, name, type, code, estimated rows, estimated size, mode) must match the column order
   // of the result.
   var sparseArray=
     SparseArray.CreateWithPooling(
         owner
       , executionOptions
       , 7
       , sparseArrayPool
       , tableDefinition.Label
       , tableDefinition.Name
       , tableDefinition.TableType
       , tableDefinition.Code
       , tableDefinition.EstimatedNumberOfRows
       , tableDefinition.EstimatedSizeBytes
       , tableDefinition.Mode
       )
     ;

   // Like the method above, rows are produced lazily, one per definition, as the caller
   // enumerates.
   yield return sparseArray;
  }
 }
}
