using System.Collections.Generic;
using Draritix.Data;

namespace Discretion
{
    /// <summary>
    /// Class responsible for managing discretion rules. These are tables and columns not suitable for selection due to potential
    /// security issues: personal information is flagged as such.
    /// </summary>
    internal static class DiscretionMap2
    {
        /// <summary>
        /// Table/fields/function discretion configuration.
        /// </summary>
        internal static readonly IReadOnlyDictionary<string, DiscretionType> Mappings = new Dictionary<string, DiscretionType>(System.StringComparer.OrdinalIgnoreCase)
        {
            { "SMTP.body", DiscretionType.PersonAttribute }
        };
    }
}
