/*
 * Holds the mutable state of the Drive license dialog as plain settable properties, with no
 * validation or change notification, so keeping flags such as IsAccepted and CanAgree consistent
 * rests with callers. Scalar values start at their type defaults, except the four display and
 * agreement flags, which start true. The list properties are created once and have no setter, so
 * callers change their contents rather than replace them.
 */
using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Drive.Configuration;

/// <summary>
/// State for the Drive license dialog.
/// </summary>
public sealed class DriveLicenseState
{
    private DriveLicenseBox box;
    private string statusText;
    private string licensedTo;
    private bool isValidLicenseLoaded;
    private bool isAccepted;
    private bool isForcedByEnvironment;
    private string agreementTitle;
    private string agreementText;
    private string acceptedText;
    private string cannotAgreeText;
    private LicenseLanguage selectedLanguage;
    private string detailsText;

    public DriveLicenseBox Box
    {
        get => box;
        set => box = value;
    }

    public string StatusText
    {
        get => statusText;
        set => statusText = value;
    }

    public string LicensedTo
    {
        get => licensedTo;
        set => licensedTo = value;
    }

    public bool IsValidLicenseLoaded
    {
        get => isValidLicenseLoaded;
        set => isValidLicenseLoaded = value;
    }

    public bool IsAccepted
    {
        get => isAccepted;
        set => isAccepted = value;
    }

    public bool IsForcedByEnvironment
    {
        get => isForcedByEnvironment;
        set => isForcedByEnvironment = value;
    }

    /// <summary>
    /// Starts true, like ShowFree and ShowTrial below, so these sections show until a caller turns
    /// them off.
    /// </summary>
    public bool ShowPublicData { get; set; } = true;

    public bool ShowFree { get; set; } = true;

    public bool ShowTrial { get; set; } = true;

    public string AgreementTitle
    {
        get => agreementTitle;
        set => agreementTitle = value;
    }

    public string AgreementText
    {
        get => agreementText;
        set => agreementText = value;
    }

    public string AcceptedText
    {
        get => acceptedText;
        set => acceptedText = value;
    }

    /// <summary>
    /// Defaults to true; CannotAgreeText is a separate value and is neither cleared nor checked
    /// against this flag.
    /// </summary>
    public bool CanAgree { get; set; } = true;

    public string CannotAgreeText
    {
        get => cannotAgreeText;
        set => cannotAgreeText = value;
    }

    /// <summary>
    /// Seeded with a single English entry, so the list holds one language until a caller adds or
    /// removes entries; entries render by their Description through DriveLicenseLanguage.ToString.
    /// </summary>
    public List<DriveLicenseLanguage> Languages { get; } = new()
    {
        new DriveLicenseLanguage("English", LicenseLanguage.English)
    };

    /// <summary>
    /// Starts at the enum's default value and is not checked against the Languages entries.
    /// </summary>
    public LicenseLanguage SelectedLanguage
    {
        get => selectedLanguage;
        set => selectedLanguage = value;
    }

    public List<DriveLicenseParty> Parties { get; } = new();

    public List<DriveLicenseRestriction> Restrictions { get; } = new();

    public List<DriveLicenseGroup> Included { get; } = new();

    public List<DriveLicenseGroup> Excluded { get; } = new();

    public string DetailsText
    {
        get => detailsText;
        set => detailsText = value;
    }
}
