using Draritix.Basics;
using Draritix.Web.Core.Translations;
using Microsoft.AspNetCore.Http;
using Microsoft.Net.Http.Headers;
using System.Security.Claims;
using System.Text;

namespace Draritix.Web.Core.Authentication.Basic;

/// <summary>
/// Basic Authentication Utility.
/// </summary>
public static class BasicAuthenticationUtility
{
    /// <summary>
    /// Determines the email address from the HTTP claims, if any.
    /// </summary>
    /// <param name="owner">The responsible object to track global state changes.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="httpContext">Provides access to HTTP request and response information.</param>
    /// <returns>Email address or <c>null</c>.</returns>
    public static string GetEmailAddressFromClaims(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext)
    {
        // Accepts both the standard claim type URI and the short "email" type used by some token
        // issuers.
        var emailClaim = httpContext.User.Claims.FirstOrDefault(a => a.Type == ClaimTypes.Email || a.Type == "email")?.Value;

        if (emailClaim == null)
        {
            return null;
        }
            
        // Lower-cased so callers can compare addresses without caring about case.
        return emailClaim.ToLower();
    }

    /// <summary>
    /// Base64 decodes the credential, splits it on the first occurrence of ':' and returns the first part as user name and the second part as password.
    /// </summary>
    /// <param name="owner">The responsible object to track global state changes.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="httpContext">Provides access to HTTP request and response information.</param>
    /// <param name="authorizationHeaderValues">Raw header values for 'Authorization'.</param>
    /// <returns>Tuple of the user name and password extracted from the basic authentication header.</returns>
    public static async Task<(string userName, string password)> GetUserNamePasswordFromBasicAuthenticationHeader(
            GlobalState owner
        ,   ExecutionOptions executionOptions
        ,   HttpContext httpContext
        ,   string[] authorizationHeaderValues)
    {
        if (authorizationHeaderValues is null
            || authorizationHeaderValues.Length == 0)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"'{HeaderNames.Authorization}' header is not present in the request.");

            // Returning nulls rather than throwing lets the handler answer NoResult for requests
            // that simply carry no credentials.
            return (null, null); // No header.
        }
            
        // The scheme name is matched case-insensitively and must be followed by a space, so
        // "Basicabc" is not taken as Basic.
        var authorizationHeader = authorizationHeaderValues.FirstOrDefault(a => a.StartsWith(BasicAuthenticationDefaults.AuthenticationScheme + " ", StringComparison.OrdinalIgnoreCase));
            
        if (string.IsNullOrEmpty(authorizationHeader))
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"'{HeaderNames.Authorization}' header is not in '{BasicAuthenticationDefaults.AuthenticationScheme}' scheme in the request.");

            return (null, null); // No header.
        }

        string message;
        // Only reached for a scheme name in other casing such as "basic "; this case-sensitive
        // check rejects it with a hint.
        if (!authorizationHeader.StartsWith(BasicAuthenticationDefaults.AuthenticationScheme + " "))
        {
            message = (await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, "fenladex_web_bar006_user_message_par1")).FormatSafe(HeaderNames.Authorization);

            throw new ValidationException(owner, executionOptions, "itgenbar006", message + " " + await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, "fenladex_web_bar006_hint"));
        }

        // Strips "Basic " and surrounding whitespace, e.g. "Basic  dXNlcjpwdw== " becomes
        // "dXNlcjpwdw==".
        var encodedCredentials = authorizationHeader[(BasicAuthenticationDefaults.AuthenticationScheme + " ").Length..].Trim();

        if (string.IsNullOrEmpty(encodedCredentials))
        {
            message = (await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, "fenladex_web_bar007_user_message_par1")).FormatSafe(HeaderNames.Authorization);

            throw new ValidationException(owner, executionOptions, "itgenbar007", message + " " + (await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, "fenladex_web_bar007_hint_par1")).FormatSafe(HeaderNames.Authorization));
        }

        string decodedCredentials;

        try
        {
            // Any decoding error, bad Base64 or otherwise, is reported as one validation failure
            // instead of escaping as a server error.
            decodedCredentials = EncodingUtility.Utf8NoBom.GetString(Convert.FromBase64String(encodedCredentials));
        }
        catch (Exception)
        {
            message = (await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, "fenladex_web_bar008_user_message_par1")).FormatSafe(HeaderNames.Authorization);

            throw new ValidationException(owner, executionOptions, "itgenbar008", message);
        }

        // Splits on the first colon only, so the password may contain colons, e.g. "user:pa:ss"
        // gives user "user" and password "pa:ss"; a user name therefore cannot contain one.
        var delimiter = decodedCredentials.IndexOf(BasicAuthenticationUtility.CREDENTIALS_DELIMITER, StringComparison.OrdinalIgnoreCase);

        if (delimiter < 0)
        {
            message = (await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, "fenladex_web_bar009_user_message_par2")).FormatSafe(BasicAuthenticationUtility.CREDENTIALS_DELIMITER, HeaderNames.Authorization);

            throw new ValidationException(owner, executionOptions, "itgenbar009", message + " " + (await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, "fenladex_web_bar009_hint_par1")).FormatSafe(BasicAuthenticationUtility.CREDENTIALS_DELIMITER));
        }

        var userName = decodedCredentials[..delimiter];
        var password = decodedCredentials[(delimiter + 1)..];

        return (userName, password);
    }

    /// <summary>
    /// Credentials delimiter as stated in https://datatracker.ietf.org/doc/html/rfc7617#section-2 .
    /// </summary>
    public const string CREDENTIALS_DELIMITER = ":";
}
