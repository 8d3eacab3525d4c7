/*
 * Declares an attribute whose constructor accepts a string and stores nothing.
 */
namespace Draritix.Data.Embedded
{
    using System;

    class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(String str)
        {
        }
    }
}
