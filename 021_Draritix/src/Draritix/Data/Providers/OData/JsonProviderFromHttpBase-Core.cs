/*
 * Builds JSON-backed column definitions for OData providers and supplies default, overridable
 * hooks for extra application tables and service-operation parameters. AddField checks its inputs,
 * maps the EDM type name to a .NET type and a database type, fills in defaults for the optional
 * settings, and appends the new column at the end of the given collection. AddFieldIfNonExisting
 * looks the column up by name first and calls AddField only when nothing is found. AddField
 * increments the pageSizeOverride field after each successful add and uses it to throttle progress
 * logging. Any failure inside AddField is tagged with the field's details and rethrown.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Draritix.Data.Providers.OData
{
    public abstract partial class JsonProviderFromHttpBase : HttpBasedProvider, IJsonConsumingProvider
    {
        /// <summary>
        /// Can be overloaded to provide your own definition of a database column, e.g. in situations where
        /// you want to avoid hard-coded constants.
        /// </summary>
        protected internal virtual JsonDatabaseColumnDefinition AddField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DatabaseColumnDefinitionCollection objectDefinitionFields, string fullQualifiedNameForLogging, string fieldName, string edmDataType, bool nullable, string displayControl = null, int? minLength = null, TextPadding? minLengthPadding = null, string sourcePath = null, DataFormat? format = null, string labelSingular = null, string updatePath = null, JsonGetValueDelegate getValue = null, bool canFilterServerSide = true, int? maxLength = null, string documentation = null, string example = null, short? precision = null, short? scale = null, string labelPlural = null, string labelSingularPrefix = null, string labelSingularPostfix = null, string labelPluralPrefix = null, string labelPluralPostfix = null, bool? userChangeable = null, bool? presenceRequiredOnUpdate = null, bool? influencesInsert = null, string sourceAdditionalInfo1 = null, string sourceAdditionalInfo2 = null, string sourceAdditionalInfo3 = null, string filterName = null, bool derivedValue = false, bool? canFilterServerSideLessThan = null, bool? canFilterServerSideLessThanOrEqual = null, bool? canFilterServerSideEquals = null, bool? canFilterServerSideNotEquals = null, bool? canFilterServerSideGreaterThan = null, bool? canFilterServerSideGreaterThanOrEqual = null, bool? canFilterServerSideContains = null, bool? canFilterServerSideAdjacentTerms = null, bool? canFilterServerSideAllTerms = null, bool? canFilterServerSideAnyTerm = null, bool? canScanServerSide = null, bool? canSortServerSide = null, object tag = null)
        {
            // The outer try exists only so the catch below can attach the field's context to any
            // exception, including the ones thrown by the checks that follow, before rethrowing
            // it.
            try
            {
                if (DraritixTrace.DebugTrace)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Pre-condition check on {fullQualifiedNameForLogging}.{fieldName}.",
                        "itgenoda829",
                        LoggingLevel.Debug,
                        providerFactory: Name
                    );
                }

                // The name check must come before the label default further down, which calls
                // fieldName.ToLower() and would throw a NullReferenceException on a null name.
                if (string.IsNullOrEmpty(fieldName))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda830",
                        $"The column name is not specified."
                    );
                }

                if (string.IsNullOrEmpty(edmDataType))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda831",
                        $"The EDM data type is missing on the field '{fieldName}'."
                    );
                }

                // Checked after the name and type, so a call that is missing several inputs
                // reports the first of them in this order.
                if (objectDefinitionFields == null)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda832", "Object definition missing."
                    );
                }

                // Logs only the first six adds (counter values 0 through 5) and then every
                // thousandth add (1,000, 2,000 and so on). This keeps large schemas from flooding
                // the log while still showing progress. The N0 format adds group separators, so
                // 1000 prints as "1,000" in an English culture.
                if (pageSizeOverride <= 5 || pageSizeOverride % 1000 == 0)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Add field #{pageSizeOverride:N0} ({fullQualifiedNameForLogging}.{fieldName}).",
                        "itgenoda833",
                        LoggingLevel.Debug,
                        providerFactory: Name,
                        processed: pageSizeOverride
                    );
                }

                // Converts the EDM type name into a .NET type name. An empty result means the EDM
                // type is not recognised.
                var dotNetDataType = EdmDataType.EdmDataTypeToDotnetDataType(edmDataType);

                // Unknown EDM types are rejected with a translated message. The message is filled
                // with the EDM type and the "object.field" name, for example "Orders.Amount".
                if (!String.IsNullOrEmpty(edmDataType) && String.IsNullOrEmpty(dotNetDataType))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda834",
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_data_type_field_par2").FormatSafe(edmDataType, "{0}.{1}".FormatSafe(fullQualifiedNameForLogging, fieldName))
                    );
                }

                if (DraritixTrace.DebugTrace)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Get database data type on {fullQualifiedNameForLogging}.{fieldName}.",
                        "itgenoda835",
                        LoggingLevel.Debug,
                        providerFactory: Name
                    );
                }

                // The database type is derived from the same EDM name, separately from the .NET
                // type. The field and object names are passed in only so the mapping can identify
                // the column.
                var databaseDataType = EdmDataType.EdmDataTypeToDatabaseDataType(owner, executionOptions, edmDataType, fieldName, fullQualifiedNameForLogging);

                // When no label is given, a resource placeholder is built from the lowercased
                // field name. For field "Amount" it becomes "{res:" + ColumnLabelPrefix +
                // "amount}". ToLower follows the current culture.
                if (string.IsNullOrEmpty(labelSingular))
                {
                    labelSingular = "{res:" + ColumnLabelPrefix + fieldName.ToLower() + "}";
                }

                // No normal position is set for columns added this way, so the constructor always
                // receives null here.
                string normalPositionOn = null;

                // Position 0 is only temporary; the real position is set just before the column is
                // added to the collection. Each nullable capability flag that the caller leaves
                // null becomes false, but canFilterServerSide is a plain bool and defaults to
                // true. In the initializer, InfluencesInsert defaults to true only when no
                // getValue delegate is given, so a column computed by a delegate is by default
                // left out of insert influence. UserChangeable defaults to true,
                // PresenceRequiredOnUpdate to false, the minimum length to 0, and padding to
                // Right.
                var field = new JsonDatabaseColumnDefinition(owner, executionOptions, 0, fieldName, dotNetDataType, databaseDataType, sourcePath, 
                    updatePath, format, getValue, maxLength, documentation, example, displayControl,
                    precision, scale, labelSingular, labelPlural,
                    labelSingularPrefix, labelSingularPostfix,
                    labelPluralPrefix, labelPluralPostfix,
                    nullable,
                    normalPositionOn,
                    canFilterServerSide,
                   sourceAdditionalInfo1, sourceAdditionalInfo2, sourceAdditionalInfo3,
                    filterName,
                    derivedValue,
                    false,
                   null,
                    canFilterServerSideLessThan ?? false,
                    canFilterServerSideLessThanOrEqual ?? false,
                    canFilterServerSideEquals ?? false,
                    canFilterServerSideNotEquals ?? false,
                    canFilterServerSideGreaterThan ?? false,
                    canFilterServerSideGreaterThanOrEqual ?? false,
                    canFilterServerSideContains ?? false,
                    canFilterServerSideAdjacentTerms ?? false,
                    canFilterServerSideAllTerms ?? false,
                    canFilterServerSideAnyTerm ?? false,
                    canScanServerSide ?? false,
                    canSortServerSide ?? false,
                    tag
                )
                {
                    MinimumLengthCharacters = minLength ?? 0,
                    MinimumLengthPadding = minLengthPadding ?? TextPadding.Right,
                    CanFilterServerSide = canFilterServerSide,
                    InfluencesInsert = influencesInsert ?? getValue == null,
                    UserChangeable = userChangeable ?? true,
                    PresenceRequiredOnUpdate = presenceRequiredOnUpdate ?? false
                    };

                if (DraritixTrace.DebugTrace)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Add to fields list: {fullQualifiedNameForLogging}.{fieldName}.",
                        "itgenoda836",
                        LoggingLevel.Debug
                    );
                }

                try
                {
                    // The position equals the number of columns already present, so columns are
                    // numbered 0, 1, 2… in the order they are added. For example, a collection
                    // holding 3 columns gives the new one position 3. The position is assigned
                    // before Add so the column is complete when the collection receives it.
                    field.Position = objectDefinitionFields.Count;

                    objectDefinitionFields.Add(owner, executionOptions, field);
                }
                catch (DraritixSystemException ex) when (ex.MessageCode == "itgendcr004")
                {
                    // Only the failure with message code itgendcr004 is wrapped, so the message
                    // names both the column and the object, and the original is kept as the inner
                    // exception. Any other exception from Add passes unchanged to the outer catch.
                    // Both kinds then receive the context data there.
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda837",
                        $"Can not add column '{fieldName}' to '{fullQualifiedNameForLogging}'.",
                        innerException: ex
                    );
                }

                // The counter grows only after the column was added successfully, so failed
                // attempts do not advance the logging throttle above.
                pageSizeOverride++;

                return field;
            }
            catch (Exception jex)
            {
                // Each value is stored in the exception's Data dictionary under a fixed key.
                // Whoever catches the exception further up can read which object, field, type and
                // paths were being processed. By this point labelSingular may already be the
                // generated resource placeholder rather than the caller's value.
                jex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-add-field-object-full-qualified-name",
                    fullQualifiedNameForLogging
                );

                jex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-add-field-field-name",
                    fieldName
                );

                jex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-add-field-edm-data-type",
                    edmDataType
                );

                jex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-add-field-path",
                    sourcePath
                );

                jex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-add-field-nullable",
                    nullable
                );

                jex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-add-field-update-path",
                    updatePath
                );

                jex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-add-field-label-singular",
                    labelSingular
                );

                jex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-add-field-documentation",
                    documentation
                );

                // A bare throw rethrows the same exception object, so its original stack trace
                // survives together with the data attached above.
                throw;
            }
        }

        /// <summary>
        /// Add column when it does not exist.
        /// </summary>
        protected void AddFieldIfNonExisting(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , ObjectDefinition objectDefinition
            , string fieldName
            , string edmDataType
            , bool nullable
            , string displayControl = null
            , int? minLength = null, TextPadding? minLengthPadding = null
            , string sourcePath = null
            , DataFormat? format = null
            , string labelSingular = null
            , string updatePath = null
            , JsonGetValueDelegate getValue = null
            , bool canFilterServerSide = true
            , int? maxLength = null
            , string documentation = null
            , string example = null
            , short? precision = null
            , short? scale = null
            , string labelPlural = null
            , string labelSingularPrefix = null
            , string labelSingularPostfix = null
            , string labelPluralPrefix = null
            , string labelPluralPostfix = null
            , bool? userChangeable = null
            , bool? presenceRequiredOnUpdate = null
            , bool? influencesInsert = null
            , string sourceAdditionalInfo1 = null
            , string sourceAdditionalInfo2 = null
            , string sourceAdditionalInfo3 = null
            , string filterName = null
            , bool derivedValue = false
            , bool? canFilterServerSideLessThan = null
            , bool? canFilterServerSideLessThanOrEqual = null
            , bool? canFilterServerSideEquals = null
            , bool? canFilterServerSideNotEquals = null
            , bool? canFilterServerSideGreaterThan = null
            , bool? canFilterServerSideGreaterThanOrEqual = null
            , bool? canFilterServerSideContains = null
            , bool? canFilterServerSideAdjacentTerms = null
            , bool? canFilterServerSideAllTerms = null
            , bool? canFilterServerSideAnyTerm = null
            , bool? canScanServerSide = null
            , bool? canSortServerSide = null
            , object tag = null
        )
        {
            // The name lookup runs against the fields the object definition currently has. When a
            // column with that name already exists, nothing happens: its settings are not updated,
            // and the differing arguments are ignored without any message.
            if (objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep).GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, fieldName, true) == null)
            {
                // Every argument is forwarded to AddField unchanged, so the defaults and
                // validation described there apply here as well. The returned column definition is
                // discarded.
                AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, fieldName, edmDataType, nullable,
                    displayControl, minLength, minLengthPadding, sourcePath, format, labelSingular, updatePath,
                    getValue, canFilterServerSide, maxLength, documentation, example, precision, scale,
                    labelPlural, labelSingularPrefix, labelSingularPostfix,
                    labelPluralPrefix, labelPluralPostfix,
                    userChangeable, presenceRequiredOnUpdate, influencesInsert,
                    sourceAdditionalInfo1, sourceAdditionalInfo2, sourceAdditionalInfo3, filterName, derivedValue,
                    canFilterServerSideLessThan, canFilterServerSideLessThanOrEqual, canFilterServerSideEquals,
                    canFilterServerSideNotEquals, canFilterServerSideGreaterThan, canFilterServerSideGreaterThanOrEqual,
                    canFilterServerSideContains, canFilterServerSideAdjacentTerms, canFilterServerSideAllTerms,
                    canFilterServerSideAnyTerm, canScanServerSide, canSortServerSide, tag
            );
            }
        }

        protected void FillInPseudoColumnsDuringProcessXml(
            GlobalState owner
            , ExecutionOptions executionOptions
            , ObjectDefinition objectDefinition
            , XmlNode node

            , NamedArray newRow
            , JsonDatabaseColumnDefinitionCollection fields
            , AdditionalResultInformation additionalInfo
            , HashSet<string> selectFields)
        {
        }

        /// <summary>
        /// Overload to provide additional tables and columns to access.
        /// </summary>
        protected virtual IEnumerable<NamedArray> GetDataForAddedApplicationTables(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , ObjectDefinition objectDefinition
            , JsonDatabaseColumnDefinitionCollection allFields
            , string partitionCodeToQuery
            , QueryObject queryObject
            , ParameterList parameters
            , HashSet<string> selectFields
            , NamedArrayPool namedArrayPool
            , SparseArrayPool sparseArrayPool
        )
        {
            // The base version returns null rather than an empty sequence, so callers have to
            // treat null as "no added tables" unless a derived class overrides this method.
            return null;
        }

        /// <summary>
        /// Overload to provide additional tables and columns to access.
        /// </summary>
        protected virtual IEnumerable<NamedArray> GetDataForAddedApplicationTables(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , ObjectDefinition objectDefinition
            , JsonDatabaseColumnDefinitionCollection allFields
            , string partitionCodeToQuery
            , QueryObject queryObject
            , ParameterList parameters
            , HashSet<string> selectFields
            , NamedArrayPool namedArrayPool
            , SparseArrayPool sparseArrayPool
            , NamedArrayRowConverter rowConverter
)
        {
            // This overload drops the row converter and delegates to the shorter overload. A
            // derived class that overrides only the shorter one is therefore still reached through
            // this entry point.
            return GetDataForAddedApplicationTables(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition,
                allFields,
                partitionCodeToQuery,
                queryObject,
                parameters,
                selectFields,
                namedArrayPool,
                sparseArrayPool);
        }

        /// <summary>
        /// Overload to handle additional tables and inserts.
        /// </summary>
        protected virtual bool InsertDataForAddedApplicationTables(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , ObjectDefinition objectDefinition
            , JsonDatabaseColumnDefinitionCollection allFields
            , string partitionCodeToQuery
            , ParameterList values
        )
        {
            // The base version returns false for every call, whatever the values are, unless a
            // derived class overrides it.
            return false;
        }

        /// <summary>
        /// Converts a value to its corresponding EDM representation to use
        /// when invoking an OData operation.<br/>
        /// e.g. ExpenseGroup='123456'
        /// </summary>
        public virtual string ConvertValueToEdmTypeValueAsServiceOperationParameter(GlobalState owner, ExecutionOptions executionOptions, string fieldName, object value
            , TableFunctionParameter tableFunctionParameter)
        {
            // A null value produces an empty string instead of "name=" followed by a converted
            // null, so the caller receives no name/value pair for it.
            if (value == null)
            {
                return String.Empty;
            }

            // The left side uses fieldName, while the conversion is driven by the parameter's .NET
            // type, name and data format, with length 0 and no padding. For fieldName
            // "ExpenseGroup" and value 123456, the result is "ExpenseGroup=" followed by whatever
            // ConvertValueToEdmTypeValue returns for that type.
            return fieldName + "=" + ConvertValueToEdmTypeValue(owner, executionOptions, value, tableFunctionParameter.DotnetDataType, tableFunctionParameter.Name, 0, TextPadding.None, tableFunctionParameter.DataFormat);
        }
    }
}
