using System;
using System.Collections.Generic;
using Draritix.Data;

namespace App.Discretion
{
  /// <summary>
  /// Maps a field key to its discretion level. A key is either "Table.field", such as
  /// "Employees.costPerHour", or a bare field name, such as "price". The two forms are separate
  /// entries, so "costPerHour" on its own has no entry here. Nested parts are joined with an
  /// underscore, as in "Absences.endTime_hour", and the underscore is part of the key.
  /// </summary>
  internal static class DiscretionTypeMap2
  {
    /// <summary>
    /// The comparer is ordinal and ignores case, so "absences.DAY" finds "Absences.day" whatever
    /// the culture. The entries are set through the indexer, so a repeated key, including one that
    /// differs only in case, does not throw: the later value replaces the earlier one. Absent keys
    /// make the indexer throw KeyNotFoundException, while TryGetValue returns false. The map is
    /// built once, when the type is initialised. Pay and commission fields are Personal rather than
    /// Money.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionTypes = new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
    {
      ["Absences.archivedAt"] = DiscretionType.Special,
      ["Absences.createdAt"] = DiscretionType.Special,
      ["Absences.day"] = DiscretionType.Special,
      ["Absences.deletedAt"] = DiscretionType.Special,
      ["Absences.endDate"] = DiscretionType.Special,
      ["Absences.endTime_hour"] = DiscretionType.Special,
      ["Absences.endTime_minute"] = DiscretionType.Special,
      ["Absences.extraFields"] = DiscretionType.Special,
      ["Absences.hours"] = DiscretionType.Special,
      ["Absences.lockedAt"] = DiscretionType.Special,
      ["Absences.startDate"] = DiscretionType.Special,
      ["Absences.startTime_hour"] = DiscretionType.Special,
      ["Absences.startTime_minute"] = DiscretionType.Special,
      ["Absences.updatedAt"] = DiscretionType.Special,
      ["amount"] = DiscretionType.Money,
      ["ApprovalRequests.resourceUnderApproval_totalAmountInvoiced"] = DiscretionType.Money,
      ["ApprovalRequests.resourceUnderApproval_totalExclVat"] = DiscretionType.Money,
      ["ApprovalRequests.resourceUnderApproval_totalInclVat"] = DiscretionType.Money,
      ["ApprovalRequests.totalVatExcl"] = DiscretionType.Money,
      ["ApprovalRequests.totalVatIncl"] = DiscretionType.Money,
      ["ArticleAdditionalItems.cost"] = DiscretionType.Money,
      ["ArticleSuppliers.grossPrice"] = DiscretionType.Money,
      ["CashRegisterClosings.closingBalance"] = DiscretionType.Money,
      ["CashRegisterClosings.openingBalance"] = DiscretionType.Money,
      ["CashRegisters.initialBalance"] = DiscretionType.Money,
      ["commission"] = DiscretionType.Personal,
      ["commissionAmount"] = DiscretionType.Personal,
      ["costPrice"] = DiscretionType.Money,
      ["creditedTotal"] = DiscretionType.Money,
      ["discount"] = DiscretionType.Money,
      ["Employees.costPerHour"] = DiscretionType.Personal,
      ["fixedAmount"] = DiscretionType.Money,
      ["ImportJobMessages.message"] = DiscretionType.Regular,
      ["MaintenanceSchedules.body"] = DiscretionType.Regular,
      ["margin"] = DiscretionType.Money,
      ["marginArticleCost"] = DiscretionType.Money,
      ["marginMaterialCost"] = DiscretionType.Money,
      ["marginOtherCost"] = DiscretionType.Money,
      ["marginSubcontractorCost"] = DiscretionType.Money,
      ["marginWorkCost"] = DiscretionType.Money,
      ["Notifications.content"] = DiscretionType.Regular,
      ["paidTotal"] = DiscretionType.Money,
      ["Posts.customPrice"] = DiscretionType.Money,
      ["price"] = DiscretionType.Money,
      ["Projects.statistics_claimStateGrandTotal"] = DiscretionType.Money,
      ["Projects.statistics_offerGrandTotal"] = DiscretionType.Money,
      ["Projects.statistics_offerTotalCostPrice"] = DiscretionType.Money,
      ["Projects.statistics_offerTotalIndirectCosts"] = DiscretionType.Money,
      ["Projects.statistics_purchaseInvoiceGrandTotal"] = DiscretionType.Money,
      ["Projects.statistics_realisedIndirectCosts"] = DiscretionType.Money,
      ["Projects.statistics_salesInvoiceGrandTotal"] = DiscretionType.Money,
      ["Projects.statistics_settlementGrandTotal"] = DiscretionType.Money,
      ["Projects.statistics_settlementTotalCostPrice"] = DiscretionType.Money,
      ["Projects.statistics_settlementTotalIndirectCosts"] = DiscretionType.Money,
      ["Projects.statistics_totalBudgetedCosts"] = DiscretionType.Money,
      ["Projects.statistics_totalBudgetedIncome"] = DiscretionType.Money,
      ["Projects.statistics_totalForecastedCosts"] = DiscretionType.Money,
      ["Projects.statistics_totalForecastedIncome"] = DiscretionType.Money,
      ["Projects.statistics_totalForecastedIndirectCosts"] = DiscretionType.Money,
      ["Projects.statistics_totalRealisedCosts"] = DiscretionType.Money,
      ["Projects.statistics_totalRealisedIncome"] = DiscretionType.Money,
      ["PurchaseSupplyOrderLineItems.invoiced"] = DiscretionType.Money,
      ["RentalTariffTiers.salesPrice"] = DiscretionType.Money,
      ["salePrice"] = DiscretionType.Money,
      ["SalesInvoices.holdbackItem_calculatedAmount"] = DiscretionType.Money,
      ["SalesInvoices.holdbackItem_fixedAmount"] = DiscretionType.Money,
      ["statistics_totalArticleCost"] = DiscretionType.Money,
      ["statistics_totalLaborCost"] = DiscretionType.Money,
      ["statistics_totalMaterialCost"] = DiscretionType.Money,
      ["statistics_totalSubcontractorCost"] = DiscretionType.Money,
      ["StockReservations.initialAmount"] = DiscretionType.Money,
      ["totalAmountInvoiced"] = DiscretionType.Money,
      ["totalCostPrice"] = DiscretionType.Money,
      ["totalExclVat"] = DiscretionType.Money,
      ["totalInclVat"] = DiscretionType.Money,
      ["totalIndirectCosts"] = DiscretionType.Money,
      ["totalMargin"] = DiscretionType.Money,
      ["WorkOrderMaterialEntries.billableAmount"] = DiscretionType.Money,
      ["WorkOrders.totalCostExclVat"] = DiscretionType.Money
    };
  }
}
