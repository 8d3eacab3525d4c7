using System.Collections.Generic;
using System.IO;
using Draritix.Basics;
using Draritix.Data;

#nullable disable

namespace Draritix.Producer;

/// <summary>
/// Provides an overview of file locations.
/// </summary>
public static class FileLocations
{
    /// <summary>
    /// File containing product installation user settings.
    /// </summary>
    private const string DRARITIX_PRODUCT_INSTALLATION_USER_FILE_NAME = "product-installation-user.settings";

    /// <summary>
    /// File containing product user settings.
    /// </summary>
    private const string DRARITIX_PRODUCT_USER_FILE_NAME = "product-user.settings";

    /// <summary>
    /// File prefix containing product installation translations.
    /// </summary>
    private const string DRARITIX_PRODUCT_INSTALLATION_TRANSLATIONS = "translations.";

    /// <summary>
    /// File suffix containing product installation translations.
    /// </summary>
    private const string DRARITIX_PRODUCT_INSTALLATION_TRANSLATIONS_EXT = ".cache";

    /// <summary>
    /// File containing product and language independent product installation translations.
    /// </summary>
    private const string DRARITIX_PRODUCT_INSTALLATION_TRANSLATIONS_WITHOUTLANG = "translations.cache";

    /// <summary>
    /// Name of LobCache configuration file.
    /// </summary>
    public const string LOB_CACHE_FILE = "lobcache.json";

    private static readonly object _draritixTempDirectoryLock = new();
    private static string _draritixTempDirectory;

    private static readonly object _applicationDataDirectoryLock = new();
    private static string _applicationDataDirectory;

    private static readonly object _directoriesWithAdditionalFilesLock = new();
    private static Dictionary<string, string> _directoriesWithAdditionalFiles;

    /// <summary>
    /// Gets the directory where products specific files are stored, e.g. to support multiple installations of a SaaS connector.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Directory.</returns>
    public static string GetDraritixProductDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        return
            Path.Combine(
                FileBasicUtility.GetProductsDirectory(owner, executionOptions),
                GetDraritixProductPathElement(owner, executionOptions)
                    );
    }

    /// <summary>
    /// Returns the product name of the top-level assembly without its leading brand prefix, or null
    /// or empty when there is none.
    /// </summary>
    private static string GetDraritixProductInformationalName(GlobalState cs, ExecutionOptions executionOptions, string removeFromName = "Draritix ")
    {
        AssemblyInfo executingAssemblyInfo = AssemblyInfo.GetTopLevelAssemblyInformation(cs, executionOptions, false);

        // A missing top-level assembly gives null, which the caller then replaces with a fallback
        // name.
        string result = executingAssemblyInfo?.Product;

        if (!string.IsNullOrEmpty(result))
        {
            // StartsWith with no comparison argument uses the current culture, so the prefix match
            // follows the culture's comparison rules. Example: "Draritix Invoicing" becomes
            // "Invoicing".
            if (result.StartsWith(removeFromName))
            {
                result = result[removeFromName.Length..];
            }
        }

        return result;
    }

    /// <summary>
    /// Determines the name of the product.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Lowercase path element.</returns>
    public static string GetDraritixProductPathElement(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The application name keeps each product in its own folder below the shared products
        // directory, so several products can sit side by side.
        string applicationName = ApplicationHelper.GetApplicationName(owner, executionOptions);

        // Applications without a name share the "Unclassified" folder instead of being placed in
        // the products directory itself.
        if (string.IsNullOrEmpty(applicationName))
        {
            applicationName = "Unclassified";
        }

        return
            FileBasicUtility.GetNormalizedFileName(owner, executionOptions, applicationName);
    }

    /// <summary>
    /// Gets the directory where product installations (cache [and application data]).
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Directory.</returns>
    public static string GetDraritixProductInstallationsDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        // All installations and versions of one product sit below "Inst", next to the product-wide
        // user settings file.
        return
            Path.Combine(
                GetDraritixProductDirectory(owner, executionOptions),
                "Inst"
                );
    }

    /// <summary>
    /// Gets the directory where product installation (or version) specific files are stored.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Directory.</returns>
    public static string GetDraritixProductInstallationsDataAccessPointDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        return
            Path.Combine(
                GetDraritixProductInstallationDirectory(owner, executionOptions),
                "DataAccessPoint"
                );
    }

    /// <summary>
    /// Gets the directory where product templates are stored.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Directory.</returns>
    public static string GetDraritixProductInstallationsDataAccessPointTemplatesDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        return
            Path.Combine(
                GetDraritixProductInstallationsDataAccessPointDirectory(owner, executionOptions),
                "Templates"
                );
    }

    /// <summary>
    /// Gets the directory where product installation (or version) specific files are stored.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Directory.</returns>
    public static string GetDraritixProductInstallationDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The installation folder name comes from the product name, then from the application
        // system name and version, then from "Unknown". Each fallback is traced so a changed
        // folder can be explained later.
        string installation = GetDraritixProductInformationalName(owner, executionOptions);

        if (string.IsNullOrEmpty(installation))
        {
            installation = ApplicationHelper.GetApplicationSystemNameVersion(owner, executionOptions);

            DraritixTrace.WriteLine(owner, executionOptions, "Could not determine product installation. Falling back to the application system name '" + installation + "'.", "itgenube326");
        }

        if (string.IsNullOrEmpty(installation))
        {
            installation = "Unknown";

            DraritixTrace.WriteLine(owner, executionOptions, "Could not determine product installation. Falling back to '" + installation + "'.", "itgenube327");
        }

        return
            Path.Combine(
                GetDraritixProductInstallationsDirectory(owner, executionOptions),
                FileBasicUtility.GetNormalizedFileName(owner, executionOptions, installation)
            );
    }

    /// <summary>
    /// Gets the global directory with all Query Tool information.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Location.</returns>
    public static string GetDraritixProductQueryToolCentralDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Shared by all products and not separated per product or installation.
        return
            Path.Combine(
                FileBasicUtility.GetProductsDirectory(owner, executionOptions),
                "Draritix Query Tool"
            );
    }

    /// <summary>
    /// Gets the scripts directory of the global Query Tool.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Location.</returns>
    public static string GetDraritixQueryToolScriptsDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Path.Combine(GetDraritixProductQueryToolCentralDirectory(owner, executionOptions), "Scripts");
    }

    /// <summary>
    /// File to store logging information, including verbose logging.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>The file to store logging information, including verbose logging.</returns>
    public static string GetLoggingFile(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Placed in temp, so the logging file belongs to the current installation and not to the
        // product as a whole.
        return Path.Combine(GetApplicationTempDirectory(owner, executionOptions), "logging.xml");
    }

    /// <summary>
    /// File to store cache information about add-ins.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>The addin cache file.</returns>
    public static string GetAddInCacheFile(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Path.Combine(GetApplicationCacheDirectory(owner, executionOptions), "addincache.json");
    }

    /// <summary>
    /// Directory for new Edge-browser (started in the UI).
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Directory for new Edge-browser (started in the UI).</returns>
    public static string GetDraritixBrowserTempDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Path.Combine(GetApplicationCacheDirectory(owner, executionOptions), "webview2");
    }

    /// <summary>
    /// Gets the global directory for temporary files like no application specific installation exists.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    public static string GetDraritixTempDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Double-checked locking: the unlocked read skips the lock once the value is set, and the
        // second check inside the lock stops two threads from both computing it.
        if (_draritixTempDirectory == null)
        {
            lock (_draritixTempDirectoryLock)
            {
                if (_draritixTempDirectory == null)
                {
                    // Cached once per process from the data directory, so the temp location
                    // follows the installation that was resolved first and never changes
                    // afterwards.
                    _draritixTempDirectory = Path.Combine(GetApplicationDataDirectory(owner, executionOptions), "temp");
                }
            }
        }

        return _draritixTempDirectory;
    }

    /// <summary>
    /// Directory where the application can create temporary files.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Directory where the application can create temporary files.</returns>
    public static string GetApplicationTempDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Currently the same location as the global temp directory.
        return GetDraritixTempDirectory(owner, executionOptions);
    }

    /// <summary>
    /// Gets the location of the local application installation. This is application independent.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Local application installation directory.</returns>
    public static string GetApplicationDataDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (string.IsNullOrEmpty(_applicationDataDirectory))
        {
            lock (_applicationDataDirectoryLock)
            {
                if (string.IsNullOrEmpty(_applicationDataDirectory))
                {
                    // The cached data directory is built from the product installation directory,
                    // so the first caller's owner and options fix the path for the whole process;
                    // later callers with other options still get this value.
                    _applicationDataDirectory =
                        Path.Combine(
                            GetDraritixProductInstallationDirectory(owner, executionOptions),
                            "AppData"
                        );
                }
            }

            // Checked outside the lock so a failed resolution throws for every caller instead of
            // caching an empty value; the next call tries again.
            if (string.IsNullOrEmpty(_applicationDataDirectory))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenube020", "Could not determine location of application's data directory.");
            }
        }

        return _applicationDataDirectory;
    }

    /// <summary>
    /// Gets the location of the local application installation history for searches.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <param name="category">Category of query and settings of a history.</param>
    /// <returns>Local application search history.</returns>
    public static string GetSearchHistoryFile(GlobalState owner, ExecutionOptions executionOptions, string category)
    {
        return
            Path.Combine(
                GetApplicationDataDirectory(owner, executionOptions),
                "searchhistory-" + FileBasicUtility.GetNormalizedFileName(owner, executionOptions, category) + ".json"
                );
    }
    /// <summary>
    /// Directory where the application will store optimized data, e.g. the multi-core JIT profile (Startup.Profile).
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Directory where the application will store optimized data.</returns>
    public static string GetApplicationOptimizationDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Path.Combine(GetApplicationDataDirectory(owner, executionOptions), "optimized");
    }

    /// <summary>
    /// Directory where the start process for applcation related processes are stored.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Directory where the start process for applcation related processes are stored.</returns>
    public static string GetDraritixStarterDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Path.Combine(GetDraritixTempDirectory(owner, executionOptions), "starter");
    }

    /// <summary>
    /// Gets the location of the application fast access information.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Location of the application fast access information.</returns>
    public static string GetApplicationCacheDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Path.Combine(GetApplicationDataDirectory(owner, executionOptions), "cache");
    }

    /// <summary>
    /// Gets the location of user settings for the current product.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Location of application user settings.</returns>
    public static string GetProductInstallationUserSettingsFile(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Specific to one installation, so each version keeps its own settings.
        return Path.Combine(GetDraritixProductInstallationDirectory(owner, executionOptions), DRARITIX_PRODUCT_INSTALLATION_USER_FILE_NAME);
    }

    /// <summary>
    /// Gets the name of file with user settings for the general software product.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Location.</returns>
    public static string GetProductUserSettingsFile(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Product-wide, so it is shared by all installations, unlike the installation user
        // settings file.
        return Path.Combine(GetDraritixProductDirectory(owner, executionOptions), DRARITIX_PRODUCT_USER_FILE_NAME);
    }

    /// <summary>
    /// Gets the product installation and language specific location of translations to other languages.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <param name="languageCode">Code of the language.</param>
    /// <returns>Location of application translations.</returns>
    public static string GetProductInstallationTranslationsCacheFile(GlobalState owner, ExecutionOptions executionOptions, string languageCode)
    {
        return
            Path.Combine(
                GetDraritixProductInstallationDirectory(owner, executionOptions),
                DRARITIX_PRODUCT_INSTALLATION_TRANSLATIONS + FileBasicUtility.GetNormalizedFileName(owner, executionOptions, languageCode, allowSpaces: true) + DRARITIX_PRODUCT_INSTALLATION_TRANSLATIONS_EXT
            );
    }

    /// <summary>
    /// Gets the product installation location of translations to other languages.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Location of application translations.</returns>
    public static string GetProductInstallationTranslationsCacheFileWithoutLanguage(GlobalState owner, ExecutionOptions executionOptions)
    {
        return
            Path.Combine(
                GetDraritixProductInstallationDirectory(owner, executionOptions),
                DRARITIX_PRODUCT_INSTALLATION_TRANSLATIONS_WITHOUTLANG
            );
    }

    /// <summary>
    /// Gets the name for generated AnyDesk download.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Location.</returns>
    public static string GetAnyDeskFile(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Path.Combine(GetApplicationTempDirectory(owner, executionOptions), "anydesk.exe");
    }

    /// <summary>
    /// Gets location of Multi-Core JIT profile file to aid in load optimization.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Location of Multi-Core JIT profile file to aid in load optimization.</returns>
    public static string GetMultiCoreJITProfileFile(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Path.Combine(GetApplicationOptimizationDirectory(owner, executionOptions), "Startup.Profile");
    }

    /// <summary>
    /// Gets the application-branded name for AnyDesk download.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Location.</returns>
    public static string GetAnydeskPreferredFileName(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The brand code is used as given, without normalizing it for file names.
        return
            "anydesk " +
            ProductBrand.GetApplicationBrand(owner, executionOptions).Code +
            " support" + ".exe";
    }

    /// <summary>
    /// Gets the application-branded name for TeamViewer download.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Location.</returns>
    public static string GetTeamViewerPreferredFileName(GlobalState owner, ExecutionOptions executionOptions)
    {
        return
            "teamviewer " +
            ProductBrand.GetApplicationBrand(owner, executionOptions).Code +
            " support" + ".exe";
    }

    /// <summary>
    /// Gets the directories whichcontain additional files for the application.<br/>
    /// E.g. VSTO-installations do not consider the RunAs.exe-location to be the applications's lication.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Directories whichcontain additional files for the application.</returns>
    public static Dictionary<string, string> GetDirectoriesWithAdditionalFiles(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (_directoriesWithAdditionalFiles == null)
        {
            lock (_directoriesWithAdditionalFilesLock)
            {
                if (_directoriesWithAdditionalFiles == null)
                {
                    // The dictionary is filled locally and assigned to the shared field only when
                    // complete, so a thread that sees the field as non-null outside the lock
                    // always reads a filled dictionary.
                    Dictionary<string, string> directories = new Dictionary<string, string>(6);

                    // Path.GetDirectoryName returns null for a root or empty location, and the
                    // empty check skips it.
                    string executingDir = Path.GetDirectoryName(AssemblyInfo.GetExecutingAssemblyLocation(owner, executionOptions));

                    if (!string.IsNullOrEmpty(executingDir))
                    {
                        // AddOrKeep keeps the first label for a directory, so when the executing
                        // assembly folder and the application folder match, the entry stays
                        // labelled "executing assembly". The order of the additions below decides
                        // which label wins.
                        directories.AddOrKeep(owner, executionOptions, executingDir, "executing assembly");
                    }

                    // Normally, VSTO-installations do not consider the RunAs.exe-location to be the applications's lication.

                    executingDir = GetApplicationFolder(owner, executionOptions);

                    if (!string.IsNullOrEmpty(executingDir))
                    {
                        directories.AddOrKeep(owner, executionOptions, executingDir, "VSTO application folder");
                    }

                    string applicationAssemblyLocation = AssemblyInfo.GetApplicationAssembly(owner, executionOptions)?.Location;

                    // Location may also be an empty string, for example for an assembly loaded
                    // from memory; the empty check on the directory below skips that case.
                    if (applicationAssemblyLocation != null)
                    {
                        executingDir = Path.GetDirectoryName(applicationAssemblyLocation);

                        if (!string.IsNullOrEmpty(executingDir))
                        {
                            directories.AddOrKeep(owner, executionOptions, executingDir, "application assembly");
                        }
                    }
                    
                    // Resolving the data directory here can throw when no location can be
                    // determined, in which case the shared field stays unset.
                    executingDir = GetApplicationDataDirectory(owner, executionOptions);

                    if (!string.IsNullOrEmpty(executingDir))
                    {
                        directories.AddOrKeep(owner, executionOptions, executingDir, "application data");
                    }

                    _directoriesWithAdditionalFiles = directories;
                }
            }
        }

        return _directoriesWithAdditionalFiles;
    }

    /// <summary>
    /// Location of current product.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <returns>Location of current product.</returns>
    public static string GetApplicationFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Returns null when the location is null or a root path, which callers must allow for.
        return Path.GetDirectoryName(AssemblyInfo.GetExecutingAssemblyLocation(owner, executionOptions));
    }

    /// <summary>
    /// Returns a temp fileName.
    /// </summary>
    /// <param name="owner">The globally shared state.</param>
    /// <param name="executionOptions">Options for execution</param>
    /// <param name="extension">Extension to assign to file. E.g. '.txt'.</param>
    /// <param name="proposal">Proposed name for temp file.</param>
    /// <param name="path">Path where to create the temp file.</param>
    /// <param name="register">Should the temp file be registered for cleanup?</param>
    /// <returns>The temp file name.</returns>
    public static string CreateTempFileName(GlobalState owner, ExecutionOptions executionOptions, string extension = null, string proposal = null, string path = null, bool register = false)
    {
        // Without a path the file goes into the installation temp directory. With overwrite set to
        // false, an existing file is not replaced.
        return
            FileUtility.GetTempFileName(
                owner, executionOptions,
                path ?? GetApplicationTempDirectory(owner, executionOptions), extension, proposal, forceRequestedFileName: false,
                register: register
            );
    }
}
