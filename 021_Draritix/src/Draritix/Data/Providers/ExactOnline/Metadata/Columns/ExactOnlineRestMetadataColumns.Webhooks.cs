/*
 * Registers the metadata for one webhook-subscription table with the REST provider, as one part of
 * the partial ExactOnlineRestMetadataColumns class. The method first creates the table's object
 * definition through AddODataEntity. That call sets its data and metadata endpoints, key column,
 * paging, caching, constraint and count settings. It then adds ten columns one by one through
 * AddField. Every AddField call receives the same owner, execution options, SQL execution step and
 * the object definition returned by the first call, so the entity must be registered before any of
 * its fields. The part shown declares no fields, so the method keeps no state of its own between
 * calls.
 */
namespace Draritix.Data.Providers.ExactOnline.Metadata.Columns
{
    /// <summary>
    /// Adds columns to objects received via API calls of the ExactOnline provider.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "all")]
    static partial class ExactOnlineRestMetadataColumns
    {
/// <summary>
/// Every argument is passed through unchanged to the provider calls. The schema and table names are
/// fixed below, so each call registers the same WebhookSubscriptions table under whichever
/// catalogName the caller supplies.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public static void RegisterDataContainerMetadataColumnsGeneratedWebhooks(
    Draritix.Basics.GlobalState                owner
    , Draritix.Basics.ExecutionOptions         executionOptions
    , SqlExecutionStep                          sqlExecutionStep
    , ExactOnlineRestProvider                   provider
    , DataContainerMetadata                     dataContainerMetadata
    , string                                    catalogName
    )
{
  // The schema name is passed to AddODataEntity together with catalogName and tableName to
  // identify the entity being registered.
  string schemaName = "Webhooks";
  // The table name is the same one that ends the data URL below, WebhookSubscriptions.
  string tableName = "WebhookSubscriptions";

  // Both URLs keep the {division} placeholder as literal text; nothing in this method fills it in.
  // primaryKeyColumns names "ID", which must match the name of the ID field added further down, so
  // renaming one means renaming the other. The paging, cache, batch and delay values and the
  // constraint and count flags are given only for this table, so changing them here affects no
  // other entity. The @ in @namespace is needed because namespace is a C# keyword.
  ObjectDefinition objectDefinition = provider
    .AddODataEntity
    (
    owner
    , executionOptions
    , sqlExecutionStep
    , dataContainerMetadata
    , catalogName
    , schemaName
    , tableName
      , typeName: "table"
                                              , label: "{res:fenladex_eol_webhook_subscriptions}"
      , url: @"/api/v1/{division}/webhooks/WebhookSubscriptions"
    , metadataUrl: @"/api/v1/{division}/webhooks/$metadata"
    , @namespace: null
    , hasDefaultInserts: true
    , primaryKeyColumns: "ID"
    , fieldSelectionMethod: Draritix.Data.Providers.OData.ODataFieldSelectionMethod.Required
    , hasDescribeColumns: null
    , maxPageSize: 10L
    , cacheExpiration: 3600
    , batchSize: 300
    , delay: 300
    , hasFieldsByCrossJoin: null
    , shouldWait: null
    , deltaIdentifierMethod: null
    , hasRefreshMerge: null
    , hasApiConstraints: true
    , constraintMarksListAsValid: true
    , defaultForWhereIsNull: true
    , constraintMapping: null
    , requiresLimitAtTableLevel: null
    , constraintThatMakesLimitValid: null
    , maxPageSizeForCount: null
    , isCountEnabled: true
    , isCountEnabledDefault: true
    , isCountEnabledDefaultQuery: true
    , postProcessor: null
    );
  
  // Plain string column that can be supplied on insert. No apiMaxLength is given, unlike
  // CreatorFullName further down.
  provider.AddField
  (
    owner
    , executionOptions
    , sqlExecutionStep
    , objectDefinition
    , name: "CallbackURL"
    , apiTypeName: "string"
    , isString: true
    , customTag: null
    , characterMaximumLength: null
    , textPadding: null
    , description: null
    , dataFormat: null
    , getFieldValueDelegate: null
    , setFieldValueDelegate: null
    , getJsonValueDelegate: null
    , isApiInsertable: true
      , apiMaxLength: null
                                            , apiDescription: "Callback URL endpoint."
      , apiDefault: null
      , precision: null
      , scale: null
      , mapping: null
      , mappingOutputsOfFunctions: null
      , mappingInputsOfStoredProcedures: null
      , mappingInputsOfFunctions: null
      , mappingListItem: null
    , isApiInsertableForReferenceCheck: null
      , listsItemRemainsInvalid: null
    , shouldEncryptForDdl: false
  );
  
  // ClientID is declared with apiTypeName "guid" but isString true. The "datetime" and "int32"
  // columns below follow the same pattern. Only ID sets isString to false.
  provider.AddField
  (
    owner
    , executionOptions
    , sqlExecutionStep
    , objectDefinition
    , name: "ClientID"
    , apiTypeName: "guid"
    , isString: true
    , customTag: null
    , characterMaximumLength: null
    , textPadding: null
    , description: null
    , dataFormat: null
    , getFieldValueDelegate: null
    , setFieldValueDelegate: null
    , getJsonValueDelegate: null
    , isApiInsertable: true
      , apiMaxLength: null
                                            , apiDescription: "OAuth client Id."
      , apiDefault: null
      , precision: null
      , scale: null
      , mapping: null
      , mappingOutputsOfFunctions: null
      , mappingInputsOfStoredProcedures: null
      , mappingInputsOfFunctions: null
      , mappingListItem: null
    , isApiInsertableForReferenceCheck: null
      , listsItemRemainsInvalid: null
    , shouldEncryptForDdl: false
  );
  
  // Creation timestamp, typed "datetime" for the API but passed with isString true. It is marked
  // as insertable like most columns here.
  provider.AddField
  (
    owner
    , executionOptions
    , sqlExecutionStep
    , objectDefinition
    , name: "Created"
    , apiTypeName: "datetime"
    , isString: true
    , customTag: null
    , characterMaximumLength: null
    , textPadding: null
    , description: null
    , dataFormat: null
    , getFieldValueDelegate: null
    , setFieldValueDelegate: null
    , getJsonValueDelegate: null
    , isApiInsertable: true
      , apiMaxLength: null
                                            , apiDescription: "Creation date."
      , apiDefault: null
      , precision: null
      , scale: null
      , mapping: null
      , mappingOutputsOfFunctions: null
      , mappingInputsOfStoredProcedures: null
      , mappingInputsOfFunctions: null
      , mappingListItem: null
    , isApiInsertableForReferenceCheck: null
      , listsItemRemainsInvalid: null
    , shouldEncryptForDdl: false
  );
  
  // Creator holds a guid. Its description says it refers to a user, which is separate from the
  // UserID column added last.
  provider.AddField
  (
    owner
    , executionOptions
    , sqlExecutionStep
    , objectDefinition
    , name: "Creator"
    , apiTypeName: "guid"
    , isString: true
    , customTag: null
    , characterMaximumLength: null
    , textPadding: null
    , description: null
    , dataFormat: null
    , getFieldValueDelegate: null
    , setFieldValueDelegate: null
    , getJsonValueDelegate: null
    , isApiInsertable: true
      , apiMaxLength: null
                                            , apiDescription: "User ID of creator."
      , apiDefault: null
      , precision: null
      , scale: null
      , mapping: null
      , mappingOutputsOfFunctions: null
      , mappingInputsOfStoredProcedures: null
      , mappingInputsOfFunctions: null
      , mappingListItem: null
    , isApiInsertableForReferenceCheck: null
      , listsItemRemainsInvalid: null
    , shouldEncryptForDdl: false
  );
  
  // CreatorFullName is the only column with an apiMaxLength, 240. Every other field passes null
  // for that argument.
  provider.AddField
  (
    owner
    , executionOptions
    , sqlExecutionStep
    , objectDefinition
    , name: "CreatorFullName"
    , apiTypeName: "string"
    , isString: true
    , customTag: null
    , characterMaximumLength: null
    , textPadding: null
    , description: null
    , dataFormat: null
    , getFieldValueDelegate: null
    , setFieldValueDelegate: null
    , getJsonValueDelegate: null
    , isApiInsertable: true
      , apiMaxLength: 240
                                            , apiDescription: "Name of creator."
      , apiDefault: null
      , precision: null
      , scale: null
      , mapping: null
      , mappingOutputsOfFunctions: null
      , mappingInputsOfStoredProcedures: null
      , mappingInputsOfFunctions: null
      , mappingListItem: null
    , isApiInsertableForReferenceCheck: null
      , listsItemRemainsInvalid: null
    , shouldEncryptForDdl: false
  );
  
  // Free-text description column. Its API description refers to the OAuth client rather than to
  // the subscription itself.
  provider.AddField
  (
    owner
    , executionOptions
    , sqlExecutionStep
    , objectDefinition
    , name: "Description"
    , apiTypeName: "string"
    , isString: true
    , customTag: null
    , characterMaximumLength: null
    , textPadding: null
    , description: null
    , dataFormat: null
    , getFieldValueDelegate: null
    , setFieldValueDelegate: null
    , getJsonValueDelegate: null
    , isApiInsertable: true
      , apiMaxLength: null
                                            , apiDescription: "Description of the OAuth Client."
      , apiDefault: null
      , precision: null
      , scale: null
      , mapping: null
      , mappingOutputsOfFunctions: null
      , mappingInputsOfStoredProcedures: null
      , mappingInputsOfFunctions: null
      , mappingListItem: null
    , isApiInsertableForReferenceCheck: null
      , listsItemRemainsInvalid: null
    , shouldEncryptForDdl: false
  );
  
  // Division is the only column with isApiInsertable set to false, so it is not offered as an
  // insert value. It also sets isApiInsertableForReferenceCheck to false, which only UserID does
  // as well; the remaining fields leave that argument null.
  provider.AddField
  (
    owner
    , executionOptions
    , sqlExecutionStep
    , objectDefinition
    , name: "Division"
    , apiTypeName: "int32"
    , isString: true
    , customTag: null
    , characterMaximumLength: null
    , textPadding: null
    , description: null
    , dataFormat: null
    , getFieldValueDelegate: null
    , setFieldValueDelegate: null
    , getJsonValueDelegate: null
    , isApiInsertable: false
      , apiMaxLength: null
      , apiDescription: "Division code."
      , apiDefault: null
      , precision: null
      , scale: null
      , mapping: null
      , mappingOutputsOfFunctions: null
      , mappingInputsOfStoredProcedures: null
      , mappingInputsOfFunctions: null
      , mappingListItem: null
    , isApiInsertableForReferenceCheck: false
      , listsItemRemainsInvalid: null
    , shouldEncryptForDdl: false
  );
  
  // ID is the column named in primaryKeyColumns above. It is the only field passed with isString
  // false even though its apiTypeName is "guid", the same type as ClientID, Creator and UserID.
  provider.AddField
  (
    owner
    , executionOptions
    , sqlExecutionStep
    , objectDefinition
    , name: "ID"
    , apiTypeName: "guid"
    , isString: false
    , customTag: null
    , characterMaximumLength: null
    , textPadding: null
    , description: null
    , dataFormat: null
    , getFieldValueDelegate: null
    , setFieldValueDelegate: null
    , getJsonValueDelegate: null
    , isApiInsertable: true
      , apiMaxLength: null
      , apiDescription: "Primary key."
      , apiDefault: null
      , precision: null
      , scale: null
      , mapping: null
      , mappingOutputsOfFunctions: null
      , mappingInputsOfStoredProcedures: null
      , mappingInputsOfFunctions: null
      , mappingListItem: null
    , isApiInsertableForReferenceCheck: null
      , listsItemRemainsInvalid: null
    , shouldEncryptForDdl: false
  );
  
  // Topic is an insertable string with no API length limit. Its description lists sample topic
  // values as examples only; this method does not validate them.
  provider.AddField
  (
    owner
    , executionOptions
    , sqlExecutionStep
    , objectDefinition
    , name: "Topic"
    , apiTypeName: "string"
    , isString: true
    , customTag: null
    , characterMaximumLength: null
    , textPadding: null
    , description: null
    , dataFormat: null
    , getFieldValueDelegate: null
    , setFieldValueDelegate: null
    , getJsonValueDelegate: null
    , isApiInsertable: true
      , apiMaxLength: null
                                            , apiDescription: "Webhook subscription topic, e.g.: FinancialTransactions, Items, StockPositions."
      , apiDefault: null
      , precision: null
      , scale: null
      , mapping: null
      , mappingOutputsOfFunctions: null
      , mappingInputsOfStoredProcedures: null
      , mappingInputsOfFunctions: null
      , mappingListItem: null
    , isApiInsertableForReferenceCheck: null
      , listsItemRemainsInvalid: null
    , shouldEncryptForDdl: false
  );
  
  // UserID is the only column added without an apiDescription. Like Division it sets
  // isApiInsertableForReferenceCheck to false, but unlike Division it keeps isApiInsertable true.
  // shouldEncryptForDdl is false for this and every other field in the method.
  provider.AddField
  (
    owner
    , executionOptions
    , sqlExecutionStep
    , objectDefinition
    , name: "UserID"
    , apiTypeName: "guid"
    , isString: true
    , customTag: null
    , characterMaximumLength: null
    , textPadding: null
    , description: null
    , dataFormat: null
    , getFieldValueDelegate: null
    , setFieldValueDelegate: null
    , getJsonValueDelegate: null
    , isApiInsertable: true
      , apiMaxLength: null
      , apiDescription: null
      , apiDefault: null
      , precision: null
      , scale: null
      , mapping: null
      , mappingOutputsOfFunctions: null
      , mappingInputsOfStoredProcedures: null
      , mappingInputsOfFunctions: null
      , mappingListItem: null
    , isApiInsertableForReferenceCheck: false
      , listsItemRemainsInvalid: null
    , shouldEncryptForDdl: false
  );

} // RegisterDataContainerMetadataColumnsGeneratedWebhooks
}
}
