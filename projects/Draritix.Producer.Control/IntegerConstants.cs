// Stand-in for the add-in's hidden numbers (IntegerConstants, in no file: the obfuscator's lookup that some of the add-in's
// files call in place of their integer literals, by position). The embedded resource that it reads and its reader are not
// part of the source, as with 062's (Lookups): this stand-in decodes nothing and throws when read, so the files that read
// them compile and fail at run time at that point. Called members only.
using System;

namespace Draritix.Producer.Control
{
    internal static class IntegerConstants
    {
        internal static int Get(int position) { throw NotAvailable(); }

        internal static int GetInteger(int position) { throw NotAvailable(); }

        private static Exception NotAvailable()
        {
            return new NotSupportedException("IntegerConstants: the embedded resource with the add-in's hidden numbers and its reader are not part of the source.");
        }
    }
}
