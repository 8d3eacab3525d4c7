using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// All three parameters are ignored and the set is fixed. The HashSet collapses any names
        /// that are equal.
        /// </summary>
        private HashSet<string> GetRequiredColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            return new HashSet<string>
                {
                    W(),
                    w(),
                    aB(),
                    ab(),
                    ah(),
                    aH(),
                    z(),
                    aa(),
                    aC(),
                    ac(),
                    aD(),
                    ad(),
                    aE(),
                    ae(),
                    aF(),
                    af(),
                    aG(),
                    aA()
                };
        }

        /// <summary>
        /// This reads a cache file written by SaveFactsOnDisk and maps its columns onto the current
        /// definitions by name.
        /// </summary>
        private ResultSet GetFactsFromCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DcTablePartitionVersion tablePartitionVersion, string diskCacheFileNamePath, DatabaseColumnDefinitionCollection definitions, bool compressedFactsInDiskCache, bool encryptedFactsInDiskCache)
        {
            byte[] bytesCache =
                FileBasicUtility.ReadAllBytesFromFile(owner, executionOptions, diskCacheFileNamePath, FileShare.Read, false, 3, 250L, 100L, false);

            byte[] bytesDecrypted;

            if (encryptedFactsInDiskCache)
            {
                var aesTuple =
                    AesTuple.Decode(owner, executionOptions, bytesCache, "facts cache");

                byte[] keyBytes =
                    HmacsToKeyAndIvBytes(owner, executionOptions, sqlExecutionStep, tablePartitionVersion);

                bytesDecrypted =
                    StrongAsymmetricKey.DecryptAesLongMessageToBytes(
                        owner,
                        executionOptions,
                        aesTuple,
                        keyBytes);
            }
            else
            {
                bytesDecrypted = bytesCache;
            }

            byte[] bytesDecompressed;
            // Decompression has to follow decryption, the reverse of the save order. Both flags
            // must match the ones used when the file was written.
            if (compressedFactsInDiskCache)
            {
                bytesDecompressed =
                    CompressionUtility.DecompressBytes(
                        owner, executionOptions, bytesDecrypted);
            }
            else
            {
                bytesDecompressed = bytesDecrypted;
            }

            var jsonString =
                Encoding.UTF8.GetString(bytesDecompressed);

            var cachedResultSet =
                ResultSet.FromJsonDataSet(
                    owner, executionOptions,
                    jsonString);

            // Keys are positions in the cached field list and values are offsets in the current
            // definitions, so the cached layout can differ from the current one. For example,
            // cached fields [A, B, C] with current B at offset 0 and C at offset 1 give {1→0,
            // 2→1}. ToDictionary throws if two definitions resolve to the same cached position.
            Dictionary<int, int> positionMap =
                definitions.ToDictionary(
                    c => cachedResultSet.Fields.FirstIndexOfByName(owner, executionOptions, c.Name),
                    c => c.Offset);

            var rows =
                new List<ISparseArray>(cachedResultSet.Data.Count);

            foreach (ISparseArray cachedRow in cachedResultSet.Data)
            {
                ISparseArray row =
                    SparseArray.CreateWithPooling(owner, executionOptions, cachedRow.Capacity, 0, null);

                foreach (int position in cachedRow.GetUsedPositions())
                {
                    // Cached values whose column has no current definition are dropped here.
                    if (positionMap.TryGetValue(position, out int targetPosition))
                    {
                        row[targetPosition] = cachedRow[position];
                    }
                }

                rows.Add(row);
            }

            // Fields come from the current definitions, not the cached ones, so callers see the
            // current column layout.
            return
                new ResultSet(owner, executionOptions, Manager)
                {
                    Fields = new DatabaseColumnDefinitionCollection(owner, executionOptions, definitions.Fields),
                    Data = rows
                };
        }

        [Obfuscation(Feature = "renaming", Exclude = true)]
        private void SaveFactsOnDisk(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DcTablePartitionVersion tablePartitionVersion, string diskCacheFileNamePath, ResultSet valueRows, bool compressFactsInDiskCache, bool encryptFactsInDiskCache)
        {
            // These checks sit outside the try so the catch block can read
            // tablePartitionVersion.Label and valueRows.Data without null checks.
            if (tablePartitionVersion == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch642", "Missing table partition version.");
            }

            if (valueRows == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch643", "Missing result set.");
            }

            if (String.IsNullOrEmpty(diskCacheFileNamePath))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch644", "Missing disk cache file name path.");
            }

            try
            {
                var jsonString =
                    valueRows.ToJsonDataSet(owner, executionOptions);

                var jsonBytes =
                    Encoding.UTF8.GetBytes(
                        jsonString);

                byte[] bytesCompressed;
                // Compression happens before encryption because encrypted bytes would not
                // compress.
                if (compressFactsInDiskCache)
                {
                    bytesCompressed =
                        CompressionUtility.CompressBytes(
                            owner, executionOptions, jsonBytes, 5);
                }
                else
                {
                    bytesCompressed = jsonBytes;
                }

                byte[] bytesEncrypted;

                if (encryptFactsInDiskCache)
                {
                    byte[] keyBytes =
                        HmacsToKeyAndIvBytes(owner, executionOptions, sqlExecutionStep, tablePartitionVersion);

                    AesTuple aesTuple =
                        StrongAsymmetricKey.EncryptAesBytesLongMessage(
                            owner,
                            executionOptions,
                            bytesCompressed,
                            keyBytes);

                    bytesEncrypted =
                        AesTuple.Encode(owner, executionOptions, aesTuple);
                }
                else
                {
                    bytesEncrypted = bytesCompressed;
                }

                FileBasicUtility.WriteAllBytesToFile(owner, executionOptions, diskCacheFileNamePath, bytesEncrypted, false, false, 3, 250, 100);

                // The .orig file holds the plain, uncompressed and unencrypted JSON next to the
                // cache file.
                if (LicenseUtility.RunsOnDraritixDevelopmentWorkstation(owner, executionOptions))
                {
                    // For debugging purposes.

                    var backupFileName =
                        diskCacheFileNamePath + ".orig";

                    FileBasicUtility.WriteAllTextToFile(owner, executionOptions, backupFileName, jsonString, false, null, false, 3, 250, 100);
                }
            }
            catch (Exception e)
            {
                // These entries attach context to the exception. The bare throw below then
                // rethrows it with its stack trace intact.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-save-facts-disk-file-name",                diskCacheFileNamePath);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-save-facts-disk-table-partition-version", tablePartitionVersion.Label);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-save-facts-disk-row-count",               valueRows.Data.Count);

                throw;
            }
        }

        /// <summary>
        /// The key depends only on K() and the container and partition names reached through
        /// tablePartitionVersion, so saving and reading the same partition derive the same key.
        /// </summary>
        private byte[] HmacsToKeyAndIvBytes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DcTablePartitionVersion tablePartitionVersion)
        {
            var stringValue =
                Encryption.DetermineChecksum(
                    owner,
                    executionOptions,
                    K() +
                    tablePartitionVersion.A().Table.DataContainer.Name +
                    tablePartitionVersion.A().Partition.Name);

            // This takes the first 16 characters of the checksum, giving 16 bytes only when those
            // characters are single-byte in UTF-8. Substring throws if the checksum is shorter
            // than 16 characters.
            return
                Encoding.UTF8.GetBytes(stringValue.Substring(0, 16));
        }

        private IEnumerable<ISparseArray> GetDataInRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, YieldedResultSet yieldedResultSet, string fileNamepath, DcTablePartitionVersion tablePartitionVersion)
        {
            // CloseSilently runs only once the caller has enumerated every row. If enumeration
            // stops early, the statement after the loop is never reached.
            for (var i = 0L; i < yieldedResultSet.Data.Count; i++)
            {
                yield return yieldedResultSet.Data[(int)i];
            }

            yieldedResultSet.CloseSilently(owner, executionOptions);
        }

        private string DetermineHmacFor(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string usageKeyPurpose, string dataContainerVersionIdentifier, int length)
        {
            // The key has the form purpose#identifier#licence code, for example "facts#42#XYZ", so
            // a different licence contract yields a different value.
            StringBuilder stringBuilder =
                new StringBuilder(128);
            stringBuilder.Append(usageKeyPurpose);
            stringBuilder.Append("#");
            stringBuilder.Append(dataContainerVersionIdentifier);
            stringBuilder.Append("#");
            stringBuilder.Append(DraritixLicenseManager.GetCurrentLicenseContractCode(owner, executionOptions, true, false));

            var key =
                stringBuilder.ToString();

            if (!nhy.TryGetValue(key, out var hmacValue))
            {
                lock (nhy)
                {
                    // Checking again under the lock means a racing thread that lost does not
                    // compute the value a second time. Without it, Dictionary.Add would throw on
                    // the duplicate key.
                    if (!nhy.TryGetValue(key, out hmacValue))
                    {
                        hmacValue =
                            Encryption.DetermineChecksum(
                                owner,
                                executionOptions,
                                key);
                        // The truncation happens before caching, so every later lookup returns the
                        // shortened value.
                        hmacValue =
                            hmacValue.Truncate(length);

                        DraritixTrace.WriteLine(owner, executionOptions, $"Register new finger print '{hmacValue}' for '{key}'.", "itgendci151");
                        nhy.Add(key, hmacValue);
                    }
                }
            }

            return hmacValue;
        }

        private void TraceHmacs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            lock (nhy)
            {
                bool first = true;
                foreach (var kvp in nhy)
                {
                    if (first)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Known finger prints:", "itgendci152");
                        first = false;
                    }

                    DraritixTrace.WriteLine(owner, executionOptions, $"Fingerprint '{kvp.Key}' for '{kvp.Value}'.", "itgendci153");
                }
            }
        }

        private IEnumerable<ISparseArray> GetDataInRowsFromCache(IEnumerable<ISparseArray> rows)
        {
            return rows;
        }

        private EntityFieldCollection CreateBasicChangeFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DcTable providerDataContainer, IEnumerable<DatabaseColumn> availableDatabaseColumns)
        {
            j(owner, executionOptions, sqlExecutionStep);

            // The collection starts from the available columns for the facts table. W() is passed
            // here as well as appended below.
            var efCollection = A(owner, executionOptions, sqlExecutionStep, providerDataContainer.FactsTableName, availableDatabaseColumns, W());

            // Each appended column takes Count as its offset, which keeps offsets contiguous after
            // the columns already present. W(), z() and aA() are decimals with precision 15 and
            // scale 0, and w() is a string of length 30.
            efCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, efCollection.Count, W(), "decimal", "number", null, false, null, null, null, 15, 0, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));

            efCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, efCollection.Count, w(), "string", "varchar2", 30, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));

            efCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, efCollection.Count, z(), "decimal", "number", null, false, null, null, null, 15, 0, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));

            efCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, efCollection.Count, aA(), "decimal", "number", null, false, null, null, null, 15, 0, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));

            return efCollection;
        }

        private DatabaseColumnDefinitionCollection GetDefinitionsCurrentOrForce(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition sourceTable, IDataProvider sourceDataProvider)
        {
            // Definitions already on the object are preferred. Metadata is fetched from the source
            // provider only when there are none.
            DatabaseColumnDefinitionCollection definitionsCurrent = sourceTable.GetFields(owner, executionOptions, sqlExecutionStep);

            if (definitionsCurrent != null && definitionsCurrent.Count > 0)
            {
                return definitionsCurrent;
            }

            (ActionResultStatus result, DataContainerColumnMetadata metadata, _, _, _) =
                sourceDataProvider.GetObjectMetadata(
                    owner, executionOptions, sqlExecutionStep,
                    sourceTable.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), true);

            // A failed metadata fetch throws here instead of falling back to an empty definition
            // set.
            if (!result.IsSuccessState())
            {
                throw new
                    DraritixSystemException(owner, executionOptions, "itgendch032", $"Could not fetch '{sourceTable.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'. Invalid result status '{result}'.");
            }

            // Previous call might have enriched the object definition.

            definitionsCurrent =
                metadata.FirstOrDefault().Value?.GetFields(owner, executionOptions, sqlExecutionStep);

            // This covers both empty metadata and a metadata entry that has no fields.
            if (definitionsCurrent == null || definitionsCurrent.Count == 0)
            {
                throw new
                    DraritixSystemException(owner, executionOptions, "itgendch034", $"Fields missing of table '{sourceTable.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'.", null, null, sourceTable.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
            }

            return definitionsCurrent;
        }
    }
}
