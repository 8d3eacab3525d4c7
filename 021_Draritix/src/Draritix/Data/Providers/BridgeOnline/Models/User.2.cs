/*
 * Picks a display label for a user by falling back from the full name, to given plus family name,
 * to email address, and finally to Uid; the result is null when all of these are absent.
 */
using Newtonsoft.Json;

namespace Draritix.Data.Providers.BridgeOnline.Models;

/// <summary>
/// Diverse information on an user.
/// </summary>
public partial class User
{
    /// <summary>
    /// Label describing the user.
    /// </summary>
    [JsonIgnore]
    public string Label
    {
        get
        {
            if (!string.IsNullOrEmpty(FullName))
            {
                return FullName;
            }
            else if (!string.IsNullOrEmpty(FamilyName))
            {
                // The given name is prefixed only when present, e.g. 'Anna' and 'Jansen' give
                // 'Anna Jansen'. A given name without a family name is never used.
                return 
                    string.IsNullOrEmpty(GivenName)
                        ? FamilyName
                        : GivenName + " " + FamilyName;
            }
            else if (!string.IsNullOrEmpty(EmailAddress))
            {
                return EmailAddress;
            }
            else
            {
                var uid = Uid;

                return uid == null ? null : uid.ToString();
            }
        }
    }
}
