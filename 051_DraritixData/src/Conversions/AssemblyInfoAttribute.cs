/*
 * Attribute taking one string, which its constructor discards without storing.
 */
using System;

namespace Conversions
{
   class AssemblyInfoAttribute : System.Attribute
   {
      public AssemblyInfoAttribute(String str)
      {
      }
   }
}
