/*
 * Builds the table metadata for the Licence schema of the Exact Online REST provider, so that each
 * listed endpoint can be queried as a table of the given catalog. The one method works in a fixed
 * rhythm. provider.AddODataEntity creates a table definition from an entity name, a resource key,
 * an endpoint path and the shared metadata path, and a run of provider.AddField calls then
 * attaches typed columns to that definition. The locals entityName and objectDefinition are the
 * only state, and both are overwritten for each table. Each run of columns must therefore follow
 * its own AddODataEntity call and come before the next one. The owner, executionOptions and
 * sqlExecutionStep arguments are passed unchanged to every provider call.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ExactOnline.Metadata.Columns;

/// <summary>
/// Metadata columns for Exact Online REST provider.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "all")]
static partial class ExactOnlineRestMetadataColumns
{
    /// <summary>
    /// Registers the licence tables in the <paramref name="dataContainerMetadata"/>.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    public static void RegisterDataContainerMetadataColumnsGeneratedLicence(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ExactOnlineRestProvider provider,
        DataContainerMetadata dataContainerMetadata,
        string catalogName
    )
    {
        // All seven entities below are registered under this one schema and the same catalogName.
        // Only the entity name tells their tables apart, so every entityName assigned in this
        // method must stay distinct.
        var schemaName = "Licence";

        // The entity name repeats the last segment of its endpoint path. When renaming, keep both
        // strings in step. The "{division}" placeholder stays literal in both paths, because this
        // method receives no division value to fill in. All entities point at the same "$metadata"
        // path.
        var entityName = "MyBankAccounts";

        // Every AddField call after this one attaches to the definition returned here, until
        // objectDefinition is reassigned for the next entity. A field block moved past the next
        // AddODataEntity call would therefore land in that other table. The key column is passed
        // as "ID", and a field of that name is registered below as a guid. The boolean after the
        // first null is false here, the next four booleans are all true, and the four string
        // arguments are empty strings rather than null. OAuthClients, RevokedOAuthPermission and
        // PartnerKeys use this same pattern, and so do their resource keys, which all carry the
        // "license" segment.
        var objectDefinition = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, entityName, "table", "{res:fenladex_eol_license_my_bank_accounts}", "/api/v1/{division}/licence/MyBankAccounts", "/api/v1/{division}/licence/$metadata", null, false, "ID", ODataFieldSelectionMethod.Required, null, 10, 3600, 300, 300, null, null, null, null, null, true, true, true, true, "", "", null, "", true, true, true, null)
    ;

        // Column name and type are the two positional arguments after objectDefinition; all other
        // settings are named. Type names such as "string", "guid", "datetime", "boolean", "int16",
        // "int32" and "byte[]" are plain strings. A misspelt type name is therefore not caught by
        // the compiler. Every column of MyBankAccounts carries a readDescription, has isRequired:
        // true and leaves isPrimaryKey null.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "BICCode", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "BIC code of the bank where the bank account is held.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // BankAccount is a plain string with sourceMaximumLength and maximumLength both null, so
        // no length bound is registered for it. Only the two full-name columns of this entity
        // carry one. Within each entity the columns are registered in ordinal alphabetical order,
        // with upper case before lower case, which is why BICCode comes before BankAccount. A new
        // column placed by that same order keeps the blocks easy to compare across entities.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "BankAccount", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "The bank account number.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // BankAccountHolderName has the common shape of this entity: readable and required, with
        // only the readDescription text and unique: false set beyond that. Every AddField call in
        // this method passes unique: false, including the calls for the key columns.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "BankAccountHolderName", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "Name of the holder of the bank account, as known by the bank.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Created opens the audit group Created, Creator, CreatorFullName, Modified, Modifier and
        // ModifierFullName. The group recurs in MyBankAccounts, GetAllPartnerKeys, OAuthClients,
        // PartnerKeys and OAuthClientsWithSecrets, always typed datetime, guid and string in that
        // pairing. OAuthScopes and RevokedOAuthPermission are the two entities that register none
        // of these columns.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Created", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "Creation date.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Creator and Modifier are guids in every entity here. The matching FullName columns hold
        // the names as strings.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Creator", "guid", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "User ID of creator.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // CreatorFullName and ModifierFullName carry a sourceMaximumLength of 240 in
        // MyBankAccounts, OAuthClients and PartnerKeys. The same columns in GetAllPartnerKeys and
        // OAuthClientsWithSecrets give no limit.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "CreatorFullName", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: 240, readDescription: "Name of creator.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Description appears in every entity except RevokedOAuthPermission, and each time it is a
        // required, readable string with no sourceMaximumLength. MyBankAccounts is the only entity
        // that gives this column a readDescription. Elsewhere that text is null.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Description", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "Description of the bank account.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Format is registered in MyBankAccounts only, and no other entity in this method has a
        // column of that name. Apart from its readDescription text, it has the same settings as
        // the other string columns here.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Format", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "Format that belongs to the bank account number.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // ID is the only MyBankAccounts column registered with readable: false. It is still the
        // column named as key in the AddODataEntity call.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ID", "guid", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "Primary key.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Main is the only boolean column in MyBankAccounts.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Main", "boolean", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "Indicates if the bank account is the main bank account.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Modified mirrors Created as a required, readable datetime. Both columns carry
        // readDescription texts in MyBankAccounts, OAuthClients and PartnerKeys. In
        // GetAllPartnerKeys and OAuthClientsWithSecrets they have none.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Modified", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "Last modified date.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // The guid columns of MyBankAccounts are Creator, ID and Modifier. Of these, only ID is
        // registered as unreadable, so Modifier stays visible like Creator.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Modifier", "guid", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "User ID of modifier.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Same 240-character source limit as CreatorFullName in this entity.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ModifierFullName", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: 240, readDescription: "Name of modifier.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // entityName and objectDefinition are reused for each entity. From here on the
        // MyBankAccounts definition is no longer reachable, so all of its columns must be added
        // above this line.
        entityName = "GetAllPartnerKeys";

        // This entity departs from the MyBankAccounts pattern in two places. It passes true for
        // the boolean right after the first null, and it passes null instead of empty strings for
        // the four string arguments. The four booleans before those strings stay all true. Its
        // resource key lacks the "license" segment that the MyBankAccounts-style entities use.
        objectDefinition = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, entityName, "table", "{res:fenladex_eol_get_all_partner_keys}", "/api/v1/{division}/licence/GetAllPartnerKeys", "/api/v1/{division}/licence/$metadata", null, true, "ID", ODataFieldSelectionMethod.Required, null, 10, 3600, 300, 300, null, null, null, null, null, true, true, true, true, null, null, null, null, true, true, true, null)
    ;

        // Every column of GetAllPartnerKeys gives isPrimaryKey as false, ID included. Here the key
        // is named only through the "ID" argument of AddODataEntity. No column in this entity
        // carries a readDescription.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Created", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Creator keeps the guid type it has in MyBankAccounts. Here, however, it has no
        // readDescription and passes isPrimaryKey: false instead of null. These same two
        // differences separate every column of this block from its same-named column in
        // PartnerKeys.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Creator", "guid", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // There is no sourceMaximumLength here, unlike the 240 given to this column in
        // MyBankAccounts, OAuthClients and PartnerKeys.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "CreatorFullName", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Description is a required, readable string in this entity, as it is in PartnerKeys.
        // Neither entity gives it a readDescription or a sourceMaximumLength, so this call differs
        // from its PartnerKeys twin only in isPrimaryKey.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Description", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Division is the only GetAllPartnerKeys column registered with isRequired: false. Unlike
        // in PartnerKeys, it is readable here.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Division", "int32", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: false, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // EndDate comes before StartDate only because the columns are ordered alphabetically.
        // Nothing in these calls ties the two dates together or checks that one falls before the
        // other. Both are plain required datetimes.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "EndDate", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // ForAccount is a guid, and ForAccountName follows it as a string, the same name-plus-Name
        // pairing used for Creator and CreatorFullName. Like every GetAllPartnerKeys column, it
        // passes isPrimaryKey: false and no readDescription.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ForAccount", "guid", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // ForAccountName is required and readable and has no sourceMaximumLength. Neither this
        // entity nor PartnerKeys gives it the 240 limit that some entities put on the full-name
        // columns.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ForAccountName", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // ID is the only GetAllPartnerKeys column with readable: false.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ID", "guid", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Modified, Modifier and ModifierFullName take the same settings as Created, Creator and
        // CreatorFullName in this entity: required, readable, isPrimaryKey false and no
        // readDescription.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Modified", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // The guid columns of GetAllPartnerKeys are Creator, ForAccount, ID and Modifier. All of
        // them except ID are registered as readable.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Modifier", "guid", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // ModifierFullName passes sourceMaximumLength: null, as CreatorFullName does in this
        // entity. This column therefore has no bound, while the column of the same name in
        // PartnerKeys passes 240.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ModifierFullName", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // PublishDate also appears in OAuthClients and OAuthClientsWithSecrets. RegisterDate,
        // registered next, appears only in GetAllPartnerKeys and PartnerKeys.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "PublishDate", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // RegisterDate sits between PublishDate and StartDate in the alphabetical order.
        // PartnerKeys registers the same three datetimes in the same order, so the two blocks can
        // be compared line by line.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "RegisterDate", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // StartDate is the last datetime column of GetAllPartnerKeys. The entity has six datetime
        // columns (Created, EndDate, Modified, PublishDate, RegisterDate and StartDate), the same
        // six as PartnerKeys.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "StartDate", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Status is an int32 here and in PartnerKeys.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Status", "int32", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // The entity name repeats the last segment of its endpoint path. When renaming, keep both
        // strings in step.
        entityName = "OAuthClients";

        // This call matches MyBankAccounts apart from the entity name, resource key and path. Its
        // columns mix isPrimaryKey values. Most leave it null, and several boolean flags and
        // RefreshTokenChainLimit give false.
        objectDefinition = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, entityName, "table", "{res:fenladex_eol_license_oauth_clients}", "/api/v1/{division}/licence/OAuthClients", "/api/v1/{division}/licence/$metadata", null, false, "ID", ODataFieldSelectionMethod.Required, null, 10, 3600, 300, 300, null, null, null, null, null, true, true, true, true, "", "", null, "", true, true, true, null)
    ;

        // Account opens the OAuthClients column list. Its settings are the plainest in this
        // entity: readable, required, isPrimaryKey null and no readDescription. The same column in
        // OAuthClientsWithSecrets differs only by passing isPrimaryKey: false.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Account", "guid", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // AccountName is a string with no sourceMaximumLength. In OAuthClients, only
        // CreatorFullName and ModifierFullName pass a source length, and every other string column
        // here is left unbounded.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "AccountName", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // ActionCreatePartnerKey is a readable boolean with isPrimaryKey null. It is one of the
        // two OAuthClients booleans that leave isPrimaryKey null instead of passing false. The
        // other is AllowExternalDivisions.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ActionCreatePartnerKey", "boolean", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // OAuthClients has eleven columns with readable: false. They are
        // AllowEarlyTokenRefreshing, AllowExternalDivisions, AllowedFlows, BlockNewConnections,
        // EnableExactMatch, EnableMandatoryFiltering, EnforceScopes, HideRecommendedApp, ID,
        // IsInternal and PrivilegedAccess. OAuthClientsWithSecrets repeats the same set.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "AllowEarlyTokenRefreshing", "boolean", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // AllowExternalDivisions is unreadable like the flags next to it, yet it leaves
        // isPrimaryKey null, whereas AllowEarlyTokenRefreshing above passes false. In
        // OAuthClientsWithSecrets this same column passes false.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "AllowExternalDivisions", "boolean", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // AllowOldRefreshToken is readable, unlike most of the boolean flags in this entity.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "AllowOldRefreshToken", "boolean", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // AllowedFlows is registered as int32, not as a boolean like the flags around it.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "AllowedFlows", "int32", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // ApplicationName is a required, readable string with no readDescription and no
        // sourceMaximumLength. Its twin in OAuthClientsWithSecrets has the same settings apart
        // from isPrimaryKey: false.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ApplicationName", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // BlockNewConnections passes readable: false and isPrimaryKey: false. Eight OAuthClients
        // booleans use that pair: AllowEarlyTokenRefreshing, BlockNewConnections,
        // EnableExactMatch, EnableMandatoryFiltering, EnforceScopes, HideRecommendedApp,
        // IsInternal and PrivilegedAccess.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "BlockNewConnections", "boolean", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // ClientSecret is registered with readable: true in both OAuthClients and
        // OAuthClientsWithSecrets.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ClientSecret", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Created, Creator and CreatorFullName carry the same readDescription texts here as in
        // MyBankAccounts and PartnerKeys. Keeping those strings identical keeps the audit columns
        // described alike across the three entities.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Created", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "Creation date.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Creator is a readable guid. The guid columns of OAuthClients are Account, Creator, ID
        // and Modifier, and only ID among them is unreadable.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Creator", "guid", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "User ID of creator.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // The 240-character source limit applies here and on ModifierFullName in this entity.
        // OAuthClientsWithSecrets leaves both unlimited.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "CreatorFullName", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: 240, readDescription: "Name of creator.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Description has no readDescription in OAuthClients, although Created just above has one.
        // readDescription is set call by call in this entity, not for the table as a whole.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Description", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // EnableExactMatch and EnableMandatoryFiltering are unreadable booleans with isPrimaryKey
        // false. Under ordinal ordering "Ena" sorts before "End", which places them between
        // Description and EndDate.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "EnableExactMatch", "boolean", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // EnableMandatoryFiltering repeats the settings of EnableExactMatch. Each AddField call
        // sets its own readable and isRequired values, so changing one flag does not touch the
        // other.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "EnableMandatoryFiltering", "boolean", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // EndDate and StartDate are readable, required datetimes with isPrimaryKey null and no
        // readDescription. PublishDate, further down in this entity, does carry one.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "EndDate", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // EnforceScopes is required even though it is unreadable. readable and isRequired are
        // passed independently in every call, and the code does not derive one from the other.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "EnforceScopes", "boolean", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // HideRecommendedApp passes readable: false and isPrimaryKey: false. Of the nine
        // unreadable booleans in OAuthClients, AllowExternalDivisions is the only one that leaves
        // isPrimaryKey null instead.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "HideRecommendedApp", "boolean", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // ID is readable: false and is the key named in AddODataEntity above. Its isPrimaryKey
        // stays null.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ID", "guid", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "Primary key.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // IsInternal follows ID in the alphabetical order and returns to the flag settings:
        // readable false, isRequired true and isPrimaryKey false.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "IsInternal", "boolean", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Logo is the only "byte[]" column in this entity. Its file name and URLs are registered
        // separately as strings.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Logo", "byte[]", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "Logo in binary format.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // LogoFileName is a required, readable string without a readDescription. Logo,
        // LogoThumbnailUrl and LogoUrl around it each carry one.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "LogoFileName", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // LogoThumbnailUrl is the only OAuthClients column registered with isRequired: false.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "LogoThumbnailUrl", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: false, sourceMaximumLength: null, readDescription: "URL of application logo thumbnail.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // LogoUrl is required, unlike LogoThumbnailUrl just above. The two URL columns share type,
        // readable and isPrimaryKey, and differ only in isRequired and their readDescription text.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "LogoUrl", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "URL of application logo.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Modified, Modifier and ModifierFullName repeat the settings of the Created trio in this
        // entity, readDescription texts included.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Modified", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "Last modified date.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Modifier uses the readDescription text "User ID of modifier.", the same text as in
        // MyBankAccounts and PartnerKeys.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Modifier", "guid", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "User ID of modifier.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // ModifierFullName leaves maximumLength null, as every string of OAuthClients does. The
        // 240 is passed only as sourceMaximumLength, so no separate maximumLength is registered
        // for this column.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ModifierFullName", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: 240, readDescription: "Name of modifier.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // PrivilegedAccess is the last unreadable boolean of OAuthClients. Of the eleven
        // unreadable columns here, nine are booleans, and the other two are AllowedFlows and ID.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "PrivilegedAccess", "boolean", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // PublishDate carries a readDescription in OAuthClients, while EndDate and StartDate here
        // do not. The same column has no readDescription in GetAllPartnerKeys, PartnerKeys or
        // OAuthClientsWithSecrets.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "PublishDate", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "Date of publication.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // RefreshTokenChainLimit is an int32 and is readable, unlike the neighbouring token flags
        // registered with readable: false.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "RefreshTokenChainLimit", "int32", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // ReturnUrl is a required, readable string with a readDescription and no
        // sourceMaximumLength. In OAuthClientsWithSecrets its readDescription is null.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ReturnUrl", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "Return URL.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // StartDate is readable and leaves isPrimaryKey null. Type and WebHookSecret below keep
        // that shape, differing only in their types and, for WebHookSecret, in a readDescription.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "StartDate", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Type is an int16, narrower than the int32 used for Status and AllowedFlows. A value
        // above 32767 would not fit.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Type", "int16", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // WebHookSecret is readable and carries a readDescription in this entity. In
        // OAuthClientsWithSecrets it has none.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "WebHookSecret", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "Secret to be used to validate incoming webhook messages.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // The entity name repeats the last segment of its endpoint path, like the other entities
        // in this method.
        entityName = "OAuthScopes";

        // OAuthScopes and OAuthClientsWithSecrets are the two entities that pass true, false,
        // false, false for the four booleans where every other entity passes four times true. Like
        // GetAllPartnerKeys, this entity passes true after the first null and null for the string
        // arguments. None of its columns carries a readDescription or an explicit isPrimaryKey
        // value.
        objectDefinition = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, entityName, "table", "{res:fenladex_eol_o_auth_scopes}", "/api/v1/{division}/licence/OAuthScopes", "/api/v1/{division}/licence/$metadata", null, true, "ID", ODataFieldSelectionMethod.Required, null, 10, 3600, 300, 300, null, null, null, null, null, true, false, false, false, null, null, null, null, true, true, true, null)
    ;

        // Every OAuthScopes column is a required string except ID, IsObsolete and
        // SupportedActions.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Code", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // OAuthScopes has five string columns: Code, Description, Domain, Name and SubDomain. All
        // five are readable and required and have no sourceMaximumLength.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Description", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Domain and SubDomain are registered as two separate string columns. Nothing here
        // combines them or checks one against the other.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Domain", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // OAuthScopes is the only entity keyed on an int16 ID instead of a guid. An int16 holds
        // values from -32768 to 32767, so a key of 40000 would not fit this type.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ID", "int16", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // IsObsolete is registered as int16, not boolean, so it is exposed as a number. It is
        // readable: false, like ID and SupportedActions.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "IsObsolete", "int16", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Name follows IsObsolete in the alphabetical order. OAuthScopes registers no audit
        // columns, so Name and the other strings are its only readable data.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Name", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // SubDomain is the last readable column of OAuthScopes. SupportedActions, registered after
        // it, is unreadable.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "SubDomain", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // SupportedActions is an int32 with readable: false. Together with ID and IsObsolete it
        // makes three unreadable columns in OAuthScopes.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "SupportedActions", "int32", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // The singular entity name matches the singular last segment of its endpoint path.
        entityName = "RevokedOAuthPermission";

        // RevokedOAuthPermission is the one entity keyed on "ClientId" rather than "ID". It
        // registers that single column and nothing else. Because that column has readable: false,
        // no column of this table is registered as readable. The entity name is singular, and it
        // matches the last segment of its endpoint path as it stands.
        objectDefinition = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, entityName, "table", "{res:fenladex_eol_license_revoked_oauth_permissions}", "/api/v1/{division}/licence/RevokedOAuthPermission", "/api/v1/{division}/licence/$metadata", null, false, "ClientId", ODataFieldSelectionMethod.Required, null, 10, 3600, 300, 300, null, null, null, null, null, true, true, true, true, "", "", null, "", true, true, true, null)
    ;

        // This name has to stay identical to the key column name passed to AddODataEntity above.
        // It is the only link between the entity's key and this field.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ClientId", "guid", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "Primary key.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // This entity shares most of its column names with GetAllPartnerKeys but is registered
        // through a different endpoint path.
        entityName = "PartnerKeys";

        // PartnerKeys follows the MyBankAccounts argument pattern. GetAllPartnerKeys, which
        // registers the same column names, follows the other pattern. Within this block
        // isPrimaryKey is left null except on Division. The full-name columns carry the 240 limit.
        objectDefinition = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, entityName, "table", "{res:fenladex_eol_license_partner_keys}", "/api/v1/{division}/licence/PartnerKeys", "/api/v1/{division}/licence/$metadata", null, false, "ID", ODataFieldSelectionMethod.Required, null, 10, 3600, 300, 300, null, null, null, null, null, true, true, true, true, "", "", null, "", true, true, true, null)
    ;

        // In PartnerKeys, Created, Creator and CreatorFullName carry readDescription texts and
        // leave isPrimaryKey null. Those two points set this block apart from the same columns in
        // GetAllPartnerKeys.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Created", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "Creation date.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // The readable guids of PartnerKeys are Creator, ForAccount and Modifier. ID, the
        // remaining guid, is unreadable.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Creator", "guid", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "User ID of creator.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // The 240-character source limit matches MyBankAccounts and OAuthClients.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "CreatorFullName", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: 240, readDescription: "Name of creator.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Description is required and readable but has no readDescription, although the audit
        // columns just above do have one.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Description", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // In PartnerKeys, Division is the only column with isRequired: false, the only one with
        // readable: false apart from ID, and the only one giving isPrimaryKey as false. It also
        // carries a readDescription, which the same column in GetAllPartnerKeys does not.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Division", "int32", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: false, sourceMaximumLength: null, readDescription: "Division code.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // EndDate has the same settings as in GetAllPartnerKeys apart from isPrimaryKey, which
        // stays null here.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "EndDate", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // ForAccount is a readable guid without a readDescription. The same column in
        // GetAllPartnerKeys differs only by passing isPrimaryKey: false.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ForAccount", "guid", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // ForAccountName has no sourceMaximumLength, unlike the two full-name columns of this
        // entity, which pass 240.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ForAccountName", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // ID is readable: false and is the key named in AddODataEntity above.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ID", "guid", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "Primary key.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Modified carries the readDescription text "Last modified date.", matching MyBankAccounts
        // and OAuthClients.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Modified", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "Last modified date.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Modifier is the last guid registered for PartnerKeys. Its readDescription text is shared
        // with MyBankAccounts and OAuthClients.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Modifier", "guid", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: "User ID of modifier.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Same 240-character source limit as CreatorFullName in this entity.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ModifierFullName", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: 240, readDescription: "Name of modifier.", updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // PublishDate, RegisterDate and StartDate carry no readDescription in PartnerKeys, just as
        // in GetAllPartnerKeys. Only their isPrimaryKey value differs between the two entities.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "PublishDate", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // RegisterDate is a required, readable datetime. Like PublishDate, it appears only in the
        // two partner-key entities and the OAuth client entities, and RegisterDate is limited to
        // the two partner-key entities.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "RegisterDate", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // StartDate keeps the plain datetime settings of EndDate above. Nothing here links the two
        // values.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "StartDate", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Status keeps the int32 type used in GetAllPartnerKeys.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Status", "int32", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: null, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // The entity name repeats the last segment of its endpoint path. It is distinct from
        // "OAuthClients", so both tables can coexist in the schema.
        entityName = "OAuthClientsWithSecrets";

        // This entity repeats the OAuthClients column list with the same names, types and order.
        // It uses the argument pattern of OAuthScopes, however, not that of OAuthClients. Every
        // column gives isPrimaryKey as false, none carries a readDescription, and the full-name
        // columns have no sourceMaximumLength. A column added to or retyped in OAuthClients has to
        // be matched here by hand to keep the two tables alike.
        objectDefinition = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, entityName, "table", "{res:fenladex_eol_oauth_clients_with_secrets}", "/api/v1/{division}/licence/OAuthClientsWithSecrets", "/api/v1/{division}/licence/$metadata", null, true, "ID", ODataFieldSelectionMethod.Required, null, 10, 3600, 300, 300, null, null, null, null, null, true, false, false, false, null, null, null, null, true, true, true, null)
    ;

        // Every column in this block gives isPrimaryKey as false and has no readDescription.
        // Names, types, isRequired and readable otherwise follow OAuthClients.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Account", "guid", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // AccountName here differs from its OAuthClients twin only by isPrimaryKey: false. Type,
        // readable and isRequired are unchanged.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "AccountName", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // ActionCreatePartnerKey stays readable, as in OAuthClients, but passes isPrimaryKey:
        // false where OAuthClients left it null.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ActionCreatePartnerKey", "boolean", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // The unreadable flags start here, in the same position and with the same readable values
        // as in OAuthClients. This registration is identical to its OAuthClients counterpart,
        // which already passes isPrimaryKey: false and no readDescription.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "AllowEarlyTokenRefreshing", "boolean", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // AllowExternalDivisions passes isPrimaryKey: false here, while OAuthClients leaves it
        // null for this column. It is the one unreadable boolean whose settings differ between the
        // two entities.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "AllowExternalDivisions", "boolean", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // AllowOldRefreshToken stays readable, the one readable boolean among the Allow flags. Its
        // call matches OAuthClients exactly, including isPrimaryKey: false.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "AllowOldRefreshToken", "boolean", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // AllowedFlows stays int32 with readable: false, as in OAuthClients.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "AllowedFlows", "int32", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // ApplicationName keeps the string type and the readable and required settings of
        // OAuthClients. The only change is isPrimaryKey: false.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ApplicationName", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // BlockNewConnections is registered exactly as in OAuthClients. Changing one of the two
        // calls without the other makes the tables disagree on this flag.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "BlockNewConnections", "boolean", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // ClientSecret is required here, as in OAuthClients, and isPrimaryKey: false is the only
        // setting that differs between the two registrations.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ClientSecret", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Created has no readDescription here, whereas OAuthClients gives it "Creation date.". The
        // datetime type and the readable and required settings are unchanged.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Created", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Creator is a readable guid without the readDescription "User ID of creator." that
        // OAuthClients gives it.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Creator", "guid", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // CreatorFullName passes sourceMaximumLength: null, where OAuthClients passes 240. A limit
        // set on one of the two entities is not carried over to the other.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "CreatorFullName", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Description is a required, readable string, as in OAuthClients, where it also has no
        // readDescription. Only isPrimaryKey differs.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Description", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // EnableExactMatch is one of ten registrations that are identical in OAuthClients and
        // OAuthClientsWithSecrets. They are the eight unreadable flags with isPrimaryKey false,
        // plus AllowOldRefreshToken and RefreshTokenChainLimit.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "EnableExactMatch", "boolean", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // EnableMandatoryFiltering repeats its OAuthClients registration unchanged: unreadable,
        // required and isPrimaryKey false.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "EnableMandatoryFiltering", "boolean", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // EndDate differs from OAuthClients only by isPrimaryKey: false. Neither entity gives it a
        // readDescription.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "EndDate", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // EnforceScopes keeps the unreadable-but-required settings it has in OAuthClients, with no
        // change at all between the two calls.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "EnforceScopes", "boolean", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // HideRecommendedApp is registered exactly as in OAuthClients and is the last unreadable
        // flag before ID.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "HideRecommendedApp", "boolean", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // ID is readable: false with isPrimaryKey false. The key is named only through the "ID"
        // argument of AddODataEntity.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ID", "guid", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // IsInternal follows ID, as in OAuthClients, with the same unreadable flag settings in
        // both entities.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "IsInternal", "boolean", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Logo is the only "byte[]" column in this entity.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Logo", "byte[]", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // LogoFileName is a required, readable string without a readDescription, the same as in
        // OAuthClients apart from isPrimaryKey.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "LogoFileName", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // LogoThumbnailUrl is registered with isRequired: true here, while OAuthClients registers
        // it with isRequired: false.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "LogoThumbnailUrl", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // LogoUrl is required here, and so is LogoThumbnailUrl above. In this entity the two URL
        // columns therefore have identical settings.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "LogoUrl", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Modified lacks the "Last modified date." readDescription that OAuthClients gives it. Its
        // type and flags are otherwise unchanged.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Modified", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Modifier is a readable guid without a readDescription. Account, Creator and Modifier are
        // the readable guids of this entity, and ID is not.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Modifier", "guid", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // ModifierFullName has no sourceMaximumLength here, matching CreatorFullName in this
        // entity, while both columns pass 240 in OAuthClients.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ModifierFullName", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // PrivilegedAccess is the last unreadable boolean here, with settings identical to
        // OAuthClients. As in that entity, nine of the eleven unreadable columns are booleans.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "PrivilegedAccess", "boolean", readable: false, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // PublishDate has no readDescription here, whereas OAuthClients gives it "Date of
        // publication.".
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "PublishDate", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // RefreshTokenChainLimit is a readable int32 with isPrimaryKey false, registered exactly
        // as in OAuthClients.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "RefreshTokenChainLimit", "int32", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // ReturnUrl drops the "Return URL." readDescription that OAuthClients carries. The string
        // type and the readable and required settings are unchanged.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "ReturnUrl", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // StartDate differs from OAuthClients only by isPrimaryKey: false. Neither entity gives it
        // a readDescription.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "StartDate", "datetime", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // Type stays int16 here, as in OAuthClients. A value above 32767 would not fit.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "Type", "int16", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;

        // WebHookSecret is the last column registered by this method. After this call
        // objectDefinition is not used again, so a column meant for OAuthClientsWithSecrets must
        // be added before the method ends, and a new entity must start with its own AddODataEntity
        // call after this one.
        provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,  "WebHookSecret", "string", readable: true, alias: null, maximumLength: null, textPadding: null, columnDefaultValue: null, dataFormat: null, description: null, jsonGetValue: null, isRequired: true, sourceMaximumLength: null, readDescription: null, updateDescription: null, domainIdentifier: null, minimumBound: null, maximumBound: null, sqlDbType: null, numericPrecision: null, numericScale: null, isPrimaryKey: false, isForeignKey: null, insertable: null, updateable: null, filterable: null, odataType: null, odataMaxLength: null, unique: false)
        ;
    }
}
