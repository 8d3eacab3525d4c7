/*
 * Streams the rows of one cached partition while checking that the first row carries the expected
 * MD5 fingerprint. It first checks its inputs and works out how many trailing key columns (id or
 * fingerprint) the result set ends with. It then finds where the fingerprint column sits in each
 * row. A mismatch on the first row registers an event log, sets the table partition version's
 * state and logs fingerprints, then throws a DraritixSqlException that carries diagnostic data.
 * Otherwise every row is yielded with those trailing key columns cut off.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider
        : GenericServiceDataProvider
    {
        /// <summary>
        /// As an async iterator, none of the body runs at call time, so the argument checks below
        /// throw only when the caller starts enumerating.
        /// </summary>
        private async IAsyncEnumerable<ISparseArray> ValidateFingerprintAsync(
            GlobalState     owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep     sqlExecutionStep,
            SparseArrayPool      sparseArrayPool,
            YieldedResultSet     resultSet,
            string               expectedFingerprintMd5,
            DcTablePartitionVersion tablePartitionVersion,
            [EnumeratorCancellation] CancellationToken cancellationToken = default(CancellationToken))
        {
            if (tablePartitionVersion == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch624", "Missing table partition version.");
            }

            if (resultSet == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch625", "Missing result set.");
            }

            if (String.IsNullOrEmpty(expectedFingerprintMd5))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch626", "Missing expected finger print MD5.");
            }

            // Data holds one entry per partition, and exactly one is accepted; zero and more than
            // one fail with different error codes.
            int resultSetCount = resultSet.Data.Length;
            if (resultSetCount < 1)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch621", "Expecting a single partition to validate. No partitions provided.");
            }

            if (resultSetCount > 1)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch622", $"Expecting a single partition to validate. {resultSetCount:N0} partitions provided.");
            }

            // Only the last two field positions are examined, so a key column elsewhere stays in
            // the output. For fields [A, B, id, fingerprint] the count becomes 2, for [A,
            // fingerprint] it becomes 1, and for [A, B] it stays 0.
            int columnRemoveCount           = 0;

            var keyColumnNames = new[] { WantedFactDcIdColumnName(), WantedFactDcFingerprintColumnName() };

            if (resultSet.Fields.Count > 0 && keyColumnNames.Contains(resultSet.Fields[resultSet.Fields.Count - 1].Name))
            {
                columnRemoveCount++;
            }

            if (resultSet.Fields.Count > 1 && keyColumnNames.Contains(resultSet.Fields[resultSet.Fields.Count - 2].Name))
            {
                columnRemoveCount++;
            }

            bool   firstRow                 = true;
            // A null lookup result means the fingerprint column is absent and is turned into an
            // error; otherwise its Position is the index used to read the fingerprint from each
            // row.
            DatabaseColumn fingerPrintDatabaseColumnDefinition = resultSet.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, WantedFactDcFingerprintColumnName(), true);
            int            fingerPrintPosition;

            if (fingerPrintDatabaseColumnDefinition != null)
            {
                fingerPrintPosition = fingerPrintDatabaseColumnDefinition.Position;
            }
            else
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch398", $"Could not find field '{WantedFactDcFingerprintColumnName()}' in target data set.");
            }

            // The cancellation token is attached to the source enumeration, so cancelling stops
            // reading further rows of the partition.
            await foreach (var one in resultSet.Data[0].Data.WithCancellation(cancellationToken).ConfigureAwait(false))
            {
                // Only the first row's fingerprint is compared; every later row is yielded without
                // a check.
                if (firstRow)
                {
                    string foundFingerPrint = DataBasicUtility.ConvertToString(owner, executionOptions, one[fingerPrintPosition]);

                    firstRow = false;
                    // The comparison is exact string equality, so the same hex digits in a
                    // different letter case count as a mismatch.
                    if (foundFingerPrint != expectedFingerprintMd5)
                    {
                        const string erc397        = "itgendch397";
                        string       message       = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch397_user_message_par3").FormatSafe(tablePartitionVersion.Label, foundFingerPrint, expectedFingerprintMd5);
                        string       hint          = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch397_hint");

                        // The finally block builds and throws the exception whether or not the
                        // logging steps succeed. If any Validate call or logging step throws, the
                        // exception thrown from finally replaces that one.
                        try
                        {
                            // Each level of the chain from partition version to table, table
                            // partition and partition is validated before its identifiers are read
                            // into the event log.
                            tablePartitionVersion.Validate(owner, executionOptions);

                            DcTablePartition        tablePartition      = tablePartitionVersion.TablePartition;     

                            tablePartition.Validate(owner, executionOptions);

                            DcTable         table         = tablePartition.Table;

                            table.Validate(owner, executionOptions);

                            DcPartition partition = tablePartition.Partition;

                            partition.Validate(owner, executionOptions);

                            var dcEventLog = new DcEventLog(owner, executionOptions, erc397, message, dcrId: table.DcrId, tbeId: table.Id, tpnId: tablePartitionVersion.Id, tptId: tablePartition.Id, ptnId: partition.Id, tpnLabel: tablePartitionVersion.Label);
                            
                            // Possible corruption, so always log.
                            RegisterEventLog(owner, executionOptions, sqlExecutionStep, dcEventLog, false);

                            // The version's state is set with the same error code and message as
                            // the event log, so both records of the mismatch agree.
                            SetTablePartitionVersionState(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                erc397,
                                message,
                                tablePartitionVersion,
                                'O',
                                null
                            );

                            LogFingerPrints(owner, executionOptions, sqlExecutionStep);
                        }
                        finally
                        {
                            var translatedEx = new DraritixSqlException(owner, executionOptions, erc397, message, hint);

                            translatedEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-validate-finger-print-column-name", fingerPrintDatabaseColumnDefinition.Name);
                            translatedEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-validate-finger-print-column-position", fingerPrintPosition);
                            translatedEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-validate-finger-print-column-remove-count", columnRemoveCount);
                            translatedEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-validate-finger-print-table-partition-version-label", tablePartitionVersion.Label);

                            // The chain is read again here with null checks because the try block
                            // may have failed before those objects were validated.
                            DcTablePartition tablePartition = tablePartitionVersion.TablePartition;

                            if (tablePartition != null)
                            {
                                DcTable table = tablePartition.Table;

                                translatedEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-validate-finger-print-data-container-name", table?.DataContainer?.Name);
                                translatedEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-validate-finger-print-table-name",               table?.FullQualifiedName);
                                translatedEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-validate-finger-print-partition-name",          tablePartition.Partition?.Name);
                            }

                            // Expected and actual fingerprints are both attached so the mismatch
                            // can be inspected from the exception alone.
                            translatedEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-validate-finger-print-expected", expectedFingerprintMd5);
                            translatedEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-validate-finger-print-actual",   foundFingerPrint);

                            // The license contract code is added through a null-conditional, so a
                            // missing license info yields a null entry rather than a second
                            // exception.
                            LicenseInfo licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);
                            translatedEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-validate-finger-license-contract-code", licenseInfo?.LicenseContractCode);

                            throw translatedEx;
                        }
                    }
                }

                // Each row is passed on with the counted trailing key columns removed, using the
                // supplied pool; this includes the first row once its fingerprint has matched.
                yield return one.RemoveLastColumns(owner, executionOptions, sparseArrayPool, columnRemoveCount);
            }
        }
    }
}
