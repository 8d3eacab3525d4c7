using Draritix.Data;

namespace Discretion;

/// <summary>
/// Maps column names to a DiscretionType. A lookup for a column without an entry finds nothing
/// here.
/// </summary>
internal static class ColumnDiscretionRegistry
{
  /// <summary>
  /// Keys compare ordinally ignoring case, so 'amount' and 'AMOUNT' both hit 'Amount', independent
  /// of the current culture. The initializer assigns through the indexer, so a key repeated in
  /// another casing silently replaces the earlier entry instead of throwing; keep keys unique
  /// ignoring case. Keys match as whole strings: dotted and underscored names such as
  /// 'Sales.SalesPrice' or 'Calculations_VAT' are separate from the bare names, so a column must be
  /// listed in the exact form it is looked up under. The dictionary is filled once during type
  /// initialization and nothing here modifies it afterwards, so concurrent reads need no lock.
  /// </summary>
  internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionByColumn = new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
  {
    ["Amount"] = DiscretionType.Iig,
    ["ApprovalExplanation"] = DiscretionType.Igg,
    ["Body"] = DiscretionType.Igg,
    ["Calculations_GrossProfit"] = DiscretionType.Iig,
    ["Calculations_MarginExcluded"] = DiscretionType.Iig,
    ["Calculations_MenuPrice"] = DiscretionType.Iig,
    ["Calculations_PurchasingCosts"] = DiscretionType.Iig,
    ["Calculations_RealisedMargin"] = DiscretionType.Iig,
    ["Calculations_SalesExcludingVat"] = DiscretionType.Iig,
    ["Calculations_SalesIncludingVat"] = DiscretionType.Iig,
    ["Calculations_TotalCosts"] = DiscretionType.Iig,
    ["Calculations_VAT"] = DiscretionType.Iig,
    ["CostPrice"] = DiscretionType.Iig,
    ["CountedAmountByContent"] = DiscretionType.Iig,
    ["CountedAmountByContent_2"] = DiscretionType.Iig,
    ["CountedAmountByContent_3"] = DiscretionType.Iig,
    ["CountedAmountByContent_4"] = DiscretionType.Iig,
    ["CountedAmountByItem"] = DiscretionType.Iig,
    ["CountedAmountByItem_2"] = DiscretionType.Iig,
    ["CountedAmountByItem_3"] = DiscretionType.Iig,
    ["CountedAmountByItem_4"] = DiscretionType.Iig,
    ["CountedAmountByPackage"] = DiscretionType.Iig,
    ["CountedAmountByPackage_2"] = DiscretionType.Iig,
    ["CountedAmountByPackage_3"] = DiscretionType.Iig,
    ["CountedAmountByPackage_4"] = DiscretionType.Iig,
    ["DailyShiftByID.RecurrencyMessage"] = DiscretionType.Igg,
    ["DailyShiftByID.ShiftTradeReasonMessage"] = DiscretionType.Igg,
    ["DishUsableAmount"] = DiscretionType.Iig,
    ["FatTotal"] = DiscretionType.Iig,
    ["FinancialState_CardMargin"] = DiscretionType.Iig,
    ["FinancialState_CardPrice"] = DiscretionType.Iig,
    ["FinancialState_Profit"] = DiscretionType.Iig,
    ["FinancialState_ProfitMargin"] = DiscretionType.Iig,
    ["FinancialState_PurchaseCost"] = DiscretionType.Iig,
    ["FinancialState_SalesPriceWithVat"] = DiscretionType.Iig,
    ["FinancialState_SalesWithoutVat"] = DiscretionType.Iig,
    ["FinancialState_Vat"] = DiscretionType.Iig,
    ["Health.DUMMY"] = DiscretionType.Pers,
    ["IngredientPrice"] = DiscretionType.Iig,
    ["IngredientPurchasePrice"] = DiscretionType.Iig,
    ["IngredientUsableAmountPerProduct"] = DiscretionType.Iig,
    ["LaborCosts_LaborCostKitchen"] = DiscretionType.Iig,
    ["LaborCosts_LaborCostOther"] = DiscretionType.Iig,
    ["LaborCosts_LaborCostSubrecipesKitchen"] = DiscretionType.Iig,
    ["LaborCosts_LaborCostSubrecipesOther"] = DiscretionType.Iig,
    ["ManagerProfitableDishes.c_enuProfit"] = DiscretionType.Iig,
    ["ManagerProfitableDishes.Profit"] = DiscretionType.Iig,
    ["ManagerTurnoverAndLaborStatisticsByDate.ActualTurnover"] = DiscretionType.Iig,
    ["ManagerTurnoverAndLaborStatisticsByDate.ForecastedTurnover"] = DiscretionType.Iig,
    ["Meal_MealPrice"] = DiscretionType.Iig,
    ["Meals.MealPrice"] = DiscretionType.Iig,
    ["MenubuffetTemplateComponents.Costs"] = DiscretionType.Iig,
    ["MenuPrice"] = DiscretionType.Iig,
    ["MyPlusMinuses.PlusMinusSaldo"] = DiscretionType.Iig,
    ["PersonalCosts_DishDishwashingCosts"] = DiscretionType.Iig,
    ["PersonalCosts_DishKitchenPreparationCosts"] = DiscretionType.Iig,
    ["PersonalCosts_HalfproductsDishwashingCosts"] = DiscretionType.Iig,
    ["PersonalCosts_HalfproductsKitchenPreparationCosts"] = DiscretionType.Iig,
    ["PersonalCosts_TotalCosts"] = DiscretionType.Iig,
    ["Price"] = DiscretionType.Iig,
    ["PriceDiff"] = DiscretionType.Iig,
    ["PriceHistoryIncreasedOrDecreased"] = DiscretionType.Iig,
    ["ProfitDiff"] = DiscretionType.Iig,
    ["PurchasePrice"] = DiscretionType.Iig,
    ["RecurrenceMessage"] = DiscretionType.Igg,
    ["Roster_ShiftsUndeterminedShiftEmployeesStatusAcceptedEmployeesImagesEventswithshiftrecipients.DepartmentName"] = DiscretionType.Igo,
    ["Roster_ShiftsUndeterminedShiftEmployeesStatusRejectedEmployeesImagesEventswithshiftrecipients.DepartmentName"] = DiscretionType.Igo,
    ["Sales.Discount"] = DiscretionType.Iig,
    ["Sales.SalesPrice"] = DiscretionType.Iig,
    ["SalesIncludingTax"] = DiscretionType.Iig,
    ["ShiftDetails_RecurrencyMessage"] = DiscretionType.Igg,
    ["ShiftDetails_ShiftTradeReasonMessage"] = DiscretionType.Igg,
    ["ShiftTradingData_Explanation"] = DiscretionType.Igg,
    ["StockLevel5ItemsByStockID.CountedAmountByContent_5"] = DiscretionType.Iig,
    ["StockLevel5ItemsByStockID.CountedAmountByItem_5"] = DiscretionType.Iig,
    ["StockLevel5ItemsByStockID.CountedAmountByPackage_5"] = DiscretionType.Iig,
    ["Summary_PurchasePrice"] = DiscretionType.Iig,
    ["UsableAmount"] = DiscretionType.Iig,
    ["UsableAmountPerProduct"] = DiscretionType.Iig,
  };
}
