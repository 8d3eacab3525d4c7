using System.Linq;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// UdfExactOnline's members that its functions call and that no file of the add-in declares, written from their
    /// callers.
    /// </summary>
    public partial class UdfExactOnline
    {
        /// <summary>
        /// The characters that make a filter text a selector (a range with '-', a pattern with '_' or '*'), as the
        /// selectors' fallback names them: a text without them is compared as it is.
        /// </summary>
        private static readonly char[] abz = { _xmlNameSeparator, _xmlValueBlank, _xmlValueMask };

        /// <summary>
        /// Whether the number of classification levels to include is valid: 0 for every depth, else the depth from
        /// which the members count (as GetDependentClassificationCodes applies it).
        /// </summary>
        private static bool IsValidClassificationLevelsIncluded(long classificationLevelsIncluded)
        {
            return classificationLevelsIncluded >= 0;
        }
    }
}
