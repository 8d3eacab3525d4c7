/*
 * Builds three kinds of data for the Moneybird provider: year folders for a document file tree, a
 * per-request context for writes, and flat rows from nested JSON. The year list runs from the
 * current year back to the administration's period start year, or over seven years when that start
 * is missing or unreadable. RequestContext holds the state of one write call and resolves each
 * needed value from filter keys first, then parameters, and otherwise fails with a translated
 * validation error. It also finds the administration id used to build and send the request.
 * FlattenLedgerEntries walks a ledger tree depth-first into level-tagged rows, and EnumerateRows
 * turns a parent row's child array into rows that carry the parent id and a position.
 */
using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

using Discretion;

using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Moneybird;

/// <summary>
/// Provider for Moneybird.
/// </summary>
public partial class MoneybirdProvider : JsonProviderFromHttpWithOAuthBase, IFileManagementProvider, IFileManagementWebAddressProvider
{
    private sealed partial class DocumentFileTreeSource : FileTreeSource
    {
        /// <summary>
        /// Yields year folders newest first. With current year Y and no usable start date, the
        /// start is Y - 7 + 1, so Y down to Y - 6 gives seven folders.
        /// </summary>
        private IEnumerable<FileTreeItem> EnumerateYears(FileTreeNode folder)
        {
            var currentYear = DateTime.Today.Year;
            var startYear   = currentYear - 7 + 1;

            // Reads period_start_date from the administration whose id matches the folder's
            // partition exactly, using case-sensitive ordinal comparison.
            var periodStartDate = JsonNodeHelpers.GetPropertyText(
                provider.Administrations.FirstOrDefault(j => string.Equals(JsonNodeHelpers.GetPropertyText(j, "id"), folder.Partition, StringComparison.Ordinal)),
                "period_start_date");

            // The first four characters are parsed as the year. A parsed year replaces the
            // seven-year default, so the list can be longer or shorter. Math.Min caps a future
            // year at the current one, which leaves a single folder.
            if (periodStartDate != null
                && periodStartDate.Length >= 4
                && int.TryParse(periodStartDate.Substring(0, 4), NumberStyles.Integer, CultureInfo.InvariantCulture, out var firstYear))
            {
                startYear = Math.Min(firstYear, currentYear);
            }

            for (var year = currentYear; year >= startYear; year--)
            {
                // Invariant culture keeps the folder name and Id as plain digits whatever the
                // current culture is.
                var yearText = year.ToString(CultureInfo.InvariantCulture);

                yield return new FileTreeItem(yearText, true, "Year")
                {
                    Id = yearText
                };
            }
        }
    }

    /// <summary>
    /// Holds the fixed inputs of one write request so that key, administration and path resolution
    /// all read the same keys, parameters and partition.
    /// </summary>
    private sealed class RequestContext
    {
        private readonly MoneybirdProvider provider;
        private readonly GlobalState       globalState;
        private readonly ExecutionOptions  executionOptions;
        private readonly SqlExecutionStep  sqlStep;
        private readonly TableDescriptor   relation;
        private readonly ObjectDefinition  objectDefinition;
        private readonly QueryObject       keys;
        private readonly ParameterList?    parameters;
        private readonly string?           partitionCode;

        internal RequestContext
        (MoneybirdProvider provider
       , GlobalState       globalState
       , ExecutionOptions  executionOptions
       , SqlExecutionStep  sqlExecutionStep
       , TableDescriptor   relation
       , ObjectDefinition  objectDefinition
       , QueryObject       keys
       , ParameterList?    values
       , string?           partitionCode)
        {
            this.provider         = provider;
            this.globalState      = globalState;
            this.executionOptions = executionOptions;
            this.sqlStep          = sqlExecutionStep;
            this.relation         = relation;
            this.objectDefinition = objectDefinition;
            this.keys             = keys;
            this.parameters       = values;
            this.partitionCode    = partitionCode;
        }

        internal MoneybirdProvider Provider => provider;

        internal GlobalState GlobalState => globalState;

        internal ExecutionOptions ExecutionOptions => executionOptions;

        internal SqlExecutionStep SqlStep => sqlStep;

        internal TableDescriptor Relation => relation;

        internal ObjectDefinition ObjectDefinition => objectDefinition;

        internal QueryObject Keys => keys;

        internal ParameterList? Parameters => parameters;

        internal string? PartitionCode => partitionCode;

        /// <summary>
        /// Compares names case-insensitively and returns false when there is no parameter list.
        /// </summary>
        internal bool HasParameter(string columnName) =>
            Parameters is not null &&
            Parameters.Any(j => string.Equals(j.Name, columnName, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// A non-empty filter value from the keys wins. An empty one counts as absent, so the
        /// parameter list is tried next. The result is null when the parameter is missing or its
        /// value is null.
        /// </summary>
        internal string? ResolveValue(string columnName)
        {
            var value = MoneybirdProvider.GetFilterValue(GlobalState, ExecutionOptions, Keys, columnName);
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }

            if (!HasParameter(columnName))
            {
                return null;
            }

            var parameterValue = Parameters!.GetValueOrDefault(GlobalState, ExecutionOptions, columnName);
            return parameterValue == null ? null : MoneybirdProvider.FormatParameterValue(GlobalState, ExecutionOptions, parameterValue);
        }

        /// <summary>
        /// The relation's TitleText names the key column, and a null TitleText means the relation
        /// cannot be written. If that column has no value, the provider's cache is looked up by
        /// relation and the row's own id, the same pair EnumerateRows passes to CacheIdMapping
        /// together with the parent id.
        /// </summary>
        internal string GetWriteKey()
        {
            var keyColumn = Relation.TitleText
                ?? throw CreateValidationError(
                    "fenladex_mbd_child_write_not_supported_par1",
                    "Moneybird does not allow to write {0}.",
                    Relation.TableName);

            var value = ResolveValue(keyColumn);
            if (string.IsNullOrEmpty(value))
            {
                value = Provider.LookupCachedId(Relation, ResolveValue("id"));
            }

            if (string.IsNullOrEmpty(value))
            {
                throw CreateValidationError(
                    "fenladex_mbd_column_required_par1",
                    "The column {0} is required to write this row.",
                    keyColumn);
            }

            return value;
        }

        /// <summary>
        /// Every error carries the same code itgenmbd024. The message template is translated by its
        /// code and then filled with the arguments.
        /// </summary>
        internal ValidationException CreateValidationError(string code, string messageTemplate, params object[] arguments) =>
            new(
                GlobalState,
                ExecutionOptions,
                "itgenmbd024",
                StringifyFormat.FormatSafe(MoneybirdProvider.Translate(GlobalState, ExecutionOptions, code, messageTemplate), arguments));

        /// <summary>
        /// Tries these sources in order: the administration_id column, a partition code other than
        /// DEFAULT, a single selected partition, then the only administration when nothing is
        /// selected. For example, two selected partitions and no column value lead to the error. An
        /// empty selection array is not null, so the single-administration fallback does not apply
        /// to it.
        /// </summary>
        internal string ResolveAdministrationId()
        {
            var value = ResolveValue("administration_id");
            if (string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(PartitionCode) && PartitionCode != "DEFAULT")
            {
                value = PartitionCode;
            }

            if (string.IsNullOrEmpty(value))
            {
                var selectedPartitionCodes = Provider.SelectedPartitionCodes;
                if (selectedPartitionCodes is { Length: 1 })
                {
                    value = selectedPartitionCodes[0];
                }
                else if (selectedPartitionCodes is null && Provider.Administrations.Count == 1)
                {
                    value = JsonNodeHelpers.GetPropertyText(Provider.Administrations[0], "id");
                }
            }

            if (string.IsNullOrEmpty(value))
            {
                throw CreateValidationError(
                    "fenladex_mbd_administration_required_par1",
                    "Name the administration to write {0} to in the column administration_id, or select one administration with use.",
                    Relation.TableName);
            }

            return value;
        }

        /// <summary>
        /// Only the administration id is escaped. For example, id 123 and path /contacts give
        /// /123/contacts.json.
        /// </summary>
        internal string BuildPath(string path)
        {
            return "/" + Uri.EscapeDataString(ResolveAdministrationId()) + path + ".json";
        }

        internal string ReplaceIdPlaceholder(string template, string columnName)
        {
            var value = ResolveValue(columnName);
            if (string.IsNullOrEmpty(value))
            {
                throw CreateValidationError(
                    "fenladex_mbd_column_required_par1",
                    "The column {0} is required to write this row.",
                    columnName);
            }

            // Replaces every {id} in the template with the escaped column value.
            return template.Replace("{id}", Uri.EscapeDataString(value));
        }

        internal JsonNode? SendRequest(string path, string httpMethod, JsonNode? body)
        {
            // Calls ResolveAdministrationId again, so sending fails with the same validation error
            // when no administration can be found. Caching is switched off through the provider's
            // disabled cache settings.
            return Provider.SendJsonRequest(
                GlobalState,
                ExecutionOptions,
                SqlStep,
                path,
                httpMethod,
                body,
                true,
                false,
                Provider.GetDisabledCacheSettings(GlobalState, ExecutionOptions),
                ObjectDefinition,
                Keys,
                Parameters,
                ResolveAdministrationId(),
                null);
        }
    }

    /// <summary>
    /// Emits the entry first, then recurses into its children with this entry's ledger account id
    /// as their parent and level + 1. For example, a level-0 entry with two children yields three
    /// rows. Items in children that are not objects are skipped.
    /// </summary>
    [SuppressMessage("ReSharper", "EnumeratedComparisonWithDistinctValuesInspection")]
    [SuppressMessage("ReSharper", "RedundantCast")]
    [SuppressMessage("ReSharper", "RedundantNameQualifier")]
    private static IEnumerable<JsonObject> FlattenLedgerEntries
    // node creation
    (string period
    , string side
    , string section
    , JsonObject entry
    , string? parentLedgerAccountId, int level)
    {
        var ledgerAccountId = JsonNodeHelpers.GetPropertyText(entry, "ledger_account_id");

        yield return new JsonObject
        {
            ["period"]               = period,
            ["side"]                 = side,
            ["section"]              = section,
            ["ledger_account_id"]    = ledgerAccountId,
            ["parent_ledger_account_id"]
                = parentLedgerAccountId,
            ["level"]                = level,
            ["value"]     = JsonNodeHelpers.GetPropertyText(entry, "value")
        };

        // A missing or non-array children property ends the recursion for this branch.
        if (entry["children"] is not JsonArray children)
        {
            yield break;
        }

        foreach (var child in children.OfType<JsonObject>())
        {
            foreach (var row in FlattenLedgerEntries(period, side, section, child, ledgerAccountId, level + 1))
            {
                yield return row;
            }
        }
    }

    /// <summary>
    /// Reads the child array from the parent-row property named by the relation's PluralLabel.
    /// Nothing is yielded when the label is null or the property is not an array.
    /// </summary>
    private IEnumerable<JsonObject> EnumerateRows
    // node flattening
    (global::Discretion.RequestContext join, JsonObject parentRow)
    {
        var relation = join.Settings;

        if (relation.PluralLabel is null)
        {
            yield break;
        }

        if (parentRow[relation.PluralLabel] is not JsonArray children)
        {
            yield break;
        }

        var parentId  = JsonNodeHelpers.GetPropertyText(parentRow, "id");
        var position  = 0;

        // Position counts every array element, including skipped non-objects, so it stays the
        // 1-based index in the source array. For example, [object, null, object] gives positions 1
        // and 3.
        foreach (var node in children.ToList())
        {
            position++;

            if (node is not JsonObject child)
            {
                continue;
            }

            // The clone keeps the added back-reference and position out of the parent row's own
            // array element.
            var enriched = (JsonObject) child.DeepClone();

            // When the relation names a back-reference column, the parent id is written into it
            // and the child-to-parent id pair is cached for a later GetWriteKey.
            if (relation.TitleText is { } backRef)
            {
                enriched[backRef] = parentId;
                CacheIdMapping(
                    relation,
                    JsonNodeHelpers.GetPropertyText(enriched, "id"),
                    parentId);
            }

            // Overwrites any position property the child already had.
            enriched["position"] = position;

            yield return NormalizeAnswerObject(join, relation, enriched);
        }
    }
}
