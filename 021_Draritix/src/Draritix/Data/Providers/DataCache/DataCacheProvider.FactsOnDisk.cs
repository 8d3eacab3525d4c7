/*
 * Turns cached facts on disk back into result sets, deletes cached fact files, and builds the
 * keys, fingerprints and column lists those files depend on. ReadFactsFromDisk reads the file and
 * logs the read. Depending on its flags, it then decrypts with a key from GetEncryptionKey,
 * decompresses, parses JSON and moves every value to its column's position in the requested field
 * list. DeleteFactsCacheFiles deletes the file of each table partition version and bumps the
 * FactsDeleteCacheFilesCount counter. DetermineFingerPrint and LogFingerPrints share the
 * fingerPrintCache dictionary, and both touch it only under a lock on that dictionary.
 * BuildFactFields and GetObjectColumns produce the column definitions for fact tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider
    {
        #region Private methods

        /// <summary>
        /// Collects the names of the identity, fingerprint, audit, origin, sourcing and partition
        /// columns of a fact row into a set. Duplicates collapse silently, because a collection
        /// initializer on a HashSet calls Add, which returns false for an existing entry instead of
        /// throwing.
        /// </summary>
        private HashSet<string> GetFingerPrintSources(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // The returned set has no order, so callers can only test membership and must not rely
            // on position.
            return new HashSet<string>
            {
                WantedFactDcIdColumnName(),
                WantedFactDcFingerprintColumnName(),
                GetDateCreatedColumnName(owner, executionOptions),
                GetCreatedByColumnName(owner, executionOptions),
                GetCreatedAtColumnName(owner, executionOptions),
                GetSessionCreatedColumnName(owner, executionOptions),
                WantedFactDcTpnColumnName(),
                GetTransactionCreatedColumnName(owner, executionOptions),
                GetDateModifiedColumnName(owner, executionOptions),
                GetModifiedByColumnName(owner, executionOptions),
                GetModifiedAtColumnName(owner, executionOptions),
                GetSessionModifiedColumnName(owner, executionOptions),
                GetTransactionModifiedColumnName(owner, executionOptions),
                GetOrigSystemGroupColumnName(owner, executionOptions),
                GetOrigSystemReferenceColumnName(owner, executionOptions),
                WantedFactSourcingDateColumnName(),
                WantedFactSourcingDistanceColumnName(),
                WantedFactDcPtnColumnName(),
            };
        }

        /// <summary>
        /// Turns one cached facts file into a result set whose columns follow the order of fields.
        /// The compress and encrypt flags must describe how the stored bytes were produced, because
        /// the steps run as read, decrypt, decompress, parse and remap.
        /// </summary>
        private ResultSet ReadFactsFromDisk(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            DcTablePartitionVersion tablePartitionVersion,
            string diskCacheFileNamePath,
            DatabaseColumnDefinitionCollection fields,
            bool compressFactsInDiskCache,
            bool encryptFactsInDiskCache)
        {
            // Starts as null so the finally block can log a null length when the read throws
            // before assigning.
            byte[] fileContents = null;
            // Holds any read exception so the finally block can pass it to the read registration.
            Exception problem = null;

            try
            {
                // Because ignoreError is set, the code after this call does not assume bytes were
                // returned and checks for null before using them.
                fileContents = FileBasicUtility.ReadAllBytesFromFile(
                    owner,
                    executionOptions,
                    diskCacheFileNamePath,
                    FileShare.Read,
                    ignoreError: true);
            }
            catch (Exception e)
            {
                // The exception is recorded for the log, then rethrown with a bare throw so the
                // original stack trace is kept.
                problem = e;
                throw;
            }
            finally
            {
                // Runs on success and on failure alike, so every attempt to read a cache file is
                // registered together with its byte count or its exception.
                ManagedFilesUtility.RegisterRead(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    CreateFileContext(owner, executionOptions, "itgendci442"),
                    diskCacheFileNamePath,
                    fileContents?.Length,
                    null,
                    problem,
                    Name,
                    DataContainerId,
                    DataContainerAlias,
                    tablePartitionVersion.TablePartition?.Partition?.Name,
                    null,
                    null,
                    tablePartitionVersion.TablePartition?.Table?.FullQualifiedName, null);
            }

            /*
             * Decrypt.
             */

            byte[] preCompressContents;

            // Decryption runs before decompression, so a file with both flags set must hold
            // encrypted compressed bytes.
            if (encryptFactsInDiskCache)
            {
                // Only the encrypted path checks for null here. On the plain path a null value is
                // passed on and caught later by the payload check.
                if (fileContents == null)
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendci431",
                        "Missing file contents.");
            
                // The raw file bytes are decoded into an AES tuple, and the key is rebuilt from
                // the partition instead of being read from the file.
                AesTuple aesTuple     = AesTuple.Decode(owner, executionOptions, fileContents, $"facts cache");
                byte[]   key          = GetEncryptionKey(owner, executionOptions, sqlExecutionStep, tablePartitionVersion);
                preCompressContents   = StrongAsymmetricKey.DecryptAesLongMessageToBytes(owner, executionOptions, aesTuple, key);
            }
            else
            {
                preCompressContents = fileContents;
            }

            /*
             * Decompress.
             */

            byte[] postCompressContents;

            // When compression is off, the bytes from the previous step are used as the JSON
            // payload unchanged.
            if (compressFactsInDiskCache)
            {
                postCompressContents = CompressionUtility.DecompressBytes(owner, executionOptions, preCompressContents);
            }
            else
            {
                postCompressContents = preCompressContents;
            }

            // Catches a file that returned no bytes with both flags off, and a decompression that
            // produced null.
            if (postCompressContents == null)
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendci432",
                    "Missing JSON payload.");

            /*
             * Deserialize.
             */

            var  jsonDataSet     = EncodingUtility.Utf8NoBom.GetString(postCompressContents);
            // The payload is read as UTF-8 without a byte order mark before it is parsed into a
            // result set.
            var  resultSetFromDb = ResultSet.FromJsonDataSet(owner, executionOptions, jsonDataSet);

            if (resultSetFromDb is null)
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendci433",
                    "Missing result set.");

            // Maps each column's position in the cached file, found by name, to its position in
            // the requested fields. With cached columns A, B, C and requested C at 0 and A at 1,
            // the mapping is {2→0, 0→1}, and B is dropped.
            var positionMapping =
                fields.ToDictionarySafe(
                    owner, executionOptions,
                    c =>
                        resultSetFromDb.Fields.GetPositionByColumnNameSafe(
                            owner, executionOptions, c.Name),
                    c => c.Position);

            /*
             * Mapping
             */

            var mappedValueRowsInDb = new List<ISparseArray>(resultSetFromDb.Data.Count);
            // Rows are created through the pool from executionOptions, so the remapped arrays may
            // reuse pooled instances.
            var objectPool = executionOptions.GetSparseArrayObjectPool();

            // Builds one new row for each cached row, so the row count and row order stay the same
            // as in the file.
            foreach (var valuesInDb in resultSetFromDb.Data)
            {
                // The new row gets the same capacity as the cached row, not the number of
                // requested fields.
                var remapped = SparseArray.CreateWithPooling(
                    owner,
                    executionOptions,
                    valuesInDb.Capacity,
                    objectPool);

                // Only positions that hold a value are visited, so empty cells stay empty in the
                // remapped row.
                foreach (var positionInDb in valuesInDb.GetUsedPositions())
                {
                    // A cached column that has no entry in the mapping is skipped, so columns that
                    // were not requested never reach the result.
                    if (positionMapping.TryGetValue(positionInDb, out int newPosition))
                    {
                        remapped[newPosition] = valuesInDb[positionInDb];
                    }
                }

                // Rows are appended in file order. The list was pre-sized to the cached row count,
                // so it does not grow during the loop.
                mappedValueRowsInDb.Add(remapped);
            }

            /*
             * Package as result set with new fields.
             */

            ResultSet resultSetWithAuditFields =
                new ResultSet(owner, executionOptions, Manager, "itgendci368", QueryTreeType.ProviderInformationSchemaQuery)
                {
                    Fields = new DatabaseColumnDefinitionCollection(owner, executionOptions, fields.Fields),
                    Data = mappedValueRowsInDb
                };
            // The returned set carries a copy of the requested field definitions and the remapped
            // rows. The cached file's own field list is discarded.
            return resultSetWithAuditFields;
        }


        /// <summary>
        /// Returns the number of deleted files.
        /// </summary>
        
        private int DeleteFactsCacheFiles(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IEnumerable<DcTablePartitionVersion> tablePartitionVersions
            )
        {
            // Counts one deletion for each version processed. If a later version throws, the files
            // already deleted stay deleted and stay counted.
            int result = 0;
            foreach (var tablePartitionVersion in tablePartitionVersions)
            {
                // Validation comes before the path is read, so an invalid version throws before
                // any file is touched.
                tablePartitionVersion.Validate(owner, executionOptions);

                // An empty or null path stops the whole loop with an exception instead of skipping
                // that version.
                if (string.IsNullOrEmpty(tablePartitionVersion.DataFileNamePath))
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendci434",
                        "Data file name path not set.");

                // Partition and table names are read through null-conditional access, so missing
                // parts reach the delete as null and do not throw here.
                ManagedFilesUtility.DeleteFile(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    CreateFileContext(owner, executionOptions, "itgendci444"),
                    tablePartitionVersion.DataFileNamePath,
                    Name,
                    DataContainerId,
                    DataContainerAlias,
                    tablePartitionVersion?.TablePartition?.Partition?.Name,
                    null,
                    null,
                    tablePartitionVersion?.TablePartition?.Table?.FullQualifiedName, null
                );

                // Raises both the local return value and the instance counter
                // FactsDeleteCacheFilesCount, which keeps a total across calls.
                result++;
                FactsDeleteCacheFilesCount++;
            }

            return result;
        }

        /// <summary>
        /// Every facts file gets the same context: the pool identity from executionOptions, the
        /// DataCacheFacts type and a permanent life cycle named "data-cache-facts". Only the label
        /// differs, so a read (itgendci442) can be told apart from a delete (itgendci444).
        /// </summary>
        private static ManagedFileContext CreateFileContext(GlobalState owner, ExecutionOptions executionOptions, string manualLabel)
        {
            return new ManagedFileContext(
                owner,
                executionOptions,
                executionOptions.PoolIdentityId,
                manualLabel,
                ManagedFileTypes.DataCacheFacts,
                new ManagedFileLifeCycle(
                    owner,
                    executionOptions,
                    "data-cache-facts", 
                    ManagedFileLifeCycleTypes.Permanent)
                );
        }

        /// <summary>
        /// Derives the AES key from _draritixThumbprintFingerPrint plus the container name and the
        /// partition name. All table partition versions and tables of the same partition in one
        /// container therefore share one key.
        /// </summary>
        private byte[] GetEncryptionKey(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            DcTablePartitionVersion tablePartitionVersion
            )
        {
            // Each link from version to partition, table, partition and container is validated
            // before its members are used in the key.
            tablePartitionVersion.Validate(owner, executionOptions);
            DcTablePartition tablePartition = tablePartitionVersion.TablePartition;
            tablePartition.Validate(owner, executionOptions);
            DcTable table = tablePartition.Table;
            table.Validate(owner, executionOptions);
            DcPartition partition = tablePartition.Partition;
            partition.Validate(owner, executionOptions);
            DcDataContainer dataContainer = table.DataContainer;
            dataContainer.Validate(owner, executionOptions);

            string checksum = Encryption.DetermineChecksum(owner, executionOptions, _draritixThumbprintFingerPrint + dataContainer.Name + partition.Name);
            // Takes the first 16 characters of the checksum and encodes them as UTF-8. For ASCII
            // characters this gives a 16-byte key. A checksum shorter than 16 characters makes
            // Substring throw.
            var    keyAsAscii = EncodingUtility.Utf8NoBom.GetBytes(checksum.Substring(0, 16));
            return keyAsAscii;
        }

        /// <summary>
        /// Returns a checksum of container name, connection token and license contract code, cut to
        /// maximumLength and cached for each key. maximumLength is not part of the cache key, so a
        /// later call with another length gets the value stored by the first call.
        /// </summary>
        private string DetermineFingerPrint(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string dataContainerName,
            string connectionToken,
            int maximumLength
            )
        {
            var licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);
            // With no license info, the contract code is null and concatenates as empty. For
            // example, "sales", "tok" and no license give the key "sales#tok#".
            var key         = dataContainerName + "#" + connectionToken + "#" + licenseInfo?.LicenseContractCode;

            // The first lookup runs without the lock. If it misses, the value is looked up again
            // under the lock, so two threads cannot compute and add the same key twice.
            if (!fingerPrintCache.TryGetValue(key, out string result))
            {
                lock (fingerPrintCache)
                {
                    if (!fingerPrintCache.TryGetValue(key, out result))
                    {
                        result = Encryption.DetermineChecksum(owner, executionOptions, key);
                        // The checksum is truncated before it is cached and logged, so every later
                        // hit returns the shortened value.
                        result = result.Truncate(maximumLength);

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Register new finger print '{result}' for '{key}'.",
                            "itgendci151");

                        // Adding under the lock keeps this in step with LogFingerPrints, which
                        // enumerates the same dictionary under the same lock.
                        fingerPrintCache.AddSafe(owner, executionOptions, key, result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Writes every cached fingerprint entry to the trace. The header line appears only when
        /// there is at least one entry, so an empty cache writes nothing.
        /// </summary>
        private void LogFingerPrints(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Holding the lock stops DetermineFingerPrint from adding entries while the dictionary
            // is being enumerated.
            lock (fingerPrintCache)
            {
                bool knownFingerPrintsFirstTime = true;

                foreach (var kvp in fingerPrintCache)
                {
                    if (knownFingerPrintsFirstTime)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Known finger prints:",
                            "itgendci152");
                        knownFingerPrintsFirstTime = false;
                    }

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Fingerprint '{kvp.Key}' for '{kvp.Value}'.",
                        "itgendci153");
                }
            }
        }

        /// <summary>
        /// Returns the given sequence itself without wrapping it, so rows are neither copied nor
        /// filtered.
        /// </summary>
        private IAsyncEnumerable<ISparseArray> PassThroughRows(IAsyncEnumerable<ISparseArray> output)
        {
            return output;
        }

        /// <summary>
        /// Builds the fact table's field list from the base columns and then appends four audit
        /// columns in a fixed order: identity, fingerprint, then the two partition number columns.
        /// </summary>
        private EntityFieldCollection BuildFactFields(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            DcTable table,
            IEnumerable<DatabaseColumn> baseFields
            )
        {
            table.Validate(owner, executionOptions);

            // Checks for a backing provider before any field collection is created, so a missing
            // provider fails before any columns are built.
            RequireBackingProvider(owner, executionOptions, sqlExecutionStep);
            // The identity column name is passed along with the base fields when the collection is
            // created.
            var auditFields = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, table.FactsTableName, baseFields, WantedFactDcIdColumnName());

            /*
                * Audit fields
                */
            auditFields.Add(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    auditFields.Count,
                    WantedFactDcIdColumnName(),
                    "decimal",
                    "number",
                    null,
                    false,
                    null,
                    null,
                    null,
                    15,
                    0,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    false,
                    false,
                    false,
                    false,
                    null,
                    null,
                    null,
                    null,
                    false,
                    false,
                    false,
                    false,
                    false,
                    false,
                    0,
                    TextPadding.Right)
            );
            // Each audit column takes the current count as its position, so it lands right after
            // the columns added before it. The fingerprint column is a string with the value 30 in
            // the slot where the numeric columns have null.
            auditFields.Add(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    auditFields.Count,
                    WantedFactDcFingerprintColumnName(),
                    "string",
                    "varchar2",
                    30,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    false,
                    false,
                    false,
                    false,
                    null,
                    null,
                    null,
                    null,
                    false,
                    false,
                    false,
                    false,
                    false,
                    false,
                    0,
                    TextPadding.Right)
            );
            // Same numeric shape as the identity column, with 15 and 0 in the same argument slots.
            auditFields.Add(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    auditFields.Count,
                    WantedFactDcTpnColumnName(),
                    "decimal",
                    "number",
                    null,
                    false,
                    null,
                    null,
                    null,
                    15,
                    0,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    false,
                    false,
                    false,
                    false,
                    null,
                    null,
                    null,
                    null,
                    false,
                    false,
                    false,
                    false,
                    false,
                    false,
                    0,
                    TextPadding.Right)
            );
            // The last audit column, so it ends up at the highest position in the returned
            // collection.
            auditFields.Add(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    auditFields.Count,
                    WantedFactDcPtnColumnName(),
                    "decimal",
                    "number",
                    null,
                    false,
                    null,
                    null,
                    null,
                    15,
                    0,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    false,
                    false,
                    false,
                    false,
                    null,
                    null,
                    null,
                    null,
                    false,
                    false,
                    false,
                    false,
                    false,
                    false,
                    0,
                    TextPadding.Right)
            );

            return auditFields;
        }

        /// <summary>
        /// Returns the cached object's own fields when there are any. Otherwise it asks the data
        /// container for the object's metadata and takes the fields of the first entry returned.
        /// </summary>
        private DatabaseColumnDefinitionCollection GetObjectColumns(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ObjectDefinition dataCacheObject,
            IDataProvider dataContainer
        )
        {
            DatabaseColumnDefinitionCollection resultFields;

            var fieldsFromToBeCachedObject = dataCacheObject.GetFields(owner, executionOptions, sqlExecutionStep);
            // A null field list and an empty one both lead to the metadata lookup.
            if (fieldsFromToBeCachedObject != null && fieldsFromToBeCachedObject.Count > 0)
            {
                resultFields = fieldsFromToBeCachedObject;
            }
            else
            {
                /*
                    * Fetch from remote off-line fact metadata.
                    */
                string fullQualifiedObjectName = dataCacheObject.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                // Looks up metadata by the fully qualified object name. The fifth argument is
                // passed as false.
                var metadataForFact = dataContainer.GetObjectMetadata(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    fullQualifiedObjectName,
                    false);

                // A failed status or a null result stops the lookup with an exception that names
                // the object and the status.
                if (!metadataForFact.Item1.IsSuccessState() || metadataForFact.Item2 == null)
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch032",
                        $"Could not fetch '{fullQualifiedObjectName}'. Invalid result status '{metadataForFact.Item1}'.");

                // If the metadata holds no entries, FirstOrDefault yields a default pair with a
                // null Value, so resultFields becomes null and the next check throws.
                resultFields = metadataForFact.Item2.FirstOrDefault().Value?.GetFields(owner, executionOptions, sqlExecutionStep);

                if (resultFields == null || resultFields.Count == 0)
                    throw new DraritixSystemException(
                        owner, 
                        executionOptions,
                        "itgendch034",
                        $"Fields missing of table '{fullQualifiedObjectName}'.",
                        null,
                        null,
                        fullQualifiedObjectName);
            }

            // The result always holds at least one field, because both empty cases have thrown by
            // this point.
            return resultFields;
        }

        #endregion
    }
}
