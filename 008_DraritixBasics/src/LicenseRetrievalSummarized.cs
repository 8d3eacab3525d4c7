/*
 * Enums and string constants for describing a licence: where its key came from, the key's format,
 * edition, user type, payment form and language, plus a set of condition codes. No behaviour is
 * declared here; the types only fix the names and numeric values that other code can store or
 * compare.
 */
namespace Draritix.Basics;

/// <summary>
/// None is the first member and so is 0, which is the default for an unassigned field of this type.
/// </summary>
public enum LicenceKeyOrigin
{
    None,
    CommandLine,
    Environment,
    File,
    UserSettings
}

/// <summary>
/// As with LicenceKeyOrigin, an uninitialised value reads as None.
/// </summary>
public enum LicenceKeyShape
{
    None,
    DraritixLicenceService,
    CryptoLicensing,
    Unknown
}

/// <summary>
/// Each member has an explicit number, so reordering the members keeps their stored values. For
/// example, Trial stays 3 wherever it sits in the list.
/// </summary>
public enum LicenseEdition
{
    None = 0,
    Free = 1,
    PublicData = 2,
    Trial = 3,
    Basic = 4,
    Midrange = 5,
    Enterprise = 6,
    Global = 7,
    Runtime = 8
}

/// <summary>
/// The members have no explicit numbers, so they run from User = 0 to Disabled = 6. Inserting a
/// member shifts every later value, and a default instance is User.
/// </summary>
public enum LicenseApplicationUserType
{
    User,
    Accountant,
    Entrepreneur,
    Designer,
    Consultant,
    Draritix,
    Disabled
}

/// <summary>
/// A default or zeroed value means Freemium rather than an absent payment form.
/// </summary>
public enum LicensePaymentForm
{
    Freemium = 0,
    Unpaid = 1,
    Paid = 2,
}

/// <summary>
/// A default value is English (0).
/// </summary>
public enum LicenseLanguage
{
    English = 0,
    Dutch = 1
}

public static class LicenseConditionCodes
{
#pragma warning disable IDE1006 // Naming Styles
    public const string invswsubscr11en = "invswsubscr11en";
#pragma warning restore IDE1006 // Naming Styles

#pragma warning disable IDE1006 // Naming Styles
    public const string invswfree10en = "invswfree10en";
#pragma warning restore IDE1006 // Naming Styles

#pragma warning disable IDE1006 // Naming Styles
    public const string invswfull10en = "invswfull10en";
#pragma warning restore IDE1006 // Naming Styles

#pragma warning disable IDE1006 // Naming Styles
    public const string invswtrial10en = "invswtrial10en";
#pragma warning restore IDE1006 // Naming Styles

#pragma warning disable IDE1006 // Naming Styles
    public const string invswfree10nl = "invswfree10nl";
#pragma warning restore IDE1006 // Naming Styles

#pragma warning disable IDE1006 // Naming Styles
    public const string invswopen10nl = "invswopen10nl";
#pragma warning restore IDE1006 // Naming Styles

#pragma warning disable IDE1006 // Naming Styles
    public const string invswfull10nl = "invswfull10nl";
#pragma warning restore IDE1006 // Naming Styles

#pragma warning disable IDE1006 // Naming Styles
    public const string invswtrial10nl = "invswtrial10nl";
#pragma warning restore IDE1006 // Naming Styles

#pragma warning disable IDE1006 // Naming Styles
    public const string invswsubscr11nl = "invswsubscr11nl";
#pragma warning restore IDE1006 // Naming Styles

#pragma warning disable IDE1006 // Naming Styles
    public const string auxswsubscr10nl = "auxswsubscr10nl";
#pragma warning restore IDE1006 // Naming Styles

#pragma warning disable IDE1006 // Naming Styles
    public const string invswopen10en = "invswopen10en";
#pragma warning restore IDE1006 // Naming Styles

#pragma warning disable IDE1006 // Naming Styles
    public const string invswsubscr10en = "invswsubscr10en";
#pragma warning restore IDE1006 // Naming Styles

#pragma warning disable IDE1006 // Naming Styles
    public const string invswsubscr10nl = "invswsubscr10nl";
#pragma warning restore IDE1006 // Naming Styles
}
