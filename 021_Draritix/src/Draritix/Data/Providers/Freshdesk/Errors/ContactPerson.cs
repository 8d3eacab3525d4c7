/*
 * Holds an account's contact person, read from JSON.
 */
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Freshdesk.Errors;

[JsonObject("contact_person")]
public class ContactPerson
{
  [JsonProperty("firstname")]
  public string FirstName { get; set; }

  [JsonProperty("lastname")]
  public string LastName { get; set; }

  [JsonProperty("email")]
  public string Email
  {
    get;
    set;
  }

  /// <summary>
  /// Has no JSON key; joins both names with a space, or returns the non-empty one, so null and Lee
  /// gives Lee.
  /// </summary>
  public string FullName
  {
    get
    {
      if (string.IsNullOrEmpty(FirstName))
      {
        return LastName;
      }

      if (string.IsNullOrEmpty(LastName))
      {
        return FirstName;
      }

      return FirstName + " " + LastName;
    }
  }
}
