// Stand-in for the reader of the add-in's embedded resource of hidden numbers and strings (PayloadDecoder, in no file: called
// by ResourceBlob and ResourceStrings, the add-in's own readers of it). The embedded resource and its reader are not part of
// the source, as with 059's (stubs/ObfuscatorRuntime) and 062's (Lookups): this stand-in decodes nothing and throws, so the
// files that read hidden values compile and fail at run time at that point. Called members only.
using System;
using System.IO;

namespace AboutDialogs
{
    internal static class PayloadDecoder
    {
        internal static byte[] DecodeSafe(long key, Stream stream)
        {
            throw new NotSupportedException("PayloadDecoder: the embedded resource with the add-in's hidden numbers and strings and its reader are not part of the source.");
        }
    }
}
