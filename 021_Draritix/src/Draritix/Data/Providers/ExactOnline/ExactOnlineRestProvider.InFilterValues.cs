/*
 * Resolves conditions on a column into the distinct key values of the matching rows in a related
 * lookup table, so the conditions can be expressed as a list of keys. The lookup table is found
 * from the catalog of the queried object plus the table name in the column descriptor. Its key
 * field and filter field are found by matching the descriptor's alternate and plain names. The
 * original conditions are moved onto the filter field and distinct keys are collected up to a cap.
 * Any failed step, or going over the cap, yields null. A separate iterator turns rows into Guid
 * keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ExactOnline
{
    public partial class ExactOnlineRestProvider
        :
            Draritix.Data.Providers.OData.ODataV2WithOAuthProviderBase,
            IDocumentManagement,
            IDataProvider,
            DrabeDexProvider,
            Draritix.Basics.IBasicProviderInfo,
            IDmlProvider
    {
        /// <summary>
        /// Lazily yields each row's primary key converted to a Guid. Rows lacking the column, or
        /// whose conversion returns null, are skipped rather than failing, so the output can be
        /// shorter than the input.
        /// </summary>
        private static IEnumerable<Guid> GetKeyGuids(GlobalState owner, ExecutionOptions executionOptions,
            IEnumerable<NamedArray> rows,
            string primaryKeyColumn)
        {
            foreach (var row in rows)
            {
                if (row.TryGetValue(primaryKeyColumn, out var primaryKey))
                {
                    var primaryKeyAsGuid = DataUtility.ConvertToGuid(owner, executionOptions, primaryKey);

                    if (primaryKeyAsGuid != null)
                    {
                        yield return primaryKeyAsGuid.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no key list can be built: unknown object, empty catalog, lookup
        /// without a select URL, unmatched fields, filter field not filterable server-side, null
        /// results, missing key column, or too many distinct values.
        /// </summary>
        private async Task<object[]> ValuesForInFilterForExistingGuidColumn_(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ColumnDescriptor site,
            string partitionCode,
            string fullQualifiedName,
            ParameterList parameters,
            CancellationToken cancellationToken)
        {
            var siteMatcher =
                new ColumnMatcher();

            siteMatcher.site = site;

            var meta =
                GetDataContainerMetadata(
                    owner,
                    executionOptions,
                    sqlExecutionStep);

            var odm =
                meta.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullQualifiedName);

            if (odm == null || String.IsNullOrEmpty(odm.CatalogName))
            {
                return null;
            }

            // The lookup table sits in the same catalog as the queried object; catalog X with
            // table name Y gives "X.Y".
            var primaryKeyName = $"{odm.CatalogName}.{siteMatcher.site.Descriptor.TableName}";

            if (meta.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, primaryKeyName) is not ODataObjectDefinition primaryKeyDataContainer ||
                String.IsNullOrEmpty(primaryKeyDataContainer.ServiceUrlForSelect))
            {
                return null;
            }

            var primaryKeyFields =
                GetFieldsForObject(owner, executionOptions, sqlExecutionStep, primaryKeyName);

            // The returned values come from the field matching the alternate name, while the
            // conditions are applied to the field matching the plain name.
            var guidField =
                primaryKeyFields
                    .Fields
                    .FirstOrDefault(
                        siteMatcher.MatchesAlternateName);

            var textField =
                primaryKeyFields
                    .Fields
                    .FirstOrDefault(
                        siteMatcher.MatchesName);

            if (guidField == null ||
                textField == null ||
                !textField.CanFilterServerSide)
            {
                return null;
            }
            
            // The cap on distinct values is 20 when the descriptor's AlternateName flag is set,
            // otherwise 100.
            var preferredLimit =
                siteMatcher.site.AlternateName
                    ? 20
                    : 100;

            var maxDistinctValues =
                preferredLimit;

            var sourceQuery =
                new FilterGroup(
                        owner,
                        executionOptions,
                        LogicalOperator.And);

            var isFirst = true;

            // Each original condition is rebuilt against the lookup's filter field with a
            // normalized operator, passing And for the first and Or for every later one. With no
            // conditions the group stays empty, so the lookup is queried unfiltered but is still
            // bounded by the row cap.
            foreach (var filter in siteMatcher.site.Filters)
            {
                sourceQuery.Add(
                    owner,
                    executionOptions,
                    new SimpleFilter(
                        owner,
                        executionOptions,
                        textField,
                        NormalizeCompareOperator(filter.CompareOperator),
                        filter.Value,
                        filter.Value2,
                        isFirst
                            ? LogicalOperator.And
                            : LogicalOperator.Or,
                        null,
                        EquationOperation.None,
                        null));

                isFirst = false;
            }

            var q =
                new QueryObject();
            
            q
                .AddFilterGroup(
                    sourceQuery);
            
            q.SelectFields =
                new DatabaseColumnList
                {
                    guidField,
                    textField
                };
            
            // One row beyond the cap is requested so an overflow shows without reading the whole
            // table. With a cap of 100, up to 101 rows return, and 101 distinct values trip the
            // check below.
            q.MaximumNumberOfRows =
                maxDistinctValues + 1;
                      
            var results =
                FetchYieldUnfiltered(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        new DynamicEntityFieldCollection(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            primaryKeyDataContainer),
                        q,
                        parameters,
                        false,
                        false,
                        0,
                        false)
                    .Item2;

            if (results == null)
            {
                return null;
            }

            // The key column is found in the result by the descriptor's KeyColumnName, compared
            // case-insensitively. The index stays -1 when nothing matches.
            var columnIndex =
                -1;

            for (var fieldIndex = 0;
                 fieldIndex < results.Fields.Count;
                 fieldIndex++)
            {
                var column =
                    results.Fields[fieldIndex];

                if (String.Equals(column.Name, siteMatcher.site.Descriptor.KeyColumnName, StringComparison.OrdinalIgnoreCase))
                {
                    columnIndex =
                        fieldIndex;

                    break;
                }
            }

            if (columnIndex < 0)
            {
                return null;
            }

            var uniqueGuids =
                new HashSet<object>();

            foreach (var partitionSegment in results.Data)
            {
                await foreach (var result in partitionSegment.Data.WithCancellation(cancellationToken).ConfigureAwait(false))
                {
                    // A row shorter than the found index counts as null instead of throwing.
                    var id =
                        columnIndex < result.Length
                            ? result[columnIndex]
                            : null;

                    if (id != null &&
                        !(id is DBNull))
                    {
                        // The set ignores repeated keys, so duplicate rows do not count toward the
                        // cap.
                        uniqueGuids.Add(
                            id);

                        // Going over the cap drops the whole key list. The trace records that the
                        // filter is sent as asked.
                        if (uniqueGuids.Count > maxDistinctValues)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Filter on '{siteMatcher.site.Descriptor.ColumnName}' of '{fullQualifiedName}' in division {partitionCode} sent as asked, since more than {maxDistinctValues:N0} rows of '{primaryKeyName}' qualify.", "itgeneor941", LoggingLevel.Debug, parameter1: siteMatcher.site.Descriptor.ColumnName, parameter2: Name, parameter3: fullQualifiedName, partition: partitionCode);

                            return null;
                        }
                    }
                }
            }

            // The order of the returned keys follows set enumeration and is not guaranteed to
            // match row order.
            return
                uniqueGuids.ToArray();
        }
    }
}
