/*
 * Holds the settings for a datamodel run as settable properties, most defaulting to null or false.
 */
using System.Collections.Generic;

namespace Draritix.Data.DataModel
{
    /// <summary>
    /// Options for datamodel run operations.
    /// </summary>
    public sealed class DataModelRunOptions
    {
        public bool Execute { get; set; }

        public string? ProductName { get; set; }

        /// <summary>
        /// Keys match case-sensitively under the ordinal comparer, and the dictionary can only be
        /// filled, not replaced.
        /// </summary>
        public Dictionary<string, string?> Parameters { get; } = new Dictionary<string, string?>(System.StringComparer.Ordinal);

        public string? Schema { get; set; }

        public string? CodeFrom { get; set; }

        public string? CodeTo { get; set; }

        /// <summary>
        /// Defaults to "safe", and any other text is accepted without checks.
        /// </summary>
        public string Correct { get; set; } = "safe";

        /// <summary>
        /// Starts true, unlike the other flags.
        /// </summary>
        public bool Sync { get; set; } = true;

        public bool ForceEnvironmentType { get; set; }

        public string? ChangeSetCode { get; set; }

        public bool MarkOnly { get; set; }
    }
}
