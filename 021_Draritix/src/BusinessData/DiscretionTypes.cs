using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Draritix.Data;

namespace BusinessData;

/// <summary>
/// Lookups ignore case, so "Total" finds the "total" entry. A key that differs from an existing one
/// only by case would throw when the type is initialized. Dotted keys are matched only as whole
/// strings.
/// </summary>
internal static class DiscretionTypes {

    /// <summary>
    /// Columns for discretion, aka historic columns allowed in delta from statements (no other filter criterion
    /// is allowed in the query). Can be case insensitive by using <see cref="StringComparer.OrdinalIgnoreCase"/>,
    /// but historically all is set lowercase and compared case sensitive to handle, perhaps suboptimal, systems
    /// with lowercasing and uppercasing column names.
    /// </summary>
    [SuppressMessage("Critical Design Smell", "S2386:Mutable fields should not be \"public static\"")]
    internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionTypeByName
        = new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
            {
                { "annotation",                      DiscretionType.FreeText },
                { "chatbox_welcome_message",         DiscretionType.FreeText },
                { "content",                         DiscretionType.FreeText },
                { "last_message",                    DiscretionType.FreeText },
                { "ConversationParticipants.target",            DiscretionType.Unclassified },
                { "ConversationParticipantsByWebsiteId.target",                   DiscretionType.Unclassified },
                { "total",                                   DiscretionType.CompanyFinancial }
            };

}
