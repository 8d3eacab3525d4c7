// The obfuscator's lookups that Globals' setters and getters read in place of their values (VEB.B, a hidden number at a
// position of the add-in's embedded resource; KOB.B, JOB.B and IOB.B, the hidden objects that the stored add-in, factory
// and ribbons are compared with). The embedded resource and the lookups are not part of the source: the number is read
// through the add-in's own reader of it, ResourceBlob (which stays hidden: see PayloadDecoder.cs), and the objects are
// not known, so reading them throws. Called members only.
using System;
using AboutDialogs;

namespace BRIBETRA
{
    internal static class VEB
    {
        internal static int B(int position) => ResourceBlob.ReadInt32(position);
    }

    internal static class KOB
    {
        internal static object B => throw Hidden(nameof(KOB));

        internal static Exception Hidden(string lookup)
            => new NotSupportedException("BRIBETRA." + lookup + ".B: the add-in's hidden value and its reader are not part of the source.");
    }

    internal static class JOB
    {
        internal static object B => throw KOB.Hidden(nameof(JOB));
    }

    internal static class IOB
    {
        internal static object B => throw KOB.Hidden(nameof(IOB));
    }
}
