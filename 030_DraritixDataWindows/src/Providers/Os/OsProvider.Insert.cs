/*
 * Runs file-system operations for the OS provider by treating an insert into one of its action
 * tables as a command. The bare table name picks delete, move, copy, rename or write. The matching
 * case reads its arguments from the parameter list, runs the operation, records it through
 * FileActions.RegisterAction and reports one inserted row. The whole method runs inside an IO
 * session scope. That scope is completed only after a successful case and is discarded otherwise.
 * A private helper lists the files of a directory, and the data model is reported as static.
 */
using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Data.Providers.Framework;
using Draritix.Data.Providers.Os;
using System;
using System.IO;
using System.Linq;

namespace Draritix.Data.Windows.Providers.Os
{
    /// <summary>
    /// Provider for access to the files of the operating system.
    /// </summary>
    public partial class OsProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Inserts the <paramref name="parameterList"/> into the table with <paramref name="entityFields"/> and
        /// returns the number of inserted rows.
        /// </summary>
        /// <param name="owner">Interface to global system state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Step during the SQL execution, if not <c>null</c>.</param>
        /// <param name="entityFields">Fields of the table to insert into.</param>
        /// <param name="parameterList">Insert parameters.</param>
        /// <param name="partitionCode">Partition of the data model to use.</param>
        /// <param name="identifiedBy">
        /// Registered identifier of the process defining the model,
        /// e.g. URI/SOAP endpoint info/native handle used by data provider.
        /// </param>
        /// <param name="attachTo">Data source to use.</param>

        public override (ActionResultStatus, InsertResponse) InsertReturnAffectedCount(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            EntityFieldCollection entityFields,
            ParameterList parameterList,
            string partitionCode,
            object identifiedBy,
            object attachTo)
        {
            // The access check comes before any argument validation, so a caller without OS access
            // gets that failure even when the arguments are also invalid.
            EnsureOsAccessAllowed(owner, executionOptions);

            if (entityFields is null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenopr012",
                    "The list with entity fields is null.");
            }

            if (parameterList is null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenopr013",
                    "The list with parameter values is null.");
            }

            // An empty parameter list is rejected with its own code (itgenopr026), separate from
            // the null check above, because every case reads its arguments from this list.
            if (!parameterList.Any())
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenopr026",
                    "The list with parameter values is empty.");
            }

            // The data container alias is stripped so the switch below can compare the bare name
            // against the action table constants.
            string tableName = GetTableNameWithoutDataContainerAlias(
                owner, executionOptions, 
                entityFields.GetFullQualifiedName(owner, executionOptions));

            // The scope is disposed when the method ends, after the finally block has already
            // completed or discarded it.
            using var ioScope = BeginSessionIO(
                owner, executionOptions, sqlExecutionStep,
                "READ", "Insert", "DEFAULT", null, tableName);

            // This placeholder is replaced on both the success path and the catch path before the
            // finally block reads it.
            string messages       = "UNSET-OsProvider"; // Prevent warning.
            string errorCodes     = null;
            bool   completeScript = false;
            // Nothing in this method increments this counter, so Complete always receives zero
            // session calls.
            int sessionCalls             = 0;

            // Prevent warning from 'missing value'.
            ActionResultStatus resultStatus = ActionResultStatus.Error;
            // Starting at Error with zero rows means an exception thrown before a case assigns
            // Successful leaves the status at Error, so the finally block discards the scope.
            InsertResponse     response     = new InsertResponse(null, 0, null);

            try
            {
                switch (tableName)
                {
                    case FileDeleteActions:

                        // A missing FilePathName parameter gives a null or empty string, which
                        // fails the check below with itgenopr014.
                        string filePath = DataBasicUtility.ConvertToString(owner, executionOptions, parameterList.GetValueOrDefault(owner, executionOptions, FilePathName));

                        if (string.IsNullOrEmpty(filePath))
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenopr014",
                                "File path missing.");
                        }

                        // These delete settings are fixed here, not read from the parameters:
                        // overwrite on, 3 retries, 250 ms operation wait and 100 ms retry
                        // interval.
                        bool overwriteExisting      = true;
                        int  retryCount             = 3;
                        long retryOperationWaitMsec = 250;
                        long retryIntervalMsec      = 100;

                        DateTime actionStartedUtc = DateTime.UtcNow;

                        // The longs are narrowed to int for this call. The description text names
                        // the table and path, for example "Insert on <table> removes file
                        // C:\tmp\a.txt".
                        FileBasicUtility.EnsureFileDeleted(
                            owner, executionOptions,
                            filePath,
                            overwriteExisting,
                            retryCount,
                            (int)retryOperationWaitMsec,
                            (int)retryIntervalMsec,
                            "Insert on " + tableName + " removes file " + filePath,
                            true);

                        // The timing covers only the file operation, not the parameter reading or
                        // validation before it.
                        TimeSpan span                     = DateTime.UtcNow - actionStartedUtc;
                        double   actionDurationMillisecOs = span.TotalMilliseconds;

                        // A delete has no target and no captured exception, so both trailing
                        // arguments are null.
                        FileActions.RegisterAction(
                            owner, executionOptions,
                            new OsFileAction(
                                owner, executionOptions,
                                "delete",
                                actionStartedUtc,
                                actionDurationMillisecOs,
                                filePath,
                                null,
                                null));

                        resultStatus          = ActionResultStatus.Successful;
                        response.RowsInserted = 1;
                        break;

                    case FileMoveActions:

                        // Move, copy and rename all need both a source and a target. Each branch
                        // uses its own error codes, so a failure shows which case raised it.
                        string filePathSource = DataBasicUtility.ConvertToString(owner, executionOptions, parameterList.GetValueOrDefault(owner, executionOptions, FilePathSourceName));

                        if (string.IsNullOrEmpty(filePathSource))
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenopr015",
                                "Source file path missing.");
                        }

                        string filePathTarget = DataBasicUtility.ConvertToString(owner, executionOptions, parameterList.GetValueOrDefault(owner, executionOptions, FilePathTargetName));

                        if (string.IsNullOrEmpty(filePathTarget))
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenopr016",
                                "Target file path missing.");
                        }

                        actionStartedUtc = DateTime.UtcNow;

                        // Rename below calls this same MoveFiles. The two cases differ only in
                        // their error codes and the action label they register.
                        FileUtility.MoveFiles(owner, executionOptions, filePathSource, filePathTarget);

                        span                     = DateTime.UtcNow - actionStartedUtc;
                        actionDurationMillisecOs = span.TotalMilliseconds;

                        FileActions.RegisterAction(
                            owner, executionOptions,
                            new OsFileAction(
                                owner, executionOptions,
                                "move",
                                actionStartedUtc,
                                actionDurationMillisecOs,
                                filePathSource,
                                filePathTarget,
                                null));

                        resultStatus          = ActionResultStatus.Successful;
                        response.RowsInserted = 1;
                        break;

                    case FileCopyActions:

                        // Switch sections share one scope, so filePathSource and filePathTarget
                        // were declared in the move section and are only reassigned here. Changing
                        // that declaration affects this section and the rename section.
                        filePathSource = DataBasicUtility.ConvertToString(owner, executionOptions, parameterList.GetValueOrDefault(owner, executionOptions, FilePathSourceName));

                        if (string.IsNullOrEmpty(filePathSource))
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenopr017",
                                "Source file path missing.");
                        }

                        filePathTarget = DataBasicUtility.ConvertToString(owner, executionOptions, parameterList.GetValueOrDefault(owner, executionOptions, FilePathTargetName));

                        if (string.IsNullOrEmpty(filePathTarget))
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenopr018",
                                "Target file path missing.");
                        }

                        // A missing or unconvertible flag becomes false through GetValueOrDefault.
                        // So a copy does not overwrite, does not ignore errors and does not create
                        // the directory unless the caller asks for it.
                        overwriteExisting     = DataUtility.ConvertToBoolean(owner, executionOptions, parameterList.GetValueOrDefault(owner, executionOptions, OverwriteExisting)).GetValueOrDefault();
                        bool ignoreErrors     = DataUtility.ConvertToBoolean(owner, executionOptions, parameterList.GetValueOrDefault(owner, executionOptions, IgnoreError)).GetValueOrDefault();
                        bool createDirectory  = DataUtility.ConvertToBoolean(owner, executionOptions, parameterList.GetValueOrDefault(owner, executionOptions, CreateDirectory)).GetValueOrDefault();

                        if (createDirectory)
                        {
                            // Path.GetDirectoryName takes the folder part of the target, for
                            // example C:\out\a.txt gives C:\out.
                            string directoryPath = Path.GetDirectoryName(filePathTarget);
                            FileBasicUtility.EnsureDirectoryExists(owner, executionOptions, directoryPath, false);
                        }

                        Exception copyException                  = null;
                        // Nothing in this method sets the size, so RegisterFileCopy always
                        // receives null for it.
                        long?     copyFileSizeBytes              = null;

                        actionStartedUtc = DateTime.UtcNow;

                        try
                        {
                            // With overwriteExisting false, File.Copy throws if the target already
                            // exists. That exception is captured like any other copy failure.
                            System.IO.File.Copy(
                                filePathSource,
                                filePathTarget,
                                overwriteExisting);
                        }
                        catch (Exception e)
                        {
                            // The exception is held instead of being rethrown at once, so the
                            // finally block can register the attempt whether the copy succeeded or
                            // failed.
                            copyException = e;
                        }
                        finally
                        {
                            // The copy is registered with ManagedFilesUtility before the action is
                            // recorded, and this happens on success and on failure alike.
                            ManagedFilesUtility.RegisterFileCopy(
                                owner, executionOptions, ManagedFileTypes.FileTransfers, "itgenopr031",
                                filePathSource, filePathTarget, copyFileSizeBytes, false, copyException);

                            // This duration also includes the time spent in RegisterFileCopy,
                            // unlike the other cases, which time only the file operation.
                            span                     = DateTime.UtcNow - actionStartedUtc;
                            actionDurationMillisecOs = span.TotalMilliseconds;

                            FileActions.RegisterAction(
                                owner, executionOptions,
                                new OsFileAction(
                                    owner, executionOptions,
                                    "copy",
                                    actionStartedUtc,
                                    actionDurationMillisecOs,
                                    filePathSource,
                                    filePathTarget,
                                    copyException));

                            // When ignoreErrors is true, a failed copy is only recorded. Execution
                            // then continues to Successful with one row inserted.
                            if (!ignoreErrors && copyException != null)
                            {
                                throw copyException;
                            }
                        }

                        resultStatus          = ActionResultStatus.Successful;
                        response.RowsInserted = 1;
                        break;

                    case FileRenameActions:

                        filePathSource = DataBasicUtility.ConvertToString(owner, executionOptions, parameterList.GetValueOrDefault(owner, executionOptions, FilePathSourceName));

                        if (string.IsNullOrEmpty(filePathSource))
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenopr019",
                                "Source file path missing.");
                        }

                        filePathTarget = DataBasicUtility.ConvertToString(owner, executionOptions, parameterList.GetValueOrDefault(owner, executionOptions, FilePathTargetName));

                        if (string.IsNullOrEmpty(filePathTarget))
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenopr020",
                                "Target file path missing.");
                        }

                        actionStartedUtc = DateTime.UtcNow;

                        // The path checks mirror the move case, but the action is registered as
                        // "rename" with codes itgenopr019 and itgenopr020.
                        FileUtility.MoveFiles(owner, executionOptions, filePathSource, filePathTarget);

                        span                     = DateTime.UtcNow - actionStartedUtc;
                        actionDurationMillisecOs = span.TotalMilliseconds;

                        FileActions.RegisterAction(
                            owner, executionOptions,
                            new OsFileAction(
                                owner, executionOptions,
                                "rename",
                                actionStartedUtc,
                                actionDurationMillisecOs,
                                filePathSource,
                                filePathTarget,
                                null));

                        resultStatus          = ActionResultStatus.Successful;
                        response.RowsInserted = 1;
                        break;

                    case WriteFile:

                        // The contents are converted before the path is checked, so a conversion
                        // failure here is raised before the missing-path error.
                        byte[]   fileContents      = DataUtility.ConvertToByteArr(owner, executionOptions, parameterList.GetValueOrDefault(owner, executionOptions, FileContents));
                        filePath                  = DataBasicUtility.ConvertToString(owner, executionOptions, parameterList.GetValueOrDefault(owner, executionOptions, FilePathName));

                        if (string.IsNullOrEmpty(filePath))
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenopr021",
                                "Target file path missing.");
                        }

                        // Both timestamps are optional. Null passes through to
                        // WriteAllBytesToFile, and a value is only given when the parameter is
                        // present.
                        DateTime? fileCreationTime = DataUtility.ConvertToDateTime(owner, executionOptions, parameterList.GetValueOrDefault(owner, executionOptions, CreationDateTimeUtc));
                        DateTime? fileModifiedTime = DataUtility.ConvertToDateTime(owner, executionOptions, parameterList.GetValueOrDefault(owner, executionOptions, ModifiedDateTimeUtc));

                        actionStartedUtc = DateTime.UtcNow;

                        // The retry numbers 3, 250 and 100 are the same values the delete case
                        // names in its local variables.
                        FileBasicUtility.WriteAllBytesToFile(
                            owner, executionOptions,
                            filePath,
                            fileContents,
                            false,
                            false,
                            3,
                            250,
                            100,
                            fileCreationTime,
                            fileModifiedTime,
                            true);

                        span                     = DateTime.UtcNow - actionStartedUtc;
                        actionDurationMillisecOs = span.TotalMilliseconds;

                        // A write has no source, so the written path goes in the target position.
                        FileActions.RegisterAction(
                            owner, executionOptions,
                            new OsFileAction(
                                owner, executionOptions,
                                "write",
                                actionStartedUtc,
                                actionDurationMillisecOs,
                                null,
                                filePath,
                                null));

                        resultStatus          = ActionResultStatus.Successful;
                        response.RowsInserted = 1;
                        break;

                    // An unknown table name raises no exception. It returns Error with zero rows,
                    // and the finally block discards the scope.
                    default:
                        resultStatus          = ActionResultStatus.Error;
                        response.RowsInserted = 0;
                        break;
                }

                // This is reached after every case, including the default. completeScript is set
                // to true even for an unknown table, but that value is only used by Complete,
                // which the Error status skips.
                messages = null;
                errorCodes = null;
                completeScript = true;
            }
            catch (Exception e)
            {
                // itgenopr027 is the code handed to GetMessageCode here. Any exception thrown
                // inside the try lands here, including the argument checks of each case.
                messages = e.GetAllMessages(owner, executionOptions);
                errorCodes = e.GetMessageCode(owner, executionOptions, "itgenopr027");
                completeScript = false;        

                // The table name is attached to the exception data so that code further up can see
                // which action table failed.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-os-insert-table-name", tableName);

                // A bare throw rethrows the same exception with its original stack trace after the
                // annotation above.
                throw;
            }
            finally
            {
                // Each case sets Successful only after its last call that can throw. So any
                // exception, or an unknown table, takes the Discard branch, and only completed
                // operations are reported to the session.
                if (resultStatus != ActionResultStatus.Error)
                {
                    // Measured from the start of the scope, so this also covers parameter reading
                    // and validation, unlike the per-action durations.
                    TimeSpan span = DateTime.UtcNow - ioScope.StartedUtc;

                    double duration               = span.TotalMilliseconds;
                    // The total is split by a fixed multiplier. For example, with 200 ms and a
                    // multiplier of 0.1, CPU gets 20 ms and OS gets 180 ms.
                    double durationCpu            = duration * BaseSystemHelper.DurationCpuMultiplierFile;
                    double durationOs             = duration - durationCpu;
                    // No parsing or encoding takes place here, so these figures are reported as
                    // zero.
                    double durationParsingAnalyze = 0.0;

                    long cpuTimeMillisecPreEncoding = 0;
                    long cpuTimeMillisecPostEncoding = 0;

                    // The rows passed here come from the case that ran, which is always 1 on this
                    // branch.
                    ioScope.Complete(
                        owner, executionOptions, duration, durationCpu, durationOs, durationParsingAnalyze, completeScript, null, messages,
                        errorCodes, null, cpuTimeMillisecPreEncoding, cpuTimeMillisecPostEncoding, sessionCalls,
                        response.RowsInserted);
                }
                else
                {
                    // Failed or unrecognized inserts leave no completed session entry.
                    ioScope.Discard(owner, executionOptions);
                }
            }

            // Reached only when no exception escaped, so the result is either Successful with one
            // row or Error with zero rows for an unknown table.
            return (resultStatus, response);
        }

        /// <summary>
        /// Returns the full file list of a directory as an array. The two trailing flags become
        /// false when null and are passed as the wait and retry arguments of GetDirectoryFiles.
        /// </summary>
        private string[] ListDirectoryFiles(GlobalState owner, ExecutionOptions executionOptions, string path, string searchPattern, bool? recursive, bool? sensitiveEnumerationWaitMilliseconds, bool? sensitiveRetryCount)
        {
            if (String.IsNullOrEmpty(path))
            {
                // A null or empty path is rejected with a translated user message, not with one of
                // the fixed English texts used in the insert method.
                throw new ValidationException(owner, executionOptions, "itgenrest002", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_rest002_user_message"));
            }

            string[] files;

            // Directory.Exists is false for a missing directory and for a path that names a file.
            // Both give an empty array instead of an error.
            if (Directory.Exists(path))
            {
                // A null or empty pattern becomes "*", and recursion is off unless explicitly
                // true. ToArray fully enumerates the result before returning.
                files = FileBasicUtility.GetDirectoryFiles(owner, executionOptions, path, searchPattern.IfNullOrEmpty("*"), recursive.GetValueOrDefault(false) ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly, sensitiveEnumerationWaitMilliseconds.GetValueOrDefault(), sensitiveRetryCount.GetValueOrDefault()).ToArray();
            }
            else
            {
                files = Array.Empty<string>();
            }

            return files;
        }

        /// <summary>
        /// Gets if the exposed data model is always the same, so could be cached or pre-fetched.
        /// </summary>
        /// <returns>Indication if the data model is static.</returns>

        public override bool IsDataModelStatic => true;
    }
}
