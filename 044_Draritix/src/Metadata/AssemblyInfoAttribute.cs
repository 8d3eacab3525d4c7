using System;
using System.Runtime.CompilerServices;

namespace Metadata
{
// ReSharper disable once InconsistentNaming
class AssemblyInfoAttribute : Attribute
{
    public AssemblyInfoAttribute(string str)
    {

    }
}
}
