using System;

namespace IOTR
{
internal class AssemblyInfoAttribute : Attribute
{
	public AssemblyInfoAttribute( string str )
	{ }
}
}
