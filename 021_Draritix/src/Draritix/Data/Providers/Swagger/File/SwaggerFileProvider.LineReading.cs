using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Text;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Draritix.Data.Providers.Swagger.File;
/// <summary>
/// Base provider for data retrieved from files described by a Swagger specification.
/// </summary>
public abstract partial class SwaggerFileProvider : TextProviderFromFileBase, ISwaggerProvider, IJsonConsumingProvider
{
  #region Enumlators data responses

  /// <summary>
  /// Reads a (possibly compressed) file line by line and yields the JSON documents found on each line.
  /// </summary>
  /// <param name="owner">Global state for the provider.</param>
  /// <param name="executionOptions">Options for the current execution.</param>
  /// <param name="sqlExecutionStep">SQL execution step the read belongs to.</param>
  /// <param name="absoluteFilePath">Path of the file to read.</param>
  /// <param name="fileName">Not used.</param>
  /// <param name="filePartitionCode">Partition code (if any) the file belongs to.</param>
  /// <param name="objectDefinition">Swagger object definition.</param>
  /// <param name="fullQualifiedTableName">Fully qualified name of the table.</param>
  /// <returns>Enumeration with for each JSON document a byte array.</returns>
  private IEnumerable<ReadOnlyMemory<byte>> ReadFileLines(GlobalState       owner,
                                                          ExecutionOptions  executionOptions,
                                                          SqlExecutionStep  sqlExecutionStep,
                                                          string            absoluteFilePath,
                                                          string            fileName,
                                                          string            filePartitionCode,
                                                          SwaggerObjectDefinition objectDefinition,
                                                          string            fullQualifiedTableName)
  {
      // Initial capacity for both the file stream buffer and the line buffer. The line buffer
      // doubles whenever a single line does not fit.
      const int bufferSize = 1024 * 1024;
      // Only used in the finally block, so that the read is registered against this context.
      ManagedFileContext fileContext = new(owner, executionOptions, executionOptions.PoolIdentityId, "itgensgr292", ManagedFileTypes.Other, ManagedFileLifeCycle.Temporary(owner, executionOptions));
      long bytesRead = 0;
      // Set before rethrowing in either catch, so the log entry written in the finally block
      // carries the failure.
      Exception? exceptionFileRead = default;
      // Both start as null so the finally block disposes only the streams that were actually
      // opened.
      FileStream? sourceFileStream = null;
      Stream? decompressingStream  = null;
      byte[] buffer = ArrayPool<byte>.Shared.Rent(bufferSize);

      try
      {
        try
        {
          sourceFileStream = new (absoluteFilePath, FileMode.Open, FileAccess.Read, FileShare.Read, bufferSize, FileOptions.SequentialScan);
          decompressingStream = CompressionUtility.OpenReadDecompressed(owner, executionOptions, sourceFileStream, bufferSize);
        }
        catch (Exception exceptionStream)
        {
          exceptionFileRead = exceptionStream;
          throw;
        }

        // Invariant: buffer[bufferStart..bufferLength) holds bytes already read but not yet handed
        // out as a line.
        int bufferStart  = 0;
        int bufferLength = 0;
        bool eofReached  = false;

        while (true)
        {
          // search for newline
          int newlineIndex = -1;
          for (int ii = bufferStart; ii < bufferLength; ii++)
          {
            if (buffer[ii] == (byte)'\n')
            {
              newlineIndex = ii;
              break;
            }
          }

          // if no newline found but buffer has data
          if (newlineIndex < 0)
          {
            // At end of stream with no newline left, the rest is the final unterminated line. It
            // is empty when the data ends in '\n'.
            if (eofReached)
            {
              // no more characters in de stream and last line without / terminating the eol.
              ReadOnlyMemory<byte> lastLine = ExtractLine(buffer, bufferStart, bufferLength);
              bufferStart = bufferLength;

              if (lastLine.Length > 0)
              {
                foreach(ReadOnlyMemory<byte> resultByLine in SplitJsonDocuments(lastLine))
                {
                  yield return resultByLine;
                }
              }

              // done
              break;
            }

            // not EOF then move remaining data to front
            if (bufferStart > 0)
            {
              // Shift the unconsumed bytes to the front so the next read can fill the tail. For
              // example, bufferStart 900 and bufferLength 1000 leave 100 bytes starting at index
              // 0.
              Array.Copy(buffer, bufferStart, buffer, 0, bufferLength - bufferStart);

              bufferLength -= bufferStart;
              bufferStart   = 0;
            }

            // grow buffer if needed..
            if (bufferLength == buffer.Length)
            {
              byte[] newBuffer = ArrayPool<byte>.Shared.Rent(buffer.Length * 2);
              Array.Copy(buffer, newBuffer, bufferLength);
              // The old array is returned here because the finally block returns only the current
              // one.
              ArrayPool<byte>.Shared.Return(buffer);
              buffer = newBuffer;
            }

            // read more data
            int bytesReadIteration;

            try
            {
              // The growth step above guarantees there is room for at least one byte.
              bytesReadIteration = decompressingStream.Read(buffer, bufferLength, buffer.Length - bufferLength);
            }
            catch (Exception exceptionDataLoad)
            {
              exceptionFileRead = exceptionDataLoad;
              throw;
            }

            // Zero means the stream is exhausted. The loop continues so that lines already in the
            // buffer are still split off before the final remainder is handled.
            if (bytesReadIteration == 0)
            {
              eofReached = true;
              continue;
            }

            // Counts decompressed bytes, so for a compressed file the logged size differs from its
            // size on disk.
            bytesRead    += bytesReadIteration;
            bufferLength += bytesReadIteration;

            continue;
          }

          // extract line, excluding '\n'
          ReadOnlyMemory<byte> line = ExtractLine(buffer, bufferStart, newlineIndex);
          bufferStart = newlineIndex + 1;

          // Empty lines, such as blank lines or a lone "\n", yield nothing.
          if (line.Length > 0)
          {
            foreach(ReadOnlyMemory<byte> resultByLine in SplitJsonDocuments(line))
            {
              yield return resultByLine;
            }
          }
        }
      }
      finally
      {
        // Also runs when the consumer stops enumerating early. In that case the streams are closed
        // and the read is logged with the bytes counted so far. The decompressing stream is
        // disposed before the stream it wraps.
        decompressingStream?.Dispose();
        sourceFileStream?.Dispose();

        ArrayPool<byte>.Shared.Return(buffer);
        
        ManagedFilesUtility.RegisterRead(owner,
                                         executionOptions,
                                         sqlExecutionStep,
                                         fileContext,
                                         absoluteFilePath,
                                         bytesRead,
                                         null,
                                         exceptionFileRead,
                                         Name,
                                         DataContainerId,
                                         DataContainerAlias,
                                         filePartitionCode,
                                         objectDefinition.CatalogName,
                                         objectDefinition.SchemaName,
                                         objectDefinition.TableName,
                                         fullQualifiedTableName);
      }
  }

  /// <summary>
  /// Reads a complete (possibly compressed) JSON file and yields each array element, or the root element when it is not an array.
  /// </summary>
  /// <param name="owner">Global state for the provider.</param>
  /// <param name="executionOptions">Options for the current execution.</param>
  /// <param name="absoluteFilePath">Path of the file to read.</param>
  /// <returns>Enumeration with for each JSON element a byte array.</returns>
  private static IEnumerable<ReadOnlyMemory<byte>> ReadJsonItems(GlobalState      owner,
                                                                 ExecutionOptions executionOptions,
                                                                 string           absoluteFilePath)
  {
    byte[]       rentedBuffer;

    Exception? exceptionFileRead = default;
    long?                                             fileSize                = default;

    // Because this is an iterator, nothing here runs until the first element is requested. The
    // whole decompressed file is held in memory because it is parsed as one JSON document.
    try
    {
      using FileStream fileStream = new(absoluteFilePath, FileMode.Open, FileAccess.Read, FileShare.Read, 1024 * 1024, FileOptions.SequentialScan);
      using Stream decompressedStream = CompressionUtility.OpenReadDecompressed(owner,
                                                                                executionOptions,
                                                                                fileStream,
                                                                                1024 * 1024);
      using MemoryStream memoryStream = new();
      decompressedStream.CopyTo(memoryStream);
      rentedBuffer                      = memoryStream.ToArray();

      // This is the position of the underlying file stream after decompression finished, so it
      // counts bytes taken from disk, not the decompressed length. It stays null when reading
      // fails.
      fileSize = fileStream.Position;
    }
    catch (Exception dataLoadException)
    {
      exceptionFileRead                 = dataLoadException;

      throw;
    }
    finally
    {
      // Runs before parsing, so a JSON syntax error is thrown only after this read has been logged
      // without an exception.
      ManagedFilesUtility.RegisterFileAction(owner,
                                             executionOptions,
                                             ManagedFileStoreAction.Read,
                                             ManagedFileTypes.Other,
                                             "itgensgr576",
                                             absoluteFilePath,
                                             fileSize,
                                             null,
                                             false,
                                             exceptionFileRead,
                                             null);

    }

    using JsonDocument jsonRootDocument = JsonDocument.Parse((ReadOnlyMemory<byte>)rentedBuffer, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = System.Text.Json.JsonCommentHandling.Skip});
    // An empty array yields nothing. Any other root value, such as an object, string or number, is
    // yielded as a single item.
    if (jsonRootDocument.RootElement.ValueKind == JsonValueKind.Array)
    {
      foreach (JsonElement jsonElement in jsonRootDocument.RootElement.EnumerateArray())
      {
        // Copied into a new array because the JsonDocument is disposed when the enumeration ends.
        yield return (ReadOnlyMemory<byte>)Encoding.UTF8.GetBytes(jsonElement.GetRawText());
      }
    }
    else
    {
      yield return (ReadOnlyMemory<byte>)Encoding.UTF8.GetBytes(jsonRootDocument.RootElement.GetRawText());
    }
  }
  #endregion
}
