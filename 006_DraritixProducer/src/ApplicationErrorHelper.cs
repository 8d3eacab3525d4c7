/*
 * Routes messages, plug-in run audits and exceptions into one error handler that logs them and may
 * show them to the user. LogMessage and RegisterPluginRun wrap their input in a
 * ValidationException and pass it to HandleUnexpectedException with showErrorToUser false.
 * HandleUnexpectedException simplifies the exception, adds product properties and gathers the
 * application name and version, falling back to unknown. It then decides whether the exception
 * counts as a programming fault. Once state is resolved it dispatches to the data context's error
 * handler, and before that to the static Error handler; only programming faults get a window
 * title.
 */
using System.Linq;

namespace Draritix.Producer;

/// <summary>
/// Helper class for presenting user friendly messages to the user combined with logging.
/// </summary>
public static class ApplicationErrorHelper
{
    /// <summary>
    /// Logs a message at the time of processing.
    /// </summary>
    public static void LogMessage(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        System.Guid messageId,
        string messageText,
        string kindRequest,
        string naturalKey,
        Draritix.Basics.MessageType messageType,
        string messageCode)
    {
        // Message types other than Error, Warning and Information produce no log entry at all.
        if (messageType == Draritix.Basics.MessageType.Error ||
            messageType == Draritix.Basics.MessageType.Warning ||
            messageType == Draritix.Basics.MessageType.Information)
        {
            // Information maps to Info, Warning to Warning, and Error to Error; because of the
            // check above, only Error reaches the last branch.
            Draritix.Basics.LoggingLevel logLevel =
                messageType == Draritix.Basics.MessageType.Information
                    ? Draritix.Basics.LoggingLevel.Info
                    : messageType == Draritix.Basics.MessageType.Warning
                        ? Draritix.Basics.LoggingLevel.Warning
                        : Draritix.Basics.LoggingLevel.Error;

            // Wrapping the message in a ValidationException means HandleUnexpectedException does
            // not treat it as a programming fault, so no window title is looked up.
            Draritix.Basics.ValidationException validationException =
                new Draritix.Basics.ValidationException(
                    owner,
                    executionOptions,
                    messageCode,
                    messageText,
                    kindRequest,
                    naturalKey: naturalKey);

            // Passing showErrorToUser false means this call only logs; the mapped level decides
            // the severity of the entry.
            HandleUnexpectedException(
                owner,
                executionOptions,
                messageId,
                validationException,
                showErrorToUser: false,
                level: logLevel);
        }
    }

    /// <summary>
    /// Builds the exception documenting one run of a plug-in.
    /// </summary>
    public static System.Exception GetPluginRunAudit(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        string pluginScriptName,
        double durationMs,
        bool success)
    {
        // The plug-in name becomes the natural key, and the duration is formatted with N0, so
        // 1234.6 ms appears as 1,235 ms under an English culture.
        Draritix.Basics.ValidationException exception =
            new Draritix.Basics.ValidationException(
                owner,
                executionOptions,
                "itgenrvl001",
                $"Executed plug-in '{pluginScriptName}' in {durationMs:N0} ms, success: {success}.",
                naturalKey: pluginScriptName);

        // Storing Debug under this data key marks the level on the exception itself, in addition
        // to the level passed when it is handled.
        exception.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-exception-logging-level",
            Draritix.Basics.LoggingLevel.Debug);

        return exception;
    }

    /// <summary>
    /// Writes the audit exception about one run of a plug-in.
    /// </summary>
    public static void RegisterPluginRun(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        string pluginScriptName,
        double durationMs,
        bool success)
    {
        System.Exception exception =
            GetPluginRunAudit(
                owner,
                executionOptions,
                pluginScriptName,
                durationMs,
                success);

        // The audit is handled at Debug level, without a message id and without showing anything
        // to the user.
        HandleUnexpectedException(
            owner,
            executionOptions,
            null,
            exception,
            showErrorToUser: false,
            level: Draritix.Basics.LoggingLevel.Debug);
    }

    /// <summary>
    /// Handles an unexpected exception.
    /// </summary>
    public static bool HandleUnexpectedException(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        System.Guid? messageId,
        System.Exception exceptionRaised,
        bool askContinue = false,
        string customErrorMessage = null,
        bool showErrorToUser = true,
        string parameters = null,
        Draritix.Basics.LoggingLevel level = Draritix.Basics.LoggingLevel.Error,
        System.Collections.Generic.Dictionary<string, object> metrics = null,
        Draritix.Basics.IBasicProviderInfo originatingProvider = null)
    {
        // The simplified exception replaces the argument, so product properties, classification
        // and both handler paths all see it rather than the exception passed in.
        exceptionRaised =
            Draritix.Basics.ErrorConstants.SimplifyException(
                owner,
                executionOptions,
                exceptionRaised);

        // Product properties are added before classification and dispatch, so whichever handler
        // runs receives them.
        HandleUnexpectedException_Producer_AddProductProperties(
            owner,
            executionOptions,
            exceptionRaised);

        string applicationSystemName;
        string applicationName;
        string applicationVersion;

        // Any failure in the three lookups is traced and replaced by fallbacks, so a failing
        // application-name query does not stop error handling.
        try
        {
            applicationSystemName =
                ApplicationHelper.GetApplicationSystemNameVersion(
                    owner,
                    executionOptions);

            applicationName =
                ApplicationHelper.GetApplicationName(
                    owner,
                    executionOptions);

            applicationVersion =
                ApplicationHelper.CurrentVersionLabel(
                    owner,
                    executionOptions);
        }
        catch (System.Exception ex)
        {
            Draritix.Basics.DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Ignored internal failure to determine application system name version: {ex}",
                "itgenaer001",
                Draritix.Basics.LoggingLevel.Warning);

            // All three values are reset even if some lookups succeeded before the throw: both
            // names become "unknown" and the version becomes null.
            applicationSystemName = "unknown";
            applicationName = "unknown";
            applicationVersion = null;
        }

        bool isInvalidProgrammer;
        string containerFormTitle;

        // The system exception type and any type not listed below count as programming faults. The
        // listed validation, SQL, license, API overload, OAuth and database types do not.
        if (exceptionRaised is Draritix.Basics.DraritixSystemException)
        {
            isInvalidProgrammer =
                true;
        }
        else if (exceptionRaised is Draritix.Basics.ValidationException ||
                 exceptionRaised is Draritix.Basics.DraritixSqlException ||
                 exceptionRaised is Draritix.Basics.DraritixLicenceException ||
                 exceptionRaised is Draritix.Data.ApiOverloadException ||
                 exceptionRaised is Draritix.Data.OAuthException ||
                 exceptionRaised is Draritix.Data.DatabaseException)
        {
            isInvalidProgrammer =
                false;
        }
        else if (exceptionRaised is System.AggregateException innerIfAny &&
            (innerIfAny.InnerExceptions?.FirstOrDefault() is
                Draritix.Basics.ValidationException ||
                 innerIfAny.InnerExceptions?.FirstOrDefault() is
                Draritix.Basics.DraritixSqlException ||
                 innerIfAny.InnerExceptions?.FirstOrDefault() is
                Draritix.Basics.DraritixLicenceException ||
                 innerIfAny.InnerExceptions?.FirstOrDefault() is
                Draritix.Data.ApiOverloadException ||
                 innerIfAny.InnerExceptions?.FirstOrDefault() is
                Draritix.Data.OAuthException ||
                 innerIfAny.InnerExceptions?.FirstOrDefault() is
                Draritix.Data.DatabaseException))
        {
            isInvalidProgrammer =
                false;
        }
        else
        {
            isInvalidProgrammer =
                true;
        }

        // Only programming faults look up a window title, and it stays null when no user
        // interaction is registered.
        if (isInvalidProgrammer)
        {
            containerFormTitle =
                GenericUIHelper.UserInteraction?.GetContainerFormTitle(
                    owner,
                    executionOptions,
                    null);
        }
        else
        {
            containerFormTitle =
                null;
        }

        // When state is resolved, the handler of the current data context is used; otherwise the
        // static handler runs with a null third argument. Either handler's result is returned
        // unchanged.
        if (Draritix.Basics.Helpers.StateIsResolved)
        {
            return
                ((Draritix.Data.DataContextBase)Draritix.Producer.Data.DataContext.Current)
                    .Error.HandleUnexpectedException(
                        owner,
                        executionOptions: executionOptions,
                        messageId: messageId,
                        exceptionRaised: exceptionRaised,
                        askContinue: askContinue,
                        customErrorMessageWithoutCode: customErrorMessage,
                        showErrorToUser: showErrorToUser,
                        parameters: parameters,
                        loggingLevel: level,
                        applicationNameWithVersion: applicationSystemName,
                        applicationName: applicationName,
                        applicationVersion: applicationVersion,
                        windowTitle: containerFormTitle,
                        metrics: metrics,
                        originatingProvider: originatingProvider);
        }
        else
        {
            return
                Draritix.Data.Error.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    messageId,
                    exceptionRaised,
                    askContinue,
                    customErrorMessage,
                    showErrorToUser,
                    parameters,
                    level,
                    applicationSystemName,
                    applicationName,
                    applicationVersion,
                    containerFormTitle,
                    metrics,
                    originatingProvider);
        }
    }

    /// <summary>
    /// When UtilityBaseCore is initialized, product properties are added through it. Otherwise a
    /// data flag records that they could not be added, and a null exception is left untouched.
    /// </summary>
    private static void HandleUnexpectedException_Producer_AddProductProperties(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        System.Exception exception)
    {
        if (UtilityBaseCore.CurrentInitialized)
        {
            UtilityBaseCore
                .Current
                .AddProductPropertiesToException(
                    owner,
                    executionOptions,
                    exception);
        }
        else
        {
            exception
                ?.Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-producer-add-product-properties-no-utility",
                    true);
        }
    }
}
