namespace Draritix.Basics;

/// <summary>
/// The state of the licence in force, as <see cref="LicenseUtility"/> validated it: its expiry and
/// whether it is a trial. Without a validated licence there is no expiry and no trial.
/// </summary>
public static class DraritixLicenseManager
{
    /// <summary>
    /// Moment the licence in force expires (UTC); null for a licence without an expiry, or when no
    /// licence has been validated.
    /// </summary>
    public static DateTime? CurrentEarliestExpiryDateTimeUtc
    {
        get
        {
            GlobalState owner = GlobalState.ForProperty(nameof(CurrentEarliestExpiryDateTimeUtc));

            return LicenseUtility.GetLicenseInfo(owner, ExecutionOptions.GetDefaultExecutionOptions(owner))?.ExpirationDateUtc;
        }
    }

    /// <summary>
    /// Whether the licence in force expires within the days of <see cref="LicenseUtility.GetIsCurrentLicenseExpiringSoon"/>.
    /// </summary>
    public static bool IsCurrentLicenseExpiringSoon
    {
        get
        {
            GlobalState owner = GlobalState.ForProperty(nameof(IsCurrentLicenseExpiringSoon));

            return LicenseUtility.GetIsCurrentLicenseExpiringSoon(owner, ExecutionOptions.GetDefaultExecutionOptions(owner));
        }
    }

    /// <summary>
    /// Whether the licence in force is a trial (evaluation) licence.
    /// </summary>
    public static bool GetCurrentIsEvaluationLicense(GlobalState owner, ExecutionOptions executionOptions)
    {
        return LicenseUtility.GetLicenseInfo(owner, executionOptions)?.IsTrialLicense ?? false;
    }

    /// <summary>
    /// Contract code of the licence in force; null when no licence has been validated.
    /// </summary>
    public static string? GetCurrentLicenseContractCode(GlobalState owner, ExecutionOptions executionOptions)
    {
        return LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode;
    }

    /// <summary>
    /// Identifier of the licence in force (its ID as text); null when no licence has been validated.
    /// </summary>
    public static string? GetCurrentLicenseContractIdText(GlobalState owner, ExecutionOptions executionOptions)
    {
        return LicenseUtility.GetLicenseInfo(owner, executionOptions)?.Id;
    }
}
