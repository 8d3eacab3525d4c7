/*
 * Registers the columns that a user object contributes to a table's metadata. Each AddField call
 * pairs a column name with a type and an external JSON property name. GetFieldName builds the
 * column name from the optional prefix, and GetPropertyName resolves the property name under the
 * optional path. AddShallowUserFields adds the flat user properties and passes the nested badge
 * counts to AddBadgeCountFields, whose path is the resolved badge_counts property. Every field
 * shares the caller's table alias, column alias and singular type identifier, and each passes true
 * with null description, default value and padding.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;

namespace Draritix.Data.Providers.StackExchange
{
    /// <summary>
    /// Provider StackOverflow/StackExchange for SQL.
    /// </summary>
    [SuppressMessage("ReSharper", "VirtualMemberNeverOverridden.Global")]
    public partial class StackExchangeProvider
        : JsonProviderFromHttpWithOAuthBase
    {
        /// <summary>
        /// fieldPrefix and path default to null and reach GetFieldName and GetPropertyName
        /// unchanged, so what a null prefix or path produces depends entirely on those helpers. The
        /// same prefix and path are applied to every column added here, including the badge
        /// columns.
        /// </summary>
        private void AddShallowUserFields(GlobalState outsideGlobalState, ExecutionOptions outsideReadOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string sqlTableAlias, string sqlColumnAlias, string singularTypeIdentifier, string fieldPrefix = null, string path = null)
        {
            // Column and property share the name accept_rate, so only the prefix and path make the
            // column and lookup differ from the bare name.
            this.AddField(
                outsideGlobalState,
                outsideReadOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                sqlTableAlias,
                sqlColumnAlias,
                singularTypeIdentifier,
                GetFieldName(fieldPrefix, "accept_rate"),
                "int32",
                true,
                description: null,
                defaultValue: null,
                textPadding: null,
                externalName: GetPropertyName(outsideGlobalState, outsideReadOptions, path, "accept_rate"));

            // The badge columns are added between accept_rate and display_name. fieldPrefix is
            // passed through as-is, so the column names get the same prefix as the other user
            // columns. The path argument becomes the property resolved for badge_counts under the
            // current path, so the colour names are looked up inside that nested object rather
            // than on the user itself.
            this.AddBadgeCountFields(outsideGlobalState, outsideReadOptions, sqlExecutionStep, dataContainerMetadata, sqlTableAlias, sqlColumnAlias, singularTypeIdentifier, fieldPrefix, GetPropertyName(outsideGlobalState, outsideReadOptions, path, "badge_counts"));

            this.AddField(
                outsideGlobalState,
                outsideReadOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                sqlTableAlias,
                sqlColumnAlias,
                singularTypeIdentifier,
                GetFieldName(fieldPrefix, "display_name"),
                "string",
                true,
                description: null,
                defaultValue: null,
                textPadding: null,
                externalName: GetPropertyName(outsideGlobalState, outsideReadOptions, path, "display_name"));

            this.AddField(
                outsideGlobalState,
                outsideReadOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                sqlTableAlias,
                sqlColumnAlias,
                singularTypeIdentifier,
                GetFieldName(fieldPrefix, "link"),
                "string",
                true,
                description: null,
                defaultValue: null,
                textPadding: null,
                externalName: GetPropertyName(outsideGlobalState, outsideReadOptions, path, "link"));

            this.AddField(
                outsideGlobalState,
                outsideReadOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                sqlTableAlias,
                sqlColumnAlias,
                singularTypeIdentifier,
                GetFieldName(fieldPrefix, "profile_image"),
                "string",
                true,
                description: null,
                defaultValue: null,
                textPadding: null,
                externalName: GetPropertyName(outsideGlobalState, outsideReadOptions, path, "profile_image"));

            this.AddField(
                outsideGlobalState,
                outsideReadOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                sqlTableAlias,
                sqlColumnAlias,
                singularTypeIdentifier,
                GetFieldName(fieldPrefix, "reputation"),
                "int32",
                true,
                description: null,
                defaultValue: null,
                textPadding: null,
                externalName: GetPropertyName(outsideGlobalState, outsideReadOptions, path, "reputation"));

            // user_id is the only column here declared as int64. The other numeric user fields
            // (accept_rate, reputation and the badge counts) are int32.
            this.AddField(
                outsideGlobalState,
                outsideReadOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                sqlTableAlias,
                sqlColumnAlias,
                singularTypeIdentifier,
                GetFieldName(fieldPrefix, "user_id"),
                "int64",
                true,
                description: null,
                defaultValue: null,
                textPadding: null,
                externalName: GetPropertyName(outsideGlobalState, outsideReadOptions, path, "user_id"));

            this.AddField(
                outsideGlobalState,
                outsideReadOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                sqlTableAlias,
                sqlColumnAlias,
                singularTypeIdentifier,
                GetFieldName(fieldPrefix, "user_type"),
                "string",
                true,
                description: null,
                defaultValue: null,
                textPadding: null,
                externalName: GetPropertyName(outsideGlobalState, outsideReadOptions, path, "user_type"));
        }

        /// <summary>
        /// The column names here carry a badge_count_ stem while the external names are only the
        /// colour. The path parameter supplies the nesting: for example, a caller passing the
        /// resolved badge_counts property and prefix p gets the column GetFieldName(p,
        /// "badge_count_gold") read from the gold property inside that object. Called with the
        /// defaults, the colour names are resolved with a null path, which depends on
        /// GetPropertyName.
        /// </summary>
        private void AddBadgeCountFields(GlobalState outsideGlobalState, ExecutionOptions outsideReadOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string sqlTableAlias, string sqlColumnAlias, string singularTypeIdentifier, string fieldPrefix = null, string path = null)
        {
            // Bronze count, read from the bronze property under path and stored as an int32
            // column.
            this.AddField(
                outsideGlobalState,
                outsideReadOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                sqlTableAlias,
                sqlColumnAlias,
                singularTypeIdentifier,
                GetFieldName(fieldPrefix, "badge_count_bronze"),
                "int32",
                true,
                description: null,
                defaultValue: null,
                textPadding: null,
                externalName: GetPropertyName(outsideGlobalState, outsideReadOptions, path, "bronze"));

            // Silver count, following the same pattern as bronze: the column name has the
            // badge_count_ stem and the external name is only the colour.
            this.AddField(
                outsideGlobalState,
                outsideReadOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                sqlTableAlias,
                sqlColumnAlias,
                singularTypeIdentifier,
                GetFieldName(fieldPrefix, "badge_count_silver"),
                "int32",
                true,
                description: null,
                defaultValue: null,
                textPadding: null,
                externalName: GetPropertyName(outsideGlobalState, outsideReadOptions, path, "silver"));

            // Gold count; the three colours together cover every badge property this method maps
            // from the nested object.
            this.AddField(
                outsideGlobalState,
                outsideReadOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                sqlTableAlias,
                sqlColumnAlias,
                singularTypeIdentifier,
                GetFieldName(fieldPrefix, "badge_count_gold"),
                "int32",
                true,
                description: null,
                defaultValue: null,
                textPadding: null,
                externalName: GetPropertyName(outsideGlobalState, outsideReadOptions, path, "gold"));
        }
    }
}
