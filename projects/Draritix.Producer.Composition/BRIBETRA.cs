// Stand-in for the readers of the composition parts' hidden strings and values (the obfuscator's lookups BRIBETRA.FK, .HB
// and .IB that 055's RepositoryV7 hooks and 054's template lexer and ribbon's field-tag insert call in place of their literals). The embedded resource
// that they read and the readers themselves are not part of the source: this stand-in decodes nothing and throws when
// read, so the code that reads them compiles and fails at run time at that point. Called members only.
using System;

internal static class BRIBETRA
{
    private static Exception NotAvailable(string reader)
    {
        return new NotSupportedException("BRIBETRA." + reader + ": the embedded resource with the composition's hidden strings and values and its reader are not part of the source.");
    }

    /// <summary>
    /// The hidden property names of RepositoryV7's hooks, by position.
    /// </summary>
    internal static class FK
    {
        internal static string B(int position) { throw NotAvailable(nameof(FK)); }
    }

    /// <summary>
    /// The hidden strings of the template lexer, by position.
    /// </summary>
    internal static class HB
    {
        internal static string B(int position) { throw NotAvailable(nameof(HB)); }

        /// <summary>
        /// A hidden string of the template language whose position is in no file: the field tag that the ribbon inserts (a
        /// field with its scope) and the tag parameter names that the parser reads (Icn_Properties).
        /// </summary>
        internal static string FieldTag() { throw NotAvailable(nameof(HB)); }
    }

    /// <summary>
    /// The hidden numbers of the template lexer, by position.
    /// </summary>
    internal static class IB
    {
        internal static int B(int position) { throw NotAvailable(nameof(IB)); }
    }
}

namespace Draritix.Producer.Composition
{
    /// <summary>
    /// The template language's tag parameter names that the template parser reads (the value's type and expression, a
    /// foreach block's key, query and method), in no file: like the language's other words, which the lexer reads through
    /// BRIBETRA.HB, they are hidden, and each throws where it is read.
    /// </summary>
    internal static class Icn_Properties
    {
        internal static string m_strTypeParameterName => BRIBETRA.HB.FieldTag();

        internal static string m_strValueOfParameterName => BRIBETRA.HB.FieldTag();

        internal static string m_strKeyParameterName => BRIBETRA.HB.FieldTag();

        internal static string m_strQueryParameterName => BRIBETRA.HB.FieldTag();

        internal static string m_strMethodParameterName => BRIBETRA.HB.FieldTag();
    }
}
