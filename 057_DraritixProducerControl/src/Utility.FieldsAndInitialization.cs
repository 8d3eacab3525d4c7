using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.ExactOnline;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Microsoft.Win32;

namespace Draritix.Producer.Control;

/// <summary>
/// Utility functions for core components of Draritix components that can be used without Excel.
/// </summary>
public partial class Utility : UtilityBase
{
    public bool IsRelocatingXlam => isRelocatingXlam;

    /// <summary>
    /// Text to replace the 'select' keyword with.
    /// </summary>
    private const string REPLACE_SELECT_TOKEN = "$$REPLACE_SELECT$$";

    /// <summary>
    /// Environment variable to define custom registry settings.
    /// </summary>
    private const string ENVVAR_REGISTRY_PATH = "DRARITIX_REPOSITORY";

    /// <summary>
    /// Default timeout in milliseconds for waiting for initializations.
    /// </summary>
    private const int defaultWaitForInitializationTimeoutMs = 5000;

    /// <summary>
    /// Default maximum number of pre-caching threads.
    /// </summary>
    private const int defaultMaximumPreCachingThreads = 12;

    /// <summary>
    /// Default throttling interval in milliseconds for pre-caching.
    /// </summary>
    private const long defaultPreCachingThrottlingIntervalMs = 500L;

    /// <summary>
    /// Timeout in milliseconds for waiting for the end of batch jobs.
    /// </summary>
    private const double defaultBatchTerminationWaitTimeMs = 60000.0;

    /// <summary>
    /// Default wait for completion of batch thread.
    /// </summary>
    private const bool defaultWaitForBatchThreadCompletion = true;

    /// <summary>
    /// Version for latest repository change, needed to determine and upgrade character encoding and file name change of the files.
    /// </summary>
    public const long LATEST_REPOS_VERSION = 20;

    /// <summary>
    /// Artifical color used in the Campaign Manager to indicate that a table is for the Campaign Manager Data Model.
    /// </summary>
    public const int ModelTabColor = 17;

    /// <summary>
    /// Maximum supported precision by Microsoft .NET for double.
    /// </summary>
    public const int MAX_PRECISION_NET_DOUBLE = 28;

    /// <summary>
    /// Maximum supported scale by Microsoft .NET for double.
    /// </summary>
    public const int MAX_SCALE_NET_DOUBLE = 15;

    /// <summary>
    /// Name of the add-in workbook without extension.
    /// </summary>
    public const string DRARITIX_CONTROL_XLAM_NAME_WITHOUT_EXTENSION = "Draritix Control functions";

    /// <summary>
    /// Name of the add-in workbook with extension.
    /// </summary>
    public const string DRARITIX_CONTROL_XLAM_NAME_WITH_EXTENSION = "Draritix Control functions.xlam";

    /// <summary>
    /// Name of the source add-in workbook without extension.
    /// </summary>
    private const string DRARITIX_CONTROL_XLAM_SOURCE_NAME_WITHOUT_EXTENSION = "Draritix Control functions-source";

    private const int maximumTextLength = 128000;

    public readonly string DRARITIX_CONTROL_MODEL_EXTENSION = "controlmodel";

    /// <summary>
    /// Caches of models by model name cached per connection per model model type.
    /// </summary>
    private Dictionary<string, ModelCache> modelNamesToModelCache;

    /// <summary>
    /// Cached per user session.
    /// </summary>
    private Dictionary<string, Assembly> assemblyCache;

    private bool isInitializationStarted;

    private bool isRelocatingXlam;

    /// <summary>
    /// COM error code for a bad index.
    /// </summary>
    private const uint DISP_E_BADINDEX = 2147614731u;

    private const string officeGeneralRegistryKeyName = "General";

    private readonly object xlamFolderLock = new();

    private object initializationLock = new();

    private object refreshLock = new();

    private Version officeVersion;

    private SystemWorkingContext systemWorkingContext;

    private const int defaultRetryLimit = 30;

    private Microsoft.Office.Interop.Excel.Range lastRange;

    private int pendingCount;

    private int processedCount;

    private static DateTime? lastCheckStarted;

    private static DateTime? lastCheckFinished;

    private static DateTime? lastRefreshStarted;

    private static DateTime? lastRefreshFinished;

    private Utility(
        GlobalState                         owner,
        ExecutionOptions                    executionOptions
    ) : this(owner, executionOptions, Assembly.GetExecutingAssembly(), new UserInteraction(owner, executionOptions, GetMasterApplication()))
    {
    }

    protected Utility
    (
        GlobalState                         owner,
        ExecutionOptions                    executionOptions,
        Assembly                            applicationAssembly,
        IUserInteraction                    userInteraction
    ) : base(owner, executionOptions, applicationAssembly, userInteraction)
    {
        DraritixTrace.WriteLine(owner, executionOptions, "Construct Draritix Control Utility.", "itgenuct001", loggingLevel: LoggingLevel.Info);

        modelNamesToModelCache = new Dictionary<string, ModelCache>();
        assemblyCache          = new Dictionary<string, Assembly>();

        DraritixTrace.WriteLine(owner, executionOptions, "Constructed Draritix Control Utility.", "itgenuct002", loggingLevel: LoggingLevel.Info);
    }

    private string xlamFileName;

    public string XlamFileName
    { 
        get
        { 
            if (string.IsNullOrEmpty(xlamFileName))
            {
                xlamFileName = DRARITIX_CONTROL_XLAM_NAME_WITH_EXTENSION;
            }

            return xlamFileName;
        }
    }

    private string xlamSourceFileName;

    public string XlamSourceFileName
    { 
        get
        { 
            if (string.IsNullOrEmpty(xlamSourceFileName))
            {
                xlamSourceFileName = DRARITIX_CONTROL_XLAM_SOURCE_NAME_WITHOUT_EXTENSION + ".xlam";
            }

            return xlamSourceFileName;
        }
    }

    /// <summary>
    /// Name of the environment variable which can be used to define a cohort of Draritix Control instance from the same base.
    /// </summary>
    private const string DRARITIX_CONTROL_XLAM_FOLDER_ENVVAR_NAME = "DRARITIX_CONTROL_XLAM_FOLDER";
    private string       xlamFolder;
    private string       xlamShortName;
    private string       xlamFilePath;
    private string       xlamName;
    const string customXlamFolderIndicator     = "found";
    const string customXlamFolderBadIndexIndicator = "Bad index";
    const string customXlamFolderRetrieveErrorIndicator     = "Error";
    const string customXlamFolderNotfoundIndicator = "not found";
    const string customXlamFolderInstalledStatusIndicator = "from installed status";

    /// <summary>
    /// Resolves the add-in folder once per instance and returns it together with a short ID. The
    /// short ID is non-null only when the environment variable names an existing directory.
    /// Otherwise the folder is the Office add-ins folder and the ID is null, so the add-in workbook
    /// keeps its plain name.
    /// </summary>
    private (string xlamFolder, string xlamShortName) GetDesiredXlamFolder(
        GlobalState                         owner,
        ExecutionOptions                    executionOptions
        )
    {
        // Double-checked locking: the unlocked test avoids taking the lock once the folder is
        // known. The second test inside the lock stops two threads from both resolving it and
        // logging twice. Both the folder and the short ID are set under the lock before it is
        // released.
        if (string.IsNullOrEmpty(xlamFolder))
        {
            lock (xlamFolderLock)
            {
                if (string.IsNullOrEmpty(xlamFolder))
                {
                    string customXlamFolder = Environment.GetEnvironmentVariable(DRARITIX_CONTROL_XLAM_FOLDER_ENVVAR_NAME);
                    bool isCustomXlamFolderSpecified = !string.IsNullOrEmpty(customXlamFolder);

                    if (isCustomXlamFolderSpecified && Directory.Exists(customXlamFolder))
                    {
                        // The ID comes from the first 8 hex characters of the checksum of the
                        // lower-cased path, so the same folder always gets the same ID whatever
                        // its casing. Eight hex digits fit in a long without overflow. For
                        // example, "0000ff10" parses to 65296. If parsing fails the discard keeps
                        // customXlamFolderId at 0, so the name then gets the suffix "-0".
                        _ = long.TryParse(Encryption.DetermineChecksum(owner, executionOptions, customXlamFolder.ToLower()).Substring(0, 8), NumberStyles.HexNumber, null, out long customXlamFolderId);

                        xlamShortName = $"{customXlamFolderId}";
                        xlamFolder = customXlamFolder;

                        DraritixTrace.WriteLine(owner, executionOptions, $"Found deviating XLAM folder defined by environment variable '{DRARITIX_CONTROL_XLAM_FOLDER_ENVVAR_NAME}' (ID '{xlamShortName}'): {customXlamFolder}", "itgenuct003", loggingLevel: LoggingLevel.Info);
                    }
                    else
                    {
                        xlamFolder = GetOfficeHomeDirectory(owner, executionOptions);
                        xlamShortName = null;

                        // A set but missing folder falls back silently to the default. It is
                        // logged as a warning so that the ignored setting can be noticed.
                        if (!isCustomXlamFolderSpecified)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"No deviating XLAM folder is specified using the environment variable '{DRARITIX_CONTROL_XLAM_FOLDER_ENVVAR_NAME}'. Use the default location '{xlamFolder}'.",
                                "itgenuct004",
                                loggingLevel: LoggingLevel.Info
                            );
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"The deviating XLAM folder specified by the environment variable '{DRARITIX_CONTROL_XLAM_FOLDER_ENVVAR_NAME}' does not exist. Use the default location '{xlamFolder}'.",
                                "itgenuct005",
                                loggingLevel: LoggingLevel.Warning
                            );
                        }
                    }
                }
            }
        }

        return (xlamFolder, xlamShortName);
    }

    public string GetDesiredActiveXlamFilePath(
        GlobalState                         owner,
        ExecutionOptions                    executionOptions
    )
    {
        // Cached after the first call. Later changes to the environment variable have no effect
        // for the life of this instance.
        if (string.IsNullOrEmpty(xlamFilePath))
        {
            var tuple = GetDesiredXlamFolder(owner, executionOptions);
            var xlamFolderPath = tuple.xlamFolder;

            xlamFilePath = Path.Combine(xlamFolderPath, GetDesiredActiveXlamName(owner, executionOptions) + ".xlam");
        }

        return xlamFilePath;
    }

    public string GetDesiredActiveXlamName(
        GlobalState                         owner,
        ExecutionOptions                    executionOptions
    )
    {
        // The suffix separates add-in workbooks that share one folder base. For example, ID 65296
        // gives "Draritix Control functions-65296". Without an ID the name equals the plain
        // constant, so the default location keeps the standard name.
        if (string.IsNullOrEmpty(xlamName))
        {
            var tuple   = GetDesiredXlamFolder(owner, executionOptions);
            var xlamId = tuple.xlamShortName;

            if (!string.IsNullOrEmpty(xlamId))
            {
                xlamName = $"{DRARITIX_CONTROL_XLAM_NAME_WITHOUT_EXTENSION}-{xlamId}";
            }
            else
            {
                xlamName = DRARITIX_CONTROL_XLAM_NAME_WITHOUT_EXTENSION;
            }
        }

        if (string.IsNullOrEmpty(xlamName) || xlamName == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenuct332",
                "Missing desired XLAM name."
            );
        }

        return xlamName;
    }

    /// <summary>
    /// Builds the path of the per-user add-ins folder under the roaming application data folder.
    /// The folder name is read from the registry key of the running Office major.minor version.
    /// </summary>
    private string GetOfficeHomeDirectory(
        GlobalState                          owner,
        ExecutionOptions                     executionOptions
    )
    {
        string? folderName;

        // A registry or version lookup failure is reported without rethrowing, because a fallback
        // name is still available below.
        try
        {
            var officeVersion = GetOfficeVersion(owner, executionOptions);

            var majorMinorVersion = $"{officeVersion.Major}.{officeVersion.Minor}";

            DraritixTrace.WriteLine(owner, executionOptions, $"Retrieving add-ins folder name for Office version '{majorMinorVersion}'.", "itgenuct006", loggingLevel: LoggingLevel.Info);

            var path = $@"SOFTWARE\Microsoft\Office\{majorMinorVersion}\Common\General";

            using (var hive = Registry.CurrentUser.OpenSubKey(path))
            {
                if (hive != null)
                {
                    folderName = (string?)hive.GetValue("Addins");
                    DraritixTrace.WriteLine(owner, executionOptions, $"Found add-ins folder name in registry: '{folderName}'.", "itgenuct007", loggingLevel: LoggingLevel.Info);
                }
                else
                {
                    folderName = null;
                    DraritixTrace.WriteLine(owner, executionOptions, $"Did not find add-ins folder registry key on path '{path}'.", "itgenuct008", loggingLevel: LoggingLevel.Info);
                }
            }
        }
        catch (Exception exception)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Exception when trying to find the add-ins folder name: {exception}.", "itgenuct009", loggingLevel: LoggingLevel.Warning);

            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception, false, null, false);
            folderName = null;
        }

        // Covers a missing key, a missing or empty value and an exception alike. The path is
        // always produced, using "Addins" as the folder name.
        if (string.IsNullOrEmpty(folderName))
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Defaulting add-ins folder name to 'Addins'.", "itgenuct010", loggingLevel: LoggingLevel.Warning);
            folderName = "Addins";
        }

        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", folderName);
    }

    /// <summary>
    /// Initialize the utility class instance.
    /// </summary>
    protected override void Initialize(
        GlobalState                         owner,
        ExecutionOptions                    executionOptions
    )
    {
        // Each temporary folder is created if absent and then emptied, so files extracted in an
        // earlier session are not reused. The two folders are handled in separate try blocks so a
        // failure on one still lets the other be cleared.
        try
        {
            base.Initialize(owner, executionOptions);

            FileBasicUtility.EnsureDirectoryExists(owner, executionOptions, GetExtensionsTempDirectory(owner, executionOptions), false);

            var extractedFilesDirectory = new DirectoryInfo(GetExtensionsTempDirectory(owner, executionOptions));

            FileUtility.Empty(owner, executionOptions, extractedFilesDirectory);
        }
        catch (Exception exception)
        {
            // The last argument differs from the other handlers here (true here, false elsewhere),
            // so a failure on the extensions folder is treated differently from one on the model
            // folder.
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception, false, null, true);
        }

        try
        {
            FileBasicUtility.EnsureDirectoryExists(owner, executionOptions, GetApplicationTempModelDirectory(owner, executionOptions), false);

            var extractedFilesDirectory = new DirectoryInfo(GetApplicationTempModelDirectory(owner, executionOptions));

            FileUtility.Empty(owner, executionOptions, extractedFilesDirectory);
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception, false, null, false);
        }

        // The null-forgiving operator assumes a data context exists by the time initialization
        // runs. If none exists, the next line throws a NullReferenceException outside any of the
        // try blocks.
        DataContextBase? dataContext = DataContext.Current!;
        var connectionManager = dataContext.GetConnectionManager(owner, executionOptions);

        try
        {
            // Every partition change purges the caches of all registered UDFs, so no function
            // keeps returning results computed for the previous partitions. The handler returns
            // true for every event type.
            connectionManager.StatusChange += (i, j) =>
                                              {
                                                  if (j.EventType == EventType.PartitionsChanged)
                                                  {
                                                      DraritixTrace.WriteLine(j.Owner, j.ExecutionOptions, $"Inform all UDFs that partitions have changed to '{j.EventContext?.NaturalKey}'.", "itgenuct330", loggingLevel: LoggingLevel.Info);

                                                      foreach (UdfBase udfBase in UdfBase.All)
                                                      {
                                                          udfBase.PurgeCachesOnPartitionChange(j.Owner, j.ExecutionOptions);
                                                      }
                                                  }

                                                  return true;
                                              };
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception, false, null, false);
        }

#if DRARITIX_EXACT_ONLINE // the Exact Online providers are outside Core's build (its project file's work-in-progress group) and ConnectionManager lists no active providers by type: this check compiles with them
        // Every active Exact Online connection must have both the REST and XML providers enabled.
        // The first one that lacks either makes initialization throw a ValidationException. A null
        // result means there is nothing to check.
        IEnumerable<ExactOnlineProvider>? exactOnlineProviders = connectionManager.GetActiveDataProvidersByType<ExactOnlineProvider>(owner, executionOptions);

        if (exactOnlineProviders != null)
        {
            foreach (ExactOnlineProvider exactOnlineProvider in exactOnlineProviders)
            {
                if (!exactOnlineProvider.UseRestProvider)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenuct307",
                        DataContext.Current.Translations.fenladex_control_uct307_msg,
                        DataContext.Current.Translations.fenladex_control_uct307_hint
                    );
                }

                if (!exactOnlineProvider.UseXmlProvider)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenuct308",
                        DataContext.Current.Translations.fenladex_control_uct308_msg,
                        DataContext.Current.Translations.fenladex_control_uct308_hint
                    );
                }
            }
        }
#endif
    }

    /// <summary>
    /// Gets the Excel file save filter for use in dialogs.
    /// Comes in this library to prevent Excel AddIn dependency for Control Efficiency functions.
    /// </summary>
    /// <param name="separator">Separator as used in the filter text.</param>
    /// <returns>File save filter for Excel file types (*.xlsx;*.xlsm;*.xlsb)</returns>
    public string GetExcelFileSaveFilter(
        GlobalState                         owner,
        ExecutionOptions                    executionOptions,
        char                                separator = ','
        )
    {
        // The result alternates label and pattern, all joined by the separator, for four entries
        // in fixed order: xlsx, xlsm, xlsb, all files. With ',' it reads
        // "label,*.xlsx,label,*.xlsm,...". The separator has to match what the dialog filter
        // expects.
        StringBuilder result = new StringBuilder(128);

        result.Append(StringifyFormat.FormatSafe(Data.DataContext.Current.Translations.fenladex_excel_workbook_file_filter_par1, "*.xlsx"));
        result.Append(separator);
        result.Append("*.xlsx");
        result.Append(separator);
        result.Append(StringifyFormat.FormatSafe(Data.DataContext.Current.Translations.fenladex_excel_workbookm_file_filter_par1, "*.xlsm"));
        result.Append(separator);
        result.Append("*.xlsm");
        result.Append(separator);
        result.Append(StringifyFormat.FormatSafe(Data.DataContext.Current.Translations.fenladex_excel_workbookb_file_filter_par1, "*.xlsb"));
        result.Append(separator);
        result.Append("*.xlsb");
        result.Append(separator);
        result.Append(StringifyFormat.FormatSafe(Data.DataContext.Current.Translations.fenladex_all_files_file_filter_par1, "*.*"));
        result.Append(separator);
        result.Append("*.*");

        return result.ToString();
    }

    /// <summary>
    /// Gets the current instance of the Utility class and instantiate it when not available on the current data context.
    /// </summary>
    /// <exception cref="DraritixSystemException"></exception>
    /// <exception cref="ValidationException"></exception>
    public static Utility Current
    {
        get { return GetCurrent(owner, executionOptions); }
    }

    /// <summary>
    /// Gets the current instance of the Utility class and instantiate it when not available on the current data context.
    /// </summary>
    /// <exception cref="DraritixSystemException"></exception>
    /// <exception cref="ValidationException"></exception>
    public static Utility GetCurrent(
        GlobalState                         owner,
        ExecutionOptions                    executionOptions
    )
    {
        // Double-checked creation of the instance stored in the base class. The second lookup
        // inside the lock keeps concurrent callers from building two instances. Any failure,
        // including one during construction, is wrapped in a DraritixSystemException carrying the
        // inner exception.
        UtilityBase? result;

        try
        {
            result = UtilityBase.GetCurrent(owner, executionOptions) as UtilityBase;

            if (result is not Utility)
            {
                lock (staticLock)
                {
                    result = UtilityBase.GetCurrent(owner, executionOptions) as UtilityBase;

                    if (result is not Utility)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Initialize the utility of Draritix Control.", "itgenuct011", loggingLevel: LoggingLevel.Info);
                        result = new Utility(owner, executionOptions);

                        SetCurrent(owner, executionOptions, result);
                        CurrentInitialized = true;

                        DraritixTrace.WriteLine(owner, executionOptions, "Initialized the utility of Draritix Control.", "itgenuct012", loggingLevel: LoggingLevel.Info);
                    }
                }
            }
        }
        catch (Exception x)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Exception on utility construction: {x}", "itgenuct013", loggingLevel: LoggingLevel.Failure);

            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenuty439",
                TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_init_error_msg"),
                TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_init_error_hint"),
                null,
                null,
                x
            );
        }

        // Looks up the stored instance again rather than using the local result. This way the
        // caller gets whatever SetCurrent actually stored, and an error is raised if that is not a
        // Utility.
        if (UtilityBase.GetCurrent(owner, executionOptions) is not Utility res)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenutz181",
                "Utility could not be instantiated."
            );
        }

        return res;
    }

    /// <summary>
    /// Known brands get fixed 16x16 images. Every other brand gets the standard add-in image, for
    /// which a seasonal variant may be chosen.
    /// </summary>
    public override Bitmap? GetApplicationLogoSmall(
        GlobalState                          owner,
        ExecutionOptions                     executionOptions
        )
    {
        var applicationBrand = ProductBrand.GetApplicationBrand(owner, executionOptions);
        switch (applicationBrand.KnownProductBrand)
        {
            case KnownProductBrand.Zenlalix:
                return Windows.Forms.Properties.Resources.logo_zenlalix_16x16;
            case KnownProductBrand.CyteMex:
                return Windows.Forms.Properties.Resources.cytemex_16;
            case KnownProductBrand.Exact:
                return Control.Properties.Resources.excel_addin_for_exact_16;
            default:
                return
                    WindowsUIHelper.ChooseSeasonalBitmap(
                            Control.Properties.Resources.excel_addin_16,
                            Control.Properties.Resources.excel_addin_16_christmas,
                            Control.Properties.Resources.excel_addin_16_newyear
                        );
        }
    }

    public Bitmap? GetApplicationVariantLogoSmall(
        GlobalState                          owner,
        ExecutionOptions                     executionOptions,
        string                               ultimateProvider = null
        )
    {
        // Without an explicit provider name, the ultimate provider of the current connection
        // decides the logo.
        var up = ultimateProvider == null ? DataContext.Current.GetConnectionManager(owner, executionOptions).GetUltimateConnectionProviderName(owner, executionOptions) : ultimateProvider;

        // OEM brands always show the brand logo, whatever the connection provider.
        if (ProductBrand.GetApplicationBrand(owner, executionOptions).Oem)
        {
            return GetApplicationLogoSmall(owner, executionOptions);
        }

        // All three Exact Online provider names share one logo. Names are compared with exact,
        // case-sensitive matching, and unknown names fall back to the brand logo.
        if (up == "ExactOnline" ||
            up == "ExactOnlineRest" ||
            up == "ExactOnlineAll")
        {
            return Control.Properties.Resources.control_exact_16;
        }

        if (up == "Twinfield")
        {
            return Control.Properties.Resources.control_twinfield_16;
        }

        if (up == "Reeleezee")
        {
            return Control.Properties.Resources.control_reeleezee_16;
        }

        if (up == "Salesforce")
        {
            return Control.Properties.Resources.control_salesforce_16;
        }

        return GetApplicationLogoSmall(owner, executionOptions);
    }

    /// <summary>
    /// Same brand mapping as the small logo, using the 32x32 images.
    /// </summary>
    public override Bitmap? GetApplicationLogoMedium(
        GlobalState                          owner,
        ExecutionOptions                     executionOptions
        )
    {
        var applicationBrand = ProductBrand.GetApplicationBrand(owner, executionOptions);
        switch (applicationBrand.KnownProductBrand)
        {
            case KnownProductBrand.Zenlalix:
                return Windows.Forms.Properties.Resources.logo_zenlalix_32x32;
            case KnownProductBrand.CyteMex:
                return Windows.Forms.Properties.Resources.cytemex_32;
            case KnownProductBrand.Exact:
                return Control.Properties.Resources.excel_addin_for_exact_32;
            default:
                return
                    WindowsUIHelper.ChooseSeasonalBitmap(
                            Control.Properties.Resources.excel_addin_32,
                            Control.Properties.Resources.excel_addin_32_christmas,
                            Control.Properties.Resources.excel_addin_32_newyear
                        );
        }
    }
}
