/*
 * Registers a column on an OData table's metadata. It turns an EDM type and many optional display,
 * update and filter settings into a JsonDatabaseColumnDefinition, which it appends to the table's
 * field collection. The first AddField overload resolves catalog, schema and table names to an
 * ObjectDefinition through the data container. When no table matches, it raises a translated
 * unknown-table error with an optional hint; otherwise it hands every setting to the second
 * overload, which validates, maps types, builds the column, applies defaults and appends it. Both
 * overloads attach their inputs to the exception's Data and rethrow, so a failure inside the
 * second overload also carries the first overload's table coordinates.
 */
using System;

using Draritix.Basics;
using Draritix.Data.Providers.Http;

namespace Draritix.Data.Providers.OData
{
    public abstract partial class ODataProvider : HttpBasedProvider, IJsonConsumingProvider
    {
        /// <summary>
        /// Entry point when only names are known. Catalog and table must be non-empty and the data
        /// container must be present, checked in that order; the schema name is passed through
        /// unchecked. influencesInsert is not a parameter here and is forwarded as null, so the
        /// second overload derives it from whether getValue is supplied.
        /// </summary>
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
            string? displayControl = null,
            int? minLength = null,
            TextPadding? minLengthPadding = null,
            string? sourcePath = null,
            DataFormat? format = null,
            string? labelSingular = null,
            string? updatePath = null,
            JsonGetValueDelegate? getValue = null,
            bool canFilterServerSide = true,
            int? maxLength = null,
            string? documentation = null,
            string? example = null,
            short? precision = null,
            short? scale = null,
            string? labelPlural = null,
            string? labelSingularPrefix = null,
            string? labelSingularPostfix = null,
            string? labelPluralPrefix = null,
            string? labelPluralPostfix = null,
            bool? userChangeable = null,
            bool? presenceRequiredOnUpdate = null,
            string? sourceAdditionalInfo1 = null,
            string? sourceAdditionalInfo2 = null,
            string? sourceAdditionalInfo3 = null,
            string? filterName = null,
            bool derivedValue = false,
            bool? canFilterServerSideLessThan = null,
            bool? canFilterServerSideLessThanOrEqual = null,
            bool? canFilterServerSideEquals = null,
            bool? canFilterServerSideNotEquals = null,
            bool? canFilterServerSideGreaterThan = null,
            bool? canFilterServerSideGreaterThanOrEqual = null,
            bool? canFilterServerSideContains = null,
            bool? canFilterServerSideAdjacentTerms = null,
            bool? canFilterServerSideAllTerms = null,
            bool? canFilterServerSideAnyTerm = null,
            bool? canScanServerSide = null,
            bool? canSortServerSide = null,
            object? tag = null
            )
        {
            // Any exception from validation, lookup or the inner overload is annotated in the
            // catch below and then rethrown.
            try
            {
                if (string.IsNullOrEmpty(catalogName))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenodr001", $"The catalog name is not specified to which the field '{fieldName}' on table '{tableName}' should be added.");
                }

                if (string.IsNullOrEmpty(tableName))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenodr004", $"The table name is not specified to which the field '{fieldName}' should be added.");
                }

                // Checked after the name checks, so a missing catalog or table is reported first
                // even when the container is also null.
                if (dataContainerMetadata == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenodr008", "Data container missing.");
                }

                // A null result from the lookup is treated below as an unknown table and ends in
                // an exception.
                var od =
                    dataContainerMetadata
                        .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, catalogName, schemaName, tableName);

                if (od == null)
                {
                    // The requested names are wrapped only to build full qualified names for the
                    // hint lookup and the error message.
                    ObjectSpecification objectSpecification = new(catalogName, schemaName, tableName);

                    // GetHintsForObject receives the full qualified form of the requested name; a
                    // null or empty hint adds no extra text to the error.
                    var hint =
                        GetHintsForObject(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            dataContainerMetadata,
                            GetFullQualifiedTableName(owner, executionOptions, objectSpecification)
                        );

                    // When a hint exists, it is formatted into a translated tip and prefixed with
                    // a space so it can follow the main message directly.
                    var hints =
                        string.IsNullOrEmpty(hint)
                            ? string.Empty
                            : $" {Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_table_tip_par1").FormatSafe(hint)}";

                    // The main message is the translated unknown-table text filled with the
                    // object's full qualified name; the hint text travels as a separate argument.
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenodr006",
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_table_par1")
                            .FormatSafe(objectSpecification.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)),
                        hints
                    );
                }

                // Positional and named arguments are mixed here. The positional
                // sourceAdditionalInfo values follow named arguments, which C# allows only while
                // every named argument sits in its own parameter position. Reordering or inserting
                // parameters in the second overload therefore breaks or silently shifts this call.
                AddField(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    od,
                    fieldName,
                    edmDataType,
                    nullable,
                    displayControl,
                    minLength,
                    minLengthPadding,
                    sourcePath,
                    format,
                    labelSingular,
                    updatePath,
                    getValue,
                    canFilterServerSide,
                    maxLength,
                    documentation,
                    example,
                    precision,
                    scale,
                    labelPlural,
                    labelSingularPrefix: labelSingularPrefix,
                    labelSingularPostfix: labelSingularPostfix,
                    labelPluralPrefix: labelPluralPrefix,
                    labelPluralPostfix: labelPluralPostfix,
                    userChangeable: userChangeable,
                    presenceRequiredOnUpdate: presenceRequiredOnUpdate,
                    influencesInsert: null,
                    sourceAdditionalInfo1,
                    sourceAdditionalInfo2,
                    sourceAdditionalInfo3,
                    filterName: filterName,
                    derivedValue: derivedValue,
                    canFilterServerSideLessThan,
                    canFilterServerSideLessThanOrEqual,
                    canFilterServerSideEquals,
                    canFilterServerSideNotEquals,
                    canFilterServerSideGreaterThan,
                    canFilterServerSideGreaterThanOrEqual,
                    canFilterServerSideContains,
                    canFilterServerSideAdjacentTerms,
                    canFilterServerSideAllTerms,
                    canFilterServerSideAnyTerm,
                    canScanServerSide,
                    canSortServerSide,
                    tag
                );
            }
            catch (Exception ex)
            {
                // The table coordinates are added to the exception's Data for diagnostics. The
                // bare throw then rethrows the same exception and keeps its stack trace.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-catalog-name", catalogName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-schema-name", schemaName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-table-name", tableName);

                throw;
            }
        }

        /// <summary>
        /// Validates the inputs, builds the column, appends it to objectDefinition's field
        /// collection and returns it. Parameters are nullable, so missing values produce coded
        /// system errors rather than null reference failures.
        /// </summary>
        protected internal virtual JsonDatabaseColumnDefinition AddField(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ObjectDefinition? objectDefinition,
            string? fieldName,
            string? edmDataType,
            bool nullable,
            string? displayControl = null,
            int? minLength = null,
            TextPadding? minLengthPadding = null,
            string? sourcePath = null,
            DataFormat? format = null,
            string? labelSingular = null,
            string? updatePath = null,
            JsonGetValueDelegate? getValue = null,
            bool canFilterServerSide = true,
            int? maxLength = null,
            string? documentation = null,
            string? example = null,
            short? precision = null,
            short? scale = null,
            string? labelPlural = null,
            string? labelSingularPrefix = null,
            string? labelSingularPostfix = null,
            string? labelPluralPrefix = null,
            string? labelPluralPostfix = null,
            bool? userChangeable = null,
            bool? presenceRequiredOnUpdate = null,
            bool? influencesInsert = null,
            string? sourceAdditionalInfo1 = null,
            string? sourceAdditionalInfo2 = null,
            string? sourceAdditionalInfo3 = null,
            string? filterName = null,
            bool derivedValue = false,
            bool? canFilterServerSideLessThan = null,
            bool? canFilterServerSideLessThanOrEqual = null,
            bool? canFilterServerSideEquals = null,
            bool? canFilterServerSideNotEquals = null,
            bool? canFilterServerSideGreaterThan = null,
            bool? canFilterServerSideGreaterThanOrEqual = null,
            bool? canFilterServerSideContains = null,
            bool? canFilterServerSideAdjacentTerms = null,
            bool? canFilterServerSideAllTerms = null,
            bool? canFilterServerSideAnyTerm = null,
            bool? canScanServerSide = null,
            bool? canSortServerSide = null,
            object? tag = null
            )
        {
            // Computed before the try so the catch can attach it. It is null when objectDefinition
            // is null, a case the check below then reports.
            string? objectDefinitionFullQualifiedName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            try
            {
                if (string.IsNullOrEmpty(fieldName))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoda444", "The column name is not specified.");
                }

                if (string.IsNullOrEmpty(edmDataType))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoda445", $"The EDM data type is missing on the field '{fieldName}'.");
                }

                if (objectDefinition == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoda446", "Object definition missing.");
                }

                // Traces the first additions and then every thousandth: a line is written for jdn
                // values up to 5 and for 1000, 2000 and so on. This keeps the log small while
                // large schemas load.
                if (jdn <= 5 || jdn % 1000 == 0)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Add field #{jdn:N0} ({objectDefinitionFullQualifiedName}.{fieldName}).", "itgenoda419");
                }

                // A null or empty mapping result means the EDM type is unknown. It becomes a
                // translated error naming the type and the table.field pair.
                string dotnetDataType = EdmDataType.EdmDataTypeToDotnetDataType(edmDataType);

                if (!string.IsNullOrEmpty(edmDataType) && string.IsNullOrEmpty(dotnetDataType))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoda015",
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_data_type_field_par2")
                            .FormatSafe(edmDataType, "{0}.{1}".FormatSafe(objectDefinitionFullQualifiedName, fieldName))
                        );
                }

                string databaseDataType =
                    EdmDataType
                        .EdmDataTypeToDatabaseDataType(owner, executionOptions, edmDataType, fieldName, objectDefinitionFullQualifiedName);

                // Without an explicit label, a resource reference is built from ColumnLabelPrefix
                // and the lower-cased field name. For example, if ColumnLabelPrefix were col_ and
                // the field OrderId, the label would become {res:col_orderid}.
                if (string.IsNullOrEmpty(labelSingular))
                {
                    labelSingular = "{res:" + ColumnLabelPrefix + fieldName?.ToLower() + "}";
                }

                string? defaultValueBasedOnDataType = null;

                // Position is passed as 0 here and set to the real index below, once the field
                // collection is known.
                JsonDatabaseColumnDefinition result =
                    new(
                        owner,
                        executionOptions,
                        0,
                        fieldName,
                        dotnetDataType,
                        databaseDataType,
                        sourcePath,
                        updatePath,
                        format,
                        getValue,
                        maxLength,
                        documentation,
                        example,
                        displayControl,
                        precision,
                        scale,
                        labelSingular,
                        labelPlural,
                        labelSingularPrefix: labelSingularPrefix,
                        labelSingularPostfix: labelSingularPostfix,
                        labelPluralPrefix: labelPluralPrefix,
                        labelPluralPostfix: labelPluralPostfix,
                        nullable: nullable,
                        defaultValueBasedOnDataType: defaultValueBasedOnDataType,
                        canFilterServerSide: canFilterServerSide,
                        sourceAdditionalInfo1: sourceAdditionalInfo1,
                        sourceAdditionalInfo2: sourceAdditionalInfo2,
                        sourceAdditionalInfo3: sourceAdditionalInfo3,
                        filterName: filterName,
                        derivedValue: derivedValue,
                        targetsFreeFormatCustomProperties: false,
                        targetsFreeFormatCustomPropertiesFieldPath: null,
                        canFilterServerSideLessThan: canFilterServerSideLessThan,
                        canFilterServerSideLessThanOrEqual: canFilterServerSideLessThanOrEqual,
                        canFilterServerSideEquals: canFilterServerSideEquals,
                        canFilterServerSideNotEquals: canFilterServerSideNotEquals,
                        canFilterServerSideGreaterThan: canFilterServerSideGreaterThan,
                        canFilterServerSideGreaterThanOrEqual: canFilterServerSideGreaterThanOrEqual,
                        canFilterServerSideContains: canFilterServerSideContains,
                        canFilterServerSideAdjacentTerms: canFilterServerSideAdjacentTerms,
                        canFilterServerSideAllTerms: canFilterServerSideAllTerms,
                        canFilterServerSideAnyTerm: canFilterServerSideAnyTerm,
                        canScanServerSide: canScanServerSide,
                        canSortServerSide: canSortServerSide,
                        tag
                    );

                // These settings are not given to the constructor, so their defaults apply here:
                // minimum length 0, left padding, user changeable true, presence on update not
                // required.
                result.MinimumLengthCharacters = minLength ?? 0;
                result.MinimumLengthPadding = minLengthPadding ?? TextPadding.Left;
                result.CanFilterServerSide = canFilterServerSide;
                // Without an explicit value, a column influences inserts only when it has no
                // getValue delegate. A column that supplies its value through getValue is marked
                // as not influencing inserts.
                result.InfluencesInsert = influencesInsert ?? (getValue == null);

                result.UserChangeable = userChangeable ?? true;
                result.PresenceRequiredOnUpdate = presenceRequiredOnUpdate ?? false;

                try
                {
                    // Position equals the count before adding, so columns are numbered 0, 1, 2 in
                    // the order AddField is called; the third column added gets position 2.
                    DatabaseColumnDefinitionCollection fields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

                    result.Position = fields.Count;

                    fields.Add(owner, executionOptions, result);
                }
                catch (DraritixSystemException ex)
                    when (ex.MessageCode == "itgendcr004") // Column has already been defined.
                {
                    // The duplicate-column code from the collection is rewrapped with the column
                    // and table named, keeping the original as the inner exception. Other
                    // collection errors pass unchanged to the outer catch.
                    throw new DraritixSystemException(owner, executionOptions, "itgenoda432", $"Can not add column '{fieldName}' to '{objectDefinitionFullQualifiedName}'.", ex);
                }

                // Counted only after a successful append, so failed additions do not advance the
                // trace counter.
                jdn++;

                return result;
            }
            catch (Exception ex)
            {
                // Every input is attached to the exception's Data before rethrowing. labelSingular
                // may already hold the generated resource label rather than the caller's value,
                // depending on where the failure happened.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-object-full-qualified-name", objectDefinitionFullQualifiedName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-field-name", fieldName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-edm-data-type", edmDataType);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-path", sourcePath);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-nullable", nullable);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-update-path", updatePath);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-label-singular", labelSingular);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-documentation", documentation);

                throw;
            }
        }
    }
}
