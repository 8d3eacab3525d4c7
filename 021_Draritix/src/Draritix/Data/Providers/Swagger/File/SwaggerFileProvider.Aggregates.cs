/*
 * Answers aggregate and group-by statements over a table read from files described by a
 * specification, using the file index kept for the table's directory instead of the rows in the
 * data files. The two entry points share the same checks: they decline statements whose filters
 * are not all joined by and, that cap the rows or that ask for a point in time, and they resolve
 * the SwaggerObjectDefinition. They turn the column filters into per-column lists with
 * BuildValueFilters and then ask ListIndexedFiles for one current index record per file to read.
 * ListIndexedFiles lists and narrows the files and, when the index is maintained, describes stale
 * files again through ReadFileRecords, which runs a confined fetch and drains its rows. The
 * records go to FileIndexAggregates or FileIndexCounts, and a refusal or an I/O failure is traced
 * and returned as Incapable.
 */
using System.Collections.Concurrent;
using System.Linq;
using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Text;

using ParameterList = Draritix.Data.ParameterList;

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// Provider for Swagger structured data, for instance JSON referred to by open specification documentation.
/// </summary>
public abstract partial class SwaggerFileProvider : TextProviderFromFileBase, ISwaggerProvider
{
  /// <inheritdoc />
  /// <summary>
  ///   Answers aggregates from the index kept for the directory of the object described by a specification
  ///   document, without opening a data file.
  /// </summary>
  /// <remarks>
  ///   Declines when the filters are not all joined by and, when the number of rows is capped or when a point in
  ///   time is requested.
  /// </remarks>
  protected override (ActionResultStatus, object[]?) FetchAggregatesInternal(
    GlobalState                     owner
  , ExecutionOptions                executionOptions
  , SqlExecutionStep?               sqlExecutionStep
  , EntityFieldCollection           entityFields
  , QueryObject                     queryObject
  , ParameterList                   parameters
  , AggregateRequest[]              aggregateRequests
  )
  {
    // Without the index, or with nothing to compute, it returns at once without tracing, unlike
    // the later refusals, which all reach the closing trace.
    if (!UseFileIndex || aggregateRequests == null || aggregateRequests.Length == 0)
    {
      return (ActionResultStatus.Incapable, null);
    }

    // The name is resolved before any refusal is decided, so that both traces can name the table.
    string fullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

    // A null reason means the index may still answer; once a reason is set, no further work is
    // attempted.
    string refusalReason = null;

    // The checks are exclusive and run in order, so only the first reason that applies is
    // reported; a statement without filters passes the first check.
    if (queryObject?.HasAnyFilter == true && !queryObject.AreAllFiltersAnd)
    {
      refusalReason = "the filters of the statement are not all joined by and";
    }
    else if (queryObject?.EffectiveMaximumNumberOfRows is not null)
    {
      refusalReason = "the statement caps the number of rows";
    }
    else if (queryObject?.PointInTime is not null)
    {
      refusalReason = "the statement asks for a point in time";
    }

    if (refusalReason == null)
    {
      try
      {
        // The metadata is looked up through the shared metadata path, and only its second tuple
        // element is used here.
        DataContainerColumnMetadata? objectMetadata =
          GetObjectMetadata(
            owner,
            executionOptions,
            sqlExecutionStep,
            fullQualifiedName,
            true).Item2;

        // Declines when the metadata is null or when the value of its first entry is not a
        // SwaggerObjectDefinition, for instance when the table is read some other way.
        if (objectMetadata?.FirstOrDefault().Value is not SwaggerObjectDefinition swaggerObjectDefinition)
        {
          refusalReason = "the table is not read from a specification";
        }
        else
        {
          // This may return null with no reason, when the statement has no filters or only
          // whole-file filters; AggregateFromIndex then takes the path without value filters.
          Dictionary<string, List<SimpleFilter>>? valueFilters =
            BuildValueFilters(
              owner
            , executionOptions
            , sqlExecutionStep
            , swaggerObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
            , queryObject
            , out refusalReason
            );

          // Only when the filters were accepted is the index consulted; otherwise the reason from
          // BuildValueFilters is kept and traced below.
          object[]? answerRow =
            refusalReason == null
              ? AggregateFromIndex(
                  owner
                , executionOptions
                , sqlExecutionStep
                , swaggerObjectDefinition
                , fullQualifiedName
                , queryObject
                , parameters
                , valueFilters
                , aggregateRequests
                , out refusalReason
                )
              : null;

          // A null row means the index could not answer; control falls through to the refusal
          // trace with the reason set by the callee.
          if (answerRow != null)
          {
            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , $"Answered {aggregateRequests.Length:N0} aggregate(s) over '{fullQualifiedName}' from the index, without opening a data file."
            , "itgensgr308"
            , LoggingLevel.Info
            , null
            , null
            , null
            , aggregateRequests.Length
            , null
            , null
            , fullQualifiedName
            );

            return (ActionResultStatus.Successful, answerRow);
          }
        }
      }
      catch (Exception e) when (e is IOException or UnauthorizedAccessException)
      {
        refusalReason = $"the index could not be read: {e.Message}";
      }
    }

    // This trace is reached by every decline after the opening guard, including a failed index
    // read.
    DraritixTrace.WriteLine(
      owner
    , executionOptions
    , $"No aggregate answered from the index of '{fullQualifiedName}': {refusalReason}."
    , "itgensgr309"
    , LoggingLevel.Info
    , null
    , null
    , null
    , null
    , null
    , null
    , fullQualifiedName
    );

    return (ActionResultStatus.Incapable, null);
  }

  /// <summary>
  /// Answers a few aggregates from the index kept for the directory of the object described by a swagger specification
  /// document, or <c>null</c> and the reason when the index cannot answer, the answer being a row of
  /// <paramref name="aggregateRequests" />.
  /// </summary>
  private object[]? AggregateFromIndex(
    GlobalState                              owner
  , ExecutionOptions                         executionOptions
  , SqlExecutionStep?                        sqlExecutionStep
  , SwaggerObjectDefinition                  swaggerObjectDefinition
  , string                                   fullQualifiedName
  , QueryObject                              queryObject
  , ParameterList                            parameters
  , Dictionary<string, List<SimpleFilter>>?  valueFilters
  , AggregateRequest[]                       aggregateRequests
  , out string                               refusalReason
  )
  {
    // No grouping column is passed, so the value counts are needed only when there are value
    // filters.
    List<(string partitionCode, string filePath, FileIndexFileRecord record)>? fileRecords =
      ListIndexedFiles(
        owner
      , executionOptions
      , sqlExecutionStep
      , swaggerObjectDefinition
      , fullQualifiedName
      , queryObject
      , parameters
      , valueFilters
      , null
      , aggregateRequests
      , out refusalReason
      );

    // The reason was already set through the out parameter, so it is passed through unchanged.
    if (fileRecords == null)
    {
      return null;
    }

    // The partition codes and paths are dropped here; the aggregators work on the index records
    // only.
    List<FileIndexFileRecord> records =
      fileRecords
      .Select(
        file => 
          file.record)
      .ToList();

    DatabaseColumnDefinitionCollection entityFieldDatabaseColumnDefinitions =
      swaggerObjectDefinition
      .GetFields(owner, executionOptions, sqlExecutionStep);

    // Without value filters, the whole-file figures in the records are enough, so
    // FileIndexAggregates answers; with filters, FileIndexCounts uses the per-value counts. For
    // example, COUNT(*) WHERE status = 'x' arrives with valueFilters holding one list under status
    // and takes the second branch.
    return
      valueFilters == null
        ? FileIndexAggregates.Answer(
            owner
          , executionOptions
          , records
          , aggregateRequests
          , entityFieldDatabaseColumnDefinitions
          , out refusalReason
          )
        : FileIndexCounts.Answer(
            owner
          , executionOptions
          , records
          , valueFilters
          , aggregateRequests
          , entityFieldDatabaseColumnDefinitions
          , out refusalReason
          );
  }

  /// <summary>
  /// Opens the index of the directory of the object described by a swagger specification document and returns the
  /// index records of the files to be read, describing the files the index does not describe as they are now.
  /// </summary>
  /// <returns>
  /// <c>null</c>, and the reason, when the index cannot answer.
  /// </returns>
  private List<(string partitionCode, string filePath, FileIndexFileRecord record)>? ListIndexedFiles(
    GlobalState                              owner
  , ExecutionOptions                         executionOptions
  , SqlExecutionStep?                        sqlExecutionStep
  , SwaggerObjectDefinition                  swaggerObjectDefinition
  , string                                   fullQualifiedName
  , QueryObject                              queryObject
  , ParameterList                            parameters
  , Dictionary<string, List<SimpleFilter>>?  valueFilters
  , string?                                  groupingColumnName
  , AggregateRequest[]                       aggregateRequests
  , out string                               refusalReason
  )
  {
    // The request is built with the default partition only so that ResolveReadPath can work out
    // the directory and the filter data for the listing.
    SwaggerRequest swaggerRequest =
      CreateSwaggerRequest(
        owner
      , executionOptions
      , sqlExecutionStep
      , swaggerObjectDefinition.SelectOperation
      , swaggerObjectDefinition
      , GetDefaultPartition(owner, executionOptions)
      , queryObject
      , parameters
      );
    
    // filterData comes out of the path resolution and confines the listing that follows.
    string directory =
      ResolveReadPath(
        owner
      , executionOptions
      , swaggerRequest
      , swaggerObjectDefinition
      , fullQualifiedName
      , out string filterData);

    if (!Directory.Exists(directory))
    {
      refusalReason = "the directory does not exist";

      return null;
    }

    // The step may be absent, in which case no file-read progress is recorded.
    SqlExecutionFileReads? fileReads = sqlExecutionStep?.FileReads;

    fileReads?.RegisterListingStarted(owner, executionOptions, DateTime.UtcNow);

    // The partition filter drives the choice further down: when it is null, every listed file is
    // given to the index, not only the selected ones.
    Func<string, bool>? fileListFilter =
      CreatePartitionFilter(
        owner
      , executionOptions
      , sqlExecutionStep
      , queryObject
      );

    // The FileInfo map that is filled here, keyed by path, is reused later for the file sizes and
    // to check whether an indexed file has changed.
    List<(string partitionCode, string filePath)> directoryFiles =
      ListFilesInConfinedPartitions(
        owner
      , executionOptions
      , directory
      , filterData
      , fileListFilter
      , out Dictionary<string, FileInfo> directoryFileInfos
      );

    fileReads?.RegisterListed(
      owner
    , executionOptions
    , directoryFiles.Count
    , SumFileSizes(directoryFiles, directoryFileInfos)
    , DateTime.UtcNow
    );

    // files is a subset of directoryFiles, and the difference is reported as skipped when the
    // choice is registered.
    List<(string partitionCode, string filePath)> files =
      SelectFilesToRead(
        owner
      , executionOptions
      , sqlExecutionStep
      , swaggerObjectDefinition
      , queryObject
      , fullQualifiedName
      , directoryFiles
      );

    // File-level metadata columns are filled per row during a read, so an aggregate over one of
    // them cannot come from the index; this is refused before the index is opened.
    foreach (AggregateRequest aggregateRequest in aggregateRequests)
    {
      if (aggregateRequest.Column != null &&
          IsFileMetadataColumn(aggregateRequest.Column.Name))
      {
        refusalReason = $"'{aggregateRequest.Column.Name}' is filled when a row is yielded and not described by the index";

        return null;
      }
    }

    // ValidateFilesForIndex is told whether value counts will be used, since the path without
    // value filters is handled differently from the per-value path.
    if (queryObject?.HasAnyFilter == true)
    {
      List<(string partitionCode, string filePath)>? filteredFiles =
        ValidateFilesForIndex(
          owner
        , executionOptions
        , sqlExecutionStep
        , queryObject
        , files
        , valueFilters == null
        , out refusalReason
        );

      if (filteredFiles == null)
      {
        return null;
      }

      files = filteredFiles;
    }

    DirectoryIndex directoryIndex =
      CreateFetchContextForTable(
        owner
      , executionOptions
      , sqlExecutionStep
      , directory
      , fullQualifiedName
      , swaggerObjectDefinition
      );

    // Grouping alone also needs per-value records; the grouped entry point passes an empty
    // dictionary rather than null, so this is true there even without filters.
    bool countsValues =
      valueFilters != null ||
      groupingColumnName != null;

    // For example, SUM(amount) WHERE status = 'x' GROUP BY region gives the set {status, region,
    // amount}, compared with the column-name comparer.
    if (countsValues)
    {
      // Only the records of the columns the statement reads.
      HashSet<string> requiredColumnNames =
        new HashSet<string>(SqlUtility.ColumnNameComparer);

      if (valueFilters != null)
      {
        requiredColumnNames.UnionWith(valueFilters.Keys);
      }

      if (groupingColumnName != null)
      {
        requiredColumnNames.Add(groupingColumnName);
      }

      foreach (AggregateRequest aggregateRequest in aggregateRequests)
      {
        if (aggregateRequest.Column != null)
        {
          requiredColumnNames.Add(aggregateRequest.Column.Name);
        }
      }

      // Assigning FileNames restricts the index to these column names; when no value counts are
      // needed it is left as it was.
      directoryIndex.FileNames = requiredColumnNames;
    }

    // When the whole directory listing is kept, the bucket of each listed path is touched and the
    // records of files absent from the listing are buried, since only then is the full listing at
    // hand; otherwise only the chosen files are touched. The result of GetBucket is not used.
    if (fileListFilter == null)
    {
      foreach ((string _, string filePath) in directoryFiles)
      {
        directoryIndex.GetBucket(filePath);
      }

      BuryMissingFileRecords(
        owner
      , executionOptions
      , sqlExecutionStep
      , swaggerObjectDefinition
      , directoryIndex
      , directoryFiles
      , fullQualifiedName);
    }
    else
    {
      foreach ((string _, string filePath) in files)
      {
        directoryIndex.GetBucket(filePath);
      }
    }

    // An index with no records at all cannot answer, even if some files exist.
    if (!directoryIndex.HasRecords)
    {
      refusalReason = "the directory has no index yet";

      return null;
    }

    // The capacity assumes that most chosen files are indexed; stale ones are appended later.
    List<(string PartitionCode, string FilePath, FileIndexFileRecord FileIndexFileRecord)> indexedFiles =
      new List<(string,string,FileIndexFileRecord)>(files.Count);
    List<(string partitionCode, string filePath)> notIndexed = new List<(string, string)>();

    int discarded = 0;

    // A dictionary that is never null lets GetNeed be called the same way for grouping without
    // filters.
    Dictionary<string, List<SimpleFilter>> filtersOnIndexedColumns =
      valueFilters ?? new Dictionary<string, List<SimpleFilter>>(0, SqlUtility.ColumnNameComparer);

    // A file without a record, or whose record no longer matches its current state, is queued to
    // be described again instead of answering from old figures.
    foreach ((string partitionCode, string filePath) in files)
    {
      if (!directoryIndex.TryGetRecord(filePath, out FileIndexFileRecord fileIndexFileRecord) ||
          !IsIndexedFileUnchanged(fileIndexFileRecord, filePath, directoryFileInfos))
      {
        notIndexed.Add(
          (partitionCode, filePath));
        continue;
      }

      // GetNeed decides per file: Description means the record predates per-value counting and the
      // file is described again, Refusal declines the whole answer, and any other result keeps the
      // record.
      if (countsValues)
      {
        FileIndexCounts.Need valueNeed =
          FileIndexCounts
            .GetNeed(
              owner
            , executionOptions
            , fileIndexFileRecord
            , filtersOnIndexedColumns
            , groupingColumnName);

        if (valueNeed == FileIndexCounts.Need.Description)
        {
          notIndexed.Add(
            (partitionCode, filePath));
          discarded++;

          continue;
        }

        if (valueNeed == FileIndexCounts.Need.Refusal)
        {
          refusalReason = $"the index cannot count the records of '{partitionCode}' which match the filters";

          return null;
        }
      }

      indexedFiles.Add(
        (partitionCode, filePath, fileIndexFileRecord));
    }

    // discarded counts only the files whose records lacked per-value counts, not those that were
    // missing or changed.
    if (discarded > 0)
    {
      DraritixTrace.WriteLine(
        owner
      , executionOptions
      , $"Describe {discarded:N0} of the {files.Count:N0} files of '{fullQualifiedName}' again: the index described them before it counted the records per value, and they may hold records the statement counts."
      , "itgensgr344"
      , LoggingLevel.Info
      , null
      , null
      , null
      , discarded
      , null
      , null
      , fullQualifiedName
      );
    }

    // Only the files still to be described count as bytes to read, as the indexed ones are not
    // opened.
    long listedBytes = SumFileSizes(notIndexed, directoryFileInfos);

    // The files listed but not chosen are reported as skipped; for example, 10 listed and 4 chosen
    // gives 6.
    fileReads
      ?.RegisterChosen(
        owner
      , executionOptions
      , directoryFiles.Count - files.Count
      , SqlExecutionFileIndexUse.Aggregate
      , 0
      , 0
      , notIndexed.Count
      , listedBytes
      , notIndexed.Count
      , listedBytes
      , DateTime.UtcNow
      );

    // Without maintenance, a single stale file is enough to decline, because its figures cannot be
    // brought up to date.
    if (notIndexed.Count > 0)
    {
      if (!MaintainFileIndex)
      {
        refusalReason = $"{notIndexed.Count:N0} of the {files.Count:N0} files are not described by the index as they are now, the first being '{notIndexed[0].partitionCode}', and the index is not maintained";

        return null;
      }

      // The files the index does not describe as they are now are described first, so that the index answers.
      FileRecordLookup freshlyRead =
        ReadFileRecords(
          owner
        , executionOptions
        , sqlExecutionStep
        , swaggerObjectDefinition
        , parameters
        , notIndexed
        );

      // gone counts the files that disappeared after the listing; they are left out instead of
      // failing the answer.
      int gone = 0;

      // For each stale file there are three outcomes: a fresh record is added, a vanished file is
      // left out, or the whole answer is declined.
      foreach ((string partitionCode, string filePath) in notIndexed)
      {
        if (freshlyRead.A.TryGetValue(filePath, out FileIndexFileRecord got))
        {
          indexedFiles.Add((partitionCode, filePath, got));
        }
        else if (!System.IO.File.Exists(filePath))
        {
          // Gone since it was listed; a read of the files leaves it out too.
          gone++;

          DraritixTrace.WriteLine(
            owner
          , executionOptions
          , $"The file '{partitionCode}' of '{fullQualifiedName}' is gone since it was listed and is left out of the aggregate, as a read of the files leaves it out."
          , "itgensgr339"
          , LoggingLevel.Info
          , null
          , null
          , null
          , null
          , null
          , null
          , fullQualifiedName
          );
        }
        else
        {
          // A file that still exists but yielded no record cannot be accounted for, so the index
          // does not answer at all.
          refusalReason = $"'{partitionCode}' could not be described by the index as it is now";

          return null;
        }
      }

      DraritixTrace.WriteLine(
        owner
      , executionOptions
      , $"Described the {notIndexed.Count:N0} of the {files.Count:N0} files of '{fullQualifiedName}' which the index did not describe as they are now, so that the index answers; {freshlyRead.a:N0} of them changed while they were read and answer as read, {gone:N0} are gone."
      , "itgensgr328"
      , LoggingLevel.Info
      , null
      , null
      , null
      , null
      , null
      , null
      , fullQualifiedName
      );
    }

    // On success, any reason left by ValidateFilesForIndex is cleared, so that callers read null
    // as success.
    refusalReason = null;

    return indexedFiles;
  }

  /// <summary>
  /// Collects the filters of the statement per column of the table, for columns the index describes.
  /// </summary>
  /// <returns>
  /// <c>null</c>, and the reason, when the filters cannot be answered from the index: a filter which compares
  /// something other than a column with a value, on a column not in the table, or on a virtual column which does not
  /// choose whole files. <c>null</c> without a reason when there are no such filters.
  /// </returns>
  private Dictionary<string, List<SimpleFilter>>? BuildValueFilters(
    GlobalState                      owner
  , ExecutionOptions                 executionOptions
  , SqlExecutionStep?                after
  , DatabaseColumnDefinitionCollection tableColumns
  , QueryObject                      queryObject
  , out string                       refusalReason
  )
  {
    // The default is no reason, so that the early return without filters is not taken for a
    // refusal.
    refusalReason = null;

    if (queryObject == null ||
        !queryObject.HasAnyFilter)
    {
      return null;
    }

    Dictionary<string, List<SimpleFilter>>? valueFilters = null;

    // Each filter is checked in turn, and the first filter that cannot be answered ends the call
    // with its reason.
    foreach (SimpleFilter filter in queryObject.GetAllFilters())
    {
      // A comparison of two columns, or a filter without a field, cannot be matched against the
      // per-column values in the index.
      if (
        filter.Field == null ||
        filter.Value is DatabaseColumn ||
        filter.Value2 is DatabaseColumn)
      {
        refusalReason = "a filter of the statement compares something other than a column with a value";

        return null;
      }

      // A filter on a name that is not a column of the table declines the index instead of being
      // ignored.
      DatabaseColumn? databaseColumn =
        tableColumns
          .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, filter.Field.Name, true);

      if (databaseColumn == null)
      {
        refusalReason = $"the statement filters on '{filter.Field.Name}', which is not a column of the table";

        return null;
      }

      // A whole-file filter on file metadata only narrows which files are read, which the listing
      // already does, so it adds no value filter; any other filter on such a column declines.
      if (IsFileMetadataColumn(databaseColumn.Name))
      {
        if (
          IsWholeFileFilter(filter))
        {
          continue;
        }

        refusalReason = $"the filter on '{databaseColumn.Name}' does not choose whole files";

        return null;
      }

      // The dictionary is created lazily, so a statement whose filters are all whole-file filters
      // gets null and takes the aggregate path without value counts.
      valueFilters ??= new Dictionary<string, List<SimpleFilter>>(SqlUtility.ColumnNameComparer);

      // Filters on the same column share one list; for example, amount > 5 and amount < 10 both go
      // under amount.
      if (!valueFilters.TryGetValue(databaseColumn.Name, out List<SimpleFilter>? filters))
      {
        filters = new List<SimpleFilter>(1);
        valueFilters[databaseColumn.Name] = filters;
      }

      filters.Add(filter);
    }

    return valueFilters;
  }

  /// <summary>
  /// Answers whether a filter chooses whole files only. A filter on <c>file_row_number</c> never does.
  /// </summary>
  private bool IsWholeFileFilter(SimpleFilter filter)
  {
    // file_row_number changes from row to row within a file, so a filter on it can never select
    // whole files.
    if (filter.Field == null ||
        SqlUtility.ColumnNameComparer.Equals(filter.Field.Name, FILE_ROW_NUMBER_COLUMN_NAME))
    {
      return false;
    }

    List<Func<string, bool>> fileFunctions = null;

    // The filter counts as choosing whole files when AddFieldMatcher adds at least one file
    // matcher to the list, which starts out null.
    AddFieldMatcher(ref fileFunctions, filter, true);

    return fileFunctions != null && fileFunctions.Count > 0;
  }

  /// <inheritdoc />
  /// <summary>
  ///   Answers a group-by query from the index kept for the directory of the object described by a specification
  ///   document, without opening a data file.
  /// </summary>
  /// <remarks>
  ///   Declines when the filters are not all joined by and, when the number of rows is capped, when a point in time
  ///   is requested, when grouping on <c>file_row_number</c> or on more than one column of the records.
  /// </remarks>
  protected override (ActionResultStatus, IReadOnlyList<object[]>?) FetchGroupedAggregatesInternal(
    GlobalState                     owner
  , ExecutionOptions                executionOptions
  , SqlExecutionStep?               sqlExecutionStep
  , EntityFieldCollection           entityFields
  , QueryObject                     queryObject
  , ParameterList                   parameters
  , DatabaseColumn[]                groupingColumns
  , AggregateRequest[]              aggregateRequests
  )
  {
    // As in the plain aggregate path, a missing index or empty input declines without a trace.
    if (
      !UseFileIndex ||
      groupingColumns == null ||
      groupingColumns.Length == 0 ||
      aggregateRequests == null ||
      aggregateRequests.Length == 0)
    {
      return (ActionResultStatus.Incapable, null);
    }

    // A cap of zero or less means no groups may be pushed down, so the index is not consulted.
    long maximumGroups =
      GetMaximumGroupsPushedDown(
        owner
      , executionOptions
      , sqlExecutionStep
      );

    if (maximumGroups <= 0)
    {
      return (ActionResultStatus.Incapable, null);
    }

    string fullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

    string refusalReason = null;

    // The same checks as for plain aggregates come first, and then two checks specific to
    // grouping; only the first reason that applies is kept.
    if (queryObject?.HasAnyFilter == true && !queryObject.AreAllFiltersAnd)
    {
      refusalReason = "the filters of the statement are not all joined by and";
    }
    else if (queryObject?.EffectiveMaximumNumberOfRows is not null)
    {
      refusalReason = "the statement caps the number of rows";
    }
    else if (queryObject?.PointInTime is not null)
    {
      refusalReason = "the statement asks for a point in time";
    }
    else if (groupingColumns.Any(
               column =>
                 SqlUtility.ColumnNameComparer.Equals(column.Name, FILE_ROW_NUMBER_COLUMN_NAME)))
    {
      refusalReason = $"the statement groups on '{FILE_ROW_NUMBER_COLUMN_NAME}', which only a read fills";
    }
    else if (groupingColumns.Count(column => !IsFileMetadataColumn(column.Name)) > 1)
    {
      refusalReason = "the statement groups on more than one column of the records, and the index counts the values of one column per file";
    }

    if (refusalReason == null)
    {
      try
      {
        DataContainerColumnMetadata? objectMetadata =
          GetObjectMetadata(
            owner
          , executionOptions
          , sqlExecutionStep
          , fullQualifiedName
          , true
          ).Item2;

        if (objectMetadata?.FirstOrDefault().Value is not SwaggerObjectDefinition swaggerObjectDefinition)
        {
          refusalReason = "the table is not read from a specification";
        }
        else
        {
          DatabaseColumnDefinitionCollection tableColumns =
            swaggerObjectDefinition
            .GetFields(owner, executionOptions, sqlExecutionStep);

          Dictionary<string, List<SimpleFilter>>? valueFilters =
            BuildValueFilters(
              owner
            , executionOptions
            , sqlExecutionStep
            , tableColumns
            , queryObject
            , out refusalReason
            );

          // The single record column used for grouping, or null when every grouping column is a
          // file-level column.
          string groupingColumnName =
            groupingColumns
              .FirstOrDefault(
                column =>
                  !IsFileMetadataColumn(column.Name))
              ?.Name;

          // An empty dictionary is passed instead of null so that ListIndexedFiles always asks for
          // per-value records and checks whether they are there.
          List<(string partitionCode, string filePath, FileIndexFileRecord record)>? fileRecords =
            refusalReason == null
              ? ListIndexedFiles(
                  owner
                , executionOptions
                , sqlExecutionStep
                , swaggerObjectDefinition
                , fullQualifiedName
                , queryObject
                , parameters
                , valueFilters ?? new Dictionary<string, List<SimpleFilter>>(0, SqlUtility.ColumnNameComparer)
                , groupingColumnName
                , aggregateRequests
                , out refusalReason
                )
              : null;

          if (fileRecords != null)
          {
            // Each record is paired with a function that supplies the file-level column values of
            // its own path; the foreach variable is new on each pass, so each closure keeps its
            // own filePath.
            List<(FileIndexFileRecord record, Func<string, object?> value)> sourceFiles =
              new List<(FileIndexFileRecord, Func<string, object?>)>(fileRecords.Count);

            foreach ((string partitionCode, string filePath, FileIndexFileRecord fileRecord) in fileRecords)
            {
              sourceFiles.Add(
                (fileRecord
               , columnName => 
                   GetFileColumnValue(
                     owner
                   , executionOptions
                   , sqlExecutionStep
                   , filePath
                   , columnName)));
            }

            // maximumGroups is passed on so that FileIndexCounts can decline when the number of
            // groups exceeds it, with the reason in refusalReason.
            IReadOnlyList<object[]>? answerRows =
              FileIndexCounts.AnswerGrouped(
                owner
              , executionOptions
              , sourceFiles
              , valueFilters ?? new Dictionary<string, List<SimpleFilter>>(0, SqlUtility.ColumnNameComparer)
              , groupingColumns
              , IsFileMetadataColumn
              , aggregateRequests
              , tableColumns
              , maximumGroups
              , out refusalReason
              );

            if (answerRows != null)
            {
              DraritixTrace.WriteLine(
                owner
              , executionOptions
              , $"Answered {answerRows.Count:N0} group(s) of {aggregateRequests.Length:N0} aggregate(s) over '{fullQualifiedName}' from the index, without opening a data file."
              , "itgensgr341"
              , LoggingLevel.Info
              , null
              , null
              , null
              , answerRows.Count
              , null
              , null
              , fullQualifiedName
              );

              return (ActionResultStatus.Successful, answerRows);
            }
          }
        }
      }
      catch (Exception e) when (e is IOException or UnauthorizedAccessException)
      {
        // Read and access failures become a refusal, as in the plain aggregate path.
        refusalReason = $"the index could not be read: {e.Message}";
      }
    }

    DraritixTrace.WriteLine(
      owner
    , executionOptions
    , $"No group answered from the index of '{fullQualifiedName}': {refusalReason}."
    , "itgensgr342"
    , LoggingLevel.Info
    , null
    , null
    , null
    , null
    , null
    , null
    , fullQualifiedName
    );

    return (ActionResultStatus.Incapable, null);
  }

  /// <summary>
  /// Returns the value of a file-level column for a file: the partition code, the directory or the file name,
  /// or <c>null</c> for any other column.
  /// </summary>
  private object? GetFileColumnValue(
    GlobalState                owner
  , ExecutionOptions           executionOptions
  , SqlExecutionStep?          after
  , string                     filePath
  , string                     groupingColumnName
  )
  {
    // The partition code column is optional; when it is not configured, the name can only match
    // the path and name columns below.
    if (PartitionCodeColumnName != null &&
        SqlUtility.ColumnNameComparer.Equals(groupingColumnName, PartitionCodeColumnName))
    {
      return ResolvePartitionCode(owner, executionOptions, after, filePath);
    }

    if (SqlUtility.ColumnNameComparer.Equals(groupingColumnName, FILE_PATH_COLUMN_NAME))
    {
      // The directory of the path is returned, or an empty string when GetDirectoryName returns
      // null, as it does for a root path.
      return Path.GetDirectoryName(filePath) ?? string.Empty;
    }

    if (SqlUtility.ColumnNameComparer.Equals(groupingColumnName, FILE_NAME_COLUMN_NAME))
    {
      return Path.GetFileName(filePath);
    }

    // Columns that are not file-level get null, and the caller has to supply their values from the
    // index records.
    return null;
  }

  /// <summary>
  /// The size of one file, or 0 when it does not exist or cannot be accessed.
  /// </summary>
  private static long GetFileLength(string filePath)
  {
    // A missing file gives 0, and so do a path that is not valid and a file that cannot be
    // accessed, so that sizing never aborts the read.
    try
    {
      FileInfo fileInfo = new(filePath);

      return fileInfo.Exists ? fileInfo.Length : 0;
    }
    catch (Exception e) when (e is IOException or
                              UnauthorizedAccessException or
                              ArgumentException or
                              NotSupportedException)
    {
      return 0;
    }
  }

  /// <summary>
  /// Reads the given files, confined to them, so that their index records are collected.
  /// </summary>
  private FileRecordLookup ReadFileRecords(
    GlobalState                                    owner
  , ExecutionOptions                               executionOptions
  , SqlExecutionStep?                              sqlExecutionStep
  , ObjectDefinition                               objectDefinition
  , ParameterList                                  parameters
  , List<(string partitionCode, string filePath)>  files
  )
  {
    // The same lookup instance is returned after the fetch.
    FileRecordLookup fileRecords = new FileRecordLookup();

    // The confinement set is filled from the partition codes of the files, compared ordinally.
    ConfinedFilePaths =
      new HashSet<string>(
        files.Select(
          file =>
            file.partitionCode)
      , StringComparer.Ordinal);

    // The sizes are keyed by partition code, with the length taken from the file path.
    FileSizes = new Dictionary<string, long>(files.Count, StringComparer.Ordinal);

    // These three fields are set only for the duration of FetchData, and the finally block resets
    // them even when the fetch throws, so that later fetches are not confined.
    threadFileRecords = fileRecords;

    foreach ((string partitionCode, string filePath) in files)
    {
      FileSizes[partitionCode] = GetFileLength(filePath);
    }

    PartitionData[] partitions;

    try
    {
      partitions =
        FetchData(
          owner
        , executionOptions
        , sqlExecutionStep
        , objectDefinition
        , null
        , parameters
        );
    }
    finally
    {
      ConfinedFilePaths = null;
      FileSizes = null;
      threadFileRecords = null;
    }

    SqlExecutionGauges? gauges = sqlExecutionStep?.Gauges;

    // The work is registered as one unit per partition, with the same parallel limit as the loop
    // below.
    gauges?.RegisterWorkToDo(owner, executionOptions, partitions.Length, FileIndexDescribeParallelMaximum, 0);

    // The partitions are drained in parallel, at most FileIndexDescribeParallelMaximum at a time;
    // the call blocks until all have finished.
    ParallelUtility.ForEachBlocking<PartitionData>(
      owner
    , executionOptions
    , partitions
    , FileIndexDescribeParallelMaximum
    , (partition, _) =>
      {
        gauges?.RegisterPartitionStarted(owner, executionOptions);

        bool succeeded = false;

        try
        {
          // Reads every row of the partition.
          foreach (ISparseArray row in partition.Data.ToEnumerable(executionOptions.CancellationToken))
          {
          }

          succeeded = true;
        }
        finally
        {
          // succeeded stays false when enumeration throws or is cancelled, and the end of the
          // partition is registered either way.
          gauges?.RegisterPartitionEnded(owner, executionOptions, succeeded);
        }
      }
    , null
    , false
    , true
    , false
    );

    return fileRecords;
  }
}
