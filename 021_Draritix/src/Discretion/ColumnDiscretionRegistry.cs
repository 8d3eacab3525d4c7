/*
 * Assigns a DiscretionType category to each column name, so the sensitivity of a column's values
 * can be looked up by name. Keys come in three shapes: bare names such as "Price", names with an
 * underscore-joined prefix such as "Calculations_VAT", and dot-qualified names such as
 * "Sales.SalesPrice". Each key is matched as a whole string. The four categories used are
 * CompanyFinancial, FreeText, Employment and PersonAttribute.
 */
using Draritix.Data;

namespace Discretion;

/// <summary>
/// Holds no logic of its own. Callers look columns up through the single dictionary below, and the
/// map is built once when the type is first used.
/// </summary>
internal static class ColumnDiscretionRegistry
{
  /// <summary>
  /// The comparer is StringComparer.OrdinalIgnoreCase, so "amount" and "AMOUNT" both find
  /// CompanyFinancial, and matching does not depend on the current culture. Because this is an
  /// index initializer, each entry is a setter call. A key added twice, even one differing only in
  /// case, therefore silently replaces the earlier value instead of throwing. A column that is not
  /// listed has no entry: TryGetValue returns false and the indexer throws KeyNotFoundException.
  /// The prefixed and dot-qualified keys are separate entries, so "Sales.SalesPrice" does not match
  /// "Price", and "Price" does not match "Sales.SalesPrice".
  /// </summary>
  internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionByColumn = new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
  {
    ["Amount"] = DiscretionType.CompanyFinancial,
    ["ApprovalExplanation"] = DiscretionType.FreeText,
    ["Body"] = DiscretionType.FreeText,
    ["Calculations_GrossProfit"] = DiscretionType.CompanyFinancial,
    ["Calculations_MarginExcluded"] = DiscretionType.CompanyFinancial,
    ["Calculations_MenuPrice"] = DiscretionType.CompanyFinancial,
    ["Calculations_PurchasingCosts"] = DiscretionType.CompanyFinancial,
    ["Calculations_RealisedMargin"] = DiscretionType.CompanyFinancial,
    ["Calculations_SalesExcludingVat"] = DiscretionType.CompanyFinancial,
    ["Calculations_SalesIncludingVat"] = DiscretionType.CompanyFinancial,
    ["Calculations_TotalCosts"] = DiscretionType.CompanyFinancial,
    ["Calculations_VAT"] = DiscretionType.CompanyFinancial,
    ["CostPrice"] = DiscretionType.CompanyFinancial,
    ["CountedAmountByContent"] = DiscretionType.CompanyFinancial,
    ["CountedAmountByContent_2"] = DiscretionType.CompanyFinancial,
    ["CountedAmountByContent_3"] = DiscretionType.CompanyFinancial,
    ["CountedAmountByContent_4"] = DiscretionType.CompanyFinancial,
    ["CountedAmountByItem"] = DiscretionType.CompanyFinancial,
    ["CountedAmountByItem_2"] = DiscretionType.CompanyFinancial,
    ["CountedAmountByItem_3"] = DiscretionType.CompanyFinancial,
    ["CountedAmountByItem_4"] = DiscretionType.CompanyFinancial,
    ["CountedAmountByPackage"] = DiscretionType.CompanyFinancial,
    ["CountedAmountByPackage_2"] = DiscretionType.CompanyFinancial,
    ["CountedAmountByPackage_3"] = DiscretionType.CompanyFinancial,
    ["CountedAmountByPackage_4"] = DiscretionType.CompanyFinancial,
    ["DailyShiftByID.RecurrencyMessage"] = DiscretionType.FreeText,
    ["DailyShiftByID.ShiftTradeReasonMessage"] = DiscretionType.FreeText,
    ["DishUsableAmount"] = DiscretionType.CompanyFinancial,
    ["FatTotal"] = DiscretionType.CompanyFinancial,
    ["FinancialState_CardMargin"] = DiscretionType.CompanyFinancial,
    ["FinancialState_CardPrice"] = DiscretionType.CompanyFinancial,
    ["FinancialState_Profit"] = DiscretionType.CompanyFinancial,
    ["FinancialState_ProfitMargin"] = DiscretionType.CompanyFinancial,
    ["FinancialState_PurchaseCost"] = DiscretionType.CompanyFinancial,
    ["FinancialState_SalesPriceWithVat"] = DiscretionType.CompanyFinancial,
    ["FinancialState_SalesWithoutVat"] = DiscretionType.CompanyFinancial,
    ["FinancialState_Vat"] = DiscretionType.CompanyFinancial,
    ["Health.DUMMY"] = DiscretionType.PersonAttribute,
    ["IngredientPrice"] = DiscretionType.CompanyFinancial,
    ["IngredientPurchasePrice"] = DiscretionType.CompanyFinancial,
    ["IngredientUsableAmountPerProduct"] = DiscretionType.CompanyFinancial,
    ["LaborCosts_LaborCostKitchen"] = DiscretionType.CompanyFinancial,
    ["LaborCosts_LaborCostOther"] = DiscretionType.CompanyFinancial,
    ["LaborCosts_LaborCostSubrecipesKitchen"] = DiscretionType.CompanyFinancial,
    ["LaborCosts_LaborCostSubrecipesOther"] = DiscretionType.CompanyFinancial,
    ["ManagerProfitableDishes.c_enuProfit"] = DiscretionType.CompanyFinancial,
    ["ManagerProfitableDishes.Profit"] = DiscretionType.CompanyFinancial,
    ["ManagerTurnoverAndLaborStatisticsByDate.ActualTurnover"] = DiscretionType.CompanyFinancial,
    ["ManagerTurnoverAndLaborStatisticsByDate.ForecastedTurnover"] = DiscretionType.CompanyFinancial,
    ["Meal_MealPrice"] = DiscretionType.CompanyFinancial,
    ["Meals.MealPrice"] = DiscretionType.CompanyFinancial,
    ["MenubuffetTemplateComponents.Costs"] = DiscretionType.CompanyFinancial,
    ["MenuPrice"] = DiscretionType.CompanyFinancial,
    ["MyPlusMinuses.PlusMinusSaldo"] = DiscretionType.CompanyFinancial,
    ["PersonalCosts_DishDishwashingCosts"] = DiscretionType.CompanyFinancial,
    ["PersonalCosts_DishKitchenPreparationCosts"] = DiscretionType.CompanyFinancial,
    ["PersonalCosts_HalfproductsDishwashingCosts"] = DiscretionType.CompanyFinancial,
    ["PersonalCosts_HalfproductsKitchenPreparationCosts"] = DiscretionType.CompanyFinancial,
    ["PersonalCosts_TotalCosts"] = DiscretionType.CompanyFinancial,
    ["Price"] = DiscretionType.CompanyFinancial,
    ["PriceDiff"] = DiscretionType.CompanyFinancial,
    ["PriceHistoryIncreasedOrDecreased"] = DiscretionType.CompanyFinancial,
    ["ProfitDiff"] = DiscretionType.CompanyFinancial,
    ["PurchasePrice"] = DiscretionType.CompanyFinancial,
    ["RecurrenceMessage"] = DiscretionType.FreeText,
    ["Roster_ShiftsUndeterminedShiftEmployeesStatusAcceptedEmployeesImagesEventswithshiftrecipients.DepartmentName"] = DiscretionType.Employment,
    ["Roster_ShiftsUndeterminedShiftEmployeesStatusRejectedEmployeesImagesEventswithshiftrecipients.DepartmentName"] = DiscretionType.Employment,
    ["Sales.Discount"] = DiscretionType.CompanyFinancial,
    ["Sales.SalesPrice"] = DiscretionType.CompanyFinancial,
    ["SalesIncludingTax"] = DiscretionType.CompanyFinancial,
    ["ShiftDetails_RecurrencyMessage"] = DiscretionType.FreeText,
    ["ShiftDetails_ShiftTradeReasonMessage"] = DiscretionType.FreeText,
    ["ShiftTradingData_Explanation"] = DiscretionType.FreeText,
    ["StockLevel5ItemsByStockID.CountedAmountByContent_5"] = DiscretionType.CompanyFinancial,
    ["StockLevel5ItemsByStockID.CountedAmountByItem_5"] = DiscretionType.CompanyFinancial,
    ["StockLevel5ItemsByStockID.CountedAmountByPackage_5"] = DiscretionType.CompanyFinancial,
    ["Summary_PurchasePrice"] = DiscretionType.CompanyFinancial,
    ["UsableAmount"] = DiscretionType.CompanyFinancial,
    ["UsableAmountPerProduct"] = DiscretionType.CompanyFinancial,
  };
}
