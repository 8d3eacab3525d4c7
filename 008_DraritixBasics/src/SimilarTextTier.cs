using System.Diagnostics.CodeAnalysis;

namespace Draritix.Basics
{
    /// <summary>
    /// Grade of similarity between two texts, ordered from identical to the far weaker matches.
    /// </summary>
    public enum SimilarTextTier
    {
        /// <summary>
        /// Identical.
        /// </summary>
        Same,

        /// <summary>
        /// Same except for minor differences such as case.
        /// </summary>
        Nearly,

        /// <summary>
        /// Different, but sharing some parts.
        /// </summary>
        Similar
    }
}
