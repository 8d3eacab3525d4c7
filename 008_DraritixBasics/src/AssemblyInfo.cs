using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Text;

namespace Draritix.Basics;

/// <summary>
/// Information on an assembly taken from its attributes, such as product, version, build limits,
/// and the licensee, licensor, supporter and dealer the build was made for.
/// </summary>
public sealed class AssemblyInfo
{
    /// <summary>
    /// Assembly of the running application, as set by <see cref="SetApplicationAssembly"/>.
    /// </summary>
    private static Assembly _applicationAssembly;

    /// <summary>
    /// Information per assembly; attributes do not change while the process runs.
    /// </summary>
    private static readonly ConcurrentDictionary<Assembly, AssemblyInfo> _infoPerAssembly = new();

    public string Company { get; private set; }
    public string Product { get; private set; }

    /// <summary>
    /// The known application the assembly belongs to; <see cref="KnownApplication.Draritix"/> when
    /// it belongs to none.
    /// </summary>
    public KnownApplication DefaultApplication { get; private set; }
    public string Copyright { get; private set; }
    public string CopyrightComplete { get; private set; }
    public string Trademark { get; private set; }
    public string Title { get; private set; }
    public string Description { get; private set; }
    public string DescriptionShort { get; private set; }
    public string Configuration { get; private set; }
    public string Location { get; private set; }

    /// <summary>
    /// Whether the assembly was obfuscated when built, as its <see cref="AssemblyObfuscated"/>
    /// attribute tells; false without the attribute.
    /// </summary>
    public bool Obfuscated { get; private set; }

    /// <summary>
    /// File version, such as "10.0.14259.8995".
    /// </summary>
    public string FileVersion { get; private set; }

    /// <summary>
    /// Version shown to users, such as "10.0.14259-beta"; the file version when not set.
    /// </summary>
    public string VersionLabel { get; private set; }

    /// <summary>
    /// First three parts of the file version, such as "10.0.14259".
    /// </summary>
    public string VersionThreeDigits => GetVersionParts(3);

    public string BuildStatus { get; private set; }
    public string BuildTag { get; private set; }
    public DateTime? BuildDateUtc { get; private set; }
    public DateTime? ExpirationDateUtc { get; private set; }

    /// <summary>
    /// Comma-separated Windows domains the build may run in; empty means any.
    /// </summary>
    public string WindowsDomains { get; private set; }

    /// <summary>
    /// Comma-separated Windows users, with domain, that may run the build; empty means any.
    /// </summary>
    public string WindowsUsers { get; private set; }

    /// <summary>
    /// Host name the build may run on; empty means any.
    /// </summary>
    public string HostName { get; private set; }

    public string LicenseCode { get; private set; }
    public string LicenseDescription { get; private set; }
    public string LicenseProcessCode { get; private set; }
    public DateTime? LicenseStartDateUtc { get; private set; }
    public DateTime? LicenseSigningDateUtc { get; private set; }
    public string LicenseSigningLocation { get; private set; }
    public string LicenseeName { get; private set; }
    public string LicensorName { get; private set; }
    public string LicensorWebsite { get; private set; }
    public string SupporterWebsite { get; private set; }
    public string SupporterEmail { get; private set; }
    public string SupporterPhone { get; private set; }
    public DateTime? MaintenanceDateStartUtc { get; private set; }
    public decimal? MaintenanceDailyRateTcEur { get; private set; }
    public decimal? MaintenanceDailyRateScEur { get; private set; }
    public string MaintenanceSupportDepartment { get; private set; }
    public string DealerName { get; private set; }
    public string DealerAddress { get; private set; }
    public string DealerPostalCode { get; private set; }
    public string DealerCity { get; private set; }
    public string DealerCountry { get; private set; }
    public string DealerEmail { get; private set; }
    public string DealerPhone { get; private set; }
    public string DealerCoCNumber { get; private set; }
    public string DealerWebsite { get; private set; }
    public string DealerContactPersonName { get; private set; }
    public string DealerContactPersonEmail { get; private set; }

    /// <summary>
    /// Whether the assembly of the running application has been set.
    /// </summary>
    public static bool IsInitialized => _applicationAssembly != null;

    /// <summary>
    /// Sets the assembly of the running application, whose attributes describe the product.
    /// </summary>
    public static void SetApplicationAssembly(GlobalState owner, ExecutionOptions executionOptions, Assembly assembly)
    {
        _applicationAssembly = assembly;
    }

    /// <summary>
    /// Returns the assembly of the running application.
    /// </summary>
    /// <param name="includeEntryAssembly">When no application assembly is set, use the entry assembly of the process.</param>
    public static Assembly GetApplicationAssembly(GlobalState owner, ExecutionOptions executionOptions, bool includeEntryAssembly = true)
    {
        return _applicationAssembly ?? (includeEntryAssembly ? Assembly.GetEntryAssembly() : null);
    }

    /// <summary>
    /// Returns the information on the assembly of the running application, or null when none is known.
    /// </summary>
    public static AssemblyInfo GetApplicationAssemblyInfo(GlobalState owner, ExecutionOptions executionOptions)
    {
        return FromAssembly(owner, executionOptions, GetApplicationAssembly(owner, executionOptions));
    }

    /// <summary>
    /// Returns the information on the top level assembly, the one of the running application,
    /// or null when none is known.
    /// </summary>
    /// <param name="includeEntryAssembly">When no application assembly is set, use the entry assembly of the process.</param>
    public static AssemblyInfo GetTopLevelAssemblyInformation(GlobalState owner, ExecutionOptions executionOptions, bool includeEntryAssembly = true)
    {
        return FromAssembly(owner, executionOptions, GetApplicationAssembly(owner, executionOptions, includeEntryAssembly));
    }

    public static string GetTopLevelProduct(GlobalState owner, ExecutionOptions executionOptions)
        => GetTopLevelAssemblyInformation(owner, executionOptions)?.Product;

    public static string GetTopLevelFileVersion(GlobalState owner, ExecutionOptions executionOptions)
        => GetTopLevelAssemblyInformation(owner, executionOptions)?.FileVersion;

    public static string GetTopLevelAssemblyLocation(GlobalState owner, ExecutionOptions executionOptions)
        => GetTopLevelAssemblyInformation(owner, executionOptions)?.Location;

    public static string GetTopLevelLicenseeName(GlobalState owner, ExecutionOptions executionOptions)
        => GetTopLevelAssemblyInformation(owner, executionOptions)?.LicenseeName;

    public static string GetTopLevelLicensorName(GlobalState owner, ExecutionOptions executionOptions)
        => GetTopLevelAssemblyInformation(owner, executionOptions)?.LicensorName;

    public static string GetTopLevelLicenseCode(GlobalState owner, ExecutionOptions executionOptions)
        => GetTopLevelAssemblyInformation(owner, executionOptions)?.LicenseCode;

    public static string GetTopLevelCopyrightComplete(GlobalState owner, ExecutionOptions executionOptions)
        => GetTopLevelAssemblyInformation(owner, executionOptions)?.CopyrightComplete;

    /// <summary>
    /// The assembly of the product that runs this code.
    /// </summary>
    public static Assembly ExecutingAssembly => typeof(AssemblyInfo).Assembly;

    /// <summary>
    /// Full path of the file of the assembly of the product that runs this code; the folder of the
    /// application when the assembly has no file of its own, such as in a single-file application.
    /// </summary>
    public static string GetExecutingAssemblyLocation(GlobalState owner, ExecutionOptions executionOptions)
    {
        string location = typeof(AssemblyInfo).Assembly.Location;

        return string.IsNullOrEmpty(location) ? AppContext.BaseDirectory : location;
    }

    /// <summary>
    /// Writes the information of an assembly to the trace; nothing happens for no assembly.
    /// </summary>
    public static void InfoToTrace(GlobalState owner, ExecutionOptions executionOptions, Assembly assembly)
    {
        AssemblyInfo info = FromAssembly(owner, executionOptions, assembly);

        if (info == null)
        {
            return;
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Assembly '{assembly.FullName}': product '{info.Product}', version {info.FileVersion} ({info.VersionLabel}), configuration '{info.Configuration}', build {info.BuildTag} of {info.BuildDateUtc:u}, obfuscated {info.Obfuscated}, location '{info.Location}'.",
            "itgenasi001",
            LoggingLevel.Debug);
    }

    /// <summary>
    /// Name of the licensee of the top level assembly.
    /// </summary>
    public static string TopLevelLicenseeName
        => GetTopLevelLicenseeName(GlobalState.ForProperty(nameof(TopLevelLicenseeName)), null);

    /// <summary>
    /// Reads the information from the attributes of an assembly; null for no assembly.
    /// </summary>
    public static AssemblyInfo FromAssembly(GlobalState owner, ExecutionOptions executionOptions, Assembly assembly)
    {
        if (assembly == null)
        {
            return null;
        }

        return _infoPerAssembly.GetOrAdd(assembly, Read);
    }

    private static AssemblyInfo Read(Assembly assembly)
    {
        var ai = new AssemblyInfo();

        ai.Company = Get<AssemblyCompanyAttribute, string>(assembly, a => a.Company);
        ai.Product = Get<AssemblyProductAttribute, string>(assembly, a => a.Product);
        ai.DefaultApplication = Application.GetMyApp(GlobalState.ForProperty(nameof(DefaultApplication)), null, true, assembly).KnownApplication;
        ai.Copyright = Get<AssemblyCopyrightAttribute, string>(assembly, a => a.Copyright);
        ai.CopyrightComplete = Get<AssemblyCopyrightComplete, string>(assembly, a => a.CopyrightComplete);
        ai.Trademark = Get<AssemblyTrademarkAttribute, string>(assembly, a => a.Trademark);
        ai.Title = Get<AssemblyTitleAttribute, string>(assembly, a => a.Title);
        ai.Description = Get<AssemblyDescriptionAttribute, string>(assembly, a => a.Description);
        ai.DescriptionShort = Get<AssemblyDescriptionShort, string>(assembly, a => a.DescriptionShort);
        ai.Configuration = Get<AssemblyConfigurationAttribute, string>(assembly, a => a.Configuration);
        ai.Location = assembly.IsDynamic ? null : assembly.Location;
        ai.Obfuscated = Get<AssemblyObfuscated, bool>(assembly, a => a.Obfuscated);

        // A single-file or in-memory assembly has no location, and so no file version information.
        ai.FileVersion = Get<AssemblyFileVersionAttribute, string>(assembly, a => a.Version);

        if (string.IsNullOrEmpty(ai.FileVersion) && !string.IsNullOrEmpty(ai.Location))
        {
            ai.FileVersion = FileVersionInfo.GetVersionInfo(ai.Location).FileVersion;
        }

        ai.FileVersion ??= assembly.GetName().Version?.ToString();

        ai.VersionLabel = Get<AssemblyInformationalVersionAttribute, string>(assembly, a => a.InformationalVersion);

        if (string.IsNullOrEmpty(ai.VersionLabel))
        {
            ai.VersionLabel = ai.FileVersion;
        }

        ai.BuildStatus = Get<AssemblyBuildStatus, string>(assembly, a => a.BuildStatus);
        ai.BuildTag = Get<AssemblyBuildTag, string>(assembly, a => a.BuildTag);
        ai.BuildDateUtc = Get<AssemblyBuildDateUtc, DateTime?>(assembly, a => a.BuildDateUtc);
        ai.ExpirationDateUtc = Get<AssemblyBuildExpirationDateUtc, DateTime?>(assembly, a => a.ExpirationDateUtc);
        ai.WindowsDomains = Get<AssemblyWindowsDomains, string>(assembly, a => a.WindowsDomains);
        ai.WindowsUsers = Get<AssemblyWindowsUsers, string>(assembly, a => a.WindowsUsers);
        ai.HostName = Get<AssemblyHostname, string>(assembly, a => a.Hostname);

        ai.LicenseCode = Get<AssemblyLicenseCode, string>(assembly, a => a.LicenseCode);
        ai.LicenseDescription = Get<AssemblyLicenseDescription, string>(assembly, a => a.LicenseDescription);
        ai.LicenseProcessCode = Get<AssemblyLicenseProcessCode, string>(assembly, a => a.LicenseProcessCode);
        ai.LicenseStartDateUtc = Get<AssemblyLicenseStartDate, DateTime?>(assembly, a => a.LicenseStartDateUtc);
        ai.LicenseSigningDateUtc = Get<AssemblyLicenseSigningDate, DateTime?>(assembly, a => a.LicenseSigningDateUtc);
        ai.LicenseSigningLocation = Get<AssemblyLicenseSigningLocation, string>(assembly, a => a.LicenseSigningLocation);
        ai.LicenseeName = Get<AssemblyLicenseeName, string>(assembly, a => a.LicenseeName);
        ai.LicensorName = Get<AssemblyLicensorName, string>(assembly, a => a.LicensorName);
        ai.LicensorWebsite = Get<AssemblyLicensorWebsite, string>(assembly, a => a.LicensorWebsite);

        ai.SupporterWebsite = Get<AssemblySupporterWebsite, string>(assembly, a => a.SupporterWebsite);
        ai.SupporterEmail = Get<AssemblySupporterEmail, string>(assembly, a => a.SupporterEmail);
        ai.SupporterPhone = Get<AssemblySupporterPhone, string>(assembly, a => a.SupporterPhone);
        ai.MaintenanceDateStartUtc = Get<AssemblyMaintenanceDateStart, DateTime?>(assembly, a => a.MaintenanceDateStartUtc);
        ai.MaintenanceDailyRateTcEur = Get<AssemblyMaintenanceDailyRateTcEur, decimal?>(assembly, a => a.MaintenanceDailyRateTcEur);
        ai.MaintenanceDailyRateScEur = Get<AssemblyMaintenanceDailyRateScEur, decimal?>(assembly, a => a.MaintenanceDailyRateScEur);
        ai.MaintenanceSupportDepartment = Get<AssemblyMaintenanceSupportDepartment, string>(assembly, a => a.MaintenanceSupportDepartment);

        ai.DealerName = Get<AssemblyDealerName, string>(assembly, a => a.DealerName);
        ai.DealerAddress = Get<AssemblyDealerAddress, string>(assembly, a => a.DealerAddress);
        // The zip code attribute is the older name of the postal code.
        ai.DealerPostalCode = Get<AssemblyDealerPostalCode, string>(assembly, a => a.DealerPostalCode)
                              ?? Get<AssemblyDealerZipCode, string>(assembly, a => a.DealerZipCode);
        ai.DealerCity = Get<AssemblyDealerCity, string>(assembly, a => a.DealerCity);
        ai.DealerCountry = Get<AssemblyDealerCountry, string>(assembly, a => a.DealerCountry);
        ai.DealerEmail = Get<AssemblyDealerEmail, string>(assembly, a => a.DealerEmail);
        ai.DealerPhone = Get<AssemblyDealerPhone, string>(assembly, a => a.DealerPhone);
        ai.DealerCoCNumber = Get<AssemblyDealerCoCNumber, string>(assembly, a => a.DealerCoCNumber);
        ai.DealerWebsite = Get<AssemblyDealerWebsite, string>(assembly, a => a.DealerWebsite);
        ai.DealerContactPersonName = Get<AssemblyDealerContactPersonName, string>(assembly, a => a.DealerContactPersonName);
        ai.DealerContactPersonEmail = Get<AssemblyDealerContactPersonEmail, string>(assembly, a => a.DealerContactPersonEmail);

        return ai;
    }

    private static TResult Get<TAttribute, TResult>(Assembly assembly, Func<TAttribute, TResult> value)
        where TAttribute : Attribute
    {
        var attribute = assembly.GetCustomAttribute<TAttribute>();

        return attribute != null ? value(attribute) : default;
    }

    /// <summary>
    /// Returns the first four parts of the file version, such as "10.0.14259.8995".
    /// </summary>
    public string GetVersionFourDigits(GlobalState owner, ExecutionOptions executionOptions) => GetVersionParts(4);

    private string GetVersionParts(int count)
    {
        if (string.IsNullOrEmpty(FileVersion))
        {
            return null;
        }

        // A semantic version such as "1.2.3-beta+8" contributes only its numeric parts.
        var numeric = FileVersion.Split('-', '+')[0].Split('.');
        var parts = new string[count];

        for (int i = 0; i < count; i++)
        {
            parts[i] = i < numeric.Length ? numeric[i] : "0";
        }

        return string.Join(".", parts);
    }

    /// <summary>
    /// Describes the product, version and the limits built into it, one item a line.
    /// </summary>
    public string GetStatusAsString(GlobalState owner, ExecutionOptions executionOptions)
    {
        var builder = new StringBuilder(256);

        builder.AppendLine($"Product: {Product} {VersionLabel}");

        if (!string.IsNullOrEmpty(BuildStatus))
        {
            builder.AppendLine($"Build status: {BuildStatus}");
        }

        if (BuildDateUtc != null)
        {
            builder.AppendLine($"Build date (UTC): {BuildDateUtc:dd'-'MM'-'yyyy' 'HH':'mm':'ss}");
        }

        if (ExpirationDateUtc != null)
        {
            builder.AppendLine($"Build expires (UTC): {ExpirationDateUtc:dd'-'MM'-'yyyy' 'HH':'mm':'ss}");
        }

        if (!string.IsNullOrEmpty(WindowsDomains))
        {
            builder.AppendLine($"Windows domains: {WindowsDomains}");
        }

        if (!string.IsNullOrEmpty(WindowsUsers))
        {
            builder.AppendLine($"Windows users: {WindowsUsers}");
        }

        if (!string.IsNullOrEmpty(HostName))
        {
            builder.AppendLine($"Host name: {HostName}");
        }

        if (!string.IsNullOrEmpty(LicenseeName))
        {
            builder.AppendLine($"Licensee: {LicenseeName}");
        }

        return builder.ToString().TrimEnd();
    }
}
