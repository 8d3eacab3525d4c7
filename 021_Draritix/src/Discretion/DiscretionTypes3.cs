/*
 * Looks up a DiscretionType by a field or property path through a read-only table whose keys match
 * case-insensitively.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Discretion {
    internal static class DiscretionTypes3 {
        /// <summary>
        /// OrdinalIgnoreCase makes "Price", "price" and "PRICE" all resolve to CompanyFinancial,
        /// and a repeated key in this initializer would throw when the class is first used.
        /// </summary>
        internal static readonly IReadOnlyDictionary<String, DiscretionType> DiscretionTypeMap =
            new Dictionary<String, DiscretionType>( System.StringComparer.OrdinalIgnoreCase ) { { @"content", DiscretionType.FreeText }, { @"message", DiscretionType.FreeText }, { @"OrdersObject.Total", DiscretionType.CompanyFinancial }, { @"Payments.Amount", DiscretionType.CompanyFinancial }, { @"Price", DiscretionType.CompanyFinancial } };
    }
}
