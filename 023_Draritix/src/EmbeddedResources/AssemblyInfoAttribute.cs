/*
 * Attribute whose constructor takes a string and discards it, keeping no state.
 */
namespace Draritix.EmbeddedResources
{
    using System;

    internal sealed class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
