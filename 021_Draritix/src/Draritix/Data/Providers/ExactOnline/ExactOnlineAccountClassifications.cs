/*
 * Caches account classifications by division and looks one up by ID. The first lookup for a
 * division fetches the ID, Code and Description of all that division's classifications through the
 * backing provider and keeps them in a per-division dictionary. Later lookups for that division
 * read the dictionary without fetching again. A failed fetch leaves no entry, so the next lookup
 * for that division tries again.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Process-wide cache of the account classifications per division, the twin of ExactOnlineGlAccounts
    /// (declared by no file; written from the combined provider's calls).
    /// </summary>
    public class ExactOnlineAccountClassifications
    {
        /// <summary>
        /// Concurrency level 2 and initial capacity 4. Storing a Lazy rather than the result keeps
        /// GetOrAdd cheap, while the fetch itself runs once per stored entry.
        /// </summary>
        private readonly ConcurrentDictionary<int, Lazy<ExactOnlineDivisionAccountClassifications>> accountClassifications =
            new ConcurrentDictionary<int, Lazy<ExactOnlineDivisionAccountClassifications>>(2, 4);

        /// <summary>
        /// Gets the account classification of the division; null when the division has no classification with that ID.
        /// </summary>
        public ExactOnlineDivisionAccountClassification GetAccountClassificationInformationById(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IDmlProvider backingProvider,
            int divisionNumber,
            Guid accountClassificationId,
            SqlExecutionStep sqlExecutionStep)
        {
            // GetOrAdd may build a Lazy that loses the race and is discarded, but that Lazy is
            // never evaluated, so only the stored one fetches. The closure captures the owner,
            // options and step of the caller that created the entry, and the fetch uses those.
            var divisionAccountClassifications =
                accountClassifications.GetOrAdd(
                    divisionNumber,
                    i => new Lazy<ExactOnlineDivisionAccountClassifications>(
                        () => FetchDivisionAccountClassifications(owner, executionOptions, backingProvider, divisionNumber, sqlExecutionStep),
                        LazyThreadSafetyMode.ExecutionAndPublication));

            ExactOnlineDivisionAccountClassifications loaded;

            try
            {
                // ExecutionAndPublication runs the fetch only once even when several threads read
                // Value together, and it caches an exception as well. Removing the entry on
                // failure is what stops that cached exception from being rethrown to every later
                // lookup.
                loaded = divisionAccountClassifications.Value;
            }
            catch (Exception)
            {
                // A failed load is not kept: only this entry is removed, so the next lookup loads again.
                ((ICollection<KeyValuePair<int, Lazy<ExactOnlineDivisionAccountClassifications>>>)accountClassifications)
                    .Remove(new KeyValuePair<int, Lazy<ExactOnlineDivisionAccountClassifications>>(divisionNumber, divisionAccountClassifications));

                throw;
            }

            loaded.AccountClassifications.TryGetValue(accountClassificationId, out var result);

            return result;
        }

        /// <summary>
        /// Fetches the account classifications of a division from the backing provider.
        /// </summary>
        private ExactOnlineDivisionAccountClassifications FetchDivisionAccountClassifications(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IDmlProvider backingProvider,
            int divisionNumber,
            SqlExecutionStep sqlExecutionStep)
        {
            var result = new ExactOnlineDivisionAccountClassifications { DivisionNumber = divisionNumber };

            EntityFieldCollection metadataProvider = new DynamicEntityFieldCollection("ExactOnlineREST.CRM.AccountClassifications", null, null, null, null);

            DatabaseColumnList databaseColumns = new DatabaseColumnList();
            int p = 0;
            // All three columns are requested as strings; each row's ID is converted to a Guid
            // further down.
            foreach (string name in new[] { "ID", "Code", "Description" })
            {
                databaseColumns.Add(new DatabaseColumn(owner, executionOptions, p++, name, "string", "varchar2"));
            }

            QueryObject queryObject = new QueryObject();
            // Restricts the rows to the requested division.
            queryObject.AddFilter(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "division", "int32", "number"), CompareOperator.Equals, divisionNumber);
            queryObject.SelectFields = databaseColumns;

            // Also limits the partitions to that one division and sets
            // ForcePartitionsOutOfContext, e.g. division 123 gives the partition list { "123" }.
            ExecutionOptions executionOptionsDerived =
                new ExecutionOptions(executionOptions, nameof(FetchDivisionAccountClassifications))
                {
                    Partitions = new[] { divisionNumber.ToString() },
                    ForcePartitionsOutOfContext = true
                };

            var fetched = backingProvider.Fetch(owner, executionOptionsDerived, sqlExecutionStep, metadataProvider, queryObject, null, false, false, 0, false);

            // A non-success status or a null result throws. The exception passes out through Value
            // to the catch in the caller, which removes the entry.
            if (!fetched.ResultStatus.IsSuccessState() || fetched.Result == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgeneog001", $"Could not fetch '{metadataProvider.FullQualifiedName}'. Invalid result status '{fetched.ResultStatus}'.");
            }

            int positionId = fetched.Result.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "ID");
            int positionCode = fetched.Result.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "Code");
            int positionDescription = fetched.Result.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "Description");

            foreach (var dataRow in fetched.Result.Data)
            {
                // Rows for which ConvertToGuid gives no value are skipped without an error.
                Guid? rowId = DataUtility.ConvertToGuid(owner, executionOptions, dataRow[positionId]);

                if (rowId.HasValue)
                {
                    // Indexer assignment, so a later row with the same ID replaces the earlier one
                    // instead of throwing.
                    result.AccountClassifications[rowId.Value] =
                        new ExactOnlineDivisionAccountClassification
                        {
                            Id = rowId.Value,
                            Code = DataUtility.ConvertToString(owner, executionOptions, dataRow[positionCode]),
                            Description = DataUtility.ConvertToString(owner, executionOptions, dataRow[positionDescription])
                        };
                }
            }

            return result;
        }
    }
}
