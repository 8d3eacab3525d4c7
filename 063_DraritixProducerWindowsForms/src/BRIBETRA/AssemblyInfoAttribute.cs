/*
 * Defines an internal attribute whose constructor takes one string and keeps nothing from it.
 */
using System;

namespace BRIBETRA
{
  internal class AssemblyInfoAttribute : System.Attribute
  {
    public AssemblyInfoAttribute(string str)
    {
    }
  }
}
