/*
 * Turns an insert against a pseudo-table into a single file-system operation. The table name, with
 * its data-container alias removed, selects delete, move, copy, rename or write, and the parameter
 * list supplies paths and flags. Every operation runs through ExecuteFileAction, which times it,
 * records it in fileActions, runs an optional diagnostic callback and rethrows or wraps any
 * failure unless errors are ignored. InsertReturnAffectedCount opens a session scope before
 * dispatching, then either completes that scope with timing and error details or discards it when
 * the table name matched no action and nothing failed.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Data.Providers.Os;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;

namespace Draritix.Data.Core.Providers.Os;

public partial class OsProvider
: GenericServiceDataProvider
{
  #region Data modification language ---------------------------------------------------------------------------------

  /// <summary>
  /// Inserts entities in the DBMS.
  /// </summary>
  /// <param name="owner">The global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step.</param>
  /// <param name="entityFields">The list with entity fields in case of a typed insert.</param>
  /// <param name="parameterList">The list with parameter values.</param>
  /// <param name="partitionCode">The partition code in case the DBMS is partitioned (Cache, SAP BW, SAP S/4HANA).</param>
  /// <param name="identifiedBy">Parameter to identify the dataset to chage.</param>
  /// <param name="attachTo">Expression for attaching a resource to another.</param>
  /// <returns>Result status and the request response.</returns>
  /// <exception cref="Draritix.Basics.DraritixSystemException">Thrown in case of errors.</exception>
  public override (ActionResultStatus actionResultStatus, InsertResponse insertResponse) InsertReturnAffectedCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, ParameterList parameterList, string? partitionCode, Object identifiedBy, Object attachTo)
  {
    // Runs before any argument check, so it also applies to calls that later fail validation.
    EnsureFileAccessAllowed(owner, executionOptions);

    if (entityFields is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgencor012", "The list with entity fields is null.");
    }

    if (parameterList is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgencor013", "The list with parameter values is null.");
    }

    // An empty list is rejected even for table names that would fall through to the default
    // branch, so such calls throw instead of returning Incapable.
    if (!parameterList.Any())
    {
      throw new DraritixSystemException(owner, executionOptions, "itgencor031", "The list with parameter values is empty.");
    }

    // Computed outside the try block so the catch block can attach it to the exception; the switch
    // below compares this name against the action table names.
    var tableNameWithoutAlias =
      GetTableNameWithoutDataContainerAlias(owner, executionOptions, entityFields.GetFullQualifiedName(owner, executionOptions));

    // Create a scope object that contains session and step identifiers.
    using var sessionScope =
      BeginSessionIO(owner, executionOptions, sqlExecutionStep, "READ", "Insert", "DEFAULT", null, tableNameWithoutAlias, null, null, null);

    // Both values are overwritten before finally reads them: they are cleared after the switch
    // succeeds, or replaced from the exception in catch.
    string? errorInformation = "UNSET-OsProvider";
    string? errorCode = "itgencor033";

    // Together with resultStatus this decides in finally whether the session scope is completed or
    // discarded.
    bool completeAction = false;
    // duration, sleepingDuration and retryCount stay zero in this method and are passed to
    // sessionScope.Complete as they are.
    long duration = 0;
    long sleepingDuration = 0;
    int retryCount = 0;
    ActionResultStatus resultStatus = ActionResultStatus.Incapable;
    // RowsInserted starts at 0; each matched action sets it to 1 to report the single file
    // operation performed.
    var response = new InsertResponse(null, 0, null);

    try
    {
      switch (tableNameWithoutAlias)
      {
        case FileDeleteActions:
        {
          var filePath =
            DataBasicUtility.ConvertToString(
              owner,
              executionOptions,
              parameterList.GetValueOrDefault(owner, executionOptions, FilePath))!;
          
          // IsNullOrEmpty covers both a missing parameter and an empty value, despite the
          // null-forgiving operator on the conversion above.
          if (String.IsNullOrEmpty(filePath))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgencor014", "File path missing.");
          }

          // ignoreError is passed to EnsureFileDeleted itself, while ExecuteFileAction gets false,
          // so anything that still escapes the delete is rethrown. Move, copy and rename pass the
          // same 3, 250 and 100 positionally.
          var ignoreError = true;
          var numberOfRetries = 3;
          var averageSleepMsBetweenTries = 250L;
          var maxDeviationSleepMsBetweenTries = 100L;

          ExecuteFileAction(owner, executionOptions, "delete", filePath, null, false, () =>
          {
            FileBasicUtility.EnsureFileDeleted(
              owner,
              executionOptions,
              filePath,
              ignoreError,
              numberOfRetries,
              (int)averageSleepMsBetweenTries,
              (int)maxDeviationSleepMsBetweenTries);
          });

          resultStatus =  ActionResultStatus.Successful;
          response.RowsInserted = 1;

          break;
        }
        
        // The move and rename branches make the same MoveFile call; only their error codes and the
        // action type recorded by ExecuteFileAction differ.
        case FileMoveActions:
        {
          var filePathSource =
            DataBasicUtility.ConvertToString(
              owner,
              executionOptions,
              parameterList.GetValueOrDefault(owner, executionOptions, FilePathSource))!;

          if (String.IsNullOrEmpty(filePathSource))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgencor015", "Source file path missing.");
          }

          var filePathTarget =
            DataBasicUtility.ConvertToString(
              owner,
              executionOptions,
              parameterList.GetValueOrDefault(owner, executionOptions, FilePathTarget))!;

          if (String.IsNullOrEmpty(filePathTarget))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgencor016", "Target file path missing.");
          }

          ExecuteFileAction(owner, executionOptions, "move", filePathSource, filePathTarget, false, () =>
          {
            FileBasicUtility.MoveFile(
              owner,
              executionOptions,
              filePathSource, filePathTarget, 
              false,
              3, 250, 100);
          });

          resultStatus = ActionResultStatus.Successful;
          response.RowsInserted = 1;

          break;
        }

        case FileCopyActions:
        {
          var filePathSource =
            DataBasicUtility.ConvertToString(
              owner,
              executionOptions,
              parameterList.GetValueOrDefault(owner, executionOptions, FilePathSource))!;

          if (String.IsNullOrEmpty(filePathSource))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgencor017", "Source file path missing.");
          }

          var filePathTarget =
            DataBasicUtility.ConvertToString(
              owner,
              executionOptions,
              parameterList.GetValueOrDefault(owner, executionOptions, FilePathTarget))!;

          if (String.IsNullOrEmpty(filePathTarget))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgencor018", "Target file path missing.");
          }

          // Overwrite, ignore-error and create-directory each default to false when the parameter
          // is absent or converts to null.
          var overwrite =
            DataUtility.ConvertToBoolean(
              owner,
              executionOptions,
              parameterList.GetValueOrDefault(owner, executionOptions, OverwriteExisting))
            ?? false;

          var ignoreError =
            DataUtility.ConvertToBoolean(
              owner,
              executionOptions,
              parameterList.GetValueOrDefault(owner, executionOptions, IgnoreError))
            ?? false;

          if (DataUtility.ConvertToBoolean(
                owner,
                executionOptions,
                parameterList.GetValueOrDefault(owner, executionOptions, CreateDirectory))
              ?? false)
          {
            // The directory is created before the copy runs, so a missing target folder does not
            // make the copy fail when the caller asked for it to be created.
            var directory = Path.GetDirectoryName(filePathTarget);

            FileBasicUtility.EnsureDirectoryExists(owner, executionOptions, directory!);
          }

          // Copy is the only action that takes ignoreError from the parameters and supplies a
          // callback. ExecuteFileAction invokes the callback after every attempt, so the trace
          // below is written on success too, with a null exception.
          ExecuteFileAction(owner, executionOptions, "copy", filePathSource, filePathTarget, ignoreError, () =>
            OsProviderServiceAction.Copy(
              owner, 
              executionOptions, 
              filePathSource,
              filePathTarget,
              overwrite,
              3, 250, 100),
            exception =>
            {
              // On the diagnostic path, this counts the entries that match the target file name to
              // show what already exists at the target. If the target directory itself is missing,
              // the count is zero.
              var targetDirectory = Path.GetDirectoryName(filePathTarget)!;
              var filesCopied =
                Directory.Exists(targetDirectory)
                  ? Directory.GetFileSystemEntries(targetDirectory, 
                      Path.GetFileName(filePathTarget)).Length
                  : 0;

              // Path.GetFileName(filePathTarget) acts as a search pattern, so a target such as
              // report*.csv matching three entries gives "3 found". Only an exact single match is
              // described in detail, and GetFirstFile is safe to call then because the directory
              // was just seen to exist.
              var existingFileMessage = 
                filesCopied == 1 
                  ? FileBasicUtility.FormatFileDescription(owner, executionOptions, GetFirstFile(filePathTarget)!, null, null, false, false)
                  : $"{filesCopied} found";

              // Written at Info level under code itgencor036, whether or not the copy failed.
              DraritixTrace.WriteLine(owner, executionOptions,
                $"Source file '{filePathSource}', target file '{filePathTarget}', message '{exception}', existing file '{existingFileMessage}'.", "itgencor036", LoggingLevel.Info);
            });

          resultStatus = ActionResultStatus.Successful;
          response.RowsInserted = 1;

          break;
        }

        case FileRenameActions:
        {
          var filePathSource =
            DataBasicUtility.ConvertToString(
              owner,
              executionOptions,
              parameterList.GetValueOrDefault(owner, executionOptions, FilePathSource))!;

          if (string.IsNullOrEmpty(filePathSource))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgencor019", "Source file path missing.");
          }

          var filePathTarget =
            DataBasicUtility.ConvertToString(
              owner,
              executionOptions,
              parameterList.GetValueOrDefault(owner, executionOptions, FilePathTarget))!;

          if (String.IsNullOrEmpty(filePathTarget))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgencor020", "Target file path missing.");
          }

          ExecuteFileAction(owner, executionOptions, "rename", filePathSource, filePathTarget, false, () =>
          {
            FileBasicUtility.MoveFile(
              owner,
              executionOptions,
              filePathSource, filePathTarget, 
              false, 3, 250, 100);
          });

          resultStatus = ActionResultStatus.Successful;
          response.RowsInserted = 1;

          break;
        }

        case WriteFile:
        {
          var fileContents =
            DataUtility.ConvertToByteArr(
              owner,
              executionOptions,
              parameterList.GetValueOrDefault(owner, executionOptions, FileContents));
          
          var filePathTarget =
            DataBasicUtility.ConvertToString(
              owner,
              executionOptions,
              parameterList.GetValueOrDefault(owner, executionOptions, FilePath))!;
               
          if (String.IsNullOrEmpty(filePathTarget))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgencor021", "Target file path missing.");
          }

          // Both timestamps are optional; a missing parameter leaves the value null and the
          // matching time is not set.
          var requestedCreationDateTimeUtc =
            DataUtility.ConvertToDateTime(owner, executionOptions,
              parameterList.GetValueOrDefault(owner, executionOptions, CreationDateTimeUtc));

          var requestedLastModifiedDateTimeUtc =
            DataUtility.ConvertToDateTime(owner, executionOptions,
              parameterList.GetValueOrDefault(owner, executionOptions, ModifiedDateTimeUtc));

          ExecuteFileAction(owner, executionOptions, "write", null, filePathTarget, false, () =>
          {
            // This check sits inside the action, so a missing directory is captured and reported
            // by ExecuteFileAction like any other failure of the write.
            string directoryPath = Path.GetDirectoryName(filePathTarget)!;

            if (String.IsNullOrEmpty(directoryPath))
            {
              throw new DraritixSystemException(owner, executionOptions, "itgencor023", FilePathMissingTargetDirectory);
            }
            
            FileBasicUtility.EnsureDirectoryExists(owner, executionOptions, directoryPath);

            // WriteAllBytes replaces the whole contents of an existing file and creates the file
            // otherwise.
            if (File.Exists(filePathTarget))
            {
              File.WriteAllBytes(filePathTarget, fileContents);
            }
            else
            {   // No retrying needed to prevent double actions since the file does not yet exist.
              File.WriteAllBytes(filePathTarget, fileContents);
            }

            // The timestamps are applied only after the write, because writing the bytes would
            // otherwise replace the requested last-write time.
            if (requestedCreationDateTimeUtc != null)
            {
              File.SetCreationTimeUtc(filePathTarget, requestedCreationDateTimeUtc.Value);
            }

            if (requestedLastModifiedDateTimeUtc != null)
            {
              File.SetLastWriteTimeUtc(filePathTarget, requestedLastModifiedDateTimeUtc.Value);
            }
          });

          resultStatus = ActionResultStatus.Successful;
          response.RowsInserted = 1;

          break;
        }

        // An unknown table name is not an error: it returns Incapable with zero rows, and finally
        // discards the session scope.
        default:
        {
          resultStatus = ActionResultStatus.Incapable;
          response.RowsInserted = 0;

          break;
        }
      }

      // Cleared only after a matched or default branch finishes, so finally reports success with
      // no error details.
      errorInformation = null;
      errorCode = null;
      completeAction = true;

      return (resultStatus, response);
    }
    catch (Exception ex)
    {
      // Collects all messages of the exception chain, passing itgencor032 to GetMessageCode, so
      // the session scope records why the insert failed.
      errorInformation = ex.GetAllMessages(owner, executionOptions);
      errorCode = ex.GetMessageCode(owner, executionOptions, "itgencor032");
      
      completeAction = false;
      
      // Tags the exception with the pseudo-table name under a fixed key, and the bare throw keeps
      // the original stack trace.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-os-insert-table-name", tableNameWithoutAlias);

      throw;
    }
    finally
    {
      // Cases: a successful action gives Successful and true, so the scope is completed. Any
      // exception gives false, so it is completed with error details. The default branch gives
      // Incapable and true, the only case that reaches Discard.
      if (resultStatus != ActionResultStatus.Incapable || !completeAction)
      {
        // Measured from the scope start, so it includes parameter conversion as well as the file
        // action. If the multiplier were 0.25, 400 ms would split into 100 ms CPU and 300 ms wait.
        var durationMs = (DateTime.UtcNow - sessionScope.StartedUtc).TotalMilliseconds;

        var durationCpuMs = durationMs *
                            BaseSystemHelper.DurationCpuMultiplierFile;
        var durationWaitMs = durationMs - durationCpuMs;

        var durationTicksSq = 0d;

        duration = 0;

        sessionScope.Complete(owner, executionOptions,
          durationMs, durationCpuMs, durationWaitMs,
          durationTicksSq, completeAction, null, errorInformation,
          errorCode, null, duration, sleepingDuration, retryCount,
          response.RowsInserted, false, false, false, null, null, null, null);
      }
      else
      {
        sessionScope.Discard(owner, executionOptions);
      }
    }
  }

  /// <summary>
  /// Runs the action and catches any exception, then calls afterFileAction with that exception or
  /// null. It registers an OsFileAction with timing and outcome, and only then decides whether to
  /// throw. With ignoreError true a failure is recorded but swallowed.
  /// </summary>
  private void ExecuteFileAction(GlobalState owner, ExecutionOptions executionOptions, string type, string? filePathSource, string? filePathTarget, bool ignoreError, Action action, Action<Exception?>? afterFileAction = null)
  {
    Exception? capturedException = null;
    DateTime instantUtc = DateTime.UtcNow;

    try
    {
      action();
    }
    catch (Exception ex)
    {
      capturedException = ex;
    }

    if (afterFileAction != null)
    {
      afterFileAction(capturedException);
    }

    // The measured time covers the callback as well as the action, so the diagnostic listing in
    // the copy branch adds to the recorded duration.
    var duration = DateTime.UtcNow - instantUtc;

    double durationMs = duration.TotalMilliseconds;

    // Registered before any rethrow, so failed and ignored actions are recorded as well as
    // successful ones.
    this.fileActions.RegisterAction(
      owner, 
      executionOptions, 
      new OsFileAction(owner, executionOptions, type, instantUtc, durationMs, filePathSource, filePathTarget, capturedException));

    if (capturedException != null && !ignoreError)
    {
      // Validation and cancellation exceptions are rethrown unchanged; ExceptionDispatchInfo keeps
      // their original stack trace.
      if (capturedException is ValidationException || capturedException is OperationCanceledException)
      {
        ExceptionDispatchInfo.Capture(capturedException).Throw();
      }
      else
      {
        // Uses the three-argument message when both paths are known. Otherwise it uses the
        // two-argument message with whichever path is set: delete passes only a source and write
        // only a target.
        var message =
          filePathSource != null && filePathTarget != null
            ? StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_os_file_action_failed_par3"), new object[] { type, filePathSource, filePathTarget })
            : StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_os_file_action_failed_par2"), type, filePathSource ?? filePathTarget);

        // The original exception is kept as the inner exception, so its details remain available
        // under the translated message.
        throw new ValidationException(owner, executionOptions, "itgencor039", message, Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_os_file_action_failed_hint"), null, null, capturedException);
      }
    }
  }

  /// <summary>
  /// An empty path throws, and a missing directory returns an empty sequence before
  /// GetDirectoryFiles is reached. Defaults: pattern "*" when null or empty, top directory only,
  /// and both flags false.
  /// </summary>
  private IEnumerable<string> ListDirectoryFiles(GlobalState owner, ExecutionOptions executionOptions, string directoryPath,
    string? pattern, 
    bool? recursiveRaw, 
    bool? silentIfMissingRaw, 
    bool? includeFilesRaw)
  {
    if (String.IsNullOrEmpty(directoryPath))
    {
      throw new ValidationException(owner, executionOptions, "itgencor023", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_rest002_user_message"));
    }

    if (!Directory.Exists(directoryPath))
    {
      return Array.Empty<string>();
    }

    return FileBasicUtility.GetDirectoryFiles(owner, executionOptions, directoryPath,
        pattern.IfNullOrEmpty("*"),
        (recursiveRaw ?? false) ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly, silentIfMissingRaw ?? false,
        includeFilesRaw ?? false);
  }

  /// <summary>
  /// The first entry in the directory of <paramref name="filePath"/> with its file name; null when there is none.
  /// </summary>
  private static string? GetFirstFile(string filePath)
  {
    // The file name acts as a search pattern, so wildcards can match several entries, and the
    // entry returned is simply the first one the enumeration yields. The directory must exist, so
    // callers check it first.
    return Directory.GetFileSystemEntries(Path.GetDirectoryName(filePath)!, Path.GetFileName(filePath)).FirstOrDefault();
  }

  #endregion ------------------------------------------------------------------------------------------------------------------------------------------------
  #region Metadata implementation ------------------------------------------------------------------------------------
  /// <summary>
  /// Indicates if the data model in this provider is static.
  /// </summary>
  public override bool IsDataModelStatic => true;


  /// <summary>
  /// Returns the glossary for this service.
  /// </summary>
  /// <returns>Metadata glossary.</returns>
  public override ProviderGlossary GetGlossary(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Every call returns the same static glossary, in line with IsDataModelStatic being true.
    return OsProviderGlossary.Glossary;
  }

  #endregion ------------------------------------------------------------------------------------------------------
}
