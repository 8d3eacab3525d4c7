/*
 * Plain data holder with a code, a name and a description.
 */
namespace Draritix.Data.Providers.Nmbrs.Model
{
    internal class NmbrsLookupValue
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
