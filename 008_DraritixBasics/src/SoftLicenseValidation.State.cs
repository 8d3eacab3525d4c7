using LogicNP.CryptoLicensing;

namespace Draritix.Basics;

/// <summary>
/// State of the soft license check: the license in use, the outcome and timing of its
/// validations, and caches of values derived from it. The short field names are those the other
/// parts of this class use.
/// </summary>
public static partial class SoftLicenseValidation
{
    /// <summary>
    /// License in use; null until a license engine has been created.
    /// </summary>
    private static CryptoLicense currentLicense;

    /// <summary>
    /// Whether the last validation approved the license key.
    /// </summary>
    private static bool licenseValid;

    /// <summary>
    /// The last license key that passed every check.
    /// </summary>
    private static string lastApprovedLicenseKeySeen;

    private static string lastSuccessServerUrl;
    private static DateTime? lastSuccessUtc;
    private static string lastFailedServerUrl;
    private static DateTime? lastFailedUtc;

    /// <summary>
    /// Separator of the lists in the license, such as the Windows domains.
    /// </summary>
    private static readonly char[] boj = [','];

    /// <summary>
    /// Owners for the properties, which have no caller context.
    /// </summary>
    private static readonly GlobalState box = GlobalState.ForProperty(nameof(SoftLicenseValidation));
    private static readonly GlobalState bov = GlobalState.ForProperty(nameof(PreferredUserInterfaceLanguage));

    /// <summary>
    /// Allowed user interface languages, and the lock building them.
    /// </summary>
    private static string[] bot;
    private static readonly object bou = new();

    /// <summary>
    /// License details and the license code they were retrieved for, and the lock retrieving them.
    /// </summary>
    private static string bok;
    private static List<LicenseDetailsEntry> bol;
    private static readonly object bom = new();

    /// <summary>
    /// Edition and the license it was determined for, and the lock determining it.
    /// </summary>
    private static CryptoLicense bon;
    private static readonly object boo = new();
    private static LicenseEdition bop;

    /// <summary>
    /// Payment forms and the license they were determined for, and the lock determining them.
    /// </summary>
    private static CryptoLicense boq;
    private static readonly object bor = new();
    private static LicensePaymentForm[] bos;

    /// <summary>
    /// Number of online license validations started.
    /// </summary>
    public static int NumberOfLicenseValidations { get; private set; }

    public static DateTime? FirstLicenseValidationStartUtc { get; private set; }

    public static DateTime? LastLicenseValidationStartUtc { get; private set; }

    public static DateTime? LastLicenseValidationEndUtc { get; private set; }

    /// <summary>
    /// File or other origin of the license key last validated.
    /// </summary>
    public static string LastLicenseKeyFileOrigin { get; private set; }

    /// <summary>
    /// Reason the last validation failed; null after a successful one.
    /// </summary>
    public static Exception LastValidationException { get; private set; }

    /// <summary>
    /// The license in use; null when no license engine has been created.
    /// </summary>
    public static CryptoLicense GetCurrentLicense(GlobalState owner, ExecutionOptions executionOptions) => currentLicense;

    /// <summary>
    /// Creates the license engine in use, once.
    /// </summary>
    private static CryptoLicense CreateCryptoLicense(GlobalState owner, ExecutionOptions executionOptions)
    {
        return currentLicense ??= new CryptoLicense();
    }

    /// <summary>
    /// ID of the license in use; null without one.
    /// </summary>
    public static long? GetMyLicenseID(GlobalState owner, ExecutionOptions executionOptions) => GetCurrentLicense(owner, executionOptions)?.ID;

    /// <summary>
    /// Code of this machine, also without a license, for instance to request a license key.
    /// </summary>
    private static string GetLocalMachineCode(GlobalState owner, ExecutionOptions executionOptions)
        => (GetCurrentLicense(owner, executionOptions) ?? new CryptoLicense()).GetLocalMachineCodeAsString();
}
