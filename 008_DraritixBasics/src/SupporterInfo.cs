using System;

namespace Draritix.Basics;

/// <summary>
/// See <see cref="SupporterInfo"/>.
/// </summary>
public class SupporterInfo
{
    /// <summary>
    /// All fields are readonly and set only by the constructor, so an instance never changes after
    /// it is built.
    /// </summary>
    private readonly string _emailAddress;
    private readonly string _phoneNumber;
    private readonly string _website;
    /// <summary>
    /// Null means no maintenance start date is known; callers must handle the missing value rather
    /// than assume a date.
    /// </summary>
    private readonly DateTime? _maintenanceStartDateUtc;
    /// <summary>
    /// Both daily rates are nullable and carry no currency, so two rates can only be compared when
    /// they come from the same supporter.
    /// </summary>
    private readonly decimal? _dailyRateSeniorConsultant;
    private readonly decimal? _dailyRateTechnicalConsultant;
    private readonly string _communityForumsUrl;
    private readonly string _communityForumsUrlTagFormat;

    /// <summary>
    /// Contct information for the supporter.
    /// </summary>
    /// <param name="emailAddress">E-mail address.</param>
    /// <param name="phoneNumber">Telephone number.</param>
    /// <param name="website">Main website on a webbrowser.</param>
    /// <param name="maintenanceStartDateUtc">Date on which the maintenance period for this license starts.</param>
    /// <param name="dailyRateSeniorConsultant">Currency unspecified.</param>
    /// <param name="dailyRateTechnicalConsultant">Currency unspecified.</param>
    /// <param name="communityForumsUrl">Url for Draritix's community forums.</param>
    /// <param name="communityForumsUrlTagFormat">Url for Draritix's community forums with a specific tag.</param>
    public SupporterInfo(string emailAddress, string phoneNumber, string website, DateTime? maintenanceStartDateUtc, decimal? dailyRateSeniorConsultant, decimal? dailyRateTechnicalConsultant, string communityForumsUrl, string communityForumsUrlTagFormat)
    {
        _emailAddress = emailAddress;
        _phoneNumber = phoneNumber;
        _website = website;
        _maintenanceStartDateUtc = maintenanceStartDateUtc;
        _dailyRateSeniorConsultant = dailyRateSeniorConsultant;
        _dailyRateTechnicalConsultant = dailyRateTechnicalConsultant;
        _communityForumsUrl = communityForumsUrl;
        // The tag format is stored exactly as given; it is not checked here, so a format without a
        // placeholder yields the same URL for every tag.
        this._communityForumsUrlTagFormat = communityForumsUrlTagFormat;
    }

    /// <summary>
    /// E-mail address.
    /// </summary>
    public string EmailAddress { get { return _emailAddress; } }

    /// <summary>
    /// Telephone number.
    /// </summary>
    public string PhoneNumber { get { return _phoneNumber; } }

    /// <summary>
    /// Main website on a webbrowser.
    /// </summary>
    public string Website { get { return _website; } }

    /// <summary>
    /// Date on which the maintenance period for this license starts.
    /// </summary>
    public DateTime? MaintenanceStartDateUtc { get { return _maintenanceStartDateUtc; } }

    /// <summary>
    /// Daily rate of a senior consultant. Currency unspecified.
    /// </summary>
    public decimal? DailyRateSeniorConsultant { get { return _dailyRateSeniorConsultant; } }

    /// <summary>
    /// Daily rate of a technical consultant. Currency unspecified.
    /// </summary>
    public decimal? DailyRateTechnicalConsultant { get { return _dailyRateTechnicalConsultant; } }

    /// <summary>
    /// Url for Draritix's community forums.
    /// </summary>
    private string CommunityForumsUrl { get { return _communityForumsUrl; } }

    /// <summary>
    /// Url for Draritix's community forums with a specific tag.
    /// </summary>
    private string CommunityForumsUrlTagFormat { get { return _communityForumsUrlTagFormat; } }

    /// <summary>
    /// Fills the specified tag the <see cref="CommunityForumsUrlTagFormat"/> or <see cref="CommunityForumsUrl"/> if not specified.
    /// </summary>
    /// <param name="owner">Controlling owner with invocation stack.</param>
    /// <param name="executionOptions">Parameters controlling all processing.</param>
    /// <param name="productSpecificParam">Name of the product/tag to describe versioning information with, e.g. "data-adapter-test-world-cafe-world-tools".</param>
    public string GetCommunityForumsUrl(GlobalState owner, ExecutionOptions executionOptions, string productSpecificParam = null)
    {
        // A null or empty tag falls back to the plain forums URL; any other tag is placed into the
        // tag format through StringifyFormat.FormatSafe. The owner and execution options are not
        // used here.
        return !string.IsNullOrEmpty(productSpecificParam)
            ? StringifyFormat.FormatSafe(CommunityForumsUrlTagFormat, productSpecificParam)
            : CommunityForumsUrl;
    }
}
