using System;

namespace BRIBETRA
{
    class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute( string str)
        {
        }
    }

}
