using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;

namespace Draritix.Basics;

/// <summary>
/// Handling of errors shared by the parts: raising collected exceptions, classifying message
/// codes and completing values with the operating system.
/// </summary>
public static class ErrorConstants
{
    /// <summary>
    /// Message code of the error that the global user settings could not be loaded.
    /// </summary>
    public const string ErrorUserSettingsNotLoaded = "itgengus014";

    /// <summary>
    /// Message code of the error that no global user settings are present.
    /// </summary>
    public const string ErrorUserSettingsMissing = "itgengus015";

    /// <summary>
    /// Message codes raised when a run is stopped on request. Basics raises none of its own.
    /// </summary>
    private static readonly HashSet<string> CancellationMessageCodes = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// An error code of Oracle in a message, such as "ORA-00942".
    /// </summary>
    private static readonly Regex OracleMessageCodeRegex = new Regex(@"\bORA-[0-9]{5}\b", RegexOptions.CultureInvariant);

    /// <summary>
    /// First name of the user from the settings, for the details of an error report.
    /// </summary>
    public static string SettingsPersonFirstName { get; set; }

    /// <summary>
    /// Last name of the user from the settings, for the details of an error report.
    /// </summary>
    public static string SettingsPersonLastName { get; set; }

    /// <summary>
    /// Employer of the user from the settings, for the details of an error report.
    /// </summary>
    public static string SettingsPersonEmployer { get; set; }

    /// <summary>
    /// Work phone number of the user from the settings, for the details of an error report.
    /// </summary>
    public static string SettingsPersonPhoneWorkNumber { get; set; }

    /// <summary>
    /// Log file of the running command-line program (the Data Hub's /logfile).
    /// </summary>
    public static string LogFileNamePath { get; set; }

    /// <summary>
    /// Mobile phone number of the user from the settings, for the details of an error report.
    /// </summary>
    public static string SettingsPersonPhoneMobileNumber { get; set; }

    /// <summary>
    /// Skype name of the user from the settings, for the details of an error report.
    /// </summary>
    public static string SettingsPersonPhoneSkype { get; set; }

    /// <summary>
    /// E-mail address of the user from the settings, for the details of an error report.
    /// </summary>
    public static string SettingsPersonEmailAddress { get; set; }

    /// <summary>
    /// E-mail address of the user for support messages, from the settings.
    /// </summary>
    public static string SettingsPersonEmailAddressSupportMessages { get; set; }

    /// <summary>
    /// E-mail address of the user for news, from the settings.
    /// </summary>
    public static string SettingsPersonEmailAddressNews { get; set; }

    /// <summary>
    /// Gender of the user from the settings, for the details of an error report.
    /// </summary>
    public static string SettingsPersonGender { get; set; }

    /// <summary>
    /// Language last used by the user, from the settings.
    /// </summary>
    public static string SettingsLastLanguage { get; set; }

    /// <summary>
    /// Whether the exception tells that the work was cancelled: an operation or task cancelled,
    /// an exception with the message code of a cancellation, or an aggregate of only such
    /// exceptions, also when wrapped in other exceptions.
    /// </summary>
    public static bool IsCancellationException(GlobalState owner, ExecutionOptions executionOptions, Exception exception)
    {
        for (Exception current = exception; current != null; current = current.InnerException)
        {
            if (current is OperationCanceledException
                || IsCancellationMessageCode(current.GetMessageCode(owner, executionOptions, null)))
            {
                return true;
            }

            if (current is AggregateException aggregateException)
            {
                return aggregateException.InnerExceptions.Count > 0
                       && aggregateException.InnerExceptions.All(inner => IsCancellationException(owner, executionOptions, inner));
            }
        }

        return false;
    }

    /// <summary>
    /// The exception without the wrapping of an aggregate exception holding only one exception;
    /// any other exception as it is.
    /// </summary>
    public static Exception SimplifyException(GlobalState owner, ExecutionOptions executionOptions, Exception exception)
    {
        return exception is AggregateException aggregateException
            ? SimplifyAggregateException(owner, executionOptions, aggregateException)
            : exception;
    }

    /// <summary>
    /// The stack trace of the caller of this method.
    /// </summary>
    /// <param name="needFileInfo">Whether file names and line numbers are included, when known.</param>
    public static string GetEnvironmentStackTrace(bool needFileInfo = false)
    {
        return new StackTrace(1, needFileInfo).ToString();
    }

    /// <summary>
    /// The message code that names a Windows error code (an HRESULT, as a COM exception carries it) in a message: the
    /// code in hexadecimal, such as "0x800A03EC".
    /// </summary>
    public static string GetMessageCodeForWindowsErrorCode(GlobalState owner, ExecutionOptions executionOptions, int errorCode)
    {
        return "0x" + errorCode.ToString("X8", System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The first error code of Oracle, such as "ORA-00942", in the message of the exception or of
    /// the exceptions inside it; null when there is none.
    /// </summary>
    public static string GetOracleMessageCode(Exception exception)
    {
        for (Exception current = exception; current != null; current = current.InnerException)
        {
            Match match = OracleMessageCodeRegex.Match(current.Message ?? string.Empty);

            if (match.Success)
            {
                return match.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// Throws the exceptions collected: a single one as it is, with its original stack trace, more
    /// as one aggregate exception. Nothing happens for none.
    /// </summary>
    public static void ThrowOneOrMoreExceptions(GlobalState owner, ExecutionOptions executionOptions, IList<Exception>? exceptions)
    {
        if (exceptions == null || exceptions.Count == 0)
        {
            return;
        }

        if (exceptions.Count == 1)
        {
            ExceptionDispatchInfo.Capture(exceptions[0]).Throw();
        }

        throw new AggregateException(exceptions);
    }

    /// <summary>
    /// One exception for the exceptions collected: null for none, an aggregate exception for more
    /// than one, else the one exception, where an aggregate exception is replaced by what its
    /// inner exceptions simplify to, carrying the data of the aggregate exception too.
    /// </summary>
    public static Exception SimplifyAggregateExceptions(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<Exception> exceptions)
    {
        if (exceptions == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenerc001", "No exceptions provided.");
        }

        List<Exception> exceptionList = exceptions as List<Exception> ?? exceptions.ToList();

        if (exceptionList.Count == 0)
        {
            return null;
        }

        if (exceptionList.Count > 1)
        {
            return new AggregateException(exceptionList);
        }

        Exception result = exceptionList[0];

        if (result is AggregateException aggregateException)
        {
            result = SimplifyAggregateExceptions(owner, executionOptions, aggregateException.InnerExceptions) ?? aggregateException;

            if (!ReferenceEquals(result, aggregateException))
            {
                foreach (System.Collections.DictionaryEntry entry in aggregateException.Data)
                {
                    result.Data.AddOrKeepUntyped(owner, executionOptions, entry.Key, entry.Value, false);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// The one exception inside an aggregate exception of one, simplified the same way and
    /// carrying the data of the aggregate exception too; an aggregate exception of more or none as
    /// it is.
    /// </summary>
    public static Exception SimplifyAggregateException(GlobalState owner, ExecutionOptions executionOptions, AggregateException aggregateException)
    {
        if (aggregateException == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenerc002", "No exception provided.");
        }

        return aggregateException.InnerExceptions.Count == 1
            ? SimplifyAggregateExceptions(owner, executionOptions, [aggregateException])
            : aggregateException;
    }

    /// <summary>
    /// Whether a message code is raised when a run is stopped on request.
    /// </summary>
    public static bool IsCancellationMessageCode(string? messageCode)
    {
        return !string.IsNullOrEmpty(messageCode) && CancellationMessageCodes.Contains(messageCode);
    }

    /// <summary>
    /// A value followed by the operating system it applies to, such as "corp\jdoe (Windows)", so a
    /// user on different systems is told apart.
    /// </summary>
    public static string CompleteWithOperatingSystemSpecificValue(GlobalState owner, ExecutionOptions executionOptions, string value)
    {
        return $"{value} ({OsPlatformUtility.GetOSPlatformName(owner, executionOptions)})";
    }
}
