/*
 * Holds a name and an id, both strings, bound by their lowercase property names.
 */
namespace Draritix.Data.Providers.SilverEssence.Users
{
    public class Me
    {
        public string name { get; set; }

        public string id { get; set; }
    }
}
