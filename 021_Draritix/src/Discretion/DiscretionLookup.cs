/*
 * Maps value names to a DiscretionType, ignoring case: body and message count as free text, and
 * ProbeWorkers.outstanding as unclassified. A lookup of "Message" therefore finds the same entry
 * as "message".
 */
using System.Collections.Generic;

using Draritix.Data;

namespace Discretion
{
    internal static class DiscretionLookup
    {
        /// <summary>
        /// Discretion of named values.
        /// </summary>
        internal static readonly IReadOnlyDictionary<string, DiscretionType> TypesByName =
            new Dictionary<string, DiscretionType>(System.StringComparer.OrdinalIgnoreCase)
            {
                ["body"] = DiscretionType.FreeText,
                ["message"] = DiscretionType.FreeText,
                ["ProbeWorkers.outstanding"] = DiscretionType.Unclassified,
            };
    }
}
