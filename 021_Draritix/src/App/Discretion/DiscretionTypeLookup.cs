using System;
using System.Collections.Generic;
using Draritix.Data;

namespace App.Discretion
{
    /// <summary>
    /// Discretion type lookup.
    /// </summary>
    internal static class DiscretionTypeLookup
    {
        /// <summary>
        /// Map from column name to discretion type.
        /// </summary>
        internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionTypes =
            new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
            {
                {"Amount", DiscretionType.Financial},
                {"AmountLeft", DiscretionType.Financial},
                {"AmountUsed", DiscretionType.Financial},
                {"Fee", DiscretionType.Financial},
                {"InsideFee", DiscretionType.Financial},
                {"Price", DiscretionType.Financial},
                {"Product_SaleRange_DataProductVariants.Price_2", DiscretionType.Financial},
                {"ResourceName", DiscretionType.Resource},
                {"Vat", DiscretionType.Financial},
                {"WorkGroup_AllOrganisations.DefaultInsideCommission", DiscretionType.Percentage}
            };
    }
}
