using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Microsoft.OData.Edm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Draritix.Data.Providers.OData;

public abstract partial class ODataProvider : HttpBasedProvider
{
  /// <summary>
  /// Builds a table name from the chain of parent navigations plus a label taken from the path or
  /// from the navigation property. Overrides can replace this naming scheme.
  /// </summary>
  protected virtual ODataGetTableNameOutput GetTableNameFromEntityNavigation(GlobalState owner, ExecutionOptions executionOptions, System.Globalization.TextInfo textInfo, EdmEntityNavigation[] parentsIncludingSelf, IEdmNavigationProperty edmNavigationProperty, string path)
  {
    // Each parent contributes "Name_Table", and the parts are joined with no separator. For
    // example, parents (Orders, T1) and (Lines, T2) give "Orders_T1Lines_T2". An empty parent
    // array gives an empty prefix.
    string parentLabelsCombined = string.Join(string.Empty, parentsIncludingSelf.Select(pl => pl.Name + "_" + pl.Table));

    string labelFromUser = "";
    // An explicit path takes precedence over the navigation property name. If both are null or
    // empty, the label stays empty.
    if (!string.IsNullOrEmpty(path))
    {
      labelFromUser = GetIdentifierForODataName(owner, executionOptions, textInfo, path);
    }
    else if (edmNavigationProperty != null)
    {
      labelFromUser = GetIdentifierForODataName(owner, executionOptions, textInfo, edmNavigationProperty.Name);
    }

    string tableName;
    // Without a label the table name is the parent prefix alone. If the parent array is also
    // empty, the resulting table name is an empty string.
    if (!string.IsNullOrEmpty(labelFromUser))
    {
      tableName = parentLabelsCombined + labelFromUser;
    }
    else
    {
      tableName = parentLabelsCombined;
    }

    return new ODataGetTableNameOutput(owner, executionOptions, tableName, true);
  }

  /// <summary>
  /// By default every property is kept. Overrides decide per table which properties become columns.
  /// </summary>
  protected virtual bool ShouldUseProperty(GlobalState owner, ExecutionOptions executionOptions, string tableName, IEdmProperty edmProperty, IEdmProperty parentEdmProperty)
  {
    return true;
  }

  protected virtual string GetFieldLabelSingular(GlobalState owner, ExecutionOptions executionOptions, string tableName, string name, IEdmProperty edmProperty, IEdmProperty parentEdmProperty)
  {
    // The capacity is only a size hint, and the builder grows if needed. With Abbreviation "abc"
    // and name "Foo" the label is "fenladex_abc_foo". A null name throws here.
    StringBuilder sb = new("fenladex_".Length + this.Abbreviation.Length + "_".Length + name.Length);
    sb.Append("fenladex_");
    sb.Append(this.Abbreviation);
    sb.Append("_");
    sb.Append(name.ToLowerInvariant());
    return sb.ToString();
  }

  /// <summary>
  /// By default schema, catalog and table name are passed through unchanged.
  /// </summary>
  protected virtual void GetObjectName(GlobalState owner, ExecutionOptions executionOptions, string serviceUrlForSelect, string schema, string catalog, string tableName, out string newSchema, out string newCatalog, out string newTableName)
  {
    newSchema = schema;
    newCatalog = catalog;
    newTableName = tableName;
  }

  /// <summary>
  /// Both navigation flags are passed only to the version 4 reader.
  /// </summary>
  protected virtual bool EnumerateNavigationPropertyBindings => true;

  protected virtual bool EnumerateNavigationProperties => true;
  
  /// <summary>
  /// Reads entity metadata with the reader that matches SupportedEdmVersion. Identifiers found
  /// along the way are registered through AddIdentifier by the same callback for every version.
  /// </summary>
  [Obfuscation(Feature = "renaming", Exclude = true)]
  public IEnumerable<EdmEntityInformation> RetrieveMetadataFromUrl(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string metaDataUrl, string callSafeNameOverrule, CacheSettings cacheSettings, ODataGetTableNameFuncs getTableNameFuncs, int maxFieldDepth = 5)
  {
    // Rejected before the try block, so this error carries no metadata URL entry.
    if (string.IsNullOrEmpty(metaDataUrl))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda361", "Missing metadata URL.");
    }

    try
    {
      // The partition placeholder in the metadata URL is replaced with the first initial
      // partition. If there are no initial partitions, the replacement value is null and
      // string.Replace removes the placeholder, so the URL is requested without any partition
      // segment.
      string partitionPlaceHolder = ServiceUrlPartitionPlaceHolder;
      if (!string.IsNullOrEmpty(partitionPlaceHolder))
      {
        string actualPartition = this.UserInitialPartitions?.FirstOrDefault();
        metaDataUrl = metaDataUrl.Replace(partitionPlaceHolder, actualPartition);
      }
      // Protocol versions 1 to 3 share one reader, which gets neither the table-name functions,
      // the navigation flags nor maxFieldDepth. Only version 4 uses them. Any other version yields
      // an empty sequence rather than an error.
      switch (SupportedEdmVersion)
      {
        case 1:
        case 2:
        case 3:
          return ODataEdmV1to3.RetrieveMetadataFromUrl(owner, executionOptions, metaDataUrl, (parent, name) => AddIdentifier(owner, executionOptions, null, null, parent, null, name));
        case 4:
          // The text info comes from the current culture, so any casing the version 4 reader
          // derives from it follows the thread's culture.
          return ODataEdmV4.RetrieveMetadataFromUrl(owner, executionOptions, System.Globalization.CultureInfo.CurrentCulture.TextInfo, metaDataUrl, (parent, name) => AddIdentifier(owner, executionOptions, null, null, parent, null, name), getTableNameFuncs, EnumerateNavigationPropertyBindings, EnumerateNavigationProperties, maxFieldDepth);
        default:
          return Enumerable.Empty<EdmEntityInformation>();
      }
    }
    catch (Exception e)
    {
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-retrieve-metadata-url", metaDataUrl);

      throw;
    }
  }

  /// <summary>
  /// Adds an OData entity with the specified names (case-insensitive) to the specified data container metadata.
  /// </summary>
  /// <param name="owner">Actor in execution.</param>
  /// <param name="executionOptions">Options in execution.</param>
  /// <param name="sqlExecutionStep">Execution step providing context.</param>
  /// <param name="dataContainerMetadata">Desired holder table.</param>
  /// <param name="catalogName">Catalog for the table, typically the source/user account identification.</param>
  /// <param name="schemaName">Schema for the table, typically the source/user account identification.</param>
  /// <param name="tableName">Table name.</param>
  /// <param name="tableType">Physical or virtual type.</param>
  /// <param name="labelPlural">Label in plural form for the entity.</param>
  /// <param name="serviceUrl">URL on which the table can be reached.</param>
  /// <param name="metadataUrl">URL on which the EDMX metadata can be retrieved.</param>
  /// <param name="serverSideFields">Fields for which filtering is pushed to the service.</param>
  /// <param name="isPartitionSpecific">Whether the available fields can depend on the active partition.</param>
  /// <param name="primaryKeyField">Primary key field.</param>
  /// <param name="basePath">The base or absolute path to elements within the payload from the OData response.</param>
  /// <param name="fieldSelectionMethod">How to retrieve rows on this table.</param>
  /// <param name="serviceUrlForInsert">Receives INSERT requests if specified, default the general service URL.</param>
  /// <param name="serviceUrlForUpdate">Receives UPDATE requests if specified, default the general service URL.</param>
  /// <param name="serviceUrlForDelete">Receives DELETE requests if specified, default the general service URL.</param>
  /// <param name="canSelect">SELECT statements can be executed.</param>
  /// <param name="canInsert">INSERT statements can be executed.</param>
  /// <param name="canUpdate">UPDATE statements can be executed.</param>
  /// <param name="canDelete">DELETE statements can be executed.</param>
  /// <param name="documentation">Example documentation.</param>
  /// <param name="example">Example of usage.</param>
  /// <param name="webhookTopic">PubSub WebHook.</param>
  /// <param name="defaultFilters">Filters out which are always added.</param>
  /// <param name="description">Description of the table.</param>
  /// <param name="supportsBatchInsert">It supports inserting multiple rows with one call.</param>
  /// <param name="tag">User-defined context tag.</param>
  public virtual ODataObjectDefinition AddODataEntity(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string tableType, string labelPlural, string serviceUrl, string metadataUrl, ServerSideFilters serverSideFields, bool isPartitionSpecific, string primaryKeyField, ODataFieldSelectionMethod fieldSelectionMethod, Dictionary<string, string> defaultFilters, long? staticAverageAccessLatencyMs, int? staticAverageFullScanRowsPerMinute, int? staticAveragePointQueryRowsPerMinute, int? staticAverageWriteRowsPerMinute, string basePath = null, TableFunctionParameterList tableFunctionParameters = null, string serviceUrlForInsert = null, string serviceUrlForUpdate = null, string serviceUrlForDelete = null, bool canSelect = true, bool canInsert = false, bool canUpdate = false, bool canDelete = false, string documentation = null, string example = null, string webhookTopic = null, string description = null, bool clientSideCacheable = true, bool supportsBatchInsert = true, bool supportsFiltering = true, object tag = null)
  {
    // A service URL is mandatory. The insert, update and delete URLs fall back to it when they are
    // left empty.
    if (string.IsNullOrEmpty(serviceUrl))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda757", $"The table '{tableName}' has no service URL defined.");
    }

    // These values are fixed for every OData entity: no referenced table, no synchronization or
    // update dates, no row or size estimates and no note. Field selection is always reported as
    // supported.
    string constraintReferencedTable = null;
    DateTime? lastSynchronization = null;
    DateTime? dataUpdated = null;
    long? estimatedRows = null;
    long? estimatedSizeKb = null;
    string note = null;
    bool? fieldSelectionSupported = true;

    ODataObjectDefinition odataEntityDefinition = new(
      owner, executionOptions,
      serviceUrl,
      serviceUrlForInsert.IfNullOrEmpty(serviceUrl),
      serviceUrlForUpdate.IfNullOrEmpty(serviceUrl),
      serviceUrlForDelete.IfNullOrEmpty(serviceUrl),
      metadataUrl,
      serverSideFields,
      defaultFilters,
      fieldSelectionMethod,
      basePath,
      catalogName,
      schemaName,
      tableName,
      tableType,
      string.IsNullOrEmpty(description) ? null : ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, description),
      ObjectDefinition.Qualify(owner, executionOptions, sqlExecutionStep, catalogName, schemaName, tableName, this, true),
      primaryKeyField,
      documentation,
      constraintReferencedTable,
      labelPlural,
      lastSynchronization,
      dataUpdated,
      estimatedRows,
      estimatedSizeKb,
      canSelect: canSelect,
      canInsert: canInsert,
      canUpdate: canUpdate,
      canDelete: canDelete,
      note,
      example,
      fieldSelectionSupported,
      isPartitionSpecific,
      tableName,
      staticAverageAccessLatencyMs,
      staticAverageFullScanRowsPerMinute,
      staticAveragePointQueryRowsPerMinute,
      staticAverageWriteRowsPerMinute,
      tableFunctionParameters,
      webhookTopic,
      clientSideCacheable,
      supportsBatchInsert,
      supportsFiltering,
      tag);

    // The definition is registered under its fully qualified name, which is computed from the same
    // catalog, schema and table as the definition itself.
    dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, odataEntityDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), odataEntityDefinition);

    return odataEntityDefinition;
  }

  /// <summary>
  /// Adds an OData field with the specified names to the specified data container metadata.
  /// </summary>
  /// <param name="owner">Actor in execution.</param>
  /// <param name="executionOptions">Options in execution.</param>
  /// <param name="sqlExecutionStep">Execution step providing context.</param>
  /// <param name="dataContainerMetadata">Desired holder table.</param>
  /// <param name="catalogName">Table catalog name.</param>
  /// <param name="schemaName">Table schema name.</param>
  /// <param name="tableName">Table name.</param>
  /// <param name="fieldName">Name of the field.</param>
  /// <param name="edmDataType">EDM data type as defined in DSL.</param>
  /// <param name="nullable">Whether NULL values are allowed.</param>
  /// <param name="displayControl">Language-independent (techncial name) of the ideal display control for this data type. A language-independent internal string otherwise. Please refer to DisplayControl content.</param>
  /// <param name="minLength">Minimum length in characters to pad to, presumably a whole number.</param>
  /// <param name="minLengthPadding">In case of too less characters, which padding should be used.</param>
  /// <param name="sourcePath">Expression used to retrieve information.</param>
  /// <param name="format">Default formatting to use whenever not specified by the client.</param>
  /// <param name="labelSingular">Language-independent (technical name to be translated) label for the column.</param>
  /// <param name="updatePath">Expression used to update the value on the entity.</param>
  /// <param name="getValue">Delegate for obtaining the value.</param>
  /// <param name="canFilterServerSide">Whether server-side filtering is supported.</param>
  /// <param name="maxLength">Optional maximum length.</param>
  /// <param name="documentation">Example documentation for the column.</param>
  /// <param name="example">Example of usage.</param>
  /// <param name="precision">The precision of the numeric field type.</param>
  /// <param name="scale">The amount of digits right to the decimal point of the numeric value.</param>
  /// <param name="labelPlural">Language-independent (technical name to be translated) label for column in plural form, defaults to labelSingular.</param>
  /// <param name="labelSingularPrefix">Language-independent (technical name to be translated) prefix for field label in singular form, defaults 'null'.</param>
  /// <param name="labelSingularPostfix">Language-independent (technical name to be translated) postfix for field label in singular form, defaults 'null'.</param>
  /// <param name="labelPluralPrefix">Language-independent (technical name to be translated) prefix for field label in plural form, defaults 'null'.</param>
  /// <param name="labelPluralPostfix">Language-independent (technical name to be translated) postfix for field label in plural form, defaults 'null'.</param>
  /// <param name="userChangeable">Changeable by a typical user.</param>
  /// <param name="presenceRequiredOnUpdate">Whether the value should be supplied on update or the server has native 'missing'.</param>
  /// <param name="sourceAdditionalInfo1">Generic extra information, e.g. original data type or EDM data type (native).</param>
  /// <param name="sourceAdditionalInfo2">Generic extra information.</param>
  /// <param name="sourceAdditionalInfo3">Generic extra information.</param>
  /// <param name="filterName">Typically query-string name to apply the filter.</param>
  /// <param name="derivedValue">Derived value on a parent table.</param>
  protected internal virtual void AddField(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    DataContainerMetadata dataContainerMetadata,
    string catalogName,
    string schemaName,
    string tableName,
    string fieldName,
    string edmDataType,
    bool nullable,
    string displayControl = null,
    int? minLength = null,
    TextPadding? minLengthPadding = null,
    string sourcePath = null,
    DataFormat? format = null,
    string labelSingular = null,
    string updatePath = null,
    JsonGetValueDelegate getValue = null,
    bool canFilterServerSide = true,
    int? maxLength = null,
    string documentation = null,
    string example = null,
    short? precision = null,
    short? scale = null,
    string labelPlural = null,
    string labelSingularPrefix = null,
    string labelSingularPostfix = null,
    string labelPluralPrefix = null,
    string labelPluralPostfix = null,
    bool? userChangeable = null,
    bool? presenceRequiredOnUpdate = null,
    string sourceAdditionalInfo1 = null,
    string sourceAdditionalInfo2 = null,
    string sourceAdditionalInfo3 = null,
    string filterName = null,
    bool derivedValue = false
    )
  {
    try
    {
      // Catalog and table name are required, but the schema name may be null or empty and is
      // passed on as is.
      if (string.IsNullOrEmpty(catalogName))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenodr001", $"The catalog name is not specified to which the field '{fieldName}' on table '{tableName}' should be added.");
      }

      if (string.IsNullOrEmpty(tableName))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenodr004", "The table name is not specified to which the field '" + fieldName + "' should be added.");
      }

      if (dataContainerMetadata == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenodr008", "Data container missing.");
      }

      // When the table is not registered, the error message gets a tip with alternative object
      // names only if hints were found. Otherwise no tip text is appended.
      ObjectDefinition odataEntityDefinition = dataContainerMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, catalogName, schemaName, tableName);

      if (odataEntityDefinition == null)
      {
        ObjectSpecification oj = new(catalogName, schemaName, tableName);
        string alternativeHints = GetHintsForObject(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, GetFullQualifiedTableName(owner, executionOptions, oj), 128);
        string alternativeTip = string.IsNullOrEmpty(alternativeHints) ? string.Empty : " " + ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_table_tip_par1").FormatSafe(alternativeHints);
        throw new DraritixSystemException(owner, executionOptions, "itgenodr006", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_table_par1").FormatSafe(oj.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)), alternativeTip);
      }

      // This overload does not expose influencesInsert, so it reaches the inner overload as null.
      // InfluencesInsert is then derived there from whether getValue is set.
      AddField(owner, executionOptions, sqlExecutionStep, odataEntityDefinition, fieldName, edmDataType, nullable,
        displayControl: displayControl,
        minLength: minLength,
        minLengthPadding: minLengthPadding,
        sourcePath: sourcePath,
        format: format,
        labelSingular: labelSingular,
        updatePath: updatePath,
        getValue: getValue,
        canFilterServerSide: canFilterServerSide,
        maxLength: maxLength,
        documentation: documentation,
        example: example,
        precision: precision,
        scale: scale,
        labelPlural: labelPlural,
        labelSingularPrefix: labelSingularPrefix,
        labelSingularPostfix: labelSingularPostfix,
        labelPluralPrefix: labelPluralPrefix,
        labelPluralPostfix: labelPluralPostfix,
        userChangeable: userChangeable,
        presenceRequiredOnUpdate: presenceRequiredOnUpdate,
        sourceAdditionalInfo1: sourceAdditionalInfo1,
        sourceAdditionalInfo2: sourceAdditionalInfo2,
        sourceAdditionalInfo3: sourceAdditionalInfo3,
        filterName: filterName,
        derivedValue: derivedValue
      );
    }
    catch (Exception e)
    {
      // Errors raised by the inner overload pass through here too. They then carry both its
      // field-level keys and these catalog, schema and table keys.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-catalog-name", catalogName);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-schema-name", schemaName);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-table-name", tableName);

      throw;
    }
  }

  /// <summary>
  /// Adds an OData field with the specified names to the specified data container metadata.
  /// </summary>
  /// <param name="owner">Actor in execution.</param>
  /// <param name="executionOptions">Options in execution.</param>
  /// <param name="sqlExecutionStep">Execution step providing context.</param>
  /// <param name="objectDefinition">Parent table.</param>
  /// <param name="fieldName">Name of the field.</param>
  /// <param name="edmDataType">EDM data type as defined in DSL.</param>
  /// <param name="nullable">Whether NULL values are allowed.</param>
  /// <param name="displayControl">Language-independent (techncial name) of the ideal display control for this data type. A language-independent internal string otherwise. Please refer to DisplayControl content.</param>
  /// <param name="minLength">Minimum length in characters to pad to, presumably a whole number.</param>
  /// <param name="minLengthPadding">In case of too less characters, which padding should be used.</param>
  /// <param name="sourcePath">Expression used to retrieve information.</param>
  /// <param name="format">Default formatting to use whenever not specified by the client.</param>
  /// <param name="labelSingular">Language-independent (technical name to be translated) label for the column.</param>
  /// <param name="updatePath">Expression used to update the value on the entity.</param>
  /// <param name="getValue">Delegate for obtaining the value.</param>
  /// <param name="canFilterServerSide">Whether server-side filtering is supported.</param>
  /// <param name="maxLength">Optional maximum length.</param>
  /// <param name="documentation">Example documentation for the column.</param>
  /// <param name="example">Example of usage.</param>
  /// <param name="precision">The precision of the numeric field type.</param>
  /// <param name="scale">The amount of digits right to the decimal point of the numeric value.</param>
  /// <param name="labelPlural">Language-independent (technical name to be translated) label for column in plural form, defaults to labelSingular.</param>
  /// <param name="labelSingularPrefix">Language-independent (technical name to be translated) prefix for field label in singular form, defaults 'null'.</param>
  /// <param name="labelSingularPostfix">Language-independent (technical name to be translated) postfix for field label in singular form, defaults 'null'.</param>
  /// <param name="labelPluralPrefix">Language-independent (technical name to be translated) prefix for field label in plural form, defaults 'null'.</param>
  /// <param name="labelPluralPostfix">Language-independent (technical name to be translated) postfix for field label in plural form, defaults 'null'.</param>
  /// <param name="userChangeable">Changeable by a typical user.</param>
  /// <param name="presenceRequiredOnUpdate">Whether the value should be supplied on update or the server has native 'missing'.</param>
  /// <param name="influencesInsert">Whether the value influences the INSERT action.</param>
  /// <param name="sourceAdditionalInfo1">Generic extra information, e.g. original data type or EDM data type (native).</param>
  /// <param name="sourceAdditionalInfo2">Generic extra information.</param>
  /// <param name="sourceAdditionalInfo3">Generic extra information.</param>
  /// <param name="filterName">Typically query-string name to apply the filter.</param>
  /// <param name="derivedValue">Derived value on a parent table.</param>
  protected internal virtual JsonDatabaseColumnDefinition AddField(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ObjectDefinition objectDefinition,
    string fieldName,
    string edmDataType,
    bool nullable,
    string displayControl = null,
    int? minLength = null,
    TextPadding? minLengthPadding = null,
    string sourcePath = null,
    DataFormat? format = null,
    string labelSingular = null,
    string updatePath = null,
    JsonGetValueDelegate getValue = null,
    bool canFilterServerSide = true,
    int? maxLength = null,
    string documentation = null,
    string example = null,
    short? precision = null,
    short? scale = null,
    string labelPlural = null,
    string labelSingularPrefix = null,
    string labelSingularPostfix = null,
    string labelPluralPrefix = null,
    string labelPluralPostfix = null,
    bool? userChangeable = null,
    bool? presenceRequiredOnUpdate = null,
    bool? influencesInsert = null,
    string sourceAdditionalInfo1 = null,
    string sourceAdditionalInfo2 = null,
    string sourceAdditionalInfo3 = null,
    string filterName = null,
    bool derivedValue = false
    )
  {
    try
    {
      // The column name, the EDM type and the target object are all required before any mapping is
      // done.
      if (string.IsNullOrEmpty(fieldName))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenoda444", "The column name is not specified.");
      }

      if (string.IsNullOrEmpty(edmDataType))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenoda445", "The EDM data type is missing on the field '" + fieldName + "'.");
      }

      if (objectDefinition == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenoda446", "Object definition missing.");
      }

      // Writes a trace line only while gwd is at most 5 or a multiple of 1000, so the first few
      // adds and then every thousandth are logged. gwd only advances after a successful add (see
      // below), so failed adds never move the sampling forward.
      if (gwd <= 5 || gwd % 1000 == 0)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Add field #{gwd:N0} ({objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}.{fieldName}).", "itgenoda419");
      }

      // An EDM type that has no .NET mapping yields an empty result and is rejected before any
      // database type mapping is attempted.
      string dotNetDataType = EdmDataType.EdmDataTypeToDotnetDataType(edmDataType);

      if (!string.IsNullOrEmpty(edmDataType) && string.IsNullOrEmpty(dotNetDataType))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenoda015", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_data_type_field_par2").FormatSafe(edmDataType, "{0}.{1}".FormatSafe(objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), fieldName)));
      }

      string databaseDataType = EdmDataType.EdmDataTypeToDatabaseDataType(owner, executionOptions, edmDataType, fieldName, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

      if (string.IsNullOrEmpty(labelSingular))
      {
        // When no label is given, a resource reference is built from ColumnLabelPrefix and the
        // field name lowercased with the current culture. For example, prefix "x_" and field
        // "OrderId" give "{res:x_orderid}".
        labelSingular = "{res:" + ColumnLabelPrefix + fieldName.ToLower() + "}";
      }

      string format_string = null;

      // Defaults applied after construction: minimum length 0 padded at the end, and the field is
      // user-changeable. Presence on update is not required. The field influences inserts only
      // when no getValue delegate supplies the value. CanFilterServerSide is set again here so the
      // property matches the argument whatever the constructor did with it.
      JsonDatabaseColumnDefinition odataFieldDefinition = new(owner, executionOptions, 0,
        name: fieldName,
        dotNetDataType: dotNetDataType,
        databaseType: databaseDataType,
        sourcePath, updatePath,
        format, getValue, maxLength,
        documentation, example, displayControl,
        precision, scale, labelSingular, labelPlural,
        labelSingularPrefix, labelSingularPostfix,
        labelPluralPrefix, labelPluralPostfix,
        nullable, format_string, canFilterServerSide,
        sourceAdditionalInfo1, sourceAdditionalInfo2, sourceAdditionalInfo3, filterName,
        derivedValue: derivedValue
      )
      {
        MinimumLengthCharacters = minLength ?? 0,
        MinimumLengthPadding = minLengthPadding.GetValueOrDefault(TextPadding.End),
        CanFilterServerSide = canFilterServerSide,
        InfluencesInsert = influencesInsert ?? (getValue == null),
        UserChangeable = userChangeable.GetValueOrDefault(true),
        PresenceRequiredOnUpdate = presenceRequiredOnUpdate.GetValueOrDefault(false)
      };

      // Only failures carrying message code itgendcr004 are rewrapped as itgenoda432, with the
      // original as inner exception. Every other exception propagates unchanged to the outer
      // catch.
      try
      {
        objectDefinition.AddField(owner, executionOptions, odataFieldDefinition);
      }
      catch (DraritixSystemException he) when (he.MessageCode == "itgendcr004")
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenoda432", $"Can not add column '{fieldName}' to '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'.", null, null, null, he);
      }

      // Counted only after the field is actually added, so rejected or failing fields are not
      // included.
      gwd++;

      return odataFieldDefinition;
    }
    catch (Exception e)
    {
      // objectDefinition may still be null here when the null check above threw, hence the
      // conditional access.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-object-full-qualified-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-field-name", fieldName);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-edm-data-type", edmDataType);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-path", sourcePath);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-nullable", nullable);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-update-path", updatePath);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-label-singular", labelSingular);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-documentation", documentation);

      throw;
    }
  }

  protected void AddFieldIfNonExisting(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ObjectDefinition objectDefinition,
    string fieldName,
    string edmDataType,
    bool nullable,
    string displayControl = null,
    int? minLength = null,
    TextPadding? minLengthPadding = null,
    string sourcePath = null,
    DataFormat? format = null,
    string labelSingular = null,
    string updatePath = null,
    JsonGetValueDelegate getValue = null,
    bool canFilterServerSide = true,
    int? maxLength = null,
    string documentation = null,
    string example = null,
    short? precision = null,
    short? scale = null,
    string labelPlural = null,
    string labelSingularPrefix = null,
    string labelSingularPostfix = null,
    string labelPluralPrefix = null,
    string labelPluralPostfix = null,
    bool? userChangeable = null,
    bool? presenceRequiredOnUpdate = null,
    bool? influencesInsert = null,
    string sourceAdditionalInfo1 = null,
    string sourceAdditionalInfo2 = null,
    string sourceAdditionalInfo3 = null,
    string filterName = null,
    bool derivedValue = false
    )
  { 
    // Existence is checked by column name only. When a field with that name is already present,
    // nothing is updated and its attributes are kept as they are. A null objectDefinition throws
    // here, before AddField's own validation is reached.
    if (objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep).GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, fieldName, true) == null)
    {
      AddField(
        owner, executionOptions, sqlExecutionStep,
        objectDefinition,
        fieldName, edmDataType, nullable,
        displayControl: displayControl,
        minLength: minLength,
        minLengthPadding: minLengthPadding,
        sourcePath: sourcePath,
        format: format,
        labelSingular: labelSingular,
        updatePath: updatePath,
        getValue: getValue,
        canFilterServerSide: canFilterServerSide,
        maxLength: maxLength,
        documentation: documentation,
        example: example,
        precision: precision,
        scale: scale,
        labelPlural: labelPlural,
        labelSingularPrefix: labelSingularPrefix,
        labelSingularPostfix: labelSingularPostfix,
        labelPluralPrefix: labelPluralPrefix,
        labelPluralPostfix: labelPluralPostfix,
        userChangeable: userChangeable,
        presenceRequiredOnUpdate: presenceRequiredOnUpdate,
        influencesInsert: influencesInsert,
        sourceAdditionalInfo1: sourceAdditionalInfo1,
        sourceAdditionalInfo2: sourceAdditionalInfo2,
        sourceAdditionalInfo3: sourceAdditionalInfo3,
        filterName: filterName,
        derivedValue: derivedValue);
    }
  }

}
