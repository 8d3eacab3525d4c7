using System.Collections;

namespace Draritix.Deploy.Runtime;

/// <summary>
///     Knowledge on the user making the snapshot.
/// </summary>
public class OfficeUserInformation
{
    /// <summary>
    ///     User's full name, e.g. 'Charlie Brown'.
    /// </summary>
    public string? FriendlyName { get; set; }

    /// <summary>
    ///     User's first name.
    /// </summary>
    public string? FirstName { get; set; }

    /// <summary>
    ///     User's last name.
    /// </summary>
    public string? LastName { get; set; }

    /// <summary>
    ///     User's email address.
    /// </summary>
    public string? EmailAddress { get; set; }

    /// <summary>
    ///     User's phone number.
    /// </summary>
    public string? PhoneNumber { get; set; }

    /// <summary>
    ///     User's sign-in name which is used for a live cloud synchronization of the Office 365 directory.
    /// </summary>
    public string? LogOnCode { get; set; }

    /// <summary>
    ///     User's sign-in name which is used for a live cloud synchronization of the Office 365 directory with extra
    ///     identying elements removed.
    /// </summary>
    public string? SigninNamePossiblyAnonymized { get; set; }


    /// <summary>
    ///     User's sign-in name which is used for a live cloud synchronization of the Office 365 OneDrive directory.
    /// </summary>
    public string? OneDriveLogOnCode { get; set; }

    /// <summary>
    ///     User's sign-in name which is used for a live cloud synchronization of the Google Drive directory.
    /// </summary>
    public string? GoogleDriveLogOnCode { get; set; }

    /// <summary>
    ///     User's sign-in name which is used for a live cloud synchronization of the Apple iCloud Drive directory.
    /// </summary>
    public string? IcloudLogOnCode { get; set; }

    /// <summary>
    ///     User's sign-in name which is used for a live cloud synchronization of the Dropbox directory.
    /// </summary>
    public string? DropboxLogOnCode { get; set; }

    /// <summary>
    ///     User's sign-in name associated with the primary platform.
    /// </summary>
    public string? GetPreferredPlatformUserSigninName(SessionState sessionState)
    {
        // Fixed order of preference: log on code, email, OneDrive, iCloud, Dropbox, then Google
        // Drive; null and empty strings are both skipped.
        if (!string.IsNullOrEmpty(LogOnCode))
        {
            LogUtility.LogLineIf(sessionState, SystemUtility.ReportMediumDetail,
                $"Preferred platform user sign-in name is log on code '{LogOnCode}'.", "itgenmsi307");
            return LogOnCode;
        }

        if (!string.IsNullOrEmpty(EmailAddress))
        {
            LogUtility.LogLineIf(sessionState, SystemUtility.ReportMediumDetail,
                $"Preferred platform user sign-in name is email address '{EmailAddress}'.", "itgenmsi308");
            return EmailAddress;
        }

        if (!string.IsNullOrEmpty(OneDriveLogOnCode))
        {
            LogUtility.LogLineIf(sessionState, SystemUtility.ReportMediumDetail,
                $"Preferred platform user sign-in name is OneDrive log on code '{OneDriveLogOnCode}'.", "itgenmsi309");
            return OneDriveLogOnCode;
        }

        if (!string.IsNullOrEmpty(IcloudLogOnCode))
        {
            LogUtility.LogLineIf(sessionState, SystemUtility.ReportMediumDetail,
                $"Preferred platform user sign-in name is iCloud log on code '{IcloudLogOnCode}'.", "itgenmsi310");
            return IcloudLogOnCode;
        }

        if (!string.IsNullOrEmpty(DropboxLogOnCode))
        {
            LogUtility.LogLineIf(sessionState, SystemUtility.ReportMediumDetail,
                $"Preferred platform user sign-in name is Dropbox log on code '{DropboxLogOnCode}'.", "itgenmsi311");
            return DropboxLogOnCode;
        }

        if (!string.IsNullOrEmpty(GoogleDriveLogOnCode))
        {
            LogUtility.LogLineIf(sessionState, SystemUtility.ReportMediumDetail,
                $"Preferred platform user sign-in name is Google Drive log on code '{GoogleDriveLogOnCode}'.",
                "itgenmsi312");
            return GoogleDriveLogOnCode;
        }

        // Returns null when no sign-in name of any kind is set.
        return null;
    }

    /// <summary>
    ///     Add information on the user to the given dictionary for logging.
    /// </summary>
    /// <param name="sessionState">running state</param>
    /// <param name="attributes">
    ///     Dictionary to which to add extra information.
    /// </param>
    public void DecorateLogData(SessionState? sessionState, IDictionary attributes)
    {
        // IDictionary.Add throws when a key is already present, so this can run only once per
        // dictionary; null values are added as they are.
        attributes.Add("draritix-office-user-dropbox-user", DropboxLogOnCode);
        attributes.Add("draritix-office-user-email-address", EmailAddress);
        attributes.Add("draritix-office-user-first-name", FirstName);
        attributes.Add("draritix-office-user-friendly-name", FriendlyName);
        attributes.Add("draritix-office-user-googledrive-user", GoogleDriveLogOnCode);
        attributes.Add("draritix-office-user-icloud-user", IcloudLogOnCode);
        attributes.Add("draritix-office-user-last-name", LastName);
        attributes.Add("draritix-office-user-logon-code", LogOnCode);
        attributes.Add("draritix-office-user-onedrive-user", OneDriveLogOnCode);
        attributes.Add("draritix-office-user-phone-number", PhoneNumber);
        // The full sign-in name and the possibly anonymized one are both logged.
        attributes.Add("draritix-office-user-sign-name-anon", SigninNamePossiblyAnonymized);
    }
}
