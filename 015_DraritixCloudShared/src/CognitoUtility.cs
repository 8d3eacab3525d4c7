/*
 * Holds the key names for token values and user attributes, and maps a Cognito GetUserResponse to
 * an OpenIdUserInfo. Each attribute is found by name, taking the first match, or null when absent.
 * Custom phone attributes holding the placeholder "-" are turned back into null. The email address
 * is the only required value: when it is empty the method throws, and the catch block attaches the
 * looked-up values to the exception's Data before rethrowing it.
 */
using Amazon.CognitoIdentityProvider.Model;

using Draritix.Basics;

using Draritix.Cloud.Shared.Models;

using Microsoft.AspNetCore.DataProtection;
using Amazon;


namespace Draritix.Cloud.Shared;

public static class CognitoUtility
{


    #region tokens

    /// <summary>
    /// Keys under which token values and their timestamps are stored. None of them is read inside
    /// this class.
    /// </summary>
    public const string AUTHENTICATION_ID_TOKEN = "id_token";

    public const string AUTHENTICATION_ACCESS_TOKEN = "access_token";

    public const string AUTHENTICATION_REFRESH_TOKEN = "refresh_token";

    public const string EXPIRES_AT = "expires_at";

    public const string ISSUED_AT = "issued_at";


    #endregion tokens

    #region attributes / claims

    /// <summary>
    /// Claim and attribute names matched against UserAttributes. Names with the "custom:" prefix
    /// are user pool custom attributes.
    /// </summary>
    public const string ATTRIBUTE_SUBJECT = "sub";

    public const string ATTRIBUTE_EMAIL = "email";

    public const string ATTRIBUTE_EMAIL_VERIFIED = "email_verified";

    public const string ATTRIBUTE_FAMILY_NAME = "family_name";

    public const string ATTRIBUTE_GIVEN_NAME = "given_name";

    /// <summary>
    /// The error flag is set to true, so any use of this constant fails to compile. The work phone
    /// lives in the custom attribute instead.
    /// </summary>
    [Obsolete("Use ATTRIBUTE_CUSTOM_WORK_PHONE_NUMBER instead.", true)]
    public const string ATTRIBUTE_PHONE_NUMBER = "phone_number";

    public const string ATTRIBUTE_CUSTOM_COMPANY = "custom:company";

    public const string ATTRIBUTE_CUSTOM_DATA_PLATFORM = "custom:platform"; // Data platform.

    public const string ATTRIBUTE_CUSTOM_DATA_TOOL = "custom:tool"; // Data tool.

    public const string ATTRIBUTE_CUSTOM_LANGUAGE = "custom:language";

    public const string ATTRIBUTE_CUSTOM_WORK_PHONE_NUMBER = "custom:work_phone";

    /// <summary>
    /// Stored in place of a missing work phone. GetOpenIdUserInfo maps it back to null, so callers
    /// never see the placeholder.
    /// </summary>
    public const string ATTRIBUTE_CUSTOM_WORK_PHONE_NUMBER_VALUE_WHEN_EMPTY = "-";

    public const string ATTRIBUTE_CUSTOM_MOBILE_PHONE_NUMBER = "custom:mobile_phone";

    /// <summary>
    /// Same placeholder rule as the work phone, applied to the mobile phone attribute.
    /// </summary>
    public const string ATTRIBUTE_CUSTOM_MOBILE_PHONE_NUMBER_VALUE_WHEN_EMPTY = "-";

    public const string ATTRIBUTE_CUSTOM_UTM_SOURCE = "custom:utm_source";

    public const string ATTRIBUTE_CUSTOM_UTM_CAMPAIGN = "custom:utm_campaign";

    public const string ATTRIBUTE_CUSTOM_UTM_MEDIUM = "custom:utm_medium";

    public const string ATTRIBUTE_CUSTOM_UTM_TERM = "custom:utm_term";

    public const string ATTRIBUTE_CUSTOM_IP_V6_ADDRESS = "custom:ipv6_address";

    public const string ATTRIBUTE_CUSTOM_UTM_CONTENT = "custom:utm_content";


    #endregion attributes / claims

    /// <summary>
    /// Each lookup scans the whole attribute list, and duplicate names resolve to the first entry.
    /// Throws DraritixSystemException with code itgencuy004 when the email is null or empty. Every
    /// other value may be null.
    /// </summary>
    public static OpenIdUserInfo GetOpenIdUserInfo(GlobalState owner, ExecutionOptions executionOptions, GetUserResponse userResponse)
    {
        var emailAddress = userResponse.UserAttributes.FirstOrDefault(a => a.Name == ATTRIBUTE_EMAIL)?.Value;
        // Only the exact string "true" counts as verified. "True", an absent attribute or any
        // other value gives false.
        var emailAddressVerified = (userResponse.UserAttributes.FirstOrDefault(a => a.Name == ATTRIBUTE_EMAIL_VERIFIED)?.Value) == "true";

        // The username is the email address itself, not a separate attribute, so it is null
        // exactly when the email is.
        var preferredUsername = emailAddress;
        var subject = userResponse.UserAttributes.FirstOrDefault(a => a.Name == ATTRIBUTE_SUBJECT)?.Value;
        var familyName = userResponse.UserAttributes.FirstOrDefault(a => a.Name == ATTRIBUTE_FAMILY_NAME)?.Value;
        var givenName = userResponse.UserAttributes.FirstOrDefault(a => a.Name == ATTRIBUTE_GIVEN_NAME)?.Value;
        var workPhoneNumber = userResponse.UserAttributes.FirstOrDefault(a => a.Name == ATTRIBUTE_CUSTOM_WORK_PHONE_NUMBER)?.Value;

        // A work phone of "-" means none was given. For example, an attribute value "-" yields
        // phone_number null, while "+1 555" is kept as is.
        if (workPhoneNumber == ATTRIBUTE_CUSTOM_WORK_PHONE_NUMBER_VALUE_WHEN_EMPTY)
        {
            workPhoneNumber = null;
        }

        var mobilePhoneNumber = userResponse.UserAttributes.FirstOrDefault(a => a.Name == ATTRIBUTE_CUSTOM_MOBILE_PHONE_NUMBER)?.Value;

        if (mobilePhoneNumber == ATTRIBUTE_CUSTOM_MOBILE_PHONE_NUMBER_VALUE_WHEN_EMPTY)
        {
            mobilePhoneNumber = null;
        }

        var company = userResponse.UserAttributes.FirstOrDefault(a => a.Name == ATTRIBUTE_CUSTOM_COMPANY)?.Value;
        var locale = userResponse.UserAttributes.FirstOrDefault(a => a.Name == ATTRIBUTE_CUSTOM_LANGUAGE)?.Value;
        var dataPlatform = userResponse.UserAttributes.FirstOrDefault(a => a.Name == ATTRIBUTE_CUSTOM_DATA_PLATFORM)?.Value;
        var dataTool = userResponse.UserAttributes.FirstOrDefault(a => a.Name == ATTRIBUTE_CUSTOM_DATA_TOOL)?.Value;
        var utmCampaign = userResponse.UserAttributes.FirstOrDefault(a => a.Name == ATTRIBUTE_CUSTOM_UTM_CAMPAIGN)?.Value;
        var utmSource = userResponse.UserAttributes.FirstOrDefault(a => a.Name == ATTRIBUTE_CUSTOM_UTM_SOURCE)?.Value;
        var utmMedium = userResponse.UserAttributes.FirstOrDefault(a => a.Name == ATTRIBUTE_CUSTOM_UTM_MEDIUM)?.Value;
        var utmContent = userResponse.UserAttributes.FirstOrDefault(a => a.Name == ATTRIBUTE_CUSTOM_UTM_CONTENT)?.Value;
        var utmTerm = userResponse.UserAttributes.FirstOrDefault(a => a.Name == ATTRIBUTE_CUSTOM_UTM_TERM)?.Value;
        var ipV6Address = userResponse.UserAttributes.FirstOrDefault(a => a.Name == ATTRIBUTE_CUSTOM_IP_V6_ADDRESS)?.Value;
        // No zone info attribute is read, so zoneinfo is always null in the result.
        var zoneInfo = (string?)null;

        try
        {
            // The check sits inside the try block so that its exception also passes through the
            // catch and picks up the diagnostic data.
            if (string.IsNullOrEmpty(emailAddress))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgencuy004", "Can't retrieve user email address using Open ID.");
            }

            return
                new OpenIdUserInfo
                {
                    email = emailAddress,
                    email_verified = emailAddressVerified,
                    username = preferredUsername,
                    sub = subject,
                    family_name = familyName,
                    given_name = givenName,
                    phone_number = workPhoneNumber,
                    mobileNumber = mobilePhoneNumber,
                    company = company,
                    dataPlatform = dataPlatform,
                    dataTool = dataTool,
                    utmCampaign = utmCampaign,
                    utmSource = utmSource,
                    utmMedium = utmMedium,
                    utmContent = utmContent,
                    utmTerm = utmTerm,
                    ipV6Address = ipV6Address,
                    locale = locale,
                    zoneinfo = zoneInfo
                };
        }
        catch (Exception e)
        {
            // Attaches the looked-up values under fixed keys so that a logged exception shows what
            // the response held. The UTM, data platform, data tool and IPv6 values are not
            // attached.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-user-cognito-email-address", emailAddress);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-user-cognito-email-verified", emailAddressVerified);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-user-cognito-language", locale);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-user-cognito-sub", subject);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-user-cognito-family-name", familyName);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-user-cognito-given-name", givenName);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-user-cognito-phone-number", workPhoneNumber);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-user-cognito-mobile-number", mobilePhoneNumber);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-user-cognito-company-name", company);

            // A bare throw rethrows the same exception object, keeping its original stack trace
            // and the Data entries just added.
            throw;
        }
    }
}
