// Stand-in for the readers of 030's hidden strings and values (the obfuscator's lookups that 030's files call in place of
// their literals: BO.E a string by position, BN.T a hidden set of execution options). The embedded resource that they
// read and the readers themselves are not part of the source, as with 062's (Lookups) and 059's (stubs/ObfuscatorRuntime):
// this stand-in decodes nothing and throws when read, so the code that reads them compiles and fails at run time at that
// point. LN.T is the obfuscator's outlined joining of three strings, which hides nothing. Called members only.
using System;

namespace SELBENOR
{
    /// <summary>
    /// The hidden strings, by position.
    /// </summary>
    internal static class BO
    {
        internal static string E(int position)
        {
            throw new NotSupportedException("SELBENOR.BO: the embedded resource with 030's hidden strings and its reader are not part of the source.");
        }
    }

    /// <summary>
    /// The hidden execution options of the code that obtains a cache.
    /// </summary>
    internal static class BN
    {
        internal static Draritix.Basics.ExecutionOptions T
        {
            get { throw new NotSupportedException("SELBENOR.BN: the embedded resource with 030's hidden values and its reader are not part of the source."); }
        }
    }

    /// <summary>
    /// The three strings joined.
    /// </summary>
    internal static class LN
    {
        internal static string T(string first, string second, string third)
        {
            return string.Concat(first, second, third);
        }
    }
}
