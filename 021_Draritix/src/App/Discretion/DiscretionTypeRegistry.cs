using System;
using System.Collections.Generic;

namespace App.Discretion;

/// <summary>
/// Possibly sensitive data with its kind of discretion.
/// </summary>
internal static class DiscretionTypeRegistry
{
    /// <summary>
    /// Discoverable discretions.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, Draritix.Data.DiscretionType> DiscretionTypesByName =
        new Dictionary<string, Draritix.Data.DiscretionType>(StringComparer.OrdinalIgnoreCase)
        {
            { "ConvertAmount.amount", Draritix.Data.DiscretionType.CompanyFinancial },
        };

}
