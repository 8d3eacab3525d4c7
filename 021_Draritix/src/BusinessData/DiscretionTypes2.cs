using System.Collections.Generic;

namespace BusinessData
{
    /// <summary>
    /// Maps JSON field names to the discretion kind that marks them as sensitive.
    /// </summary>
    internal static class DiscretionTypes2
    {
        /// <summary>
        /// Keys compare case-insensitively, so "Amount" and "amount" resolve to one entry. The
        /// indexer-style initializer overwrites on a repeated key instead of throwing, so a
        /// duplicate or case variant silently replaces the earlier value. Names missing from the
        /// table get no entry, and a lookup must handle that miss. The alphabetical order is only
        /// for reading and has no effect on lookups.
        /// </summary>
        internal static readonly IReadOnlyDictionary<string, Draritix.Data.DiscretionType> DiscretionTypesByName =
            new Dictionary<string, Draritix.Data.DiscretionType>(System.StringComparer.OrdinalIgnoreCase)
            {
                ["adjustedPrice"] = Draritix.Data.DiscretionType.Price,
                ["amount"] = Draritix.Data.DiscretionType.Price,
                ["amountApproved"] = Draritix.Data.DiscretionType.Price,
                ["amountDue"] = Draritix.Data.DiscretionType.Price,
                ["averageCost"] = Draritix.Data.DiscretionType.Price,
                ["billableAmount"] = Draritix.Data.DiscretionType.Price,
                ["changeOrdersBudget"] = Draritix.Data.DiscretionType.Price,
                ["changeOrdersRevenue"] = Draritix.Data.DiscretionType.Price,
                ["Companies.billToAttention"] = Draritix.Data.DiscretionType.Person,
                ["CompaniesById.billToAttention"] = Draritix.Data.DiscretionType.Person,
                ["cost"] = Draritix.Data.DiscretionType.Price,
                ["creditAmount"] = Draritix.Data.DiscretionType.Price,
                ["dailyCost"] = Draritix.Data.DiscretionType.Price,
                ["dailyProratedCost"] = Draritix.Data.DiscretionType.Price,
                ["dailyProratedPrice"] = Draritix.Data.DiscretionType.Price,
                ["estimatedCost"] = Draritix.Data.DiscretionType.Price,
                ["estimatedRevenue"] = Draritix.Data.DiscretionType.Price,
                ["estimatedSalesCost"] = Draritix.Data.DiscretionType.Price,
                ["expenseCategory"] = Draritix.Data.DiscretionType.Price,
                ["extendedCost"] = Draritix.Data.DiscretionType.Price,
                ["extendedPrice"] = Draritix.Data.DiscretionType.Price,
                ["highestCost"] = Draritix.Data.DiscretionType.Price,
                ["hourlyCost"] = Draritix.Data.DiscretionType.Price,
                ["internalCost"] = Draritix.Data.DiscretionType.Price,
                ["invoiceTotal"] = Draritix.Data.DiscretionType.Price,
                ["laborEstimatedCosts"] = Draritix.Data.DiscretionType.Price,
                ["laborEstimatedRevenue"] = Draritix.Data.DiscretionType.Price,
                ["monthlyCost"] = Draritix.Data.DiscretionType.Price,
                ["monthlyRevenue"] = Draritix.Data.DiscretionType.Price,
                ["nonBillable"] = Draritix.Data.DiscretionType.Price,
                ["onetimeCost"] = Draritix.Data.DiscretionType.Price,
                ["onetimeRevenue"] = Draritix.Data.DiscretionType.Price,
                ["originalEstimatedRevenue"] = Draritix.Data.DiscretionType.Price,
                ["ourCost"] = Draritix.Data.DiscretionType.Price,
                ["price"] = Draritix.Data.DiscretionType.Price,
                ["projectCostsBudget"] = Draritix.Data.DiscretionType.Price,
                ["projectCostsRevenue"] = Draritix.Data.DiscretionType.Price,
                ["quarterlyCost"] = Draritix.Data.DiscretionType.Price,
                ["quarterlyRevenue"] = Draritix.Data.DiscretionType.Price,
                ["returnPrice"] = Draritix.Data.DiscretionType.Price,
                ["revenueSpread"] = Draritix.Data.DiscretionType.Price,
                ["semiannualCost"] = Draritix.Data.DiscretionType.Price,
                ["semiannualRevenue"] = Draritix.Data.DiscretionType.Price,
                ["setupFee"] = Draritix.Data.DiscretionType.Price,
                ["totalAmount"] = Draritix.Data.DiscretionType.Price,
                ["totalAmountMonths"] = Draritix.Data.DiscretionType.Price,
                ["totalCost"] = Draritix.Data.DiscretionType.Price,
                ["totalEffectiveTax"] = Draritix.Data.DiscretionType.Price,
                ["totalPrice"] = Draritix.Data.DiscretionType.Price,
                ["vendorCost"] = Draritix.Data.DiscretionType.Price,
                ["yearlyCost"] = Draritix.Data.DiscretionType.Price,
                ["yearlyRevenue"] = Draritix.Data.DiscretionType.Price
            };
    }
}
