/*
 * Registers JSON-backed column definitions on a table's metadata for an OData HTTP provider. The
 * name-based overload checks the catalog name, table name and container, and looks up the table's
 * ObjectDefinition. If the table is not found, it throws a translated error that can carry a hint
 * tip; otherwise it hands off to the ObjectDefinition overload. That overload checks the field
 * name and EDM type and maps the EDM type to a .NET type and a database type. It fills in
 * defaults, builds a JsonDatabaseColumnDefinition, appends it at the end of the table's field
 * collection and returns it, while the shared counter pageSizeOverride counts successful additions
 * and drives progress tracing. Both overloads attach their inputs to the exception's Data before
 * rethrowing, so a failure from the inner call carries both sets of keys.
 */
using System;

using Draritix.Data.Providers.Http;
using Draritix.Basics;

namespace Draritix.Data.Providers.OData;

/// <summary>
///     Common base class for OData HTTP-based JSON producing providers.
/// </summary>
public abstract partial class JsonProviderFromHttpBase
    : HttpBasedProvider,
      IJsonConsumingProvider
{
    /// <summary>
    /// Resolves the table by catalog, schema and table name in the container's metadata. It then
    /// adds the field through the overload that takes an ObjectDefinition. Throws
    /// DraritixSystemException when the catalog or table name is empty, the container is null or
    /// the table is not found.
    /// </summary>
    protected internal virtual void AddField(
        GlobalState               owner,
        ExecutionOptions          executionOptions,
        SqlExecutionStep          sqlExecutionStep,
        DataContainerMetadata     dataContainerMetadata,
        string                    catalogName,
        string                    schemaName,
        string                    tableName,
        string                    fieldName,
        string                    edmDataType,
        bool                      nullable,
        string?                   displayControl                    = null,
        int?                      minLength                         = null,
        TextPadding?              minLengthPadding                  = null,
        string?                   sourcePath                        = null,
        DataFormat?               format                            = null,
        string?                   labelSingular                     = null,
        string?                   updatePath                        = null,
        JsonGetValueDelegate      getValue                          = null,
        bool                      canFilterServerSide               = true,
        int?                      maxLength                         = null,
        string?                   documentation                     = null,
        string?                   example                           = null,
        short?                    precision                         = null,
        short?                    scale                             = null,
        string?                   labelPlural                       = null,
        string?                   labelSingularPrefix               = null,
        string?                   labelSingularPostfix              = null,
        string?                   labelPluralPrefix                 = null,
        string?                   labelPluralPostfix                = null,
        bool?                     userChangeable                    = null,
        bool?                     presenceRequiredOnUpdate          = null,
        string?                   sourceAdditionalInfo1             = null,
        string?                   sourceAdditionalInfo2             = null,
        string?                   sourceAdditionalInfo3             = null,
        string?                   filterName                        = null,
        bool                      derivedValue                      = false,
        bool?                     canFilterServerSideLessThan       = null,
        bool?                     canFilterServerSideLessThanOrEqual= null,
        bool?                     canFilterServerSideEquals         = null,
        bool?                     canFilterServerSideNotEquals      = null,
        bool?                     canFilterServerSideGreaterThan    = null,
        bool?                     canFilterServerSideGreaterThanOrEqual= null,
        bool?                     canFilterServerSideContains       = null,
        bool?                     canFilterServerSideAdjacentTerms  = null,
        bool?                     canFilterServerSideAllTerms       = null,
        bool?                     canFilterServerSideAnyTerm        = null,
        bool?                     canScanServerSide                 = null,
        bool?                     canSortServerSide                 = null,
        object?                   tag                               = null)
    {
        // The try wraps every check and the delegated call, so any failure, including one raised
        // by the ObjectDefinition overload, gets the catalog, schema and table names attached
        // before it propagates.
        try
        {
            // This trace runs only when DebugTrace is on and has no effect on the result.
            if (DraritixTrace.DebugTrace)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                                         $"Pre-condition check on {tableName}.{fieldName}.",
                                         "itgenoda417", LoggingLevel.Debug,
                                         addInfo: this.Name);
            }

            // Catalog and table names must be non-empty. schemaName is not checked here and goes
            // to the metadata lookup as given, even when null or empty.
            if (string.IsNullOrEmpty(catalogName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenodr001",
                                                   $"The catalog name is not specified to which the field '{fieldName}' on table '{tableName}' should be added.");
            }

            // This is checked after the catalog, so when both names are empty the catalog error
            // (itgenodr001) is the one reported.
            if (string.IsNullOrEmpty(tableName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenodr004",
                                                   "The table name is not specified to which the field '" + fieldName + "' should be added.");
            }

            // The container is checked after both names, so with an empty name and a null
            // container the name error wins.
            if (dataContainerMetadata == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenodr008",
                                                   "Data container missing.");
            }

            if (DraritixTrace.DebugTrace)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                                         $"Get object for {tableName}.{fieldName}.",
                                         "itgenoda418", LoggingLevel.Debug);
            }

            // The lookup result picks the path: a found definition goes on to the delegating call,
            // and a null result goes to the error below.
            ObjectDefinition objectDefinition =
                dataContainerMetadata.
                    GetObjectDefinitionByName(owner, executionOptions,
                                              sqlExecutionStep, catalogName, schemaName,
                                              tableName);

            // A missing table is the only lookup outcome handled here; the error message uses the
            // fully qualified name rather than the raw parts.
            if (objectDefinition == null)
            {
                // This specification exists only to produce the fully qualified name, which is
                // used twice below: in the hint lookup and in the message.
                var  objectName = new ObjectSpecification(catalogName, schemaName, tableName);

                // Asks the container for hints about the qualified name and passes 128 through
                // unchanged. A null or empty result means no tip is added.
                var  hintsForTables =
                    dataContainerMetadata.GetHintsForTable(owner, executionOptions, sqlExecutionStep,
                                                   objectName.GetFullQualifiedName(
                                                                             owner,
                                                                             executionOptions,
                                                                             sqlExecutionStep),
                                                   128);

                // The tip starts with a space so it can follow the main message. With no hints it
                // stays empty rather than adding a translated sentence with nothing to fill it.
                var  extraTip =
                    string.IsNullOrEmpty(hintsForTables)
                        ? string.Empty
                        : " " + Helpers.Translations.GetTranslationOfKey(owner,
                                                                 executionOptions,
                                                                 "fenladex_unknown_table_tip_par1").
                                             FormatSafe(hintsForTables);
                // The main text comes from a translated key formatted with the qualified name, and
                // the tip is passed as a separate argument.
                throw new DraritixSystemException(owner, executionOptions, "itgenodr006",
                                                   Helpers.Translations.GetTranslationOfKey(owner,
                                                                executionOptions,
                                                                "fenladex_unknown_table_par1").FormatSafe(objectName.GetFullQualifiedName(owner,
                                                                                                                              executionOptions,
                                                                                                                              sqlExecutionStep)),
                                                   extraTip);
            }

            // Delegates with the resolved definition. The null after presenceRequiredOnUpdate
            // fills the influencesInsert slot, which this overload does not expose, so the callee
            // derives it from whether getValue is null. The returned column definition is
            // discarded here.
            AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,
                     fieldName, edmDataType, nullable, displayControl, minLength,
                     minLengthPadding, sourcePath, format, labelSingular, updatePath,
                     getValue, canFilterServerSide, maxLength, documentation, example,
                     precision, scale, labelPlural, labelSingularPrefix,
                     labelSingularPostfix, labelPluralPrefix, labelPluralPostfix,
                     userChangeable, presenceRequiredOnUpdate, null,
                     sourceAdditionalInfo1, sourceAdditionalInfo2, sourceAdditionalInfo3,
                     filterName, derivedValue, canFilterServerSideLessThan,
                     canFilterServerSideLessThanOrEqual, canFilterServerSideEquals,
                     canFilterServerSideNotEquals, canFilterServerSideGreaterThan,
                     canFilterServerSideGreaterThanOrEqual, canFilterServerSideContains,
                     canFilterServerSideAdjacentTerms, canFilterServerSideAllTerms,
                     canFilterServerSideAnyTerm, canScanServerSide, canSortServerSide,
                     tag);
        }
        catch (Exception e)
        {
            // An exception that already passed through the inner overload's catch carries
            // field-level keys, so it ends up with both sets.
            e.Data
             .AddOrKeepUntyped(
                               owner, executionOptions,
                               "draritix-odata-add-field-catalog-name",
                               catalogName);

            e.Data
             .AddOrKeepUntyped(
                               owner, executionOptions,
                               "draritix-odata-add-field-schema-name",
                               schemaName);

            e.Data
             .AddOrKeepUntyped(
                               owner, executionOptions,
                               "draritix-odata-add-field-table-name",
                               tableName);

            // A bare throw rethrows the same exception object with its stack trace, so callers see
            // the original error code, not a wrapper.
            throw;
        }
    }

    /// <summary>
    /// Adds a field to the object definition.
    /// </summary>
    protected internal virtual JsonDatabaseColumnDefinition AddField(
        GlobalState               owner,
        ExecutionOptions          executionOptions,
        SqlExecutionStep          sqlExecutionStep,
        ObjectDefinition          objectDefinition,
        string                    fieldName,
        string                    edmDataType,
        bool                      nullable,
        string?                   displayControl                    = null,
        int?                      minLength                         = null,
        TextPadding?              minLengthPadding                  = null,
        string?                   sourcePath                        = null,
        DataFormat?               format                            = null,
        string?                   labelSingular                     = null,
        string?                   updatePath                        = null,
        JsonGetValueDelegate      getValue                          = null,
        bool                      canFilterServerSide               = true,
        int?                      maxLength                         = null,
        string?                   documentation                     = null,
        string?                   example                           = null,
        short?                    precision                         = null,
        short?                    scale                             = null,
        string?                   labelPlural                       = null,
        string?                   labelSingularPrefix               = null,
        string?                   labelSingularPostfix              = null,
        string?                   labelPluralPrefix                 = null,
        string?                   labelPluralPostfix                = null,
        bool?                     userChangeable                    = null,
        bool?                     presenceRequiredOnUpdate          = null,
        bool?                     influencesInsert                  = null,
        string?                   sourceAdditionalInfo1             = null,
        string?                   sourceAdditionalInfo2             = null,
        string?                   sourceAdditionalInfo3             = null,
        string?                   filterName                        = null,
        bool                      derivedValue                      = false,
        bool?                     canFilterServerSideLessThan       = null,
        bool?                     canFilterServerSideLessThanOrEqual= null,
        bool?                     canFilterServerSideEquals         = null,
        bool?                     canFilterServerSideNotEquals      = null,
        bool?                     canFilterServerSideGreaterThan    = null,
        bool?                     canFilterServerSideGreaterThanOrEqual= null,
        bool?                     canFilterServerSideContains       = null,
        bool?                     canFilterServerSideAdjacentTerms  = null,
        bool?                     canFilterServerSideAllTerms       = null,
        bool?                     canFilterServerSideAnyTerm        = null,
        bool?                     canScanServerSide                 = null,
        bool?                     canSortServerSide                 = null,
        object?                   tag                               = null)
    {
        // Computed before the try with a null-conditional, so a null objectDefinition gives a null
        // name here instead of an exception outside the catch. The explicit check below then
        // reports it, and traces and context data show a null name.
        string objectFullName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        // Everything below is inside this try, including the rewrapping of collection errors, so
        // the catch can attach field details to any failure.
        try
        {
            // This trace runs only in debug mode and is independent of the counter-based progress
            // trace further down.
            if (DraritixTrace.DebugTrace)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                                         $"Pre-condition check on {objectFullName}.{fieldName}.",
                                         "itgenoda443", LoggingLevel.Debug,
                                         addInfo: this.Name);
            }

            // The checks run in this order: field name, EDM type, object definition. The first one
            // that fails decides the error code.
            if (string.IsNullOrEmpty(fieldName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda444",
                                                   "The column name is not specified.");
            }

            // An empty EDM type is rejected before mapping, because the mapping result is what
            // decides whether the type is known.
            if (string.IsNullOrEmpty(edmDataType))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda445",
                                                   "The EDM data type is missing on the field '" + fieldName + "'.");
            }

            // This is checked last even though objectFullName was derived from it above, so a null
            // definition with a valid field and type gives itgenoda446.
            if (objectDefinition == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda446",
                                                   "Object definition missing.");
            }

            // This trace is not gated by DebugTrace. pageSizeOverride holds the count of fields
            // this instance has added so far, so the first six additions (counts 0 to 5) are
            // traced, then every thousandth (1000, 2000 and so on).
            if (pageSizeOverride <= 5 || pageSizeOverride % 1000 == 0)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                                         $"Add field #{pageSizeOverride:N0} ({objectFullName}.{fieldName}).",
                                         "itgenoda419", LoggingLevel.Debug,
                                         addInfo: this.Name,
                                         addInfoLong: pageSizeOverride);
            }

            // Maps the EDM type name to a .NET type name; a null or empty result means the type is
            // not recognised.
            string? dotNetDataType =
                EdmDataType.EdmDataTypeToDotnetDataType(edmDataType);

            // The first condition is always true here because an empty EDM type was rejected
            // above, so the throw depends only on the mapping result. The message gets the EDM
            // type and "object.field".
            if (!string.IsNullOrEmpty(edmDataType) && string.IsNullOrEmpty(dotNetDataType))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda015",
                                                   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_data_type_field_par2").FormatSafe(edmDataType, "{0}.{1}".FormatSafe(objectFullName, fieldName)));
            }

            // This is a debug-only trace before the database type mapping and does not change the
            // outcome.
            if (DraritixTrace.DebugTrace)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                                         $"Get database data type on {objectFullName}.{fieldName}.",
                                         "itgenoda420", LoggingLevel.Debug,
                                         addInfo: this.Name);
            }

            // The database type mapping receives the field and object names along with the EDM
            // type. Its result is not checked here and goes straight into the definition.
            string? databaseDataType =
                EdmDataType.EdmDataTypeToDatabaseDataType(owner, executionOptions, edmDataType,
                                                          fieldName, objectFullName);

            // A missing label becomes a resource placeholder built from ColumnLabelPrefix and the
            // lowercased field name. For example, field "OrderId" gives "{res:" +
            // ColumnLabelPrefix + "orderid}".
            if (string.IsNullOrEmpty(labelSingular))
            {
                labelSingular = "{res:" + ColumnLabelPrefix + fieldName.ToLower() + "}";
            }

            // This is always null, so fields added here are never recorded as introduced by
            // another table.
            string introducedByTableName = null;

            // Position 0 is a placeholder that is replaced once the collection's count is known.
            // Each nullable filter, scan or sort capability becomes false when not given, so a
            // capability must be turned on explicitly. The constructor's influencesInsert false is
            // overridden by the initializer below.
            var def = new JsonDatabaseColumnDefinition(
                                                     owner, executionOptions,
                                                     0, fieldName, dotNetDataType,
                                                     databaseDataType, sourcePath,
                                                     updatePath, format, getValue, maxLength,
                                                     documentation, example, displayControl,
                                                     precision, scale, labelSingular,
                                                     labelPlural, labelSingularPrefix,
                                                     labelSingularPostfix,
                                                     labelPluralPrefix,
                                                     labelPluralPostfix, nullable,
                                                     introducedByTableName,
                                                     canFilterServerSide, sourceAdditionalInfo1,
                                                     sourceAdditionalInfo2,
                                                     sourceAdditionalInfo3, filterName,
                                                     derivedValue, influencesInsert: false, sourceAlias: null,
                                                     canFilterServerSideLessThan: canFilterServerSideLessThan ?? false,
                                                     canFilterServerSideLessThanOrEqual: canFilterServerSideLessThanOrEqual ?? false,
                                                     canFilterServerSideEquals: canFilterServerSideEquals ?? false,
                                                     canFilterServerSideNotEquals: canFilterServerSideNotEquals ?? false,
                                                     canFilterServerSideGreaterThan: canFilterServerSideGreaterThan ?? false,
                                                     canFilterServerSideGreaterThanOrEqual: canFilterServerSideGreaterThanOrEqual ?? false,
                                                     canFilterServerSideContains: canFilterServerSideContains ?? false,
                                                     canFilterServerSideAdjacentTerms: canFilterServerSideAdjacentTerms ?? false,
                                                     canFilterServerSideAllTerms: canFilterServerSideAllTerms ?? false,
                                                     canFilterServerSideAnyTerm: canFilterServerSideAnyTerm ?? false,
                                                     canScanServerSide: canScanServerSide ?? false,
                                                     canSortServerSide: canSortServerSide ?? false,
                                                     tag: tag)
            {
                // The initializer runs after the constructor, so these values take precedence.
                // InfluencesInsert defaults to true only when no getValue delegate is supplied.
                // For example, a field whose value comes from a delegate does not influence
                // inserts unless the caller says so. The other defaults are minimum length 0,
                // right padding, user changeable, and not required on update.
                MinimumLengthCharacters = minLength ?? 0,
                MinimumLengthPadding    = minLengthPadding ?? TextPadding.Right,
                CanFilterServerSide     = canFilterServerSide,
                InfluencesInsert        = influencesInsert ?? (getValue == null),
                UserChangeable          = userChangeable ?? true,
                PresenceRequiredOnUpdate = presenceRequiredOnUpdate ?? false
            };

            // This is a debug-only trace before the field is appended to the object's collection.
            if (DraritixTrace.DebugTrace)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                                         $"Add to fields list: {objectFullName}.{fieldName}.",
                                         "itgenoda421", LoggingLevel.Debug);
            }

            // This inner try exists only to translate one collection error code. Every other
            // exception passes straight to the outer catch.
            try
            {
                // The fields are fetched from the definition on each call, so the count used next
                // reflects additions made by earlier calls.
                DatabaseColumnDefinitionCollection fields =
                    objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

                // Position is set to the count before Add, which makes it the zero-based index of
                // the new last entry. For example, with three existing fields the new one gets
                // position 3.
                def.Position = fields.Count;

                // Add runs after Position is set, so the stored definition already carries its
                // final position.
                fields.Add(owner, executionOptions, def);
            }
            catch (DraritixSystemException e) when (e.MessageCode == "itgendcr004")
            {
                // Only the collection error with code itgendcr004 is rewrapped, under code
                // itgenoda432 with the original as inner exception and a message naming the column
                // and object. The outer catch then annotates this new exception.
                throw new DraritixSystemException(owner,
                                                   executionOptions,
                                                   "itgenoda432",
                                                   $"Can not add column '{fieldName}' to '{objectFullName}'.",
                                                   null,
                                                   null,
                                                   null,
                                                   e);
            }

            // The counter is incremented only after a successful Add, so failed attempts do not
            // advance the count that the progress trace uses.
            pageSizeOverride++;

            // Returns the definition built above, with its Position now set to its index in the
            // collection.
            return def;
        }
        catch (Exception e)
        {
            // Attaches field context under separate keys: object name, field, EDM type, source
            // path, nullability, update path, label and documentation. If a failure happens after
            // the label default was applied, the recorded label is the generated placeholder.
            e.Data
             .AddOrKeepUntyped(
                               owner, executionOptions,
                               "draritix-odata-add-field-object-full-qualified-name",
                               objectFullName);

            e.Data
             .AddOrKeepUntyped(
                               owner, executionOptions,
                               "draritix-odata-add-field-field-name",
                               fieldName);

            e.Data
             .AddOrKeepUntyped(
                               owner, executionOptions,
                               "draritix-odata-add-field-edm-data-type",
                               edmDataType);

            e.Data
             .AddOrKeepUntyped(
                               owner, executionOptions,
                               "draritix-odata-add-field-path",
                               sourcePath);

            e.Data
             .AddOrKeepUntyped(
                               owner, executionOptions,
                               "draritix-odata-add-field-nullable",
                               nullable);

            e.Data
             .AddOrKeepUntyped(
                               owner, executionOptions,
                               "draritix-odata-add-field-update-path",
                               updatePath);

            e.Data
             .AddOrKeepUntyped(
                               owner, executionOptions,
                               "draritix-odata-add-field-label-singular",
                               labelSingular);

            e.Data
             .AddOrKeepUntyped(
                               owner, executionOptions,
                               "draritix-odata-add-field-documentation",
                               documentation);

            // Rethrows unchanged. When this overload was called from the name-based one, that
            // overload's catch then adds the catalog, schema and table names as well.
            throw;
        }
    }
}
