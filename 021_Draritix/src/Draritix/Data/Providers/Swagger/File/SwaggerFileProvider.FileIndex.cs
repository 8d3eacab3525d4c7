/*
 * Keeps and consults a per-directory index of described data files for this provider. After a file
 * is read, DescribeFile builds its record and queues it in a DirectoryIndex. DescribeFileGroups
 * then appends each group the index releases to its manifest, and gives the records back when a
 * write is not committed. CreateFetchContext builds that DirectoryIndex with delegates that find
 * manifest paths and load manifests through LoadFileIndex, and PruneFilesByIndex uses it to drop
 * files that cannot match the statement. Each manifest read and write runs inside a session I/O
 * scope and is reported as a managed file action; failures of that reporting, other than
 * cancellation, are only traced.
 */
using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.IO;

using App.Discretion;

using Draritix.Data.Providers.OData;
using Draritix.Data.Text;

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// Abstract for Swagger File providers.
/// </summary>
public abstract partial class SwaggerFileProvider:
  TextProviderFromFileBase,
  ISwaggerProvider
{
  /// <summary>
  /// Handles one file just read by comparing the disk with the size and write time seen during the
  /// read, building its record with the collector and passing it on to DescribeFileGroups, which
  /// may flush queued groups to the index.
  /// </summary>
  private void DescribeFile(
    GlobalState gs,
    ExecutionOptions actions,
    SqlExecutionStep? sqlExecutionStep,
    ObjectDefinition objectDefinition,
    DirectoryIndex fileIndexFetchContext,
    FileIndexFileCollector fileIndexFileCollector,
    string file,
    string absoluteFilePath,
    string rootDirectory,
    long blockSize,
    DateTime blockModified,
    long rowCount)
  {
    // The file changed while it was read: its file name record describes what was read,
    // not the file. Therefore it must not be recorded in the index.
    FileInfo fileInfo = new(absoluteFilePath);
    // Any of three differences counts as a change: the file is gone, its length differs from
    // blockSize, or its UTC write time is not exactly blockModified; there is no one-second
    // tolerance here, unlike IsIndexedFileUnchanged.
    bool fileChanged   = !fileInfo.Exists
                      || fileInfo.Length != blockSize
                      || fileInfo.LastWriteTimeUtc != blockModified;

    // Without Options there is nowhere to keep a record, so a changed file builds none.
    // DescribeFileGroups is still called with a null record, so the queue still receives the path
    // and may flush.
    if (fileChanged && fileIndexFetchContext.Options == null)
    {
      DraritixTrace.WriteLine(
        gs,
        actions,
        $"The file '{file}' changed while it was read, so it is not described in the index.",
        "itgensgr306");

      DescribeFileGroups(
          gs
        , actions
        , sqlExecutionStep
        , objectDefinition
        , fileIndexFetchContext
        , null
        , absoluteFilePath
        , rootDirectory
        , false);

      return;
    }

    // When Options exists, the record is built even for a changed file, because Options keeps it
    // together with a flag.
    FileIndexFileRecord fileIndexFileRecord =
      fileIndexFileCollector.Build(
          gs
        , actions
        , Path.GetFileName(absoluteFilePath)
        , blockSize
        , blockModified
        , rowCount
        , FileIndexBudgetPercentage);

    // The third argument says whether the record matches the file on disk; when Options is null
    // nothing is kept here.
    fileIndexFetchContext.Options?.Add(absoluteFilePath, fileIndexFileRecord, !fileChanged);

    if (fileChanged)
    {
      DraritixTrace.WriteLine(
        gs,
        actions,
        $"The file '{file}' changed while it was read, so it is not described in the index; the aggregate answers with what was read.",
        "itgensgr357");
    }

    // A changed file passes null instead of its record, so only unchanged files reach
    // EnqueueAndFlush as records.
    DescribeFileGroups(
        gs
      , actions
      , sqlExecutionStep
      , objectDefinition
      , fileIndexFetchContext
      , fileChanged ? null : fileIndexFileRecord
      , absoluteFilePath
      , rootDirectory
      , false);
  }

  /// <summary>
  /// Queues one record, or only the path when the record is null, and appends every group the
  /// DirectoryIndex releases to that group's manifest. lastCycle goes straight to EnqueueAndFlush;
  /// both calls in DescribeFile pass false.
  /// </summary>
  private void DescribeFileGroups(
    GlobalState gs,
    ExecutionOptions actions,
    SqlExecutionStep? sqlExecutionStep,
    ObjectDefinition objectDefinition,
    DirectoryIndex fileIndexFetchContext,
    FileIndexFileRecord? fileIndexFileRecord,
    string absoluteFilePath,
    string rootDirectory,
    bool lastCycle)
  {
    // EnqueueAndFlush receives the fixed values 64 and 4096 and returns the buckets that are ready
    // to write together with their records, or null when there are none.
    List<
      (DirectoryIndex.DirectoryBucket fileIndexFileGroup,
       List<FileIndexFileRecord>      fileIndexFileRecords)
      >?
    emitable =
      fileIndexFetchContext.EnqueueAndFlush(
          fileIndexFileRecord
        , absoluteFilePath
        , 64
        , 4096
        , lastCycle);

    if (emitable is null)
    {
      return;
    }

    foreach ((DirectoryIndex.DirectoryBucket fileIndexFileGroup, List<FileIndexFileRecord> fileIndexFileRecords) in
      emitable)
    {
      // A false result means Append did not commit the group; exceptions from the write still
      // propagate out of this loop.
      if (AppendFileIndex(
            gs,
            actions,
            sqlExecutionStep,
            objectDefinition,
            fileIndexFetchContext.Prefix,
            fileIndexFileGroup,
            fileIndexFileRecords))
      {
        // Only committed groups are counted as described files on the execution step.
        sqlExecutionStep?.FileReads.RegisterFilesDescribed(gs, actions, fileIndexFileRecords.Count);

        FileIndexFileRecord lastRecord = fileIndexFileRecords[fileIndexFileRecords.Count - 1];

        DraritixTrace.WriteLine(
          gs,
          actions,
          $"Described {fileIndexFileRecords.Count:N0} files of '{rootDirectory}' in the index '{fileIndexFileGroup.IndexName}', the last of them '{lastRecord.File}' with {lastRecord.Rows:N0} records over {lastRecord.Columns?.Count ?? 0:N0} columns.",
          "itgensgr307");
      }
      else
      {
        // After a write that was not committed, the records go back to the DirectoryIndex under
        // the same index name instead of being dropped.
        fileIndexFetchContext.AddRecords(fileIndexFileGroup.IndexName, fileIndexFileRecords);
      }
    }
  }

  /// <summary>
  /// Returns null when the index is neither used nor maintained, and callers take a null context to
  /// mean the index is off. Otherwise it builds the table's context and stores the walk column
  /// names on it.
  /// </summary>
  private DirectoryIndex? CreateFetchContext(
    GlobalState gs,
    ExecutionOptions actions,
    SqlExecutionStep? sqlExecutionStep,
    string dataSource,
    string rootDirectory,
    ObjectDefinition objectDefinition,
    List<JsonWalkInfo> valueStack)
  {
    if (!UseFileIndex
     && !MaintainFileIndex)
    {
      return null;
    }

    // IsFinalized follows MaintainFileIndex, so it is false on a context that is only used and not
    // maintained.
    bool accumulate = MaintainFileIndex;

    // The column names are the Name of each JsonWalkInfo, kept in stack order.
    List<string> valueColumns = new(valueStack.Count);

    foreach (JsonWalkInfo jsonWalkInfo in valueStack)
    {
      valueColumns.Add(jsonWalkInfo.Name);
    }

    DirectoryIndex fileIndexFetchContext =
      CreateFetchContextForTable(
          gs
        , actions
        , sqlExecutionStep
        , dataSource
        , rootDirectory
        , objectDefinition);

    fileIndexFetchContext.IsFinalized = accumulate;
    fileIndexFetchContext.ExtraNames = valueColumns;

    return fileIndexFetchContext;
  }

  /// <summary>
  /// Builds the DirectoryIndex from two delegates that capture this call's arguments. One maps a
  /// directory name to its manifest path; the other loads that manifest through LoadFileIndex with
  /// the column names the index passes in.
  /// </summary>
  private DirectoryIndex CreateFetchContextForTable(
    GlobalState gs,
    ExecutionOptions actions,
    SqlExecutionStep? sqlExecutionStep,
    string dataSource,
    string rootDirectory,
    ObjectDefinition objectDefinition)
  {
#pragma warning disable IDE0039
    Func<string, string> getManifestPath =
      directoryName =>
        FileIndexManifest.GetManifestPath(
          gs,
          actions,
          rootDirectory,
          directoryName,
          FileIndexDirectory,
          dataSource);
#pragma warning restore IDE0039

#pragma warning disable IDE0039
    Func<
      string,
      string,
      IReadOnlyCollection<string>,
      IReadOnlyDictionary<string, FileIndexFileRecord>?> getFileIndexFileRecords =
#pragma warning restore IDE0039
        (directoryPath, manifestPath, valueColumns) =>
          LoadFileIndex(
              gs
            , actions
            , sqlExecutionStep
            , rootDirectory
            , directoryPath
            , manifestPath
            , objectDefinition
            , valueColumns);

    // Prefix holds the root directory, and DescribeFileGroups later passes it to AppendFileIndex
    // as the root.
    return new(getManifestPath, getFileIndexFileRecords)
    {
      Prefix = rootDirectory
    };
  }

  /// <summary>
  /// Determine the folder directly below the root that holds a path.
  /// </summary>
  /// <param name="rootDirectory">
  /// Root directory the data is read from.
  /// </param>
  /// <param name="directoryPath">
  /// Path of a directory or file.
  /// </param>
  /// <returns>
  /// Within the root the first folder below the root; outside it the leaf name of the root itself.
  /// </returns>
  static string GetTopLevelFolder(string rootDirectory, string directoryPath)
  {
    // Both paths are made absolute and lose trailing PathTrimChars, so a root given with or
    // without a final separator gives the same prefix length.
    string root = Path.GetFullPath(rootDirectory).TrimEnd(PathTrimChars);
    string full = Path.GetFullPath(directoryPath).TrimEnd(PathTrimChars);

    // A path counts as within the root only if it is longer than the root plus one character,
    // starts with the root under PathComparison, and has a PathTrimChars character right after it.
    // This keeps a sibling such as '/data/rootX' out of root '/data/root'. The root itself fails
    // the length test and takes the leaf-name branch.
    if (full.Length > root.Length + 1
     && full.StartsWith(root, PathComparison)
     && Array.IndexOf(PathTrimChars, full[root.Length]) >= 0)
    {
      string relativePath = full.Substring(root.Length + 1);

      // Within the root: the first folder below the root.
      int    firstSeperator = relativePath.IndexOfAny(PathTrimChars);

      // Example: root '/data/root' and path '/data/root/2024/05/a.json' give the relative part
      // '2024/05/a.json' and return '2024'; a relative part with no further separator is returned
      // whole.
      return firstSeperator <= 0
        ? relativePath
        : relativePath.Substring(0, firstSeperator);
    }

    // Outside the root: the leaf name of the root.
    return GetLeafName(root);
  }

  /// <summary>
  /// Begins a registered session I/O on the index.
  /// </summary>
  private SessionIOScope? BeginIndexSessionIO(
    GlobalState gs,
    ExecutionOptions actions,
    SqlExecutionStep? sqlExecutionStep,
    string name,
    string indexPath,
    string directoryName,
    string safeSqlStatement)
  {
    // If registering fails for any reason except cancellation, the failure is traced and null is
    // returned. The index read or write then runs without a scope, and the End methods skip their
    // session I/O part.
    try
    {
      // The End methods measure duration from the scope's StartedUtc, which is begun here with
      // UtcNow.
      return
        DataUtility.BeginSessionIO(
            gs
          , actions
          , sqlExecutionStep
          , Manager.SessionGalvoDor
          , this
          , null
          , Manager
          , name
          , DateTime.UtcNow
          , indexPath
          , directoryName
          , null
          , actions.GetOrAddConcurrentActions().RecursionLevel
          , safeSqlStatement);
    }
    catch (Exception scopeException) when (scopeException is not OperationCanceledException)
    {
      DraritixTrace.WriteLine(
        gs,
        actions,
        $"The {name} of the index '{indexPath}' could not be registered as a session I/O: {scopeException.Message}",
        "itgensgr333");

      return null;
    }
  }

  /// <summary>
  /// Serves as the loader behind the DirectoryIndex delegate: it reads one manifest into records
  /// keyed by string inside a READ session I/O. The finally block reports the outcome, so success,
  /// a failure code and an exception are each recorded.
  /// </summary>
  private IReadOnlyDictionary<string, FileIndexFileRecord>? LoadFileIndex(
    GlobalState gs,
    ExecutionOptions actions,
    SqlExecutionStep? sqlExecutionStep,
    string rootDirectory,
    string directoryPath,
    string manifestPath,
    ObjectDefinition objectDefinition,
    IReadOnlyCollection<string> valueColumns)
  {
    string directoryDepth = GetTopLevelFolder(rootDirectory, directoryPath);
    string shortFullQualifiedName = objectDefinition.GetFullQualifiedName(gs, actions, sqlExecutionStep);

    using SessionIOScope? readSessionIOScope =
      BeginIndexSessionIO(
          gs
        , actions
        , sqlExecutionStep
        , "READ"
        , manifestPath
        , directoryDepth
        , shortFullQualifiedName);

    // Load fills this report, which tells EndReadSessionIO where the data came from, how many
    // bytes were read and any failure code.
    FileIndexReadReport fileIndexReadReport = new();
    IReadOnlyDictionary<string, FileIndexFileRecord>? result = null;
    Exception? readFailure = null;

    try
    {
      result =
        FileIndexManifest.Load(
          gs,
          actions,
          manifestPath,
          fileIndexReadReport);

      return result;
    }
    catch (Exception exception)
    {
      // The exception is kept for the report and rethrown unchanged, so the caller still sees it;
      // result stays null.
      readFailure = exception;

      throw;
    }
    finally
    {
      // This finally block runs before the using declaration disposes the scope, so Complete or
      // Discard acts on a scope that is still open.
      EndReadSessionIO(
        gs,
        actions,
        sqlExecutionStep,
        readSessionIOScope,
        manifestPath,
        directoryDepth,
        objectDefinition,
        shortFullQualifiedName,
        fileIndexReadReport,
        result,
        readFailure);
    }
  }

  /// <summary>
  /// End of a read of the index: the session I/O, and the managed file read of the audit.
  /// </summary>
  private void EndReadSessionIO(
    GlobalState gs,
    ExecutionOptions actions,
    SqlExecutionStep? sqlExecutionStep,
    SessionIOScope? sessionIOScope,
    string manifestPath,
    string directoryDepth,
    ObjectDefinition objectDefinition,
    string shortFullQualifiedName,
    FileIndexReadReport fileIndexReadReport,
    IReadOnlyDictionary<string, FileIndexFileRecord>? records,
    Exception? failure)
  {
    // A read is committed only when it threw nothing and the report carries no failure code; a
    // code without an exception means Load returned normally but the index could not be read.
    bool committed      = (failure == null) && (fileIndexReadReport.FailureMessageCode == null);
    // When Load investigated no source and nothing was thrown, the read leaves no record: the
    // scope is discarded and no managed file read is registered.
    bool nothingRead    = fileIndexReadReport.Source == FileIndexReadSource.NotInvestigated && failure == null;
    // A memory hit counts as cached only when the report also says the disk was not touched.
    bool cachedInMemory = fileIndexReadReport.Source == FileIndexReadSource.Memory && !fileIndexReadReport.TouchedDisk;

    if (sessionIOScope != null)
    {
      try
      {
        if (nothingRead)
        {
          sessionIOScope.Discard(gs, actions);
        }
        else
        {
          TimeSpan elapsed               = DateTime.UtcNow - sessionIOScope.StartedUtc;
          double   totalMilliseconds     = elapsed.TotalMilliseconds;
          string?  failureMessageCode    = fileIndexReadReport.FailureMessageCode;

          // An exception reports its message, or its type name when the message is empty; a
          // failure code on its own reports a fixed text.
          string? failure_message =
            (failure != null
               ? failure.Message.IfNullOrEmpty(failure.GetType().Name)
               : failureMessageCode != null
                 ? $"The index could not be read, so the files are read instead."
                 : null);

          // A cached read books all elapsed time as CPU with no round trip, and any other read
          // books it as I/O with one round trip. Rows are reported only for a committed read, and
          // Source Rendering is reported as a disk-cache hit.
          sessionIOScope.Complete(
            gs,
            actions,
            totalMilliseconds,
            durationOnCpuMs             : cachedInMemory ? totalMilliseconds : 0d,
            durationOnIoMs              : cachedInMemory ? 0d : totalMilliseconds,
            durationOnSleepMs           : 0d,
            successful                  : committed,
            url                         : manifestPath,
            errorMessage                : failure_message,
            errorMessageCode            : failureMessageCode,
            partition                   : null,
            bytesReceived               : fileIndexReadReport.BytesRead,
            bytesSent                   : null,
            roundTrips                  : cachedInMemory ? 0 : 1,
            rowCount                    : committed ? (long?) records?.Count : null,
            fromMemoryCache             : cachedInMemory,
            fromDiskCache               : fileIndexReadReport.Source == FileIndexReadSource.Rendering);
        }
      }
      catch (Exception sessionIOException)
      {
        DraritixTrace.WriteLine(
          gs,
          actions,
          $"The read of the index '{manifestPath}' could not be registered as a session I/O: {sessionIOException.Message}",
          "itgensgr363");
      }
    }

    // Reads that found nothing, and committed reads served from memory, are not registered as
    // managed file reads; a memory read with a failure is still registered.
    if (nothingRead
     || (cachedInMemory
      && committed))
    {
      return;
    }

    try
    {
      // With no exception, a failure code becomes a DraritixSystemException carrying that code, so
      // the read is registered as failed; a clean read passes null.
      Exception? readException =
        failure
     ?? (fileIndexReadReport.FailureMessageCode != null
          ? new DraritixSystemException(
              gs,
              actions,
              fileIndexReadReport.FailureMessageCode,
              $"The index could not be read, so the files are read instead.")
          : null);

      ManagedFilesUtility.RegisterRead(
        gs,
        actions,
        sqlExecutionStep,
        CreateManagedFileContext(gs, actions),
        manifestPath,
        (long?) fileIndexReadReport.BytesRead,
        null,
        readException,
        Name,
        DataContainerId,
        DataContainerAlias,
        directoryDepth,
        objectDefinition.CatalogName,
        objectDefinition.SchemaName,
        objectDefinition.TableName,
        FILE_INDEX_CALL_SAFE_NAME);
    }
    catch (Exception managedFileException)
    {
      DraritixTrace.WriteLine(
        gs,
        actions,
        $"The read of the index '{manifestPath}' could not be registered as a managed file action: {managedFileException.Message}",
        "itgensgr364");
    }
  }

  /// <summary>
  /// Every call creates a new context under the pool identity, marked permanent with an end ten
  /// years after the current time.
  /// </summary>
  private ManagedFileContext CreateManagedFileContext(GlobalState gs, ExecutionOptions actions)
  {
    return
      new(
          gs
        , actions
        , actions.PoolIdentityId
        , "itgensgr332"
        , ManagedFileTypes.Other
        , ManagedFileLifeCycle.Permanent(gs, actions, "file-index", DateTime.UtcNow.AddYears(10)));
  }

  /// <summary>
  /// Writes one flushed group to its manifest inside a WRITE session I/O and returns whether Append
  /// committed it; on false, DescribeFileGroups gives the records back to the index.
  /// </summary>
  private bool AppendFileIndex(
    GlobalState gs,
    ExecutionOptions actions,
    SqlExecutionStep? sqlExecutionStep,
    ObjectDefinition objectDefinition,
    string rootDirectory,
    DirectoryIndex.DirectoryBucket fileIndexFileGroup,
    IReadOnlyCollection<FileIndexFileRecord> fileIndexFileRecords)
  {
    // rootDirectory here is the DirectoryIndex Prefix, and the audit maps the bucket's Directory
    // to the folder directly below it.
    string absoluteDirectoryDepth = GetTopLevelFolder(rootDirectory, fileIndexFileGroup.Directory);
    string shortFullQualifiedName = objectDefinition.GetFullQualifiedName(gs, actions, sqlExecutionStep);

    using SessionIOScope? writeSessionIOScope =
      BeginIndexSessionIO(
          gs
        , actions
        , sqlExecutionStep
        , "WRITE"
        , fileIndexFileGroup.IndexName
        , absoluteDirectoryDepth
        , shortFullQualifiedName);

    // These start as false, zero and null so that the finally block has values to report even when
    // Append throws.
    bool result = false;
    long manifestByteCount = 0;
    long filesByteCount = 0;
    string? failureMessageCode = null;
    Exception? writeFailure = null;

    try
    {
      result =
        FileIndexManifest.Append(
          gs,
          actions,
          fileIndexFileGroup.IndexName,
          fileIndexFileRecords,
          out manifestByteCount,
          out filesByteCount,
          out failureMessageCode);

      return result;
    }
    catch (Exception exception)
    {
      writeFailure = exception;

      throw;
    }
    finally
    {
      EndWriteSessionIO(
        gs,
        actions,
        sqlExecutionStep,
        writeSessionIOScope,
        fileIndexFileGroup.IndexName,
        absoluteDirectoryDepth,
        objectDefinition,
        shortFullQualifiedName,
        fileIndexFileRecords.Count,
        result,
        manifestByteCount,
        filesByteCount,
        failureMessageCode,
        writeFailure);
    }
  }

  /// <summary>
  /// End of a write to the index: the session I/O, and the managed file write of the audit.
  /// </summary>
  private void EndWriteSessionIO(
    GlobalState gs,
    ExecutionOptions actions,
    SqlExecutionStep? sqlExecutionStep,
    SessionIOScope? sessionIOScope,
    string manifestPath,
    string absoluteDirectoryDepth,
    ObjectDefinition objectDefinition,
    string shortFullQualifiedName,
    int writtenRecordCount,
    bool committed,
    long manifestByteCount,
    long filesByteCount,
    string? failureMessageCode,
    Exception? failure)
  {
    // A write counts as successful only when Append committed and no exception escaped.
    bool success = committed && (failure == null);

    // The message comes from the exception first, then from the code itgensgr302, then from a
    // generic text when the write was not committed; a committed write has no message.
    string? failureMessage =
      failure != null
        ? failure.Message.IfNullOrEmpty(failure.GetType().Name)
        : failureMessageCode == "itgensgr302"
          ? "Another writer holds the index, so the descriptions are dropped rather than waited for."
          : !committed
            ? "The index could not be written."
            : null;

    if (sessionIOScope != null)
    {
      try
      {
        double totalMilliseconds = (DateTime.UtcNow - sessionIOScope.StartedUtc).TotalMilliseconds;

        // All elapsed time is booked as I/O with one round trip. Bytes sent are the manifest byte
        // count, left null when it is zero or less, and rows are the record count only on success.
        sessionIOScope.Complete(
          gs,
          actions,
          totalMilliseconds,
          durationOnCpuMs              : 0d,
          durationOnIoMs               : totalMilliseconds,
          durationOnSleepMs            : 0d,
          successful                   : success,
          url                          : manifestPath,
          errorMessage                 : failureMessage,
          errorMessageCode             : failureMessageCode,
          partition                    : null,
          bytesReceived                : null,
          bytesSent                    : manifestByteCount <= 0 ? null : manifestByteCount,
          roundTrips                   : 1,
          rowCount                     : success ? (long) writtenRecordCount : null);
      }
      catch (Exception sessionIOException)
      {
        DraritixTrace.WriteLine(
          gs,
          actions,
          $"The write of the index '{manifestPath}' could not be registered as a session I/O: {sessionIOException.Message}",
          "itgensgr365");
      }
    }

    // Unlike reads, every write is registered as a managed file action, whether it succeeded or
    // not.
    try
    {
      // A write that was not committed and threw nothing becomes a DraritixSystemException with
      // Append's code, or itgensgr301 when Append gave none.
      Exception? writeException =
        failure
     ?? (committed
          ? null
          : new DraritixSystemException(
              gs,
              actions,
              failureMessageCode ?? "itgensgr301",
              failureMessage ?? "The index could not be written."));

      // This registration uses filesByteCount, while the session I/O above uses manifestByteCount.
      ManagedFilesUtility.RegisterWrite(
        gs,
        actions,
        sqlExecutionStep,
        CreateManagedFileContext(gs, actions),
        manifestPath,
        (long?) filesByteCount,
        null,
        writeException,
        Name,
        DataContainerId,
        DataContainerAlias,
        absoluteDirectoryDepth,
        objectDefinition.CatalogName,
        objectDefinition.SchemaName,
        objectDefinition.TableName,
        FILE_INDEX_CALL_SAFE_NAME);
    }
    catch (Exception managedFileException)
    {
      DraritixTrace.WriteLine(
        gs,
        actions,
        $"The write of the index '{manifestPath}' could not be registered as a managed file action: {managedFileException.Message}",
        "itgensgr366");
    }
  }

  /// <summary>
  /// Skip the files of the iteration that the index tells cannot hold a record matching the statement.
  /// </summary>
  private List<(string FilePeriod, string Path)> PruneFilesByIndex(
    GlobalState gs,
    ExecutionOptions actions,
    SqlExecutionStep? sqlExecutionStep,
    string dataSource,
    List<(string FilePeriod, string Path)> absoluteFilePaths,
    Dictionary<string, FileInfo> fileInfosByPath,
    Dictionary<string, List<SimpleFilter>>? filtersToPruneOn,
    DirectoryIndex? fileIndexFetchContext,
    out SqlExecutionFileIndexUse fileIndexUse,
    out long countOfSkippedFiles,
    out long bytesOfSkippedFiles)
  {
    // Both counters start at zero, so they are set on every return, including the early one.
    countOfSkippedFiles = 0;
    bytesOfSkippedFiles = 0;

    // The result is Off when there is no context or the index is only maintained, NoFilter when
    // there are no filters, and Consulted otherwise. Only Consulted goes on to prune.
    fileIndexUse =
      fileIndexFetchContext == null
        ? SqlExecutionFileIndexUse.Off
        : UseFileIndex
          ? filtersToPruneOn == null
            ? SqlExecutionFileIndexUse.NoFilter
            : SqlExecutionFileIndexUse.Consulted
          : SqlExecutionFileIndexUse.Off;

    if (fileIndexUse != SqlExecutionFileIndexUse.Consulted
     || fileIndexFetchContext == null
     || filtersToPruneOn == null)
    {
      // The input list itself is returned, not a copy.
      return absoluteFilePaths;
    }

    List<(string FilePeriod, string Path)> remainingFiles = new(absoluteFilePaths.Count);

    string? firstColumn = null;
    string? firstFilePeriod = null;

    // FileNames is filled from the filters only while it is null, so later calls keep the columns
    // set by the first one.
    fileIndexFetchContext.FileNames ??=
      FileIndexPruner.GetColumnsPrunedOnValues(filtersToPruneOn);

    // Files that are kept stay in the order of the input list.
    foreach ((string filePeriod, string absoluteFilePath) in absoluteFilePaths)
    {
      // A file is skipped only when all three checks pass, in this order: the index has a record
      // for its path, the file still matches that record, and the pruner finds the filters cannot
      // match. A missing record or a changed file keeps the file.
      if (fileIndexFetchContext.TryGetRecord(absoluteFilePath, out FileIndexFileRecord? fileIndexFileRecord)
       && IsIndexedFileUnchanged(fileIndexFileRecord!, absoluteFilePath, fileInfosByPath)
       && !FileIndexPruner.MayMatch(gs, actions, fileIndexFileRecord!, filtersToPruneOn, out string? columnName))
      {
        countOfSkippedFiles++;
        // Skipped bytes come from the record's Size, which equals the file length because the
        // unchanged check has just compared the two.
        bytesOfSkippedFiles += fileIndexFileRecord!.Size;

        // The trace names only the column and period of the first skipped file.
        firstColumn ??= columnName;
        firstFilePeriod ??= filePeriod;
      }
      else
      {
        remainingFiles.Add(new(filePeriod, absoluteFilePath));
      }
    }

    if (countOfSkippedFiles > 0L)
    {
      DraritixTrace.WriteLine(
        gs,
        actions,
        $"Skip {countOfSkippedFiles:N0} of the {absoluteFilePaths.Count:N0} files of '{dataSource}' on the index: they cannot hold a record matching the filters of the statement. The first of them was '{firstFilePeriod}', since {firstColumn}.",
        "itgensgr305");
    }

    return remainingFiles;
  }

  /// <summary>
  /// Adds up the lengths of files found in the map; a path with no entry adds zero, and an empty
  /// list gives 0.
  /// </summary>
  private static long SumFileSizes(List<(string FilePeriod, string Path)> files, Dictionary<string, FileInfo> fileInfosByPath)
  {
    long totalSize = 0;

    foreach ((_ , string path) in files)
    {
      if (fileInfosByPath.TryGetValue(path, out FileInfo? fileInfo))
      {
        totalSize += fileInfo.Length;
      }
    }

    return totalSize;
  }

  /// <summary>
  /// Whether the file still answers to the record of the index: size and modification time the same.
  /// </summary>
  private static bool IsIndexedFileUnchanged(
    FileIndexFileRecord fileIndexFileRecord,
    string absoluteFilePath,
    Dictionary<string, FileInfo>? fileInfosByPath)
  {
    // The caller may supply no information: the cost of asking the file is then paid here.
    if (fileInfosByPath is not { } || !fileInfosByPath.TryGetValue(absoluteFilePath, out FileInfo? fileInfo))
    {
      fileInfo = new(absoluteFilePath);
    }

    // A file that no longer exists never matches its record.
    if (!fileInfo.Exists)
    {
      return false;
    }

    if (fileIndexFileRecord.Size != fileInfo.Length)
    {
      return false;
    }

    // Write times may differ by less than one second. For example, a record at 12:00:00.400 and a
    // file at 12:00:01.300 differ by 0.9 seconds and count as unchanged, while a difference of
    // exactly 1.0 seconds counts as changed.
    return Math.Abs((fileIndexFileRecord.ModifiedUtc - fileInfo.LastWriteTimeUtc).TotalSeconds)
      < 1d;
  }
}
