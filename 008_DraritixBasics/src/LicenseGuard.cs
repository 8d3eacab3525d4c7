namespace Draritix.Basics;

/// <summary>
/// Guards work which needs a licence, such as reading the rows of a result set: the work only
/// proceeds while the licence system in use holds a valid licence.
/// </summary>
public static class LicenseGuard
{
    /// <summary>
    /// Whether the licence check is in force; it always is, whatever the settings.
    /// </summary>
    public static bool CheckEnabled()
    {
        return true;
    }

    /// <summary>
    /// Raises a licence error with the message code of the site when the licence system holds no
    /// valid licence; returns true otherwise.
    /// </summary>
    /// <param name="messageCode">Message code of the site which needs the licence.</param>
    public static bool IsLicensed(GlobalState owner, ExecutionOptions executionOptions, string messageCode)
    {
        if (!LicenseUtility.GetIsLicenseValid(owner, executionOptions))
        {
            DraritixLicenceException exception = new DraritixLicenceException(
                owner,
                executionOptions,
                messageCode,
                LicenseUtility.GetInvalidLicenseKeyMessage(owner, executionOptions, null),
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_invalid_license_key_hint_dot"));

            LicenseUtility.AddLicensePropertiesToException(owner, executionOptions, exception);

            throw exception;
        }

        return true;
    }
}
