using System;
using System.Collections.Generic;
using Draritix.Data;

namespace App.Discretion
{
    /// <summary>
    /// Case-insensitive map of column name to discretion type for the virtual tables.
    /// </summary>
    internal static class DiscretionTypeMaps
    {
        /// <summary>Column-name to DiscretionType override table.</summary>
        internal static readonly IReadOnlyDictionary<string, DiscretionType> ByName =
            new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
            {
                ["answers.awarded_bounty_amount"] = DiscretionType.CompanyFinancial,
                ["body"] = DiscretionType.FreeText,
                ["bounty_amount"] = DiscretionType.CompanyFinancial,
                ["notice_body"] = DiscretionType.FreeText,
            };
    }
}
