namespace Draritix.Basics;

/// <summary>
/// Defines the environment variable names used by Draritix Producer.
/// </summary>
public static class EnvironmentVariableNames
{
    /// <summary>
    /// The environment variable name containing the path to the secrets folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_SECRETS_FOLDER = "DRARITIX_SECRETS_FOLDER";
    
    /// <summary>
    /// The environment variable name containing a list of allowed language codes.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_ALLOWED_LANGUAGE_CODES = "DRARITIX_ALLOWED_LANGUAGE_CODES";
    
    /// <summary>
    /// The environment variable name containing the agent mode.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_AGENT_MODE = "DRARITIX_AGENT_MODE";
    
    /// <summary>
    /// The environment variable name containing the ASP.Net core environment.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_ASPNETCORE_ENVIRONMENT = "ASPNETCORE_ENVIRONMENT";
    
    /// <summary>
    /// The environment variable name containing the path to the backup folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_CONFIGURATION_BACKUP_FOLDER = "DRARITIX_CONFIGURATION_BACKUP_FOLDER";
    
    /// <summary>
    /// The environment variable name containing the path to the backup settings.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_CONFIGURATION_BACKUP_SETTINGS = "DRARITIX_CONFIGURATION_BACKUP_SETTINGS";
    
    /// <summary>
    /// The environment variable name containing the path to the cache folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_CONFIGURATION_CACHE_FOLDER = "DRARITIX_CONFIGURATION_CACHE_FOLDER";
    
    /// <summary>
    /// The environment variable name containing the path to the data cache folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_CONFIGURATION_DATA_CACHE_CACHE_FOLDER = "DRARITIX_CONFIGURATION_DATA_CACHE_CACHE_FOLDER";
    
    /// <summary>
    /// The environment variable name containing the path to the environment folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_CONFIGURATION_ENVIRONMENT_FOLDER = "DRARITIX_CONFIGURATION_ENVIRONMENT_FOLDER";
    
    /// <summary>
    /// The environment variable name containing the path to the configuration folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_CONFIGURATION_FOLDER = "DRARITIX_CONFIGURATION_FOLDER";
    
    /// <summary>
    /// The environment variable name containing the path to the http cache folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_CONFIGURATION_HTTP_CACHE_FOLDER = "DRARITIX_CONFIGURATION_HTTP_CACHE_FOLDER";

    /// <summary>
    /// The environment variable name containing the path to the incremental data folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_CONFIGURATION_INCREMENTAL_DATA_FOLDER = 
        "DRARITIX_CONFIGURATION_INCREMENTAL_DATA_FOLDER";
    
    /// <summary>
    /// The environment variable name containing the path to the hidden settings folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_CONFIGURATION_KEYCHAIN_FOLDER = "DRARITIX_CONFIGURATION_KEYCHAIN_FOLDER";

    /// <summary>
    /// The environment variable name containing the path to the log folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_CONFIGURATION_LOG_FOLDER = "DRARITIX_CONFIGURATION_LOG_FOLDER";
    
    /// <summary>
    /// The environment variable name containing the path to the native log folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_CONFIGURATION_NATIVE_LOG_FOLDER = "DRARITIX_CONFIGURATION_NATIVE_LOG_FOLDER";
    
    /// <summary>
    /// The environment variable name containing the path to the permanent cache folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_CONFIGURATION_PERMANENT_CACHE_FOLDER = "DRARITIX_CONFIGURATION_PERMANENT_CACHE_FOLDER";
    
    /// <summary>
    /// The environment variable name containing the path to the plugins folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_CONFIGURATION_PLUGINS_FOLDER = "DRARITIX_CONFIGURATION_PLUGINS_FOLDER";
    
    /// <summary>
    /// The environment variable name containing the path to the providers folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_CONFIGURATION_PROVIDERS_FOLDER = "DRARITIX_CONFIGURATION_PROVIDERS_FOLDER";
    
    /// <summary>
    /// The environment variable name containing the path to the public cache folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_CONFIGURATION_PUBLIC_CACHE_FOLDER = "DRARITIX_CONFIGURATION_PUBLIC_CACHE_FOLDER";
    
    /// <summary>
    /// The environment variable name containing the path to the RSA folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_CONFIGURATION_RSA_FOLDER = "DRARITIX_CONFIGURATION_RSA_FOLDER";

    /// <summary>
    /// The environment variable name containing the path to the sample folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_CONFIGURATION_SAMPLE_FOLDER = "DRARITIX_CONFIGURATION_SAMPLE_FOLDER";
    
    /// <summary>
    /// The environment variable name containing the path to the templates folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_CONFIGURATION_TEMPLATES_FOLDER = "DRARITIX_CONFIGURATION_TEMPLATES_FOLDER";
    
    /// <summary>
    /// The environment variable name containing the path to the trace folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_CONFIGURATION_TRACE_FOLDER = "DRARITIX_CONFIGURATION_TRACE_FOLDER";
    
    /// <summary>
    /// The environment variable name containing the container.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_CONTAINER = "container";
    
    /// <summary>
    /// The environment variable name containing the path to the databases folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_DATABASES_FOLDER = "DRARITIX_CONFIGURATION_DATABASES_FOLDER";
    
    /// <summary>
    /// The environment variable name containing the path to the direct trace file.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_DIRECT_TRACE_FILE_PATH = "DRARITIX_DIRECT_TRACE_FILE_PATH";
    
    /// <summary>
    /// The environment variable name signalling execution inside a container.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_DOTNET_RUNNING_IN_CONTAINER = "DOTNET_RUNNING_IN_CONTAINER";

    /// <summary>
    /// The environment variable name containing the path to the execution log file.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_EXECUTION_LOG_FILE = "DRARITIX_EXECUTION_LOG_FILE";

    /// <summary>
    /// The environment variable name containing the path to the home folder.
    /// </summary>
    /// <remarks>Linux and OSX only.</remarks>
    public const string ENVIRONMENT_VARIABLE_HOME = "HOME";
    
    /// <summary>
    /// The environment variable name controlling the .NET file locking.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_DOTNET_DISABLE_FILE_LOCKING = "DOTNET_SYSTEM_IO_DISABLEFILELOCKING";
    
    /// <summary>
    /// The environment variable name containing the home drive.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_HOMEDRIVE = "HOMEDRIVE";
    
    /// <summary>
    /// The environment variable name containing the home path.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_HOMEPATH = "HOMEPATH";
    
    /// <summary>
    /// The environment variable name containing the hostname.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_HOSTNAME = "HOSTNAME";

    /// <summary>
    /// The environment variable name containing the Kubernetes service host.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_KUBERNETES_SERVICE_HOST = "KUBERNETES_SERVICE_HOST";

    /// <summary>
    /// The environment variable name containing the language.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_LANG = "LANG";

    /// <summary>
    /// The environment variable name containing the license file path.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_LICENSE_FILE_PATH = "DRARITIX_LICENSE_FILE_PATH";

    /// <summary>
    /// The environment variable name containing the Licensing V2 (X) activation key.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_LICX_KEY = "DRARITIX_LICX_KEY";
    
    /// <summary>
    /// The environment variable name containing the license system activation key.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_LIC_KEY = "DRARITIX_LIC_KEY";

    /// <summary>
    /// The deprecated environment variable name containing the activation key.
    /// </summary>
    /// <remarks>
    /// Please use <see cref="ENVIRONMENT_VARIABLE_LIC_KEY"/>.
    /// </remarks>
    public const string ENVIRONMENT_VARIABLE_LICENSE_KEY_DEPRECATED = "DRARITIX_LICENSE_KEY";
    
    /// <summary>
    /// The environment variable name to signal logging IO to file.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_LOG_IO_TO_FILE = "DRARITIX_LOG_IO_TO_FILE";
    
    /// <summary>
    /// The environment variable name containing the path to the IO log file.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_LOG_IO_TO_FILE_NAME_PATH = "DRARITIX_LOG_IO_TO_FILE_NAME_PATH";
    
    /// <summary>
    /// The environment variable name to signal logging IO to file in realtime.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_LOG_IO_TO_FILE_REALTIME = "DRARITIX_LOG_IO_TO_FILE_REALTIME";

    /// <summary>
    /// The environment variable name containing the Draritix Studio environment.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_LS_ENVIRONMENT = "DRARITIX_LS_ENVIRONMENT";
    
    /// <summary>
    /// The environment variable name signalling a new Draritix Studio session.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_LS_NEW = "DRARITIX_LS_NEW";
    
    /// <summary>
    /// The environment variable name containing the session name.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_SESSION_NAME = "SESSIONNAME";
    
    /// <summary>
    /// The environment variable name containing the path to the startup report.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_STARTUP_REPORT_FILE = "DRARITIX_STARTUP_REPORT_FILE";
    
    /// <summary>
    /// The environment variable name to signal active tracing.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_TRACE_ACTIVE = "DRARITIX_TRACE_ACTIVE";
    
    /// <summary>
    /// The environment variable name containing the path to the trace folder.
    /// </summary>
    /// <remarks>Deprecated because <see cref="ENVIRONMENT_VARIABLE_CONFIGURATION_TRACE_FOLDER"/>.</remarks>
    public const string ENVIRONMENT_VARIABLE_TRACE_FOLDER = "DRARITIX_TRACE_FOLDER";
    
    /// <summary>
    /// The environment variable name containing the name of the OTLP trace service.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_TRACE_APPLICATION_NAME = "DRARITIX_TRACE_APPLICATION_NAME";

    /// <summary>
    /// The environment variable name containing the URI of the OTLP trace service.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_TRACE_OTLP_ENDPOINT = "DRARITIX_TRACE_OTLP_ENDPOINT";
    
    /// <summary>
    /// The environment variable name containing the headers of the OTLP trace service.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_TRACE_OTLP_HEADERS = "DRARITIX_TRACE_OTLP_HEADERS";

    /// <summary>
    /// The environment variable name containing the trace level of PostgreSQL.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_TRACE_PSQL = "DRARITIX_TRACE_PSQL";
    
    /// <summary>
    /// The environment variable name containing the trace name for the OTLP service.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_TRACE_SERVICE_NAME = "DRARITIX_TRACE_SERVICE_NAME";
    
    /// <summary>
    /// The environment variable name to signal active tracing to the console.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_TRACE_STDERR = "DRARITIX_TRACE_STDERR";
    
    /// <summary>
    /// The environment variable name to signal active tracing to CloudWatch.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_TRACE_TO_CLOUDWATCH = "DRARITIX_TRACE_TO_CLOUDWATCH";

    /// <summary>
    /// The environment variable name to signal active tracing to Elastic.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_TRACE_TO_ELASTIC_APM = "DRARITIX_TRACE_TO_ELASTIC_APM";

    /// <summary>
    /// The environment variable name to signal active tracing to event counters.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_TRACE_TO_EVENT_COUNTERS = "DRARITIX_TRACE_TO_EVENT_COUNTERS";

    /// <summary>
    /// The environment variable name to signal active tracing to file.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_TRACE_TO_FILE = "DRARITIX_TRACE_TO_FILE";

    /// <summary>
    /// The environment variable name containing the path to the user profile folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_USER_PROFILE_FOLDER = "DRARITIX_CONFIGURATION_USER_PROFILE_FOLDER";
    
    /// <summary>
    /// The environment variable name containing the path to the workspace folder.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_WORKSPACE_FOLDER = "DRARITIX_WORKSPACE_FOLDER";
}
