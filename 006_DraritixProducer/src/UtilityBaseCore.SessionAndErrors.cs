using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;
using Translations = Draritix.Producer.Data.Translations;

namespace Draritix.Producer;

/// <summary>
/// Represents a UtilityBase, providing processing capabilities to all Draritix Producer environments.
/// </summary>
#pragma warning disable CA1724 // Conflicts with existing WCF namespace.
public abstract partial class UtilityBaseCore
#pragma warning restore CA1724
{
  #region Boot and invalidate

    /// <summary>
    /// The key joins the full database name and the effective logon code with the unit separator
    /// U+001F, so the pair stays unambiguous even if a name contains ordinary punctuation. An empty
    /// key means "not cacheable": the caller then always reloads and never skips.
    /// </summary>
    private static string GetUserPrivilegesCacheKey(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Any failure while building the key is treated as "session not ready". Callers therefore
        // never see an exception from here, only an empty key.
        try
        {
            // Cache by live connection/database and effective Producer user.
            // Saved connection changes must not reuse privileges of another database or user.
            var cm = DataContext.Current
                .GetConnectionManager(owner, executionOptions);

            // Without a logon there is no user to key on. Returning empty makes the next
            // LoadUserPrivileges reload instead of reusing a key from an earlier session.
            if (!cm.IsLoggedOn)
            {
                return string.Empty;
            }

            var databaseFullName = cm.GetDatabaseFullName(owner, executionOptions);
            var userLogonCode = ApplicationHelper.GetCurrentlyUsedUserLogonCode(owner, executionOptions);

            // Example: database "srv1/db1" and logon "u1" give "srv1/db1" + U+001F + "u1". A
            // missing database name gives an empty key even when a logon code exists.
            return string.IsNullOrEmpty(databaseFullName)
                ? string.Empty
                : databaseFullName + "\u001F" + userLogonCode;
        }
        catch (Exception)
        {
            // NoDataContext, NotLoggedOn, or otherwise session is not ready for privilege lookup yet.
            return string.Empty;
        }
    }

    /// <summary>
    ///     Loads the user privileges for the current login if necessary.
    /// </summary>
    /// <param name="owner">The owner of this call.</param>
    /// <param name="executionOptions">Execution options including abort and tracing state.</param>
    /// <param name="force">Indicator wether the reload should be forced.</param>
    public void LoadUserPrivileges(
        GlobalState    owner,
        ExecutionOptions executionOptions,
        bool           force)
    {
        executionOptions = executionOptions.CloneWithGuiAction(owner, executionOptions, "fenladex-init", "LoadUserPrivileges");

        string cacheKey = GetUserPrivilegesCacheKey(owner, executionOptions);

        // The skip only happens when force is false and a key exists. An empty key never matches,
        // so an unready session is always reloaded.
        if (!force && cacheKey.Length > 0)
        {
            lock (bkc)
            {
                if (string.Equals(cacheKey, bjz, StringComparison.Ordinal))
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "The privileges of the user were already read for this database and user; reading them again is skipped.",
                        "itgenube397",
                        LoggingLevel.Info);
                    return;
                }
            }
        }

        // Privileges are loaded outside the lock, so two threads may both load at the same time.
        // The key is stored only after SetUserPrivileges returns. If it throws, bjz keeps its old
        // value and the next call tries again.
        SetUserPrivileges(owner, executionOptions);

        lock (bkc)
        {
            // An empty key may be stored here too. That is harmless, because the check above never
            // skips on an empty key.
            bjz = cacheKey;
        }
    }

    /// <summary>
    ///     Invalidates all session dependent information.
    /// </summary>
    /// <param name="owner">The owner of this call.</param>
    /// <param name="executionOptions">Execution options including abort and tracing state.</param>
    // ReSharper disable once CognitiveComplexity
    public void InvalidateSession(
        GlobalState    owner,
        ExecutionOptions executionOptions)
    {
        DraritixTrace.WriteLine(owner, executionOptions, "Purge all user-specific settings of this session.", "itgenube253", LoggingLevel.Info);

        try
        {
            MyFunctionAuthorizations = null;
            ApplicationHelper.FunctionUrlCache  = null;

            ResetSystemVariableCache();

            lock (bkc)
            {
                // Clearing bjz makes the next LoadUserPrivileges reload even for the same database
                // and user. It is cleared under the same bkc lock that LoadUserPrivileges reads it
                // with.
                bjz = null;
                license = null;
                bkb = null;
            }
        }
        catch (Exception ex)
        {
            // A failure while clearing is reported, not thrown. The fields after the failing
            // statement may then keep their old values.
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, true, null, LoggingLevel.Error, null, null);
        }

        // This runs outside the try, so derived cleanup always happens, even when the base
        // clearing failed.
        OnInvalidateSession(owner, executionOptions);
    }

    /// <summary>
    /// Called for specialized cleanup by deriving classes, like Producer.Gui or Producer.NET.
    /// </summary>
    /// <param name="owner">The operation which took care of this call.</param>
    /// <param name="executionOptions">Execution options including abort and tracing state.</param>
    protected virtual void OnInvalidateSession(
        GlobalState    owner,
        ExecutionOptions executionOptions)
    {
        addInList    = null;
        AddIns = null;
    }

    #endregion Boot and invalidate


    #region Authorization

    /// <summary>
    /// Determines whether the login is the System user.
    /// </summary>
    /// <param name="owner">The owner of this call.</param>
    /// <param name="executionOptions">Execution options including abort and tracing state.</param>
    /// <returns>
    ///   <c>true</c> if the user is the System user; otherwise, <c>false</c>.
    /// </returns>
    public virtual bool IsCurrentUserSystemUser(
        GlobalState    owner,
        ExecutionOptions executionOptions)
    {
        // The comparison is ordinal and case-sensitive: only the exact logon code "system" counts,
        // and "System" does not.
        return string.Equals(ApplicationHelper.GetCurrentlyUsedUserLogonCode(owner, executionOptions) , "system", StringComparison.Ordinal);
    }

    #endregion Authorization

    #region Exceptions

    /// <summary>
    ///     Adds product properties to an exception.
    /// </summary>
    /// <param name="owner">The owner of this call.</param>
    /// <param name="executionOptions">Execution options including abort and tracing state.</param>
    /// <param name="ex">The exception.</param>
    public virtual void AddProductPropertiesToException(
      GlobalState      owner,
      ExecutionOptions executionOptions,
      Exception        ex)
    {
        try
        {
            var usi   = GlobalUserSettings.GetCurrent(owner, executionOptions);

            if (usi != null)
            {
                // Each person field has its own try. A failure on one field is recorded under its
                // own "errors-..." key and does not stop the remaining fields from being added.
                try
                {
                    ex.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-producer-person-first-name",
                        usi.PersonFirstName,
                        false);
                }
                catch (Exception ex1)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignored exception during determination of additional exception information first: {ex1}", "itgenube254", LoggingLevel.Warning);

                    ex.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-producer-errors-first",
                        ex1.ToString(),
                        false);
                }

                try
                {
                    ex.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-producer-person-last-name",
                        usi.PersonLastName,
                        false);
                }
                catch (Exception ex1)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignored exception during determination of additional exception information last: {ex1}", "itgenube255", LoggingLevel.Warning);
                    ex.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-producer-errors-last",
                        ex1.ToString(),
                        false);
                }

                try
                {
                    ex.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-producer-person-email-address",
                        usi.PersonEmailAddress,
                        false);
                }
                catch (Exception ex1)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignored exception during determination of additional exception information address: {ex1}", "itgenube256", LoggingLevel.Warning);
                    ex.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-producer-errors-address",
                        ex1.ToString(),
                        false);
                }
            }

            {
                // Add-in keys are joined with ", ". With no add-ins, or a null AddIns, an empty
                // string is still stored, so the entry is always present once this block is
                // reached.
                var builder = new StringBuilder(128);

                if (AddIns != null)
                    foreach (var i in AddIns)
                        builder.AppendSeparated(
                            i.Key,
                            ", ");

                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-producer-addins",
                    builder.ToString(),
                    false);
            }

        }
        catch (Exception ex2)
        {
            // NO TRANSLATION TO USER, as that would call her into an exception area, instead of getting her focussed on the root cause of the called operation.
            DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Silently ignored exception during determination of additional exception information: {0}", ex2), "itgenube257", LoggingLevel.Warning);

            // The outer catch covers failures outside the per-field tries, such as reading the
            // user settings. Whatever was added before the failure stays on the exception.
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-producer-errors",
                ex2.ToString(),
                false);
        }

    }

    /// <summary>
    ///     Handles a unexpected error.
    /// </summary>
    /// <param name="owner">The owner of this call.</param>
    /// <param name="executionOptions">Execution options including abort and tracing state.</param>
    /// <param name="messageId">The Draritix octo messsage identifier.</param>
    /// <param name="exceptionRaised">The exception raised.</param>
    /// <param name="userInteractionFallback">Fallback communication channel for boot.</param>
    /// <param name="askContinue">Indicator wether to ask the user to continue.</param>
    /// <param name="customErrorMessage">Alternative error message if the translation service in Viewpoint is not available.</param>
    /// <param name="showErrorToUser">Indicator whether the error is to be shown to the user</param>
    /// <param name="parameters">Optional parameters passed in JSON format.</param>
    /// <param name="level">The level.</param>
    /// <param name="metrics">The additional metrics for monitoring.</param>
    /// <returns>
    ///     <c>true</c> if the exception has been handled; <c>false</c> otherwise.
    /// </returns>
    // ReSharper disable once TooManyChainedReferences
    // ReSharper disable once FlagArgument
    // ReSharper disable once TooManyArguments
    public static bool HandleUnexpectedExceptionStatic(
        GlobalState   owner,
        ExecutionOptions executionOptions,
        Guid?       messageId,
        Exception   exceptionRaised,
        IUserInteraction? userInteractionFallback,
        bool        askContinue = false,
        string?     customErrorMessage = null,
        bool        showErrorToUser = true,
        string?     parameters = null,
        LoggingLevel level = LoggingLevel.Error,
        Dictionary<string, object>? metrics = null)
    {
        // Once initialized, the full error handler decides the return value. Before that, the boot
        // handler is used with rethrow false, and the method always reports true.
        if (CurrentInitialized)
        {
            return ApplicationErrorHelper.HandleUnexpectedException(
                owner,
                executionOptions,
                messageId,
                exceptionRaised,
                askContinue,
                customErrorMessage,
                showErrorToUser,
                parameters,
                level,
                metrics,
                null
                );
        }

        UtilityBaseCore.HandleUnexpectedExceptionDuringBoot(owner, executionOptions, messageId, exceptionRaised, false, userInteractionFallback);
            
        return true;

    }

    /// <summary>
    /// Standard handling of unexpected exceptions during bootup the product, before environments are loaded.
    /// </summary>
    /// <param name="owner">The owner of this call.</param>
    /// <param name="executionOptions">Execution options including abort and tracing state.</param>
    /// <param name="messageId2">The message identifier.</param>
    /// <param name="ex"></param>
    /// <param name="rethrow"></param>
    /// <param name="userInteractionFallback">Communication channel with user since Viewpoint may not be available yet.</param>
    public static void HandleUnexpectedExceptionDuringBoot(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Guid? messageId2,
        Exception ex,
        bool rethrow,
        IUserInteraction? userInteractionFallback
    )
    {
        // The message id is taken from the exception, with messageId2 passed along, before any
        // other step. This way every report below shares one id.
        var messageId = messageId2 ?? ex.GetUid();

        // A thread abort is dropped silently: nothing is reported or shown, and the exception is
        // not rethrown even when rethrow is true.
        if (ex is System.Threading.ThreadAbortException)
            // abandon.
            return;

        var canShowErrorToUser = false;

        var dataContext = DataContextBase.GetCurrentNullable(owner, executionOptions);

        if (dataContext != null)
        {
            try
            {
                dataContext.Error.HandleUnexpectedException(owner, executionOptions, 
                    messageId, ex);

                // The user is assumed to have seen the error only when the data context handled it
                // without throwing. On every other path the fallback boot message below is shown.
                canShowErrorToUser = Draritix.Data.Error.GetCanShowErrorToUser();

            }
            catch (Exception)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Can't report exception back during boot: {ex}.", "itgenube189", LoggingLevel.Warning);

                // If the data context's handler itself fails, the static handler is used instead,
                // so the error is still recorded once.
                Draritix.Data.Error.HandleUnexpectedException(owner, executionOptions, dataContext, messageId, ex);
            }
        }
        else
        {
            Draritix.Data.Error.HandleUnexpectedException(owner, executionOptions, dataContext, messageId, ex);
        }

        if (!canShowErrorToUser)
        {
            var bld = new StringBuilder(1024);

            // The three GetAllMessages calls differ only in which trailing flag is set. They
            // select the message text, the tag and the parameters respectively.
            var errorCode = ex.GetMessageCode(owner, executionOptions, "itgenube182");

            var errorMessage    = ex.GetAllMessages(owner, executionOptions, false, null, false, true, false, false);
            var errorTag        = ex.GetAllMessages(owner, executionOptions, false, null, false, false, true, false);
            var parameters      = ex.GetAllMessages(owner, executionOptions, false, null, false, false, false, true);

            bld.AppendLine(errorMessage);
            bld.AppendLine();
                
            if (dataContext != null)
            {
                // The translated tip is read only when a data context exists. Without one, the
                // fixed support text is used.
                bld.AppendLine(DataContext.Current.Translations.fenladex_cloud_help2_tip);
            }
            else
            {
                bld.AppendLine("For support go to https://forums.example.");
            }

            var messageCombined = bld.ToString();

            GenericUIHelper
                .ReportMessageDuringBoot(
                    owner, executionOptions,
                    messageId, messageCombined, errorTag, parameters,
                    MessageType.Error, errorCode, userInteractionFallback);
        }

        if (rethrow)
        {
            throw ex;
        }
    }

    /// <summary>
    ///     Refreshes the translations.
    /// </summary>
    /// <param name="owner">The owner of this call.</param>
    /// <param name="executionOptions">Execution options including abort and tracing state.</param>
    public void RefreshTranslations(
        GlobalState   owner,
        ExecutionOptions executionOptions)
    {
        var languageCode = UserSettings.LastLanguage ?? KnownLanguages.DefaultLanguageCode;
        var localCacheFile = FileLocations.GetProductInstallationTranslationsCacheFile(owner, executionOptions, languageCode);
        var activeDatabaseFullName = DataContext.Current.GetConnectionManager(owner, executionOptions).GetActiveDatabase(owner, executionOptions)?.FullName;

        var localCachedTranslations = FileBasicUtility.CheckFileExists(owner, executionOptions, localCacheFile, false)
            ? FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, localCacheFile)
            : null;

        // The single & evaluates both operands, so the out values are always read. hasJsonHeader
        // is true only when the header was read and the cache is in the JSON format.
        var hasJsonHeader = TranslationsCacheFileFormat.TryReadHeader(
                localCachedTranslations,
                out var cachedHash,
                out var cachedRetrievedUtc,
                out var cachedDatabaseFullName,
                out var isJsonCache)
            & isJsonCache;

        string? translations;
        string? databaseHash = null;
        var askedDatabase = false;

        // A cache written for another database is ignored, so it can never serve as-is.
        var cacheIsFresh = hasJsonHeader
            && cachedRetrievedUtc.HasValue
            && cachedRetrievedUtc.Value > DateTime.UtcNow.AddHours(-16)
            && string.Equals(cachedDatabaseFullName, activeDatabaseFullName, StringComparison.OrdinalIgnoreCase);

        if (cacheIsFresh)
        {
            // Fresh enough, for this active database; no need to ask the database again.
            translations = localCachedTranslations;

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Translations for '{languageCode}' were last retrieved at {cachedRetrievedUtc:O}, within the 16-hour limit; using the local cache '{localCacheFile}' instead of asking the database again.",
                "itgentse073",
                LoggingLevel.Info);
        }
        else
        {
            // The cached hash is passed only when a valid header exists, so an old or foreign
            // cache is never offered to the database as the current version.
            DataContext.Current.ActionProcedures.GetAllTranslations(
                owner,
                executionOptions,
                hasJsonHeader ? cachedHash : null,
                languageCode,
                out databaseHash,
                out var translationFile);

            askedDatabase = true;

            DraritixTrace.WriteLine(owner, executionOptions, "Translations in the database have hash value '" + databaseHash + "'.", "itgentse037", LoggingLevel.Info);

            // Both the translations and the hash must be present to use the database answer.
            // Otherwise the local cache is reused, but only when it is in the JSON format.
            if (!string.IsNullOrEmpty(translationFile) && !string.IsNullOrEmpty(databaseHash))
            {
                translations = translationFile;
            }
            else
            {
                // Fall back to the local cache when it is in the current format.
                translations = isJsonCache ? localCachedTranslations : null;

                if (!string.IsNullOrEmpty(translations))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Loaded translations for '{languageCode}' from the local cache '{localCacheFile}'.", "itgentse074", LoggingLevel.Info);
                }
            }
        }

        // With nothing from either source, the existing translations and the cache file are left
        // untouched.
        if (string.IsNullOrEmpty(translations))
        {
            return;
        }

        // A result of zero means nothing was added. The earlier JSON cache, if any, is reloaded,
        // and no cache file is written, so the next refresh asks the database again.
        if (Draritix.Basics.Helpers.Translations.AddOrReplaceProductSpecificTranslations(owner, executionOptions, languageCode, translations, true) == 0)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"The database returned hash '{databaseHash}' without translations for '{languageCode}'; the local cache '{localCacheFile}' is left unchanged and the database is asked again on the next refresh.",
                "itgentse076",
                LoggingLevel.Warning);

            if (isJsonCache && !string.IsNullOrEmpty(localCachedTranslations))
            {
                Draritix.Basics.Helpers.Translations.AddOrReplaceProductSpecificTranslations(owner, executionOptions, languageCode, localCachedTranslations, true);
                return;
            }
        }
        else if (askedDatabase)
        {
            // The cache is written from the loaded dictionary, not from the raw response. When the
            // database hash is empty, the previous cached hash is kept.
            if (Draritix.Basics.Helpers.Translations.Translations.TryGetValue(languageCode, out var languageTranslations)
                && languageTranslations?.Translations != null)
            {
                var cacheContents = new TranslationsCacheFileFormat
                {
                    Hash = string.IsNullOrEmpty(databaseHash) ? cachedHash : databaseHash,
                    RetrievedUtc = DateTime.UtcNow,
                    DatabaseFullName = activeDatabaseFullName,
                    Translations = languageTranslations.Translations
                }.ToJson(owner, executionOptions);

                // The atomic write keeps a failed or interrupted write from leaving a half-written
                // cache that the next read would parse.
                FileBasicUtility.WriteAllTextToFileAtomic(owner, executionOptions, localCacheFile, cacheContents);
            }

            // These settings and the cache file without a language code are cleared only after a
            // successful database fetch, so a purely cached run never removes them.
            UserSettings.LastLanguageHash = null;
            UserSettings.LastLanguageDownloadUtc = null;

            FileBasicUtility.EnsureFileDeleted(owner, executionOptions, FileLocations.GetProductInstallationTranslationsCacheFileWithoutLanguage(owner, executionOptions));
        }
    }

    /// <summary>
    ///     Applies a basic refresh of user database properties.
    /// </summary>
    /// <param name="owner">The owner of this call.</param>
    /// <param name="executionOptions">Execution options including abort and tracing state.</param>
    /// <param name="isOnExit">Indicator wether the settings are saved on product exit.</param>
    public virtual void SaveApplicationSettings(GlobalState owner, ExecutionOptions executionOptions, bool isOnExit)
    {
        // Cleanup runs only on exit and before the validation result is read, so the prolongation
        // key saved below reflects the state after cleanup.
        if (isOnExit)
        {
            Basics.LicenseUtility.Cleanup(owner, executionOptions);
        }

        var lastLicenseValidation = Basics.LicenseUtility.GetLastValidationResult(owner, executionOptions);

        // An empty or missing prolongation key leaves the stored activation key unchanged.
        // Settings are saved either way.
        if (!string.IsNullOrEmpty(lastLicenseValidation?.ProlongationKey))
        {
            UserSettings.SetLicenseActivationKey(owner, executionOptions, lastLicenseValidation.ProlongationKey);
        }

        UserSettings.Save(owner, executionOptions);
    }

    /// <summary>
    ///     Writes a message to the central database; errors are silently ignored to keep the show running.
    /// </summary>
    /// <param name="owner">The owner of this call.</param>
    /// <param name="executionOptions">Execution options including abort and tracing state.</param>
    /// <param name="sqlExecutionStep">The SQL execution step to which this exception relates.</param>
    /// <param name="dataContext">The current data context.</param>
    /// <param name="manager">The database manager.</param>
    /// <param name="message">The message to be registered at the central database.</param>
    protected virtual void WriteMessageToCentralLogging(
        GlobalState   owner,
        ExecutionOptions    executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        DataContextBase?   dataContext,
        IProviderManager?  manager,
        CustomerServiceLoggingMessage   message
        )
    {
        // The outer try catches a failure of the trace call in the inner catch, so no exception
        // ever leaves this method.
        try
        {
            try
            {
                Draritix.Data.Error.WriteMessageToCentralLoggingInternal(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    dataContext,
                    manager,
                    message);
            }
            catch (Exception ex)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    StringifyFormat.FormatSafe("Could not register unlogged message due to {0}.",
                    ex), "itgenube190", LoggingLevel.Warning);
            }
        }
        catch (Exception ex2)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                StringifyFormat.FormatSafe("Could not register unlogged message due to {0}.",
                    ex2), "itgenube191", LoggingLevel.Warning);
        }
    }

    /// <summary>
    ///     Registers the generic metrics.
    /// </summary>
    /// <param name="owner">The owner of this call.</param>
    /// <param name="executionOptions">Execution options including abort and tracing state.</param>
    /// <param name="metrics">The additional metrics for monitoring.</param>
    /// <param name="assemblyInfo">Information on the assembly reporting back.</param>
    /// <param name="raiseExceptionOnFailure">Indicator wether the exception is to be raised.</param>
    public virtual void SetUserbaseMetrics(
        GlobalState   owner,
        ExecutionOptions executionOptions,
        Dictionary<string, object>  metrics,
        AssemblyInfo assemblyInfo,
        bool          raiseExceptionOnFailure = true)
    {
        try
        {
            var cm = DataContext.Current
                .GetConnectionManager(owner, executionOptions);

            var databaseProviderName = cm.GetUltimateConnectionProviderName(owner, executionOptions);

            // The provider name is added only when it is not empty, and AddOrKeep does not
            // overwrite an existing entry.
            if (!string.IsNullOrEmpty(databaseProviderName))
            {
                metrics.AddOrKeep(
                    owner,
                    executionOptions,
                    "draritix-database-provider-name-ultimate",
                    databaseProviderName);
            }
        }
        catch (Exception)
        {
            // Failures are swallowed only when raiseExceptionOnFailure is false. In that case
            // metrics may lack the provider name.
            if (raiseExceptionOnFailure)
                throw;
        }
    }
    #endregion Exceptions

    #region Translation

    /// <summary>
    ///     (Re-)Creates all translations and loads them.
    /// </summary>
    /// <param name="owner">The owner of this call.</param>
    /// <param name="executionOptions">Execution options including abort and tracing state.</param>
    /// <param name="languageCode">The language code.</param>
    public void CreateAndLoadTranslations(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string?   languageCode = null)
    {
        // The fallback order is: the argument, then the last used language, then "en". Example: a
        // null argument with an empty LastLanguage ends as "en", with a warning.
        if (string.IsNullOrEmpty(languageCode)) languageCode = UserSettings.LastLanguage;

        if (string.IsNullOrEmpty(languageCode))
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Falling back to English.", "itgenube192", LoggingLevel.Warning);
            languageCode = "en";
        }

        ProducerExecutionOptions.SetLanguageCode(owner, executionOptions, languageCode);
    }

    /// <summary>
    ///     Returns the name of the file with default translations.
    /// </summary>
    /// <param name="owner">The owner of this call.</param>
    /// <param name="executionOptions">Execution options including abort and tracing state.</param>
    /// <param name="language">Language in format en-US.</param>
    /// <param name="translationsFolder">Folder with translations.</param>
    /// <returns>
    ///     Tuple of language and translation file.
    /// </returns>
    public virtual (string, string) GetDefaultTranslationsFile(
        GlobalState owner, ExecutionOptions executionOptions, string language, string? translationsFolder)
    {
        return DefaultTranslationFiles.GetDefaultTranslationsFile(owner, executionOptions, language, translationsFolder);
    }

    #endregion Translation

    #region General utilities

    /// <summary>
    ///     Purge the temporary LOB cache.
    /// </summary>
    /// <param name="owner">The owner of this call.</param>
    /// <param name="executionOptions">Execution options including abort and tracing state.</param>
    public virtual void PurgeLobCache(GlobalState owner, ExecutionOptions executionOptions)
    {
    }

    #endregion General utilities
}
