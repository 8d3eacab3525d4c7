// Stand-in for the obfuscator's readers of 021's hidden strings that the Atlassian providers call in place of their
// literals (DRABEDEX.MON.J by position, IZN.I and LTN.I). The embedded resource they read and the readers themselves are
// not part of the source, as with 059's and 062's (stubs/ObfuscatorRuntime): this stand-in decodes nothing and throws
// when read, so the code that reads them compiles and fails at run time at that point. Called members only.
using System;

namespace DRABEDEX
{
    /// <summary>
    /// The error that every hidden string raises when it is read.
    /// </summary>
    internal static class HiddenStrings
    {
        internal static Exception NotAvailable(string reader)
        {
            return new NotSupportedException(reader + ": the embedded resource with 021's hidden strings and its reader are not part of the source.");
        }
    }

    /// <summary>
    /// The hidden strings, by position.
    /// </summary>
    internal static class MON
    {
        internal static string J(int position) { throw HiddenStrings.NotAvailable(nameof(MON)); }
    }

    /// <summary>
    /// A hidden string.
    /// </summary>
    internal static class IZN
    {
        internal static string I { get { throw HiddenStrings.NotAvailable(nameof(IZN)); } }
    }

    /// <summary>
    /// A hidden string.
    /// </summary>
    internal static class LTN
    {
        internal static Draritix.Data.DataFormat? I { get { throw HiddenStrings.NotAvailable(nameof(LTN)); } }
    }
}
