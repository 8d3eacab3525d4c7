using System.Globalization;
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
    /// The current value of an environment variable as a whole number; <paramref name="defaultValue"/>
    /// when not set, and also when not a whole number if <paramref name="ignoreErrors"/>.
    /// </summary>
    public static int? GetMostAccurateValueOfEnvironmentVariableAsInt32(GlobalState owner, ExecutionOptions executionOptions, string name, int? defaultValue, bool ignoreErrors = false)
    {
        string? value = GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, name);

        if (string.IsNullOrWhiteSpace(value))
        {
            return defaultValue;
        }

        if (int.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int result))
        {
            return result;
        }

        if (!ignoreErrors)
        {
            throw new ValidationException(owner, executionOptions, "itgenbeh002", $"Environment variable '{name}' has value '{value}' which is no whole number.", "Please use a whole number such as '5'.");
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Environment variable '{name}' has value '{value}' which is no whole number. Use the default.", "itgenbeh003", LoggingLevel.Warning);

        return defaultValue;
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
    /// The folder for the trace logs forced by environment variable DRARITIX_CONFIGURATION_TRACE_FOLDER; null when not forced.
    /// </summary>
    public static string? GetForcedTraceLogFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return (GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_TRACE_FOLDER)
            ?? GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_TRACE_FOLDER))?.Trim();
    }

    /// <summary>
    /// The folder for the files of the environment forced by environment variable DRARITIX_CONFIGURATION_ENVIRONMENT_FOLDER; null when not forced.
    /// </summary>
    public static string? GetForcedEnvironmentFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_ENVIRONMENT_FOLDER)?.Trim();
    }

    /// <summary>
    /// The folder for backups forced by environment variable DRARITIX_CONFIGURATION_BACKUP_FOLDER; null when not forced.
    /// </summary>
    public static string? GetForcedBackupFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_BACKUP_FOLDER)?.Trim();
    }

    /// <summary>
    /// The folder for logs forced by environment variable DRARITIX_CONFIGURATION_LOG_FOLDER; null when not forced.
    /// </summary>
    public static string? GetForcedLogFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_LOG_FOLDER)?.Trim();
    }

    /// <summary>
    /// The folder for the logs of native calls forced by environment variable DRARITIX_CONFIGURATION_NATIVE_LOG_FOLDER; null when not forced.
    /// </summary>
    public static string? GetForcedNativeCallFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_NATIVE_LOG_FOLDER)?.Trim();
    }

    /// <summary>
    /// The folder for the providers forced by environment variable DRARITIX_CONFIGURATION_PROVIDERS_FOLDER; null when not forced.
    /// </summary>
    public static string? GetForcedProvidersFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_PROVIDERS_FOLDER)?.Trim();
    }

    /// <summary>
    /// The folder for the templates forced by environment variable DRARITIX_CONFIGURATION_TEMPLATES_FOLDER; null when not forced.
    /// </summary>
    public static string? GetForcedTemplatesFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_TEMPLATES_FOLDER)?.Trim();
    }

    /// <summary>
    /// The folder for the plug-ins forced by environment variable DRARITIX_CONFIGURATION_PLUGINS_FOLDER; null when not forced.
    /// </summary>
    public static string? GetForcedPluginsFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_PLUGINS_FOLDER)?.Trim();
    }

    /// <summary>
    /// The folder for the caches forced by environment variable DRARITIX_CONFIGURATION_CACHE_FOLDER; null when not forced.
    /// </summary>
    public static string? GetForcedRootCacheFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_CACHE_FOLDER)?.Trim();
    }

    /// <summary>
    /// The folder for the cache of web requests forced by environment variable DRARITIX_CONFIGURATION_HTTP_CACHE_FOLDER; null when not forced.
    /// </summary>
    public static string? GetForcedHttpCacheFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_HTTP_CACHE_FOLDER)?.Trim();
    }

    /// <summary>
    /// The folder for the cache of public downloads forced by environment variable DRARITIX_CONFIGURATION_PUBLIC_CACHE_FOLDER; null when not forced.
    /// </summary>
    public static string? GetForcedPublicCacheFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_PUBLIC_CACHE_FOLDER)?.Trim();
    }

    /// <summary>
    /// The folder for the permanent cache forced by environment variable DRARITIX_CONFIGURATION_PERMANENT_CACHE_FOLDER; null when not forced.
    /// </summary>
    public static string? GetForcedPermanentCacheFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_PERMANENT_CACHE_FOLDER)?.Trim();
    }

    /// <summary>
    /// The folder for the incremental data forced by environment variable DRARITIX_CONFIGURATION_INCREMENTAL_DATA_FOLDER; null when not forced.
    /// </summary>
    public static string? GetForcedIncrementalDataFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_INCREMENTAL_DATA_FOLDER)?.Trim();
    }

    /// <summary>
    /// The folder for the data cache forced by environment variable DRARITIX_CONFIGURATION_DATA_CACHE_CACHE_FOLDER; null when not forced.
    /// </summary>
    public static string? GetForcedDataCacheCacheFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_DATA_CACHE_CACHE_FOLDER)?.Trim();
    }

    /// <summary>
    /// The folder for the keychain forced by environment variable DRARITIX_CONFIGURATION_KEYCHAIN_FOLDER; null when not forced.
    /// </summary>
    public static string? GetForcedKeychainFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_KEYCHAIN_FOLDER)?.Trim();
    }

    /// <summary>
    /// The folder for the RSA key containers forced by environment variable DRARITIX_CONFIGURATION_RSA_FOLDER; null when not forced.
    /// </summary>
    public static string? GetForcedRsaContainerFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_RSA_FOLDER)?.Trim();
    }

    /// <summary>
    /// The databases folder forced by environment variable DRARITIX_CONFIGURATION_DATABASES_FOLDER; null when not forced.
    /// </summary>
    public string? GetForcedDatabasesFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_DATABASES_FOLDER)?.Trim();
    }

    /// <summary>
    /// The execution log file forced by environment variable DRARITIX_EXECUTION_LOG_FILE; null when not forced.
    /// </summary>
    public static string? GetForcedExecutionLogFileNamePath(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_EXECUTION_LOG_FILE)?.Trim();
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
