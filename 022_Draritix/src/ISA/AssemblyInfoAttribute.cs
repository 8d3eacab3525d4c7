using System.Runtime.CompilerServices;

namespace ISA
{
    class AssemblyInfoAttribute : System.Attribute {
        public AssemblyInfoAttribute(string str)
            { return;  }
    }
}
