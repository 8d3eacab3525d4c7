/*
 * Registers the Documents group of the REST provider's metadata: eleven tables under the schema
 * Documents, from DocumentAttachmentFiles through DocumentsBulk. Each table is created by one
 * AddODataEntity call whose result is kept in node. The AddField calls after it attach their
 * columns to that node until the next AddODataEntity replaces it, so a column call moved above its
 * table's AddODataEntity would land on the previous table. The locals schemaName, objectName and
 * node are shared by all blocks. Tables whose path contains /bulk/ pass false for
 * ignoreServerSelect, supportsInheritedLabels and supportsInsertSelect, where the others pass
 * true. mandatoryFilteringEnabled changes only DocumentsBulk's ExpiryDate column.
 */
using System;
using System.Reflection;

using Draritix.Data.Providers.OData;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OAuth;

using NJsonSchema;
using NSwag;
using Elastic.Apm.Api;

namespace Draritix.Data.Providers.ExactOnline.Metadata.Columns;

#nullable enable
[Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "all")]
static internal partial class ExactOnlineRestMetadataColumns
{
  /// <summary>
  /// Fills dataContainerMetadata with the Documents tables for catalogName. Every argument is
  /// forwarded unchanged into each provider call. sqlExecutionStep may be null here and is passed
  /// on as it is. The method keeps no state beyond its three locals and returns nothing, so its
  /// whole effect is what AddODataEntity and AddField do with the provider and the metadata.
  /// </summary>
  [Obfuscation(Exclude = true)]
  public static void RegisterDataContainerMetadataColumnsGeneratedDocuments(
#region ObjectRegistration

    GlobalState owner
    , ExecutionOptions executionOptions
    , SqlExecutionStep? sqlExecutionStep
    , ExactOnlineRestProvider provider
    , DataContainerMetadata dataContainerMetadata
    , string catalogName
    , bool mandatoryFilteringEnabled

#endregion
  )
  {
    // schemaName is set to "Documents" here, and again before DocumentAttachmentFilesBulk,
    // DocumentAttachments and DocumentTypeCategories. Every other table reuses whatever value is
    // current. Changing one of those assignments therefore also moves the tables after it that do
    // not set it themselves. For example, changing the one before DocumentAttachments also moves
    // DocumentAttachmentsBulk, DocumentCategories and DocumentFolders.
    var schemaName = "Documents";
    // objectName carries the table name into AddODataEntity, and every table block assigns it
    // first. A block that skipped the assignment would pass the previous table's name again.
    var objectName ="DocumentAttachmentFiles";

    // Registers DocumentAttachmentFiles at /api/v1/{division}/documents/DocumentAttachments, the
    // same data path that DocumentAttachments uses further down. The two differ in name,
    // description resource and columns: only this one adds Attachment. The {division} placeholder
    // stays unresolved in both the data path and the $metadata path. The predicate cache times out
    // after 3600 seconds (one hour) and refreshes every 300 seconds (five minutes), and column
    // names are cached for 300 seconds.
    var node = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName: schemaName, objectName: objectName, objectKind: "table", objectDescription: "{res:fenladex_eol_document_attachment_files}", oDataRelativeName: "/api/v1/{division}/documents/DocumentAttachments", metadataRelativeName:"/api/v1/{division}/documents/$metadata", responseToken:null, elementaryTypingSignalled:  true , keyLeadingColumnName: "ID", oDataFieldSelectionMethod: ODataFieldSelectionMethod.Required, filterColumnNames: null, apiRateLimit:10L, predicateCacheTimeoutSeconds:3600, predicateCacheRefreshIntervalSeconds:300, columnNamesCacheTimeoutSeconds:300,  sortColumnNames: null, ignoreSortColumnNames: null, equiSemiJoinColumnNames: null, preferServerNavigation: null, optimizableConstantColumns: null, ignoreServerSearch: true, ignoreServerSelect: true, supportsInheritedLabels: true, supportsInsertSelect: true, defaultInheritedLabelsKeyColumnName: null, defaultEquiSemiJoinColumnNames: null, defaultEquiSemiJoinToKeys: null, companyScoped: null, includeExpand: true);




    // Attachment is the only byte[] column in the Documents group and appears only in the two
    // DocumentAttachmentFiles tables. As in every call here, the readable sentence goes in the
    // nullability argument while description stays null. Attachment takes
    // value_ProposeByRootTableColumn true and isSearchByOnly false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Attachment", nativeType:"byte[]", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Attachment", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Contains the attachment.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Document is a guid with value_ProposeByRootTableColumn false and isSearchByOnly true. It
    // gets this same pair in all four attachment tables, so a change to one should be carried to
    // the others.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Document", nativeType:"guid", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Document", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Reference to the Document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // FileName has isSearchByOnly false here. DocumentAttachments, which reads the same path,
    // registers it true, so the two tables are not set alike for this column.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"FileName", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "FileName", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Filename of the attachment.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // FileSize is typed double, not an integer, in all four attachment tables. Here it takes
    // value_ProposeByRootTableColumn false and isSearchByOnly false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"FileSize", nativeType:"double", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "FileSize", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "File size.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ID matches the keyLeadingColumnName "ID" passed to AddODataEntity above, so renaming only
    // one of the two breaks that pairing. It is a guid here, while DocumentTypeCategories and
    // DocumentTypes use int32 IDs.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ID", nativeType:"guid", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ID", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Primary key.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Url is the last column of this table. Columns go in ordinal order of name (Attachment,
    // Document, FileName, FileSize, ID, Url), so a new column is placed by its name. Its
    // nullability text keeps the note about appending &Download=1.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Url", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Url", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Url of the attachment. To get the file in its original format (xml, jpg, pdf, etc.) append &Download=1 to the url.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // schemaName is set to the same "Documents" again. The value does not change, but it is one of
    // the four points that later tables take their schema from.
    schemaName = "Documents";
    // DocumentAttachmentFilesBulk is the bulk twin of DocumentAttachmentFiles and uses the same
    // six column names in the same order.
    objectName ="DocumentAttachmentFilesBulk";

    // Bulk tables read from /api/v1/{division}/bulk/Documents/... and use their own bulk $metadata
    // path. Compared with the non-bulk call above, three arguments flip: ignoreServerSelect,
    // supportsInheritedLabels and supportsInsertSelect are all false. Every other setting is the
    // same, including the rate limit of 10 and the cache times of 3600, 300 and 300. A change to
    // those values has to be copied across all eleven AddODataEntity calls.
    node = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName: schemaName, objectName: objectName, objectKind: "table", objectDescription: "{res:fenladex_eol_document_attachment_files_bulk}", oDataRelativeName: "/api/v1/{division}/bulk/Documents/DocumentAttachments", metadataRelativeName:"/api/v1/{division}/bulk/Documents/$metadata", responseToken:null, elementaryTypingSignalled:  true , keyLeadingColumnName: "ID", oDataFieldSelectionMethod: ODataFieldSelectionMethod.Required, filterColumnNames: null, apiRateLimit:10L, predicateCacheTimeoutSeconds:3600, predicateCacheRefreshIntervalSeconds:300, columnNamesCacheTimeoutSeconds:300,  sortColumnNames: null, ignoreSortColumnNames: null, equiSemiJoinColumnNames: null, preferServerNavigation: null, optimizableConstantColumns: null, ignoreServerSearch: true, ignoreServerSelect: false, supportsInheritedLabels: false, supportsInsertSelect: false, defaultInheritedLabelsKeyColumnName: null, defaultEquiSemiJoinColumnNames: null, defaultEquiSemiJoinToKeys: null, companyScoped: null, includeExpand: true);




    // Attachment here has null nullability, while its non-bulk twin has a sentence. Its flags,
    // value_ProposeByRootTableColumn true and isSearchByOnly false, match that twin.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Attachment", nativeType:"byte[]", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Attachment", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Document keeps the false/true pair it has in the non-bulk table, but with null nullability.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Document", nativeType:"guid", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Document", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Only FileName and FileSize have sentences in this bulk table. Attachment, Document, ID and
    // Url have none.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"FileName", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "FileName", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Filename of the attachment.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // FileSize has isSearchByOnly false, matching DocumentAttachmentFiles. DocumentAttachments
    // sets it true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"FileSize", nativeType:"double", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "FileSize", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "File size.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ID pairs with the keyLeadingColumnName "ID" of this table's AddODataEntity call and stays a
    // guid on the bulk path. It has null nullability, unlike the non-bulk "Primary key.".
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ID", nativeType:"guid", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ID", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Url closes this bulk table with null nullability. Its flags (true, false) match the non-bulk
    // Url, so only the text differs between the two.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Url", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Url", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // This third assignment of "Documents" is the one that DocumentAttachments,
    // DocumentAttachmentsBulk, DocumentCategories and DocumentFolders take their schema from.
    schemaName = "Documents";
    // DocumentAttachments is the second table on the documents/DocumentAttachments path. It has
    // the same key and settings as DocumentAttachmentFiles but no Attachment column.
    objectName ="DocumentAttachments";

    // Apart from objectName and the description resource, every argument here equals the one for
    // DocumentAttachmentFiles, including both relative paths. A change to a path, the rate limit
    // or the cache values should be made in both calls, or the two registrations of the one path
    // stop matching.
    node = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName: schemaName, objectName: objectName, objectKind: "table", objectDescription: "{res:fenladex_eol_document_attachments}", oDataRelativeName: "/api/v1/{division}/documents/DocumentAttachments", metadataRelativeName:"/api/v1/{division}/documents/$metadata", responseToken:null, elementaryTypingSignalled:  true , keyLeadingColumnName: "ID", oDataFieldSelectionMethod: ODataFieldSelectionMethod.Required, filterColumnNames: null, apiRateLimit:10L, predicateCacheTimeoutSeconds:3600, predicateCacheRefreshIntervalSeconds:300, columnNamesCacheTimeoutSeconds:300,  sortColumnNames: null, ignoreSortColumnNames: null, equiSemiJoinColumnNames: null, preferServerNavigation: null, optimizableConstantColumns: null, ignoreServerSearch: true, ignoreServerSelect: true, supportsInheritedLabels: true, supportsInsertSelect: true, defaultInheritedLabelsKeyColumnName: null, defaultEquiSemiJoinColumnNames: null, defaultEquiSemiJoinToKeys: null, companyScoped: null, includeExpand: true);




    // The columns start at Document because this table has no Attachment. Document keeps the
    // false/true flag pair used in all four attachment tables.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Document", nativeType:"guid", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Document", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Reference to the Document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // FileName has isSearchByOnly true here. It is false in DocumentAttachmentFiles on the same
    // path and in both bulk attachment tables.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"FileName", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "FileName", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Filename of the attachment.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // FileSize also switches to isSearchByOnly true in this table only. In the other three
    // attachment tables it is false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"FileSize", nativeType:"double", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "FileSize", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "File size.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ID keeps the guid type and the sentence "Primary key.", like the other non-bulk attachment
    // table.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ID", nativeType:"guid", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ID", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Primary key.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Url is the one column of this table with isSearchByOnly false. Its four neighbours
    // (Document, FileName, FileSize, ID) all set it true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Url", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Url", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Url of the attachment. To get the file in its original format (xml, jpg, pdf, etc.) append &Download=1 to the url.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Only objectName is assigned here, so schemaName still holds "Documents" from the assignment
    // before DocumentAttachments.
    objectName ="DocumentAttachmentsBulk";

    // This table shares both bulk paths with DocumentAttachmentFilesBulk and uses the same bulk
    // flag set. Its description resource is its own.
    node = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName: schemaName, objectName: objectName, objectKind: "table", objectDescription: "{res:fenladex_eol_document_attachments_bulk}", oDataRelativeName: "/api/v1/{division}/bulk/Documents/DocumentAttachments", metadataRelativeName:"/api/v1/{division}/bulk/Documents/$metadata", responseToken:null, elementaryTypingSignalled:  true , keyLeadingColumnName: "ID", oDataFieldSelectionMethod: ODataFieldSelectionMethod.Required, filterColumnNames: null, apiRateLimit:10L, predicateCacheTimeoutSeconds:3600, predicateCacheRefreshIntervalSeconds:300, columnNamesCacheTimeoutSeconds:300,  sortColumnNames: null, ignoreSortColumnNames: null, equiSemiJoinColumnNames: null, preferServerNavigation: null, optimizableConstantColumns: null, ignoreServerSearch: true, ignoreServerSelect: false, supportsInheritedLabels: false, supportsInsertSelect: false, defaultInheritedLabelsKeyColumnName: null, defaultEquiSemiJoinColumnNames: null, defaultEquiSemiJoinToKeys: null, companyScoped: null, includeExpand: true);




    // Document in this bulk table keeps the false/true pair and null nullability, exactly as in
    // DocumentAttachmentFilesBulk.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Document", nativeType:"guid", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Document", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // FileName has isSearchByOnly false here. Of the four attachment tables, only
    // DocumentAttachments marks it true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"FileName", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "FileName", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Filename of the attachment.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // FileSize keeps false/false here and keeps its sentence, as in the other bulk attachment
    // table.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"FileSize", nativeType:"double", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "FileSize", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "File size.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ID has null nullability in both bulk attachment tables, while the non-bulk ones use "Primary
    // key.".
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ID", nativeType:"guid", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ID", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Url is the last column of DocumentAttachmentsBulk. The next AddODataEntity replaces node, so
    // any column added after this call belongs to DocumentCategories.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Url", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Url", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // DocumentCategories has four columns: two dates, a description and the key.
    objectName ="DocumentCategories";

    // Registered at /api/v1/{division}/documents/DocumentCategories with the non-bulk flag set. It
    // shares the documents/$metadata path with the non-bulk attachment tables.
    node = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName: schemaName, objectName: objectName, objectKind: "table", objectDescription: "{res:fenladex_eol_document_categories}", oDataRelativeName: "/api/v1/{division}/documents/DocumentCategories", metadataRelativeName:"/api/v1/{division}/documents/$metadata", responseToken:null, elementaryTypingSignalled:  true , keyLeadingColumnName: "ID", oDataFieldSelectionMethod: ODataFieldSelectionMethod.Required, filterColumnNames: null, apiRateLimit:10L, predicateCacheTimeoutSeconds:3600, predicateCacheRefreshIntervalSeconds:300, columnNamesCacheTimeoutSeconds:300,  sortColumnNames: null, ignoreSortColumnNames: null, equiSemiJoinColumnNames: null, preferServerNavigation: null, optimizableConstantColumns: null, ignoreServerSearch: true, ignoreServerSelect: true, supportsInheritedLabels: true, supportsInsertSelect: true, defaultInheritedLabelsKeyColumnName: null, defaultEquiSemiJoinColumnNames: null, defaultEquiSemiJoinToKeys: null, companyScoped: null, includeExpand: true);




    // Created is a datetime with both flags true. DocumentTypeFolders is the only table in the
    // group that registers Created with value_ProposeByRootTableColumn false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Created", nativeType:"datetime", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Created", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Creation date.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Description has no characterMaximumLength, unlike the full-name columns elsewhere that carry
    // 240.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Description", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Description", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Document category description.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ID is a guid here, while DocumentTypeCategories, which has the same four column names, uses
    // int32.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ID", nativeType:"guid", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ID", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Primary key.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Modified mirrors Created: a datetime with both flags true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Modified", nativeType:"datetime", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Modified", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Last modified date.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // DocumentFolders registers twelve columns. It is the first table in this group with Division
    // and with creator and modifier columns.
    objectName ="DocumentFolders";

    // Registered at /api/v1/{division}/documents/DocumentFolders with the same settings as the
    // other non-bulk tables.
    node = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName: schemaName, objectName: objectName, objectKind: "table", objectDescription: "{res:fenladex_eol_document_folders}", oDataRelativeName: "/api/v1/{division}/documents/DocumentFolders", metadataRelativeName:"/api/v1/{division}/documents/$metadata", responseToken:null, elementaryTypingSignalled:  true , keyLeadingColumnName: "ID", oDataFieldSelectionMethod: ODataFieldSelectionMethod.Required, filterColumnNames: null, apiRateLimit:10L, predicateCacheTimeoutSeconds:3600, predicateCacheRefreshIntervalSeconds:300, columnNamesCacheTimeoutSeconds:300,  sortColumnNames: null, ignoreSortColumnNames: null, equiSemiJoinColumnNames: null, preferServerNavigation: null, optimizableConstantColumns: null, ignoreServerSearch: true, ignoreServerSelect: true, supportsInheritedLabels: true, supportsInsertSelect: true, defaultInheritedLabelsKeyColumnName: null, defaultEquiSemiJoinColumnNames: null, defaultEquiSemiJoinToKeys: null, companyScoped: null, includeExpand: true);




    // Code comes first because, in ordinal order, "Code" sorts before "Created": at the second
    // character 'o' (0x6F) precedes 'r' (0x72).
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Code", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Code", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Document folder code.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Created sorts before Creator because at the sixth character 'e' precedes 'o'.
    // CreatorFullName follows Creator because a prefix sorts first.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Created", nativeType:"datetime", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Created", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Creation date.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Creator is a guid with both flags true. The creator's readable name is held separately in
    // CreatorFullName.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Creator", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Creator", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "User ID of creator.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // CreatorFullName is a string with characterMaximumLength 240 and TextPadding.None.
    // ModifierFullName below takes the same pair, so keep the two in step.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"CreatorFullName", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 240, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "CreatorFullName", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Name of creator.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Description has no length limit, unlike the 240 on the two full-name columns of this table.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Description", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Description", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Document folder description.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Division is int32 with value_ProposeByRootTableColumn false and isSearchByOnly false. Every
    // non-bulk table that has Division uses this pair; only DocumentsBulk sets isSearchByOnly true
    // for it.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Division", nativeType:"int32", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Division", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Division code.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ID is the guid key of the folder table. ParentFolder further down uses the same type.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ID", nativeType:"guid", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ID", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Primary key.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Modified, Modifier and ModifierFullName follow the same ordinal order as the creator trio.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Modified", nativeType:"datetime", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Modified", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Last modified date.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Modifier mirrors Creator: a guid with both flags true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Modifier", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Modifier", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "User ID of modifier.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ModifierFullName takes the same 240/TextPadding.None pair as CreatorFullName.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ModifierFullName", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 240, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ModifierFullName", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Name of modifier.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ParentFolder is a guid like ID, with both flags true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ParentFolder", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ParentFolder", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Document folder parent folder ID.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Share closes DocumentFolders. It is an int32 with value_ProposeByRootTableColumn false,
    // isSearchByOnly true and null nullability, and it is the only column of this table without a
    // sentence.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Share", nativeType:"int32", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Share", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // This is the fourth and last assignment of schemaName. The five tables from here to the end
    // (DocumentTypeCategories, DocumentTypeFolders, DocumentTypes, Documents and DocumentsBulk)
    // take their schema from it.
    schemaName = "Documents";
    // DocumentTypeCategories has the same four column names as DocumentCategories, but its key is
    // int32.
    objectName ="DocumentTypeCategories";

    // Registered at /api/v1/{division}/documents/DocumentTypeCategories with the non-bulk flag
    // set.
    node = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName: schemaName, objectName: objectName, objectKind: "table", objectDescription: "{res:fenladex_eol_document_type_categories}", oDataRelativeName: "/api/v1/{division}/documents/DocumentTypeCategories", metadataRelativeName:"/api/v1/{division}/documents/$metadata", responseToken:null, elementaryTypingSignalled:  true , keyLeadingColumnName: "ID", oDataFieldSelectionMethod: ODataFieldSelectionMethod.Required, filterColumnNames: null, apiRateLimit:10L, predicateCacheTimeoutSeconds:3600, predicateCacheRefreshIntervalSeconds:300, columnNamesCacheTimeoutSeconds:300,  sortColumnNames: null, ignoreSortColumnNames: null, equiSemiJoinColumnNames: null, preferServerNavigation: null, optimizableConstantColumns: null, ignoreServerSearch: true, ignoreServerSelect: true, supportsInheritedLabels: true, supportsInsertSelect: true, defaultInheritedLabelsKeyColumnName: null, defaultEquiSemiJoinColumnNames: null, defaultEquiSemiJoinToKeys: null, companyScoped: null, includeExpand: true);




    // Created uses the same flags as in DocumentCategories (true, true).
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Created", nativeType:"datetime", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Created", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Creation date.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Description carries the sentence for type categories. Its flags match its DocumentCategories
    // counterpart.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Description", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Description", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Document category type description.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ID is int32 rather than guid, one of two such keys in this group together with
    // DocumentTypes, so its key values are integers.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ID", nativeType:"int32", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ID", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Primary key.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Modified (true, true) ends this table.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Modified", nativeType:"datetime", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Modified", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Last modified date.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // DocumentTypeFolders has eight columns that pair a folder guid with an int32 document type.
    objectName ="DocumentTypeFolders";

    // Registered at /api/v1/{division}/documents/DocumentTypeFolders with the non-bulk flag set.
    node = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName: schemaName, objectName: objectName, objectKind: "table", objectDescription: "{res:fenladex_eol_document_type_folders}", oDataRelativeName: "/api/v1/{division}/documents/DocumentTypeFolders", metadataRelativeName:"/api/v1/{division}/documents/$metadata", responseToken:null, elementaryTypingSignalled:  true , keyLeadingColumnName: "ID", oDataFieldSelectionMethod: ODataFieldSelectionMethod.Required, filterColumnNames: null, apiRateLimit:10L, predicateCacheTimeoutSeconds:3600, predicateCacheRefreshIntervalSeconds:300, columnNamesCacheTimeoutSeconds:300,  sortColumnNames: null, ignoreSortColumnNames: null, equiSemiJoinColumnNames: null, preferServerNavigation: null, optimizableConstantColumns: null, ignoreServerSearch: true, ignoreServerSelect: true, supportsInheritedLabels: true, supportsInsertSelect: true, defaultInheritedLabelsKeyColumnName: null, defaultEquiSemiJoinColumnNames: null, defaultEquiSemiJoinToKeys: null, companyScoped: null, includeExpand: true);




    // This is the only Created in the group with value_ProposeByRootTableColumn false.
    // isSearchByOnly stays true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Created", nativeType:"datetime", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Created", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Creation date.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Creator is a guid with both flags true, as in DocumentFolders. This table has no
    // CreatorFullName.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Creator", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Creator", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "User id of creator.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Division keeps the false/false pair used by every non-bulk table.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Division", nativeType:"int32", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Division", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Division code.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // DocumentFolder is a guid, like the ID of DocumentFolders, with
    // value_ProposeByRootTableColumn false and isSearchByOnly true. Documents registers the
    // same-named column with value_ProposeByRootTableColumn true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"DocumentFolder", nativeType:"guid", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "DocumentFolder", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Folder to which document type is linked.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // DocumentType is int32, the same type as the ID of DocumentTypes.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"DocumentType", nativeType:"int32", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "DocumentType", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Code of document type which is linked to folder.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ID is a guid here with null nullability. It is the only non-bulk ID without the "Primary
    // key." sentence.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ID", nativeType:"guid", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ID", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Modified keeps both flags true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Modified", nativeType:"datetime", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Modified", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Last modified date.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Modifier closes the table. Like Creator, it has no matching full-name column here.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Modifier", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Modifier", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "User ID of modifier.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // DocumentTypes has nine columns. Four of them are booleans about what may be done with
    // documents of a type.
    objectName ="DocumentTypes";

    // Registered at /api/v1/{division}/documents/DocumentTypes with the non-bulk flag set.
    node = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName: schemaName, objectName: objectName, objectKind: "table", objectDescription: "{res:fenladex_eol_document_types}", oDataRelativeName: "/api/v1/{division}/documents/DocumentTypes", metadataRelativeName:"/api/v1/{division}/documents/$metadata", responseToken:null, elementaryTypingSignalled:  true , keyLeadingColumnName: "ID", oDataFieldSelectionMethod: ODataFieldSelectionMethod.Required, filterColumnNames: null, apiRateLimit:10L, predicateCacheTimeoutSeconds:3600, predicateCacheRefreshIntervalSeconds:300, columnNamesCacheTimeoutSeconds:300,  sortColumnNames: null, ignoreSortColumnNames: null, equiSemiJoinColumnNames: null, preferServerNavigation: null, optimizableConstantColumns: null, ignoreServerSearch: true, ignoreServerSelect: true, supportsInheritedLabels: true, supportsInsertSelect: true, defaultInheritedLabelsKeyColumnName: null, defaultEquiSemiJoinColumnNames: null, defaultEquiSemiJoinToKeys: null, companyScoped: null, includeExpand: true);




    // Created has isSearchByOnly false here, unlike every other non-bulk Created in the group.
    // Modified in this table matches it.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Created", nativeType:"datetime", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Created", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Creation date.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Description has both flags true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Description", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Description", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Document type description.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // The four DocumentIs... booleans share value_ProposeByRootTableColumn false and
    // isSearchByOnly true. They sort in ordinal order: Creatable, Deletable, Updatable, Viewable.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"DocumentIsCreatable", nativeType:"boolean", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "DocumentIsCreatable", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Indicates if documents of this type can be created.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // DocumentIsDeletable has the same flags as DocumentIsCreatable.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"DocumentIsDeletable", nativeType:"boolean", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "DocumentIsDeletable", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Indicates if documents of this type can be deleted.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // DocumentIsUpdatable has the same flags as the other three booleans, so a flag change belongs
    // on all four.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"DocumentIsUpdatable", nativeType:"boolean", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "DocumentIsUpdatable", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Indicates if documents of this type can be updated.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // DocumentIsViewable ends the run of booleans. Its sentence speaks of retrieval.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"DocumentIsViewable", nativeType:"boolean", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "DocumentIsViewable", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Indicates if documents of this type can be retrieved.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ID is int32, the type that DocumentType in DocumentTypeFolders also uses.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ID", nativeType:"int32", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ID", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Primary key.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Modified, like Created in this table, has isSearchByOnly false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Modified", nativeType:"datetime", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Modified", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Last modified date.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // TypeCategory is int32, the type of DocumentTypeCategories' ID, and has both flags true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"TypeCategory", nativeType:"int32", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "TypeCategory", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "ID of the document type category.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Documents is the widest table of the group, with 45 columns.
    objectName ="Documents";

    // Registered at /api/v1/{division}/documents/Documents with the non-bulk flag set. Its
    // description resource "{res:fenladex_eol_documents}" is the same one DocumentsBulk passes.
    node = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName: schemaName, objectName: objectName, objectKind: "table", objectDescription: "{res:fenladex_eol_documents}", oDataRelativeName: "/api/v1/{division}/documents/Documents", metadataRelativeName:"/api/v1/{division}/documents/$metadata", responseToken:null, elementaryTypingSignalled:  true , keyLeadingColumnName: "ID", oDataFieldSelectionMethod: ODataFieldSelectionMethod.Required, filterColumnNames: null, apiRateLimit:10L, predicateCacheTimeoutSeconds:3600, predicateCacheRefreshIntervalSeconds:300, columnNamesCacheTimeoutSeconds:300,  sortColumnNames: null, ignoreSortColumnNames: null, equiSemiJoinColumnNames: null, preferServerNavigation: null, optimizableConstantColumns: null, ignoreServerSearch: true, ignoreServerSelect: true, supportsInheritedLabels: true, supportsInsertSelect: true, defaultInheritedLabelsKeyColumnName: null, defaultEquiSemiJoinColumnNames: null, defaultEquiSemiJoinToKeys: null, companyScoped: null, includeExpand: true);




    // Account is a guid with both flags true. AccountCode and AccountName follow it in ordinal
    // order.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Account", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Account", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "ID of the related account of this document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // AccountCode, here and in DocumentsBulk, is the only column with TextPadding.Right, at
    // characterMaximumLength 18. Every other length-limited string in the group uses
    // TextPadding.None.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"AccountCode", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 18, textPadding: TextPadding.Right, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "AccountCode", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Code of Account.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // AccountName is limited to 50 characters with TextPadding.None.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"AccountName", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 50, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "AccountName", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Name of account.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // AmountFC is a double with both flags true. No currencyCode is set on it; the Currency column
    // is registered separately.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"AmountFC", nativeType:"double", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "AmountFC", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Amount in the currency of the transaction.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Body is a string with no length limit. HasEmptyBody below is registered as a separate
    // boolean.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Body", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Body", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Body of this document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Category is a guid. Its text comes in CategoryDescription, which follows it.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Category", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Category", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "ID of the category of this document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // CategoryDescription has no length limit and both flags true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"CategoryDescription", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "CategoryDescription", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Description of Category.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Contact is a guid with both flags true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Contact", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Contact", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "ID of the related contact of this document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ContactFullName takes the 240/TextPadding.None pair used by all full-name columns in the
    // group.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ContactFullName", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 240, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ContactFullName", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Contact full name.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Created opens the creator trio; all three have both flags true in this table.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Created", nativeType:"datetime", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Created", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Creation date.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Creator is a guid with flags true/true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Creator", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Creator", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "User ID of creator.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // CreatorFullName takes the 240/TextPadding.None pair.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"CreatorFullName", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 240, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "CreatorFullName", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Name of creator.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Currency is limited to 30 characters with TextPadding.None, the same pair as Language below.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Currency", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 30, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Currency", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Currency code.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Division keeps the false/false pair here. In DocumentsBulk it is registered with
    // isSearchByOnly true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Division", nativeType:"int32", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Division", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Division code.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // DocumentDate is a datetime with both flags true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"DocumentDate", nativeType:"datetime", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "DocumentDate", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Entry date of the incoming document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // DocumentFolder has value_ProposeByRootTableColumn true here, while DocumentTypeFolders
    // registers the same-named guid column with false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"DocumentFolder", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "DocumentFolder", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "The Id of document folder.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // DocumentFolderCode has no length limit and both flags true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"DocumentFolderCode", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "DocumentFolderCode", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "The Code of document folder.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // DocumentFolderDescription is a string with no length and both flags true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"DocumentFolderDescription", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "DocumentFolderDescription", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "The Decsription of document folder.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // DocumentViewUrl is one of three columns in this table with isSearchByOnly false; the other
    // two are Division and HasEmptyBody.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"DocumentViewUrl", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "DocumentViewUrl", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Url to view the document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ExpiryDate is fixed at isSearchByOnly true here. Only its DocumentsBulk counterpart depends
    // on mandatoryFilteringEnabled.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ExpiryDate", nativeType:"datetime", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ExpiryDate", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Expiry date of this document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // FinancialTransactionEntryID is a guid with both flags true. It sorts before HID because 'F'
    // precedes 'H'.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"FinancialTransactionEntryID", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "FinancialTransactionEntryID", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Reference to the transaction lines that make up the financial entry.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // HID comes before HasEmptyBody because the order is ordinal: uppercase 'I' (0x49) sorts
    // before lowercase 'a' (0x61). A case-insensitive sort would put HasEmptyBody first, so keep
    // to ordinal order when inserting a column.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"HID", nativeType:"int32", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "HID", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Human-readable ID, formatted as xx.xxx.xxx. Unique. May not be equal to zero.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // HasEmptyBody is a boolean with both flags false. It and Division are the only columns of
    // Documents with both flags false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"HasEmptyBody", nativeType:"boolean", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "HasEmptyBody", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Indicates that the document body is empty.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ID pairs with the keyLeadingColumnName "ID" passed for Documents and is a guid.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ID", nativeType:"guid", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ID", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Primary key.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // InheritShare is a boolean with value_ProposeByRootTableColumn false, isSearchByOnly true and
    // null nullability.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"InheritShare", nativeType:"boolean", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "InheritShare", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Item, ItemCode and ItemDescription all have null nullability and both flags true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Item", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Item", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ItemCode has no characterMaximumLength, unlike AccountCode (18) and ProjectCode (20).
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ItemCode", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ItemCode", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ItemDescription is a string with no length and null nullability.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ItemDescription", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ItemDescription", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Language shares the 30/TextPadding.None pair with Currency.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Language", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 30, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Language", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "The language code of the document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Modified opens the modifier trio, ordered by ordinal comparison like the creator trio.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Modified", nativeType:"datetime", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Modified", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Last modified date.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Modifier is a guid with both flags true here. DocumentsBulk sets isSearchByOnly false for
    // it.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Modifier", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Modifier", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "User ID of modifier.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ModifierFullName takes the 240/TextPadding.None pair and both flags true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ModifierFullName", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 240, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ModifierFullName", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Name of modifier.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Opportunity is a guid with both flags true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Opportunity", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Opportunity", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "The opportunity linked to the document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Project is a guid. ProjectCode and ProjectDescription follow it with lengths 20 and 60.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Project", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Project", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "The project linked to the document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ProjectCode is limited to 20 characters with TextPadding.None, unlike AccountCode's 18 with
    // TextPadding.Right.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ProjectCode", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 20, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ProjectCode", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Code of project.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ProjectDescription is limited to 60 characters with TextPadding.None.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ProjectDescription", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 60, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ProjectDescription", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Description of project.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ProposedEntryStatus is the only int16 column in the group, and it has null nullability.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ProposedEntryStatus", nativeType:"int16", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ProposedEntryStatus", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // SalesInvoiceNumber is int32 with both flags true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"SalesInvoiceNumber", nativeType:"int32", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "SalesInvoiceNumber", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "'Our reference' of the transaction that belongs to this document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // SalesOrderNumber is int32 with both flags true here, but isSearchByOnly false in
    // DocumentsBulk.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"SalesOrderNumber", nativeType:"int32", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "SalesOrderNumber", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Number of the sales order.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // SendMethod is int32 with both flags true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"SendMethod", nativeType:"int32", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "SendMethod", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Send method.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ShopOrderNumber is int32 with both flags true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ShopOrderNumber", nativeType:"int32", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ShopOrderNumber", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Number of the shop order.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Subject has the largest explicit length in the group, 256, with TextPadding.None.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Subject", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 256, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Subject", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Subject of this document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // TeamsMeetingId is a string with no length limit and null nullability.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"TeamsMeetingId", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "TeamsMeetingId", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Type is int32, matching the int32 ID of DocumentTypes.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Type", nativeType:"int32", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Type", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "ID of the type of this document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // TypeDescription takes the 240/TextPadding.None pair. It is the last column of Documents; the
    // next AddODataEntity replaces node with DocumentsBulk.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"TypeDescription", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 240, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "TypeDescription", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Description of Type.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // DocumentsBulk repeats the 45 column names of Documents in the same order, with the same
    // types, lengths, sentences and value_ProposeByRootTableColumn values. Only isSearchByOnly
    // differs for some columns.
    objectName ="DocumentsBulk";

    // Reads /api/v1/{division}/bulk/Documents/Documents and passes the same description resource
    // as Documents. The bulk flag set applies: ignoreServerSelect, supportsInheritedLabels and
    // supportsInsertSelect are false.
    node = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName: schemaName, objectName: objectName, objectKind: "table", objectDescription: "{res:fenladex_eol_documents}", oDataRelativeName: "/api/v1/{division}/bulk/Documents/Documents", metadataRelativeName:"/api/v1/{division}/bulk/Documents/$metadata", responseToken:null, elementaryTypingSignalled:  true , keyLeadingColumnName: "ID", oDataFieldSelectionMethod: ODataFieldSelectionMethod.Required, filterColumnNames: null, apiRateLimit:10L, predicateCacheTimeoutSeconds:3600, predicateCacheRefreshIntervalSeconds:300, columnNamesCacheTimeoutSeconds:300,  sortColumnNames: null, ignoreSortColumnNames: null, equiSemiJoinColumnNames: null, preferServerNavigation: null, optimizableConstantColumns: null, ignoreServerSearch: true, ignoreServerSelect: false, supportsInheritedLabels: false, supportsInsertSelect: false, defaultInheritedLabelsKeyColumnName: null, defaultEquiSemiJoinColumnNames: null, defaultEquiSemiJoinToKeys: null, companyScoped: null, includeExpand: true);




    // Account keeps isSearchByOnly true. In this table 19 columns keep true, 25 set false and
    // ExpiryDate depends on the caller, so compare with Documents column by column rather than
    // copying.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Account", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Account", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "ID of the related account of this document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // AccountCode switches to isSearchByOnly false here. Its 18/TextPadding.Right pair is
    // unchanged.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"AccountCode", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 18, textPadding: TextPadding.Right, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "AccountCode", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Code of Account.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // AccountName switches to isSearchByOnly false. Its 50/TextPadding.None pair is unchanged.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"AccountName", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 50, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "AccountName", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Name of account.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // AmountFC switches to isSearchByOnly false, from true in Documents.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"AmountFC", nativeType:"double", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "AmountFC", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Amount in the currency of the transaction.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Body switches to isSearchByOnly false, from true in Documents.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Body", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Body", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Body of this document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Category keeps true, as do most guid columns here; Modifier and Project are the only guids
    // set to false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Category", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Category", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "ID of the category of this document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // CategoryDescription switches to isSearchByOnly false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"CategoryDescription", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "CategoryDescription", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Description of Category.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Contact keeps isSearchByOnly true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Contact", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Contact", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "ID of the related contact of this document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ContactFullName is false. Every 240-length column in this table (ContactFullName,
    // CreatorFullName, ModifierFullName, TypeDescription) is isSearchByOnly false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ContactFullName", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 240, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ContactFullName", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Contact full name.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Created keeps isSearchByOnly true, as in Documents.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Created", nativeType:"datetime", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Created", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Creation date.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Creator keeps isSearchByOnly true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Creator", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Creator", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "User ID of creator.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // CreatorFullName switches to isSearchByOnly false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"CreatorFullName", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 240, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "CreatorFullName", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Name of creator.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Currency switches to isSearchByOnly false. Its 30/TextPadding.None pair is unchanged.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Currency", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 30, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Currency", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Currency code.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Division becomes isSearchByOnly true here, the reverse of the change most columns get.
    // value_ProposeByRootTableColumn stays false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Division", nativeType:"int32", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Division", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Division code.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // DocumentDate keeps isSearchByOnly true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"DocumentDate", nativeType:"datetime", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "DocumentDate", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Entry date of the incoming document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // DocumentFolder keeps isSearchByOnly true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"DocumentFolder", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "DocumentFolder", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "The Id of document folder.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // DocumentFolderCode switches to isSearchByOnly false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"DocumentFolderCode", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "DocumentFolderCode", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "The Code of document folder.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // DocumentFolderDescription switches to isSearchByOnly false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"DocumentFolderDescription", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "DocumentFolderDescription", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "The Decsription of document folder.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // DocumentViewUrl is false, the same as in Documents.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"DocumentViewUrl", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "DocumentViewUrl", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Url to view the document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ExpiryDate is the one column whose isSearchByOnly depends on the caller.
    // !mandatoryFilteringEnabled gives false when mandatory filtering is on and true when it is
    // off. This is the only place the method reads mandatoryFilteringEnabled.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ExpiryDate", nativeType:"datetime", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: !mandatoryFilteringEnabled, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ExpiryDate", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Expiry date of this document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // FinancialTransactionEntryID keeps isSearchByOnly true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"FinancialTransactionEntryID", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "FinancialTransactionEntryID", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Reference to the transaction lines that make up the financial entry.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // HID keeps isSearchByOnly true, and ordinal order keeps it before HasEmptyBody here as well.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"HID", nativeType:"int32", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "HID", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Human-readable ID, formatted as xx.xxx.xxx. Unique. May not be equal to zero.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // HasEmptyBody stays false/false, unchanged from Documents.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"HasEmptyBody", nativeType:"boolean", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "HasEmptyBody", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Indicates that the document body is empty.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ID keeps isSearchByOnly true and value_ProposeByRootTableColumn false, paired with the key
    // leading column name.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ID", nativeType:"guid", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ID", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Primary key.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // InheritShare switches to isSearchByOnly false here, from true in Documents.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"InheritShare", nativeType:"boolean", value_ProposeByRootTableColumn: false, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "InheritShare", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Item keeps isSearchByOnly true and null nullability.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Item", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Item", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ItemCode keeps true. The three Item columns stay true while most string columns in this
    // table switch to false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ItemCode", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ItemCode", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ItemDescription keeps isSearchByOnly true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ItemDescription", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ItemDescription", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Language switches to isSearchByOnly false. Its 30/TextPadding.None pair is unchanged.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Language", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 30, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Language", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "The language code of the document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Modified keeps isSearchByOnly true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Modified", nativeType:"datetime", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Modified", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Last modified date.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Modifier is false here, though Creator above stays true, so the creator and modifier trios
    // are not set alike in this table.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Modifier", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Modifier", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "User ID of modifier.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ModifierFullName switches to isSearchByOnly false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ModifierFullName", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 240, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ModifierFullName", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Name of modifier.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Opportunity keeps isSearchByOnly true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Opportunity", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Opportunity", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "The opportunity linked to the document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Project switches to isSearchByOnly false, one of two guids in this table to do so.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Project", nativeType:"guid", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Project", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "The project linked to the document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ProjectCode switches to isSearchByOnly false. Its 20/TextPadding.None pair is unchanged.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ProjectCode", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 20, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ProjectCode", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Code of project.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ProjectDescription switches to isSearchByOnly false. Its 60/TextPadding.None pair is
    // unchanged.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ProjectDescription", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 60, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ProjectDescription", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Description of project.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ProposedEntryStatus switches to isSearchByOnly false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ProposedEntryStatus", nativeType:"int16", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ProposedEntryStatus", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // SalesInvoiceNumber keeps true, while SalesOrderNumber, SendMethod and ShopOrderNumber below
    // switch to false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"SalesInvoiceNumber", nativeType:"int32", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "SalesInvoiceNumber", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "'Our reference' of the transaction that belongs to this document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // SalesOrderNumber switches to isSearchByOnly false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"SalesOrderNumber", nativeType:"int32", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "SalesOrderNumber", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Number of the sales order.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // SendMethod switches to isSearchByOnly false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"SendMethod", nativeType:"int32", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "SendMethod", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Send method.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // ShopOrderNumber switches to isSearchByOnly false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"ShopOrderNumber", nativeType:"int32", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "ShopOrderNumber", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Number of the shop order.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Subject keeps isSearchByOnly true, although it is a string with length 256.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Subject", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 256, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Subject", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Subject of this document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // TeamsMeetingId switches to isSearchByOnly false.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"TeamsMeetingId", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "TeamsMeetingId", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: null, origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // Type keeps isSearchByOnly true.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"Type", nativeType:"int32", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: null, textPadding: null, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: true, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "Type", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "ID of the type of this document.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);
    // TypeDescription switches to isSearchByOnly false. This is the last registration of the
    // method, so node's final value is not used after it.
    provider.AddField(owner, executionOptions, sqlExecutionStep, node, fieldName:"TypeDescription", nativeType:"string", value_ProposeByRootTableColumn: true, queryTableName: null, characterMaximumLength: 240, textPadding: TextPadding.None, description: null, dataFormat: null, timestampFormat: null, currencyCode: null, getValue: null, isSearchByOnly: false, positionOrdinal:
            null, scaleLog:
            null, defaultAggregationMethod:
            null, maximumAggregationMethod:
            null, nativeName: "TypeDescription", nativeGroupName: null, nativeDataFormat: null, nativePrecision: null, nativeScale: null, nullability: "Description of Type.", origin: null, defaultSortOrdinal:
            null, semiJoinColumnOrdinal:
            null, expression: null, expressionLanguage: null, customAggregationRuleIdentifier: null, customAggregationMetadataIdentifier: null, customSchemeName: null, customCatalogName: null, customDataContainerTypeName: null, detectsSchemeOntology: false, detectsCatalogOntology: false, detectsDataContainerOntology: false, inheritCreateSwitch: null, inheritUpdateSwitch: null, inheritDeleteSwitch: null, inheritRetrieveSwitch: null, inheritQueryDefaultInheritedLabelsKeyColumnNameFrom: null, inheritQueryDefaultInheritedLabelsKeyColumnNamePattern: null, inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed: false, userColumn: false);


  }
}
#nullable disable
