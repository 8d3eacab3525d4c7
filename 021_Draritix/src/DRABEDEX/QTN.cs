// Stand-in for the obfuscator's hidden helper that Teamleader's error model (Providers/TeamLeader/Errors/Error.cs) calls in
// place of its own code when a zero code is assigned. The helper is not part of the source: this stand-in decides nothing
// and throws when called, so the model compiles and a zero code fails at that point. Called members only.
using System;

namespace DRABEDEX
{
    /// <summary>
    /// The hidden helper that decides what a field holds when a zero is assigned to it.
    /// </summary>
    internal static class QTN
    {
        internal static void I(ref int? value)
        {
            throw new NotSupportedException(nameof(QTN) + ": the obfuscator's hidden helper is not part of the source.");
        }
    }
}
