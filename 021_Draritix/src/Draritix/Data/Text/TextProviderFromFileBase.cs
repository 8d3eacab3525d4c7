/*
 * Abstract base for providers that read rows from text-based files on disk. Provider attributes
 * set a comma-separated directory list, a file-name search pattern and how many failing files a
 * query tolerates. FetchData collects matching files from every directory and its subdirectories
 * and calls FetchDataOnePartition once per file. That method reads the text, hands it to the
 * subclass's FetchDataOnePartitionSpecific for parsing, filters the rows on the client side and
 * wraps them as one PartitionData. Every file read is recorded in a session I/O scope with its
 * outcome, duration and byte count, and all data uses one fixed partition code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Draritix.Basics;

using static Draritix.Basics.ExtensionMethods;

namespace Draritix.Data.Text;

/// <summary>
/// Text Data Provider for XML and Text files on disk.
/// </summary>
public abstract class TextProviderFromFileBase : TextProviderBase
{
    /// <summary>
    /// Default data partition.
    /// </summary>
    private const string DataPartitionDefault = "DEFAULT";

    /// <summary>
    /// Locations with text-based file name patterns.
    /// </summary>
    public string []? DirectoryList  { get; private set; }

    /// <summary>
    /// File name search pattern for some text-based format.
    /// </summary>
    public string?   FileNameSearchPattern { get; private set; }

    /// <summary>
    /// Maximum amount of files with issues that does not cause the whole query to fail.
    /// This makes it possible to query all rows in XML files, ignoring erroneous or invalid XML files in the search patterns.
    /// </summary>
    public int  MaxErroneousFilesCount { get; private set; }

    /// <summary>
    /// Determines the session I/O protocol for a URL; defaults to a disk file.
    /// </summary>
    public override SessionIOProtocol GetSessionIOProtocol(GlobalState?      owner,
                                                           ExecutionOptions? executionOptions,
                                                           string?           url)
    {
        // The protocol is derived from the URL itself.
        SessionIOProtocol protocol = SessionIOProtocol.FromUrl(url);

        // Any URL whose protocol is not recognised is treated as a path on local disk instead of
        // being rejected.
        if (!protocol.IsKnown)
        {
            return SessionIOProtocol.DiskFile;
        }

        return protocol;
    }

    /// <summary>
    /// Returns the default file name search pattern.
    /// </summary>
    public virtual string ProviderAttributeDefaultExtension() => FileBasicUtility.GetSearchPatternWithCompressedVariants("*.txt");

    /// <summary>
    /// Extends the base attribute list with three settings, each bound to a property through a
    /// default, a getter and a setter lambda. The directories getter joins DirectoryList back with
    /// commas, while its setter splits and deduplicates through SplitDirectoryOrFileList. The
    /// extension default comes from the virtual ProviderAttributeDefaultExtension, so subclasses
    /// can supply their own pattern. The max-erroneous-files default of 0 means the first failing
    /// file fails the whole query.
    /// </summary>
    public override ProviderAttributes GetProviderAttributes(GlobalState                owner,
                                                             ExecutionOptions           executionOptions,
                                                             SqlExecutionStep?          sqlExecutionStep)
    {
        // Base attributes come first so these three are appended after them.
        ProviderAttributes result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

        // Setting "a, b,a" stores ["a", "b"], and reading it back yields "a,b".
        result.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(TextProviderFromFileBase), "directories", "{res:fenladex_input_directories}", "{res:fenladex_provider_attribute_directories_description}", null, (c, d, _sqlExecutionStep) => "c:\\temp", (c, d, _sqlExecutionStep) => StringifyFormat.JoinNull(",", DirectoryList), (c, d, _sqlExecutionStep, value) => { DirectoryList = SplitDirectoryOrFileList(owner, executionOptions, value); }, true, true, true, true, ProviderAttributeValueDisplaySecurityLevel.Show, null, 10, null, true, false, true, false, false, ProviderAttributeValueKind.DirectoryList, null, false));
        result.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(TextProviderFromFileBase), "extension", "{res:fenladex_file_extension}", "{res:fenladex_provider_attribute_extension_description}", null, (c, d, _sqlExecutionStep) => ProviderAttributeDefaultExtension(), (c, d, _sqlExecutionStep) => FileNameSearchPattern, (c, d, _sqlExecutionStep, value) => { FileNameSearchPattern = value; }, true, true, true, true, ProviderAttributeValueDisplaySecurityLevel.Show, null, 20, null, true, false, false, false, false, ProviderAttributeValueKind.Text, null, false));
        // Stored in MaxErroneousFilesCount, which FetchData compares against its running failure
        // count.
        result.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(TextProviderFromFileBase), "max-erroneous-files", "{res:fenladex_max_erronerous_files}", "{res:fenladex_max_erronerous_files_description}", null, (c, d, _sqlExecutionStep) => 0, (c, d, _sqlExecutionStep) => MaxErroneousFilesCount, (c, d, _sqlExecutionStep, value) => { MaxErroneousFilesCount = value; }, true, true, true, true, ProviderAttributeValueDisplaySecurityLevel.Show, null, 20, null, true, false, false, false, false, ProviderAttributeValueKind.Text, null, false));

        return result;
    }

    /// <summary>
    /// Gets the file list for a set of paths or wildcards.
    /// </summary>
    protected internal static string[] SplitDirectoryOrFileList(GlobalState?      owner,
                                                       ExecutionOptions? executionOptions,
                                                       string?           value)
    {
        // A null or empty value gives an empty array, never null, so FetchData's loop simply finds
        // no directories.
        if (string.IsNullOrEmpty(value))
        {
            return Array.Empty<string>();
        }

        // With no comma there is nothing to split or deduplicate, so the single trimmed value is
        // returned as is, even if it trims to an empty string.
        if (!value.Contains(','))
        {
            return new[]{ value.Trim() };
        }

        // The set detects repeats while the list keeps first-seen order. The default string
        // comparer is case-sensitive, so "C:\Data" and "c:\data" both stay.
        HashSet<string> directoriesSeen = new();
        List<string>    result          = new();

        // Example: "x, y,x ,,z" splits into "x", " y", "x ", "", "z", and the loop yields ["x",
        // "y", "", "z"].
        foreach (string directory in value.Split(','))
        {
            // Trimming happens before the duplicate check, so entries that differ only by
            // surrounding spaces count as one.
            string directoryTrimmed = directory.Trim();

            if (!directoriesSeen.Contains(directoryTrimmed))
            {
                directoriesSeen.Add(directoryTrimmed);
                result.Add(directoryTrimmed);
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// Matches files in one directory against the configured FileNameSearchPattern; FetchData
    /// passes SearchOption.AllDirectories, so subdirectories are searched too.
    /// </summary>
    protected IEnumerable<string> GetFilesMatchingSearchPattern(GlobalState?      owner,
                                                                ExecutionOptions? executionOptions,
                                                                string            directory,
                                                                SearchOption      searchOption) =>
        FileBasicUtility.GetDirectoryFilesForSearchPatterns(owner, executionOptions, directory, FileNameSearchPattern, searchOption, false, true);

    /// <summary>
    /// Files need no credentials, so there is no password message to show.
    /// </summary>
    protected override string GetInvalidPasswordMessage() => string.Empty;

    /// <summary>
    /// Any credentials are accepted because file access involves no login step.
    /// </summary>
    protected override bool Login(Credentials credentials) => true;

    public TextProviderFromFileBase(GlobalState       owner,
                                    ExecutionOptions  executionOptions,
                                    SqlExecutionStep? sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    public override string MainCategory => "File";

    protected override void OnAfterOpenInternal(GlobalState?      owner,
                                                ExecutionOptions? executionOptions,
                                                SqlExecutionStep? sqlExecutionStep,
                                                string?           context)
    {
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

        // Opening only adds a debug trace after the base class work.
        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on text-based file provider.", "itgentxt019", LoggingLevel.Debug);
    }

    /// <see cref="IDataProvider"/>
    public override bool SupportsPartitions => false;

    /// <see cref="IDataProvider"/>
    public override bool SupportsNoSelectedPartitions => false;

    /// <see cref="IDataProvider"/>
    public override bool SupportsMultipleSelectedPartitions => false;

    /// <summary>
    /// Retrieves the available partitions.
    /// </summary>
    /// <returns>List of partitions.</returns>
    public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState?          owner,
                                                                              ExecutionOptions?     executionOptions,
                                                                              SqlExecutionStep?     sqlExecutionStep,
                                                                              bool                  failWhenPartitionListNotAvailable) =>
        (ActionResultStatus.Successful, new PartitionInfo(owner, executionOptions, Manager, this, null, null));

    /// <summary>
    /// Implemented by each format-specific subclass to turn the whole text of one file into rows.
    /// It receives the file name and the per-file NamedArrayPool that FetchDataOnePartition later
    /// passes to client-side filtering.
    /// </summary>
    protected abstract IEnumerable<NamedArray> FetchDataOnePartitionSpecific(GlobalState?           owner,
                                                                             ExecutionOptions?      executionOptions,
                                                                             SqlExecutionStep?      sqlExecutionStep,
                                                                             string                 text,
                                                                             string                 partitionCode,
                                                                             ObjectDefinition       objectDefinition,
                                                                             QueryObject            queryObject,
                                                                             ParameterList?         parameters,
                                                                             string?                fileName,
                                                                             NamedArrayPool         namedArrayPool);

    /// <summary>
    /// Retrieves the on-disk data from disk.
    /// </summary>
    /// <param name="objectDefinition">Definition of the object.</param>
    /// <returns>Data per file.</returns>
    protected override PartitionData[] FetchData(GlobalState?    owner,
                                                 ExecutionOptions?     executionOptions,
                                                 SqlExecutionStep? sqlExecutionStep,
                                                 ObjectDefinition objectDefinition,
                                                 QueryObject      queryObject,
                                                 ParameterList    parameters)
    {
        // Paths from all directories are gathered into one list in directory order before any file
        // is read.
        List<string> files = new List<string>();

        // Without both a directory list and a search pattern no file is searched, which leads to
        // the empty result below.
        if (DirectoryList != null && !string.IsNullOrEmpty(FileNameSearchPattern))
        {
            foreach (string directory in DirectoryList)
            {
                files.AddRange(GetFilesMatchingSearchPattern(owner, executionOptions, directory, SearchOption.AllDirectories));
            }
        }

        // Finding no files is not an error; the query returns no partitions and only a debug trace
        // is written.
        if (files.Count == 0)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "No text files.", "itgentxt020", LoggingLevel.Debug);

            return Array.Empty<PartitionData>();
        }

        // Shared by every call of the lambda below, so failures are counted across all files of
        // this query, not per file.
        List<Exception> exceptionsOccurred = new();

        // ToArray runs the Select here, one file after another, so a throw from the lambda stops
        // the remaining files from being read.
        return files.Select((string c) =>
                            {
                                // Each file gets its own copy of the options so per-file
                                // invocations start from the caller's settings.
                                ExecutionOptions? executionOptionsForInvokes = executionOptions.Clone(owner, executionOptions, "FetchData");

                                try
                                {
                                    return FetchDataOnePartition(owner, executionOptionsForInvokes, sqlExecutionStep, c,
                                                                 objectDefinition, queryObject, parameters);
                                }
                                catch (Exception e)
                                {
                                    // Every failure is kept, so a final error can report all of
                                    // them, not only the last one.
                                    exceptionsOccurred.Add(e);

                                    // Example: with MaxErroneousFilesCount 2, the first and second
                                    // failing files yield null and are dropped by WhereNotNull.
                                    // The third failure throws an error built from all three
                                    // exceptions.
                                    if (exceptionsOccurred.Count <= MaxErroneousFilesCount)
                                    {
                                        return null;
                                    }
                                    else
                                    {
                                        // If the three exceptions cannot be simplified into one,
                                        // the current exception is thrown as it is.
                                        throw ErrorConstants.SimplifyAggregateExceptions(owner, executionOptionsForInvokes, exceptionsOccurred) ?? e;
                                    }
                                }
                            }).WhereNotNull().ToArray();
    }

    /// <summary>
    /// Retrieves the data from some text file.
    /// </summary>
    protected virtual PartitionData FetchDataOnePartition(GlobalState?      owner,
                                                          ExecutionOptions? executionOptions,
                                                          SqlExecutionStep? sqlExecutionStep,
                                                          string            fileName,
                                                          ObjectDefinition  objectDefinition,
                                                          QueryObject       queryObject,
                                                          ParameterList?    parameterList)
    {
        using SessionIOScope sessionIOScope =
            BeginSessionIO(owner, executionOptions, sqlExecutionStep,
                           "READ",
                           fileName,
                           null,
                           objectDefinition,
                           null,
                           parameterList,
                           null,
                           null);

        // These values feed sessionIOScope.Complete in the finally block; both the success and the
        // failure path overwrite the placeholder message before it is reported.
        string? operationMessage = "UNSET-TextProviderFromFileBase";
        string? operationCode    = null;

        bool operationSuccess = false;

        // No writes happen here, so bytesWritten stays 0.
        long bytesRead    = 0;
        long bytesWritten = 0;

        int resultSetFound = 0;

        try
        {
            // A temporary managed-file context under the pool identity is passed to ReadText for
            // this read.
            ManagedFileContext managedFileContext =
                new ManagedFileContext(owner, executionOptions, executionOptions.PoolIdentityId, "itgentxt026",
                                       ManagedFileTypes.Other, ManagedFileLifeCycle.Temporary(owner, executionOptions));

            // Only the text, the second element of the returned tuple, is used.
            string? text =
                ManagedFilesUtility.ReadText(owner, executionOptions, sqlExecutionStep, managedFileContext, fileName,
                                             Name, DataContainerId, DataContainerAlias, DataPartitionDefault,
                                             objectDefinition.CatalogName, objectDefinition.SchemaName, objectDefinition.TableName,
                                             null, true, true).Item2;

            // Bytes are counted from the decoded text re-encoded as UTF-8 without BOM, so the
            // figure can differ from the file's size on disk.
            bytesRead = text == null ? 0 : EncodingUtility.Utf8NoBom.GetByteCount(text);

            /*
             * Standard filters and pushdown on SQL client side.
             */

            ExecutionOptions? executionOptionsForInvokes = executionOptions.Clone(owner, executionOptions, "FetchDataOnePartition");

            // The object's column definitions are passed twice to the filter, as both the
            // available and the wanted columns.
            DatabaseColumnDefinitionCollection columnDefinitions =
                objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

            // Each file gets its own pool with a capacity of 100000, shared by the subclass parser
            // and the client-side filter.
            NamedArrayPool  namedArrayPool   = new NamedArrayPool(100000);
            SparseArrayPool sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

            IEnumerable<NamedArray> fileRecords =
                FetchDataOnePartitionSpecific(owner, executionOptions, sqlExecutionStep, text, DataPartitionDefault,
                                              objectDefinition, queryObject, parameterList, fileName, namedArrayPool);

            // Filtering and pushdown happen here on the client side, turning parsed named arrays
            // into sparse-array rows.
            IEnumerable<ISparseArray> sparseArrayRecords =
                ClientSideFilterNamedArrayRows(owner, executionOptionsForInvokes, fileRecords, columnDefinitions,
                                               columnDefinitions, null, namedArrayPool, sparseArrayPool);

            // Rows are exposed as an async enumerable under the fixed default partition code, one
            // PartitionData per file.
            PartitionData result =
                new PartitionData(owner, executionOptions,
                                  DataContainerId, Abbreviation, DataPartitionDefault, this,
                                  sparseArrayRecords.ToAsyncEnumerable());

            // Marks one result set and a successful operation, which the finally block reports.
            resultSetFound = 1;
            operationMessage = null;
            operationCode    = null;
            operationSuccess = true;

            return result;
        }
        catch (Exception e)
        {
            // The exception's message and code are captured for the session record before it is
            // rethrown.
            operationMessage = e.GetAllMessages(owner, executionOptions, false, null, true, true, true, true);
            operationCode    = e.GetMessageCode(owner, executionOptions, "itgentxt024");
            operationSuccess = false;

            // The failing file's name is attached to the exception data so the error can be traced
            // to a file; the bare throw then keeps the original stack trace.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-text-file-name", fileName, false);

            throw;
        }
        finally
        {
            // Runs on success and on failure alike, so every file read is closed in the session
            // log. Elapsed time is measured from the scope's start.
            double durationElapsedCpuMs = (DateTime.UtcNow - sessionIOScope.StartedUtc).TotalMilliseconds;

            // Elapsed time is split into a CPU share using the file multiplier, and the remainder
            // is counted as I/O. For example, 200 ms elapsed with a multiplier of 0.25 gives 50 ms
            // CPU and 150 ms I/O, and wait time is recorded as 0.
            double durationProcessingCpuMs = durationElapsedCpuMs * BaseSystemHelper.DurationCpuMultiplierFile;
            double durationProcessingIoMs  = durationElapsedCpuMs - durationProcessingCpuMs;
            double durationProcessingWaitMs = 0;

            // Reports outcome, message, code, bytes read and result-set count, all set by the try
            // or catch above.
            sessionIOScope.Complete(owner, executionOptions,
                                    durationElapsedCpuMs, durationProcessingCpuMs, durationProcessingIoMs, durationProcessingWaitMs,
                                    operationSuccess, null, operationMessage, operationCode, null, bytesRead, bytesWritten, resultSetFound,
                                    null, false, false, false, null, null, null, null);
        }
    }
}
