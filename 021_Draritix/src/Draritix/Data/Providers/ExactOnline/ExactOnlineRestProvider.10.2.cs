/*
 * Keeps a local, versioned copy of one Exact Online table for one partition and brings it up to
 * date by fetching only the rows whose Timestamp is above the last stored maximum, plus the IDs of
 * rows removed since the previous run. The method is a lazy iterator: it takes a lock per service
 * URL, reads the stored metadata and chunked row files from the HTTP disk cache, and decides
 * whether to replay them unchanged, merge them with the delta, or reload everything. It yields
 * rows to the SQL engine as it goes. After the caller has consumed every row, it writes the merged
 * set back as chunk files followed by a new metadata document. When the row counts don't add up,
 * it calls itself with the reload flag set, and that nested call runs inside the lock the outer
 * call already holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Draritix.Basics;
using Draritix.Data.Interfaces;
using Draritix.Data.Providers.OData;
using Draritix.Data.ProviderSupport;
using Draritix.Data.Various;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.ExactOnline
{
  public partial class ExactOnlineRestProvider
     : ODataWithOAuthProvider, IDocumentManagement
  {
    /// <summary>
    /// Get data for added application table.
    /// </summary>
    /// <param name="pGlobalstate">General parameters for this  session, like tracing.</param>
    /// <param name="pOptions">Options for execution.</param>
    /// <param name="pStep">Execution plan for this operation.</param>
    /// <param name="pObjectDefinition">Definition of the object at the source for this provider.</param>
    /// <param name="pRowOffsettedLimit">Offset and limit of the number of rows for this partition.</param>
    /// <param name="pEntityType">Definition of the fields of the entity at the source.</param>
    /// <param name="pPartitionCode">Partition code to use.</param>
    /// <param name="pParameterList">Parameters of the query.</param>
    /// <param name="pBaseUrl">URL without query string parameters for base of request.</param>
    /// <param name="pSelectFields">Fields to select in the request.</param>
    /// <param name="pFlatType">Type of the entity.</param>
    /// <param name="pFields">Requested columns.</param>
    /// <param name="pIncrementalForceReload">If the data set is being reconstructed.</param>
    /// <param name="if_pEventLogEntries">Prefilled event log entries or null.</param>
    /// <returns>Result set for SQL engine.</returns>
    public IEnumerable<NamedArray> GetDataForAddedApplicationTableIncrementalLocked(
      GlobalState pGlobalstate,
      ExecutionOptions pOptions,
      SqlExecutionStep pStep,
      ObjectDefinition pObjectDefinition,
      int? pRowOffsettedLimit,
      JsonTableDefinition pEntityType,
      string pPartitionCode,
      ParameterList pParameterList,
      String pBaseUrl,
      String? pSelectFields,
      String pFlatType,
      HashSet<string> pFields,
      bool pIncrementalForceReload,
      List<EventLogEntry>? if_pEventLogEntries
    )
    {
      // The fully qualified name is used only in trace and log text, so a null object definition
      // gives the label "MISSING" here; the null check that rejects it comes later, inside the try
      // block.
      string tableName = pObjectDefinition?.GetFullQualifiedName(pGlobalstate, pOptions, pStep) ?? "MISSING";

      // Every long wait and every per-row loop below checks this token, so a cancelled request
      // stops the lock wait, the delta processing and the replay of cached rows.
      CancellationToken cancellationToken = pOptions?.CancellationToken ?? CancellationToken.None;

      if (!string.IsNullOrEmpty(pOptions?.RequestId))
      {
        DraritixTrace.WriteLine(
          pGlobalstate,
          pOptions,
          $"Get data for incremental table based on service URL '{pBaseUrl}', originating from request '{pOptions.RequestId}'.",
          "itgeneor772",
          null, pBaseUrl, null, null, null, null, null, tableName, pPartitionCode);
      }

      // The lock is looked up by base URL. Two partitions or queries that share a service URL
      // therefore serialize on one lock, even though their data and metadata files are kept apart
      // by fingerprint and partition.
      NamedLock incrementalTableLocks = GetIncrementalTableLocks(pGlobalstate, pOptions);
      var incrementalLock = incrementalTableLocks.GetLock(pGlobalstate, pOptions, pBaseUrl);

      // A nested reconstruction call passes true for pIncrementalForceReload while its caller
      // still holds the lock. Skipping acquisition here, and skipping the release in the finally
      // block, stops the nested call from deadlocking on the same lock or freeing it early.
      if (!pIncrementalForceReload)
      {
        DraritixTrace.WriteLine(
          pGlobalstate,
          pOptions,
          $"Acquiring lock for handling of incremental table based on service URL '{pBaseUrl}'.",
          "itgeneor748",
          null, pBaseUrl, null, null, null, null, null, tableName, pPartitionCode);

        // Measured from here and not per attempt, so the trace and the timeout test below report
        // the total time spent waiting across all the 30-second attempts.
        DateTime lockWaitStart = DateTime.UtcNow;

        // Each attempt waits up to 30,000 ms. Because this is an iterator, the wait runs on the
        // first MoveNext and not when the method is called; the lock is held until enumeration
        // finishes or the enumerator is disposed (foreach disposes it).
        while (!incrementalLock.Wait(pGlobalstate, pOptions, 30000, cancellationToken, "itgeneor804", null))
        {
          long waitedMs = (long)(DateTime.UtcNow - lockWaitStart).TotalMilliseconds;
          long waitedSec = waitedMs / 1000L;

          DraritixTrace.WriteLine(
            pGlobalstate,
            pOptions,
            $"Could not acquire a lock for handling of incremental table based on service URL '{pBaseUrl}' for {waitedSec:N0} seconds.",
            "itgeneor753",
            null, pBaseUrl, waitedMs, null, null, null, null, tableName, pPartitionCode);

          // Checked after each timed-out attempt, so cancellation takes effect within about 30
          // seconds even if the lock is never released.
          cancellationToken.ThrowIfCancellationRequested();

          // The limit is strictly above 1,800 seconds. With 30-second attempts, for example, 60
          // failures give about 1,800 seconds and one more wait is allowed; roughly the 61st
          // failed attempt throws.
          if (waitedSec > 1800L)
          {
            throw new DraritixSystemException(
              pGlobalstate, pOptions, "itgeneor754",
              $"Failed to acquire a lock for handling of incremental table based on service URL '{pBaseUrl}' for {waitedSec:N0} seconds.");
          }
        }

        DraritixTrace.WriteLine(
          pGlobalstate,
          pOptions,
          $"Acquired lock for handling of incremental table based on service URL '{pBaseUrl}'.",
          "itgeneor752",
          null, pBaseUrl, null, null, null, null, null, tableName, pPartitionCode);
      }
      else
      {
        DraritixTrace.WriteLine(
          pGlobalstate,
          pOptions,
          $"No need to acquire the lock for handling of incremental table based on service URL '{pBaseUrl}' since it was already obtained.",
          "itgeneor749",
          null, pBaseUrl, null, null, null, null, null, tableName, pPartitionCode);
      }

      // Everything from here on is inside try/finally, so the lock taken above is released however
      // enumeration ends: normally, by an exception, or by early disposal of the enumerator.
      try
      {
        cancellationToken.ThrowIfCancellationRequested();

        // Collects the primary keys already emitted, and AddCountingRow receives it for every
        // yielded row with a source label of "cache", "modifiedandnew" or "old". It starts with
        // room for 100 entries and grows as needed.
        Dictionary<Guid, string> seenRowIds = new Dictionary<Guid, string>(100);
        // A nested reconstruction call receives its caller's list here, so both levels append to a
        // single log. A top-level call starts empty and later merges in the entries stored with
        // the previous version.
        List<EventLogEntry> eventLogEntries = if_pEventLogEntries ?? new List<EventLogEntry>();
        List<ExactOnlineIncrementalStatistic> statistics = new List<ExactOnlineIncrementalStatistic>();

        string dataContainerId = DataContainerId;

        // The division's timestamp environment is stored in the metadata. If it differs on the
        // next run, the stored timestamps are not comparable and a full reload is forced further
        // down.
        var division = exactOnlineSession.GetDivision(pGlobalstate, pOptions, pPartitionCode);

        if (division == null)
        {
          throw new DraritixSystemException(
            pGlobalstate, pOptions, "itgeneor245",
            $"The Exact division for partition '{pPartitionCode}' can not be found.");
        }

        string timestampEnvironment = division.MoveTimestampEnvironment;

        // The predefined incremental cache settings are cloned and merged with the request
        // options. Every read and write of metadata and chunk files uses this one settings object.
        CacheSettings incrementalCacheSettings = PredefinedCacheSettings.AllIncrementalSettings.ClonePredefinedAndMerge(pOptions, CacheType.Incremental);

        if (pObjectDefinition == null)
        {
          throw new DraritixSystemException(pGlobalstate, pOptions, "itgeneor205", "Missing object definition.");
        }

        if (pObjectDefinition.GetFields(pGlobalstate, pOptions, pStep) == null)
        {
          throw new DraritixSystemException(pGlobalstate, pOptions, "itgeneor207", "Missing object definition fields.");
        }

        // The fingerprint covers the table specification including its columns. Changing the
        // selected columns therefore gives a different metadata key and chunk file names, and the
        // old copy is not reused for the new shape.
        string fingerprint = TableSpecification.FromObjectDefinition(pGlobalstate, pOptions, pStep, pObjectDefinition).FingerPrintWithColumnsMd5;

        // The "previous" label and the table name are passed on only to DeleteAllIncrementalFiles,
        // which removes the stored copy.
        string versionLabel = "previous";
        string objectTableName = pObjectDefinition.TableName;

        string absoluteUrl = GenericProvider.MakeUrlAbsolute(pBaseUrl, GetApiBaseUrlTrimSlash(pGlobalstate, pOptions, pObjectDefinition));

        // The doubled braces leave a literal {0} in the pattern, and StringifyFormat.FormatSafe
        // fills it with the chunk index later. For example, offset 0 gives
        // "<fingerprint>-chunk-0", offset 1 gives "<fingerprint>-chunk-1", and so on.
        string chunkFilePattern = $"{fingerprint}-chunk-{{0}}";

        // The WriteChunk callback adds to this list while rows are serialized. Its count is stored
        // as NumberOfDataFiles, which the next run checks against the chunk files it can find on
        // disk.
        List<ExactOnlineIncrementalDataFile> dataFiles = new List<ExactOnlineIncrementalDataFile>();

        // Chunk reads and writes go through the two callbacks, which turn each chunk into its own
        // disk-cache file under the same settings, URL, partition and data container. ChunkSize
        // sets how large each chunk may grow before the next one starts.
        ChunkedDiskCacheStreamConfig chunkedStreamConfig = new ChunkedDiskCacheStreamConfig
        {
          Context = chunkFilePattern,
          ChunkSize = 100000000,
          ReadChunk = readChunkData => ReadIncrementalDataChunk(pGlobalstate, pOptions, pStep, incrementalCacheSettings, absoluteUrl, pObjectDefinition, pPartitionCode, dataContainerId, readChunkData),
          WriteChunk = writeChunkData => WriteIncrementalDataChunk(pGlobalstate, pOptions, pStep, incrementalCacheSettings, absoluteUrl, pObjectDefinition, pPartitionCode, dataContainerId, dataFiles, writeChunkData)
        };

        JsonSerializerSettings serializerSettings = GetSerializerSettings();

        List<NamedArray> rowsToSave = new List<NamedArray>();

        // Rows from the delta are stored through this shared object as compressed NamedArray
        // copies before they are added to rowsToSave. The yielded row stays the uncompressed
        // original.
        SharedResultSetObjects sharedResultSetObjects = new SharedResultSetObjects(pGlobalstate, pOptions, "newVersionRowToSave", true, true, true);

        // These flags and values are decided in the metadata block below. cacheUpToDate means the
        // stored copy may be replayed without a delta; useOldResults means the stored rows are
        // read back and merged; rowCountPrevious is the base for the row-count check.
        bool cacheUpToDate = false;
        bool useOldResults = false;
        bool metadataFound = false;
        ExactOnlineIncrementalMetadata? metadata = null;
        IEnumerable<NamedArray>? oldResults = null;
        long? rowCountPrevious = null;
        int version = 0;
        string? metadataUri = null;
        TimeSpan? downloadDurationPreviousRows = null;

        // The validation and the whole reading of stored state share one catch. It adds table,
        // partition, entity type and timestamp-environment context to any exception and rethrows
        // it with its stack intact.
        try
        {
          if (pEntityType == null)
          {
            throw new DraritixSystemException(pGlobalstate, pOptions, "itgeneor204", "Missing fields.");
          }

          if (pEntityType.Fields == null)
          {
            throw new DraritixSystemException(pGlobalstate, pOptions, "itgeneor206", "Missing field list.");
          }

          if (string.IsNullOrEmpty(pPartitionCode))
          {
            throw new DraritixSystemException(pGlobalstate, pOptions, "itgeneor203", "Missing partition.");
          }

          if (string.IsNullOrEmpty(pBaseUrl))
          {
            throw new DraritixSystemException(pGlobalstate, pOptions, "itgeneor247", "Missing service URL.");
          }

          if (string.IsNullOrEmpty(pSelectFields))
          {
            throw new DraritixSystemException(pGlobalstate, pOptions, "itgeneor248", "Missing service URL select fields.");
          }

          AddEventLogEntry(
            pGlobalstate, pOptions, eventLogEntries, null, "itgeneor252",
            $"Download table '{tableName}' with incremental data on partition '{pPartitionCode}' (timestamp environment '{timestampEnvironment}').",
            dataContainerId, pPartitionCode, tableName,
            null, timestampEnvironment, null, null, null, null, null, null, null, null, null,
            null, null, null, null);

          // Item1 of the result is used both as the disk-cache key of the metadata document and as
          // a file path. The same function, given a chunk file name, is used later to build the
          // chunk paths probed with File.Exists.
          metadataUri = GetMetadataUrlUri(pGlobalstate, pOptions, pStep, incrementalCacheSettings, absoluteUrl, pObjectDefinition, pPartitionCode, dataContainerId, fingerprint).Item1;

          // The checksum of the metadata key serves only as a short ID in event log text. It never
          // selects files.
          string uid = Encryption.DetermineChecksum(pGlobalstate, pOptions, metadataUri);

          // In a reconstruction every stored file is deleted before the metadata lookup, so this
          // call starts at version 1 unless a metadata document is still found below.
          if (pIncrementalForceReload)
          {
            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, null, "itgeneor724",
              $"Existing HTTP disk cache with ID '{uid}' is about to be deleted.",
              dataContainerId, pPartitionCode, tableName,
              null, uid, null, null, null, null, null, null, null, null, null,
              null, null, null, metadataUri);

            version = 1;

            DeleteAllIncrementalFiles(pGlobalstate, pOptions, pStep, eventLogEntries, incrementalCacheSettings, absoluteUrl, pObjectDefinition, pPartitionCode, versionLabel, chunkFilePattern, version, metadataUri, dataContainerId, tableName, objectTableName);
          }

          DateTime loadStart = DateTime.UtcNow;

          // Reads only the metadata document, not the row chunks. The out object holds the cached
          // response body together with its creation date, which drives the age rules that follow.
          metadataFound = TryGetHttpFromDiskCacheFromFile(
            pGlobalstate,
            pOptions,
            pStep,
            pObjectDefinition,
            pParameterList,
            $"{tableName} (metadata)",
            null,
            incrementalCacheSettings,
            fingerprint,
            metadataUri,
            null,
            httpDiskCacheCompressionLevel,
            null,
            dataContainerId,
            true,
            pPartitionCode,
            tableName,
            out HttpResponseCacheObject? metadataCacheObject,
            out ExecutionStatistics? _);

          if (metadataFound)
          {
            if (metadataCacheObject != null)
            {
              try
              {
                // Values in the request options take precedence over the provider's own defaults.
                // A missing maximum age combined with disk-cache reads enabled means "accept any
                // age".
                int? maxAgeSec = pOptions?.RetrieveFromDiskCacheMaxAgeSec ?? RetrieveFromHttpDiskCacheMaxAgeSec;
                bool useDiskCacheRead = pOptions?.RetrieveFromDiskCache ?? UseHttpDiskCacheRead;

                // These four branches only set cacheUpToDate. Whether the stored rows can actually
                // be replayed still depends on the reload checks further on: if those reject the
                // old data, oldResults stays null and a full download runs even when cacheUpToDate
                // is true.
                if (useDiskCacheRead)
                {
                  if (!maxAgeSec.HasValue)
                  {
                    AddEventLogEntry(
                      pGlobalstate, pOptions, eventLogEntries, null, "itgeneor756",
                      "Take contents from disk cache forever when possible. Do not update Incremental table.",
                      dataContainerId, pPartitionCode, tableName,
                      null, null, null, null, null, null, null, null, null, null, null,
                      null, 10, null, null);

                    cacheUpToDate = true;
                  }
                  else if (DataUtility.AcceptableAgeUtc(pGlobalstate, pOptions, metadataCacheObject.CreationDateUtc, maxAgeSec))
                  {
                    AddEventLogEntry(
                      pGlobalstate, pOptions, eventLogEntries, null, "itgeneor757",
                      $"Take contents from disk cache dated at '{metadataCacheObject.CreationDateUtc}' since does not exceed maximum age of {maxAgeSec:N0} seconds.",
                      dataContainerId, pPartitionCode, tableName,
                      null, null, null, null, null, null, null, null, null, null, null,
                      null, 10, null, null);

                    cacheUpToDate = true;
                  }
                  else
                  {
                    AddEventLogEntry(
                      pGlobalstate, pOptions, eventLogEntries, null, "itgeneor758",
                      $"Update Incremental table since disk cache dated at '{metadataCacheObject.CreationDateUtc}' is older than maximum age of {maxAgeSec:N0} seconds.",
                      dataContainerId, pPartitionCode, tableName,
                      null, null, null, null, null, null, null, null, null, null, null,
                      null, 10, null, null);

                    cacheUpToDate = false;
                  }
                }
                else
                {
                  AddEventLogEntry(
                    pGlobalstate, pOptions, eventLogEntries, null, "itgeneor759",
                    $"Update Incremental table since use of the disk cache dated at '{metadataCacheObject.CreationDateUtc}' is not requested.",
                    dataContainerId, pPartitionCode, tableName,
                    null, null, null, null, null, null, null, null, null, null, null,
                    null, 10, null, null);

                  cacheUpToDate = false;
                }

                // An empty body deserializes to nothing and is treated like a failed
                // deserialization: both end in the itgeneor295 exception just below.
                if (!string.IsNullOrEmpty(metadataCacheObject.ResponseTextBody))
                {
                  metadata = JsonConvert.DeserializeObject<ExactOnlineIncrementalMetadata>(metadataCacheObject.ResponseTextBody, serializerSettings);
                }
                else
                {
                  metadata = null;
                }

                if (metadata == null)
                {
                  throw new DraritixSystemException(
                    pGlobalstate, pOptions, "itgeneor295",
                    $"Could not retrieve old data set of '{tableName}' on partition '{pPartitionCode}' ('{metadataUri}').");
                }

                // Statistics and event log entries are required in the stored metadata because
                // both lists are carried forward into the new version.
                if (metadata.Statistics == null)
                {
                  throw new DraritixSystemException(
                    pGlobalstate, pOptions, "itgeneor297",
                    $"Missing statistics on old data set of '{tableName}' on partition '{pPartitionCode}' ('{metadataUri}').");
                }

                if (metadata.EventLogEntries == null)
                {
                  throw new DraritixSystemException(
                    pGlobalstate, pOptions, "itgeneor298",
                    $"Missing event log entries on old data set of '{tableName}' on partition '{pPartitionCode}' ('{metadataUri}').");
                }

                // The reload checks run in a fixed order and the first match wins: forced
                // reconstruction, an algorithm version other than 10, a changed timestamp
                // environment, a first download older than MaxMainIncrementalDataAgeDays, and a
                // last update older than MaxMainIncrementalDataUnusedAgeDays. Each one sets
                // rowCountPrevious to 0 and discards the old rows.
                if (pIncrementalForceReload)
                {
                  useOldResults = false;
                  rowCountPrevious = 0;

                  // Version numbers go up even on a full reload, so a stored version of 7 gives
                  // version 8 here; a missing stored version counts as 0 and gives 1.
                  version = (metadata.Version ?? 0) + 1;

                  AddEventLogEntry(
                    pGlobalstate, pOptions, eventLogEntries, version, "itgeneor798",
                    $"Reconstructing. Do not reuse old data. Full reload of approximately {metadata.RowCount:N0} rows.",
                    dataContainerId, pPartitionCode, tableName,
                    version.ToString(), null, null, null, null, null, null, null, null, null, null,
                    null, 10, null, null);
                }
                else if (metadata.AlgorithmVersion != 10)
                {
                  useOldResults = false;
                  rowCountPrevious = 0;

                  version = (metadata.Version ?? 0) + 1;

                  AddEventLogEntry(
                    pGlobalstate, pOptions, eventLogEntries, version, "itgeneor251",
                    $"Algorithm version changes from {metadata.AlgorithmVersion:N0} to {10:N0}. Full reload of approximately {metadata.RowCount:N0} rows.",
                    dataContainerId, pPartitionCode, tableName,
                    version.ToString(), null, null, null, null, null, null, null, null, null, null,
                    null, 10, null, null);
                }
                else if (metadata.TimestampEnvironment != timestampEnvironment)
                {
                  useOldResults = false;
                  rowCountPrevious = 0;

                  version = (metadata.Version ?? 0) + 1;

                  AddEventLogEntry(
                    pGlobalstate, pOptions, eventLogEntries, version, "itgeneor253",
                    $"Timestamp environment changes from {metadata.TimestampEnvironment} to {timestampEnvironment}. Full reload of approximately {metadata.RowCount:N0} rows.",
                    dataContainerId, pPartitionCode, tableName,
                    version.ToString(), null, null, null, null, null, null, null, null, null, null,
                    null, metadata.RowCount, null, null);
                }
                else if (metadata.CreatedUtc < DateTime.UtcNow.AddDays(-1 * MaxMainIncrementalDataAgeDays))
                {
                  useOldResults = false;
                  rowCountPrevious = 0;

                  version = (metadata.Version ?? 0) + 1;

                  AddEventLogEntry(
                    pGlobalstate, pOptions, eventLogEntries, version, "itgeneor318",
                    $"Initial download done at {metadata.CreatedUtc} is too old (maximum age set to {MaxMainIncrementalDataAgeDays:N0} days). Full reload of approximately {metadata.RowCount:N0} rows.",
                    dataContainerId, pPartitionCode, tableName,
                    version.ToString(), null, null, null, null, null, null, null, null, null, null,
                    null, metadata.RowCount, null, null);
                }
                else if (metadata.LastModifiedUtc < DateTime.UtcNow.AddDays(-1 * MaxMainIncrementalDataUnusedAgeDays))
                {
                  useOldResults = false;
                  rowCountPrevious = 0;

                  version = (metadata.Version ?? 0) + 1;

                  AddEventLogEntry(
                    pGlobalstate, pOptions, eventLogEntries, version, "itgeneor319",
                    $"Most recent download at {metadata.LastModifiedUtc} is has not been refreshed recently enough (maximum last unused age set to {MaxMainIncrementalDataUnusedAgeDays:N0} days). Full reload of approximately {metadata.RowCount:N0} rows.",
                    dataContainerId, pPartitionCode, tableName,
                    version.ToString(), null, null, null, null, null, null, null, null, null, null,
                    null, metadata.RowCount, null, null);
                }
                else
                {
                  // Counts chunk files by probing offsets 0, 1, 2 and so on until a file is
                  // absent. For example, if chunks 0, 1 and 2 exist and 3 does not, loadedFiles is
                  // 3. A gap in the sequence stops the count early.
                  int dataFileOffset = 0;
                  bool hasRemaining;

                  do
                  {
                    string dataFileName = StringifyFormat.FormatSafe(chunkFilePattern, dataFileOffset);

                    hasRemaining = File.Exists(GetMetadataUrlUri(pGlobalstate, pOptions, pStep, incrementalCacheSettings, absoluteUrl, pObjectDefinition, pPartitionCode, dataContainerId, dataFileName).Item1);

                    if (hasRemaining)
                    {
                      dataFileOffset++;
                    }
                  } while (hasRemaining);

                  int loadedFiles = dataFileOffset;

                  // A mismatch between the stored file count and the files found means the chunk
                  // set is incomplete or contains leftovers, so the old rows are not read and a
                  // full reload follows.
                  if (metadata.NumberOfDataFiles != loadedFiles)
                  {
                    useOldResults = false;
                    rowCountPrevious = 0;

                    version = (metadata.Version ?? 0) + 1;

                    AddEventLogEntry(
                      pGlobalstate, pOptions, eventLogEntries, version, "itgeneor796",
                      $"Can't find all data files for most recent download at {metadata.LastModifiedUtc}. Expecting {metadata.NumberOfDataFiles:N0} data files, found {loadedFiles:N0} data files on disk. Full reload of approximately {metadata.RowCount:N0} rows.",
                      dataContainerId, pPartitionCode, tableName,
                      version.ToString(),
                      metadata.LastModifiedUtc.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss"),
                      metadata.NumberOfDataFiles.ToString(),
                      loadedFiles.ToString(),
                      null, null, null, null, null, null, null,
                      null, metadata.RowCount, null, null);
                  }
                  else
                  {
                    // This is the only path that reuses stored rows. The stored RowCount becomes
                    // the base that the row-count check adds to and subtracts from.
                    rowCountPrevious = metadata.RowCount;
                    useOldResults = true;

                    version = (metadata.Version ?? 0) + 1;

                    AddEventLogEntry(
                      pGlobalstate, pOptions, eventLogEntries, version, "itgeneor286",
                      $"Use existing HTTP disk cache with ID '{uid}'.",
                      dataContainerId, pPartitionCode, tableName,
                      version.ToString(),
                      metadata.LastModifiedUtc.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss"),
                      metadata.NumberOfDataFiles.ToString(),
                      loadedFiles.ToString(),
                      uid,
                      null, null, null, null, null, null,
                      null, metadata.RowCount, null, metadataUri);
                  }
                }

                // Transmit messages from disk into current version.
                if (if_pEventLogEntries == null && metadata.EventLogEntries != null)
                {
                  eventLogEntries = eventLogEntries.Concat(metadata.EventLogEntries).ToList();
                }

                // Transmit statistics into current download.
                if (metadata.Statistics != null)
                {
                  // Earlier statistics are carried into this run's list. The newest ones are later
                  // trimmed to a size-dependent limit before they are saved.
                  statistics = statistics.Concat(metadata.Statistics).ToList();
                }
              }
              catch (Exception e)
              {
                // Adds the chunk configuration and every identifying field of the cached metadata
                // response to the exception, then rethrows it. metadataCacheObject is known to be
                // non-null inside this block.
                e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-config-context", chunkedStreamConfig?.Context);
                e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-config-size", chunkedStreamConfig?.ChunkSize);
                e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-cache-compression", metadataCacheObject.CompressionLevel);
                e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-cache-created", metadataCacheObject.CreationDateUtc.ToString("yyyyMMddHHmmssfff"));
                e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-cache-data-container-id", metadataCacheObject.DataContainerId);
                e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-cache-id", metadataCacheObject.Id);
                e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-cache-logon-code", metadataCacheObject.LogOnCode);
                e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-cache-method", metadataCacheObject.Method);
                e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-cache-payload-type", metadataCacheObject.PayloadType);
                e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-cache-protocol-version", metadataCacheObject.ProtocolVersion);
                e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-cache-response-status-code", metadataCacheObject.ResponseStatusCode);
                e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-cache-response-content-type", metadataCacheObject.ResponseContentType);
                e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-cache-url", metadataCacheObject.Url);

                throw;
              }

              if (useOldResults)
              {
                // Reads the stored rows back through the chunked stream, with the ReadChunk
                // callback loading each chunk file in turn. oldResults is enumerated later, either
                // for a plain replay or during the merge.
                oldResults = ReadIncrementalDataFromChunkedStream(
                  pGlobalstate,
                  pOptions,
                  pStep,
                  chunkedStreamConfig,
                  serializerSettings,
                  pObjectDefinition,
                  pPartitionCode,
                  sharedResultSetObjects);

                if (oldResults == null)
                {
                  throw new DraritixSystemException(
                    pGlobalstate, pOptions, "itgeneor296",
                    $"Missing object on old data set of '{tableName}' on partition '{pPartitionCode}' ('{metadataUri}').");
                }
              }
              else
              {
                AddEventLogEntry(
                  pGlobalstate, pOptions, eventLogEntries, version, "itgeneor704",
                  $"Existing HTTP disk cache with ID '{uid}' is about to be deleted.",
                  dataContainerId, pPartitionCode, tableName,
                  version.ToString(), uid, null, null, null, null, null, null, null, null, null,
                  null, null, null, metadataUri);

                // The old copy is removed as soon as it is judged unusable. A run that then fails
                // before saving leaves no stored copy at all, and the next run starts over at the
                // initial load.
                DeleteAllIncrementalFiles(pGlobalstate, pOptions, pStep, eventLogEntries, incrementalCacheSettings, absoluteUrl, pObjectDefinition, pPartitionCode, versionLabel, chunkFilePattern, version, metadataUri, dataContainerId, tableName, objectTableName);

                oldResults = null;
              }
            }
            else
            {
              cacheUpToDate = false;
              metadata = null;
              oldResults = null;
              rowCountPrevious = 0;

              version = 1;

              AddEventLogEntry(
                pGlobalstate, pOptions, eventLogEntries, version, "itgeneor287",
                $"Existing HTTP disk cache with ID '{uid}' is not usable.",
                dataContainerId, pPartitionCode, tableName,
                version.ToString(), uid, null, null, null, null, null, null, null, null, null,
                null, null, null, metadataUri);
            }
          }
          else
          {
            cacheUpToDate = false;
            metadata = null;
            oldResults = null;
            rowCountPrevious = 0;

            version = 1;

            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor288",
              $"No HTTP disk cache with ID '{uid}' available.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), uid, null, null, null, null, null, null, null, null, null,
              null, null, null, metadataUri);
          }

          // Covers the metadata read, the reload decisions and, where applicable, setting up the
          // old-row reader and deleting files. It is stored as the "previous rows" download
          // duration.
          downloadDurationPreviousRows = DateTime.UtcNow - loadStart;
        }
        catch (Exception e)
        {
          e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-object-name", tableName);
          e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-partition-code", pPartitionCode);
          e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-type-id", pFlatType);
          e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-timestamp-environment", timestampEnvironment);

          throw;
        }

        // Used for the $count requests and the deleted-rows query so that their answers reflect
        // the live state and are never read from or written to any cache.
        ExecutionOptions noCacheOptions = new ExecutionOptions(pOptions, "GetDataForAddedApplicationTableIncrementalLocked")
        {
          RetrieveFromDiskCache = false,
          RetrieveFromHttpMemoryCache = false,
          StoreInDiskCache = false,
          StoreInHttpMemoryCache = false
        };

        string primaryKeyColumn = pObjectDefinition.PrimaryKeyField;

        // The primary key drives deduplication, deletion matching and the replacement of changed
        // old rows. Without it none of the merge steps can work, so the method stops here.
        if (primaryKeyColumn == null)
        {
          throw new DraritixSystemException(
            pGlobalstate, pOptions, "itgeneor642",
            $"The incremental table '{tableName}' has no primary key column.");
        }

        // Maps each source field name to its conversion function. CorrectRowDataTypes applies
        // these functions to rows that come from the stored JSON, whose values may not have the
        // declared column types after deserialization.
        var columnTypeConversions = pEntityType.Fields
          .Select(column => (column, column.ConvertColumnDataTypeToType(pGlobalstate, pOptions, pStep), column.GetConvertColumnTypeFunc(pGlobalstate, pOptions, pStep)))
          .ToDictionarySafe(
            pGlobalstate,
            pOptions,
            x => x.column.Name,
            x => x.Item3);

        string[] requestedColumns = pObjectDefinition.GetFields(pGlobalstate, pOptions, pStep).Select(field => field.Name).ToArray();

        CacheSettings disabledCacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(pOptions, CacheType.UnderlyingProvider);

        // The OData $count segment returns the table's row count. It is requested at the start
        // here and, when a previous count exists, again after the delta, and the two values bound
        // the sanity check.
        string countUrl = $"{pBaseUrl}/$count";

        string acceptHeaderText = StringifyFormat.JoinNull(",", "application/json;charset=utf-8", "text/plain;charset=utf-8");

        string rowCountStartText = Get(
          pGlobalstate,
          noCacheOptions,
          pStep,
          countUrl,
          acceptHeaderText,
          null,
          null,
          pPartitionCode,
          disabledCacheSettings,
          true,
          false,
          null,
          out ExecutionStatistics countStatistics,
          $"{tableName}/$count",
          null,
          true,
          null,
          true,
          null);

        long? rowCountStart;

        // A JSON-looking answer, such as an error body, is not parsed as a number; the start count
        // becomes null and the later row-count check is skipped.
        if (DataUtility.IsTextPossiblyJson(rowCountStartText))
        {
          rowCountStart = null;
        }
        else
        {
          rowCountStart = DataUtility.ConvertToLong(pGlobalstate, pOptions, rowCountStartText);
        }

        AddEventLogEntry(
          pGlobalstate, pOptions, eventLogEntries, version, "itgeneor778",
          $"According to Exact Online there are at start precisely {rowCountStart:N0} rows for partition '{pPartitionCode}' on table '{tableName}'.",
          dataContainerId, pPartitionCode, tableName,
          version.ToString(), fingerprint, null, null, null, null, null, null, null, null, null,
          null, null, null, null);

        long? maxSeenTimestampCurrentLong;
        DateTime? maxSeenTimestampCurrentDateTime;
        long? maxSeenTimestampOriginalLong;
        DateTime? maxSeenTimestampOriginalDateTime;
        long? previousTimestampLong;
        long? deletedRowsFoundCountTotal;
        long deletedRowCount = 0;
        TimeSpan? downloadDurationDeletedRows = null;
        ExecutionOptions fetchOptions;
        bool deduplicateRows;

        // oldResults is non-null only when useOldResults was chosen, so this branch is the merge
        // or replay path. The two checks that follow enforce this in code.
        if (oldResults != null)
        {
          try
          {
            if (pIncrementalForceReload)
            {
              throw new DraritixSystemException(pGlobalstate, pOptions, "itgeneor784", "Old result data can not exist when reconstructing data set.");
            }

            if (metadata == null)
            {
              throw new DraritixSystemException(pGlobalstate, pOptions, "itgeneor699", "Metadata missing.");
            }
          }
          catch (Exception e)
          {
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-inc-partition-code", pPartitionCode);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-inc-parameter-count", pParameterList?.Count);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-inc-service-url", pBaseUrl);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-inc-select-url", pSelectFields);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-inc-entity-type", pFlatType);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-inc-fields-count", pFields?.Count);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-inc-reconstructing", pIncrementalForceReload);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-inc-entries-count", if_pEventLogEntries?.Count);

            throw;
          }

          // A fresh cache is replayed as it is: no delta query is built and nothing is saved. The
          // $count request above has still been made by this point.
          if (cacheUpToDate)
          {
            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor302",
              $"Use cached incremental results for partition '{pPartitionCode}' on table '{tableName}'.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), fingerprint, null, null, null, null, null, null, null, null, null,
              null, null, null, null);

            int returnedCount = 0;

            // Type correction is applied to each stored row before AddCountingRow records it and
            // before it is yielded, so the caller gets the same column types as for freshly
            // fetched rows.
            foreach (var value in oldResults)
            {
              CorrectRowDataTypes(
                pGlobalstate,
                pOptions,
                requestedColumns,
                value,
                columnTypeConversions);

              AddCountingRow(pGlobalstate, pOptions, pStep, seenRowIds, pObjectDefinition, pPartitionCode, value, primaryKeyColumn, "cache");

              cancellationToken.ThrowIfCancellationRequested();

              yield return value;

              returnedCount++;
            }

            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor794",
              $"Returned {returnedCount:N0} cached rows when returning incremental results for partition '{pPartitionCode}' on table '{tableName}'.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              null, null, null, null);

            yield break;
          }

          // The stored current maximum becomes both the starting point and the "original" value
          // for this run. The delta filter below uses the original value, while the current value
          // can move forward during the merge.
          maxSeenTimestampCurrentLong = metadata.MaxSeenTimestampCurrentLong;
          maxSeenTimestampCurrentDateTime = metadata.MaxSeenTimestampCurrentDateTime;
          maxSeenTimestampOriginalLong = metadata.MaxSeenTimestampCurrentLong;
          maxSeenTimestampOriginalDateTime = metadata.MaxSeenTimestampCurrentDateTime;
          // The deleted-rows search starts from the maximum stored before the previous run, not
          // the latest one, so deletions the previous run might not have seen are asked for again.
          previousTimestampLong = metadata.MaxSeenTimestampPreviousLong;
          deletedRowsFoundCountTotal = metadata.DeletedRowsFoundCountTotal;

          fetchOptions = noCacheOptions;
          deduplicateRows = false;
        }
        else
        {
          // With no usable old copy everything starts empty. Setting rowCountStart to null here
          // also switches off the row-count sanity check for this initial load.
          maxSeenTimestampCurrentLong = null;
          maxSeenTimestampCurrentDateTime = null;
          maxSeenTimestampOriginalLong = null;
          maxSeenTimestampOriginalDateTime = null;
          deletedRowsFoundCountTotal = 0;
          deletedRowCount = 0;
          downloadDurationDeletedRows = TimeSpan.Zero;
          rowCountStart = null;
          previousTimestampLong = null;

          // The initial download may be served from, and is stored in, the HTTP disk cache for up
          // to MaxMainIncrementalDataUnusedAgeDays days, counted in seconds. For example, 30 days
          // gives 30 × 86,400 = 2,592,000 seconds.
          fetchOptions = new ExecutionOptions(pOptions, "GetDataForAddedApplicationTableIncrementalLocked")
          {
            RetrieveFromDiskCache = true,
            RetrieveFromHttpMemoryCache = false,
            StoreInDiskCache = true,
            StoreInHttpMemoryCache = false,
            RetrieveFromDiskCacheMaxAgeSec = MaxMainIncrementalDataUnusedAgeDays * 60 * 60 * 24,
            StoreAnswerInDiskCacheMaxAgeSec = MaxMainIncrementalDataUnusedAgeDays * 60 * 60 * 24
          };

          // Deduplication by primary key, ordered by Timestamp, is applied only to the full
          // initial download. The filtered delta of an incremental run is taken as it arrives.
          deduplicateRows = true;

          AddEventLogEntry(
            pGlobalstate, pOptions, eventLogEntries, version, "itgeneor255",
            $"Initial load of incremental results of partition '{pPartitionCode}' on table '{tableName}'.",
            dataContainerId, pPartitionCode, tableName,
            version.ToString(), null, null, null, null, null, null, null, null, null, null,
            null, null, null, null);
        }

        long newRowCount = 0;
        long skippedDeletedRowCount = 0;

        List<JsonWalkInfo> jsonWalkInfoList = GetJsonWalkInfoList(pGlobalstate, pOptions, pEntityType);

        DateTime modifiedRowsLoadStart = DateTime.UtcNow;

        // Builds an OData query ordered by Timestamp. For example:
        // base?$orderby=Timestamp&$filter=Timestamp+gt+12345L&$select=ID,Name. The L suffix marks
        // a 64-bit literal, and the filter is left out on an initial load so that every row is
        // fetched.
        StringBuilder urlBuilder = new StringBuilder(128);
        urlBuilder.Append(pBaseUrl);
        urlBuilder.Append("?");
        urlBuilder.Append("$orderby=Timestamp&");

        if (maxSeenTimestampOriginalLong.HasValue)
        {
          urlBuilder.Append("$filter=");
          urlBuilder.Append("Timestamp");
          urlBuilder.Append("+gt+");
          urlBuilder.Append(maxSeenTimestampOriginalLong);
          urlBuilder.Append("L&");
        }

        urlBuilder.Append($"$select={pSelectFields}");

        string modifiedRowsUrl = urlBuilder.ToString();

        IEnumerable<NamedArray> modifiedRowsSource = FetchDataOnePartition(
          pGlobalstate,
          fetchOptions,
          modifiedRowsUrl,
          pPartitionCode,
          null,
          jsonWalkInfoList,
          pObjectDefinition,
          pEntityType,
          null,
          null,
          pStep,
          $"{tableName} (new/modified)",
          pFields);

        TimeSpan? downloadDurationModifiedRows = DateTime.UtcNow - modifiedRowsLoadStart;

        List<NamedArray> modifiedRows;

        if (deduplicateRows)
        {
          // The whole delta is materialized before the deleted rows are requested. This lets
          // modifiedRowCount feed the row-count check, and lets the delta be matched against
          // deletedRowIds afterwards.
          modifiedRows = DeduplicateRows(pGlobalstate, pOptions, modifiedRowsSource, cancellationToken, "Timestamp", primaryKeyColumn).ToList();
        }
        else
        {
          modifiedRows = modifiedRowsSource.ToList();
        }

        long modifiedRowCount = modifiedRows.Count;

        // Passed on to GetRemovedRowIds. It is false only while no deleted row has been recorded
        // for this copy, which includes every initial load.
        bool forHistoryExcessOnly = deletedRowsFoundCountTotal != 0;

        DateTime deletedRowsLoadStart = DateTime.UtcNow;

        long? lastSeenDeletedTimestamp;
        DateTime? maxDeletedDateTime;

        // Defaults to timestamp 1 when no previous maximum is known. Besides the deleted IDs, it
        // returns the highest timestamp examined, the date range of the deletions and a per-user
        // counter used only in the log text.
        HashSet<Guid> deletedRowIds = GetRemovedRowIds(
          pGlobalstate,
          pOptions,
          pStep,
          noCacheOptions,
          pObjectDefinition,
          pPartitionCode,
          pFlatType,
          "Timestamp",
          previousTimestampLong.GetValueOrDefault(1L),
          forHistoryExcessOnly,
          out lastSeenDeletedTimestamp,
          out Dictionary<Guid, long> userCounters,
          out DateTime? minDeletedDateTime,
          out maxDeletedDateTime);

        downloadDurationDeletedRows = DateTime.UtcNow - deletedRowsLoadStart;
        deletedRowCount = deletedRowIds.Count;

        // Added to the running total from the stored metadata, so the total grows over all
        // incremental runs of one copy. A full reload resets it to 0.
        deletedRowsFoundCountTotal = deletedRowsFoundCountTotal + deletedRowCount;

        bool hasDeletions = deletedRowIds.Count != 0;

        if (hasDeletions)
        {
          AddEventLogEntry(
            pGlobalstate, pOptions, eventLogEntries, version, "itgeneor254",
            $"Incremental refresh of partition '{pPartitionCode}' on table '{tableName}'. Integrated {deletedRowIds.Count:N0} deleted rows.",
            dataContainerId, pPartitionCode, tableName,
            version.ToString(), null, null, null, null, null, null, null, null, null, null,
            null, deletedRowIds.Count, lastSeenDeletedTimestamp, null);

          if (minDeletedDateTime.HasValue
              || maxDeletedDateTime.HasValue
              || userCounters.Count != 0)
          {
            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor360",
              $"Last seen timestamp {lastSeenDeletedTimestamp:N0}. Deletes between {minDeletedDateTime} and {maxDeletedDateTime} by {userCounters.Count:N0} different users.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              null, userCounters.Count, lastSeenDeletedTimestamp, null);
          }
          else
          {
            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor785",
              $"Last seen timestamp {lastSeenDeletedTimestamp:N0}.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              null, userCounters.Count, lastSeenDeletedTimestamp, null);
          }
        }
        else
        {
          AddEventLogEntry(
            pGlobalstate, pOptions, eventLogEntries, version, "itgeneor292",
            $"No rows deleted on incremental refresh of partition '{pPartitionCode}' on table '{tableName}'.",
            dataContainerId, pPartitionCode, tableName,
            version.ToString(), null, null, null, null, null, null, null, null, null, null,
            null, null, lastSeenDeletedTimestamp, null);
        }

        // Check number of rows.
        bool rebuildIncremental = false;

        long? modifiedMaxTimestampLong = null;
        DateTime? modifiedMaxDateTime = null;

        // The count check needs both a previous row count and a start count that parsed. An
        // initial load has neither a meaningful previous count nor a start count, because
        // rowCountStart was cleared to null.
        if (rowCountPrevious.HasValue)
        {
          if (rowCountStart.HasValue)
          {
            string rowCountEndText = Get(
              pGlobalstate,
              noCacheOptions,
              pStep,
              countUrl,
              acceptHeaderText,
              null,
              null,
              pPartitionCode,
              disabledCacheSettings,
              true,
              false,
              null,
              out countStatistics,
              $"{tableName}/$count",
              null,
              true,
              null,
              true,
              null);

            long? rowCountEnd;

            if (DataUtility.IsTextPossiblyJson(rowCountEndText))
            {
              rowCountEnd = null;
            }
            else
            {
              rowCountEnd = DataUtility.ConvertToLong(pGlobalstate, pOptions, rowCountEndText);
            }

            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor782",
              $"According to Exact Online there are at end of synchronisation precisely {rowCountEnd:N0} rows for partition '{pPartitionCode}' on table '{tableName}'.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              null, null, null, null);

            // The end count is mandatory once a start count existed. An unparsable second answer
            // aborts the run instead of falling back to the start count alone.
            if (!rowCountEnd.HasValue)
            {
              throw new DraritixSystemException(
                pGlobalstate, pOptions, "itgeneor783",
                "The number of rows in Exact Online at synchronisation end could not be determined.");
            }

            long rowCountStartValue = rowCountStart.Value;
            long rowCountEndValue = rowCountEnd.Value;

            // The lower bound allows the API count to be up to apiRowCountCorrectionMinimum above
            // the local total and never goes below 0. For example, with a start of 1,000, an end
            // of 1,010 and a correction of 50, the bounds are 950 and 960.
            long rowCountStartUsedForMinimum = Math.Max(0L, rowCountStartValue - apiRowCountCorrectionMinimum);
            long rowCountEndUsedForMinimum = Math.Max(0L, rowCountEndValue - apiRowCountCorrectionMinimum);
            long rowCountComputedMinimum = Math.Min(rowCountStartUsedForMinimum, rowCountEndUsedForMinimum);

            // The local total after the merge, estimated as previous rows minus deletions plus all
            // delta rows. Changed existing rows are counted as additions here, so a delta of
            // updates alone makes this figure higher than the real count.
            long rowCountCalculated = rowCountPrevious.Value - deletedRowCount + modifiedRowCount;

            // The provider-level IncrementalForceReload setting forces a rebuild only on a
            // top-level call. The nested call it starts passes true for pIncrementalForceReload
            // and is not forced again.
            if (!pIncrementalForceReload && IncrementalForceReload)
            {
              AddEventLogEntry(
                pGlobalstate, pOptions, eventLogEntries, version, "itgeneor797",
                $"Forced full reload of incremental cache of partition '{pPartitionCode}' on table '{tableName}'.",
                dataContainerId, pPartitionCode, tableName,
                version.ToString(),
                rowCountCalculated.ToString(),
                rowCountStartValue.ToString(),
                rowCountEndValue.ToString(),
                deletedRowCount.ToString(),
                modifiedRowCount.ToString(),
                null, null, null, null, null,
                null, null, null, null);

              rebuildIncremental = true;
            }
            else if (rowCountStart == rowCountCalculated || rowCountEnd == rowCountCalculated)
            {
              AddEventLogEntry(
                pGlobalstate, pOptions, eventLogEntries, version, "itgeneor779",
                "The expected number of rows precisely matches the number of rows in the incremental table.",
                dataContainerId, pPartitionCode, tableName,
                version.ToString(),
                rowCountCalculated.ToString(),
                rowCountStartValue.ToString(),
                rowCountEndValue.ToString(),
                deletedRowCount.ToString(),
                modifiedRowCount.ToString(),
                null, null, null, null, null,
                null, null, null, null);
            }
            else if (rowCountCalculated < rowCountStartUsedForMinimum
                && rowCountCalculated < rowCountEndUsedForMinimum)
            {
              AddEventLogEntry(
                pGlobalstate, pOptions, eventLogEntries, version, "itgeneor773",
                $"Full reload of incremental cache of partition '{pPartitionCode}' on table '{tableName}' since the current cache row count {rowCountCalculated:N0} deviates too much from the calculated allowed minimum row count {rowCountStartUsedForMinimum:N0}.",
                dataContainerId, pPartitionCode, tableName,
                version.ToString(),
                rowCountCalculated.ToString(),
                rowCountStartValue.ToString(),
                rowCountEndValue.ToString(),
                deletedRowCount.ToString(),
                modifiedRowCount.ToString(),
                null, null, null, null, null,
                null, null, null, null);

              rebuildIncremental = true;
            }
            else
            {
              // Upper bounds work the same way with apiRowCountCorrectionMaximum. For example,
              // start 1,000 and end 1,010 with a correction of 50 give 1,050 and 1,060, and only a
              // total above both triggers a reset.
              long rowCountStartUsedForMaximum = rowCountStartValue + apiRowCountCorrectionMaximum;
              long rowCountEndUsedForMaximum = rowCountEndValue + apiRowCountCorrectionMaximum;
              long rowCountComputedMaximum = Math.Min(rowCountStartUsedForMaximum, rowCountEndUsedForMaximum);

              if (rowCountCalculated > rowCountStartUsedForMaximum
                && rowCountCalculated > rowCountEndUsedForMaximum)
              {
                AddEventLogEntry(
                  pGlobalstate, pOptions, eventLogEntries, version, "itgeneor774",
                  $"Reset incremental cache of partition '{pPartitionCode}' on table '{tableName}' since the current cache row count {rowCountCalculated:N0} deviates too much from the calculated allowed maximum row count {rowCountStartUsedForMaximum:N0}.",
                  dataContainerId, pPartitionCode, tableName,
                  version.ToString(),
                  rowCountCalculated.ToString(),
                  rowCountStartValue.ToString(),
                  rowCountEndValue.ToString(),
                  deletedRowCount.ToString(),
                  modifiedRowCount.ToString(),
                  rowCountStartUsedForMaximum.ToString(),
                  rowCountEndUsedForMaximum.ToString(),
                  rowCountComputedMaximum.ToString(),
                  apiRowCountCorrectionMaximum.ToString(),
                  null,
                  null, null, null, null);

                rebuildIncremental = true;
              }
              else
              {
                AddEventLogEntry(
                  pGlobalstate, pOptions, eventLogEntries, version, "itgeneor780",
                  $"The bandwidth of {rowCountComputedMinimum:N0}..{rowCountStart:N0}..{rowCountComputedMaximum:N0} rows as a sanity condition matches the number of {rowCountCalculated:N0} rows in the incremental table.",
                  dataContainerId, pPartitionCode, tableName,
                  version.ToString(),
                  rowCountCalculated.ToString(),
                  rowCountStartValue.ToString(),
                  rowCountEndValue.ToString(),
                  deletedRowCount.ToString(),
                  modifiedRowCount.ToString(),
                  rowCountStartUsedForMaximum.ToString(),
                  rowCountEndUsedForMaximum.ToString(),
                  rowCountComputedMaximum.ToString(),
                  apiRowCountCorrectionMaximum.ToString(),
                  null,
                  null, null, null, null);
              }
            }
          }
        }
        else
        {
          // Without a previous count the timestamp and date bounds gathered so far are cleared, so
          // the new maximum below is taken from the delta rows alone.
          modifiedMaxTimestampLong = null;
          modifiedMaxDateTime = null;
          lastSeenDeletedTimestamp = null;
          maxDeletedDateTime = null;
        }

        // The rebuild happens before this call has yielded any row, so the caller receives only
        // the rows of the nested reconstruction. That call reuses this call's lock and event log
        // list.
        if (rebuildIncremental)
        {
          // A nested reconstruction that fails the count check again raises an error here instead
          // of starting yet another nested call.
          if (pIncrementalForceReload)
          {
            throw new DraritixSystemException(
              pGlobalstate, pOptions, "itgeneor781",
              $"Unexpected number of rows. Expecting {rowCountStart:N0} rows, but previously there were {rowCountPrevious:N0} rows and {deletedRowIds.Count:N0} were deleted, besides that there are also {modifiedRowCount:N0} new/modified rows.");
          }

          IEnumerable<NamedArray> reconstructedData =
            GetDataForAddedApplicationTableIncrementalLocked(
              pGlobalstate,
              pOptions,
              pStep,
              pObjectDefinition,
              pRowOffsettedLimit,
              pEntityType,
              pPartitionCode,
              pParameterList,
              pBaseUrl,
              pSelectFields,
              pFlatType,
              pFields,
              true,
              eventLogEntries);

          foreach (var value in reconstructedData)
          {
            cancellationToken.ThrowIfCancellationRequested();

            yield return value;
          }

          yield break;
        }

        bool hasModifiedRows = false;
        HashSet<Guid> modifiedRowIds = new HashSet<Guid>();

        // The maxima are seeded with the stored values so that they can only rise. A delta with
        // lower timestamps leaves them unchanged.
        modifiedMaxTimestampLong = metadata?.MaxSeenTimestampCurrentLong;
        modifiedMaxDateTime = metadata?.MaxSeenTimestampCurrentDateTime;

        foreach (NamedArray row in modifiedRows)
        {
          try
          {
            long? timestampValue = DataUtility.ConvertToLong(pGlobalstate, pOptions, row["Timestamp"]);

            if (!timestampValue.HasValue)
            {
              throw new DraritixSystemException(
                pGlobalstate, pOptions, "itgeneor755",
                $"Missing timestamp for column 'Timestamp' in row '{row}'.");
            }

            long timestamp = timestampValue.Value;

            // A lifted comparison with a null long? is false, so the HasValue test is what lets
            // the first row set the maximum when nothing was stored.
            if (timestamp > modifiedMaxTimestampLong || !modifiedMaxTimestampLong.HasValue)
            {
              modifiedMaxTimestampLong = timestamp;
            }

            // Modified is optional in a row. When it is absent the date maximum is simply left as
            // it is, while the Timestamp column is mandatory and a missing value throws.
            if (row.TryGetValue("Modified", out object modifiedValue))
            {
              DateTime? modified = DataUtility.ConvertToDateTime(pGlobalstate, pOptions, modifiedValue);

              if (modified > modifiedMaxDateTime || !modifiedMaxDateTime.HasValue)
              {
                modifiedMaxDateTime = modified;
              }
            }
          }
          catch (Exception e)
          {
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-primary-key-column", "Timestamp");
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-row", row?.ToString());
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-cnt", newRowCount);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-deleted-cnt", skippedDeletedRowCount);

            throw;
          }

          Guid rowId;

          try
          {
            // Every delta row must have a GUID key, because deletion matching, old-row replacement
            // and AddCountingRow all work on the GUID value.
            Guid? rowIdValue = DataUtility.ConvertToGuid(pGlobalstate, pOptions, row[primaryKeyColumn]);

            if (!rowIdValue.HasValue)
            {
              throw new DraritixSystemException(
                pGlobalstate, pOptions, "itgeneor702",
                $"Missing primary key value for column '{primaryKeyColumn}' in row '{row}'.");
            }

            rowId = rowIdValue.Value;
          }
          catch (Exception e)
          {
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-primary-key-column", primaryKeyColumn);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-row", row?.ToString());
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-cnt", newRowCount);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-data-add-incr-deleted-cnt", skippedDeletedRowCount);

            throw;
          }

          // A row that appears in the delta but was deleted later in the same window is neither
          // yielded nor saved. It is counted in skippedDeletedRowCount for the log.
          if (!deletedRowIds.Contains(rowId))
          {
            // Recording the ID lets the old-row pass below drop the stored version of this row, so
            // only the fresh copy is kept and yielded.
            modifiedRowIds.Add(rowId);

            NamedArray compressedRow = SharedResultSetObjects.GetCompressedNamedArray(pGlobalstate, pOptions, sharedResultSetObjects, row);

            if (compressedRow == null)
            {
              throw new DraritixSystemException(
                pGlobalstate, pOptions, "itgeneor703",
                $"Missing compressed row with GUID '{rowId}'.");
            }

            rowsToSave.Add(compressedRow);

            AddCountingRow(pGlobalstate, pOptions, pStep, seenRowIds, pObjectDefinition, pPartitionCode, row, primaryKeyColumn, "modifiedandnew");

            cancellationToken.ThrowIfCancellationRequested();

            yield return row;

            newRowCount++;
            hasModifiedRows = true;

            // Progress is traced at the 10th and 100th row and at every 1,000th, so large deltas
            // produce a bounded number of trace lines.
            if (newRowCount == 10L || newRowCount == 100L || newRowCount % 1000L == 0L)
            {
              DraritixTrace.WriteLine(
                pGlobalstate,
                pOptions,
                $"Processed {newRowCount:N0} modified and/or new rows from result of partition '{pPartitionCode}' on table '{tableName}'.",
                "itgeneor575");

              cancellationToken.ThrowIfCancellationRequested();
            }
          }
          else
          {
            skippedDeletedRowCount++;

            if (skippedDeletedRowCount == 10L || skippedDeletedRowCount == 100L || skippedDeletedRowCount % 1000L == 0L)
            {
              DraritixTrace.WriteLine(
                pGlobalstate,
                pOptions,
                $"Skipped {skippedDeletedRowCount:N0} already deleted rows from result of partition '{pPartitionCode}' on table '{tableName}'.",
                "itgeneor576");

              cancellationToken.ThrowIfCancellationRequested();
            }
          }
        }

        if (newRowCount != 0L)
        {
          AddEventLogEntry(
            pGlobalstate, pOptions, eventLogEntries, version, "itgeneor256",
            $"Added {newRowCount:N0} new and/or modified rows (not deleted) for results of partition '{pPartitionCode}' on table '{tableName}' ({skippedDeletedRowCount:N0} rows were already deleted again). Timestamp moved from {maxSeenTimestampOriginalLong:N0} to {maxSeenTimestampCurrentLong:N0} (timestamp environment '{timestampEnvironment}', date moved {maxSeenTimestampOriginalDateTime} to {maxSeenTimestampCurrentDateTime}).",
            dataContainerId, pPartitionCode, tableName,
            version.ToString(), skippedDeletedRowCount.ToString(), timestampEnvironment, null, null, null, null, null, null, null, null,
            null, newRowCount, maxSeenTimestampCurrentLong, null);
        }
        else
        {
          AddEventLogEntry(
            pGlobalstate, pOptions, eventLogEntries, version, "itgeneor291",
            $"No new or modified rows added for results of partition '{pPartitionCode}' on table '{tableName}' ({skippedDeletedRowCount:N0} rows were already deleted again). Timestamp moved from {maxSeenTimestampOriginalLong:N0} to {maxSeenTimestampCurrentLong:N0} (timestamp environment '{timestampEnvironment}', date moved {maxSeenTimestampOriginalDateTime} to {maxSeenTimestampCurrentDateTime}).",
            dataContainerId, pPartitionCode, tableName,
            version.ToString(), newRowCount.ToString(), skippedDeletedRowCount.ToString(), timestampEnvironment, null, null, null, null, null, null, null,
            null, 0, maxSeenTimestampCurrentLong, null);
        }

        long? newMaxTimestampLong;

        // When both sources report a maximum, the smaller one is kept. The next run's filter then
        // starts no later than the point both the delta and the deletion search have covered. For
        // example, a delta max of 500 and a deletion max of 480 give 480.
        if (modifiedMaxTimestampLong.HasValue && lastSeenDeletedTimestamp.HasValue)
        {
          newMaxTimestampLong = Math.Min(modifiedMaxTimestampLong.Value, lastSeenDeletedTimestamp.Value);
        }
        else
        {
          newMaxTimestampLong = modifiedMaxTimestampLong ?? lastSeenDeletedTimestamp;
        }

        DateTime? newMaxDateTime;

        // The date is chosen with the same smaller-of-two rule, falling back to whichever value
        // exists when only one does.
        if (modifiedMaxDateTime.HasValue && maxDeletedDateTime.HasValue)
        {
          newMaxDateTime = modifiedMaxDateTime.Value < maxDeletedDateTime.Value ? modifiedMaxDateTime : maxDeletedDateTime;
        }
        else
        {
          newMaxDateTime = modifiedMaxDateTime ?? maxDeletedDateTime;
        }

        // The stored maximum only moves forward: a smaller new value is ignored, and a null stored
        // value is replaced by whatever was found.
        if (newMaxTimestampLong > maxSeenTimestampCurrentLong || !maxSeenTimestampCurrentLong.HasValue)
        {
          maxSeenTimestampCurrentLong = newMaxTimestampLong;
        }

        if (newMaxDateTime > maxSeenTimestampCurrentDateTime || !maxSeenTimestampCurrentDateTime.HasValue)
        {
          maxSeenTimestampCurrentDateTime = newMaxDateTime;
        }

        // Without deletions or delta rows there is nothing new to store, unless
        // AlwaysSaveIncrementalVersion requires a version after every run.
        bool saveNewVersion = hasDeletions || hasModifiedRows || AlwaysSaveIncrementalVersion;

        if (saveNewVersion && metadataFound && !AlwaysSaveIncrementalVersion && metadata != null)
        {
          double ageHours = (DateTime.UtcNow - metadata.LastModifiedUtc).TotalHours;

          // Small recent changes are not saved. The next run starts again from the older stored
          // copy and its timestamp, so it fetches these rows again. The age limit is capped at 648
          // hours, which is 27 days. For example, a 5-hour-old copy with 30 changed and 2 deleted
          // rows under a limit of 1,000 is not rewritten.
          if (ageHours < Math.Min(MaxIncrementalVersionSkipAgeHours, 648) && newRowCount + deletedRowCount < MaxIncrementalVersionSkipChangedRows)
          {
            DraritixTrace.WriteLine(
              pGlobalstate,
              pOptions,
              $"Skip creation of new version since it can be reconstructed from old version with age of {ageHours:N0} hours, combined with {newRowCount:N0} modified rows and {deletedRowCount:N0} deleted rows.",
              "itgeneor577");

            saveNewVersion = false;
          }
        }

        if (saveNewVersion)
        {
          // Reserves the list size for the expected saved total: previous plus new minus deleted.
          // For example, 990 + 15 − 5 gives 1,000. Reserving up front avoids repeated regrowth
          // while the old rows are appended.
          long expectedRowCount = rowCountPrevious.GetValueOrDefault() + newRowCount - deletedRowCount;

          if (rowsToSave.Capacity < expectedRowCount)
          {
            if (expectedRowCount > int.MaxValue)
            {
              rowsToSave.Capacity = int.MaxValue;
            }
            else
            {
              rowsToSave.Capacity = (int)expectedRowCount;
            }
          }
        }

        long oldRowsUnchangedCount = 0;
        long oldRowsDeletedCount = 0;
        long oldRowsModifiedCount = 0;
        long oldRowsTotalCount = 0;

        if (hasDeletions)
        {
          AddEventLogEntry(
            pGlobalstate, pOptions, eventLogEntries, version, "itgeneor257",
            $"There are {deletedRowIds.Count:N0} deletions to delete from the incremental result set of partition '{pPartitionCode}' on table '{tableName}'.",
            dataContainerId, pPartitionCode, tableName,
            version.ToString(), null, null, null, null, null, null, null, null, null, null,
            null, deletedRowIds.Count, maxSeenTimestampCurrentLong, null);
        }
        else if (oldResults != null)
        {
          AddEventLogEntry(
            pGlobalstate, pOptions, eventLogEntries, version, "itgeneor258",
            $"There have been no rows deleted since the last incremental download of partition '{pPartitionCode}' on table '{tableName}'.",
            dataContainerId, pPartitionCode, tableName,
            version.ToString(), null, null, null, null, null, null, null, null, null, null,
            null, 0, maxSeenTimestampCurrentLong, null);
        }
        else
        {
          AddEventLogEntry(
            pGlobalstate, pOptions, eventLogEntries, version, "itgeneor290",
            $"No rows deleted, since initial version of partition '{pPartitionCode}' on table '{tableName}' and no deleted rows found.",
            dataContainerId, pPartitionCode, tableName,
            version.ToString(), null, null, null, null, null, null, null, null, null, null,
            null, 0, maxSeenTimestampCurrentLong, null);
        }

        if (oldResults != null)
        {
          // Stored rows are yielded after all delta rows. A stored row is skipped if it was
          // deleted or if a fresh copy was already yielded above, and it is kept in rowsToSave
          // only when a new version will be written.
          foreach (NamedArray oldRow in oldResults)
          {
            Guid? oldRowId = DataUtility.ConvertToGuid(pGlobalstate, pOptions, oldRow[primaryKeyColumn]);

            if (!oldRowId.HasValue)
            {
              throw new DraritixSystemException(pGlobalstate, pOptions, "itgeneor741", "Missing old row ID.");
            }

            bool includeRow = true;

            if (includeRow && hasDeletions && deletedRowIds.Contains(oldRowId.Value))
            {
              includeRow = false;
              oldRowsDeletedCount++;
            }

            if (includeRow && hasModifiedRows && modifiedRowIds.Contains(oldRowId.Value))
            {
              includeRow = false;
              oldRowsModifiedCount++;
            }

            if (includeRow)
            {
              CorrectRowDataTypes(pGlobalstate, pOptions, requestedColumns, oldRow, columnTypeConversions);

              if (saveNewVersion)
              {
                rowsToSave.Add(oldRow);
              }

              AddCountingRow(pGlobalstate, pOptions, pStep, seenRowIds, pObjectDefinition, pPartitionCode, oldRow, primaryKeyColumn, "old");

              cancellationToken.ThrowIfCancellationRequested();

              yield return oldRow;

              oldRowsUnchangedCount++;
            }

            oldRowsTotalCount++;
          }

          // Every stored row is counted, including skipped ones, so the total must equal the
          // stored RowCount. On a mismatch the whole stored copy is deleted before the exception,
          // so the next run starts with a full download.
          if (metadata != null
              && metadata.RowCount.HasValue
              && oldRowsTotalCount != metadata.RowCount)
          {
            DeleteAllIncrementalFiles(pGlobalstate, pOptions, pStep, eventLogEntries, incrementalCacheSettings, absoluteUrl, pObjectDefinition, pPartitionCode, versionLabel, chunkFilePattern, version, metadataUri, dataContainerId, tableName, objectTableName);

            throw new DraritixSystemException(
              pGlobalstate, pOptions, "itgeneor795",
              $"Expected {metadata.RowCount:N0} old rows to be in cache, but {oldRowsTotalCount:N0} were found.");
          }

          // Old rows that survive unchanged plus old rows replaced by a fresh copy. Rows that were
          // deleted are left out, and delta rows that are entirely new are not included.
          long newTotalRowCount = oldRowsUnchangedCount + oldRowsModifiedCount;

          if (oldRowsDeletedCount == 0L && oldRowsModifiedCount == 0L && oldRowsTotalCount == newTotalRowCount)
          {
            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor293",
              $"No changes on incremental results of partition '{pPartitionCode}' on table '{tableName}' with {newTotalRowCount:N0} rows.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              null, newTotalRowCount, maxSeenTimestampCurrentLong, null);
          }
          else
          {
            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor259",
              $"Update incremental results of partition '{pPartitionCode}' on table '{tableName}' from {oldRowsTotalCount:N0} to {newTotalRowCount:N0} rows ({oldRowsDeletedCount:N0} deleted, {oldRowsModifiedCount:N0} modified).",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), oldRowsTotalCount.ToString(), oldRowsDeletedCount.ToString(), oldRowsModifiedCount.ToString(), null, null, null, null, null, null, null,
              null, newTotalRowCount, maxSeenTimestampCurrentLong, null);
          }
        }
        else
        {
          AddEventLogEntry(
            pGlobalstate, pOptions, eventLogEntries, version, "itgeneor289",
            "No need to update incremental results since there was no previous version.",
            dataContainerId, pPartitionCode, tableName,
            version.ToString(), null, null, null, null, null, null, null, null, null, null,
            null, null, maxSeenTimestampCurrentLong, null);
        }

        TimeSpan serializeDuration;
        TimeSpan saveDuration;
        long? savedRowCount;
        ExactOnlineIncrementalMetadata? newMetadata;

        // A version is written whenever changes require it, and also when no metadata existed at
        // all. An initial load therefore always leaves a stored copy, even with no deletions.
        if (saveNewVersion || !metadataFound)
        {
          bool reconstruct = false;

          // Resolves the partition so its company details can be stored in the statistics and
          // metadata, and registers it as used. A missing partition or code aborts before anything
          // is written.
          Partition partition = ValidatePartitionUse(pGlobalstate, pOptions, pStep, pPartitionCode, pObjectDefinition, pRowOffsettedLimit, pParameterList, true);

          if (partition == null)
          {
            throw new DraritixSystemException(pGlobalstate, pOptions, "itgeneor747", "Missing partition.");
          }

          if (string.IsNullOrEmpty(partition.Code))
          {
            throw new DraritixSystemException(pGlobalstate, pOptions, "itgeneor326", "Missing partition code.");
          }

          RegisterUsedPartition(pGlobalstate, pOptions, null, partition);

          DateTime saveStart = DateTime.UtcNow;

          savedRowCount = rowsToSave.Count;

          // The part of the delta that did not replace an old row, that is, rows that are new to
          // the stored copy. For example, 20 delta rows of which 6 replaced old rows give 14.
          long newRowsCount = newRowCount - oldRowsModifiedCount;

          // Deleted IDs are sorted and joined, then shortened to 10,000 characters, so a large
          // deletion batch cannot grow the statistic without limit.
          string deletedRowIdsText = StringifyFormat.JoinNull(", ", deletedRowIds.Select(x => x.ToString()).OrderBy(x => x)).CutOutWithEllipsis(10000);

          ExactOnlineIncrementalStatistic statistic = new ExactOnlineIncrementalStatistic
          {
            MaxSeenTimestampCurrentLong = maxSeenTimestampCurrentLong.GetValueOrDefault(-1L),
            MaxSeenTimestampCurrentDateTime = maxSeenTimestampCurrentDateTime,
            MaxSeenTimestampOriginalLong = maxSeenTimestampOriginalLong,
            MaxSeenTimestampOriginalDateTime = maxSeenTimestampOriginalDateTime,
            DeletedRowsFoundCountTotal = deletedRowsFoundCountTotal,
            RowCount = savedRowCount,
            RowCountPrevious = rowCountPrevious,
            OldRowsIncludedUnchangedCount = oldRowsUnchangedCount,
            OldRowsIncludedModifiedCount = oldRowsModifiedCount,
            OldRowsDeletedCount = oldRowsDeletedCount,
            NewRowsCount = newRowsCount,
            Version = version,
            DownloadDurationDeletedRowsLast = downloadDurationDeletedRows,
            DownloadDurationPreviousRowsLast = downloadDurationPreviousRows,
            DownloadDurationModifiedRowsLast = downloadDurationModifiedRows,
            DownloadDurationDeletedRowsTotal = (metadata?.DownloadDurationDeletedRowsTotal ?? TimeSpan.Zero) + (downloadDurationDeletedRows ?? TimeSpan.Zero),
            DownloadDurationPreviousRowsTotal = (metadata?.DownloadDurationPreviousRowsTotal ?? TimeSpan.Zero) + (downloadDurationPreviousRows ?? TimeSpan.Zero),
            DownloadDurationModifiedRowsTotal = (metadata?.DownloadDurationModifiedRowsTotal ?? TimeSpan.Zero) + (downloadDurationModifiedRows ?? TimeSpan.Zero),
            TimestampEnvironment = timestampEnvironment,
            TableNameRequested = tableName,
            ServiceUrlRequested = pBaseUrl,
            PartitionCompanyName = partition.CompanyName,
            DeletedRowCount = deletedRowIds.Count,
            DeletedRowIDs = deletedRowIdsText,
            BillingId = pOptions?.BillingId,
            BillingPoolIdentityId = pOptions?.BillingPoolIdentityId,
            GuiAction = pOptions?.GuiAction,
            GuiExternalIpV6Address = pOptions?.GuiExternalIpV6Address?.GetDatabaseString(false),
            GuiModuleName = pOptions?.GuiModuleName,
            GuiModuleVersion = pOptions?.GuiModuleVersion,
            RequestId = pOptions?.RequestId,
            SessionId = Helpers.State.SessionId
          };

          statistics.Add(statistic);

          // The number of statistics kept depends on the saved size: 25 below 500 rows, 50 below
          // 10,000 rows, and 200 otherwise. For example, 3,000 rows give 50.
          int maxStatistics = savedRowCount < 500 ? 25 : (savedRowCount < 10000 ? 50 : 200);

          List<ExactOnlineIncrementalStatistic> statisticsToSave;

          // Trimming starts only when the list is 50 over the limit, and then the newest entries
          // up to the limit are kept. With a limit of 50, 101 entries are cut back to 50, while
          // 100 entries are left alone.
          if (statistics.Count > maxStatistics + 50)
          {
            int statisticsCountBefore = statistics.Count;

            statisticsToSave = statistics.OrderByDescending(x => x.CreatedUtc).Take(maxStatistics).ToList();

            DraritixTrace.WriteLine(
              pGlobalstate,
              pOptions,
              $"Purged old statistics, going from {statisticsCountBefore:N0} statistics to {statisticsToSave.Count:N0}.",
              "itgeneor831",
              null, pBaseUrl, null, null, null, null, null, tableName, pPartitionCode);
          }
          else
          {
            statisticsToSave = statistics;
          }

          // The event log follows the same pattern: 1,000 entries below 10,000 saved rows,
          // otherwise 5,000, and trimming only starts once the list is 500 over that number.
          int maxEventLogEntries = savedRowCount < 10000 ? 1000 : 5000;

          List<EventLogEntry> eventLogEntriesToSave =
            eventLogEntries.Count > maxEventLogEntries + 500
              ? eventLogEntries.OrderByDescending(x => x.TimeStamp).Take(maxEventLogEntries).ToList()
              : eventLogEntries;

          // The saved set must hold at least the previous rows minus the deletions. For example,
          // with a previous count of 1,000 and 10 deletions, saving fewer than 990 rows leads to a
          // rebuild, or to an exception when this call is itself a reconstruction.
          if (statistic.RowCount.GetValueOrDefault() < rowCountPrevious - deletedRowIds.Count)
          {
            if (pIncrementalForceReload)
            {
              throw new DraritixSystemException(
                pGlobalstate, pOptions, "itgeneor708",
                $"Unexpected number of new rows. {statistic.RowCount:N0} new rows, but previously there were {rowCountPrevious:N0} rows and only {deletedRowIds.Count:N0} were deleted, besides that there are also {modifiedRowIds.Count:N0} new/modified rows.");
            }

            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor728",
              $"Rebuild incremental table due to unexpected number of new rows. {statistic.RowCount:N0} new rows, but previously there were {rowCountPrevious:N0} rows and only {deletedRowIds.Count:N0} were deleted, besides that there are also {modifiedRowIds.Count:N0} new/modified rows.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              null, null, null, null);

            reconstruct = true;
          }

          if (reconstruct)
          {
            IEnumerable<NamedArray> reconstructedData =
              GetDataForAddedApplicationTableIncrementalLocked(
                pGlobalstate,
                pOptions,
                pStep,
                pObjectDefinition,
                pRowOffsettedLimit,
                pEntityType,
                pPartitionCode,
                pParameterList,
                pBaseUrl,
                pSelectFields,
                pFlatType,
                pFields,
                true,
                eventLogEntries);

            foreach (var value in reconstructedData)
            {
              cancellationToken.ThrowIfCancellationRequested();

              yield return value;
            }

            yield break;
          }

          string? serializedMetadata = null;
          newMetadata = null;

          try
          {
            // Rows are written as one JSON array through the chunked stream, which splits the
            // output into chunk files via WriteChunk and so fills dataFiles. Leaving the using
            // blocks flushes the JSON writer, then the text writer, then the stream.
            using (var chunkedDiskCacheStream = new ChunkedDiskCacheStream(pGlobalstate, pOptions, chunkedStreamConfig))
            using (var sw = new StreamWriter(chunkedDiskCacheStream))
            using (var writer = new JsonTextWriter(sw))
            {
              var serializer = JsonSerializer.Create(serializerSettings);
              serializer.Serialize(writer, rowsToSave);
            }

            // The metadata is built only after the chunks are complete, so a failure while
            // serializing rows leaves no new metadata pointing at incomplete files. CreatedUtc is
            // kept from the previous copy only when old rows were merged; Uid is kept whenever
            // metadata existed.
            newMetadata = new ExactOnlineIncrementalMetadata
            {
              TimestampEnvironment = timestampEnvironment,

              TableNameRequested = tableName,
              ServiceUrlRequested = pBaseUrl,

              PartitionCode = pPartitionCode,
              PartitionCompanyName = partition.CompanyName,
              PartitionCompanyPhone = partition.CompanyPhone,
              PartitionCompanyCountry = partition.CompanyCountry,
              PartitionCompanyCity = partition.CompanyCity,
              PartitionCompanyEmailAddress = partition.CompanyEmailAddress,
              PartitionCreatedUtc = partition.CreatedUtc,
              PartitionCompanyAddress = partition.CompanyAddress,
              PartitionCompanyCoCNumber = partition.CompanyCoCNumber,
              PartitionCompanyVatNumber = partition.CompanyVatNumber,
              PartitionCompanyWebSite = partition.CompanyWebSite,

              PartitionCompanyZipCode = partition.CompanyZipCode,

              PartitionName = partition.Name,

              PartitionOwnerCompanyName = partition.OwnerCompanyName,
              PartitionOwnerCompanyAddressLine1 = partition.OwnerCompanyAddressLine1,
              PartitionOwnerCompanyCity = partition.OwnerCompanyCity,
              PartitionOwnerCompanyCocNumber = partition.OwnerCompanyCocNumber,
              PartitionOwnerCompanyCode = partition.OwnerCompanyCode,
              PartitionOwnerCompanyCountry = partition.OwnerCompanyCountry,
              PartitionOwnerCompanyVatNumber = partition.OwnerCompanyVatNumber,
              PartitionOwnerCompanyCompanyWebSite = partition.OwnerCompanyWebSite,
              PartitionOwnerCompanyZipCode = partition.OwnerCompanyZipCode,
              MaxSeenTimestampCurrentLong = statistic.MaxSeenTimestampCurrentLong,
              MaxSeenTimestampCurrentDateTime = statistic.MaxSeenTimestampCurrentDateTime,
              MaxSeenTimestampPreviousLong = maxSeenTimestampOriginalLong,
              MaxSeenTimestampPreviousDateTime = maxSeenTimestampOriginalDateTime,
              DeletedRowsFoundCountTotal = statistic.DeletedRowsFoundCountTotal,
              DeletedRowsFoundCountLast = deletedRowCount,
              RowCount = statistic.RowCount,
              RowCountPrevious = metadata?.RowCount,
              Version = statistic.Version,
              AlgorithmVersion = 10,
              CreatedUtc = (oldResults != null ? metadata?.CreatedUtc : null) ?? statistic.CreatedUtc,
              LastModifiedUtc = DateTime.UtcNow,
              DownloadDurationDeletedRowsLast = statistic.DownloadDurationDeletedRowsLast,
              DownloadDurationPreviousRowsLast = statistic.DownloadDurationPreviousRowsLast,
              DownloadDurationModifiedRowsLast = statistic.DownloadDurationModifiedRowsLast,
              DownloadDurationDeletedRowsTotal = statistic.DownloadDurationDeletedRowsTotal,
              DownloadDurationPreviousRowsTotal = statistic.DownloadDurationPreviousRowsTotal,
              DownloadDurationModifiedRowsTotal = statistic.DownloadDurationModifiedRowsTotal,
              Statistics = statisticsToSave,
              EventLogEntries = eventLogEntriesToSave,
              BillingId = pOptions?.BillingId,
              BillingPoolIdentityId = pOptions?.BillingPoolIdentityId,
              GuiAction = pOptions?.GuiAction,
              GuiExternalIpV6Address = pOptions?.GuiExternalIpV6Address?.GetDatabaseString(false),
              GuiModuleName = pOptions?.GuiModuleName,
              GuiModuleVersion = pOptions?.GuiModuleVersion,
              RequestId = pOptions?.RequestId,
              SessionId = Helpers.State.SessionId,
              NumberOfDataFiles = dataFiles != null ? dataFiles.Count : metadata?.NumberOfDataFiles,
              DataFiles = dataFiles ?? metadata?.DataFiles,
              MetadataHttpCacheId = metadataUri,

              Uid = metadata == null ? Guid.NewGuid() : metadata.Uid
            };

            serializedMetadata = JsonConvert.SerializeObject(newMetadata, GetSerializerSettings());

            // Optionally keeps a copy of the metadata as a temporary log file in the trace folder.
            // The file name combines the Uid without dashes, the version, the date, the
            // subscription customer code, the partition and the table.
            if (LogIncrementalMetadataToFile)
            {
              ManagedFileContext managedFileContext = new ManagedFileContext(
                pGlobalstate,
                pOptions,
                pOptions?.PoolIdentityId,
                "itgeneor799",
                ManagedFileTypes.Log,
                new ManagedFileLifeCycle(pGlobalstate, pOptions, "eol-incremental-log", ManagedFileLifeCycleTypes.Temporary, null));

              string logFileName = $"eol-incremental-{newMetadata.Uid.ToString().Replace("-", "")}-v{newMetadata.Version}-{DateTime.UtcNow.ToString("yyyyMMdd")}-{exactOnlineSession.SubscriptionCustomerCode}-{pPartitionCode}-{pObjectDefinition.TableName}.json";

              string logFilePath = Path.Combine(Helpers.Environment.GetTraceLogFolder(pGlobalstate, pOptions), logFileName);

              ManagedFilesUtility.WriteText(pGlobalstate, pOptions, managedFileContext, logFilePath, serializedMetadata, dataContainerId, pPartitionCode, pObjectDefinition.CatalogName, pObjectDefinition.SchemaName, pObjectDefinition.TableName, null);
            }

            // The metadata JSON is wrapped as a 200 GET response under metadataUri, which is the
            // same key TryGetHttpFromDiskCacheFromFile reads at the start of the next run.
            HttpResponseCacheObject metadataResponse = new HttpResponseCacheObject(
              pGlobalstate,
              pOptions,
              serializedMetadata,
              null,
              pBaseUrl,
              "GET",
              null,
              null,
              metadataUri,
              dataContainerId,
              GetUserLogOnCode(pGlobalstate, pOptions),
              "application/json; charset=utf-8",
              HttpStatusCode.OK,
              pPartitionCode,
              tableName,
              null);

            // Serialize time covers everything from saveStart up to this point, including the row
            // chunks. Save time covers only storing the metadata response.
            DateTime serializeEnd = DateTime.UtcNow;

            serializeDuration = serializeEnd - saveStart;

            MemorizeInHttpDiskCacheToFile(
              pGlobalstate,
              pOptions,
              pStep,
              incrementalCacheSettings,
              metadataResponse,
              metadataUri,
              dataContainerId,
              httpDiskCacheCompressionLevel,
              false,
              IncrementalDiskCacheMaxAgeSec,
              true,
              pPartitionCode,
              pObjectDefinition,
              null);

            saveDuration = DateTime.UtcNow - serializeEnd;

            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor260",
              $"Saved new incremental results for partition '{pPartitionCode}' on table '{tableName}'.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              null, null, maxSeenTimestampCurrentLong, null);
          }
          catch (Exception e)
          {
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exception-partition", pPartitionCode);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exception-sql-table-name", tableName);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exception-over-web-data-container-id", dataContainerId);

            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-addinc-parameters", pParameterList?.ToString());
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-addinc-entity-type-id", pFlatType);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-addinc-reconstructing", pIncrementalForceReload);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-addinc-entries-previous-count", if_pEventLogEntries?.Count);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-addinc-field-count", pFields?.Count);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-addinc-json-length", serializedMetadata?.Length);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-addinc-version-new", version);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-addinc-entries-count", eventLogEntries?.Count);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-addinc-metadata-row-count", newMetadata?.RowCount);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-addinc-metadata-statistics-count", newMetadata?.NumberOfStatistics);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-addinc-metadata-entries-count", newMetadata?.NumberOfEventLogEntries);
            e.Data.AddOrKeepUntyped(pGlobalstate, pOptions, "draritix-exact-online-addinc-metadata-data-files-count", newMetadata?.NumberOfDataFiles);

            throw;
          }
        }
        else
        {
          AddEventLogEntry(
            pGlobalstate, pOptions, eventLogEntries, version, "itgeneor261",
            $"No changes to incremental results for partition '{pPartitionCode}' on table '{tableName}'. Nothing to save.",
            dataContainerId, pPartitionCode, tableName,
            version.ToString(), null, null, null, null, null, null, null, null, null, null,
            null, null, maxSeenTimestampCurrentLong, null);

          // With nothing saved, the summary logs below fall back to the stored metadata, and both
          // durations are reported as zero.
          serializeDuration = TimeSpan.Zero;
          saveDuration = TimeSpan.Zero;
          savedRowCount = 0;
          newMetadata = metadata;
        }

        // The summary has four branches: no metadata before or after, a first saved version, a
        // saved update with before-and-after comparisons, and a run with no changes.
        if (newMetadata == null && metadata == null)
        {
          AddEventLogEntry(
            pGlobalstate, pOptions, eventLogEntries, version, "itgeneor262",
            $"Incremental load for partition '{pPartitionCode}' on table '{tableName}': none.",
            dataContainerId, pPartitionCode, tableName,
            version.ToString(), null, null, null, null, null, null, null, null, null, null,
            null, null, maxSeenTimestampCurrentLong, null);
        }
        else if (newMetadata != null && metadata == null)
        {
          AddEventLogEntry(
            pGlobalstate, pOptions, eventLogEntries, version, "itgeneor263",
            $"Initial load for partition '{pPartitionCode}' on table '{tableName}':",
            dataContainerId, pPartitionCode, tableName,
            version.ToString(), null, null, null, null, null, null, null, null, null, null,
            null, null, maxSeenTimestampCurrentLong, null);

          AddEventLogEntry(
            pGlobalstate, pOptions, eventLogEntries, version, "itgeneor264",
            $"Row count {newMetadata.RowCount:N0}, timestamp {newMetadata.MaxSeenTimestampCurrentLong} - {newMetadata.MaxSeenTimestampCurrentDateTime}.",
            dataContainerId, pPartitionCode, tableName,
            version.ToString(), null, null, null, null, null, null, null, null, null, null,
            null, newMetadata.RowCount, maxSeenTimestampCurrentLong, null);

          AddEventLogEntry(
            pGlobalstate, pOptions, eventLogEntries, version, "itgeneor265",
            $"Download duration last {downloadDurationDeletedRows}.",
            dataContainerId, pPartitionCode, tableName,
            version.ToString(), null, null, null, null, null, null, null, null, null, null,
            null, null, maxSeenTimestampCurrentLong, null);
        }
        else if (saveNewVersion)
        {
          AddEventLogEntry(
            pGlobalstate, pOptions, eventLogEntries, version, "itgeneor266",
            $"Incremental load for partition '{pPartitionCode}' on table '{tableName}':",
            dataContainerId, pPartitionCode, tableName,
            version.ToString(), null, null, null, null, null, null, null, null, null, null,
            null, null, maxSeenTimestampCurrentLong, null);

          if (metadata != null && newMetadata != null)
          {
            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor267",
              $"Version from {metadata.Version:N0} to {newMetadata.Version:N0}.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              null, metadata.Version, maxSeenTimestampCurrentLong, null);

            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor268",
              $"Created from {metadata.CreatedUtc} to {newMetadata.CreatedUtc}.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              null, null, maxSeenTimestampCurrentLong, null);

            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor269",
              $"Deleted rows total from {metadata.DeletedRowsFoundCountTotal:N0} to {newMetadata.DeletedRowsFoundCountTotal:N0}.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              null, newMetadata.DeletedRowsFoundCountTotal, maxSeenTimestampCurrentLong, null);

            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor270",
              $"Deleted rows last from {metadata.DeletedRowsFoundCountLast:N0} to {newMetadata.DeletedRowsFoundCountLast:N0}.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              null, newMetadata.DeletedRowsFoundCountLast, maxSeenTimestampCurrentLong, null);

            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor271",
              $"Row count from {metadata.RowCount:N0} to {newMetadata.RowCount:N0}.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              null, newMetadata.RowCount, maxSeenTimestampCurrentLong, null);

            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor272",
              $"Current timestamp from {metadata.MaxSeenTimestampCurrentLong} to {newMetadata.MaxSeenTimestampCurrentLong} - {newMetadata.MaxSeenTimestampCurrentDateTime}",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              null, null, maxSeenTimestampCurrentLong, null);

            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor273",
              $"Previous timestamp from {metadata.MaxSeenTimestampPreviousLong} - {metadata.MaxSeenTimestampPreviousDateTime} to {newMetadata.MaxSeenTimestampPreviousLong} - {newMetadata.MaxSeenTimestampPreviousDateTime}",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              newMetadata.MaxSeenTimestampPreviousLong, null, maxSeenTimestampCurrentLong, null);

            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor274",
              $"Download duration last from {metadata.DownloadDurationDeletedRowsLast?.TotalMilliseconds:N0} ms to {newMetadata.DownloadDurationDeletedRowsLast?.TotalMilliseconds:N0} ms.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              (long?)newMetadata.DownloadDurationDeletedRowsLast?.TotalMilliseconds, null, maxSeenTimestampCurrentLong, null);

            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor275",
              $"Download duration total from {metadata.DownloadDurationDeletedRowsTotal?.TotalMilliseconds:N0} ms to {newMetadata.DownloadDurationDeletedRowsTotal?.TotalMilliseconds:N0} ms.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              (long?)newMetadata.DownloadDurationDeletedRowsTotal?.TotalMilliseconds, null, maxSeenTimestampCurrentLong, null);

            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor276",
              $"Download previous duration last from {metadata.DownloadDurationPreviousRowsLast?.TotalMilliseconds:N0} ms to {newMetadata.DownloadDurationPreviousRowsLast?.TotalMilliseconds:N0} ms.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              (long?)newMetadata.DownloadDurationPreviousRowsLast?.TotalMilliseconds, null, null, null);

            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor277",
              $"Download previous duration total from {metadata.DownloadDurationPreviousRowsTotal?.TotalMilliseconds:N0} ms to {newMetadata.DownloadDurationPreviousRowsTotal?.TotalMilliseconds:N0} ms.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              (long?)newMetadata.DownloadDurationPreviousRowsTotal?.TotalMilliseconds, null, maxSeenTimestampCurrentLong, null);

            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor278",
              $"Download modified duration last from {metadata.DownloadDurationModifiedRowsLast?.TotalMilliseconds:N0} ms to {newMetadata.DownloadDurationModifiedRowsLast?.TotalMilliseconds:N0} ms.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              (long?)newMetadata.DownloadDurationModifiedRowsLast?.TotalMilliseconds, null, maxSeenTimestampCurrentLong, null);

            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor279",
              $"Download modified duration total from {metadata.DownloadDurationModifiedRowsTotal?.TotalMilliseconds:N0} ms to {newMetadata.DownloadDurationModifiedRowsTotal?.TotalMilliseconds:N0} ms.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              (long?)newMetadata.DownloadDurationModifiedRowsTotal?.TotalMilliseconds, null, maxSeenTimestampCurrentLong, null);
          }

          AddEventLogEntry(
            pGlobalstate, pOptions, eventLogEntries, version, "itgeneor280",
            $"Serialize duration new previous rows last {serializeDuration.TotalMilliseconds:N0} ms.",
            dataContainerId, pPartitionCode, tableName,
            version.ToString(), null, null, null, null, null, null, null, null, null, null,
            null, null, maxSeenTimestampCurrentLong, null);

          AddEventLogEntry(
            pGlobalstate, pOptions, eventLogEntries, version, "itgeneor281",
            $"Save duration new previous rows last from {saveDuration.TotalMilliseconds:N0} ms.",
            dataContainerId, pPartitionCode, tableName,
            version.ToString(), null, null, null, null, null, null, null, null, null, null,
            (int)saveDuration.TotalMilliseconds, null, maxSeenTimestampCurrentLong, null);
        }
        else
        {
          AddEventLogEntry(
            pGlobalstate, pOptions, eventLogEntries, version, "itgeneor282",
            $"No changes on incremental load for partition '{pPartitionCode}' on table '{tableName}':",
            dataContainerId, pPartitionCode, tableName,
            version.ToString(), null, null, null, null, null, null, null, null, null, null,
            null, null, maxSeenTimestampCurrentLong, null);

          if (metadata != null)
          {
            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor283",
              $"Version remains at {metadata.Version:N0}, created {metadata.CreatedUtc}.",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), null, null, null, null, null, null, null, null, null, null,
              null, metadata.Version, maxSeenTimestampCurrentLong, null);

            AddEventLogEntry(
              pGlobalstate, pOptions, eventLogEntries, version, "itgeneor284",
              $"Row count {metadata.RowCount:N0}, timestamp {metadata.MaxSeenTimestampCurrentLong} - {metadata.MaxSeenTimestampCurrentDateTime}",
              dataContainerId, pPartitionCode, tableName,
              version.ToString(), metadata.MaxSeenTimestampCurrentLong.ToString(), null, null, null, null, null, null, null, null, null,
              null, metadata.RowCount, maxSeenTimestampCurrentLong, null);
          }

          AddEventLogEntry(
            pGlobalstate, pOptions, eventLogEntries, version, "itgeneor285",
            $"Download duration last {downloadDurationDeletedRows?.TotalMilliseconds:N0} ms, previous duration last to {downloadDurationPreviousRows?.TotalMilliseconds:N0} ms and download modified duration last {downloadDurationModifiedRows?.TotalMilliseconds:N0} ms.",
            dataContainerId, pPartitionCode, tableName,
            version.ToString(),
            downloadDurationDeletedRows?.TotalMilliseconds.ToString(),
            downloadDurationPreviousRows?.TotalMilliseconds.ToString(),
            downloadDurationModifiedRows?.TotalMilliseconds.ToString(),
            null, null, null, null, null, null, null,
            (long?)downloadDurationDeletedRows?.TotalMilliseconds, null, maxSeenTimestampCurrentLong, null);
        }
      }
      finally
      {
        // The release happens only on a top-level call, which is also the only kind of call that
        // acquired the lock. A nested reconstruction leaves the lock to its caller, which releases
        // it after the nested enumeration has finished.
        if (!pIncrementalForceReload)
        {
          incrementalLock.Release();
        }
      }
    }
  }
}
