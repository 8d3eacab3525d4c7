/*
 * Holds a user's profile fields, each as a settable string with no validation.
 */
namespace Draritix.Data.Providers.SilverEssence.Users;

public class User
{
    public string id { get; set; }

    public string about { get; set; }

    public string age_range { get; set; }

    public string bio { get; set; }

    /// <summary>
    /// birthday and age_range stay strings, so no date or range parsing happens here.
    /// </summary>
    public string birthday { get; set; }

    public string context { get; set; }

    public string cover { get; set; }

    public string currency { get; set; }

    public string name { get; set; }

    public string email { get; set; }
}
