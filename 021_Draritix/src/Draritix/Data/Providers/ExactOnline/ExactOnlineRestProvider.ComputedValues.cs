/*
 * Derives extra column values from Exact Online JSON rows and registers table-function parameters
 * on table metadata. The date readers turn a Modified or Created timestamp into UTC by subtracting
 * the session's UTC offset in seconds, and they map the DateTime.MinValue placeholder to null. The
 * two cooperation readers split a Description of the form "Name (Owner)" into its two parts,
 * choosing the case from the TypeHID value. AddParameterToTable checks the catalog, schema and
 * table names and finds the table, then hands off to AddTableFunctionParameter; both attach naming
 * context to any exception before rethrowing it.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Provider for the Exact Online REST API.
    /// </summary>
    public partial class ExactOnlineRestProvider
    : Draritix.Data.Providers.OData.ODataV2WithOAuthProviderBase
        , IDocumentManagement
    {
        /// <summary>
        /// Turns a null token into a DraritixSystemException with code itgeneor914, so later reads
        /// never index a null token.
        /// </summary>
        private static JsonValueRef ValidateToken(GlobalState owner, ExecutionOptions executionOptions, JsonValueRef token)
        {
            return token ?? throw new DraritixSystemException(owner, executionOptions, "itgeneor914", "Missing token.");
        }

        /// <summary>
        /// Reads from the materialized row rather than the JSON token, and only when the Modified
        /// entry is already a DateTime; a missing row, a missing key or any other type gives null.
        /// </summary>
        private object GetValueModifiedUtc(GlobalState owner, ExecutionOptions executionOptions, JsonValueRef token, NamedArray row)
        {
            if (row is {} && row.TryGetValue("Modified", out var value) && value is DateTime modified)
            {
                if (modified.Equals(DateTime.MinValue))
                    // Exact also gives back (0001-01-01T00:00:00.000+00:00).
                    return null;

                // For example, with a session offset of 7200 seconds, 14:00 becomes 12:00.
                return modified
                    .AddSeconds(-1 * this.GetSessionTimeUtcOffsetSeconds(owner, executionOptions));
            }

            return null;
        }


        private object GetValueCreatedUtc(GlobalState owner, ExecutionOptions executionOptions, JsonValueRef token)
        {
            // A missing Created property gives null through the null-conditional, so no conversion
            // is attempted.
            var valueRead = token["Created"]?.ToObject<DateTime?>();
            // The placeholder check has to come before the shift, because subtracting a positive
            // offset from DateTime.MinValue would fall below the smallest DateTime.
            if (valueRead is DateTime created && created.Equals(DateTime.MinValue))
                // Exact also gives back (0001-01-01T00:00:00.000+00:00).
                return null;

            return valueRead is null
                ? null
                : (object) ((DateTime) valueRead)
                .AddSeconds(-1 * this.GetSessionTimeUtcOffsetSeconds(owner, executionOptions));
        }

        /// <summary>
        /// Only TypeHID 10408 yields a value; 10407, any other number and an absent TypeHID all
        /// give null.
        /// </summary>
        private object GetCustomerCooperationsDivisionName(GlobalState owner, ExecutionOptions executionOptions, JsonValueRef token)
        {
            var teamHidReference = token["TypeHID"] is JsonValueRef typeHid
                ? typeHid.ToObject<int>()
                : (int?) null;

            if (teamHidReference is 10407)
                return null;

            if (teamHidReference is 10408)
            {
                var description = token["Description"] is JsonValueRef descriptionContainer
                    ? descriptionContainer.ToObject<string>()
                    : null;

                if (description is null)
                    return null;

                // The first " (" splits the name from the parenthesised part; for "Acme (Jan)" the
                // index is 4, so the result is "Acme".
                var separator = description.IndexOf(" (");

                if (separator == -1)
                    return null;

                return description
                    .Substring(0, separator);
            }

            return null;
        }

        /// <summary>
        /// For TypeHID 10407 the whole Description is the owner name, while for 10408 only the text
        /// inside the parentheses is used.
        /// </summary>
        private object GetCustomerCooperationsSubscriptionOwnerName(GlobalState owner, ExecutionOptions executionOptions, JsonValueRef token)
        {
            var teamHidReference = token["TypeHID"] is JsonValueRef typeHid
                ? typeHid.ToObject<int>()
                : (int?) null;

            if (teamHidReference is 10407)
                return token["Description"] is JsonValueRef description
                    ? description.ToObject<string>()
                    : null;

            if (teamHidReference is 10408)
            {
                var description = token["Description"] is JsonValueRef descriptionContainer
                    ? descriptionContainer.ToObject<string>()
                    : null;

                if (description is null)
                    return null;

                var separator = description.IndexOf(" (");

                if (separator == -1)
                    return null;

                // The start skips " (" and the length also drops the last character, taken to be
                // ")"; for "Acme (Jan)" the index is 4, the start is 6 and the length is 10 - 1 -
                // 6 = 3, which gives "Jan".
                return description
                    .Substring(separator + 2, description.Length - 1 - (separator + 2));
            }

            return null;
        }

        /// <summary>
        /// Requires non-empty catalog, schema and table names, checked in that order, so the first
        /// missing one decides the error code (itgeneor039, 040 or 041).
        /// </summary>
        internal void AddParameterToTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string fieldName, string edmDataType, bool required, object defaultValue, string documentation, string source = null)
        {
            try
            {
                if (string.IsNullOrEmpty(catalogName))
                    throw new DraritixSystemException(owner, executionOptions, "itgeneor039", $"The catalog name is not specified to which the parameter '{fieldName}' on table '{tableName}' should be added.");

                if (string.IsNullOrEmpty(schemaName))
                    throw new DraritixSystemException(owner, executionOptions, "itgeneor040", $"The schema name is not specified to which the parameter '{fieldName}' on table '{tableName}' should be added.");

                if (string.IsNullOrEmpty(tableName))
                    throw new DraritixSystemException(owner, executionOptions, "itgeneor041", "The table name is not specified to which the parameter '" + fieldName + "' should be added.");

                var objectSpecification = new ObjectSpecification(catalogName, schemaName, tableName);

                // A table the metadata does not know gives null here and is reported as
                // itgeneor042, rather than failing later inside AddTableFunctionParameter.
                var table
                    = dataContainerMetadata.GetObjectDefinitionByObjectSpecification(owner, executionOptions, sqlExecutionStep, objectSpecification);

                if (table is null)
                    throw new DraritixSystemException(owner, executionOptions, "itgeneor042", $"Could not find table '{catalogName}.{schemaName}.{tableName}'.");

                this.AddTableFunctionParameter(owner, executionOptions, sqlExecutionStep, table, fieldName, edmDataType, required, defaultValue, documentation, source);
            }
            catch (Exception ex)
            {
                // Context keys are added to the exception's Data, and the bare throw rethrows the
                // same exception with its stack trace intact.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-parameter-catalog-name", catalogName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-parameter-table-name", tableName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-parameter-field-name", fieldName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-parameter-edm-data-type", edmDataType);
                throw;
            }
        }

        /// <summary>
        /// Creates the parameter list on first use, so a table with no parameters yet can still
        /// take one.
        /// </summary>
        internal void AddTableFunctionParameter(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition table, string fieldName, string edmDataType, bool required, object defaultValue, string documentation, string source = null)
        {
            try
            {
                if (table.TableFunctionParameters is null)
                    table.TableFunctionParameters = new TableFunctionParameterList();

                // An empty result means the EDM type has no .NET mapping; this is reported with a
                // translated message naming the type and the table's qualified name.
                string dotnetDataType = Draritix.Data.Providers.OData.EdmDataType.EdmDataTypeToDotnetDataType(edmDataType);

                if (string.IsNullOrEmpty(dotnetDataType))
                    throw new DraritixSystemException(owner, executionOptions, "itgeneor044",
                        StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_data_type_field_par2"), edmDataType, table.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)));

                // The database type is derived from the .NET type, not directly from the EDM type,
                // so both mappings must succeed.
                string databaseDataType = Draritix.Data.Providers.OData.EdmDataType.EdmDataTypeToDatabaseDataType(owner, executionOptions, dotnetDataType, fieldName, table.TableName);

                var parameter
                    = new TableFunctionParameter(owner, executionOptions, fieldName, dotnetDataType, databaseDataType, required, defaultValue, documentation, null, null, source);

                table.TableFunctionParameters.Add(parameter);
            }
            catch (Exception ex)
            {
                // Uses the table's own catalog and table names, since this method is also
                // reachable without the name arguments that AddParameterToTable has.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-parameter-catalog-name", table.CatalogName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-parameter-table-name", table.TableName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-parameter-field-name", fieldName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-parameter-edm-data-type", edmDataType);
                throw;
            }
        }

        /// <summary>
        /// Fixed to true for this provider, which tells the OData base class to use the newer JSON
        /// path syntax.
        /// </summary>
        protected override bool UseNewJsonPathSyntax
        {
            get
            {
                return true;
            }
        }
    }
}
