using System;

using Draritix.Basics;

namespace Draritix.Producer;

/// <summary>
/// Supplies person information (first name, last name, work telephone number) that does
/// not come from the stored configuration, typically for an unattended or
/// command-line-driven run. Values are taken from the command line when given and are
/// otherwise fetched from environment variables; command-line values take precedence.
/// </summary>
public static class PersonInformationSupply
{
    /// <summary>Environment variable carrying the person first name.</summary>
    public const string EnvironmentVariableFirstName = "DRARITIX_PERSON_FIRST_NAME";

    /// <summary>Environment variable carrying the person last name.</summary>
    public const string EnvironmentVariableLastName = "DRARITIX_PERSON_LAST_NAME";

    /// <summary>Environment variable carrying the person work telephone number.</summary>
    public const string EnvironmentVariablePhoneWorkNumber = "DRARITIX_PERSON_PHONE_WORK_NUMBER";

    /// <summary>
    /// Person first name passed on the command line; <c>null</c> when not given.
    /// </summary>
    public static string CommandLineFirstName { get; set; }

    /// <summary>
    /// Person last name passed on the command line; <c>null</c> when not given.
    /// </summary>
    public static string CommandLineLastName { get; set; }

    /// <summary>
    /// Person work telephone number passed on the command line; <c>null</c> when not given.
    /// </summary>
    public static string CommandLinePhoneWorkNumber { get; set; }

    /// <summary>
    /// Apply the command-line and environment sources to the in-memory global user
    /// settings for a run that cannot show the configuration dialog, logging each
    /// adopted value.
    /// </summary>
    /// <returns><c>true</c> when settings were modified; otherwise <c>false</c>.</returns>
    public static bool Apply(GlobalState owner, ExecutionOptions executionOptions, GlobalUserSettings globalUserSettings)
    {
        var modified = false;

        modified |= Apply(
            owner,
            executionOptions,
            "first name",
            globalUserSettings.PersonFirstName,
            CommandLineFirstName,
            EnvironmentVariableFirstName,
            b => Validation.CheckAcceptableFirstName(owner, executionOptions, b, false),
            b => globalUserSettings.PersonFirstName = b);

        modified |= Apply(
            owner,
            executionOptions,
            "last name",
            globalUserSettings.PersonLastName,
            CommandLineLastName,
            EnvironmentVariableLastName,
            b => Validation.CheckAcceptableLastName(owner, executionOptions, b, false),
            b => globalUserSettings.PersonLastName = b);

        modified |= Apply(
            owner,
            executionOptions,
            "work phone number",
            globalUserSettings.PersonPhoneWorkNumber,
            CommandLinePhoneWorkNumber,
            EnvironmentVariablePhoneWorkNumber,
            b => Validation.CheckAcceptablePhoneNumber(owner, executionOptions, b, false),
            b => globalUserSettings.PersonPhoneWorkNumber = b);

        return modified;
    }

    /// <summary>
    /// Apply a single person information value from the command line, falling back
    /// to the given environment variable, validating it and configuring it in the
    /// global user settings. An already acceptable current value is kept.
    /// </summary>
    private static bool Apply(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string label,
        string currentValue,
        string commandLineValue,
        string environmentVariable,
        Func<string, bool> isValid,
        Action<string> configure)
    {
        // A whitespace-only command-line value counts as not given, so the environment variable is
        // used instead.
        var fromCommandLine = !string.IsNullOrWhiteSpace(commandLineValue);
        var acquiredValue = fromCommandLine
            ? commandLineValue.Trim()
            : Environment.GetEnvironmentVariable(environmentVariable)?.Trim();
        // The source is reported as "environment" even when the environment variable is unset; the
        // empty check below stops before it is used.
        var source = fromCommandLine ? "command-line" : "environment";

        if (string.IsNullOrEmpty(acquiredValue))
        {
            return false;
        }

        // An existing acceptable setting is never overwritten, even by an explicit command-line
        // value. An existing value that is not acceptable is replaced.
        if (!string.IsNullOrEmpty(currentValue) && isValid(currentValue))
        {
            return false;
        }

        // An unacceptable supplied value is logged and ignored, leaving the current setting
        // unchanged. The environment variable is not tried as a second choice after a bad
        // command-line value.
        if (!isValid(acquiredValue))
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"The {label} provided through the {source} is not acceptable and is not used.",
                "itgenpis041",
                LoggingLevel.Warning);

            return false;
        }

        // The setter runs inside a channel scope tagged with the source, and the scope is disposed
        // before the log entry is written.
        using (GlobalUserSettings.BeginPersonInformationChannel(source))
        {
            configure(acquiredValue);
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"The {label} was taken from the {source}.",
            "itgenpis040",
            LoggingLevel.Info);

        return true;
    }
}
