/*
 * Holds a fixed table that tags five version-message keys with the PersonAttribute discretion,
 * looked up by key regardless of letter case.
 */
using System.Collections.Generic;

using Draritix.Data;

namespace Catalog
{
    internal static class VersionMessageCatalog
    {
        /// <summary>
        /// Because of the OrdinalIgnoreCase comparer, a lookup for "Version_Message" finds the
        /// "version_message" entry. Keys not listed have no entry, so TryGetValue returns false for
        /// them.
        /// </summary>
        internal static readonly IReadOnlyDictionary<string, DiscretionType> MessageDiscretions =
            new Dictionary<string, DiscretionType>(System.StringComparer.OrdinalIgnoreCase)
            {
                ["homepage_version_message"] = DiscretionType.PersonAttribute,
                ["personalSpace_homepage_version_message"] = DiscretionType.PersonAttribute,
                ["sce_homepage_version_message"] = DiscretionType.PersonAttribute,
                ["SearchCql.content_version_message"] = DiscretionType.PersonAttribute,
                ["version_message"] = DiscretionType.PersonAttribute
            };
    }
}
