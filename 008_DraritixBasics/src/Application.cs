using System.Reflection;

namespace Draritix.Basics;

/// <summary>
/// An application of the product family, such as the Data Hub or the UniversalSQL Server. The
/// running one is found from the application assembly: its <see cref="AssemblyApplication"/>
/// attribute, or else its name.
/// </summary>
public sealed class Application
{
    private static readonly List<Application> _all = new List<Application>();

    private static Application _myApp;

    private Application(string code, string name, bool isInteractive, params string[] assemblyNames)
    {
        Code          = code;
        Name          = name;
        IsInteractive = isInteractive;
        AssemblyNames = assemblyNames;

        _all.Add(this);
    }

    /// <summary>
    /// Not yet determined.
    /// </summary>
    public static readonly Application UnsetApplication = new Application("Unset", null, false);

    public static readonly Application DraritixProducerControlForExcel = new Application(nameof(DraritixProducerControlForExcel), "Draritix Producer Control for Excel", true);
    public static readonly Application DraritixProducerQueryTool = new Application(nameof(DraritixProducerQueryTool), "Draritix Producer Query Tool", true);
    // The Data Loader (026) names its own assembly as the application at its start.
    public static readonly Application DraritixProducerDataLoader = new Application(nameof(DraritixProducerDataLoader), "Draritix Producer Data Loader", true, "Draritix.Producer.DataLoader");
    public static readonly Application DraritixProducerRuntime = new Application(nameof(DraritixProducerRuntime), "Draritix Producer Runtime", false);
    public static readonly Application DraritixProducerCompositionForWord = new Application(nameof(DraritixProducerCompositionForWord), "Draritix Producer Composition for Word", true);
    public static readonly Application DraritixProducerCompositionForPowerPoint = new Application(nameof(DraritixProducerCompositionForPowerPoint), "Draritix Producer Composition for PowerPoint", true);
    public static readonly Application DraritixBridgeForPowerBi = new Application(nameof(DraritixBridgeForPowerBi), "Draritix Bridge for Power BI", false);
    // The ADO.NET provider (041) names the assembly that holds it as the application at its start: Draritix.Core in this build.
    public static readonly Application DraritixBridgeForDevelopers = new Application(nameof(DraritixBridgeForDevelopers), "Draritix Bridge for Developers", false, "Draritix.Core");
    public static readonly Application DraritixBridgeOnline = new Application(nameof(DraritixBridgeOnline), "Draritix Bridge Online", false);
    public static readonly Application ObtaRelHubWindows = new Application(nameof(ObtaRelHubWindows), "Draritix Data Hub for Windows", false);
    public static readonly Application ObtaRelHubCore = new Application(nameof(ObtaRelHubCore), "Draritix Data Hub", false, "Draritix.Producer.Data.Hub");
    public static readonly Application DraritixBusinessServer = new Application(nameof(DraritixBusinessServer), "Draritix Business Server", false);
    public static readonly Application DraritixBusinessForOutlook = new Application(nameof(DraritixBusinessForOutlook), "Draritix Business for Outlook", true);
    public static readonly Application DraritixBusinessDrive = new Application(nameof(DraritixBusinessDrive), "Draritix Business Drive", true);
    public static readonly Application DraritixBusinessApp = new Application(nameof(DraritixBusinessApp), "Draritix Business App", true);
    public static readonly Application DraritixUniversalSqlServer = new Application(nameof(DraritixUniversalSqlServer), "Draritix UniversalSQL Server", false, "Draritix.UniversalSQL.Server");
    public static readonly Application DraritixDrive = new Application(nameof(DraritixDrive), "Draritix Drive", true);
    public static readonly Application DraritixSupportAssistant = new Application(nameof(DraritixSupportAssistant), "Draritix Support Assistant", true);
    public static readonly Application DraritixCloud = new Application(nameof(DraritixCloud), "Draritix Cloud", false);
    public static readonly Application DraritixAuthenticator = new Application(nameof(DraritixAuthenticator), "Draritix Authenticator", true);
    public static readonly Application DraritixProducerWeb = new Application(nameof(DraritixProducerWeb), "Draritix Producer Web", false, "Draritix.Producer.Web");

    /// <summary>
    /// Code of the application, the name of its field.
    /// </summary>
    public string Code { get; }

    /// <summary>
    /// Name of the application for a user.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Whether a user works with the application; false for servers, services and libraries.
    /// </summary>
    public bool IsInteractive { get; }

    private string[] AssemblyNames { get; }

    /// <summary>
    /// The application as the licence knows it, by which the licence decides whether it may run;
    /// <see cref="KnownApplication.Draritix"/> for an application the licence does not name.
    /// </summary>
    public KnownApplication KnownApplication => Code switch
    {
        nameof(DraritixProducerControlForExcel) => KnownApplication.Excel,
        nameof(DraritixProducerQueryTool) => KnownApplication.QueryTool,
        nameof(DraritixProducerDataLoader) => KnownApplication.DataLoader,
        nameof(DraritixProducerRuntime) => KnownApplication.ProductRuntime,
        nameof(DraritixProducerCompositionForWord) => KnownApplication.Word,
        nameof(DraritixProducerCompositionForPowerPoint) => KnownApplication.PowerPoint,
        nameof(DraritixBridgeForPowerBi) => KnownApplication.DraritixBridgeStudioForPowerBi,
        nameof(DraritixBridgeForDevelopers) => KnownApplication.DraritixBridgeStudioForDevelopers,
        nameof(ObtaRelHubWindows) => KnownApplication.CoreLibrary,
        nameof(ObtaRelHubCore) => KnownApplication.CoreServices,
        nameof(DraritixBusinessServer) => KnownApplication.ProductSwaf,
        nameof(DraritixBusinessForOutlook) => KnownApplication.Outlook,
        nameof(DraritixBusinessDrive) => KnownApplication.ProductDrive,
        nameof(DraritixBusinessApp) => KnownApplication.Business,
        _ => KnownApplication.Draritix
    };

    /// <summary>
    /// Whether the application serves others as a server or service, such as the Data Hub, the
    /// Business Server or the UniversalSQL Server, and so keeps its resources longer.
    /// </summary>
    public bool IsServerProduct => Code is nameof(ObtaRelHubWindows)
                                       or nameof(ObtaRelHubCore)
                                       or nameof(DraritixBusinessServer)
                                       or nameof(DraritixUniversalSqlServer)
                                       or nameof(DraritixBridgeOnline)
                                       or nameof(DraritixCloud);

    /// <summary>
    /// The application of a known application of the licence; <see cref="UnsetApplication"/> when
    /// no application of the product family is that known application, <see cref="KnownApplication.Draritix"/>
    /// included.
    /// </summary>
    public static Application GetInitializedApplication(KnownApplication knownApplication)
    {
        return knownApplication == KnownApplication.Draritix
            ? UnsetApplication
            : _all.FirstOrDefault(application => application.KnownApplication == knownApplication) ?? UnsetApplication;
    }

    /// <summary>
    /// The running application; <see cref="UnsetApplication"/> when it cannot be determined and
    /// errors are ignored.
    /// </summary>
    /// <param name="ignoreErrors">Return <see cref="UnsetApplication"/> instead of raising an error when unknown.</param>
    /// <param name="assembly">Assembly of the application; null for the application assembly, whose application is remembered.</param>
    public static Application GetMyApp(GlobalState owner, ExecutionOptions executionOptions, bool ignoreErrors = false, Assembly assembly = null)
    {
        Application result = assembly == null ? Volatile.Read(ref _myApp) : null;

        if (result == null)
        {
            bool isApplicationAssembly = assembly == null;
            assembly ??= AssemblyInfo.GetApplicationAssembly(owner, executionOptions);
            string assemblyName = assembly?.GetName().Name;

            result = _all.FirstOrDefault(_app => _app.AssemblyNames.Contains(assemblyName, StringComparer.OrdinalIgnoreCase));

            if (result == null)
            {
                if (!ignoreErrors)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenapp001", $"The application of assembly '{assemblyName}' is unknown.");
                }

                return UnsetApplication;
            }

            if (isApplicationAssembly)
            {
                Volatile.Write(ref _myApp, result);
            }
        }

        return result;
    }

    /// <summary>
    /// Name of the running application: the product of its assembly.
    /// </summary>
    /// <param name="assembly">Assembly of the application; null for the application assembly.</param>
    public static string GetApplicationName(GlobalState owner, ExecutionOptions executionOptions, bool ignoreErrors = false, Assembly assembly = null)
    {
        assembly ??= AssemblyInfo.GetApplicationAssembly(owner, executionOptions);

        string result = AssemblyInfo.FromAssembly(owner, executionOptions, assembly)?.Product;

        if (string.IsNullOrEmpty(result))
        {
            result = GetMyApp(owner, executionOptions, true).Name ?? assembly?.GetName().Name;
        }

        return result;
    }

    /// <summary>
    /// Version of the running application: the file version of its assembly.
    /// </summary>
    /// <param name="assembly">Assembly of the application; null for the application assembly.</param>
    public static string GetApplicationVersion(GlobalState owner, ExecutionOptions executionOptions, bool ignoreErrors = false, Assembly assembly = null)
    {
        assembly ??= AssemblyInfo.GetApplicationAssembly(owner, executionOptions);

        return AssemblyInfo.FromAssembly(owner, executionOptions, assembly)?.FileVersion ?? assembly?.GetName().Version?.ToString();
    }

    /// <summary>
    /// Version of the running application in three numbers, such as 24.0.1.
    /// </summary>
    public static string GetApplicationVersionShort(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetCurrentVersionFourNumbers(owner, executionOptions).ToString(3);
    }

    /// <summary>
    /// Version of the running application in four numbers, such as 24.0.1.0; parts the version
    /// lacks are zero, and a version that cannot be read is 0.0.0.0.
    /// </summary>
    public static Version GetCurrentVersionFourNumbers(GlobalState owner, ExecutionOptions executionOptions)
    {
        Assembly assembly = AssemblyInfo.GetApplicationAssembly(owner, executionOptions);

        string version = AssemblyInfo.FromAssembly(owner, executionOptions, assembly)?.GetVersionFourDigits(owner, executionOptions);

        Version parsed = Version.TryParse(version, out Version fromFileVersion) ? fromFileVersion : assembly?.GetName().Version;

        return parsed == null
            ? new Version(0, 0, 0, 0)
            : new Version(parsed.Major, parsed.Minor, Math.Max(0, parsed.Build), Math.Max(0, parsed.Revision));
    }

    public static string GetApplicationNameWithVersion(GlobalState owner, ExecutionOptions executionOptions, bool ignoreErrors = false, Assembly assembly = null)
    {
        return $"{GetApplicationName(owner, executionOptions, ignoreErrors, assembly)} {GetApplicationVersion(owner, executionOptions, ignoreErrors, assembly)}";
    }

    /// <summary>
    /// Copyright of the running application: the copyright of its assembly.
    /// </summary>
    /// <param name="assembly">Assembly of the application; null for the application assembly.</param>
    public static string GetCopyright(GlobalState owner, ExecutionOptions executionOptions, bool ignoreErrors = false, Assembly assembly = null)
    {
        assembly ??= AssemblyInfo.GetApplicationAssembly(owner, executionOptions);

        return AssemblyInfo.FromAssembly(owner, executionOptions, assembly)?.CopyrightComplete;
    }

    public override string ToString() => Code;
}
