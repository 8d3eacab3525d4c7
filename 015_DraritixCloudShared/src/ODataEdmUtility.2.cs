/*
 * Writes a serialized EDM model cache to disk and supports building that model from database
 * tables. The write serializes the model twice. The first pass measures its length and checksum.
 * The second pass streams the same JSON through AES encryption into a uniquely named temporary
 * file, which then replaces the real file only if both checksums agree. Helpers derive the cache
 * file names and the encryption key from the user log on code and data container ID. Other helpers
 * turn a table's columns into EDM properties and map .NET type names to EDM primitive kinds and
 * back.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Draritix.Web.Core;
using Microsoft.OData.Edm;


namespace Draritix.Cloud.Shared;

/// <summary>Utility for functions required to offer OData 4 Edm (Entity Data Model).</summary>
public static partial class ODataEdmUtility
{
    /// <summary>
    /// Returns the checksum byte of the JSON actually written. Any failure deletes the temporary
    /// file, tags the exception with the JSON size and rethrows it, so a partial file never sits
    /// under the real name.
    /// </summary>
    private static byte CreateAndWriteEdm(GlobalState owner, ExecutionOptions executionOptions, EdmModelCache edmModelCache, string edmDataFilename, byte[] privateKey)
    {
        EdmModelCache storage = edmModelCache;
        // The same options serve both serialization passes, so both passes should yield identical
        // bytes for an unchanged model.
        JsonSerializerOptions jsonSerializerOptions = AspNetCoreHelper.GetDefaultJsonSerializerOptionsComplete(owner, executionOptions);

        // Estimate and write the JSON to the file in an AES-encrypted format.
        DateTime utcStart = DateTime.UtcNow;
        // This pass is used only for its byte count and checksum, because the encryption call
        // needs the message length before the generator writes anything.
        CountingHashingStream countingHashingStream = new (null);
        JsonSerializer.Serialize(countingHashingStream, storage, jsonSerializerOptions);

        long jsonBytes = countingHashingStream.BytesWritten;
        byte jsonByteChecksum = countingHashingStream.ByteChecksum;

        DraritixTrace.WriteLine(owner, executionOptions, $"EDM data model of {storage.Entities.Count:N0} entities takes {(long)jsonBytes:N0} bytes of JSON.", "itgenedm198", LoggingLevel.Debug, performance: (DateTime.UtcNow - utcStart).TotalMilliseconds, count: jsonBytes);

        // The length is cast to int for the encryption call, so anything above int.MaxValue
        // (2,147,483,647 bytes) is refused here rather than silently truncated.
        if (jsonBytes > int.MaxValue)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenedm199", $"The EDM data model takes {jsonBytes:N0} bytes of JSON, more than the {int.MaxValue:N0} bytes an EDM data file can hold.");
        }

        // Write to a unique temporary file; only bring it up back into the cache directory once the entire file,
        // including the headers, has been persisted.
        string temporaryEdmDataFilename = edmDataFilename + ".tmp-" + Guid.NewGuid().ToString("N");

        // These live outside the try so the finally block can report the outcome. bytesWritten
        // stays null until the stream has been fully written.
        long? bytesWritten = null;
        Exception? caughtException = null;
        byte byteChecksumWritten = 0;

        try
        {
            // The file is opened with FileMode.CreateNew, so an existing file of that name fails
            // the write. The random suffix keeps concurrent writers apart.
            using (FileStream fileStream = OpenEdmDataFileForWriting(owner, executionOptions, temporaryEdmDataFilename))
            {
                // The generator runs inside the encryption call and serializes the model a second
                // time into the encrypting stream, recording the checksum of those bytes.
                StrongAsymmetricKey.EncryptAesLongMessageToStream(
                    owner, executionOptions,
                    outputStream: fileStream, (int)jsonBytes,
                    outputBytesGenerator: (Stream outputStream) =>
                    {
                        CountingHashingStream countingHashingStream = new(outputStream);
                        JsonSerializer.Serialize(countingHashingStream, storage, jsonSerializerOptions);
                        byteChecksumWritten = countingHashingStream.ByteChecksum;
                    }, privateKey);

                // The position is read after encryption, so it counts the encrypted file including
                // headers, not the JSON length.
                bytesWritten = fileStream.Position;
            }

            // Make sure the bytes that we compare the checksum with are the exact same as those we serialized to disk.
            if (byteChecksumWritten != jsonByteChecksum)
            {
                // A differing checksum means the second pass produced other bytes than the
                // measured first pass, so the file could disagree with the length given to the
                // encryption.
                throw new DraritixSystemException(owner, executionOptions, "itgenedm197", "The EDM data model changed while it was being written.");
            }

            // Bring the temporary file in place as the actual one.
            MoveEdmDataFileInPlace(owner, executionOptions, temporaryEdmDataFilename, edmDataFilename);
        }
        catch (Exception exception)
        {
            // Kept so the finally block can register the failure together with the exception.
            caughtException = exception;

            // Remove the incomplete temporary file to avoid ever returning a model based on it.
            FileBasicUtility.EnsureFileDeleted(owner, executionOptions, temporaryEdmDataFilename, true, 3, 250, 100, "clean up after a failed write of the EDM data file", true);

            // The size is added to the exception's Data before rethrowing; the bare throw keeps
            // the original stack trace.
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-write-edm-json-bytes", jsonBytes, false);
            throw;
        }
        finally
        {
            // Registration always happens under the final file name, on success or failure. On
            // failure the size is passed as null and the exception is attached, so a failed write
            // is not recorded as a file of some size.
            ManagedFilesUtility.RegisterFileAction(
                owner, executionOptions, ManagedFileStoreAction.Create, ManagedFileTypes.Total,
                "itgenedm196",
                edmDataFilename,
                caughtException != null ? null : bytesWritten,
                null,
                false,
                caughtException);
        }

        // The caller receives the checksum of the second pass, which equals the first-pass
        // checksum when this line is reached.
        return byteChecksumWritten;
    }

    /// <summary>
    /// Creates any missing directory first, then opens the file for exclusive writing.
    /// </summary>
    private static FileStream OpenEdmDataFileForWriting(GlobalState owner, ExecutionOptions executionOptions, string edmDataFilename)
    {
        FileBasicUtility.EnsureDirectoryExists(owner, executionOptions, Path.GetDirectoryName(edmDataFilename));

        return new FileStream(edmDataFilename, FileMode.CreateNew, FileAccess.Write, FileShare.None, 0);
    }

    /// <summary>
    /// Overwrites the destination in one move, so readers see either the old file or the complete
    /// new one.
    /// </summary>
    private static void MoveEdmDataFileInPlace(GlobalState owner, ExecutionOptions executionOptions, string temporaryEdmDataFilename, string edmDataFilename)
    {
        // Wait for the file to clear if the file system is busy, e.g. virus scanning or the writer has only just
        // released it.
        int numberAttempts = 1;

        // Up to four attempts are made. For example, IO errors on attempts 1, 2 and 3 each sleep
        // 250 ms, and an error on attempt 4 fails the filter and propagates.
        while (true)
        {
            try
            {
                File.Move(temporaryEdmDataFilename, edmDataFilename, overwrite: true);

                // Success leaves the loop before the counter is incremented.
                break;
            }
            catch (Exception exception) when ((exception is IOException || exception is UnauthorizedAccessException) && numberAttempts < 4)
            {
                ThreadBasicUtility.Sleep(owner, executionOptions, 250, "itgenedm196", "put EDM data file in place", null, null, numberAttempts);
            }

            numberAttempts++;
        }
    }

    /// <summary>
    /// Both names share the metadata signature and differ only in their suffix. Each full file name
    /// is normalized with a length argument of 100 before being combined with the cache directory.
    /// </summary>
    private static (string metadataFilePath, string metadataDataPath) PrepareFilenames(GlobalState owner, ExecutionOptions executionOptions, string combinedCachePath, string metadataSignature)
    {
        string metadataFilePath = Path.Combine(combinedCachePath, FileBasicUtility.GetNormalizedFileName(owner, executionOptions, metadataSignature + ".edm.metadata", 100, shorter: false));
        string metadataDataPath = Path.Combine(combinedCachePath, FileBasicUtility.GetNormalizedFileName(owner, executionOptions, metadataSignature + ".edm.data", 100, shorter: false));
        return (metadataFilePath, metadataDataPath);
    }

    /// <summary>
    /// Both inputs must be non-empty. The key is the UTF-8 encoding of the first 16 characters of
    /// the checksum of userLogOn followed by dataContainerId, so the same pair always yields the
    /// same key. For example, "ab" and "X1" hash "abX1".
    /// </summary>
    private static byte[] DeterminePrivateKey(GlobalState owner, ExecutionOptions executionOptions, string userLogOn, string dataContainerId)
    {
        if (string.IsNullOrEmpty(dataContainerId))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenedm059", "Missing data container ID.");
        }

        if (string.IsNullOrEmpty(userLogOn))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenedm060", "Missing user log on code.");
        }

        // Compute the signature of the user log on code and data container ID.
        string accessCode = Encryption.DetermineChecksum(
            owner, executionOptions,
            userLogOn + dataContainerId);

        if (string.IsNullOrEmpty(accessCode))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenedm061", "Signature is null.");
        }

        // Substring throws ArgumentOutOfRangeException if the checksum has fewer than 16
        // characters.
        accessCode = accessCode.Substring(0, 16);

        return EncodingUtility.Utf8NoBom.GetBytes(accessCode);
    }

    /// <summary>
    /// Returns null when no data container carries the given alias. The comparison uses string
    /// equality, which is ordinal and case-sensitive.
    /// </summary>
    private static DataContainerConnectionInfo? DetermineDataContainerConnectionInfo(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DatabaseConnectionInfo databaseConnectionInfo,
        string dataContainerAlias)
    {
        if (databaseConnectionInfo == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenedm062", "Missing database connection info.");
        }

        try
        {
            DataContainerConnectionInfo? dataContainerConnectionInfo = databaseConnectionInfo.DataContainers.FirstOrDefault(f => f.Alias == dataContainerAlias);
            return dataContainerConnectionInfo;
        }
        catch (Exception exception)
        {
            // The alias is attached to any exception from the lookup, such as a null
            // DataContainers collection, before it is rethrown.
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-info-by-alias", dataContainerAlias, false);

            throw;
        }
    }

    /// <summary>
    /// Appends one EDM property per column to the entity, at most maximumNumberColumnsInEntity of
    /// them. Columns come from the object definition itself or, when it reports none, from the
    /// originating provider's metadata for the same catalog, schema and table.
    /// </summary>
    private static void AddTableToEntityModel(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        IProviderManager dataContainerProxy,
        EdmModelCacheEntity edmEntity,
        ObjectDefinition table,
        DataContainerMetadata dataContainerMetadata,
        int maximumNumberColumnsInEntity,
        bool usePacViteDotNet)
    {
        if (table == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenedm063", "Missing object definition.");
        }

        if (dataContainerMetadata == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenedm064", "Missing data container metadata.");
        }

        if (edmEntity == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenedm065", "Missing EDM entity.");
        }

        // A null or empty field list sends control to the metadata lookup below instead of
        // producing an entity without properties.
        DatabaseColumnDefinitionCollection? columns = table.GetFields(owner, executionOptions, sqlExecutionStep);

        if (columns == null || columns.Count == 0)
        {
            // The columns display no meta-data (View); retrieve it from the underlying table.
            if (dataContainerMetadata.OriginatingProvider == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenedm066", "Missing originating provider.");
            }

            (ActionResultStatus actionResultStatus, DataContainerColumnMetadata? objectSchemas, _, _, _) = dataContainerMetadata.OriginatingProvider.GetObjectMetadata(
                owner, executionOptions, sqlExecutionStep,
                new ObjectSpecification(table.CatalogName, table.SchemaName, table.TableName), massiveAnalysis: true);

            // A failed lookup, an empty result or a table without discovered columns raise
            // ValidationException with a translated user message naming the table. Missing
            // internal objects raise DraritixSystemException instead.
            if (!actionResultStatus.IsSuccessState())
            {
                string fullQualifiedName = table.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                throw new ValidationException(owner, executionOptions, "itgenedm067", TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_boe012_user_message_par1").FormatSafe(fullQualifiedName),
                    extraInformation: fullQualifiedName);
            }

            if (objectSchemas == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenedm068", "Missing object metadata.");
            }

            if (objectSchemas.Values == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenedm069", "Missing object metadata values.");
            }

            // Only the first object in the returned metadata is used.
            ObjectDefinition? objectSchema = objectSchemas.Values.FirstOrDefault();

            if (objectSchema == null)
            {
                string fullQualifiedName = table.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                throw new ValidationException(owner, executionOptions, "itgenedm070", TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_boe013_user_message_par1").FormatSafe(fullQualifiedName),
                    extraInformation: fullQualifiedName);
            }

            DatabaseColumnDefinitionCollection? discoveredColumns = objectSchema.GetFields(owner, executionOptions, sqlExecutionStep);

            if (discoveredColumns == null || discoveredColumns.Count == 0)
            {
                string fullQualifiedName = table.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                throw new ValidationException(owner, executionOptions, "itgenedm071", TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_boe063_user_message_par1").FormatSafe(fullQualifiedName),
                    extraInformation: fullQualifiedName);
            }

            columns = discoveredColumns;
        }

        if (columns == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenedm072", $"Missing fields on {table.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}.");
        }

        // Take keeps the first columns in collection order. For example, with 1,200 columns and a
        // maximum of 1,000, columns 1 to 1,000 become properties and a warning is traced.
        if (columns.Count > maximumNumberColumnsInEntity)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Maximum allowed field count ({maximumNumberColumnsInEntity:N0}) exceeded: table '{table.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' has {columns.Count:N0} fields. Reduced number of fields to {maximumNumberColumnsInEntity:N0}.",
                "itgenedm073",
                LoggingLevel.Warning,
                count: (long)columns.Count);

            columns = new DatabaseColumnDefinitionCollection(owner, executionOptions, columns.Take(maximumNumberColumnsInEntity));
        }

        // The properties are added directly to edmEntity. An unmappable column type throws midway,
        // leaving the properties of earlier columns already in the entity.
        foreach (DatabaseColumn column in columns)
        {
            string originalColumnName = column.Name;
            // The EDM name may differ from the column name, so the original is stored alongside
            // it.
            string edmAttributeName = ToEdmSimpleIdentifier(owner, executionOptions, originalColumnName, usePacViteDotNet);

            // The column's .NET type name goes through the string-to-kind overload, which throws
            // for type names it cannot map.
            EdmPrimitiveTypeKind edmDataType = DotnetDataTypeToEdmPrimitiveType(owner, executionOptions, column.DotnetDataTypeChecked);

            // Precision and scale stay null when the column has none and are otherwise cast to
            // int.
            var edmProperty = new EdmModelCacheProperty
            {
                Name = edmAttributeName,
                OriginalName = originalColumnName,
                Type = edmDataType,
                Nullable = column.NullableDefaulted,
                MaxLength = column.MaximumLengthCharacters,
                Precision = column.Precision != null ? (int)column.Precision : null,
                Scale = column.Scale != null ? (int)column.Scale : null,
                Documentation = column.Documentation
            };

            edmEntity.Properties.Add(edmProperty);
        }
    }

    /// <summary>
    /// Maps a .NET data type name to an EDM primitive kind. When TryGetValue on xa yields nothing,
    /// a system exception is thrown. The catch then adds the type name to that exception's Data and
    /// rethrows it.
    /// </summary>
    public static EdmPrimitiveTypeKind DotnetDataTypeToEdmPrimitiveType(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string dotnetDataType)
    {
        try
        {
            if (!xa.TryGetValue(dotnetDataType, out EdmPrimitiveTypeKind result))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenedm077", $"Can't convert .NET data type '{dotnetDataType}' to its corresponding EDM primitive type kind.");
            }

            return result;
        }
        catch (Exception exception)
        {
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-edm-builder-dotnet-edm-type", dotnetDataType, false);

            throw;
        }
    }

    /// <summary>
    /// Despite sharing the name of the overload above, this overload goes the other way, from an
    /// EDM primitive kind to a .NET type name via xb. Its failures are tagged under a different
    /// Data key.
    /// </summary>
    public static string DotnetDataTypeToEdmPrimitiveType(
        GlobalState owner,
        ExecutionOptions executionOptions,
        EdmPrimitiveTypeKind edmPrimitiveTypeKind)
    {
        try
        {
            // A missing entry raises a system exception, which the catch below tags with the kind
            // before rethrowing.
            if (!xb.TryGetValue(edmPrimitiveTypeKind, out string? result))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenedm055", $"Can't convert EDM primitive data type '{edmPrimitiveTypeKind}' to its corresponding .NET data type.");
            }

            return result;
        }
        catch (Exception exception)
        {
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-edm-builder-edm-dotnet-type", edmPrimitiveTypeKind, false);

            throw;
        }
    }
}
