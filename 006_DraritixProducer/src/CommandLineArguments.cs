namespace Draritix.Producer;

/// <summary>
/// Specifies the identifiers in the command line arguments.
/// </summary>
public class CommandLineArguments
{
    /// <summary>
    /// Identifies the request argument for help in short notation.
    /// </summary>
    public const string PARAM_HELP_SHORT = "?";

    /// <summary>
    /// Identifies the request argument for help in long notation.
    /// </summary>
    public const string PARAM_HELP_LONG = "help";

    /// <summary>
    /// Identifies the request argument for interactive preparation of a database in short notation.
    /// </summary>
    public const string PARAM_INTERACTIVE_SHORT = "i";

    /// <summary>
    /// Identifies the request argument for interactive preparation of a database in long notation.
    /// </summary>
    public const string PARAM_INTERACTIVE_LONG = "interactive";

    /// <summary>
    /// Identifies the request argument for silent execution in long notation.
    /// </summary>
    public const string PARAM_SILENT_LONG = "silent";

    /// <summary>
    /// Identifies the request argument for quiet execution in long notation.
    /// </summary>
    public const string PARAM_QUIET_LONG = "quiet";

    /// <summary>
    /// Identifies the request argument for prefix with timestamp while logging in short notation.
    /// </summary>
    public const string PARAM_PREFIX_TIMESTAMP_SHORT = "t";

    /// <summary>
    /// Identifies the request argument for prefix with timestamp while logging in long notation.
    /// </summary>
    public const string PARAM_PREFIX_TIMESTAMP_LONG = "timestamp";

    /// <summary>
    /// Identifies the request argument for providing an execution file in short notation.
    /// </summary>
    public const string PARAM_FILE_SHORT = "f";

    /// <summary>
    /// Identifies the request argument for providing an execution file in long notation.
    /// </summary>
    public const string PARAM_FILE_LONG = "file";

    /// <summary>
    /// Identifies the request argument for user in short notation.
    /// </summary>
    public const string PARAM_USER_SHORT = "u";

    /// <summary>
    /// Identifies the request argument for user in long notation.
    /// </summary>
    public const string PARAM_USER_LONG = "user";

    /// <summary>
    /// Identifies the request argument for password in short notation.
    /// </summary>
    public const string PARAM_PASSWORD_SHORT = "p";

    /// <summary>
    /// Identifies the request argument for password in long notation.
    /// </summary>
    public const string PARAM_PASSWORD_LONG = "password";

    /// <summary>
    /// Identifies the request argument for encrypted password in short notation.
    /// </summary>
    public const string PARAM_ENCRYPTED_PASSWORD_SHORT = "e";

    /// <summary>
    /// Identifies the request argument for encrypted password in long notation.
    /// </summary>
    public const string PARAM_ENCRYPTED_PASSWORD_LONG = "encryptedpassword";

    /// <summary>
    /// Identifies the outdated request argument for connection in short notation.
    /// </summary>
    public const string PARAM_DATABASE_OLD_SHORT = "c";

    /// <summary>
    /// Identifies the outdated request argument for connection in long notation.
    /// </summary>
    public const string PARAM_DATABASE_OLD_LONG = "connection";

    /// <summary>
    /// Identifies the request argument for database in short notation.
    /// </summary>
    public const string PARAM_DATABASE_SHORT = "d";

    /// <summary>
    /// Identifies the request argument for database in long notation.
    /// </summary>
    public const string PARAM_DATABASE_LONG = "database";

    /// <summary>
    /// Identifies the request argument for log file in short notation.
    /// </summary>
    public const string PARAM_LOG_FILE_SHORT = "l";

    /// <summary>
    /// Identifies the request argument for log file in long notation.
    /// </summary>
    public const string PARAM_LOG_FILE_LONG = "logfile";

    /// <summary>
    /// Identifies the request argument for verbose output in long notation.
    /// </summary>
    public const string PARAM_VERBOSE_LONG = "verbose";

    /// <summary>
    /// Identifies the request argument for log overwrite in short notation.
    /// </summary>
    public const string PARAM_LOG_FILE_OVERWRITE_SHORT = "lo";

    /// <summary>
    /// Identifies the request argument for log overwrite in long notation.
    /// </summary>
    public const string PARAM_LOG_FILE_OVERWRITE_LONG = "logoverwrite";

    /// <summary>
    /// Identifies the request argument for variables in short notation.
    /// </summary>
    public const string PARAM_VARIABLES_SHORT = "v";

    /// <summary>
    /// Identifies the request argument for variables in long notation.
    /// </summary>
    public const string PARAM_VARIABLES_LONG = "variables";

    /// <summary>
    /// Identifies the request argument for provider attributes in short notation.
    /// </summary>
    public const string PARAM_PROVIDER_ATTRIBUTES_SHORT = "a";

    /// <summary>
    /// Identifies the request argument for provider attributes in long notation.
    /// </summary>
    public const string PARAM_PROVIDER_ATTRIBUTES_LONG = "attributes";

    /// <summary>
    /// Identifies the request argument for set license key in short notation.
    /// </summary>
    public const string PARAM_LICENSE_KEY_SHORT = "lk";

    /// <summary>
    /// Identifies the request argument for set license key in long notation.
    /// </summary>
    public const string PARAM_LICENSE_KEY_LONG = "licensekey";

    /// <summary>
    /// Identifies the request argument for accepting the license in long notation.
    /// </summary>
    public const string PARAM_ACCEPT_LICENSE_LONG = "acceptlicense";

    /// <summary>
    /// Identifies the request argument for contact first name in long notation.
    /// </summary>
    public const string PARAM_PERSON_FIRST_NAME_LONG = "personfirstname";

    /// <summary>
    /// Identifies the request argument for contact last name in long notation.
    /// </summary>
    public const string PARAM_PERSON_LAST_NAME_LONG = "personlastname";

    /// <summary>
    /// Identifies the request argument for contact work phone number in long notation.
    /// </summary>
    public const string PARAM_PERSON_PHONE_WORK_LONG = "personphonework";

    /// <summary>
    /// Identifies the request argument for showing license information in long notation.
    /// </summary>
    public const string PARAM_LICENSE_INFO_LONG = "licenseinfo";

    /// <summary>
    /// Identifies the request argument for tracing in long notation.
    /// </summary>
    public const string PARAM_TRACE_LONG = "trace";

    /// <summary>
    /// Identifies the request argument for tracing to file in long notation.
    /// </summary>
    public const string PARAM_TRACE_TO_FILE_LONG = "tracetofile";

    /// <summary>
    /// Identifies the request argument for tracing to folder in long notation.
    /// </summary>
    public const string PARAM_TRACE_FOLDER_LONG = "tracefolder";
}
