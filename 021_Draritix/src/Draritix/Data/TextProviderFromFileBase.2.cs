/*
 * Reads query results from text files. The directories and search pattern set through provider
 * attributes select the files, each file is read and handed to a subclass parser, and the parsed
 * rows come back as an array of partition data. FetchData searches every directory recursively,
 * calls FetchDataOnePartition per file and tolerates failing files up to MaxErroneousFilesCount
 * before throwing. Each file read is timed and logged through RegisterSessionIO whether it
 * succeeds or fails. Partitioning is collapsed to one fixed default partition, which OnAfterOpen
 * installs and GetPartitionsUncached returns again. DirectoryList and FileNameSearchPattern are
 * only assigned through the attribute setters, so those must have run before FetchData.
 */
using System;
using System.Collections.Generic;
using Systemio = System.IO;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Text provider from file base.
    /// 
    /// Files found in the configured directories are represented as partitions.
    /// 
    /// Parameters:
    /// - Directory list (comma-separated).
    /// - File name search pattern.
    ///   Can be used with the directory list to select which files or extensions to include.
    /// - Max erroneous files count
    ///   When more than this number of erroneous files are seen, the execution of the complete query is stopped.
    ///   Default is 0.
    /// </summary>
    public abstract class TextProviderFromFileBase
    : TextProviderBase
    {
        /// <summary>
        /// Code of the one partition this provider reports; GetDefaultPartitionInfo builds every
        /// PartitionInfo from it, so OnAfterOpen and GetPartitionsUncached agree.
        /// </summary>
        private const string DEFAULT_PARTITION_CODE = "DEFAULT";

        public TextProviderFromFileBase(
            GlobalState owner,
            ExecutionOptions executionOptions)
        : base(
            owner,
            executionOptions)
        {
            
        }

        public override string MainCategory => "DataOrigin";

        public string[] DirectoryList { get; private set; }

        public string FileNameSearchPattern { get; private set; }

        /// <summary>
        /// The query aborts once the failure count goes above this value, so 0 means the first
        /// failing file aborts it.
        /// </summary>
        public int MaxErroneousFilesCount { get; private set; }

        /// <summary>
        /// Supplies the default of the FileNameSearchPattern attribute; overriding it changes which
        /// files are picked up when no pattern is configured.
        /// </summary>
        public virtual string ProviderAttributeDefaultExtension()
        {
            return "*.iql";
        }

        public override ProviderAttributes GetProviderAttributes(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Each added attribute gets getter and setter lambdas bound to this instance, so
            // applying an attribute writes straight into the matching property.
            ProviderAttributes result = base.GetProviderAttributes(owner, executionOptions);

            // The directory list round-trips as text: the getter joins DirectoryList with commas
            // and the setter re-parses it, so " a , b,a" is stored as [a, b].
            result.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, typeof(string),
                "DirectoriesWithProceduresToAdd",
                "CommaSeparatedDirectoriesWithProceduresToAdd",
                "Draritix",
                default(string),
                () => string.Empty,
                () => StringifyFormat.JoinNull(",", DirectoryList),
                (value) => DirectoryList = ParseDirectoryList(owner, executionOptions, value),
                true,
                true,
                true,
                true,
                default(ProviderAttributeValueDisplaySecurityLevel),
                null,
                10,
                null,
                true,
                false));
            result.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, typeof(string),
                "FileNameSearchPattern",
                "FileNameSearchPatternForSelectingProcedureFiles",
                "Draritix",
                null,
                () => ProviderAttributeDefaultExtension(),
                () => FileNameSearchPattern,
                (value) => FileNameSearchPattern = value,
                true,
                true,
                true,
                true,
                default(ProviderAttributeValueDisplaySecurityLevel),
                null,
                20,
                null,
                true,
                false));
            // Defaults to 0, so without configuration a single unreadable file fails the whole
            // query.
            result.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, typeof(int),
                "MaxErroneousFilesCount",
                "MaxErroneousFilesCountDescription",
                "Draritix",
                null,
                () => 0,
                () => MaxErroneousFilesCount,
                (value) => MaxErroneousFilesCount = value,
                true,
                true,
                true,
                true,
                default(ProviderAttributeValueDisplaySecurityLevel),
                null,
                20,
                null,
                true,
                false));

            return result;
        }

        /// <summary>
        /// Splits a comma-separated directory setting into trimmed entries, keeping the first
        /// occurrence of each in input order.
        /// </summary>
        private string[] ParseDirectoryList(GlobalState owner, ExecutionOptions executionOptions, string value)
        {
            string[] result;

            // Null or empty yields an empty array, so FetchData then finds no files and returns no
            // partitions.
            if (string.IsNullOrEmpty(value))
            {
                result = new string[0];
            }
            else
            {
                if (!value.Contains(','))
                {
                    result = new string[1];
                    result[0] = value.Trim();
                }
                else
                {
                    // The set does the duplicate check while the list keeps the order; "b, a, b"
                    // gives [b, a]. Comparison is case-sensitive, so entries differing only in
                    // case both stay.
                    HashSet<string> deduplicationSet = new HashSet<string>();

                    var directoryList = new List<string>();

                    foreach (var directory in value.Split(','))
                    {
                        var trimmedDirectory = directory.Trim();

                        if (!deduplicationSet.Contains(trimmedDirectory))
                        {
                            deduplicationSet.AddSafe(owner, executionOptions, trimmedDirectory);
                            directoryList.Add(trimmedDirectory);
                        }
                    }

                    result = directoryList.ToArray();
                }
            }

            return result;
        }

        protected override string GetInvalidPasswordMessage()
        {
            return string.Empty;
        }

        /// <summary>
        /// Credentials are not checked; login always reports success.
        /// </summary>
        protected override bool Login(
            Credentials credentials)
        {
            return true;
        }

        public override void OnAfterOpen(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            base.OnAfterOpen(owner, executionOptions);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Connection opened");

            // Partition state is reset to the single default partition after the base open has
            // run.
            PartitionInfo = GetDefaultPartitionInfo(owner, executionOptions);

            UserInitialPartitions = PartitionInfo.DefaultPartitions;

            SelectedPartitionCodes = new string[0];
        }

        public override string GetPartitionsLabelSingular(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // When Manager is null the null-conditional call returns null instead of throwing.
            return Manager?.GetTranslation(owner, executionOptions, "PACTNubPartitionForOnePartition");
        }

        public override string GetPartitionsLabelPlural(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return Manager?.GetTranslation(owner, executionOptions, "PACTNubPartitionForZeroOrMorePartition");
        }

        public override string GetPartitionsRollupLabel(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return Manager?.GetTranslation(owner, executionOptions, "PACTNubPartitionForZeroOrMorePartition");
        }

        public override string GetPartitionsMasterRollupLabel(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return Manager?.GetTranslation(owner, executionOptions, "PACTNubPartitionForZeroOrMorePartitionWithAll");
        }

        /// <summary>
        /// All three partition flags are false, so no partition selection is offered and FetchData
        /// reads every matching file.
        /// </summary>
        public override bool SupportsPartitions => false;

        public override bool SupportsNoSelectedPartitions => false;

        public override bool SupportsMultipleSelectedPartitions => false;

        /// <summary>
        /// Nothing is queried: the same single default partition is returned with Completed,
        /// whatever failWhenPartitionListNotAvailable is.
        /// </summary>
        protected override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
            GlobalState owner,
            ExecutionOptions executionOptions,
            bool failWhenPartitionListNotAvailable)
        {
            return (ActionResultStatus.Completed, GetDefaultPartitionInfo(owner, executionOptions));
        }

        private PartitionInfo GetDefaultPartitionInfo(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // A fresh PartitionInfo carrying only DEFAULT_PARTITION_CODE is built on each call.
            PartitionInfo result = new PartitionInfo(
                owner,
                executionOptions,
                Manager,
                this,
                null,
                DEFAULT_PARTITION_CODE);
            return result;
        }

        protected override PartitionData[] FetchData(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            ParameterList parameters)
        {
            // Paths from all directories are collected first, so an empty result is reported
            // before any file is read.
            var fileNames = new List<string>();

            foreach (var directory in DirectoryList)
            {
                // Searches the directory and all subdirectories; a missing directory or invalid
                // pattern makes GetFiles throw here, outside the per-file error tolerance.
                var files = Systemio.Directory.GetFiles(directory, FileNameSearchPattern, Systemio.SearchOption.AllDirectories);

                // A directory with no matches adds nothing; otherwise all its paths are appended
                // in the order GetFiles returns them.
                if (files.Length == 1)
                    fileNames.Add(files[0]);
                else if (files.Length > 1)
                    fileNames.AddRange(files);
            }

            if (!fileNames.Any())
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "No files found for results.");

                return new PartitionData[0];
            }

            // Failures are counted across all files of this call; the lambda below shares this
            // list.
            List<Exception> exceptions = new List<Exception>();

            // ToArray forces the lazy Select to run here file by file, so the limit is checked as
            // each file fails; with MaxErroneousFilesCount 2, the first two failing files are
            // skipped and the third aborts with all three exceptions combined.
            var data = fileNames
                .Select(
                    e =>
                    {
                        try
                        {
                            return FetchDataOnePartition(owner, executionOptions, e, objectDefinition, queryObject, parameters);
                        }
                        catch (Exception ex)
                        {
                            exceptions.Add(ex);

                            if (exceptions.Count > MaxErroneousFilesCount)
                            {
                                throw ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, exceptions);
                            }

                            // A failure within the limit yields null, which the Where below drops,
                            // so the result holds only successfully parsed files.
                            return null;
                        }
                    })
                .Where(t => t != null)
                .ToArray();

            return data;
        }

        protected virtual PartitionData FetchDataOnePartition(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string fileName,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            ParameterList parameterList)
        {
            // Taken before reading so the logged duration covers both reading and parsing.
            var start = DateTime.UtcNow;

            // These locals are written in try and catch and read in finally, so they start at
            // values describing a failed attempt with no traffic.
            string serverExceptionMessage = null;
            bool succeeded = false;

            long allBytesCountIn = 0;
            long allBytesCountOut = 0;
            int trafficCountExecute = 0;
            
            try
            {
                // FileShare.Read lets other processes read the file but not write it while it is
                // open.
                string text = FileUtility.ReadAllTextFromFile(
                    owner,
                    executionOptions,
                    fileName,
                    Systemio.FileShare.Read);

                // Incoming bytes are the UTF-8 size of the decoded text, which can differ from the
                // size on disk when the file uses another encoding or a byte order mark.
                allBytesCountIn = System.Text.Encoding.UTF8.GetByteCount(text);

                // The subclass parses the text into rows, which are wrapped with this provider's
                // identifiers and the inherited PARTITION_DATA_CODE, so every file's result
                // carries the same partition code.
                var partitionData = new PartitionData(
                    owner,
                    executionOptions,
                    DataContainerId,
                    Abbreviation,
                    PARTITION_DATA_CODE,
                    this,
                    FetchDataOnePartitionSpecific(
                        owner,
                        executionOptions,
                        text,
                        objectDefinition,
                        queryObject,
                        parameterList,
                        fileName)
                    );

                trafficCountExecute = 1;
                serverExceptionMessage = null;
                succeeded = true;

                return partitionData;
            }
            catch (Exception e)
            {
                serverExceptionMessage = e.GetAllMessages(owner, executionOptions);
                succeeded = false;

                // Tags the exception with the failing file under "Origin", so FetchData's combined
                // error still shows which file failed.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "Origin", fileName);

                // Rethrows with the original stack so FetchData can count it against
                // MaxErroneousFilesCount.
                throw;
            }
            finally
            {
                // Runs on success and failure alike, so every attempted file gets exactly one
                // session IO record.
                DateTime stop = DateTime.UtcNow;
                // Milliseconds, truncated when cast to int below; 12.7 ms is logged as 12.
                double traject = stop.Subtract(start).TotalMilliseconds;

                string allBytesCountInformation = null;

                RegisterSessionIO(
                    owner,
                    executionOptions,
                    "SentReceived",
                    start,
                    (int)traject,
                    succeeded,
                    fileName,
                    serverExceptionMessage,
                    null,
                    (long)allBytesCountIn,
                    (long)allBytesCountOut,
                    (int)trafficCountExecute,
                    (int)1,
                    objectDefinition,
                    Manager.ConcurrentActions,
                    allBytesCountInformation,
                    null,
                    null,
                    null,
                    null,
                    parameterList);
            }
        }

        /// <summary>
        /// Parses one file's text into rows; exceptions thrown here are logged and tagged with the
        /// file name by FetchDataOnePartition, then counted by FetchData.
        /// </summary>
        protected abstract IEnumerable<ISparseArray> FetchDataOnePartitionSpecific(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string text,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            ParameterList parameters,
            string fileName);
    }
}
