/*
 * Performs file reads, writes and deletes and records each attempt, successful or failed, in a
 * per-session store of file actions while metering it in IOMeter. Each file operation does its
 * I/O. Then, in a finally block, it calls RegisterRead, RegisterWrite or RegisterDelete. These
 * meter the action and pass a lazily built ManagedFileAction to RegisterWithoutFailing, which adds
 * it to the ManagedFilesStore held in Helpers.State and traces rather than throws on failure.
 * RegisterFileAction, RegisterFileCopy and RegisterFileMove record actions done elsewhere, guarded
 * by a per-thread flag. GetStoreFileActions and GetStoreFiles return snapshot copies of the store.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace Draritix.Basics;

/// <summary>
/// Holds no state besides the per-thread flag; recorded actions live in the session store returned
/// by GetStore.
/// </summary>
public static class ManagedFilesUtility
{
    /// <summary>
    /// Lifecycle name given to a permanent lifecycle in RegisterFileAction when the caller passes
    /// no lifeCycleName and temporaryFile is false.
    /// </summary>
    private const string MANAGED_FILE_TEMPORARY_FILE_LIFECYCLE_CODE = "file-action";

    /// <summary>
    /// Set while RegisterFileAction is registering, so any nested RegisterFileAction on the same
    /// thread returns at once; ThreadStatic gives each thread its own copy, starting false, so
    /// threads don't hold each other back.
    /// </summary>
    [ThreadStatic]
    private static bool _registrationInProgress;

  /// <summary>
  /// Reads a whole file as bytes and returns (true, content), or (false, null) when the file is
  /// missing and failIfNonExisting is false. A missing file is not registered as a read, while
  /// every actual read attempt, failed or not, is. The naming arguments only feed the registered
  /// action and the exception data.
  /// </summary>
  public static (bool Read, byte[]? Content) ReadBytes(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    ManagedFileContext managedFileContext,
    string fileName,
    string? providerName,
    string? dataContainerId,
    string? dataContainerAlias,
    string? partitionCode,
    string? catalogName,
    string? schemaName,
    string? tableName,
    string? callSafeNameOverrule,
    bool failIfNonExisting)
  {
    // The outer try only adds the call's arguments to any exception, including the missing-file
    // one, before rethrowing it.
    try
    {
      string fileNamePath = ComposeFileNamePath(owner, executionOptions, managedFileContext, fileName);

      // Existence is checked before reading, with checkSupervisionLookup off, so a missing file is
      // handled by failIfNonExisting rather than by the read.
      bool fileExists = FileBasicUtility.CheckFileExists(owner, executionOptions, fileNamePath, checkSupervisionLookup: false);

        if (!fileExists)
        {
            if (failIfNonExisting)
          {
            // Thrown before the inner try, so no read is registered; the outer catch still
            // attaches the argument data.
            throw new DraritixSystemException(owner, executionOptions, "itgenmiy003", $"File on path '{fileNamePath}' does not exist.");
          }

          return (false, null);
        }

#pragma warning disable CA1031 // Do not catch general exception types.
        // Declared outside the try so the finally block can see how far the read got: contents
        // stays null and fileException is set when reading fails.
        byte[]? contents = null;
        Exception? fileException = null;

      try
      {
        // registerAsManagedFile is off; the read is registered once, below, with the caller's
        // context and naming arguments.
        contents = FileBasicUtility.ReadAllBytesFromFile(
          owner,
          executionOptions,
          fileNamePath,
          FileShare.Read,
          registerAsManagedFile: false);

        return (true, contents);
      }
      catch (Exception exception)
      {
        // Captured only to be recorded with the action; the bare throw keeps the original stack
        // trace.
        fileException = exception;

        throw;
      }
      finally
      {
        // Runs on success and failure alike. The byte count is the content length, e.g. 512 for a
        // 512-byte file, or null after a failed read. The character count is null for a binary
        // read.
        RegisterRead(
          owner,
          executionOptions,
          sqlExecutionStep,
          managedFileContext,
          fileName,
          contents?.Length,
          null,
          fileException,
          providerName,
          dataContainerId,
          dataContainerAlias,
          partitionCode,
          catalogName,
          schemaName,
          tableName,
          callSafeNameOverrule);
      }
    }
    catch (Exception exception)
    {
      // Keys carry a readb prefix, so data added by different wrappers stays apart.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-readb-filename", fileName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-readb-data-container-id", dataContainerId);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-readb-partition-code", partitionCode);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-readb-catalog-name", catalogName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-readb-schema-name", schemaName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-readb-table-name", tableName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-readb-call-safe-name", callSafeNameOverrule);

      // failIfNonExisting is recorded too, since it decides whether a missing file throws at all.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-readb-fail-non-existing", failIfNonExisting);
      throw;
    }
  }

  /// <summary>
  /// Text counterpart of ReadBytes with the same existence and registration rules. With
  /// decompressCompressedContent the file is read through CompressionUtility as decompressed text.
  /// The read is registered with the text length as character count and a null byte count.
  /// </summary>
  public static (bool Read, string? Content) ReadText(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    ManagedFileContext managedFileContext,
    string fileName,
    string? providerName,
    string? dataContainerId,
    string? dataContainerAlias,
    string? partitionCode,
    string? catalogName,
    string? schemaName,
    string? tableName,
    string? callSafeNameOverrule,
    bool failIfNonExisting,
    bool decompressCompressedContent = false)
  {
    try
    {
      string fileNamePath = ComposeFileNamePath(owner, executionOptions, managedFileContext, fileName);
      // Same value ReadBytes passes as a named argument; both skip the supervision lookup.
      const bool checkSupervisionLookup = false;

      bool fileExists = FileBasicUtility.CheckFileExists(owner, executionOptions, fileNamePath, checkSupervisionLookup);

      if (!fileExists)
      {
        if (failIfNonExisting)
        {
          // Uses a different code from ReadBytes' itgenmiy003, so the failing wrapper can be told
          // apart.
          throw new DraritixSystemException(owner, executionOptions, "itgenmiy004", $"File on path '{fileNamePath}' does not exist.");
        }

        return (false, null);
      }

      string? contents = null;
      Exception? fileException = null;

      try
      {
        // FileShare.Read is passed in both branches, so the decompression choice changes only how
        // the text is produced.
        contents = decompressCompressedContent
            ? CompressionUtility.ReadAllTextFromFileDecompressed(
                owner,
                executionOptions,
                fileNamePath,
                FileShare.Read)
          : FileBasicUtility.ReadAllTextFromFile(
            owner,
            executionOptions,
            fileNamePath,
            FileShare.Read);

        return (true, contents);
      }
      catch (Exception exception)
      {
        fileException = exception;

        throw;
      }
      finally
      {
        // Example: a 1000-character text registers sizeBytes null and sizeCharacters 1000; with
        // decompression the count is of the decompressed text, not of the bytes on disk.
        RegisterRead(
          owner,
          executionOptions,
          sqlExecutionStep,
          managedFileContext,
          fileName,
          null,
          contents?.Length,
          fileException,
          providerName,
          dataContainerId,
          dataContainerAlias,
          partitionCode,
          catalogName,
          schemaName,
          tableName,
          callSafeNameOverrule);
      }
    }
    catch (Exception exception)
    {
      // Same argument set as ReadBytes, under readt keys.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-readt-filename", fileName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-readt-data-container-id", dataContainerId);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-readt-partition-code", partitionCode);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-readt-catalog-name", catalogName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-readt-schema-name", schemaName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-readt-table-name", tableName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-readt-call-safe-name", callSafeNameOverrule);

      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-readt-fail-non-existing", failIfNonExisting);
      throw;
    }
  }

    /// <summary>
    /// Writes contents as a whole, non-temporary file and registers the write with its byte length,
    /// whether or not the write succeeds. Failures propagate after the finally block and the outer
    /// catch.
    /// </summary>
    public static void WriteBytes(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    ManagedFileContext managedFileContext,
    string fileName,
    byte[] contents,
    string? providerName,
    string? dataContainerId,
    string? dataContainerAlias,
    string? partitionCode,
    string? catalogName,
    string? schemaName,
    string? tableName,
    string? callSafeNameOverrule)
  {
    try
    {
      string fileNamePath = ComposeFileNamePath(owner, executionOptions, managedFileContext, fileName);

#pragma warning disable CA1031 // Do not catch general exception types.
      Exception? fileException = null;

      try
      {
      // temporaryFile and registerAsManagedFile are both off; the lifecycle recorded for the
      // action comes from managedFileContext.
      FileBasicUtility.WriteAllBytesToFile(
        owner,
        executionOptions,
        fileNamePath,
        contents,
        temporaryFile: false,
        registerAsManagedFile: false);
      }
      catch (Exception exception)
      {
        fileException = exception;

        throw;
      }
      finally
      {
        // contents?.Length gives the byte count, e.g. 4096 for a 4096-byte array, even when the
        // write failed, since the length comes from the input, not from the disk.
        RegisterWrite(
          owner,
          executionOptions,
          sqlExecutionStep,
          managedFileContext,
          fileName,
          contents?.Length,
          null,
          fileException,
          providerName,
          dataContainerId,
          dataContainerAlias,
          partitionCode,
          catalogName,
          schemaName,
          tableName,
          callSafeNameOverrule);
      }
    }
    catch (Exception exception)
    {
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-writeb-filename", fileName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-writeb-data-container-id", dataContainerId);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-writeb-partition-code", partitionCode);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-writeb-catalog-name", catalogName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-writeb-schema-name", schemaName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-writeb-table-name", tableName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-writeb-call-safe-name", callSafeNameOverrule);
      // Length is added here, unlike in the read wrappers, since for a write the input size is
      // known before any I/O.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-writeb-length", contents?.Length);

      throw;
    }
  }

  /// <summary>
  /// Deletes a file and returns EnsureFileDeleted's result. With ignoreError, the default, a
  /// failing delete returns false instead of throwing. The delete is registered in every case, with
  /// the exception when one occurred.
  /// </summary>
  public static bool DeleteFile(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    ManagedFileContext managedFileContext,
    string fileName,
    string? providerName,
    string? dataContainerId,
    string? dataContainerAlias,
    string? partitionCode,
    string? catalogName,
    string? schemaName,
    string? tableName,
    string? callSafeNameOverrule,
    bool ignoreError = true)
  {
    try
    {
      string fileNamePath = ComposeFileNamePath(owner, executionOptions, managedFileContext, fileName);

#pragma warning disable CA1031 // Do not catch general exception types.
      Exception? fileException = null;

      try
      {
        // The finally block still runs after this return, so a successful delete is registered
        // too.
        return FileBasicUtility.EnsureFileDeleted(owner, executionOptions, fileNamePath, registerAsManagedFile: false);
      }
      catch (Exception exception)
      {
        fileException = exception;

        // When the error is ignored, the catch falls through, the finally registers the failed
        // delete, and execution reaches the false return below.
        if (!ignoreError)
        {
          throw;
        }
      }
      finally
      {
        // Takes no size arguments; deletes are metered and recorded without sizes.
        RegisterDelete(owner, executionOptions, sqlExecutionStep, managedFileContext, fileName, fileException, providerName, dataContainerId, dataContainerAlias, partitionCode, catalogName, schemaName, tableName, callSafeNameOverrule);
      }
#pragma warning restore CA1031 // Do not catch general exception types.

      // Reached only after an ignored delete failure.
      return false;
    }
    catch (Exception exception)
    {
      // Reached when ignoreError is false or path composition throws; no length or ignoreError key
      // is added here.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-delete-filename", fileName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-delete-data-container-id", dataContainerId);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-delete-partition-code", partitionCode);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-delete-catalog-name", catalogName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-delete-schema-name", schemaName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-delete-table-name", tableName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-delete-call-safe-name", callSafeNameOverrule);

      throw;
    }
  }

    /// <summary>
    /// Text counterpart of WriteBytes: writes text as a whole, non-temporary file and registers the
    /// write with a character count.
    /// </summary>
    public static void WriteText(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    ManagedFileContext managedFileContext,
    string fileName,
    string text,
    string? providerName,
    string? dataContainerId,
    string? dataContainerAlias,
    string? partitionCode,
    string? catalogName,
    string? schemaName,
    string? tableName,
    string? callSafeNameOverrule)
  {
    try
    {
      string fileNamePath = ComposeFileNamePath(owner, executionOptions, managedFileContext, fileName);

#pragma warning disable CA1031 // Do not catch general exception types.
      Exception? fileException = null;

      try
      {
        FileBasicUtility.WriteAllTextToFile(
          owner,
          executionOptions,
          fileNamePath,
          text,
          temporaryFile: false,
          registerAsManagedFile: false);
      }
      catch (Exception exception)
      {
        fileException = exception;

        throw;
      }
      finally
      {
        // The byte count stays null because only the string length is known here; e.g. 300
        // characters register sizeCharacters 300 whatever number of bytes the file ends up with.
        RegisterWrite(
          owner,
          executionOptions,
          sqlExecutionStep,
          managedFileContext,
          fileName,
          null,
          text?.Length,
          fileException,
          providerName,
          dataContainerId,
          dataContainerAlias,
          partitionCode,
          catalogName,
          schemaName,
          tableName,
          callSafeNameOverrule);
      }
    }
    catch (Exception exception)
    {
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-writet-filename", fileName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-writet-data-container-id", dataContainerId);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-writet-partition-code", partitionCode);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-writet-catalog-name", catalogName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-writet-schema-name", schemaName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-writet-table-name", tableName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-writet-call-safe-name", callSafeNameOverrule);
      // The length recorded is in characters, matching the registered sizeCharacters.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mfile-writet-length", text?.Length);

      throw;
    }
  }

  /// <summary>
  /// Returns fileName as given, so the name registered with each action and the path used for I/O
  /// are the same string.
  /// </summary>
  private static string ComposeFileNamePath(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ManagedFileContext managedFileContext,
    string fileName)
  {
    string fileNamePath = fileName;
    return fileNamePath;
  }

  /// <summary>
  ///   Returns the file actions in the order they were created.
  /// </summary>
  /// <returns>File actions in creation order.</returns>
  public static IEnumerable<ManagedFileAction> GetStoreFileActions(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Without an available session there is no store to read, so an empty sequence is returned
    // rather than an error.
    if (!SessionAwareAccessIsAvailable(owner, executionOptions))
    {
      return [];
    }

    ManagedFilesStore store = GetStore(owner, executionOptions);

    // Locking the same list that RegisterManagedFileAction locks keeps an Add from running during
    // the copy.
    lock (store.ManagedFileActions)
    {
      // Can't return the lists themselves since they will be changed afterwards in other threads.
      return store.ManagedFileActions.Select(b => b).ToList();
    }
  }

  /// <summary>
  ///   Returns the latest action on files.
  /// </summary>
  /// <returns>File actions per latest file action.</returns>
  public static IEnumerable<ManagedFileMetadata> GetStoreFiles(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Same session gate as GetStoreFileActions.
    if (!SessionAwareAccessIsAvailable(owner, executionOptions))
    {
      return [];
    }

    ManagedFilesStore store = GetStore(owner, executionOptions);

    // Locks the dictionary the store locks while registering, so the copy never sees a half-added
    // entry; the result holds the ManagedFileMetadata objects themselves, one per file name.
    lock (store.ManagedFiles)
    {
      // Can't return the dictionaries themselves since they will be changed afterwards in other threads.
      return store.ManagedFiles.Select(b => b.Value).ToList();
    }
  }

  /// <summary>
  ///   Only calls against a live session may resolve session state.
  /// </summary>
  private static bool SessionAwareAccessIsAvailable(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Work marked as process work in the current SessionScope slot never uses session state,
    // whatever the state helper would report.
    if (SessionScope.CurrentSlot?.IsProcessWork == true)
    {
      return false;
    }

    // Otherwise access is allowed when no state helper is resolved, when the resolved helper can't
    // report session availability, or when it reports a session available; only a helper
    // implementing IStateHelperSessionAvailability can refuse.
    return !Helpers.StateIsResolved || Helpers.State is not IStateHelperSessionAvailability sessionAwareStateHelper
       || sessionAwareStateHelper.GetIsSessionAvailable(owner, executionOptions);
  }

  /// <summary>
  ///   Retrieves the store for a session.
  /// </summary>
  /// <param name="owner">Owner for the context.</param>
  /// <param name="executionOptions">Context for dereferencing.</param>
  /// <returns>Store for a session.</returns>
  private static ManagedFilesStore GetStore(GlobalState owner, ExecutionOptions executionOptions)
  {
      // The key is fixed, so callers reaching the same state get one shared store; the static
      // factory builds an empty store and captures nothing.
      ManagedFilesStore? store =
        Helpers.State.Get(owner, executionOptions,
            "Draritix.Basics.ManagedFileUtility.Store",
            static () => new ManagedFilesStore()
        );

      // A null result becomes a DraritixSystemException; on the registration path
      // RegisterWithoutFailing catches and traces it.
      if (store == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenmiy002", "Can't retrieve managed file store.");
      }

    return store;
  }

  /// <summary>
  /// Records a read: metered first, then stored through RegisterWithoutFailing under code
  /// itgenmiy005. The ManagedFileAction is built inside a lambda, so it is only constructed once a
  /// session is available, and errors from its construction are caught like store errors.
  /// </summary>
  public static void RegisterRead(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    ManagedFileContext managedFileContext,
    string fileName,
    long? sizeBytes,
    long? sizeCharacters,
    Exception? fileException,
    string? providerName = null,
    string? dataContainerId = null,
    string? dataContainerAlias = null,
    string? partitionCode = null,
    string? catalogName = null,
    string? schemaName = null,
    string? tableName = null,
    string? callSafeNameOverrule = null)
  {
    // Metering comes before the session check, so reads are counted even when they aren't stored.
    IOMeter.RegisterFileAction(ManagedFileStoreAction.Read, sizeBytes);
    RegisterWithoutFailing(owner, executionOptions, GetStore, () => new ManagedFileAction(owner, executionOptions, sqlExecutionStep, fileName, ManagedFileStoreAction.Read, managedFileContext.Type, managedFileContext.MessageCode, managedFileContext.PoolIdentityId, managedFileContext.LifeCycle.Type, managedFileContext.LifeCycle.DateDoNotRemoveBeforeUtc, sizeBytes, sizeCharacters, fileException, providerName, dataContainerId, dataContainerAlias, partitionCode, catalogName, schemaName, tableName, callSafeNameOverrule), fileName, "itgenmiy005");
  }

  /// <summary>
  /// Same as RegisterRead for writes, with code itgenmiy006; the context supplies type, message
  /// code, pool identity and lifecycle type and date.
  /// </summary>
  public static void RegisterWrite(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    ManagedFileContext managedFileContext,
    string fileName,
    long? sizeBytes,
    long? sizeCharacters,
    Exception? fileException,
    string? providerName = null,
    string? dataContainerId = null,
    string? dataContainerAlias = null,
    string? partitionCode = null,
    string? catalogName = null,
    string? schemaName = null,
    string? tableName = null,
    string? callSafeNameOverrule = null)
  {
    IOMeter.RegisterFileAction(ManagedFileStoreAction.Write, sizeBytes);
    RegisterWithoutFailing(owner, executionOptions, GetStore, () => new ManagedFileAction(owner, executionOptions, sqlExecutionStep, fileName, ManagedFileStoreAction.Write, managedFileContext.Type, managedFileContext.MessageCode, managedFileContext.PoolIdentityId, managedFileContext.LifeCycle.Type, managedFileContext.LifeCycle.DateDoNotRemoveBeforeUtc, sizeBytes, sizeCharacters, fileException, providerName, dataContainerId, dataContainerAlias, partitionCode, catalogName, schemaName, tableName, callSafeNameOverrule), fileName, "itgenmiy006");
  }

    /// <summary>
    /// Delete counterpart with code itgenmiy007; sizes are null for deletes, both in the meter and
    /// in the action.
    /// </summary>
    public static void RegisterDelete(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    ManagedFileContext managedFileContext,
    string fileName,
    Exception? fileException,
    string? providerName = null,
    string? dataContainerId = null,
    string? dataContainerAlias = null,
    string? partitionCode = null,
    string? catalogName = null,
    string? schemaName = null,
    string? tableName = null,
    string? callSafeNameOverrule = null)
  {
    IOMeter.RegisterFileAction(ManagedFileStoreAction.Delete, null);
    RegisterWithoutFailing(owner, executionOptions, GetStore, () => new ManagedFileAction(owner, executionOptions, sqlExecutionStep, fileName, ManagedFileStoreAction.Delete, managedFileContext.Type, managedFileContext.MessageCode, managedFileContext.PoolIdentityId, managedFileContext.LifeCycle.Type, managedFileContext.LifeCycle.DateDoNotRemoveBeforeUtc, null, null, fileException, providerName, dataContainerId, dataContainerAlias, partitionCode, catalogName, schemaName, tableName, callSafeNameOverrule), fileName, "itgenmiy007");
  }

  /// <summary>
  ///   Registers actions on file paths, excluding any modification to actual files.
  /// </summary>
    public static void RegisterFileAction(GlobalState owner, ExecutionOptions executionOptions, ManagedFileStoreAction action, ManagedFileTypes type, string messageCode, string fileNamePath, long? sizeBytes = null, long? sizeCharacters = null, bool temporaryFile = false, Exception? fileException = null, string? lifeCycleName = null)
    {
        // Returns before metering as well, so a nested call on this thread or an empty path leaves
        // no trace at all.
        if (_registrationInProgress || string.IsNullOrEmpty(fileNamePath))
      {
        return;
      }

      // Without a resolved IStateHelper the action is only metered, and deletes get a null size
      // just as RegisterDelete would give.
      if (!DependencyInjectionContainer.IsResolved<IStateHelper>())
      {
          IOMeter.RegisterFileAction(
          action,
          action == ManagedFileStoreAction.Delete
            ? null
            : sizeBytes);

        return;
      }

      // Set only after the early returns and reset in finally, so an exception during registration
      // doesn't leave the flag set for this thread.
      _registrationInProgress = true;

      try
      {
        // The context takes the pool identity from executionOptions. temporaryFile selects
        // ManagedFileLifeCycle.Temporary; otherwise a permanent lifecycle is named lifeCycleName,
        // or file-action when that is null.
        ManagedFileContext managedFileContext = new(owner, executionOptions, executionOptions.PoolIdentityId, messageCode, type, temporaryFile ? ManagedFileLifeCycle.Temporary(owner, executionOptions) : new(owner, executionOptions, lifeCycleName ?? MANAGED_FILE_TEMPORARY_FILE_LIFECYCLE_CODE, ManagedFileLifeCycleTypes.Permanent));

        switch (action)
        {
          case ManagedFileStoreAction.Read:
            // These actions have no SQL step or naming arguments, so all of them are passed as
            // null.
            RegisterRead(owner, executionOptions, null, managedFileContext, fileNamePath, sizeBytes, sizeCharacters, fileException, null, null, null, null, null, null, null, null);

            break;

          case ManagedFileStoreAction.Write:
            RegisterWrite(owner, executionOptions, null, managedFileContext, fileNamePath, sizeBytes, sizeCharacters, fileException, null, null, null, null, null, null, null, null);

            break;

          // Every action other than Read and Write, not only Delete, is registered as a delete.
          default:
            RegisterDelete(owner, executionOptions, null, managedFileContext, fileNamePath, fileException, null, null, null, null, null, null, null, null);

            break;
        }
      }
      finally
      {
        _registrationInProgress = false;
      }
    }

    /// <summary>
    /// Records a copy as a read of the source followed by a write of the target, both with the same
    /// size. An explicit sizeBytes wins; otherwise, when no exception is given, the target's size
    /// is read from disk. Example: sizeBytes null, no exception and a 2048-byte target give 2048
    /// for both; with an exception the size is null.
    /// </summary>
    public static void RegisterFileCopy(GlobalState owner, ExecutionOptions executionOptions, ManagedFileTypes type, string messageCode, string sourceFileNamePath, string targetFileNamePath, long? sizeBytes = null, bool temporaryFile = false, Exception? fileException = null)
    {
        long? fileSize = sizeBytes ?? (fileException == null ? GetFileSize(targetFileNamePath) : null);

        // The source read is never temporary; only the target write honours temporaryFile.
        RegisterFileAction(owner, executionOptions, ManagedFileStoreAction.Read, type, messageCode, sourceFileNamePath, fileSize, null, false, fileException, null);
        RegisterFileAction(owner, executionOptions, ManagedFileStoreAction.Write, type, messageCode, targetFileNamePath, fileSize, null, temporaryFile, fileException, null);
    }

    /// <summary>
    /// Records a move as a write of the target, then a delete of the source. Both are recorded
    /// without size, with a permanent lifecycle and with the same exception attached.
    /// </summary>
    public static void RegisterFileMove(GlobalState owner, ExecutionOptions executionOptions, ManagedFileTypes type, string messageCode, string sourceFileNamePath, string targetFileNamePath, Exception? fileException = null)
    {
        RegisterFileAction(owner, executionOptions, ManagedFileStoreAction.Write, type, messageCode, targetFileNamePath, null, null, false, fileException, null);
        RegisterFileAction(owner, executionOptions, ManagedFileStoreAction.Delete, type, messageCode, sourceFileNamePath, null, null, false, fileException, null);
    }

    /// <summary>
    /// FileInfo reports a missing file through Exists rather than by throwing, so a target that
    /// isn't there yields null.
    /// </summary>
    private static long? GetFileSize(string fileNamePath)
    {
      FileInfo fileInfo = new(fileNamePath);

      return fileInfo.Exists ? fileInfo.Length : null;
    }

  /// <summary>
  /// Never lets a registration failure escape to the caller; every outcome other than success is
  /// only traced.
  /// </summary>
  private static void RegisterWithoutFailing(GlobalState owner, ExecutionOptions executionOptions, Func<GlobalState, ExecutionOptions, ManagedFilesStore> getStore, Func<ManagedFileAction> createAction, string fileName, string messageCode)
  {
    // Skipped registrations are traced at debug level with the caller's message code.
    if (!SessionAwareAccessIsAvailable(owner, executionOptions))
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Registration of an action on file '{fileName}' skipped since this flow has no session.", messageCode, LoggingLevel.Debug);

      return;
    }

    try
    {
          // getStore runs before createAction, so a store failure means the action is never built;
          // both kinds of failure land in the catches below.
          getStore(owner, executionOptions).RegisterManagedFileAction(owner, executionOptions, createAction());
    }
    catch (Exception exception) when (StateHelperBase.IsSessionStateGone(exception))
    {
      // An exception that StateHelperBase.IsSessionStateGone recognises means the session ended
      // mid-call, and it is traced only at debug level.
      DraritixTrace.WriteLine(owner, executionOptions, $"Registration of an action on file '{fileName}' skipped since the session has ended: {exception.Message} Continue without registering it.", messageCode, LoggingLevel.Debug, tags: LoggingTags.ExceptionHandlingTags);
    }
      catch (Exception exception)
      {
        // Any other failure is traced with the full exception text at the default level and then
        // dropped.
        DraritixTrace.WriteLine(owner, executionOptions, $"Registration of an action on file '{fileName}' failed with: {exception}. Continue without registering it.", messageCode, tags: LoggingTags.ExceptionHandlingTags);
      }
  }

}
