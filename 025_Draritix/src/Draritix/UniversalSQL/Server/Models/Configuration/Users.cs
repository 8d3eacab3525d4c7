/*
 * Holds the log-on accounts read from configuration or JSON and checks them before use. CheckUsers
 * runs its checks in a fixed order: the list has entries, every log-on code is present, codes are
 * unique, every password is present, and every password is strong. The first failing check throws
 * a ValidationException, so each later check can rely on the earlier ones having passed.
 * IsPasswordStrong holds the per-account password rule used by the last check.
 */
using Microsoft.Extensions.Configuration;

using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.UniversalSQL.Server.Models.Configuration;

/// <summary>
/// Log on accounts.
/// </summary>
[JsonDocumentation("Accounts which may log on to Draritix UniversalSQL Server, either over the TDS protocol " +
                   "in local mode or to the interactive monitor.", Title = "UniversalSQL Server Accounts",
                   AvailableSince = "25.0")]
public class Users
{
    /// <summary>
    /// List of users.
    /// </summary>
    [JsonDocumentation("The accounts. The server does not start unless there is at least one, " +
                       "each has a unique log on code, and each has a password of at least 12 characters " +
                       "with an uppercase letter, a lowercase letter and a digit.", AvailableSince = "25.0")]
    [JsonPropertyName("List")]
    [ConfigurationKeyName("List")]
    public List<User> List { get; set; }

    [JsonDocumentation("Full name of the .NET type of this object, " +
                       "Draritix.UniversalSQL.Server.Models.Configuration.Users, which tells a reader " +
                       "what shape the JSON has.",
                       Example = "Draritix.UniversalSQL.Server.Models.Configuration.Users",
                       AvailableSince = "25.0")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(Users).FullName!;

    /// <summary>
    /// Constructor.
    /// </summary>
    public Users()
    {
        // Starts with an empty list so a source that omits "List" does not leave it null;
        // CheckUsers still rejects an empty list.
        List = [];
    }

    /// <summary>
    /// Checks if all users are valid.
    /// </summary>
    public void CheckUsers(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string configurationOption)
    {
        // Covers both a list set to null and an empty one; the hint names configurationOption so
        // the message points at the setting to fix.
        if (List == null || !List.Any())
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenpgm039",
                Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ite091_msg}"),
                Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ite091_hint_par1}").FormatSafe(configurationOption));
        }

        // Must run before the duplicate check, so grouping never sees a null or empty code; the
        // null-key throw below therefore acts only as a guard.
        if (List.Any(x => string.IsNullOrEmpty(x.LogOnCode)))
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenpgm040",
                Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ite093_msg}"));
        }

        // GroupBy uses default string equality, which is ordinal and case-sensitive, so "Admin"
        // and "admin" count as different codes; codes a, b, a give ["a"].
        List<string> invalidLogonCodes =
            List
                .GroupBy(x => x.LogOnCode)
                .Where(g => g.Count() > 1)
                .Select(x => x.Key ??
                             throw new DraritixSystemException(owner, executionOptions, "itgensss083", "Missing log on code."))
                .ToList();

        if (invalidLogonCodes.Any())
        {
            // Lists every duplicated code in one message, for example "a, b".
            string invalidLogonCodesListed = StringifyFormat.JoinNull(", ", invalidLogonCodes);

            throw new ValidationException(
                owner,
                executionOptions,
                "itgenpgm041",
                Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ite092_msg_par1}").FormatSafe(invalidLogonCodesListed));
        }

        // Missing passwords get their own error here, so the strength error below only names
        // accounts whose password exists but is weak.
        if (List.Any(x => string.IsNullOrEmpty(x.Password)))
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenpgm042",
                Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ite094_msg}"));
        }

        // Collects the log-on codes of accounts that fail IsPasswordStrong, so the message can
        // name every offending account at once.
        List<string> invalidPasswords =
            List
                .Where(_user => !IsPasswordStrong(_user))
                .Select(_user => _user.LogOnCode!)
                .WhereNotNullOrEmpty()
                .ToList();

        if (invalidPasswords.Any())
        {
            string invalidLogonCodesListed = StringifyFormat.JoinNull(", ", invalidPasswords);

            throw new ValidationException(
                owner,
                executionOptions,
                "itgenpgm043",
                Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ite095_msg_par1}").FormatSafe(invalidLogonCodesListed));
        }
    }

    /// <summary>
    /// A password is strong when it has at least 12 characters and includes an ASCII uppercase
    /// letter, an ASCII lowercase letter and an ASCII digit; letters outside A-Z or a-z, such as
    /// 'É', do not count. "Password1234" passes, while "password1234" fails for lack of an
    /// uppercase letter.
    /// </summary>
    internal static bool IsPasswordStrong(User u)
    {
        string password = u.Password!;

        // Returns false for null or empty input, so the method gives an answer even when called
        // without the earlier checks in CheckUsers.
        if (string.IsNullOrEmpty(password))
        {
            return false;
        }

        if (password.Length < 12)
        {
            return false;
        }

        if (!password.Any(c => c >= 'A' && c <= 'Z'))
        {
            return false;
        }

        if (!password.Any(c => c >= 'a' && c <= 'z'))
        {
            return false;
        }

        if (!password.Any(c => c >= '0' && c <= '9'))
        {
            return false;
        }

        return true;
    }
}
