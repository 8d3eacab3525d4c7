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
                {"Amount", DiscretionType.CompanyFinancial},
                {"AmountLeft", DiscretionType.CompanyFinancial},
                {"AmountUsed", DiscretionType.CompanyFinancial},
                {"Fee", DiscretionType.CompanyFinancial},
                {"InsideFee", DiscretionType.CompanyFinancial},
                {"Price", DiscretionType.CompanyFinancial},
                {"Product_SaleRange_DataProductVariants.Price_2", DiscretionType.CompanyFinancial},
                {"ResourceName", DiscretionType.PersonName},
                {"Vat", DiscretionType.CompanyFinancial},
                {"WorkGroup_AllOrganisations.DefaultInsideCommission", DiscretionType.CompanyFinancial}
            };
    }
}
