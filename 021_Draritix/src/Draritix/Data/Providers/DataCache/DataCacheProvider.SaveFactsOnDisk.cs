/*
 * Writes one table partition version's result rows to a disk cache file. The rows are serialized
 * to a JSON data set and UTF-8 encoded. The bytes are then optionally compressed, optionally
 * encrypted with a key obtained for that partition version, and written out. Because compression
 * always precedes encryption, a reader must decrypt first and decompress second, using the same
 * two flags. On a development workstation a plain JSON copy is also written beside the file.
 * Failures inside the pipeline are rethrown with the file name, partition label and row count
 * attached.
 */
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
        /// The argument checks throw before the try block, so those exceptions carry none of the
        /// Data entries added in the catch.
        /// </summary>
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
                // The whole result set is held in memory, first as one string and then as a byte
                // array, before anything is written.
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
                        GetEncryptionKey(owner, executionOptions, sqlExecutionStep, tablePartitionVersion);

                    AesTuple aesTuple =
                        StrongAsymmetricKey.EncryptAesBytesLongMessage(
                            owner,
                            executionOptions,
                            bytesCompressed,
                            keyBytes);

                    // Encode turns the encryption result into the single byte array that is
                    // written to disk. Reading it back needs the key that GetEncryptionKey gives
                    // for this same partition version.
                    bytesEncrypted =
                        AesTuple.Encode(owner, executionOptions, aesTuple);
                }
                else
                {
                    bytesEncrypted = bytesCompressed;
                }

                // With both flags false the file holds exactly the UTF-8 JSON bytes, the same text
                // as the .orig copy.
                FileBasicUtility.WriteAllBytesToFile(owner, executionOptions, diskCacheFileNamePath, bytesEncrypted, false, false, 3, 250, 100);

                // The .orig file holds the plain, uncompressed and unencrypted JSON next to the
                // cache file.
                if (LicenseUtility.RunsOnDraritixDevelopmentWorkstation(owner, executionOptions))
                {
                    // For debugging purposes.

                    var backupFileName =
                        diskCacheFileNamePath + ".orig";

                    // This copy is written only after the cache file write has returned. A failure
                    // here is still caught below and rethrown, even though the cache file already
                    // exists.
                    FileBasicUtility.WriteAllTextToFile(owner, executionOptions, backupFileName, jsonString, false, null, false, 3, 250, 100);
                }
            }
            catch (Exception e)
            {
                // These entries attach context to the exception. The bare throw below then
                // rethrows it with its stack trace intact.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-save-facts-disk-file-name",                diskCacheFileNamePath);
                // The label and row count are read again inside the catch. They describe the input
                // that failed, not any partial output.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-save-facts-disk-table-partition-version", tablePartitionVersion.Label);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-save-facts-disk-row-count",               valueRows.Data.Count);

                throw;
            }
        }
    }
}
