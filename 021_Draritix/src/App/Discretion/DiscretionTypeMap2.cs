/*
 * Maps field-name strings to DiscretionType values through one static dictionary built once, when
 * the class is first used. Keys come in two shapes: a dotted form such as "Absences.startDate",
 * and a bare name such as "price". Nested values appear flattened with an underscore, as in
 * "SalesInvoices.holdbackItem_fixedAmount". Each key carries one of four categories:
 * SpecialCategory, CompanyFinancial, PersonAttribute or FreeText. The class has no methods and no
 * other state, so the result depends only on the key text a caller looks up.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace App.Discretion
{
  /// <summary>
  /// The class is static and holds a single readonly field, so every caller shares one table. The
  /// runtime runs the field initializer once, before first access, so callers never see a partly
  /// filled dictionary.
  /// </summary>
  internal static class DiscretionTypeMap2
  {
    /// <summary>
    /// Lookups use StringComparer.OrdinalIgnoreCase, so "absences.DAY" finds the "Absences.day"
    /// entry, and no culture rules are applied. Matching is on the whole string: "Projects.price"
    /// does not hit the bare "price" entry. A missing key makes the indexer throw
    /// KeyNotFoundException, while TryGetValue returns false. Entries use indexer assignment, not
    /// Add, so a repeated key, or two keys differing only in case, would not throw; the later value
    /// would silently replace the earlier one. All fourteen Absences keys map to SpecialCategory.
    /// Only commission, commissionAmount and Employees.costPerHour map to PersonAttribute. The
    /// message, body and content keys map to FreeText.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionTypes = new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
    {
      ["Absences.archivedAt"] = DiscretionType.SpecialCategory,
      ["Absences.createdAt"] = DiscretionType.SpecialCategory,
      ["Absences.day"] = DiscretionType.SpecialCategory,
      ["Absences.deletedAt"] = DiscretionType.SpecialCategory,
      ["Absences.endDate"] = DiscretionType.SpecialCategory,
      ["Absences.endTime_hour"] = DiscretionType.SpecialCategory,
      ["Absences.endTime_minute"] = DiscretionType.SpecialCategory,
      ["Absences.extraFields"] = DiscretionType.SpecialCategory,
      ["Absences.hours"] = DiscretionType.SpecialCategory,
      ["Absences.lockedAt"] = DiscretionType.SpecialCategory,
      ["Absences.startDate"] = DiscretionType.SpecialCategory,
      ["Absences.startTime_hour"] = DiscretionType.SpecialCategory,
      ["Absences.startTime_minute"] = DiscretionType.SpecialCategory,
      ["Absences.updatedAt"] = DiscretionType.SpecialCategory,
      ["amount"] = DiscretionType.CompanyFinancial,
      ["ApprovalRequests.resourceUnderApproval_totalAmountInvoiced"] = DiscretionType.CompanyFinancial,
      ["ApprovalRequests.resourceUnderApproval_totalExclVat"] = DiscretionType.CompanyFinancial,
      ["ApprovalRequests.resourceUnderApproval_totalInclVat"] = DiscretionType.CompanyFinancial,
      ["ApprovalRequests.totalVatExcl"] = DiscretionType.CompanyFinancial,
      ["ApprovalRequests.totalVatIncl"] = DiscretionType.CompanyFinancial,
      ["ArticleAdditionalItems.cost"] = DiscretionType.CompanyFinancial,
      ["ArticleSuppliers.grossPrice"] = DiscretionType.CompanyFinancial,
      ["CashRegisterClosings.closingBalance"] = DiscretionType.CompanyFinancial,
      ["CashRegisterClosings.openingBalance"] = DiscretionType.CompanyFinancial,
      ["CashRegisters.initialBalance"] = DiscretionType.CompanyFinancial,
      ["commission"] = DiscretionType.PersonAttribute,
      ["commissionAmount"] = DiscretionType.PersonAttribute,
      ["costPrice"] = DiscretionType.CompanyFinancial,
      ["creditedTotal"] = DiscretionType.CompanyFinancial,
      ["discount"] = DiscretionType.CompanyFinancial,
      ["Employees.costPerHour"] = DiscretionType.PersonAttribute,
      ["fixedAmount"] = DiscretionType.CompanyFinancial,
      ["ImportJobMessages.message"] = DiscretionType.FreeText,
      ["MaintenanceSchedules.body"] = DiscretionType.FreeText,
      ["margin"] = DiscretionType.CompanyFinancial,
      ["marginArticleCost"] = DiscretionType.CompanyFinancial,
      ["marginMaterialCost"] = DiscretionType.CompanyFinancial,
      ["marginOtherCost"] = DiscretionType.CompanyFinancial,
      ["marginSubcontractorCost"] = DiscretionType.CompanyFinancial,
      ["marginWorkCost"] = DiscretionType.CompanyFinancial,
      ["Notifications.content"] = DiscretionType.FreeText,
      ["paidTotal"] = DiscretionType.CompanyFinancial,
      ["Posts.customPrice"] = DiscretionType.CompanyFinancial,
      ["price"] = DiscretionType.CompanyFinancial,
      ["Projects.statistics_claimStateGrandTotal"] = DiscretionType.CompanyFinancial,
      ["Projects.statistics_offerGrandTotal"] = DiscretionType.CompanyFinancial,
      ["Projects.statistics_offerTotalCostPrice"] = DiscretionType.CompanyFinancial,
      ["Projects.statistics_offerTotalIndirectCosts"] = DiscretionType.CompanyFinancial,
      ["Projects.statistics_purchaseInvoiceGrandTotal"] = DiscretionType.CompanyFinancial,
      ["Projects.statistics_realisedIndirectCosts"] = DiscretionType.CompanyFinancial,
      ["Projects.statistics_salesInvoiceGrandTotal"] = DiscretionType.CompanyFinancial,
      ["Projects.statistics_settlementGrandTotal"] = DiscretionType.CompanyFinancial,
      ["Projects.statistics_settlementTotalCostPrice"] = DiscretionType.CompanyFinancial,
      ["Projects.statistics_settlementTotalIndirectCosts"] = DiscretionType.CompanyFinancial,
      ["Projects.statistics_totalBudgetedCosts"] = DiscretionType.CompanyFinancial,
      ["Projects.statistics_totalBudgetedIncome"] = DiscretionType.CompanyFinancial,
      ["Projects.statistics_totalForecastedCosts"] = DiscretionType.CompanyFinancial,
      ["Projects.statistics_totalForecastedIncome"] = DiscretionType.CompanyFinancial,
      ["Projects.statistics_totalForecastedIndirectCosts"] = DiscretionType.CompanyFinancial,
      ["Projects.statistics_totalRealisedCosts"] = DiscretionType.CompanyFinancial,
      ["Projects.statistics_totalRealisedIncome"] = DiscretionType.CompanyFinancial,
      ["PurchaseSupplyOrderLineItems.invoiced"] = DiscretionType.CompanyFinancial,
      ["RentalTariffTiers.salesPrice"] = DiscretionType.CompanyFinancial,
      ["salePrice"] = DiscretionType.CompanyFinancial,
      ["SalesInvoices.holdbackItem_calculatedAmount"] = DiscretionType.CompanyFinancial,
      ["SalesInvoices.holdbackItem_fixedAmount"] = DiscretionType.CompanyFinancial,
      ["statistics_totalArticleCost"] = DiscretionType.CompanyFinancial,
      ["statistics_totalLaborCost"] = DiscretionType.CompanyFinancial,
      ["statistics_totalMaterialCost"] = DiscretionType.CompanyFinancial,
      ["statistics_totalSubcontractorCost"] = DiscretionType.CompanyFinancial,
      ["StockReservations.initialAmount"] = DiscretionType.CompanyFinancial,
      ["totalAmountInvoiced"] = DiscretionType.CompanyFinancial,
      ["totalCostPrice"] = DiscretionType.CompanyFinancial,
      ["totalExclVat"] = DiscretionType.CompanyFinancial,
      ["totalInclVat"] = DiscretionType.CompanyFinancial,
      ["totalIndirectCosts"] = DiscretionType.CompanyFinancial,
      ["totalMargin"] = DiscretionType.CompanyFinancial,
      ["WorkOrderMaterialEntries.billableAmount"] = DiscretionType.CompanyFinancial,
      ["WorkOrders.totalCostExclVat"] = DiscretionType.CompanyFinancial
    };
  }
}
