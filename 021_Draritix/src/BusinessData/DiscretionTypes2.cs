/*
 * Classifies field names as discretion types through one read-only lookup table. Nearly every key
 * maps to CompanyFinancial; only the two billToAttention keys qualified with "Companies." or
 * "CompaniesById." map to PersonName. Keys are compared with OrdinalIgnoreCase, so "TotalCost",
 * "totalcost" and "totalCost" all find the same CompanyFinancial entry.
 */
using System.Collections.Generic;

namespace BusinessData
{
    /// <summary>
    /// Holds only the static table, with no methods or instance state, so the table is built once
    /// when the class is first used.
    /// </summary>
    internal static class DiscretionTypes2
    {
        /// <summary>
        /// The indexer-style initializer overwrites rather than throws on a repeated key, so adding
        /// a key that differs from an existing one only in case silently replaces that entry.
        /// Dotted keys match only as whole strings: a lookup of plain "billToAttention" finds
        /// nothing. A missing name makes the indexer throw KeyNotFoundException, while TryGetValue
        /// returns false. The field is typed as IReadOnlyDictionary, so code using it is offered
        /// lookups only.
        /// </summary>
        internal static readonly IReadOnlyDictionary<string, Draritix.Data.DiscretionType> DiscretionTypesByName =
            new Dictionary<string, Draritix.Data.DiscretionType>(System.StringComparer.OrdinalIgnoreCase)
            {
                ["adjustedPrice"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["amount"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["amountApproved"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["amountDue"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["averageCost"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["billableAmount"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["changeOrdersBudget"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["changeOrdersRevenue"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["Companies.billToAttention"] = Draritix.Data.DiscretionType.PersonName,
                ["CompaniesById.billToAttention"] = Draritix.Data.DiscretionType.PersonName,
                ["cost"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["creditAmount"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["dailyCost"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["dailyProratedCost"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["dailyProratedPrice"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["estimatedCost"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["estimatedRevenue"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["estimatedSalesCost"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["expenseCategory"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["extendedCost"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["extendedPrice"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["highestCost"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["hourlyCost"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["internalCost"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["invoiceTotal"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["laborEstimatedCosts"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["laborEstimatedRevenue"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["monthlyCost"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["monthlyRevenue"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["nonBillable"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["onetimeCost"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["onetimeRevenue"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["originalEstimatedRevenue"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["ourCost"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["price"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["projectCostsBudget"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["projectCostsRevenue"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["quarterlyCost"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["quarterlyRevenue"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["returnPrice"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["revenueSpread"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["semiannualCost"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["semiannualRevenue"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["setupFee"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["totalAmount"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["totalAmountMonths"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["totalCost"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["totalEffectiveTax"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["totalPrice"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["vendorCost"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["yearlyCost"] = Draritix.Data.DiscretionType.CompanyFinancial,
                ["yearlyRevenue"] = Draritix.Data.DiscretionType.CompanyFinancial
            };
    }
}
