using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

using Draritix.Basics;
using Draritix.Data;

using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// Helper for general Windows Application development.
/// </summary>
public static class ApplicationHelper
{
    /// <summary>
    /// Cached product name; only a non-empty product name is stored, so a missing name is looked up
    /// again on the next call.
    /// </summary>
    private static string applicationName;
    private static string applicationSystemNamePostfix;
    private static readonly object SyncRootApplicationName = new();

    /// <summary>
    /// Returns the name of the current application.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static string GetApplicationName(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Double-checked lock: the outer test avoids locking once the name is known, the inner
        // test stops a second thread from repeating the lookup.
        if (string.IsNullOrEmpty(applicationName))
        {
            // Lazily initializing.

            lock (SyncRootApplicationName)
            {
                if (string.IsNullOrEmpty(applicationName))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Configure application name.", eventCode: "itgenahr042");

                    // Product normally is the less technical entry the AssemblyInfo file.

                    AssemblyInfo assemblyInfo = AssemblyInfo.GetApplicationAssemblyInfo(owner, executionOptions);

                    // The assembly info may be null, in which case the product name is null and
                    // the fallback below is used.
                    string result = assemblyInfo?.Product;

                    if (!string.IsNullOrEmpty(result))
                    {
                        applicationName = result;

                        return result;
                    }

                    // The translated fallback is returned but not cached, so later calls retry the
                    // assembly lookup.
                    return DataContext.Current.Translations.fenladex_unknown_application;
                }
            }
        }

        return applicationName;
    }

    /// <summary>
    /// Returns the version of the current application.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static string CurrentVersionLabel(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Application.GetApplicationVersion(owner, executionOptions);
    }

    /// <summary>
    /// Returns the application copyright notice.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static string GetApplicationCopyrightText(GlobalState owner, ExecutionOptions executionOptions)
    {
        return AssemblyInfo.GetTopLevelCopyrightComplete(owner, executionOptions);
    }

    /// <summary>
    /// Retrieves or sets the postfix of the sytem name of the application.
    /// </summary>
    public static string ApplicationSystemNamePostfix
    {
        get => applicationSystemNamePostfix;
        set => applicationSystemNamePostfix = value;
    }

    private static Application application;
    private static readonly object SyncRootApplication = new();

    /// <summary>
    /// Returns brand of the current application.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static Application GetApplication(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Same double-checked lazy pattern as the application name.
        if (application == null)
        {
            // Lazily initializing.

            lock (SyncRootApplication)
            {
                if (application == null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Configure application.", eventCode: "itgenahr043");

                    // Product normally is the less technical entry the AssemblyInfo file.

                    AssemblyInfo assemblyInfo = AssemblyInfo.GetApplicationAssemblyInfo(owner, executionOptions);

                    if (assemblyInfo != null)
                    {
                        application = Application.GetInitializedApplication(assemblyInfo.DefaultApplication);
                    }
                    else
                    {
                        // The unset application is returned without being cached, so a later call
                        // can still succeed once assembly info becomes available.
                        return Application.UnsetApplication;
                    }
                }
            }
        }

        return application;
    }

    /// <summary>
    /// Returns full name (including the version) of the current application.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static string GetApplicationNameVersion(GlobalState owner, ExecutionOptions executionOptions)
    {
        return StringifyFormat.FormatSafe("{0} ({1})", GetApplicationName(owner, executionOptions), Application.GetApplicationVersion(owner, executionOptions));
    }

    /// <summary>
    /// Returns name (including the version) of the current application including system name.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static string GetApplicationSystemNameVersion(GlobalState owner, ExecutionOptions executionOptions)
    {
        return StringifyFormat.FormatSafe(
            "{0}{1} ({2})",
            GetApplicationName(owner, executionOptions),
            ApplicationSystemNamePostfix,
            Application.GetApplicationVersion(owner, executionOptions));
    }

    /// <summary>
    /// Returns name (including the version and contract edition) of the current application including system name.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static string GetApplicationSystemNameVersionContract(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The license info may be null; the contract code then formats as an empty value in the
        // last slot.
        LicenseInfo licenseInfo = Basics.LicenseUtility.GetLicenseInfo(owner, executionOptions);

        return StringifyFormat.FormatSafe(
            "{0}{1} ({2}, {3})",
            GetApplicationName(owner, executionOptions),
            ApplicationSystemNamePostfix,
            Application.GetApplicationVersion(owner, executionOptions),
            licenseInfo?.LicenseContractCode);
    }

    /// <summary>
    /// Returns whether a valid agreement exists for the free of charge license.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static bool GetApplicationHasFreeLicense(GlobalState owner, ExecutionOptions executionOptions)
    {
        // True when at least one agreement key exists for the free edition and the application
        // brand; a null key list counts as none.
        var agreementKey = ApplicationAgreementKeys.GetAgreementKeys(
            owner,
            executionOptions,
            GetApplication(owner, executionOptions),
            LicenseEdition.Free,
            ProductBrand.GetApplicationBrand(owner, executionOptions).KnownProductBrand)?.FirstOrDefault();

        return agreementKey != null;
    }

    /// <summary>
    /// Returns a label to open the web page for obtaining a free license.
    /// </summary>
    public static string ApplicationFreeLicenseLabel => DataContext.Current.Translations.fenladex_use_free_license;

    /// <summary>
    /// Returns whether a valid agreement exists for the public data license.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static bool GetApplicationHasPublicDataLicense(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Same test as the free license, for the open data edition.
        var agreementKey = ApplicationAgreementKeys.GetAgreementKeys(
            owner,
            executionOptions,
            GetApplication(owner, executionOptions),
            LicenseEdition.PublicData,
            ProductBrand.GetApplicationBrand(owner, executionOptions).KnownProductBrand)?.FirstOrDefault();

        return agreementKey != null;
    }

    /// <summary>
    /// Returns whether a valid agreement exists for the trial license.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static bool GetApplicationHasTrialLicense(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Same test as the free license, for the trial edition.
        var agreementKey = ApplicationAgreementKeys.GetAgreementKeys(
            owner,
            executionOptions,
            GetApplication(owner, executionOptions),
            LicenseEdition.Trial,
            ProductBrand.GetApplicationBrand(owner, executionOptions).KnownProductBrand)?.FirstOrDefault();

        return agreementKey != null;
    }

    /// <summary>
    /// Returns the time at which the current build of the product expires, if any.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static DateTime? ApplicationBuildExpirationDateUtc(GlobalState owner, ExecutionOptions executionOptions)
    {
        AssemblyInfo assemblyInfo = AssemblyInfo.GetApplicationAssemblyInfo(owner, executionOptions);

        return assemblyInfo?.ExpirationDateUtc;
    }

    /// <summary>
    /// Returns the target audience of the Office product.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static string GetApplicationTargetAudience(GlobalState owner, ExecutionOptions executionOptions)
    {
        string applicationName = GetApplicationName(owner, executionOptions);

        if (string.IsNullOrEmpty(applicationName))
        {
            return null;
        }

        // Matches " for <app>" anywhere in the name, ignoring case; for example "Producer for
        // Excel" yields "for excel" in the lower case of the list.
        foreach (string officeApplication in AllKnownOfficeApplications)
        {
            if (applicationName.IndexOf(StringifyFormat.FormatSafe(" {0} {1}", For, officeApplication), StringComparison.InvariantCultureIgnoreCase) != -1)
            {
                return StringifyFormat.FormatSafe("{0} {1}", For, officeApplication);
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the target edition of cloud application.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static string GetApplicationEdition(GlobalState owner, ExecutionOptions executionOptions)
    {
        string applicationName = GetApplicationName(owner, executionOptions);

        foreach (string officeApplication in AllKnownCloudApplications)
        {
            // Only a name ending in " <cloud app> edition" counts as an edition, not one that
            // merely contains it.
            if (applicationName?.EndsWith(StringifyFormat.FormatSafe(" {0} {1}", officeApplication, Edition), StringComparison.InvariantCultureIgnoreCase) == true)
            {
                return StringifyFormat.FormatSafe("{0} {1}", officeApplication, Edition);
            }
        }

        return null;
    }

    /// <summary>
    /// Null means not yet computed; an empty short name leaves it null so it is retried.
    /// </summary>
    private static string shortApplicationNameWithoutBrand = null;
    private static readonly object SyncRootShortApplicationNameWithoutBrand = new();

    /// <summary>
    /// Returns the short name of the application without the brand label.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static string GetApplicationShortNameWithoutBrand(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (shortApplicationNameWithoutBrand == null)
        {
            lock (SyncRootShortApplicationNameWithoutBrand)
            {
                if (shortApplicationNameWithoutBrand == null)
                {
                    // The short name is derived from the full name with audience and edition
                    // stripped.
                    if (!string.IsNullOrEmpty(GetApplicationShortName(owner, executionOptions)))
                    {
                        shortApplicationNameWithoutBrand = GetApplicationShortName(owner, executionOptions);

                        // Only the first matching brand label is removed from the start.
                        foreach (ProductBrand productBrand in ProductBrand.All())
                        {
                            string brandLabel = productBrand.CommercialLabel;

                            if (shortApplicationNameWithoutBrand.StartsWith(brandLabel, StringComparison.InvariantCultureIgnoreCase))
                            {
                                shortApplicationNameWithoutBrand = shortApplicationNameWithoutBrand.Substring(brandLabel.Length);

                                break;
                            }
                        }

                        // Trimming after the brand is cut removes the space that separated the
                        // brand from the rest.
                        shortApplicationNameWithoutBrand = shortApplicationNameWithoutBrand.Trim();

                        // We like draritix in lower.

                        if (ReferenceEquals(ProductBrand.GetApplicationBrand(owner, executionOptions), ProductBrand.Draritix))
                        {
                            // Lower-cased only for this brand, compared by reference to the known
                            // brand instance.
                            shortApplicationNameWithoutBrand = shortApplicationNameWithoutBrand.ToLower();
                        }
                    }
                }
            }
        }

        return shortApplicationNameWithoutBrand;
    }

    /// <summary>
    /// Unlike the other cached names, this field is set without a lock.
    /// </summary>
    private static string shortApplicationName = null;

    /// <summary>
    /// Returns short name of the current application without the brand label.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static string GetApplicationShortName(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (string.IsNullOrEmpty(shortApplicationName) &&
            !string.IsNullOrEmpty(GetApplicationName(owner, executionOptions)))
        {
            shortApplicationName = GetApplicationName(owner, executionOptions);

            if (!string.IsNullOrEmpty(shortApplicationName))
            {
                string officeApplication = GetApplicationTargetAudience(owner, executionOptions);

                if (!string.IsNullOrEmpty(officeApplication))
                {
                    // The audience text is used as a regular expression pattern; the known values
                    // hold no special characters.
                    shortApplicationName =
                        Regex.Replace(shortApplicationName, officeApplication, string.Empty, RegexOptions.IgnoreCase);
                }

                string edition = GetApplicationEdition(owner, executionOptions);

                if (!string.IsNullOrEmpty(edition))
                {
                    shortApplicationName =
                        Regex.Replace(shortApplicationName, edition, string.Empty, RegexOptions.IgnoreCase);
                }

                // Trim left-over.

                shortApplicationName = shortApplicationName.Trim();
            }
        }

        return shortApplicationName;
    }

    /// <summary>
    /// Returns whether the current known executing application is a typical embedded application, probably having low capacities.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static bool IsVstoApplication(GlobalState owner, ExecutionOptions executionOptions)
    {
        Application myApplication = GetApplication(owner, executionOptions);

        return
            myApplication.KnownApplication == KnownApplication.MicrosoftOffice ||
            myApplication.KnownApplication == KnownApplication.MicrosoftExcel ||
            myApplication.KnownApplication == KnownApplication.MicrosoftOutlook ||
            myApplication.KnownApplication == KnownApplication.MicrosoftWord ||
            myApplication.KnownApplication == KnownApplication.LibreOfficeCalc;
    }

    /// <summary>
    /// Returns whether auto log on functionality should be offered.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static bool IsAutoLogOnAvailable(GlobalState owner, ExecutionOptions executionOptions)
    {
        return !IsVstoApplication(owner, executionOptions);
    }

    /// <summary>
    /// Returns the log on code which is currently used in the application.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static string GetCurrentlyUsedUserLogonCode(GlobalState owner, ExecutionOptions executionOptions)
    {
        ConnectionManager myConnectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

        UserInformation userInformation = myConnectionManager.GetUserInformation(owner, executionOptions);

        return userInformation?.LogOnCode;
    }

    /// <summary>
    /// Checks compatibility with the physical memory.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    /// <param name="minimumPhysicalMemoryMb">Minimum size of the physical memory of the host machine.</param>
    /// <param name="maxMargin">Allowed margin in percentage (0..100).</param>
    public static bool CheckCompatibilityPhysicalMemory(
        GlobalState owner,
        ExecutionOptions executionOptions,
        uint minimumPhysicalMemoryMb,
        uint maxMargin = 10)
    {
        // Null means the memory size could not be read; that case passes the check.
        ulong? physicalMemoryInBytesOrException = BaseSystemHelper.GetPhysicalMemoryInBytes(owner, executionOptions);

        if (physicalMemoryInBytesOrException != null)
        {
            // The found memory is inflated by the margin before comparing, so a machine slightly
            // below the minimum still passes: 7,680 MB found with margin 10 counts as 8,448 MB.
            ulong physicalMemoryInBytesWithMargin = GetPhysicalMemoryInBytesWithMargin(physicalMemoryInBytesOrException.Value, maxMargin);

            ulong physicalMemoryByteMinimum = GetPhysicalMemoryMbInBytes(minimumPhysicalMemoryMb);
            // Whole gigabytes for the message, rounded up: 7,000 MB becomes 7.
            ulong physicalMemoryGbMinimum = GetPhysicalMemoryGbByByte(minimumPhysicalMemoryMb);

            // A reported size of zero gets its own message rather than the generic shortfall.
            if (physicalMemoryInBytesOrException == 0)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    new ValidationException(
                        owner,
                        executionOptions,
                        "itgenube002",
                        StringifyFormat.FormatSafe(
                            DataContext.Current.Translations.fenladex_phys_mem_insufficient_message_par1,
                            physicalMemoryGbMinimum),
                        DataContext.Current.Translations.fenladex_phys_mem_insufficient_request));

                return false;
            }

            if (physicalMemoryInBytesWithMargin < physicalMemoryByteMinimum)
            {
                ValidationException validationException = new(
                    owner,
                    executionOptions,
                    "itgenube001",
                    StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_mem_insufficient_par1, physicalMemoryGbMinimum),
                    DataContext.Current.Translations.fenladex_mem_insufficient_par1_request);

                // The figures ride along on the exception data for diagnostics; existing keys are
                // kept.
                validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-check-memory-required", physicalMemoryByteMinimum);
                validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-check-memory-found-with-margin", physicalMemoryInBytesWithMargin);
                validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-check-memory-found", physicalMemoryInBytesOrException.Value);

                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    validationException);

                return false;
            }
        }
        else
        {
            // Logged at fatal level but the check still returns true so the application can start.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Can not determine physical memory to check whether there is sufficient. Continue as if there is sufficient.",
                "itgenahr044",
                LoggingLevel.Failure);
        }

        return true;
    }

    /// <summary>
    /// Returns physical memory with as margin.
    /// </summary>
    /// <param name="physicalMemoryInBytes">Available physical memory.</param>
    /// <param name="margin">Margin 0..100.</param>
    internal static ulong GetPhysicalMemoryInBytesWithMargin(ulong physicalMemoryInBytes, uint margin)
    {
        // Integer arithmetic rounds down: 1,000 bytes with margin 10 gives 1,100.
        return ((100 + margin) * physicalMemoryInBytes) / 100;
    }

    /// <summary>
    /// Returns physical memory in Mb.
    /// </summary>
    /// <param name="physicalMemoryInMb">Available physical memory.</param>
    internal static ulong GetPhysicalMemoryMbInBytes(uint physicalMemoryInMb)
    {
        // The first factor widens to ulong before multiplying, so large megabyte counts do not
        // overflow 32 bits.
        return physicalMemoryInMb * 1024UL * 1024UL;
    }

    /// <summary>
    /// Returns physical memory in Gb.
    /// </summary>
    /// <param name="physicalMemoryInMb">Available physical memory.</param>
    internal static ulong GetPhysicalMemoryGbByByte(uint physicalMemoryInMb)
    {
        // Ceiling division: adding 1023 before dividing rounds any remainder up to a whole
        // gigabyte.
        return (physicalMemoryInMb + 1023UL) / 1024UL;
    }

    /// <summary>
    /// Format the physical memory in the form recognized by Microsoft Windows.
    /// </summary>
    /// <param name="physicalMemoryInBytes">Size of physical memory in bytes.</param>
    /// <param name="formatProvider">Optional custom format provider.</param>
    public static string FormatPhysicalMemoryGb(ulong physicalMemoryInBytes, IFormatProvider formatProvider = null)
    {
        // Binary gigabytes to one decimal; 8,589,934,592 bytes gives "8.0" under an invariant
        // provider.
        return (physicalMemoryInBytes / 1024.0 / 1024.0 / 1024.0).ToString("N1", formatProvider);
    }

    /// <summary>
    /// Returns (a path) for a unique combination of the licensee country and name.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static string GetLicenseeUrlPath(GlobalState owner, ExecutionOptions executionOptions)
    {
        LicenseInfo licenseInfo = Basics.LicenseUtility.GetLicenseInfo(owner, executionOptions);

        // Country and name are rewritten to path-safe text; a missing license yields empty parts
        // around the fixed dashes.
        return StringifyFormat.FormatSafe(
            "org-{0}-{1}-ws",
            HttpHelper.RewriteStringAsUrlPath(owner, executionOptions, licenseInfo?.Licensee.Country),
            HttpHelper.RewriteStringAsUrlPath(owner, executionOptions, licenseInfo?.Licensee.Name));
    }

    /// <summary>
    /// Returns the number of logical cores on this machine.
    /// </summary>
    public static int LogicalCoreCount => Environment.ProcessorCount;

    /// <summary>
    /// Retrieves the fully qualified name for this machine.
    /// </summary>
    public static string FullHostName
    {
        get
        {
            string domainNameConfigured = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().DomainName;
            string localHostName = Dns.GetHostName();

            // The domain is appended only when the host name does not already contain it.
            if (!localHostName.Contains(domainNameConfigured))
            {
                return localHostName + "." + domainNameConfigured;
            }

            return localHostName;
        }
    }

    /// <summary>
    /// Returns the user logon code with current internet domain, if any.
    /// </summary>
    public static string UserLogonCodeWithDomain
    {
        get
        {
            string myUserDomain = Environment.UserDomainName;

            return !string.IsNullOrEmpty(myUserDomain)
                ? myUserDomain + "\\" + Environment.UserName
                : Environment.UserName;
        }
    }

    /// <summary>
    /// Returns the user logon code with current internet domain, if any.
    /// </summary>
    public static string UserLogonCodeAtDomain
    {
        get
        {
            string myUserDomain = Environment.UserDomainName;

            return !string.IsNullOrEmpty(myUserDomain)
                ? Environment.UserName + "@" + myUserDomain
                : Environment.UserName;
        }
    }

    /// <summary>
    /// Returns the supporter website, if available.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static string GetSupportWebsite(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Basics.LicenseUtility.GetLicenseInfo(owner, executionOptions)?.Supporter.Website;
    }

    /// <summary>
    /// Returns the supporter email address, if available.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static string GetSupportEmail(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Basics.LicenseUtility.GetLicenseInfo(owner, executionOptions)?.Supporter.EmailAddress;
    }

    /// <summary>
    /// Returns a short description for the connection.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static string GetConnectionDescriptionShort30(GlobalState owner, ExecutionOptions executionOptions)
    {
        ConnectionManager myConnectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

        // Null when not logged on, so callers can show nothing.
        if (myConnectionManager.IsLoggedOn)
        {
            string label = myConnectionManager.GetActiveUserLabelShort30(owner, executionOptions);

            if (string.IsNullOrEmpty(label))
            {
                // A logged-on user without a label still gets a display text.
                label = DataContext.Current.Translations.fenladex_unknown_user;
            }

            return label;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns a long description for the connection.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static string GetConnectionDescriptionLong(GlobalState owner, ExecutionOptions executionOptions)
    {
        ConnectionManager myConnectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

        if (myConnectionManager.IsLoggedOn)
        {
            UserInformation userInformation = myConnectionManager.GetUserInformation(owner, executionOptions);

            DraritixTrace.WriteLine(owner, executionOptions, $"Build long connection description: user information is '{(userInformation == null ? "null" : "present")}', " +
                                                              $"log on code '{userInformation?.LogOnCode}', " +
                                                              $"full name and company '{userInformation?.FullNameAndCompany}'.",
                                                              eventCode: "itgenahr045");

            // The result has the form "logon@database", followed by ": full name and company" when
            // known.
            System.Text.StringBuilder result = new System.Text.StringBuilder(128);

            result.Append(userInformation?.LogOnCode);
            result.Append("@");
            result.Append(myConnectionManager.GetDatabaseFullName(owner, executionOptions));

            string fullNameAndCompany = userInformation?.FullNameAndCompany;

            if (!string.IsNullOrEmpty(fullNameAndCompany))
            {
                result.Append(": ");
                result.Append(fullNameAndCompany);
            }

            return result.ToString();
        }
        else
        {
            return null;
        }
    }

    private static bool hasLoggedOnBefore;

    /// <summary>
    /// Whether a logon has taken place before. Used to show some messages only the first time.
    /// </summary>
    public static bool HasLoggedOnBefore
    {
        get => hasLoggedOnBefore;
        set => hasLoggedOnBefore = value;
    }

    private const string For = "for";

    private const string Edition = "edition";

    /// <summary>
    /// Lower case values; the returned audience uses these spellings, not the casing found in the
    /// name.
    /// </summary>
    private static readonly string[] AllKnownOfficeApplications = new[] { "word", "excel", "outlook", "windows" };

    private static readonly string[] AllKnownCloudApplications = new[] { "exact online" };

    /// <summary>
    /// Returns a cache for looked up function URLs.
    /// </summary>
    /// <remarks>
    /// This improves performance as well as prevents popups to show rare errors if the lookup fails.
    /// </remarks>
    public static Dictionary<string, string> FunctionUrlCache
    {
        get
        {
            // Created on first use; not guarded by a lock.
            if (functionUrlCache == null)
            {
                functionUrlCache = new();
            }

            return functionUrlCache;
        }
        set => functionUrlCache = value;
    }

    private static Dictionary<string, string> functionUrlCache;

    /// <summary>
    /// Returns whether Draritix is open for business from a Dutch perspective.
    /// </summary>
    /// <remarks>
    /// Work hours are 9h-17h in Central European Timezone.
    /// </remarks>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    public static bool GetIsOpenForBusiness(GlobalState owner, ExecutionOptions executionOptions)
    {
        DateTime nowUtc = CustomerServiceClientUtility.GetUtcNowCorrected(owner, executionOptions);

        // The Windows time zone id includes summer time, so working hours follow local clock time
        // in both seasons.
        TimeZoneInfo centralEuropeTimeZone = TimeZoneInfo.FindSystemTimeZoneById("Central European Standard Time");

        DateTime nowCentralEuropeTime = TimeZoneInfo.ConvertTimeFromUtc(nowUtc, centralEuropeTimeZone);

        DayOfWeek dayOfWeek = nowCentralEuropeTime.DayOfWeek;

        int month = nowCentralEuropeTime.Month;
        int day = nowCentralEuropeTime.Day;
        int hour = nowCentralEuropeTime.Hour;

        // Fixed-date holidays only; holidays on moving dates are treated as working days.
        if (month == 1 && day == 1) // New year.

        {
            return false;
        }

        if (month == 4 && day == 27) // Kings day.

        {
            return false;
        }

        if (month == 12 && (day == 25 || day == 26 || day == 31)) // Christmas + new years eve.

        {
            return false;
        }

        // Open from 9:00 up to but not including 17:00 on weekdays.
        if (dayOfWeek == DayOfWeek.Saturday || dayOfWeek == DayOfWeek.Sunday || hour < 9 || hour >= 17)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Memorizes automatic discovery settings.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options how the function must be executed.</param>
    /// <param name="autoDiscoveryVersion">Optional version of the discovery script.</param>
    public static void MemorizeAutoDiscovery(GlobalState owner, ExecutionOptions executionOptions, int autoDiscoveryVersion)
    {
        ProductInstallationUserSettings productInstallationUserSettings = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

        // Repeated assignments store the same values; the discovery counter is incremented once
        // per call.
        productInstallationUserSettings.DateLastTimeDiscoveryUtc = DateTime.UtcNow;

        productInstallationUserSettings.VersionLastDiscovery = autoDiscoveryVersion;
        productInstallationUserSettings.DateLastTimeDiscoveryUtc = DateTime.UtcNow;
        productInstallationUserSettings.NumberOfDiscoveries++;
        productInstallationUserSettings.VersionLastDiscovery = autoDiscoveryVersion;
        productInstallationUserSettings.SoftwareVersionLastDiscovery = Application.GetApplicationVersionShort(owner, executionOptions);

        // All changes are persisted together in one save.
        productInstallationUserSettings.Save(owner, executionOptions);
    }

    /// <summary>
    /// The name of the current application, as the add-ins read it.
    /// </summary>
    public static string ApplicationName => GetApplicationName(GlobalState.ForAuto(nameof(ApplicationHelper), nameof(ApplicationName)), null);

    /// <summary>
    /// The logon code of the user of the current connection, as the add-ins read it.
    /// </summary>
    public static string CurrentlyUsedUserLogonCode => GetCurrentlyUsedUserLogonCode(GlobalState.ForAuto(nameof(ApplicationHelper), nameof(CurrentlyUsedUserLogonCode)), null);
}
