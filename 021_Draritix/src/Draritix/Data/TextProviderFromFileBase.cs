using System.Text;

namespace Draritix.Data;

/// <summary>
/// Base for file-based text provider.
/// </summary>
public abstract class TextProviderFromFileBase : TextProviderBase
{
  /// <summary>
  /// Specific partition used in an unpartitioned file.
  /// </summary>
  private const string UnpartitionedFilePartition = "DEFAULT";

  /// <summary>
  /// Directory list.
  /// </summary>
  private string[] _directoryList;

  /// <summary>
  /// Name of the file to be queried by the user.
  /// </summary>
  private string _fileExtension;

  /// <summary>
  /// Maximum number of erroneous files allowed.
  /// </summary>
  private int _maxErroneousFilesCount;

  /// <summary>
  /// Initializes a new instance of the <see cref="TextProviderFromFileBase"/> class.
  /// </summary>
  /// <param name="owner">Owning execution context.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step identification.</param>
  public TextProviderFromFileBase(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  { }

  /// <summary>
  /// Retrieve main category.
  /// </summary>
  /// <returns>Main category.</returns>
  public override string MainCategory => "File";

  /// <summary>
  /// Directories to consider.
  /// </summary>
  public string[] DirectoryList
  {
    get => _directoryList;
    private set => _directoryList = value;
  }

  /// <summary>
  /// Name to search for in the directories.
  /// </summary>
  public string FileNameSearchPattern
  {
    get => _fileExtension;
    private set => _fileExtension = value;
  }

  /// <summary>
  /// Maximum number of erroneous files allowed.
  /// </summary>
  public int MaxErroneousFilesCount
  {
    get => _maxErroneousFilesCount;
    private set => _maxErroneousFilesCount = value;
  }

  /// <summary>
  /// Default extension for this provider.
  /// </summary>
  /// <returns>Default extension.</returns>
  public virtual string ProviderAttributeDefaultExtension()
  {
    return "*.txt";
  }

  /// <summary>
  /// Retrieve provider attributes.
  /// </summary>
  /// <param name="owner">Owning execution context.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step identification.</param>
  /// <returns>Provider attributes.</returns>
  public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    ProviderAttributes providerAttributes = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

    // The getter joins with commas and the setter re-parses through GetDirectories, so reading the
    // value back yields the trimmed, deduplicated list.
    providerAttributes.Add(owner, executionOptions, new ProviderAttribute<string>(
      owner,
      executionOptions,
      sqlExecutionStep,
      typeof(TextProviderFromFileBase),
      "directories",
      "{res:fenladex_input_directories}",
      "{res:fenladex_provider_attribute_directories_description}",
      null,
      (_owner, _executionOptions, _sqlExecutionStep) => "c:\\temp",
      (_owner, _executionOptions, _sqlExecutionStep) => Stringifier.JoinNull(",", DirectoryList),
      (_owner, _executionOptions, _sqlExecutionStep, value) => DirectoryList = GetDirectories(owner, executionOptions, value)));

    // The default comes from the virtual ProviderAttributeDefaultExtension, so derived providers
    // can supply their own pattern instead of *.txt.
    providerAttributes.Add(owner, executionOptions, new ProviderAttribute<string>(
      owner,
      executionOptions,
      sqlExecutionStep,
      typeof(TextProviderFromFileBase),
      "extension",
      "{res:fenladex_file_extension}",
      "{res:fenladex_provider_attribute_extension_description}",
      null,
      (_owner, _executionOptions, _sqlExecutionStep) => ProviderAttributeDefaultExtension(),
      (_owner, _executionOptions, _sqlExecutionStep) => FileNameSearchPattern,
      (_owner, _executionOptions, _sqlExecutionStep, value) => FileNameSearchPattern = value));

    // The default is 0, so the first file that fails aborts the whole fetch.
    providerAttributes.Add(owner, executionOptions, new ProviderAttribute<int>(
      owner,
      executionOptions,
      sqlExecutionStep,
      typeof(TextProviderFromFileBase),
      "max-erroneous-files",
      "{res:fenladex_max_erronerous_files}",
      "{res:fenladex_max_erronerous_files_description}",
      null,
      (_owner, _executionOptions, _sqlExecutionStep) => 0,
      (_owner, _executionOptions, _sqlExecutionStep) => MaxErroneousFilesCount,
      (_owner, _executionOptions, _sqlExecutionStep, value) => MaxErroneousFilesCount = value));

    return providerAttributes;
  }

  /// <summary>
  /// Parses the comma-separated directories attribute. Null or empty input gives an empty array,
  /// and FetchData then finds no files. Entries are trimmed and exact duplicates are dropped,
  /// keeping first-occurrence order: " c:\a, c:\b ,c:\a" gives [c:\a, c:\b].
  /// </summary>
  private string[] GetDirectories(GlobalState owner, ExecutionOptions executionOptions, string value)
  {
    if (string.IsNullOrEmpty(value))
    {
      return [];
    }

    // A single entry skips the set-based duplicate check.
    if (!value.Contains(','))
    {
      return [value.Trim()];
    }

    HashSet<string> directorySet = [];
    List<string> directoryList = [];

    foreach (string directory in value.Split(','))
    {
      string directoryTrimmed = directory.Trim();

      // The set uses the default string comparer, so entries that differ only in case are both
      // kept.
      if (!directorySet.Contains(directoryTrimmed))
      {
        directorySet.AddSafe(owner, executionOptions, directoryTrimmed);
        directoryList.Add(directoryTrimmed);
      }
    }

    return directoryList.ToArray();
  }

  /// <summary>
  /// Retrieve login error message.
  /// </summary>
  /// <returns>Login error message or <c>null</c>.</returns>
  protected override string GetInvalidPasswordMessage()
  {
    return string.Empty;
  }

  /// <summary>
  /// File providers have no login - always succeed.
  /// </summary>
  /// <returns><c>true</c> when login succeeded, else <c>false</c>.</returns>
  protected override bool Login(Credentials credentials)
  {
    return true;
  }

  /// <summary>
  /// Called on the event for a successful data source open.
  /// </summary>
  /// <param name="owner">Owning global scope.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step identification.</param>
  protected override void OnAfterOpenInternal(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep)
  {
    // Base handling runs first, and partition state is set only after it.
    base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep);

    DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on text-based file provider.", "itgentxt019");

    PartitionInfo partitionInfo = GetPartitionsInternal(owner, executionOptions);

    SetPartitionInfo(owner, executionOptions, partitionInfo);

    UserInitialPartitions = partitionInfo.DefaultPartitions;
    // Files are unpartitioned, and the provider declares that neither an empty nor a multiple
    // selection is supported, so exactly one selection with a null code is used.
    SelectedPartitionCodes = [null];
  }

  /// <summary>
  /// Retrieve singular label for a partition.
  /// </summary>
  /// <param name="owner">Owning execution context.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <returns>Singular partition label.</returns>
  public override string GetPartitionsLabelSingular(GlobalState owner, ExecutionOptions executionOptions)
  {
    return Translations.GetTranslation(owner, executionOptions, "{res:xxxxxxxxxxxxxxxxxxxxxxxxxxxxxx}");
  }

  /// <summary>
  /// Retrieves plural label for the partitions.
  /// </summary>
  /// <param name="owner">Owning execution context.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <returns>Plural partition label.</returns>
  public override string GetPartitionsLabelPlural(GlobalState owner, ExecutionOptions executionOptions)
  {
    return Translations.GetTranslation(owner, executionOptions, "{res:xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx}");
  }

  /// <summary>
  /// Retrieves label for the rollup partition.
  /// </summary>
  /// <param name="owner">Owning execution context.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <returns>Rollup partition label.</returns>
  public override string GetPartitionsRollupLabel(GlobalState owner, ExecutionOptions executionOptions)
  {
    return Translations.GetTranslation(owner, executionOptions, "{res:xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx}");
  }

  /// <summary>
  /// Retrieves label for the master rollup partition.
  /// </summary>
  /// <param name="owner">Owning execution context.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <returns>Master rollup partition label.</returns>
  public override string GetPartitionsMasterRollupLabel(GlobalState owner, ExecutionOptions executionOptions)
  {
    return Translations.GetTranslation(owner, executionOptions, "{res:xxxxxxxxxxxxxxxxxxxxxxxxxxxx}");
  }

  /// <summary>
  /// Specifies whether a data container supports partitions.
  /// </summary>
  public override bool SupportsPartitions => false;
  /// <summary>
  /// Specifies whether a data container supports empty selected partition collection.
  /// </summary>
  public override bool SupportsNoSelectedPartitions => false;
  /// <summary>
  /// Specifies whether a data container supports more than one selected partition.
  /// </summary>
  public override bool SupportsMultipleSelectedPartitions => false;

  /// <summary>
  /// Retrieve available partitions uncached.
  /// </summary>
  /// <returns>Available partitions.</returns>
  protected override (ActionResultStatus status, PartitionInfo partitionInfo) GetPartitionsUncached(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    bool failWhenPartitionListNotAvailable)
  {
    // This always succeeds with empty partition info, even when failWhenPartitionListNotAvailable
    // is true.
    return (
      ActionResultStatus.Succeeded,
      new PartitionInfo(
        owner,
        executionOptions,
        Manager,
        this,
        null,
        null));
  }

  private PartitionInfo GetPartitionsInternal(GlobalState owner, ExecutionOptions executionOptions)
  {
    return new PartitionInfo(
      owner,
      executionOptions,
      Manager,
      this,
      null,
      null);
  }

  /// <summary>
  /// Retrieve data from all available files.
  /// </summary>
  /// <param name="owner">Owning execution context.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step identification.</param>
  /// <param name="objectDefinition">(Optional) xml table to be retrieved.</param>
  /// <param name="queryObject">(Optional) query table to be retrieved.</param>
  /// <param name="parameters">Parameters to use for retrieving.</param>
  /// <returns>List of IEnumerable's or <c>null</c> when not successful.</returns>
  protected override PartitionData[]? FetchData(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters)
  {
    List<string> allFilesFound = [];

    foreach (string directory in DirectoryList)
    {
      // Subdirectories are searched too. FileNameSearchPattern is a wildcard pattern such as
      // *.txt, not a bare extension.
      string[] filesFound = Directory.GetFiles(directory, FileNameSearchPattern, SearchOption.AllDirectories);

      if (filesFound.Length == 1)
      {
        allFilesFound.Add(filesFound[0]);
      }
      else if (filesFound.Length > 1)
      {
        allFilesFound.AddRange(filesFound);
      }
    }

    // No matches across all directories yields null rather than an empty array.
    if (!allFilesFound.Any())
    {
      DraritixTrace.WriteLine(owner, executionOptions, "No text files.", "itgentxt020");

      return null;
    }

    // One list is shared by all files of this call. The Select lambda runs one file at a time as
    // ToArray enumerates, so the count grows file by file.
    List<Exception> maxErroneousFilesCountExceptions = [];

    return allFilesFound.Select
    (
      fileName =>
      {
        // Each file gets its own execution options derived from the caller's.
        ExecutionOptions executionOptionsOnePartition = new ExecutionOptions(executionOptions, "FetchData");

        try
        {
          return FetchDataOnePartition(
            owner,
            executionOptionsOnePartition,
            fileName,
            objectDefinition,
            queryObject,
            parameters,
            sqlExecutionStep);
        }
        catch (Exception e)
        {
          maxErroneousFilesCountExceptions.Add(e);

          // Failures up to the limit become null and are filtered out below. With a limit of 2,
          // the first two failing files are skipped and the third throws the result of
          // SimplifyAggregateExceptions over all three exceptions, or the current exception when
          // that returns null.
          if (maxErroneousFilesCountExceptions.Count <= MaxErroneousFilesCount)
          {
            return null; // Ignore and continue as allowed.
          }

          throw
            ErrorConstants.SimplifyAggregateExceptions(owner, executionOptionsOnePartition, maxErroneousFilesCountExceptions) ??
            e;
        }
      })
    .Where(pd => pd is not null)
    .ToArray();
  }

  /// <summary>
  /// Specific handling for each file.
  /// </summary>
  /// <param name="owner">Owning execution context.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="text">Text of file.</param>
  /// <param name="objectDefinition">XML table to be retrieved.</param>
  /// <param name="queryObject">(Optional) query table to be retrieved.</param>
  /// <param name="parameters">Parameters to use for retrieving.</param>
  /// <param name="fileName">File name to retrieve records from.</param>
  /// <returns>List of IEnumerable's.</returns>
  /// <exception cref="DraritixException">In case that the documents cannot be retrieved successfully.</exception>
  protected abstract IEnumerable<ISparseArray> FetchDataOnePartitionSpecific(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string text,
    ObjectDefinition objectDefinition,
    QueryObject queryObject,
    ParameterList parameters,
    string fileName);

  /// <summary>
  /// Handles data retrieval and error handling for one table row.
  /// </summary>
  /// <param name="owner">Owning execution context.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="fileName">File name to retrieve records from.</param>
  /// <param name="objectDefinition">XML table to be retrieved.</param>
  /// <param name="queryObject">(Optional) query table to be retrieved.</param>
  /// <param name="parameterList">Parameters to use for retrieving.</param>
  /// <param name="sqlExecutionStep">SQL execution step identification.</param>
  /// <returns>List of IEnumerable's.</returns>
  /// <exception cref="DraritixException">In case that the document cannot be retrieved successfully.</exception>
  protected virtual PartitionData FetchDataOnePartition(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string fileName,
    ObjectDefinition objectDefinition,
    QueryObject queryObject,
    ParameterList parameterList,
    SqlExecutionStep sqlExecutionStep)
  {
    // Outcome values are captured here so the finally block can log every read, successful or not.
    DateTime start = DateTime.UtcNow;
    string errorMessage = "UNSET-TextProviderFromFileBase";
    string errorCode = null;
    bool success = false;
    long bytesIn = 0;
    long bytesOut = 0;
    int recordCount = 0;

    try
    {
      string fileContent = FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, fileName, FileShare.Read, null, false, 3, 250, 100, false);

      // Counts the UTF-8 bytes of the decoded text, not the size on disk, so "é" counts as 2. Null
      // content counts as 0.
      bytesIn = fileContent == null ? 0 : Encoding.UTF8.GetByteCount(fileContent);

      // Every file gets the same partition code, UnpartitionedFilePartition. If the sequence from
      // FetchDataOnePartitionSpecific is lazy, errors raised while enumerating it surface after
      // this method returns and are not logged here.
      PartitionData partitionData = new PartitionData(
        owner,
        executionOptions,
        DataContainerId,
        Abbreviation,
        UnpartitionedFilePartition,
        this,
        FetchDataOnePartitionSpecific(
          owner,
          executionOptions,
          fileContent,
          objectDefinition,
          queryObject,
          parameterList,
          fileName));

      // Counts one per file read, not the rows in it.
      recordCount = 1;

      errorMessage = null;
      errorCode = null;
      success = true;

      return partitionData;
    }
    catch (Exception e2)
    {
      errorMessage = e2.GetAllMessages(owner, executionOptions);
      errorCode = e2.GetMessageCode(owner, executionOptions, "itgentxt024");
      success = false;

      // Tags the exception with the file name before rethrowing. The bare throw keeps the original
      // stack trace.
      e2.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-text-file-name", fileName);

      throw;
    }
    finally
    {
      // Fractional milliseconds are truncated. Engine time is the wall-clock share given by
      // DurationCpuMultiplierFile, and provider time is the rest: 1000 ms with a multiplier of
      // 0.25 gives 250 engine and 750 provider.
      long durationWallClock = (long) (DateTime.UtcNow - start).TotalMilliseconds;
      long durationEngine = (long) (durationWallClock * BaseSystemHelper.DurationCpuMultiplierFile);
      long durationProvider = durationWallClock - durationEngine;
      long durationWait = 0;
      string sparseArrayType = null;
      
      // This runs in finally, so every read is registered. When an exception is propagating, it is
      // logged with success false and the error details.
      RegisterSessionIO(
        owner,
        executionOptions,
        sqlExecutionStep,
        "READ",
        start,
        durationWallClock,
        durationEngine,
        durationProvider,
        durationWait,
        success,
        fileName, // Container name
        errorMessage,
        errorCode,
        null,
        bytesIn,
        bytesOut,
        recordCount,
        null,
        objectDefinition,
        Manager.ConcurrentActions,
        sparseArrayType,
        null,
        null,
        null,
        null,
        parameterList,
        null);
    }
  }
}
