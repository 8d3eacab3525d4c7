/*
 * Central handling of unexpected exceptions. An Error instance is created with its data context
 * and seeds the support-person settings from installation user data. Initialize then registers the
 * static callbacks for central logging, error dialogs and metrics enrichment, and starts trace
 * logging. All HandleUnexpectedException overloads funnel into one that unwraps and enriches the
 * exception and resolves application, network, billing and caller details. It builds one
 * CustomerServiceLoggingMessage, records it in a ring buffer and per-minute counters, sends it,
 * and may show a dialog. Message-code sets decide how much stack and data is logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Draritix.Basics;
using FILE = System.IO;

namespace Draritix.Data
{
    /// <summary>
    /// Error handling utility class.
    /// </summary>
    public partial class Error
    {
        /// <summary>
        /// HTTP response header to report encryption version.
        /// </summary>
        public const string BRIBETRA_ENCRYPTION_VERSION_HEADER = "bribetra_encryption_version";

        /// <summary>
        /// Constructor since this class needs to be initialized for the first time.
        /// </summary>
        /// <param name="owner">Global state as owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="dataContext">Data context of the manager.</param>
        internal Error(
            GlobalState owner
            , ExecutionOptions executionOptions
            , DataContextBase dataContext
            )
        {
            // The context is stored first, because Initialize and the instance overloads of
            // HandleUnexpectedException read it through DataContext.
            DataContext = dataContext;

            // The installation data is loaded as current and then read back, both allowing the
            // cached copy.
            InstallationUserData
                .LoadAsCurrent(owner, executionOptions, fromCacheWhenAvailable: true);

            InstallationUserData installationUserData =
                InstallationUserData
                    .GetCurrent(owner, executionOptions, fromCacheWhenAvailable: true);

            string userPhoneNumber = installationUserData.UserPhoneNumber;

            // Each support-person setting is filled only when it is still empty and the
            // installation holds a non-empty value, so a value set earlier always wins. For
            // example, an empty work phone with "123" installed becomes "123"; an already set
            // number stays as it is. The same rule holds for language, email address, first name
            // and last name below.
            if (string.IsNullOrEmpty(ErrorConstants.SettingsPersonPhoneWorkNumber) && !string.IsNullOrEmpty(userPhoneNumber))
            {
                ErrorConstants.SettingsPersonPhoneWorkNumber = userPhoneNumber;
            }

            string userLanguageCode = installationUserData.UserLanguageCode;

            if (string.IsNullOrEmpty(ErrorConstants.SettingsLastLanguage) && !string.IsNullOrEmpty(userLanguageCode))
            {
                ErrorConstants.SettingsLastLanguage = userLanguageCode;
            }

            string userEmailAddress = installationUserData.UserEmailAddress;

            if (string.IsNullOrEmpty(ErrorConstants.SettingsPersonEmailAddress) && !string.IsNullOrEmpty(userEmailAddress))
            {
                ErrorConstants.SettingsPersonEmailAddress = userEmailAddress;
            }

            string userFirstName = installationUserData.UserFirstName;

            if (string.IsNullOrEmpty(ErrorConstants.SettingsPersonFirstName) && !string.IsNullOrEmpty(userFirstName))
            {
                ErrorConstants.SettingsPersonFirstName = userFirstName;
            }

            string userLastName = installationUserData.UserLastName;

            if (string.IsNullOrEmpty(ErrorConstants.SettingsPersonLastName) && !string.IsNullOrEmpty(userLastName))
            {
                ErrorConstants.SettingsPersonLastName = userLastName;
            }
        }

        /// <summary>
        /// Called when garbage collected.
        /// </summary>
        ~Error()
        {
            // A finalizer has no caller context, so it builds its own GlobalState and default
            // execution options before cleaning up the trace utility.
            GlobalState ownerForDestructor =
                GlobalState.ForDestructor("Error");

            ExecutionOptions executionOptions =
                ExecutionOptions.GetDefaultExecutionOptions(ownerForDestructor, null, null);

            // Trace cleanup runs whenever any Error instance is finalized, not only the last one.
            TraceUtility.Cleanup(
                ownerForDestructor
                , executionOptions);
        }

        /// <summary>
        /// Get the data context which owns this error instance.
        /// </summary>
        private DataContextBase DataContext { get; }

        /// <summary>
        /// Initializes the utility.
        /// </summary>
        /// <param name="owner">Global state as owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="writeMessageToCentralLogging">Action called when a message need be logged centrally.</param>
        /// <param name="showErrorDialog">Action called when an error dialog needs be shown.</param>
        /// <param name="setUserbaseMetrics">Action called when the metrics dictionary needs enrichement.</param>
        /// <param name="forcedLogTraceToFile">Forcefully enable or disable trace logging file.</param>
        /// <param name="nodeName">Alternative original node name when the current environment is not node.js.</param>
        public void Initialize(
            GlobalState owner
            , ExecutionOptions executionOptions
            , Action<GlobalState, ExecutionOptions, SqlExecutionStep, DataContextBase, IProviderManager, CustomerServiceLoggingMessage> writeMessageToCentralLogging
            , Func<GlobalState, ExecutionOptions, SqlExecutionStep, ErrorDialogInformation, bool> showErrorDialog
            , Action<GlobalState, ExecutionOptions, SqlExecutionStep, Dictionary<string, object>, AssemblyInfo> setUserbaseMetrics
            , bool? forcedLogTraceToFile
            , string nodeName
            )
        {
            // All registration needs a connection manager. Without one nothing is registered and
            // the method throws itgenerr148.
            var connectionManager =
                DataContext.GetConnectionManager(owner, executionOptions);

            if (connectionManager != null)
            {
                // Each call to Initialize adds another subscription of the status-change handler
                // on the manager.
                connectionManager.StatusChange += DataContextProvider_StatusChange;

                DraritixTrace.WriteLine(owner, executionOptions
                    , "Register status change handler on connection manager."
                    , "itgeneer013"
                    , level: LoggingLevel.Debug
                    , tags: LoggingTags.ExceptionHandlingTags
                    ) ;

                // These callbacks are static properties, so Initialize on any instance replaces
                // them for every Error instance. A null logging callback makes
                // HandleUnexpectedException use WriteMessageToCentralLoggingInternal instead.
                WriteMessageToCentralLogging = writeMessageToCentralLogging;

                DraritixTrace.WriteLine(owner, executionOptions
                    , "Register write message to central logging."
                    , "itgeneer014"
                    , level: LoggingLevel.Debug
                    , tags: LoggingTags.ExceptionHandlingTags
                    ) ;

                // A null handler turns off every error dialog: GetCanShowErrorToUser then returns
                // false and HandleUnexpectedException returns false.
                ShowErrorDialog = showErrorDialog;

                DraritixTrace.WriteLine(owner, executionOptions
                    , "Register show error dialog."
                    , "itgeneer015"
                    , level: LoggingLevel.Debug
                    , tags: LoggingTags.ExceptionHandlingTags
                    );

                // A non-null enrichment callback replaces SetUserbaseMetricsBasics inside
                // WriteMessageToCentralLoggingInternal.
                SetUserbaseMetrics = setUserbaseMetrics;

                DraritixTrace.WriteLine(owner, executionOptions
                    , "Register set user base metrics."
                    , "itgeneer016"
                    , level: LoggingLevel.Debug
                    , tags: LoggingTags.ExceptionHandlingTags
                    );

                // Both branches only trace. The forced value itself is handed to
                // TraceUtility.Initialize below, where null means follow the configuration.
                if (forcedLogTraceToFile == null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions
                        , "Initialize trace utility with log trace to file when configured to do so."
                        , "itgeneer017"
                        , level: LoggingLevel.Debug
                        , tags: LoggingTags.ExceptionHandlingTags
                    );
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions
                        , $"Initialize trace utility with log trace to file forcefully configured as: '{forcedLogTraceToFile}'."
                        , "itgeneer018"
                        , level: LoggingLevel.Debug
                        , tags: LoggingTags.ExceptionHandlingTags
                    );
                }

                // Trace initialization comes last, after all callbacks are in place.
                TraceUtility.Initialize(
                    owner
                    , executionOptions
                    , connectionManager
                    , nodeName
                    , forcedLogTraceToFile
                    , false);

                DraritixTrace.WriteLine(owner, executionOptions
                    , "Trace utility completely initialized."
                    , "itgeneer019"
                    , level: LoggingLevel.Debug
                    , tags: LoggingTags.ExceptionHandlingTags
                    );
            }
            else
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenerr148",
                    "Could not establish a connection.",
                    "Please contact Draritix support.");
            }
        }

        /// <summary>
        /// Connection handler.
        /// </summary>
        /// <param name="sender">Owner passed along.</param>
        /// <param name="e">Parameters.</param>
        private bool DataContextProvider_StatusChange(
            object sender,
            StatusChangeEventArgs e)
        {
            // The handler takes no action and always returns true.
            return true;
        }

        /// <summary>
        /// Write an exception.
        /// </summary>
        public bool HandleUnexpectedException(
          GlobalState owner
        , ExecutionOptions executionOptions
        , Guid? messageId
        , Exception exceptionRaised
        , bool askContinue = false
        , string customErrorMessageWithoutCode = null
        , bool showErrorToUser = true
        , string parameters = null
        , LoggingLevel loggingLevel = LoggingLevel.Unknown
        , string applicationNameWithVersion = null
        , string applicationName = null
        , string applicationVersion = null
        , string windowTitle = null
        , Dictionary<string, object> metrics = null
        , IBasicProviderInfo originatingProvider = null
        )
        {
            // The cast to SqlExecutionStep selects the instance overload with an execution step;
            // the instance's DataContext is resolved there.
            return HandleUnexpectedException(
                owner,
                executionOptions,
                (SqlExecutionStep)null,
                messageId,
                exceptionRaised,
                askContinue,
                customErrorMessageWithoutCode,
                showErrorToUser,
                parameters,
                loggingLevel,
                applicationNameWithVersion,
                applicationName,
                applicationVersion,
                windowTitle,
                metrics,
                originatingProvider
            );
        }

        /// <summary>
        /// Write an exception.
        /// </summary>
        public bool HandleUnexpectedException(
          GlobalState owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep sqlExecutionStep
        , Guid? messageId
        , Exception exceptionRaised
        , bool askContinue = false
        , string customErrorMessageWithoutCode = null
        , bool showErrorToUser = true
        , string parameters = null
        , LoggingLevel loggingLevel = LoggingLevel.Unknown
        , string applicationNameWithVersion = null
        , string applicationName = null
        , string applicationVersion = null
        , string windowTitle = null
        , Dictionary<string, object> metrics = null
        , IBasicProviderInfo originatingProvider = null
        )
        {
            // Reading the context is guarded, so failing to read it degrades to handling without a
            // data context instead of throwing from the handler.
            DataContextBase dataContext;

            try 
            {
                dataContext = DataContext;
            }
            catch (Exception)
            {
                dataContext = null;
            } 

            return HandleUnexpectedException(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContext,
                messageId,
                exceptionRaised,
                askContinue,
                customErrorMessageWithoutCode,
                showErrorToUser,
                parameters,
                loggingLevel,
                applicationNameWithVersion,
                applicationName,
                applicationVersion,
                windowTitle,
                metrics,
                originatingProvider
                );
        }

        /// <summary>
        /// Write an exception.
        /// </summary>
        public static bool HandleUnexpectedException(
          GlobalState owner
        , ExecutionOptions executionOptions
        , DataContextBase dataContext
        , Guid? messageId
        , Exception exceptionRaised
        , bool askContinue = false
        , string customErrorMessageWithoutCode = null
        , bool showErrorToUser = true
        , string parameters = null
        , LoggingLevel loggingLevel = LoggingLevel.Unknown
        , string applicationNameWithVersion = null
        , string applicationName = null
        , string applicationVersion = null
        , string windowTitle = null
        , Dictionary<string, object> metrics = null
        , IBasicProviderInfo originatingProvider = null
        , string kindRequest = null
        )
        {
            // The static overloads without an execution step all pass a null step on.
            return HandleUnexpectedException(
                owner
                , executionOptions
                , (SqlExecutionStep)null
                , dataContext
                , messageId
                , exceptionRaised
                , askContinue
                , customErrorMessageWithoutCode
                , showErrorToUser
                , parameters
                , loggingLevel
                , applicationNameWithVersion
                , applicationName
                , applicationVersion
                , windowTitle
                , metrics
                , originatingProvider
                , kindRequest
            );
        }

        /// <summary>
        /// Write an exception.
        /// </summary>
        public static bool HandleUnexpectedException(
          GlobalState owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep sqlExecutionStep
        , DataContextBase dataContext
        , Guid? messageId
        , Exception exceptionRaised
        , bool askContinue = false
        , string customErrorMessageWithoutCode = null
        , bool showErrorToUser = true
        , string parameters = null
        , LoggingLevel loggingLevel = LoggingLevel.Unknown
        , string applicationNameWithVersion = null
        , string applicationName = null
        , string applicationVersion = null
        , string windowTitle = null
        , Dictionary<string, object> metrics = null
        , IBasicProviderInfo originatingProvider = null
        , string kindRequest = null
        )
        {
            // The manager is derived from the context; a null context gives a null manager, and
            // the manager-dependent steps are then skipped or replaced by fallbacks.
            var manager =
                dataContext?.GetConnectionManager(owner, executionOptions);

            return HandleUnexpectedException(
                owner
                , executionOptions
                , sqlExecutionStep
                , dataContext
                , manager
                , messageId
                , exceptionRaised
                , askContinue
                , customErrorMessageWithoutCode
                , showErrorToUser
                , parameters
                , loggingLevel
                , applicationNameWithVersion
                , applicationName
                , applicationVersion
                , windowTitle
                , metrics
                , originatingProvider
                , kindRequest
            );
        }

        /// <summary>
        /// Write an exception.
        /// </summary>
        public static bool HandleUnexpectedException(
          GlobalState owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep sqlExecutionStep
        , IProviderManager manager
        , Guid? messageId
        , Exception exceptionRaised
        , bool askContinue = false
        , string customErrorMessageWithoutCode = null
        , bool showErrorToUser = true
        , string parameters = null
        , LoggingLevel loggingLevel = LoggingLevel.Unknown
        , string applicationNameWithVersion = null
        , string applicationName = null
        , string applicationVersion = null
        , string windowTitle = null
        , Dictionary<string, object> metrics = null
        , IBasicProviderInfo originatingProvider = null
        , string kindRequest = null
        )
        {
            // A data context can only be recovered from a ConnectionManager; any other manager
            // implementation yields a null context.
            DataContextBase? dataContext = (manager as ConnectionManager)?.DataContext;

            return HandleUnexpectedException(
                owner
                , executionOptions
                , sqlExecutionStep
                , dataContext
                , manager
                , messageId
                , exceptionRaised
                , askContinue
                , customErrorMessageWithoutCode
                , showErrorToUser
                , parameters
                , loggingLevel
                , applicationNameWithVersion
                , applicationName
                , applicationVersion
                , windowTitle
                , metrics
                , originatingProvider
                , kindRequest
            );
        }

        /// <summary>
        /// Write an exception.
        /// </summary>
        public static bool HandleUnexpectedException(
          GlobalState owner
        , ExecutionOptions executionOptions
        , DataContextBase dataContext
        , IProviderManager manager
        , Guid? messageId
        , Exception exceptionRaised
        , bool askContinue = false
        , string customErrorMessageWithoutCode = null
        , bool showErrorToUser = true
        , string parameters = null
        , LoggingLevel loggingLevel = LoggingLevel.Unknown
        , string applicationNameWithVersion = null
        , string applicationName = null
        , string applicationVersion = null
        , string windowTitle = null
        , Dictionary<string, object> metrics = null
        , IBasicProviderInfo originatingProvider = null
        , string kindRequest = null
        ) {
            // This overload already has both context and manager, so it only adds the null
            // execution step.
            return HandleUnexpectedException(
                owner
                , executionOptions
                , (SqlExecutionStep)null
                , dataContext
                , manager
                , messageId
                , exceptionRaised
                , askContinue
                , customErrorMessageWithoutCode
                , showErrorToUser
                , parameters
                , loggingLevel
                , applicationNameWithVersion
                , applicationName
                , applicationVersion
                , windowTitle
                , metrics
                , originatingProvider
                , kindRequest
                ) ;
        }

        /// <summary>
        /// Write an exception.
        /// </summary>
        public static bool HandleUnexpectedException(
          GlobalState owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep sqlExecutionStep
        , DataContextBase dataContext
        , IProviderManager manager
        , Guid? messageId
        , Exception exceptionRaised
        , bool askContinue = false
        , string customErrorMessageWithoutCode = null
        , bool showErrorToUser = true
        , string parameters = null
        , LoggingLevel loggingLevel = LoggingLevel.Unknown
        , string applicationNameWithVersion = null
        , string applicationName = null
        , string applicationVersion = null
        , string windowTitle = null
        , Dictionary<string, object> metrics = null
        , IBasicProviderInfo originatingProvider = null
        , string kindRequest = null
        )
        {
            // The timestamp is taken before any other work, so TimeOccurredUtc and the dialog
            // reflect when handling began, not when the slow enrichment steps ended.
            var occurredUtc =
                CustomerServiceClientUtility.GetUtcNowCorrected(owner, executionOptions);

            executionOptions.DecorateException(owner, executionOptions, exceptionRaised);

            // Exceptions raised by the pre-emptive loader over the console are never shown to the
            // user, whatever the caller asked. ShownToUser in the logged message then records
            // false.
            if (showErrorToUser &&
                executionOptions.SessionIOOrigin == SessionIOOrigin.LoaderOverConsole
                )
            {
                DraritixTrace.WriteLine(owner, executionOptions
                    , $"Not showing {exceptionRaised.GetMessageCode(owner, executionOptions, exceptionRaised.GetType().Name)} to the user, since it was raised by the pre-emptive loader."
                    , "itgeneuy163"
                    , level: LoggingLevel.Debug
                    , tags: LoggingTags.ExceptionHandlingTags
                    );

                showErrorToUser = false;
            }

            // Extract the stacktraces.
            String allStackTraces =
                exceptionRaised.GetAllStackTraces(owner, executionOptions, true, true, true);

            // Missing application details are filled in this order: name with version built from
            // the given name and version, else from Application, else a placeholder. For example,
            // name "Reports" with version "2.1" and no name with version gives "Reports 2.1".
            if (string.IsNullOrEmpty(applicationNameWithVersion) ||
                string.IsNullOrEmpty(applicationName) ||
                string.IsNullOrEmpty(applicationVersion))
            {
                string _lastApplicationName =
                    Application.GetApplicationName(owner, executionOptions, false, null);

                string _lastApplicationVersion =
                    Application.GetApplicationVersion(owner, executionOptions, false, null);

                if (string.IsNullOrEmpty(applicationNameWithVersion))
                {
                    if (!string.IsNullOrEmpty(applicationName) &&
                        !string.IsNullOrEmpty(applicationVersion))
                    {
                        applicationNameWithVersion = String.Concat(applicationName, " ", applicationVersion);
                    }
                    else
                    {
                        // The combined value is only fetched from Application when both the
                        // current name and version are available; otherwise the placeholder below
                        // is used.
                        if (!string.IsNullOrEmpty(_lastApplicationName) &&
                            !string.IsNullOrEmpty(Application.GetApplicationVersion(owner, executionOptions, false, null)))
                        {
                            try
                            {
                                applicationNameWithVersion =
                                Application.GetApplicationNameWithVersion(owner, executionOptions, true, null);
                            }
                            catch (Exception _ex)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions
                                    , $"Could not set GUI module with version due to {_ex}"
                                    , "itgeneuy016"
                                    , level: LoggingLevel.Warning
                                    , tags: LoggingTags.ExceptionHandlingTags
                                    );

                                // Internal failures during handling are stored in the exception's
                                // own Data under draritix-error-internal-error keys. That data is
                                // copied into the logged metrics further down.
                                exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-error-internal-error-10a", _ex.ToString());
                            }
                        }
                        else
                        {
                            DraritixTrace.WriteLine(owner, executionOptions
                                , $"Could not set determine GUI module name and version due to missing values."
                                , "itgeneuy017"
                                , level: LoggingLevel.Warning
                                , tags: LoggingTags.ExceptionHandlingTags
                            );

                            applicationNameWithVersion = "UNDEFNV-HandleUnexpectedException";
                        }
                    }
                }

                // A missing name or version is taken from Application's current value, or else set
                // to a placeholder naming this method.
                if (string.IsNullOrEmpty(applicationName))
                {
                    if (!string.IsNullOrEmpty(_lastApplicationName))
                    {
                        try
                        {
                            applicationName =
                                _lastApplicationName;
                        }
                        catch (Exception _ex)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions
                                , $"Could not set GUI module name due to {_ex}"
                                , "itgeneuy018"
                                , level: LoggingLevel.Warning
                                , tags: LoggingTags.ExceptionHandlingTags
                            );

                            exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-error-internal-error-10b", _ex.ToString());
                        }
                    }
                    else
                    {
                        applicationName = "UNDEFN-HandleUnexpectedException";

                        DraritixTrace.WriteLine(owner, executionOptions
                            , $"Could not set GUI module name due to missing value."
                            , "itgeneuy019"
                            , level: LoggingLevel.Warning
                            , tags: LoggingTags.ExceptionHandlingTags
                        );
                    }
                }

                if (string.IsNullOrEmpty(applicationVersion))
                {
                    if (!string.IsNullOrEmpty(_lastApplicationVersion))
                    {
                        try
                        {
                            applicationVersion =
                                _lastApplicationVersion;
                        }
                        catch (Exception _ex)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions
                                , $"Could not set GUI module version due to {_ex}"
                                , "itgeneuy020"
                                , level: LoggingLevel.Warning
                                , tags: LoggingTags.ExceptionHandlingTags
                            );

                            exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-error-internal-error-10c", _ex.ToString());
                        }
                    }
                    else
                    {
                        applicationVersion = "UNDEFV-HandleUnexpectedException";

                        DraritixTrace.WriteLine(owner, executionOptions
                            , $"Could not set GUI module version due to missing value."
                            , "itgeneuy021"
                            , level: LoggingLevel.Warning
                            , tags: LoggingTags.ExceptionHandlingTags
                        );
                    }
                }
            }

            // Possible look for known exception and display them 
            // with a generic message for the end-user.
            var validationEx = exceptionRaised as ValidationException;

            // The two listed license message codes skip all tracing in this block; they are still
            // logged and possibly shown below.
            if (!(validationEx != null && (validationEx.MessageCode == "itgenlic125" || validationEx.MessageCode == "itgenlic715")))
            {
                // License exceptions, and calls whose caller-given level is Audit or License, get
                // only a license trace. This is the only place the caller's loggingLevel is used,
                // since it is overwritten from the exception further down.
                if (exceptionRaised is DraritixLicenceException ||
                    loggingLevel == LoggingLevel.Audit ||
                    loggingLevel == LoggingLevel.License
                    )
                {
                    TraceLicenseMessage(owner, executionOptions, exceptionRaised, showErrorToUser, loggingLevel);
                }
                else
                {
                    // Exceptions without a validation code are identified by type name and
                    // HResult. For example, an InvalidOperationException gives
                    // "InvalidOperationException.-2146233079".
                    string messageCode =
                        validationEx != null ?
                        validationEx.MessageCode :
                        $"{exceptionRaised.GetType().Name}.{exceptionRaised.HResult}";

                    DraritixTrace.WriteLine(owner, executionOptions
                        , $"*** Process {exceptionRaised.GetType().Name} '{messageCode}', show to user is {showErrorToUser}. ***"
                        , "itgeneuy023"
                        , level: LoggingLevel.Error
                        , tags: LoggingTags.ExceptionHandlingTags
                        );

                    // Non-validation exceptions have their data traced, minus trace-cache keys,
                    // and then their stacks. Validation exceptions get only the stack trace, and
                    // only when their code is not in the no-stack-data set.
                    ValidationException? valEx = exceptionRaised as ValidationException;

                    Dictionary<string, object>? data;

                    if (valEx == null)
                    {
                        data =
                            ((Dictionary<string, object>)exceptionRaised
                                .GetAllDataAsDictionary(owner, executionOptions))
                                .Where(_entry =>
                                    !TraceUtility.IsTraceCacheDataKey(_entry.Key))
                                .ToDictionary(_entry => _entry.Key, _entry => _entry.Value);

                        DraritixTrace.WriteLine(owner, executionOptions
                            , data.ToFormattedList("{0}='{1}'", Environment.NewLine)
                            , "itgeneuy024"
                            , level: LoggingLevel.Error
                            , tags: LoggingTags.ExceptionHandlingTags
                        );

                        DraritixTrace.WriteLine(owner, executionOptions
                            , "Stack traces of the exception reported directly before this record."
                            , "itgeneuy146"
                            , level: LoggingLevel.Error
                            , tags: LoggingTags.ExceptionHandlingTags
                            , parameter2: allStackTraces
                            );
                    }
                    else if (!IsMessageCodeWithNoStackDataLogging(owner, executionOptions, valEx, valEx.MessageCode))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions
                            , "Stack traces of the exception reported directly before this record."
                            , "itgeneuy025"
                            , level: LoggingLevel.Error
                            , tags: LoggingTags.ExceptionHandlingTags
                            , parameter2: allStackTraces);
                    }
                }
            }

            // Check for ignorable exceptions such as thead abortion.
            bool toReturn = false;

            // Thread aborts, app-domain unloads and cases ErrorUtility flags end handling here
            // with false. Nothing is logged or shown, but the first-chance record is still reset.
            if (ShouldTerminateHandlingOfException(
              owner
            , executionOptions
            , exceptionRaised))
            {
                ErrorToTrace.ResetFirstChanceException(owner, executionOptions);

                return toReturn;
            }

            // Memory is measured before and after a normal collection and after a compacting one.
            // The exception is then wrapped in a plain Exception carrying a readable message, with
            // the original kept as inner exception.
            if (exceptionRaised is OutOfMemoryException)
            {
                long _memoryUsedBeforeCollection = GC.GetTotalMemory(false);
                GC.Collect();
                GC.WaitForPendingFinalizers();
                long _memoryUsedAfterNormalCollection = GC.GetTotalMemory(false);

                // CompactOnce applies to the next blocking full collection only; the runtime then
                // resets the mode to default.
                GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                GC.Collect();
                GC.WaitForPendingFinalizers();
                long _memoryUsedAfterFullCollection = GC.GetTotalMemory(false);

                // The message is translated only when a manager exists. Otherwise a fixed English
                // text is used, so this path does not depend on the translations being available.
                exceptionRaised = new Exception(
                    manager != null ?
                    ((ITranslator)Helpers.Translations)
                        .GetTranslationOfKey(
                            owner
                            , executionOptions
                            , "fenladex_outofmemoryexception")
                    :
                    "Application is using more memory than available. Restarting the application, use 64-bit Windows and Office or making more memory available might resolve this problem."
                    , exceptionRaised
                    );

                // The three sizes are formatted with N0 and so carry group separators from the
                // current culture, for example 1234567 becomes "1,234,567".
                exceptionRaised
                    .Data
                    .AddOrKeepUntyped(owner, executionOptions, "draritix-error-memory-used-before-gc-bytes", "{0:N0}".FormatSafe(_memoryUsedBeforeCollection));

                exceptionRaised
                    .Data
                    .AddOrKeepUntyped(owner, executionOptions, "draritix-error-memory-used-after-normal-gc-bytes", "{0:N0}".FormatSafe(_memoryUsedAfterNormalCollection));

                exceptionRaised
                    .Data
                    .AddOrKeepUntyped(owner, executionOptions, "draritix-error-memory-used-after-full-gc-bytes", "{0:N0}".FormatSafe(_memoryUsedAfterFullCollection));

            }

            // The unwrap step overwrites validationEx, so a validation exception nested inside a
            // system exception counts from here on. The licence result is discarded.
            UnwrapNestedExceptions(
                owner,
                executionOptions,
                manager,
                exceptionRaised,
                out validationEx,
                out OutOfMemoryException? outOfMemoryException,
                out DraritixLicenceException _,
                out TypeInitializationException? typeInitializationException,
                out ReflectionTypeLoadException? reflectionTypeLoadException,
                out FILE::FileNotFoundException? fileNotFoundException,
                out NullReferenceException? nullReferenceException);

            // From here the level comes from the possibly replaced exception; the caller's
            // loggingLevel no longer counts.
            loggingLevel =
                exceptionRaised
                    .GetLoggingLevel(owner, executionOptions);

            // Passed by ref, so ErrorUtility may replace exceptionRaised with a different
            // exception.
            ErrorUtility
                .CorrectForOutOfResources(owner, executionOptions, manager, ref exceptionRaised);

            string? draretro = DraretroUtility.GetDraretro(owner, executionOptions);
            // The Iuid here is resolved without a manager, unlike the GetUserMessages and metrics
            // paths.
            string? iuid = IuidUtility.GetIuid(owner, executionOptions, sqlExecutionStep, null, draretro);

            // The trace cache is only attached when not inside the Draritix network.
            if (!IsWithinDraritixNetworkCached(owner, executionOptions, manager, draretro, iuid))
            {
                TraceUtility.AddTraceCache(
                    owner
                    , executionOptions
                    , exceptionRaised
                    );
            }

            // A missing file is reported with its file name in a new outer exception. The loader's
            // fusion log is added to the outer exception's data.
            if (fileNotFoundException != null)
            {
                // Prefer custom error message.
                exceptionRaised = new Exception(
                    $@"Can not find file '{fileNotFoundException.FileName}'."
                    , exceptionRaised);

                exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-error-fusion-log", fileNotFoundException.FusionLog);
            }

            // This runs after the file-not-found wrapping, so when both were found the type
            // initializer's inner exception replaces that wrapper.
            if (typeInitializationException != null)
            {
                if (typeInitializationException.InnerException != null)

                { exceptionRaised = typeInitializationException.InnerException; }
            }

            // Loader exceptions from a ReflectionTypeLoadException are not in the normal stack
            // text. Their messages and stack traces are appended to allStackTraces as numbered
            // sections, for example #1 and #2 for two loader failures.
            if (reflectionTypeLoadException != null)
            {
                DraritixTrace.WriteLine(owner, executionOptions
                    , "Extract loader errors from reflection type load exception."
                    , "itgeneuy026"
                    , level: LoggingLevel.Debug
                    , tags: LoggingTags.ExceptionHandlingTags
                    );

                StringBuilder reflectionTypeLoaderMessages =
                    new StringBuilder(128);

                Int32 loaderCount = 0;

                foreach (Exception? _loaderEx in reflectionTypeLoadException.LoaderExceptions)
                {
                    loaderCount++;
                    reflectionTypeLoaderMessages.AppendLine();
                    reflectionTypeLoaderMessages.AppendFormat("Messages of loader exception #{0:N0}: ", loaderCount);
                    reflectionTypeLoaderMessages.AppendLine(
                        _loaderEx
                            .GetAllMessages(owner, executionOptions)
                    );

                    reflectionTypeLoaderMessages.AppendLine();
                    reflectionTypeLoaderMessages.AppendFormat("Stack trace of loader exception #{0:N0}: ", loaderCount);
                    reflectionTypeLoaderMessages.AppendLine(_loaderEx
                        ?.GetAllStackTraces(owner, executionOptions, true, true, true)
                    );
                }

                String reflectionTypeLoaderUserMessages =
                    reflectionTypeLoaderMessages.ToString();

                // As with out-of-memory, the section header is only translated when a manager
                // exists; otherwise it is the fixed text "Faulting references:".
                String? kindOsError =
                    manager != null ?
                        ((ITranslator)Helpers.Translations)
                            .GetTranslationOfKey(
                                owner, executionOptions, "fenladex_faulting_references") +
                        ((ITranslator)Helpers.Translations)
                            .GetTranslationOfKey(
                                owner
                                , executionOptions
                                , "fenladex_colon_as_separator")
                    :
                        "Faulting references:"
                    ;

                allStackTraces = $"{allStackTraces}{Environment.NewLine}{Environment.NewLine}{kindOsError}{Environment.NewLine}{reflectionTypeLoaderUserMessages}";
            }

            // Provider properties come from the provider that originated the error when it is a
            // data provider; otherwise from the manager's active connection provider. At most one
            // of them adds them.
            IConnectionDataProvider? connectionDataProvider = manager?.ActiveConnectionProvider;
            IDataProvider? originatingDataProvider =
                originatingProvider as IDataProvider;

            if (originatingDataProvider != null)
            {
                originatingDataProvider.AddProviderPropertiesToException(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    ,null
                    , exceptionRaised
                    );
            }
            else if (connectionDataProvider != null)
            {
                ((IDataProvider)connectionDataProvider).AddProviderPropertiesToException(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    ,null
                    , exceptionRaised
                    );
            }
            
            // Each non-empty support-person setting is copied into the exception data. The gender
            // value "X" is left out.
            String? settingsPersonFirstName = ErrorConstants.SettingsPersonFirstName;

            if (!string.IsNullOrEmpty(settingsPersonFirstName))
            {
                exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-support-person-first-name", settingsPersonFirstName);
            }

            String? settingsPersonLastName =
                ErrorConstants.SettingsPersonLastName;

            if (!string.IsNullOrEmpty(settingsPersonLastName))
            {
                exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-support-person-last-name", settingsPersonLastName);
            }

            String? settingsPersonEmployer =
                ErrorConstants.SettingsPersonEmployer;

            if (!string.IsNullOrEmpty(settingsPersonEmployer))
            {
                exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-support-company-name", settingsPersonEmployer);
            }

            String? settingsPersonWorkPhoneNumber =
                ErrorConstants.SettingsPersonPhoneWorkNumber;

            if (!string.IsNullOrEmpty(settingsPersonWorkPhoneNumber))
            {
                exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-support-person-phone-work", settingsPersonWorkPhoneNumber);
            }

            String? settingsLastLanguage =
                ErrorConstants.SettingsLastLanguage;

            if (!string.IsNullOrEmpty(settingsLastLanguage))
            {
                exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-support-person-language-code", settingsLastLanguage);
            }

            String? settingsPersonSkypeNumber =
                ErrorConstants.SettingsPersonPhoneSkype;

            if (!string.IsNullOrEmpty(settingsPersonSkypeNumber))
            {
                exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-support-person-phone-skype", settingsPersonSkypeNumber);
            }

            String? settingsPersonEmailAddress =
                ErrorConstants.SettingsPersonEmailAddress;

            if (!string.IsNullOrEmpty(settingsPersonEmailAddress))
            {
                exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-support-person-email-address", settingsPersonEmailAddress);
            }

            String? settingsGender =
                ErrorConstants.SettingsPersonGender;

            if (!string.IsNullOrEmpty(settingsGender) && settingsGender != "X")
            {
                exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-support-person-gender", settingsGender);
            }

            String? _errorSql = null;

            // SQL statement, SQL fragment, parameters, web flag and GUI action are read from data
            // on the exception chain. Each read has its own catch, so one failing lookup only adds
            // an internal-error entry and the next lookups still run.
            try
            {
                _errorSql = exceptionRaised.GetAllExceptionData(
                    "draritix-exception-sql-statement",
                    false);
            }
            catch (Exception _ex)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    "Could not write determine SQL statement due to {0}".FormatSafe(_ex),
                    "itgeneuy027",
                    level: LoggingLevel.Warning,
                    tags: LoggingTags.ExceptionHandlingTags
                    );

                exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-error-internal-error-2", _ex.ToString());
            }

            String? _errorSqlFragment = null;

            try
            {
                _errorSqlFragment =
                    exceptionRaised.GetAllExceptionData(
                        "draritix-exception-sql-fragment",
                        false);
            }
            catch (Exception _ex)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    "Could not write determine SQL fragment due to {0}".FormatSafe(_ex),
                    "itgeneuy028",
                    level: LoggingLevel.Warning,
                    tags: LoggingTags.ExceptionHandlingTags
                    );

                exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-error-internal-error-2b", _ex.ToString());
            }

            // Parameters given by the caller take precedence; the exception data is only consulted
            // when they are null or empty.
            string parametersFull = parameters;

            if (string.IsNullOrEmpty(parametersFull))
            {
                try
                {
                    parametersFull = exceptionRaised.GetAllExceptionData("draritix-exception-sql-parameters", false);
                }
                catch (Exception ex)
                {
                    DraritixTrace.WriteLine(owner, executionOptions
                        , "Could not determine SQL parameters due to {0}".FormatSafe(ex)
                        , "itgeneuy029"
                        , level: LoggingLevel.Warning
                        , tags: LoggingTags.ExceptionHandlingTags
                        );

                    exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-error-internal-error-3", ex.ToString());
                }
            }

            // knowsSql ends up false whenever the statement was not in the exception data, even
            // when the provider's last SQL is used below. The dialog receives this flag to tell
            // the two cases apart.
            var knowsSql = true;

            if (string.IsNullOrEmpty(_errorSql))
            {
                try
                {
                    if (manager != null)
                    {
                        // The last SQL comes from the active provider, or else from the SQL engine
                        // of a ConnectionManager; without a manager it stays empty.
                        if (manager.ActiveConnectionProvider != null)
                        {
                            _errorSql = ((IDataProvider)manager.ActiveConnectionProvider).LastActionSql.TrimAllWhitespaces();
                        }
                        else if (manager is ConnectionManager providerManagerWrapper)
                        {
                            _errorSql = providerManagerWrapper.SqlEngine?.LastSqlStatement;
                        }
                        else
                        {
                            _errorSql = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    DraritixTrace.WriteLine(owner, executionOptions
                        , "Could not determine SQL due to {0}".FormatSafe(ex)
                        , "itgeneuy030"
                        , level: LoggingLevel.Warning
                        , tags: LoggingTags.ExceptionHandlingTags
                        );

                    exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-error-internal-error-3b", ex.ToString());
                }

                knowsSql = false;
            }

            bool _errorShownOverWeb = false;

            try
            {
                _errorShownOverWeb = !string.IsNullOrEmpty(
                    exceptionRaised.GetAllExceptionData(
                        "draritix-exception-over-web-service",
                        false));
            }
            catch (Exception _ex)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    "Could not determine web service indicator due to {0}".FormatSafe(_ex),
                    "itgeneuy031",
                    level: LoggingLevel.Warning,
                    tags: LoggingTags.ExceptionHandlingTags
                    );

                exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-error-internal-error-4", _ex.ToString());
            }

            String? _errorGuiAction =
                null;

            try
            {
                _errorGuiAction = exceptionRaised.GetAllExceptionData(
                    "draritix-exception-gui-action", false);
            }
            catch (Exception _ex)
            {
                DraritixTrace.WriteLine(owner, executionOptions
                    , "Could not determine GUI action due to {0}".FormatSafe(_ex)
                    , "itgeneuy033"
                    , level: LoggingLevel.Warning
                    , tags: LoggingTags.ExceptionHandlingTags
                    );

                exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-error-internal-error-4c", _ex.ToString());
            }

            // Natural key and partition are resolved from the exception at this point, after all
            // replacements above.
            string _naturalKey = GetNaturalKey(owner, executionOptions, exceptionRaised);
            string _naturalKeyPartition =
                DataBasicUtility.ConvertToString(owner, executionOptions, exceptionRaised.Data["draritix-exception-partition"]);
            String? _tableCode = null;
            String? _referenceKey = null;
            // "itgeneuy097" is the code used when the exception has no message code of its own.
            String? _errorCode = exceptionRaised.GetMessageCode(owner, executionOptions, "itgeneuy097");
            String customErrorMessageWithoutCodeActual = customErrorMessageWithoutCode;

            // Without a caller message, one is derived from the exception, its natural key,
            // partition and stacks. A caller message gets the partition appended once: "Failed"
            // with partition "P1" becomes "Failed (P1)", while a message already ending in " (P1)"
            // is kept.
            if (String.IsNullOrEmpty(customErrorMessageWithoutCode))
            {
                customErrorMessageWithoutCodeActual =
                    GetCustomErrorMessageFromException(
                        owner
                        , executionOptions
                        , manager
                        , exceptionRaised
                        , _naturalKey
                        , _naturalKeyPartition
                        , allStackTraces
                        , false
                        , true
                        , false
                        , false
                    );
            }
            else
            {
                if (!string.IsNullOrEmpty(_naturalKeyPartition))
                {
                    String naturalKeyPartitionAddition =
                        $" ({_naturalKeyPartition})";

                    if (!customErrorMessageWithoutCode.EndsWith(naturalKeyPartitionAddition))
                    {
                        customErrorMessageWithoutCodeActual +=
                            naturalKeyPartitionAddition;
                    }
                }
            }

            // The kind of request is derived from the exception when the caller gave none, and is
            // appended to the logged user message further down.
            if (string.IsNullOrEmpty(kindRequest))
            {
                kindRequest = GetKindRequest(owner, executionOptions, manager, exceptionRaised);
            }

            string _loggingProviderName =
                exceptionRaised.Data["draritix-exception-over-web-provider-name"] as string
                ;

            Guid? _loggingProviderObjectId =
                exceptionRaised.Data["draritix-exception-over-web-provider-object-id"] as Guid?;

            // The provider name is validated for all exceptions except system exceptions, which
            // are checked only for code itgenkpr001. A failed check throws itgeneuy051 out of the
            // handler, so nothing is logged or shown.
            if (!(exceptionRaised is DraritixSystemException systemException) ||
                systemException.MessageCode == "itgenkpr001")
            {
                try
                {
                    KnownProviders.CheckProviderNameValid(
                        owner
                        , executionOptions
                        , _loggingProviderName
                        , true
                        );
                }
                catch (Exception ex)
                {
                    throw new DraritixSystemException(
                        owner
                        , executionOptions
                        , "itgeneuy051"
                        , ((ITranslator)Helpers.Translations)
                            .GetTranslationOfKey(
                                owner
                                , executionOptions
                                , "fenladex_euy051_msg_par1")
                            .FormatSafe(_loggingProviderName)
                        , null
                        , null
                        , null
                        , ex);
                }
            }

            try
            {
                // Remote user and database details are recorded only while a provider is active.
                // Platform user properties are added under the "draritix-platform-user-" prefix
                // whenever a manager exists.
                if (manager != null)
                {
                    IConnectionDataProvider _provider =
                        manager.ActiveConnectionProvider;

                    if (_provider != null)
                    {
                        IDataProvider _dataProvider =
                            (IDataProvider)_provider;

                        UserInformation? _theUserOnRemoteService =
                            _dataProvider.GetUserInformation(owner, executionOptions);

                        if (!string.IsNullOrEmpty(_dataProvider.GetDatabaseVersion(owner, executionOptions)))
                        {
                            exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-error-database-version", _dataProvider.GetDatabaseVersion(owner, executionOptions));
                        }

                        if (!string.IsNullOrEmpty(_theUserOnRemoteService?.LogOnCode))
                        {
                            exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-error-user-log on-code", _theUserOnRemoteService?.LogOnCode);
                        }

                        if (!string.IsNullOrEmpty(_theUserOnRemoteService?.FullName))
                        {
                            exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-error-user-full-name", _theUserOnRemoteService?.FullName);
                        }

                        if (!string.IsNullOrEmpty(_theUserOnRemoteService?.EmailAddress))
                        {
                            exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-error-user-email-address", _theUserOnRemoteService?.EmailAddress);
                        }

                        if (!string.IsNullOrEmpty(_theUserOnRemoteService?.PhoneNumber))
                        {
                            exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-error-user-phone-number", _theUserOnRemoteService?.PhoneNumber);
                        }
                    }

                    UserInformation? _theUser =
                        manager.GetPlatformUserInfo(owner, executionOptions);

                    if (_theUser != null)
                    {
                        _theUser.AddExceptionProperties(owner, executionOptions, exceptionRaised, "draritix-platform-user-");
                    }
                }
            }
            catch (Exception _ex)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    "Could not determine information due to {0}.".FormatSafe(_ex),
                    "itgeneuy034",
                    level: LoggingLevel.Warning,
                    tags: LoggingTags.ExceptionHandlingTags
                    );

                exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-error-internal-error-6", _ex.ToString());
            }

            try
            {
                // Writing to the event log must not stop handling; a failure is traced and stored
                // in the exception data.
                ErrorUtility
                    .WriteExceptionToEventLog(
                        owner
                        , executionOptions
                        , manager
                        , exceptionRaised
                        , loggingLevel
                        , applicationNameWithVersion
                        , false
                        );
            }
            catch (Exception _ex)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    "Could not write exception to event log due to {0}.".FormatSafe(_ex),
                    "itgeneuy035",
                    level: LoggingLevel.Warning,
                    tags: LoggingTags.ExceptionHandlingTags
                    );

                exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-error-internal-error-1", _ex.ToString());
            }

            // A non-empty name with version is remembered in static fields for later calls and for
            // GetUserMessages. An empty one takes all three remembered values. The statics are
            // updated before the checks below, which can throw itgeneuy015 or itgeneuy014 out of
            // the handler.
            if (string.IsNullOrEmpty(applicationNameWithVersion))
            {
                applicationNameWithVersion =
                    LastApplicationNameWithVersionNonNull;

                applicationName = LastApplicationNameNonNull;
                applicationVersion = LastApplicationVersionNonNull;
            }
            else
            {
                LastApplicationNameWithVersionNonNull =
                    applicationNameWithVersion;

                LastApplicationNameNonNull =
                    applicationName;

                LastApplicationVersionNonNull =
                    applicationVersion;

                if (string.IsNullOrEmpty(applicationName))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgeneuy015",
                        "Missing application name.");
                }

                if (string.IsNullOrEmpty(applicationVersion))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgeneuy014",
                        "Missing application version.");
                }
            }

            // A caller-supplied metrics dictionary is filled in place; otherwise a new one is
            // sized to the exception's data count.
            if (metrics == null)
            {
                metrics =
                    new Dictionary<string, object>(exceptionRaised.Data.Count);
            }

            // Only the outer exception's own data is copied (includeInherited false). Entries are
            // skipped when the key is null, of a non-serializable type, empty as a string, or
            // listed in NeverLoggedParameterCodes.
            IDictionary exceptionData =
                (Dictionary<String, Object>)
                    exceptionRaised.GetAllDataAsDictionary(
                    owner
                    , executionOptions
                    , includeInherited: false);

            if (exceptionData != null)
            {
                foreach (DictionaryEntry _entry in exceptionData)
                {
                    Object _key = _entry.Key;
                    Object _value = _entry.Value;

                    if (_key == null || !Draritix.Basics.ExtensionMethods.IsSerializable(_key.GetType()))
                    {
                        continue;
                    }

                    var stringKey = _key.ToString();

                    if (string.IsNullOrEmpty(stringKey))
                    {
                        continue;
                    }

                    if (IsExceptionDataKeyExcludeable(stringKey))
                    {
                        continue;
                    }

                    metrics
                        .AddSafe(
                            owner
                            , executionOptions
                            , stringKey
                            , _value
                            );
                }
            }

            System.Net.IPAddress? guiIpV6AddressExternal = null;
            
            try
            {
                // TryParse leaves the address null when the data is missing or unparsable. An IPv4
                // value is then converted to its IPv4-mapped IPv6 form.
                System.Net.IPAddress.TryParse(exceptionRaised
                        .GetAllExceptionData(
                            "draritix-exception-gui-ip-address-external"
                            , false)
                    , out guiIpV6AddressExternal
                    ) ;

                guiIpV6AddressExternal =
                    guiIpV6AddressExternal?.MapToIPv6();

            }
            catch(Exception _e)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    "Could not determine GUI IP address external due to {0}".FormatSafe(_e),
                    "itgeneuy032",
                    level: LoggingLevel.Warning,
                    tags: LoggingTags.ExceptionHandlingTags
                ) ;

                exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-error-internal-error-4b", _e.ToString()) ;

            }

            // When the exception data gives no address, the address from the execution options is
            // used, and after that the user's external address.
            if (guiIpV6AddressExternal == null)
            {
                guiIpV6AddressExternal =
                    executionOptions
                        .GuiExternalIpV6Address
                        ;
            }

            if (guiIpV6AddressExternal == null)
            {
                guiIpV6AddressExternal =
                    BaseSystemHelper
                        .GetIpV6AddressUserExternal(
                            owner
                            , executionOptions
                            , manager
                            , draretro
                            , iuid)
                        ;
            }

            var guiIpV6AddressInternal = BaseSystemHelper
                .GetIpV6AddressUserInternal(
                    owner
                    , executionOptions
                    , manager)
                ;

            var ipDeviceExternal =
                BaseSystemHelper
                    .GetIpV6AddressDeviceExternal(
                        owner
                        , executionOptions
                        , manager
                        , draretro
                        , iuid)
                    ;

            String guiMachineName;
            UInt16? guiIpV6DevicePortExternal;

            // These branches set the final external GUI address. A GUI address in the execution
            // options brings its port and becomes the machine name; otherwise the device's
            // external address is used with no port and the local full machine name.
            if (executionOptions.GuiExternalIpV6Address != null)
            {
                guiIpV6AddressExternal =
                    executionOptions
                        .GuiExternalIpV6Address;

                guiIpV6DevicePortExternal =
                    executionOptions
                        .GuiExternalIpV6Port
                        ;

                guiMachineName =
                    executionOptions
                        .GuiExternalIpV6Address
                        .GetDatabaseString(false);
            }
            else
            {
                guiIpV6AddressExternal =
                    BaseSystemHelper
                        .GetIpV6AddressDeviceExternal(
                            owner
                            , executionOptions
                            , manager
                            , draretro
                            , iuid)
                        ;

                guiIpV6DevicePortExternal =
                    null;

                guiMachineName =
                    DeviceInfoUtility
                        .MachineNameFull;
            }

            String guiModuleWithVersion;
            String guiModuleName;
            String guiModuleVersion;

            // Module name and version come from the execution options when set, with Application
            // filling whichever is missing. For example, module "Mod" without a version and
            // Application version "3.1" gives "Mod 3.1".
            if (!string.IsNullOrEmpty(executionOptions.GuiModuleName) &&
                !string.IsNullOrEmpty(executionOptions.GuiModuleVersion))
            {
                guiModuleWithVersion =
                    String.Concat(executionOptions.GuiModuleName, " ", executionOptions.GuiModuleVersion);

                guiModuleName =
                    executionOptions.GuiModuleName;

                guiModuleVersion =
                    executionOptions.GuiModuleVersion;
            }
            else if (!string.IsNullOrEmpty(executionOptions.GuiModuleName))
            {
                guiModuleVersion =
                    Application.GetApplicationVersion(owner, executionOptions, false, null);

                guiModuleName =
                    executionOptions.GuiModuleName;

                guiModuleWithVersion =
                    String.Concat(guiModuleName, " ", guiModuleVersion);
            }
            else if (!string.IsNullOrEmpty(executionOptions.GuiModuleVersion))
            {
                string guiModuleNameLocal =
                    Application.GetApplicationName(owner, executionOptions, false, null);

                guiModuleWithVersion =
                    String.Concat(guiModuleNameLocal, " ", executionOptions.GuiModuleVersion);

                guiModuleName =
                    guiModuleNameLocal;

                guiModuleVersion =
                    executionOptions.GuiModuleVersion;
            }
            else
            {
                guiModuleWithVersion =
                    Application.GetApplicationNameWithVersion(owner, executionOptions, true, null);

                guiModuleName =
                    Application.GetApplicationName(owner, executionOptions, false, null);

                guiModuleVersion =
                    Application.GetApplicationVersion(owner, executionOptions, false, null);
            }

            String guiOsUser;

            // The OS user from the execution options wins; otherwise the local logon with domain
            // is used when accessible.
            if (!string.IsNullOrEmpty(executionOptions.GuiOsUser))
            {
                guiOsUser =
                        executionOptions.GuiOsUser
                        ;
            }
            else
            {
                guiOsUser =
                        DeviceInfoUtility
                        .GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions)
                        ;
            }

            // The GUI action comes from the exception data, then the execution options, then the
            // manager, and finally the literal "HandleUnexpectedException".
            if (string.IsNullOrEmpty(_errorGuiAction))
            {
                if (!string.IsNullOrEmpty(executionOptions.GuiAction))
                {
                    _errorGuiAction =
                        executionOptions.GuiAction
                        ;
                }
                else if (!string.IsNullOrEmpty(manager?.LoggingGuiAction))
                {
                    _errorGuiAction =
                        manager?.LoggingGuiAction
                        ;
                }
                else
                {
                    _errorGuiAction =
                        "HandleUnexpectedException"
                        ;
                }
            }

            string? sessionIdLocal;
            DateTime? loggedOnTime;
            string? billingId;
            string? billingPoolIdentityId;
            string? billingReference;
            string? poolIdentity;
            Guid? partyUid;

            // Session, logon time, billing and pool identity need a manager. Without one, only the
            // session is looked up, from the global state or a default, and the rest start as
            // null.
            if (manager != null)
            {
                sessionIdLocal = manager.SessionId;
                loggedOnTime = manager.LastAuthenticatedTimeUtc;
                billingId = manager.GetBillingId(owner, executionOptions);
                billingPoolIdentityId = manager.GetBillingPoolIdentityId(owner, executionOptions);
                billingReference = manager.GetBillingReference(owner, executionOptions);
                // A pool identity carried by a validation exception wins over the manager's.
                poolIdentity =
                    !string.IsNullOrEmpty(validationEx?.PoolIdentityId) ?
                        validationEx?.PoolIdentityId
                        : manager.GetPoolIdentity(owner, executionOptions)
                        ;

                // Party UID precedence: the validation exception, then the execution options, then
                // the manager.
                partyUid =
                    validationEx?.PartyUid ??
                    executionOptions.PartyUid ??
                    manager.GetPartyUid(owner, executionOptions);
            }
            else
            {
                try
                {
                    sessionIdLocal = Helpers.State.SessionId;
                }
                catch (Exception)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        "Could not retrieve session ID from this request.",
                        "itgeneuy036",
                        level: LoggingLevel.Warning,
                        tags: LoggingTags.ExceptionHandlingTags
                        );

                    sessionIdLocal = CustomerServiceClientUtility.DefaultSessionId;
                }

                loggedOnTime = null;
                billingId = null;
                billingPoolIdentityId = null;
                billingReference = null;
                poolIdentity = validationEx?.PoolIdentityId;
                partyUid = validationEx?.PartyUid ?? executionOptions.PartyUid;
            }

            // Empty billing and pool values fall back to the exception data (billing ID only) and
            // then to the execution options. The authenticated pool identity is preferred over the
            // unauthenticated one.
            if (string.IsNullOrEmpty(billingId))
            {
                billingId = exceptionRaised.Data["draritix-billing-id"] as string;
            }

            if (string.IsNullOrEmpty(billingId))
            {
                billingId = executionOptions.BillingId;
            }

            if (string.IsNullOrEmpty(billingPoolIdentityId))
            {
                billingPoolIdentityId = executionOptions.BillingPoolIdentityId;
            }

            if (string.IsNullOrEmpty(billingReference))
            {
                billingReference = executionOptions.BillingReference;
            }

            if (string.IsNullOrEmpty(poolIdentity))
            {
                poolIdentity = executionOptions.PoolIdentityId ?? executionOptions.PoolIdentityIdUnauthenticated;
            }

            // A data container ID sent over the web wins. With a manager, an empty ID is filled
            // from the active provider and then from the default container; without one it may
            // remain null.
            string dataContainerId =
                exceptionRaised.Data["draritix-exception-over-web-data-container-id"] as string;

            if (manager != null && string.IsNullOrEmpty(dataContainerId))
            {
                try
                {
                    dataContainerId =
                        manager.ActiveConnectionProvider?.DataContainerId;
                }
                catch (Exception _ex)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Ignoring exception when trying to get the data container ID from an exception: {_ex}",
                        "itgeneer020",
                        level: LoggingLevel.Warning,
                        tags: null
                        );
                }

                if (string.IsNullOrEmpty(dataContainerId))
                {
                    dataContainerId =
                        DraretroBasicUtility.GetDefaultDataContainerId(owner, executionOptions);
                }
            }

            // A request ID in the execution options wins over one stored in the exception data.
            string? requestId =
                executionOptions.RequestId ??
                exceptionRaised.Data["draritix-exception-request-id"] as string;

            string? providerClientId =
                exceptionRaised.Data["draritix-exception-client-id"] as string;

            // An OAuth-capable originating provider replaces the client ID from the exception
            // data, except for message code itgenlic712. A failure to get it keeps the earlier
            // value.
            if (originatingProvider != null)
            {
                ISupportsOAuth? oAuthProvider =
                    originatingProvider as ISupportsOAuth;

                if (oAuthProvider != null &&
                    _errorCode != "itgenlic712")
                {
                    try
                    {
                        providerClientId = oAuthProvider.GetClientId(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            );
                    }
                    catch (Exception ex)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions
                            , $"Ignoring exception when trying to get the client ID from an exception: {ex}"
                            , "itgeneer021"
                            , level: LoggingLevel.Warning
                            , tags: null
                            );
                    }
                }
            }

            // An explicit message ID wins; otherwise the exception's own UID links the log entry
            // and the dialog.
            Guid messageUid = messageId ?? exceptionRaised.GetUid();

            string? customErrorMessageWithoutCodeActualWithKindRequest;

            // The kind of request is appended after a space only for the logged message. The
            // dialog below gets the message without it.
            if (string.IsNullOrEmpty(kindRequest))
            {
                customErrorMessageWithoutCodeActualWithKindRequest =
                    customErrorMessageWithoutCodeActual;
            }
            else
            {
                customErrorMessageWithoutCodeActualWithKindRequest =
                    customErrorMessageWithoutCodeActual + " " + kindRequest;
            }

            LicenseInfo? lic = LicenseUtility.GetLicenseInfo(
                owner
                , executionOptions
                );

            // Each of these three values is added only when non-empty. The stack trace here is
            // generated with a different last flag than allStackTraces, and is stored alongside
            // it.
            AddLoggingParameterValue(
                owner
                , executionOptions
                , metrics
                , "draritix-error-statement"
                , _errorSql);

            AddLoggingParameterValue(
                owner
                , executionOptions
                , metrics
                , "draritix-error-psql-call-stack"
                , exceptionRaised
                    .GetAllPsqlCallStacks());

            AddLoggingParameterValue(
                owner
                , executionOptions
                , metrics
                , "draritix-error-stack-trace"
                , exceptionRaised
                    .GetAllStackTraces(owner, executionOptions
                    , true
                    , true
                    , false
                    ));

            // Data is the metrics dictionary, not the exception's Data. Entries added to the
            // exception after this point do not reach the logged message.
            CustomerServiceLoggingMessage message =
                new CustomerServiceLoggingMessage()
                {
                    MessageUid = messageUid,

                    ExceptionRaised =
                        exceptionRaised,

                    ApplicationNameVersion =
                        applicationNameWithVersion,

                    GuiModule =
                        guiModuleWithVersion,

                    GuiModuleName =
                        guiModuleName,

                    GuiModuleVersion =
                        guiModuleVersion,

                    ApplicationUser =
                        manager
                        ?.GetApplicationUserInfo(
                            owner
                            , executionOptions
                            )
                        ?.LogOnCode,

                    Data = metrics,

                    GuiAction = _errorGuiAction,

                    GuiIpV6AddressExternal =
                        guiIpV6AddressExternal,

                    GuiIpV6PortExternal =
                        guiIpV6DevicePortExternal,

                    GuiIpV6AddressInternal =
                        guiIpV6AddressInternal,

                    IpV6AddressExternalSender =
                        ipDeviceExternal,

                    IpV6PortExternalSender =
                        null,

                    GuiMachine = guiMachineName,

                    GuiOsUser =
                        guiOsUser,

                    IsApplicationManaged =
                        validationEx != null,

                    LastNK = _naturalKey,

                    Level = loggingLevel,

                    MessageCode = _errorCode,

                    Parameters = parametersFull,

                    Partition = _naturalKeyPartition,

                    ProviderName =
                        _loggingProviderName,

                    RefKey = _referenceKey,
                    RefTableCode = _tableCode,

                    ShownToUser = showErrorToUser,

                    SqlStatement = _errorSql,

                    StackTrace = allStackTraces,

                    TimeOccurredUtc = occurredUtc,

                    UserMessageWithoutCode =
                        customErrorMessageWithoutCodeActualWithKindRequest,

                    WindowTitle = windowTitle,

                    LicenseCode = lic?.LicenseContractCode,
                    LicenseKeyIdentifier = lic?.Id,

                    Draretro = draretro,
                    Iuid = iuid,

                    SessionId = sessionIdLocal,

                    ManagedThreadId =
                        System.Environment.CurrentManagedThreadId,

                    TaskId = Task.CurrentId,

                    LogonTimeUtc = loggedOnTime,

                    DataContainerId = dataContainerId,

                    BillingId = billingId,
                    BillingPoolIdentityId = billingPoolIdentityId,
                    BillingReference = billingReference,
                    PoolIdentity = poolIdentity,
                    PartyUid = partyUid,

                    CallerAction =
                        "HandleUnexpectedException",

                    CallerMachineName =
                        DeviceInfoUtility
                            .MachineNameFull,

                    CallerModule =
                        guiModuleWithVersion,

                    CallerLanguage = null,

                    CallerOsUser =
                    DeviceInfoUtility
                            .UserLogonCodeWithDomain,

                    CallerUser =
                        manager?.GetUserLogOnCode(owner, executionOptions) ??
                            DeviceInfoUtility
                                .UserLogonCodeWithDomain,

                    ProviderObjectId =
                        originatingProvider != null ?
                            originatingProvider.ObjectId :
                            _loggingProviderObjectId,

                    ClientId = providerClientId,

                    RequestId = requestId,

                    TraceId = TraceActivity.GetTraceId(),

                    CallerClientInfo = executionOptions.CallerClientInfo,
                    CallerAudSid = executionOptions.CallerAudSid,
                    CallerSid = executionOptions.CallerSid,
                    CallerPort = executionOptions.CallerPort,
                    CallerContext = executionOptions.CallerContext,
                    CallerClientCharset = executionOptions.CallerClientCharset,
                    CallerClientDriver = executionOptions.CallerClientDriver,
                    CallerClientIdentifier = executionOptions.CallerClientIdentifier,
                    CallerClientVersion = executionOptions.CallerClientVersion,
                    CallerDatabase = executionOptions.CallerDatabase,
                    CallerEvent = executionOptions.CallerEvent,
                    CallerLogonTime = executionOptions.CallerLogonTime,
                    CallerProcess = executionOptions.CallerProcess,
                    CallerProgram = executionOptions.CallerProgram,
                };

            // The user's email address is only attached when no billing, pool or party identifier
            // identifies the caller.
            if (string.IsNullOrEmpty(billingId)
                && string.IsNullOrEmpty(billingPoolIdentityId)
                && string.IsNullOrEmpty(poolIdentity)
                && partyUid == null
            )
            {
                message.UserEmailAddress =
                    executionOptions.UserEmailAddress;
            }

            // The message is recorded in the ring buffer and counters before sending, because
            // PostToCentralLogging clears ExceptionRaised on this same object.
            RegisterLoggingMessageStatistics(owner, executionOptions, sqlExecutionStep, message);

            try
            {
                // A registered callback takes over central logging completely. The internal
                // writer's false result is only traced, and the handler carries on either way.
                if (WriteMessageToCentralLogging != null)
                {
                    WriteMessageToCentralLogging(owner, executionOptions, sqlExecutionStep, dataContext, manager, message);
                }
                else if (!WriteMessageToCentralLoggingInternal(owner, executionOptions, sqlExecutionStep, dataContext, manager, message))
                {
                    DraritixTrace.WriteLine(owner, executionOptions
                        , "Could not register message in central log."
                        , "itgeneer038"
                        , level: LoggingLevel.Warning
                        , tags: null
                        , providerName: message.ProviderName
                        , partition: message.Partition
                        , msgCode: message.MessageCode
                        , parameter1: message.UserMessageWithoutCode
                    );
                }
            }
            catch (Exception ex)
            {
                // Logging failures never escape the handler. The details go to the exception's
                // data, which the dialog below still receives.
                DraritixTrace.WriteLine(owner, executionOptions,
                    "Could not write to central logging due to {0}. Method is {1}.".FormatSafe(
                        ex,
                        WriteMessageToCentralLogging == null ? "static" : WriteMessageToCentralLogging.Method.ToString()),
                    "itgeneuy037",
                    level: LoggingLevel.Warning,
                    tags: null
                );

                exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-error-internal-error-7-stacktrace", ex.GetAllStackTraces(owner, executionOptions, true, true, true));
                exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-error-internal-error-7-msg", ex.GetAllMessages(owner, executionOptions));
            }

            // A dialog needs both the caller's request and a registered handler; otherwise
            // toReturn stays false.
            if (showErrorToUser)
            {
                if (ShowErrorDialog != null)
                {
                    // Thread aborts and cancellations skip the dialog and return false.
                    if (exceptionRaised is ThreadAbortException)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            "Special handling for ThreadAbortException. No message will be shown and any error will be ignored.",
                            "itgeneuy038",
                            level: LoggingLevel.Debug,
                            tags: null
                        );

                        toReturn = false;
                    }
                    else if (ErrorConstants.IsCancellationException(owner, executionOptions, exceptionRaised))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions
                            , $"No message is shown for {exceptionRaised.GetType().Name}: the operation or task was cancelled."
                            , "itgeneuy151"
                            , level: LoggingLevel.Debug
                            , tags: LoggingTags.ExceptionHandlingTags);

                        toReturn = false;
                    }
                    else
                    {
                        // The dialog gets the message without the kind-of-request suffix, and
                        // knowsSql tells it whether the SQL came from the exception itself.
                        ErrorDialogInformation dialogInformation =
                            new ErrorDialogInformation(
                                exceptionRaised,
                                askContinue,
                                customErrorMessageWithoutCodeActual,
                                allStackTraces,
                                _errorSql,
                                knowsSql,
                                _errorShownOverWeb,
                                loggingLevel,
                                _naturalKey,
                                _errorCode,
                                _errorSqlFragment,
                                messageUid,
                                occurredUtc,
                                kindRequest);

                        // The handler's return value becomes the method's result.
                        toReturn =
                            ShowErrorDialog(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                dialogInformation);
                    }
                }
            }

            // Every path that reaches the end resets the first-chance record, as the early
            // termination path does.
            ErrorToTrace.ResetFirstChanceException(owner, executionOptions);

            return toReturn;
        }

        /// <summary>
        /// Check if an ipaddress is local.
        /// </summary>
        private static Boolean IsWithinDraritixNetworkCached(GlobalState owner,
            ExecutionOptions executionOptions,
            IBasicProviderManager manager,
            String draretro,
            String iuid
            )
        {
            // Only a result actually computed with a manager is cached, and it then applies to all
            // later calls for the process lifetime. The two early answers below are evaluated
            // again each time.
            if (isWithinDraritixNetworkWithoutManager.HasValue)
            {
                return isWithinDraritixNetworkWithoutManager.Value;
            }
            else if(TraceUtility.IsOnDeviceWithOwnTraceLogging())
            {
                // A device with its own trace logging always counts as inside the network, so
                // AddTraceCache is skipped for it.
                return true;
            }
            else if (manager == null)
            {
                // Without a manager the network cannot be checked, so the answer is false, which
                // lets the trace cache be attached.
                return false;
            }
            else
            {
                Boolean networkLocal =
                    LicenseUtility.IsWithinDraritixNetwork(
                        owner
                        , executionOptions
                        , manager
                        , draretro
                        , iuid
                        , true
                        , true);

                // The result is also published to TraceUtility so that tracing can act on the same
                // detection.
                isWithinDraritixNetworkWithoutManager =
                    networkLocal;

                TraceUtility.IsWithinDraritixNetworkDetected =
                    networkLocal;

                return networkLocal;
            }
        }

        /// <summary>
        /// Null until a check with a manager completes; read and written only by
        /// IsWithinDraritixNetworkCached.
        /// </summary>
        private static Boolean? isWithinDraritixNetworkWithoutManager =
            null;

        /// <summary>
        /// Two new lines, used to separate messages.
        /// </summary>
        private static readonly String DOUBLE_NEW_LINE =
            System.Environment.NewLine + System.Environment.NewLine;

        /// <summary>
        /// Position in the recent messages buffer to fill next.
        /// </summary>
        private static int recentLoggingMessagesPosToFill = 0;

        /// <summary>
        /// Store the last application name with version.
        /// </summary>
        private static string LastApplicationNameWithVersionNonNull =
            null;

        /// <summary>
        /// Store the last application name.
        /// </summary>
        private static string LastApplicationNameNonNull =
            null;

        /// <summary>
        /// Store the last application version.
        /// </summary>
        private static string LastApplicationVersionNonNull =
            null;

        /// <summary>
        /// Store the number of messages per level per minute.
        /// </summary>
        private static Dictionary<LoggingLevel, Dictionary<string, long>>
            loggingMessageCounterStatistics =
            new Dictionary<LoggingLevel, Dictionary<string, long>>();

        /// <summary>
        /// Recent logging messages to retain. The size need not be constant.
        /// </summary>
        private static CustomerServiceLoggingMessage[] recentLoggingMessages =
                null;

        /// <summary>
        /// Lock for recent messages to provide concurrent access.
        /// </summary>
        private static object recentLoggingMessagesLocker = new object();

        /// <summary>
        /// The size of the recent messages buffer.
        /// </summary>
        private const int
            RECENT_LOGGING_MESSAGES_BUFFER_SIZE_MULTI_USER = 5000;

        /// <summary>
        /// The size of the recent messages buffer.
        /// Less when multi-user since it is client side metrics.
        /// </summary>
        private const int
            RECENT_LOGGING_MESSAGES_BUFFER_SIZE_SINGLE_USER = 500;

        /// <summary>
        /// The size of the recent messages buffer.
        /// </summary>
        private static int? recentLoggingMessagesBufferSize = null;

        /// <summary>
        /// Message codes for which stack and data are not logged.
        /// </summary>
        private static HashSet<string> messageCodesNoLogging =
            new HashSet<string>()
            {
                "itgencmr044", "itgencsy057", "itgendap008", "itgendap011", "itgendap013", "itgendap014", "itgendap015", "itgendap016", "itgendap017", "itgendap018"
                , "itgendap019", "itgendap020", "itgendap021", "itgendap022", "itgendap023", "itgendap026", "itgendap027", "itgendap028", "itgendap029", "itgendap030"
                , "itgendap031", "itgendap032", "itgendap033", "itgendap041", "itgendap045", "itgenect005", "itgenect006", "itgengpr026", "itgenlic087", "itgenlic248"
                , "itgenlic278", "itgenlic339", "itgenlic712", "itgenlic713", "itgenodr016", "itgensop034", "itgensuy012", "itgensuy031", "itgensuy032", "itgentln006"
                , "itgentln007", "itgenwag004", "itgenwag005", "itgenwpr006", "itgenboe146", "itgencsr078", "itgeneol004", "itgenlic953", "itgenlol016", "itgenoam007"
                , "itgenqtl021", "itgenqtl066", "itgenscr263", "itgenuty052", "itgenuty310", "itgenuty311"
            };

        /// <summary>
        /// Message codes for which logging is reduced.
        /// </summary>
        private static HashSet<string> messageCodesReducedLogging =
            new HashSet<string>()
            {
                "itgenboe031", "itgenacc023", "itgenacc075", "itgenacc127", "itgenacc128", "itgenacc129", "itgenacc079", "itgencld029", "itgencld206", "itgenicn003"
                , "itgenmfr013", "itgenmfr014", "itgenmfr015", "dalpre1058", "itgenlic125", "itgenlic341", "itgenlic381", "itgenlic384", "itgenlic376", "itgenlic377"
                , "itgenlic378", "itgenlic379", "itgenlic380", "itgenlic382", "itgenlic383", "itgenlic385", "itgenlic386", "itgenlic387", "itgenlic388", "itgenlic389"
                , "itgenlic390", "itgenlic391", "itgenlic392", "itgenlic393", "itgenlic394", "itgenlic395", "itgenlic396", "itgenlic408", "itgenlic421", "itgenlic477"
                , "itgenlic502", "itgenlic534", "itgenlic552", "itgenlic560", "itgenlic565", "itgenlic566", "itgenlic515", "itgenlic530", "itgenlic565", "itgenlic655"
                , "itgenlic656", "itgenlic657", "itgenlic760", "itgenube062", "itgenube063", "itgenlic711", "itgenlic715", "itgenlic862", "itgenoda219"
            };

        /// <summary>
        /// Parameter codes removed from messages with reduced logging.
        /// </summary>
        public static HashSet<string> ReducedLoggingParameterCodes =
            new HashSet<string>(
                new string[]
                {
                    "nw", "actionstats", "clrmemb", "cntcpu", "conn_auth_mode", "conn_description", "conn_manual", "dom", "dotnetupdates", "dotnetver"
                    , "dotnetverfull", "exe", "fcexception", "gdihandles", "gdihandlesmax", "draritix-conn-created-by", "draritix-conn-created-on", "draritix-conn-creation-date", "draritix-conn-password-mode", "draritix-conn-sorting-order"
                    , "draritix-conn-user-log on-code-mode", "draritix-error-database-version", "draritix-error-user-email-address", "draritix-error-user-full-name", "draritix-error-user-log on-code", "draritix-generic-session-start", "draritix-producer-is-remote-session", "draritix-producer-is-terminal-server-session", "licdesc", "liceemail"
                    , "liceename", "locmce", "na", "nd", "ne", "ni", "nm", "no", "np", "ns"
                    , "nt", "nu", "osver", "procid", "procmaxvrtmemb", "procmaxwsb", "procnpagedsysmemb", "procpagedsysmemb", "procprivtimes", "procprvmemb"
                    , "procstart", "proctimes", "proctottimes", "procvrtmemb", "procwsb", "provider", "scrnmaxx", "scrnmaxy", "scrnx", "scrny"
                    , "ultimateprovider", "userhandles", "userhandlesmax", "vm", "wtitle", "x64os", "x64pr"
                });

        /// <summary>
        /// Exception data keys which are never copied into the logged metrics.
        /// </summary>
        public static HashSet<string> NeverLoggedParameterCodes =
            new HashSet<string>(
                new string[]
                {
                    "aconf", "aconn", "adp", "aft", "aexp", "ahn", "alc", "ald", "alcity", "alcntr"
                    , "alname", "alcoc", "alweb", "alemail", "alph", "alcp", "r", "awd", "awu", "draritix-billing-id"
                    , "draritix-exception-client-id", "draritix-exception-over-web-data-container-id", "draritix-exception-gui-module", "draritix-exception-kind-request", "draritix-exception-message-code", "draritix-exception-natural-key", "draritix-exception-partition", "draritix-exception-over-web-provider-name", "draritix-psql-call-stack", "draritix-psql-last-frame"
                    , "draritix-exception-over-web-provider-object-id", "draritix-exception-request-id", "draritix-exception-sql-parameters", "draritix-exception-sql-statement", "draritix-exception-over-web-service"
                });

        /// <summary>
        /// Get the buffer size for recent logging messages storage.
        /// </summary>
        /// <param name="owner">Owner: state of the assembly.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <returns>Buffer size.</returns>
        private static int GetRecentLoggingMessagesBufferSize(
            GlobalState owner
            , ExecutionOptions executionOptions
            )
        {
            // The size is decided once and cached. A shared session gets 500 slots and any other
            // resolved state 5000. When the state is not resolved yet, 500 is cached and kept even
            // after it resolves.
            if (recentLoggingMessagesBufferSize != null)
            {
                return (int)recentLoggingMessagesBufferSize;
            }

            if (Helpers.StateIsResolved)
            {
                if (Helpers.State.IsSharedSession)
                {
                    recentLoggingMessagesBufferSize =
                        RECENT_LOGGING_MESSAGES_BUFFER_SIZE_SINGLE_USER;
                }
                else
                {
                    recentLoggingMessagesBufferSize =
                        RECENT_LOGGING_MESSAGES_BUFFER_SIZE_MULTI_USER;

                }
            }
            else
            {
                recentLoggingMessagesBufferSize =
                    RECENT_LOGGING_MESSAGES_BUFFER_SIZE_SINGLE_USER;
            }

            return
                (int)recentLoggingMessagesBufferSize;
        }

        /// <summary>
        /// Retrieve the content of the recent logging messages buffer.
        /// </summary>
        /// <returns>Buffer containing the logging messages that were created since.</returns>
        internal static
            List<CustomerServiceLoggingMessage>
            GetRecentLoggingMessages(
                GlobalState owner
                , ExecutionOptions executionOptions
                )
        {
            // The list is created with the full buffer size as capacity and filled under the same
            // lock that RegisterLoggingMessageStatistics uses for writing.
            lock (recentLoggingMessagesLocker)
            {
                var dataPublic =
                    new List<CustomerServiceLoggingMessage>(
                        GetRecentLoggingMessagesBufferSize(owner, executionOptions));

                if (recentLoggingMessages != null)
                {
                    // Reading from the fill position to the end and then from the start returns
                    // messages oldest first. For example, with 5 slots after 7 messages the buffer
                    // holds [m6, m7, m3, m4, m5] at position 2, which yields m3, m4, m5, m6, m7.
                    // Unfilled null slots are skipped.
                    foreach (var _loggingMessage in
                        recentLoggingMessages.Skip(recentLoggingMessagesPosToFill))
                    {
                        if (_loggingMessage != null)
                        {
                            dataPublic.Add(_loggingMessage);
                        }
                    }

                    foreach (var _loggingMessage in
                        recentLoggingMessages
                            .Take(recentLoggingMessagesPosToFill))
                    {
                        if (_loggingMessage != null)
                        {
                            dataPublic.Add(_loggingMessage);
                        }
                    }
                }

                return dataPublic;
            }
        }

        /// <summary>
        /// Retrieve the content of the logging message counter statistics.
        /// </summary>
        /// <returns>Dictionary with the logging messages level as key and a dictionary with messages counted per minute as value.</returns>
        internal static Dictionary<LoggingLevel, Dictionary<string, long>> GetRecentLoggingMessageCounterStatistics(
                                  GlobalState owner
                                , ExecutionOptions executionOptions
            )
        {
            // The counters are copied into new dictionaries, so callers can enumerate the result
            // while new messages keep being counted.
            Dictionary<LoggingLevel, Dictionary<string, long>>
                result =
                new Dictionary<LoggingLevel, Dictionary<string, long>>();

            lock (loggingMessageCounterStatistics)
            {
                foreach (var levelEntry in loggingMessageCounterStatistics)
                {
                    Dictionary<string, long> minuteStats =
                        new Dictionary<string, long>(
                            levelEntry.Value.Count);

                    foreach (var minuteEntry in levelEntry.Value)
                    {
                        minuteStats
                            .AddSafe(owner
                                , executionOptions
                                , minuteEntry.Key,
                                minuteEntry.Value);
                    }

                    result
                        .AddSafe(owner
                            , executionOptions
                            , levelEntry.Key
                            , minuteStats);
                }
            }

            return
                result;
        }

        /// <summary>
        /// Return a copy of a logging message appropriate for retaining.
        /// </summary>
        /// <param name="loggingMessage">Logging message if not <c>null</c>.</param>
        /// <returns>Copy to be stored without large exception details.</returns>
        private static CustomerServiceLoggingMessage
            GetRetainedLoggingMessage(CustomerServiceLoggingMessage loggingMessage)
        {
            CustomerServiceLoggingMessage
                retainedLoggingMessage =
                loggingMessage.Clone();

            // To prevent too much memory usage.
            retainedLoggingMessage.Data = null;
            retainedLoggingMessage.ExceptionRaised = null;
            retainedLoggingMessage.StackTrace = null;

            return
                retainedLoggingMessage;
        }

        /// <summary>
        /// Update the statistics with a logging message.
        /// </summary>
        /// <param name="owner">The assembly state affiliated with this execution.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Possibly null SQL execution step.</param>
        /// <param name="loggingMessage">Message to register.</param>
        private static void RegisterLoggingMessageStatistics(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , CustomerServiceLoggingMessage loggingMessage
            )
        {
            // A null message is ignored, so neither the buffer nor the counters change.
            if (loggingMessage == null)
            {
                return;
            }

            // The buffer is created lazily with a double check: the outer test avoids taking the
            // lock on every call, and the inner test prevents two threads from both allocating it.
            if (recentLoggingMessages == null)
            {
                lock (recentLoggingMessagesLocker)
                {
                    int bufferSize =
                        GetRecentLoggingMessagesBufferSize(owner, executionOptions);

                    if (recentLoggingMessages == null)
                    {
                        recentLoggingMessages =
                            new CustomerServiceLoggingMessage[bufferSize];

                        recentLoggingMessagesPosToFill = 0;
                    }
                }
            }

            // Store for retrieval using Windows Error Reporting.
            lock (recentLoggingMessagesLocker)
            {
                // Each new message overwrites the oldest slot and the position wraps to 0 at the
                // buffer size. With 500 slots, writing at 499 moves the position to 500, which
                // wraps to 0.
                recentLoggingMessages[recentLoggingMessagesPosToFill] =
                    GetRetainedLoggingMessage(loggingMessage);

                recentLoggingMessagesPosToFill++;

                if (recentLoggingMessagesPosToFill >= recentLoggingMessagesBufferSize)
                {
                    recentLoggingMessagesPosToFill = 0;
                }
            }

            LoggingLevel level =
                loggingMessage.Level;

            // Only minute-of-hour is used as key, so keys range from "00" to "59". Messages from
            // the same minute in different hours share one counter.
            string minute = 
                loggingMessage.TimeOccurredUtc.ToString("mm");

            Dictionary<string, long> minuteStats;

            // The outer dictionary is locked only to get or create the level's minute dictionary.
            // The count itself is incremented under that minute dictionary's own lock.
            lock (loggingMessageCounterStatistics)
            {
                if (!loggingMessageCounterStatistics.TryGetValue(
                    level
                    , out minuteStats
                    )
                )
                {
                    minuteStats =
                        new Dictionary<string, long>();

                    loggingMessageCounterStatistics
                        .AddSafe(
                            owner
                            , executionOptions
                            , level
                            , minuteStats);
                }
            }

            lock (minuteStats)
            {
                if (!minuteStats.TryGetValue(
                    minute
                    , out long count
                    ))
                {
                    minuteStats[minute] = 1;
                }
                else
                {
                    minuteStats[minute] = count + 1;
                }
            }
        }

        /// <summary>
        /// Extract the natural key from an exception.
        /// </summary>
        /// <param name="owner">Global state of execution.</param>
        /// <param name="executionOptions">Execution options to apply.</param>
        /// <param name="ex">Exception for which to provide the natural key.</param>
        /// <returns>The natural key.</returns>
        public static String? GetNaturalKey(GlobalState owner,
            ExecutionOptions executionOptions,
            Exception? ex)
        {
            // The first non-empty source wins: the response URI of an HTTP or web exception, then
            // the natural-key data entry, then a validation exception's NaturalKey, then the inner
            // exception, then the first aggregate inner exception that has one. The result is
            // whitespace-trimmed.
            String? lastNaturalKey = null;

            if (string.IsNullOrEmpty(lastNaturalKey))
            {
                // A DraritixHttpException only contributes an absolute response URI. A
                // WebException contributes a relative one too, through its original string.
                DraritixHttpException? httpEx = ex as DraritixHttpException;

                if (httpEx != null)
                {
                    Uri? uri = httpEx.ResponsePayload?.ResponseUri;

                    if (uri != null && uri.IsAbsoluteUri)
                    {
                        lastNaturalKey = uri.AbsoluteUri;
                    }
                }
                else
                {
                    WebException? webEx = ex as WebException;

                    if (webEx != null && webEx.Response != null && webEx.Response.ResponseUri != null)
                    {
                        if (webEx.Response.ResponseUri.IsAbsoluteUri)
                        {
                            lastNaturalKey = webEx.Response.ResponseUri.AbsoluteUri;
                        }
                        else
                        {
                            lastNaturalKey = webEx.Response.ResponseUri.OriginalString;
                        }
                    }
                }
            }

            if (string.IsNullOrEmpty(lastNaturalKey))
            {
                String? _errorRef = DataBasicUtility.ConvertToString(owner, executionOptions, ex?.Data["draritix-exception-natural-key"]);

                if (!string.IsNullOrEmpty(_errorRef))
                {
                    lastNaturalKey = _errorRef;
                }
            }

            if (string.IsNullOrEmpty(lastNaturalKey))
            {
                ValidationException? valEx = ex as ValidationException;

                if (valEx != null && !string.IsNullOrEmpty(valEx.NaturalKey))
                {
                    lastNaturalKey =
                        valEx.NaturalKey;
                }
            }

            // Recursion follows InnerException before the aggregate list. For an
            // AggregateException that is its first inner exception, so the list loop only runs
            // when that one has no key.
            if (string.IsNullOrEmpty(lastNaturalKey))
            {
                if (ex?.InnerException != null)
                {
                    lastNaturalKey =
                        GetNaturalKey(owner, executionOptions, ex.InnerException);
                }
            }

            if (string.IsNullOrEmpty(lastNaturalKey))
            {
                AggregateException? aggEx = ex as AggregateException;

                if (aggEx != null)
                {
                    if (aggEx.InnerExceptions != null)
                    {
                        foreach (Exception _innerEx in aggEx.InnerExceptions)
                        {
                            lastNaturalKey =
                                GetNaturalKey(owner, executionOptions, _innerEx);

                            if (!string.IsNullOrEmpty(lastNaturalKey))
                            {
                                break;
                            }
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(lastNaturalKey))
            {
                lastNaturalKey =
                    lastNaturalKey.TrimAllWhitespaces();
            }

            return lastNaturalKey;
        }

        /// <summary>
        /// Extract the natural key partition from an exception.
        /// </summary>
        /// <param name="ex">Exception for which to provide the natural key.</param>
        /// <returns>The natural key partition.</returns>
        public static String GetPartition(Exception ex)
        {
            // Same search order as GetNaturalKey, but only the partition data entry is consulted
            // at each level, and only when it is a string.
            String lastNaturalKeyPartition = null;

            if (string.IsNullOrEmpty(lastNaturalKeyPartition))
            {
                String _errorPartInfo =
                    ex?.Data["draritix-exception-partition"]
                        as string;

                if (!string.IsNullOrEmpty(_errorPartInfo))
                {
                    lastNaturalKeyPartition =
                        _errorPartInfo;
                }
            }

            if (string.IsNullOrEmpty(lastNaturalKeyPartition))
            {
                if (ex?.InnerException != null)
                {
                    lastNaturalKeyPartition =
                        GetPartition(ex.InnerException);
                }
            }

            if (string.IsNullOrEmpty(lastNaturalKeyPartition))
            {
                AggregateException? aggEx = ex as AggregateException;

                if (aggEx != null)
                {
                    if (aggEx.InnerExceptions != null)
                    {
                        foreach (var _innerEx in aggEx.InnerExceptions)
                        {
                            lastNaturalKeyPartition =
                                GetPartition(_innerEx);

                            if (!string.IsNullOrEmpty(lastNaturalKeyPartition))
                            {
                                break;
                            }
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(lastNaturalKeyPartition))
            {
                lastNaturalKeyPartition =
                    lastNaturalKeyPartition.TrimAllWhitespaces();
            }

            return lastNaturalKeyPartition;
        }

        private static void AddLoggingParameterValue(
            GlobalState owner
            , ExecutionOptions executionOptions
            , Dictionary<string, object> metrics
            , string code
            , string value)
        {
            // Null or empty values are not added, so these keys appear in the metrics only when
            // there is something to report.
            if (String.IsNullOrEmpty(value))
            {
                return;
            }

            metrics
                .AddSafe(
                    owner
                    , executionOptions
                    , code
                    , value);
        }

        /// <summary>
        /// Check if the key should not be stored.
        /// </summary>
        /// <param name="key">Key to test.</param>
        /// <returns>True when the key should not be stored, false otherwise.</returns>
        public static bool IsExceptionDataKeyExcludeable(string key)
        {
            // The lookup uses the set's default comparer, so the match is exact and
            // case-sensitive.
            return
                NeverLoggedParameterCodes
                    .Contains(key);
        }

        private static string? GetKindRequest(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IProviderManager manager,
            Exception? exceptionRaised)
        {
            // The kind of request is produced by GetCustomErrorMessageFromException with no
            // natural key, partition or stack trace. A null exception gives null.
            if (exceptionRaised == null)
            {
                return null;
            }

            return GetCustomErrorMessageFromException(
                    owner
                    , executionOptions
                    , manager
                    , exceptionRaised
                    , null
                    , null
                    , null
                    , false
                    , false
                    , true
                    , false
                );
        }

        /// <summary>
        /// Returns a more 'user friendly' error message based on the exception raised.
        /// </summary>
        public static String GetCustomErrorMessageFromException(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IProviderManager manager,
            Exception? exceptionRaised,
            string lastNaturalKey,
            string? partition,
            String? stackTrace,
            bool includeMessageCode,
            bool includeMessage,
            bool includeKindRequest,
            bool includeNaturalKey
            )
        {
            // The exception's level only sets the trace level below; a null exception traces at
            // Unknown.
            LoggingLevel? exceptionLoggingLevel =
                exceptionRaised?.GetLoggingLevel(
                    owner
                    , executionOptions);

            string allMessages =
                exceptionRaised.GetAllMessages(
                    owner
                    , executionOptions
                    , false
                    , null
                    , includeMessageCode: includeMessageCode
                );

            // The combined messages are traced before any message is chosen, so they reach the
            // trace even when a custom message is returned.
            if (!string.IsNullOrEmpty(allMessages))
            {
                var messageCodeForDebugging =
                    exceptionRaised.GetMessageCode(owner, executionOptions, "itgeneer039");

                DraritixTrace.WriteLine(owner, executionOptions
                    , allMessages
                    , "itgeneer025"
                    , level: exceptionLoggingLevel ?? LoggingLevel.Unknown
                    , naturalKey: lastNaturalKey
                    , tags: LoggingTags.ExceptionHandlingTags
                    , partition: partition
                    , msgCode: messageCodeForDebugging
                );
            }

            // Validation messages are returned as they are, with no natural key or partition
            // appended. When there are no messages, the stack trace is returned instead.
            if (exceptionRaised is ValidationException)
            {
                return string.IsNullOrEmpty(allMessages) ? stackTrace : allMessages;
            }
            
            // Null reference exceptions always get the same translated generic text, whatever
            // their message.
            if (exceptionRaised is NullReferenceException)
            {
                return ((ITranslator)Helpers.Translations)
                    .GetTranslationOfKey(
                        owner
                        , executionOptions
                        , "fenladex_generic_software_failure_nullreferenceexception");
            }

            bool messageSet;
            string messageSelected;

            // ErrorUtility may supply a tailored message for known exception types. A missing
            // assembly is treated the same as no tailored message.
            try
            {
                if (exceptionRaised == null)
                {
                    messageSet = false;
                    messageSelected = null;
                }
                else
                {
                    messageSet =
                        ErrorUtility.GetCustomErrorMessageFromException(
                            owner
                            , executionOptions
                            , manager
                            , exceptionRaised
                            , out messageSelected);
                }
            }
            catch (FILE::FileNotFoundException)
            {
                messageSet = false; // No assembly.
                messageSelected = null;
            }

            // A tailored message is returned without any natural key or partition suffix.
            if (messageSet)
            {
                return messageSelected;
            }

            if (!string.IsNullOrEmpty(allMessages))
            {
                AggregateException? aggregateException =
                    exceptionRaised as AggregateException;

                // An aggregate with more than one inner exception gets no natural-key suffix,
                // since a single key would not describe all of them.
                bool multipleInAggregate =
                    aggregateException != null &&
                    aggregateException.InnerExceptions.Count > 1;

                String s =
                    allMessages;

                if (!string.IsNullOrEmpty(lastNaturalKey) &&
                    !multipleInAggregate
                    )
                {
                    String naturalKeyAddition =
                        " (" + lastNaturalKey + ")";

                    // The key is appended unless its last occurrence already ends the text,
                    // allowing one trailing character. For key K1, "Failed (K1)." stays as it is
                    // (6 + 5 is not below 12 - 1), while "Failed (K1) in step" gets " (K1)" added.
                    int naturalKeyAdditionPosition =
                        s.LastIndexOf(naturalKeyAddition);

                    if (naturalKeyAdditionPosition < 0 ||
                        naturalKeyAdditionPosition +
                        naturalKeyAddition.Length < s.Length - 1
                        )
                    {
                        s += naturalKeyAddition;
                    }
                }

                // The partition suffix is appended only when the text does not already end with
                // it.
                if (!String.IsNullOrEmpty(partition))
                {
                    String naturalKeyPartitionAddition =
                        " (" + partition + ")";

                    if (!s.EndsWith(naturalKeyPartitionAddition))
                    {
                        s += naturalKeyPartitionAddition;
                    }
                }

                return s;
            }
            else
            {
                // Without any messages, a translated unknown-error sentence is used, always
                // followed by the natural key when one exists, and the partition when it is not
                // already the suffix.
                String s =
                    ((ITranslator)Helpers.Translations)
                        .GetTranslationOfKey(
                            owner
                            , executionOptions
                            , "fenladex_unknown_error_sentence");

                if (!string.IsNullOrEmpty(lastNaturalKey))
                {
                    s += " (" + lastNaturalKey + ")";
                }

                if (!string.IsNullOrEmpty(partition))
                {
                    String naturalKeyPartitionAddition =
                        " (" + partition + ")";

                    if (!s.EndsWith(naturalKeyPartitionAddition))
                    {
                        s += naturalKeyPartitionAddition;
                    }
                }

                return s;
            }
        }

        /// <summary>
        /// Try appending a message to extract.
        /// </summary>
        private static void AppendCustomErrorMessageFromInnerException(
            GlobalState owner
            , ExecutionOptions executionOptions
            , IProviderManager manager
            , Exception exception
            , StringBuilder customErrorMessageStringBuilder
            , string lastNaturalKey
            , bool includeMessageCode
        )
        {
            // Below exceptions have excellent descriptive content.
            var castException =
                exception as ValidationException;

            // Validation exceptions are appended in full: a double new line separates them from
            // earlier text, the optional code comes with ": ", and ToString receives the natural
            // key.
            if (castException != null)
            {
                if (customErrorMessageStringBuilder.Length != 0)
                {
                    customErrorMessageStringBuilder
                        .Append(DOUBLE_NEW_LINE);
                }

                if (includeMessageCode &&
                    !string.IsNullOrEmpty(castException.MessageCode))
                {
                    customErrorMessageStringBuilder
                        .Append(castException.MessageCode);

                    customErrorMessageStringBuilder
                        .Append(": ");
                }

                customErrorMessageStringBuilder.Append(
                    castException.ToString(lastNaturalKey, true));

                return;
            }

            // The type-specific branches below only run when ErrorUtility did not append anything
            // itself.
            if (!ErrorUtility.TryAppendCustomErrorMessageFromInnerException(
                owner
                , executionOptions
                , manager
                , exception
                , customErrorMessageStringBuilder))
            {
                if (exception is COMException)
                {
                    var exCom =
                        exception as COMException;

                    // For the two listed error codes, a message is kept only when it is non-empty
                    // and contains no "0x" text; for any other code the message is always
                    // appended.
                    switch (exCom.ErrorCode)
                    {
                        case unchecked((Int32)0x80004005):
                        case unchecked((Int32)0x800A03EC):
                            {
                                if (!string.IsNullOrEmpty(exCom.Message) &&
                                    !exCom.Message.Contains("0x"))
                                {
                                    customErrorMessageStringBuilder
                                        .AppendSeparated(exCom.Message, DOUBLE_NEW_LINE);
                                }
                                break;
                            }
                        default:
                            {
                                customErrorMessageStringBuilder
                                    .AppendSeparated(exCom.Message, DOUBLE_NEW_LINE);
                                break;
                            }
                    }

                    // Each branch also appends a kind-of-request stored in the exception data,
                    // whitespace-trimmed and separated by a double new line.
                    String? kindRequest =
                        exception?.Data["draritix-exception-kind-request"]
                            as string;

                    if (!string.IsNullOrEmpty(kindRequest))
                    {
                        customErrorMessageStringBuilder
                            .AppendSeparated(kindRequest.TrimAllWhitespaces(), DOUBLE_NEW_LINE);
                    }
                }
                else if (exception is XmlException)
                {
                    customErrorMessageStringBuilder
                        .AppendSeparated(((XmlException)exception).Message, DOUBLE_NEW_LINE);

                    String? kindRequest =
                        exception?.Data["draritix-exception-kind-request"]
                            as string;

                    if (!string.IsNullOrEmpty(kindRequest))
                    {
                        customErrorMessageStringBuilder
                            .AppendSeparated(kindRequest.TrimAllWhitespaces(), DOUBLE_NEW_LINE);
                    }
                }
                else
                {
                    customErrorMessageStringBuilder
                        .AppendSeparated(exception.Message, DOUBLE_NEW_LINE);

                    String? kindRequest =
                        exception
                            ?.Data["draritix-exception-kind-request"]
                            as string;

                    if (!string.IsNullOrEmpty(kindRequest))
                    {
                        customErrorMessageStringBuilder
                            .AppendSeparated(kindRequest.TrimAllWhitespaces(), DOUBLE_NEW_LINE);
                    }
                }
            }
        }

        /// <summary>
        /// Unwrap nested exceptions of know types.
        /// </summary>
        /// <param name="owner">Object owning the globally stored items.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="manager">Manager active.</param>
        /// <param name="exceptionRaised">Exception raised to unwrap.</param>
        /// <param name="validationEx">Possibly set when a nested exception of this type is found.</param>
        /// <param name="outOfMemoryException">Possibly set when a nested exception of this type is found.</param>
        /// <param name="licenseEx">Possibly set when a nested exception of this type is found.</param>
        /// <param name="typeInitializationException">Possibly set when a nested exception of this type is found.</param>
        /// <param name="reflectionTypeLoadException">Possibly set when a nested exception of this type is found.</param>
        /// <param name="fileNotFoundException">Possibly set when a nested exception of this type is found.</param>
        /// <param name="nullReferenceException">Possibly set when a nested exception of this type is found.</param>
        private static void UnwrapNestedExceptions(
            GlobalState owner
            , ExecutionOptions executionOptions
            , IProviderManager manager
            , Exception exceptionRaised
            , out ValidationException validationEx
            , out OutOfMemoryException outOfMemoryException
            , out DraritixLicenceException licenseEx
            , out TypeInitializationException typeInitializationException
            , out ReflectionTypeLoadException reflectionTypeLoadException
            , out FILE::FileNotFoundException fileNotFoundException
            , out NullReferenceException nullReferenceException)
        {
            // Direct casts first: each out value is the exception itself when it has that type,
            // otherwise null.
            licenseEx = exceptionRaised as DraritixLicenceException;
            typeInitializationException = exceptionRaised as TypeInitializationException;
            reflectionTypeLoadException = exceptionRaised as ReflectionTypeLoadException;
            fileNotFoundException = exceptionRaised as FILE::FileNotFoundException;
            nullReferenceException = exceptionRaised as NullReferenceException;
            outOfMemoryException = exceptionRaised as OutOfMemoryException;
            validationEx = exceptionRaised as ValidationException;

            // A system exception is looked through one level only. Each out value that is still
            // null takes the inner exception when it matches; a nested validation exception is
            // translated first.
            if (exceptionRaised is DraritixSystemException && exceptionRaised.InnerException != null)
            {
                if (validationEx == null)
                {
                    validationEx = exceptionRaised.InnerException as ValidationException;

                    if (validationEx != null)
                    {
                        validationEx =
                            validationEx.Translate(owner, executionOptions);
                    }
                }

                if (typeInitializationException == null)
                {
                    typeInitializationException = exceptionRaised.InnerException as TypeInitializationException;
                }

                if (reflectionTypeLoadException == null)

                {
                    reflectionTypeLoadException = exceptionRaised.InnerException as ReflectionTypeLoadException;
                }

                if (fileNotFoundException == null)
                {
                    fileNotFoundException = exceptionRaised.InnerException as FILE::FileNotFoundException;
                }

                if (outOfMemoryException == null)
                {
                    outOfMemoryException = exceptionRaised.InnerException as OutOfMemoryException;
                }

                if (nullReferenceException == null)
                {
                    nullReferenceException = exceptionRaised.InnerException as NullReferenceException;
                }
            }

            // ErrorUtility receives every value by ref and can fill or replace any of them, so
            // deeper nesting is resolved there.
            ErrorUtility
                .UnwrapNestedExceptions(
                    owner
                    , executionOptions
                    , exceptionRaised
                    , ref validationEx
                    , ref outOfMemoryException
                    , ref licenseEx
                    , ref typeInitializationException
                    , ref reflectionTypeLoadException
                    , ref fileNotFoundException
                    , ref nullReferenceException);
        }

        /// <summary>
        /// Tracing for license messages.
        /// </summary>
        /// <param name="owner">Object owning the globally stored items.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="exceptionRaised">Exception raised to unwrap.</param>
        /// <param name="showErrorToUser">Message indicator for end user.</param>
        /// <param name="loggingLevel">Level as proposed by caller.</param>
        public static void TraceLicenseMessage(
            GlobalState owner
            , ExecutionOptions executionOptions
            , Exception exceptionRaised
            , bool showErrorToUser
            , LoggingLevel loggingLevel)
        {
            // The trace level comes from the exception itself, not from the caller's loggingLevel;
            // showErrorToUser takes no part.
            LoggingLevel loggingLevelToBe =
                exceptionRaised.GetLoggingLevel(
                    owner
                    , executionOptions
                    );

            DraritixTrace.WriteLine(owner, executionOptions
                , exceptionRaised.Message
                , "itgeneuy022"
                , tags: LoggingTags.License
                , level: loggingLevelToBe);
        }

        /// <summary>
        /// Check if exception indicates termination of handling.
        /// </summary>
        private static bool ShouldTerminateHandlingOfException(
            GlobalState owner
            , ExecutionOptions executionOptions
            , Exception exceptionRaised
            )
        {
            // Checked in a fixed order: thread abort, app-domain unload, then ErrorUtility's own
            // rule. Each one that matches is traced at debug level before returning true.
            if (exceptionRaised is ThreadAbortException)
            {
                DraritixTrace.WriteLine(owner, executionOptions
                    , "Thread was being aborted. Thread abort exception will not be shown to user or logged."
                    , "itgeneer026"
                    , level: LoggingLevel.Debug
                    , tags: LoggingTags.ExceptionHandlingTags
                    ) ;

                return true; // No specific treatment.
            }

            if (exceptionRaised is AppDomainUnloadedException)
            {
                DraritixTrace.WriteLine(owner, executionOptions
                    , "App domain already unloaded. AppDomainUnloadedexception will not be shown to user or logged."
                    , "itgeneer027"
                    , level: LoggingLevel.Debug
                    , tags: LoggingTags.ExceptionHandlingTags
                    ) ;

                return true; // AppDomain already not active.
            }

            if (ErrorUtility.ShouldTerminateHandlingOfException(
                owner
                , executionOptions
                , exceptionRaised
                ))
            {
                DraritixTrace.WriteLine(owner, executionOptions
                    , "Error utility indicated termination. No error handling."
                    , "itgeneer028"
                    , level: LoggingLevel.Debug
                    , tags: LoggingTags.ExceptionHandlingTags
                    ) ;

                return true; // Error utility requests so.
            }

            return false;
        }

        /// <summary>
        /// Indication if expensive exceptions should be loaded.
        /// </summary>
        public static bool IncludeExpensiveExceptionProperties(Exception? ex)
        {
            // Null exceptions get false, as do validation exceptions whose code is in either the
            // no-logging or the reduced-logging set; every other exception gets true.
            if (ex == null)
            {
                return false;
            }
            else if (ex is ValidationException validationDetails)
            {
                String messageCode =
                    validationDetails.MessageCode;

                if (messageCodesNoLogging != null &&
                    !String.IsNullOrEmpty(messageCode) &&
                    messageCodesNoLogging.Contains(messageCode))
                {
                    return false;
                }

                if (messageCodesReducedLogging != null &&
                    !String.IsNullOrEmpty(messageCode) &&
                    messageCodesReducedLogging.Contains(messageCode))
                {
                    return false;
                }

                return true;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Check if the expensive life logging should be done given a specific exception.
        /// </summary>
        /// <param name="owner">Object owning the globally stored items.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="exceptionRaised">Exception raised</param>
        /// <param name="messageCode">Message code</param>
        /// <returns>True when expensive logging should be skipped, false otherwise.</returns>
        public static bool IsMessageCodeWithNoStackDataLogging(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Exception? exceptionRaised,
            String? messageCode)
        {
            // A licence exception counts as no-stack-data logging whatever its code. Since
            // IsMessageCodeWithReducedLogging also returns true for it, callers that check
            // no-stack-data first treat it as no-logging.
            if (exceptionRaised != null &&
                exceptionRaised is DraritixLicenceException)
            {
                return true; // No logging.
            }

            // A null or empty code never matches, so it gives normal logging unless the exception
            // is a licence exception.
            if (!string.IsNullOrEmpty(messageCode) &&
                (messageCodesNoLogging != null &&
                messageCodesNoLogging.Contains(messageCode)))
            {
                return true; // No logging.
            }

            return false; // Normal logging.
        }

        /// <summary>
        /// Check if the log should be reduced given the specific exception.
        /// </summary>
        /// <param name="owner">Object owning the globally stored items.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="exceptionRaised">Exception raised</param>
        /// <param name="messageCode">Message code</param>
        /// <returns>True when expensive logging should be skipped, false otherwise.</returns>
        public static bool IsMessageCodeWithReducedLogging(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Exception? exceptionRaised,
            String messageCode)
        {
            // Same checks as IsMessageCodeWithNoStackDataLogging, but against
            // messageCodesReducedLogging. Both sets are matched exactly and case-sensitively.
            if (exceptionRaised != null &&
                exceptionRaised is DraritixLicenceException)
            {
                return true; // Reduced logging.
            }

            if (!string.IsNullOrEmpty(messageCode) &&
                (messageCodesReducedLogging != null &&
                messageCodesReducedLogging.Contains(messageCode)))
            {
                return true; // Reduced logging.
            }

            return false; // Normal logging.
        }
    }
}
