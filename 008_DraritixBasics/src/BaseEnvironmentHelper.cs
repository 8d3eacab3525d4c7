using System.Text.RegularExpressions;

namespace Draritix.Basics;

/// <summary>
/// Environment variables and the folders they force, for all platforms. Platform specific
/// environment helpers derive from it.
/// </summary>
public abstract class BaseEnvironmentHelper
{
    /// <summary>
    /// Subfolder of the cache folder for answers of web requests.
    /// </summary>
    public const string SUBFOLDER_DRARITIX_HTTP_CACHE = "HttpCache";

    /// <summary>
    /// Subfolder of the cache folder for public download artefacts.
    /// </summary>
    public const string SUBFOLDER_DRARITIX_PUBLIC_CACHE = "PublicCache";

    /// <summary>
    /// Subfolder of the user profile holding the configuration.
    /// </summary>
    private const string SUBFOLDER_DRARITIX_CONFIGURATION = "Draritix";

    /// <summary>
    /// Name of the file with the values entered during the installation, in the configuration folder.
    /// </summary>
    private const string INSTALLER_USER_DATA_FILE_NAME = "installation-user-data.json";

    /// <summary>
    /// A variable written as %NAME% or $NAME or ${NAME}.
    /// </summary>
    private static readonly Regex VariablePattern = new(@"%(?<name>[A-Za-z_][A-Za-z0-9_]*)%|\$\{(?<name>[A-Za-z_][A-Za-z0-9_]*)\}|\$(?<name>[A-Za-z_][A-Za-z0-9_]*)", RegexOptions.Compiled);

    /// <summary>
    /// The current value of an environment variable: of the process, and on Windows also of the
    /// user and the machine, where a value set after the start of the process is found. Null when
    /// not set or empty.
    /// </summary>
    public static string? GetMostAccurateValueOfEnvironmentVariable(GlobalState owner, ExecutionOptions executionOptions, string name)
    {
        string? value = Environment.GetEnvironmentVariable(name);

        if (string.IsNullOrEmpty(value) && OperatingSystem.IsWindows())
        {
            value = Environment.GetEnvironmentVariable(name, EnvironmentVariableTarget.User);

            if (string.IsNullOrEmpty(value))
            {
                value = Environment.GetEnvironmentVariable(name, EnvironmentVariableTarget.Machine);
            }
        }

        return string.IsNullOrEmpty(value) ? null : value;
    }

    /// <summary>
    /// The current value of an environment variable as a boolean; <paramref name="defaultValue"/>
    /// when not set, and also when not a boolean if <paramref name="ignoreErrors"/>.
    /// </summary>
    public static bool? GetMostAccurateValueOfEnvironmentVariableAsBoolean(GlobalState owner, ExecutionOptions executionOptions, string name, bool? defaultValue, bool ignoreErrors = false)
    {
        string? value = GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, name);

        if (string.IsNullOrWhiteSpace(value))
        {
            return defaultValue;
        }

        try
        {
            return DataBasicUtility.ConvertToBoolean(owner, executionOptions, value);
        }
        catch (ValidationException exception) when (ignoreErrors)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Environment variable '{name}' has value '{value}' which is no boolean: {exception.Message} Use the default.", "itgenbeh001", LoggingLevel.Warning);

            return defaultValue;
        }
    }

    /// <summary>
    /// The configuration folder forced by environment variable DRARITIX_CONFIGURATION_FOLDER; null
    /// when not forced.
    /// </summary>
    public static string? GetForcedConfigurationFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_FOLDER)?.Trim();
    }

    /// <summary>
    /// Subfolder of the user profile holding the configuration.
    /// </summary>
    public static string GetDraritixConfigurationSubfolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return SUBFOLDER_DRARITIX_CONFIGURATION;
    }

    /// <summary>
    /// Full name of the file with the values entered during the installation.
    /// </summary>
    public static string GetInstallerUserDataFileNamePath(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Path.Combine(ConfigurationUtility.GetConfigurationFolder(owner, executionOptions), INSTALLER_USER_DATA_FILE_NAME);
    }

    /// <summary>
    /// Replaces the environment variables in a path, written as %NAME%, $NAME or ${NAME}, and a
    /// leading '~' by the home folder. Unknown variables are left as written.
    /// </summary>
    public static string? ExpandVariables(GlobalState owner, ExecutionOptions executionOptions, string? value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }

        if (value == "~" || value.StartsWith("~/", StringComparison.Ordinal) || value.StartsWith("~\\", StringComparison.Ordinal))
        {
            value = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + value.Substring(1);
        }

        return VariablePattern.Replace(value, match => GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, match.Groups["name"].Value) ?? match.Value);
    }
}
