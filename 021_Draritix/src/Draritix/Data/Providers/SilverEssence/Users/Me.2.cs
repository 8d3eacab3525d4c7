/*
 * Holds a name and an id as plain settable strings.
 */
namespace Draritix.Data.Providers.SilverEssence.Users;

public class Me
{
    public string name { get; set; }

    public string id { get; set; }
}
