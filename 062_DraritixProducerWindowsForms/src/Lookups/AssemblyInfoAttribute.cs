/*
 * An attribute whose string argument is accepted and then discarded.
 */
namespace Lookups
{
    internal class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
