namespace Draritix.Data.Providers.ExactOnline;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

// The forms in which the generated column registrations of Metadata/Columns call AddField, each file with its own
// parameter names, declared by no file: each form hands the column on to the AddField of the JSON provider base,
// with the values whose meaning its names give (the column's name and type, nullability, length, padding, format,
// reader, filtering on the server and description); the values of the others, which no AddField of the build takes,
// are passed as null by every call.
public partial class ExactOnlineRestProvider
{
  /// <summary>AddField as ExactOnline.Rest.MetadataColumns.cs calls it (isModifiedDate, which every call names, stands first so
  /// that no positional call of the base's form matches this one).</summary>
  internal JsonDatabaseColumnDefinition AddField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string fieldName, string edmDataType, bool nullable,
    bool isModifiedDate, bool? isAutoIncrement, int? length, TextPadding? textPadding, string jsonPath, DataFormat? dataFormat, object configuration, object join, JsonGetValueDelegate getter, bool isQueryable, object order, string description,
    object attributeName, short? numericPrecision, short? numericScale, object foreignDataWrapperTargetType, object filterCodeTemplate, object foreignDataWrapperOperatorTemplate, object foreignDataWrapperClientOnlyTemplate,
    object comment, bool? isQueryableVariable, object isExecutable, object isUpdatable, object isInsertable, object isSingleton, object metadataSynchronizerRegistration, object isCode)
    => AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, fieldName, edmDataType, nullable, minLengthPadding: textPadding, sourcePath: jsonPath, format: dataFormat, getValue: getter,
                canFilterServerSide: isQueryable, maxLength: length, documentation: description, precision: numericPrecision, scale: numericScale);

  /// <summary>AddField as ExactOnlineRestMetadataColumns.Documents.cs calls it.</summary>
  internal JsonDatabaseColumnDefinition AddField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string fieldName, string nativeType,
    bool value_ProposeByRootTableColumn, object queryTableName, int? characterMaximumLength, TextPadding? textPadding, string description, DataFormat? dataFormat, object timestampFormat, object currencyCode,
    JsonGetValueDelegate getValue, bool isSearchByOnly, object positionOrdinal, object scaleLog, object defaultAggregationMethod, object maximumAggregationMethod, string nativeName, object nativeGroupName,
    object nativeDataFormat, short? nativePrecision, short? nativeScale, string nullability, object origin, object defaultSortOrdinal, object semiJoinColumnOrdinal, object expression, object expressionLanguage,
    object customAggregationRuleIdentifier, object customAggregationMetadataIdentifier, object customSchemeName, object customCatalogName, object customDataContainerTypeName, bool detectsSchemeOntology,
    bool detectsCatalogOntology, bool detectsDataContainerOntology, object inheritCreateSwitch, object inheritUpdateSwitch, object inheritDeleteSwitch, object inheritRetrieveSwitch,
    object inheritQueryDefaultInheritedLabelsKeyColumnNameFrom, object inheritQueryDefaultInheritedLabelsKeyColumnNamePattern, bool inheritQueryDefaultInheritedLabelsKeyColumnNameMultiMatchingAllowed, bool userColumn)
    => AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, nativeName ?? fieldName, nativeType, value_ProposeByRootTableColumn, minLengthPadding: textPadding, format: dataFormat, getValue: getValue,
                canFilterServerSide: isSearchByOnly, maxLength: characterMaximumLength, documentation: description ?? nullability, precision: nativePrecision, scale: nativeScale);

  /// <summary>AddField as ExactOnlineRestMetadataColumns.Licence.cs calls it.</summary>
  internal JsonDatabaseColumnDefinition AddField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string fieldName, string edmDataType,
    bool readable, object alias, int? maximumLength, TextPadding? textPadding, object columnDefaultValue, DataFormat? dataFormat, string description, JsonGetValueDelegate jsonGetValue, bool isRequired,
    int? sourceMaximumLength, string readDescription, object updateDescription, object domainIdentifier, object minimumBound, object maximumBound, object sqlDbType, short? numericPrecision, short? numericScale,
    bool? isPrimaryKey, object isForeignKey, object insertable, object updateable, object filterable, object odataType, object odataMaxLength, bool unique)
    => AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, fieldName, edmDataType, readable, minLengthPadding: textPadding, format: dataFormat, getValue: jsonGetValue,
                canFilterServerSide: isRequired, maxLength: maximumLength ?? sourceMaximumLength, documentation: description ?? readDescription, precision: numericPrecision, scale: numericScale);

  /// <summary>AddField as ExactOnlineRestMetadataColumns-GeneratedOfficeApp.cs calls it.</summary>
  internal JsonDatabaseColumnDefinition AddField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string fieldName, string type,
    bool isKeyValue, string defaultLabel, int? width, object justification, object pattern, DataFormat? format, object format8, object formatUpper, JsonGetValueDelegate getValueDelegate, bool showInDefaultSelect,
    object maximumOfRecords, object defaultSort, object defaultNavigationProperty, object sourceTypeName, int? length, object length8, object relationName, object relationPartner, object logicalName,
    bool isReadOnly, object isInlinable, object isHierarchic, object defaultDodge, object relationType, object sequence)
    => AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, fieldName, type, isKeyValue, format: format, labelSingular: defaultLabel, getValue: getValueDelegate,
                canFilterServerSide: showInDefaultSelect, maxLength: length ?? width, userChangeable: !isReadOnly);

  /// <summary>AddField as ExactOnlineRestMetadataColumns.OpeningBalance.cs calls it.</summary>
  internal JsonDatabaseColumnDefinition AddField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string fieldName, string edmDataType, bool nullable,
    object format, int? width, TextPadding? padding, object defaultValue, DataFormat? dataFormat, string description, object pseudoQuery, object makeValue, bool selectable, int? ordinalPosition, string remarks,
    object gltype, short? aggregateSequence, short? aggregateDefaultValue, object displayNameLabelKey, object referred, object pseudoQueryLabelKey, object descriptionLabelKey, object valueMapping, bool? insertable,
    bool? updatable, bool? isNullable, object isCollection, object referencingFieldName, object referencedTableName, object referencedFieldName, bool legacyLength)
    => AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, fieldName, edmDataType, isNullable ?? nullable, minLengthPadding: padding, format: dataFormat, canFilterServerSide: selectable,
                maxLength: width, documentation: description ?? remarks, userChangeable: updatable, influencesInsert: insertable);

  /// <summary>AddField as ExactOnlineRestMetadataColumns.Webhooks.cs calls it.</summary>
  internal JsonDatabaseColumnDefinition AddField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string name, string apiTypeName,
    bool isString, object customTag, int? characterMaximumLength, TextPadding? textPadding, string description, DataFormat? dataFormat, object getFieldValueDelegate, object setFieldValueDelegate,
    JsonGetValueDelegate getJsonValueDelegate, bool isApiInsertable, int? apiMaxLength, string apiDescription, object apiDefault, short? precision, short? scale, object mapping, object mappingOutputsOfFunctions,
    object mappingInputsOfStoredProcedures, object mappingInputsOfFunctions, object mappingListItem, bool? isApiInsertableForReferenceCheck, object listsItemRemainsInvalid, bool shouldEncryptForDdl)
    => AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, name, apiTypeName, isString, minLengthPadding: textPadding, format: dataFormat, getValue: getJsonValueDelegate,
                maxLength: characterMaximumLength ?? apiMaxLength, documentation: description ?? apiDescription, precision: precision, scale: scale, influencesInsert: isApiInsertable);

  /// <summary>AddField as ExactOnlineRestMetadataColumns.cs calls it.</summary>
  internal JsonDatabaseColumnDefinition AddField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string fieldName, string edmDataType,
    string useDescription, bool? insert, bool? update, bool isPartOfKey, bool readable, bool filterable, int? maxLength, TextPadding? textPadding, object map, DataFormat? dataFormat, object odataType,
    JsonGetValueDelegate jsonValueGetter, object useAsSourceKeyColumnOnRelationChange, int? odataMaxLength, object customCastMethodName, string officialODataDescription, string officialConnectorDescription,
    object fieldGroupName, object fieldGroupDescription)
    => AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, fieldName, edmDataType, !isPartOfKey, minLengthPadding: textPadding, format: dataFormat, getValue: jsonValueGetter,
                canFilterServerSide: filterable, maxLength: maxLength ?? odataMaxLength, documentation: useDescription ?? officialConnectorDescription ?? officialODataDescription,
                userChangeable: update, influencesInsert: insert);
}
