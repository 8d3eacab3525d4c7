/*
 * Supplies TwinfieldProvider with a fixed throughput table made of a default set of four figures
 * plus a tab-separated text block with one row per named entry, such as a settings lookup, a data
 * set or token validation. The table sits in a nested holder class, so the runtime builds it once,
 * through type initialization, no later than the first read of the field. Every provider instance
 * then shares that single object. The rows are joined from string literals, so the whole block is
 * one compile-time constant string handed to the StaticThroughputTable constructor.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Data.Providers.Twinfield
{
	/// <summary>
	/// Provider for Twinfield.
	/// </summary>
	public partial class TwinfieldProvider : Soap.SoapWithOAuthProvider
	{
		/// <summary>
		/// The table is created when this holder is initialized, not with the provider's own static
		/// fields. Being private, the holder can be reached only from code inside
		/// TwinfieldProvider, in any part of the partial class, which reads the table through this
		/// internal field.
		/// </summary>
		private static class ThroughputTableHolder
		{
			/// <summary>
			/// In the text, each row is a name followed by exactly four tab-separated fields. The
			/// four fields match the count of StaticThroughputFigures arguments above, whose first
			/// figure is also the only one written with a decimal point. A blank field shows as two
			/// adjacent tabs or a tab just before the newline. Every row ends with a newline,
			/// including the last one. For example, the Offices row has the fields 59.0, 1640,
			/// blank and 537, while the AccessTokenValidation row fills only its first field, with
			/// 141.0. Most rows fill only the fourth field. When adding or editing a row, keep the
			/// four-field shape and the closing newline so it lines up with the others.
			/// </summary>
			internal static readonly
				StaticThroughputTable ThroughputTable =
				new StaticThroughputTable(
					new StaticThroughputFigures(
						54.0,
						1690,
						1111,
						378),
					"AccessTokenValidation\t141.0\t\t\t\n" +
					"Twinfield.Settings.OfficeSettingsByCode\t\t\t\t341\n" +
					"Twinfield.Settings.PaymentTypeSettingsByCode\t\t\t\t740\n" +
					"Twinfield.Settings.TransactionByNumber\t\t\t\t376\n" +
					"Twinfield.Settings.TransactionLinesByNumber\t\t\t\t1500\n" +
					"Twinfield.Settings.UserSettings\t\t\t\t72\n" +
					"Twinfield.Settings.UserSettingsByUserCode\t\t\t\t87\n" +
					"Twinfield.Settings.VatCodePercentagesByCode\t\t\t\t863\n" +
					"Twinfield.Settings.VatCodeSettingsByCode\t\t\t\t732\n" +
					"Twinfield.Twinfield.AnnualReportTotals\t\t\t\t263000\n" +
					"Twinfield.Twinfield.AnnualReportTotalsMulticurrency\t\t\t\t261000\n" +
					"Twinfield.Twinfield.AnnualReportYtd\t\t\t\t55500\n" +
					"Twinfield.Twinfield.BankLinkDetails\t\t\t\t530\n" +
					"Twinfield.Twinfield.BankLinkDetailsV2\t\t\t\t777\n" +
					"Twinfield.Twinfield.BudgetByCostCenter\t\t\t\t24000\n" +
					"Twinfield.Twinfield.BudgetByProfitAndLoss\t\t\t\t4450\n" +
					"Twinfield.Twinfield.BudgetByProject\t\t\t\t31100\n" +
					"Twinfield.Twinfield.Budgets\t\t\t\t303\n" +
					"Twinfield.Twinfield.CashTransactions\t\t\t\t1370\n" +
					"Twinfield.Twinfield.CashbooksAndBanks\t\t\t\t1080\n" +
					"Twinfield.Twinfield.Certificates\t\t\t\t3460\n" +
					"Twinfield.Twinfield.CommercialAnnualReportTotals\t\t\t\t266000\n" +
					"Twinfield.Twinfield.CommercialAnnualReportTotalsMulticurrency\t\t\t\t268000\n" +
					"Twinfield.Twinfield.CommercialAnnualReportYtd\t\t\t\t57700\n" +
					"Twinfield.Twinfield.Countries\t\t\t\t38800\n" +
					"Twinfield.Twinfield.CreditManagementActionCodes\t\t\t\t4490\n" +
					"Twinfield.Twinfield.Currencies\t\t\t\t234\n" +
					"Twinfield.Twinfield.CustomerTransactions\t\t\t\t19900\n" +
					"Twinfield.Twinfield.Customers\t\t\t\t46100\n" +
					"Twinfield.Twinfield.CustomersV2\t\t\t\t50800\n" +
					"Twinfield.Twinfield.CustomersV3\t\t\t\t46100\n" +
					"Twinfield.Twinfield.DaybooksTransactionTypes\t\t\t\t3200\n" +
					"Twinfield.Twinfield.Declarations\t\t\t\t10700\n" +
					"Twinfield.Twinfield.DeclarationsByRange\t\t\t\t2080\n" +
					"Twinfield.Twinfield.DeclarationsByYear\t\t\t\t807\n" +
					"Twinfield.Twinfield.DeclarationsByYearSinceModified\t\t\t\t823\n" +
					"Twinfield.Twinfield.DeclarationsSinceModified\t\t\t\t2550\n" +
					"Twinfield.Twinfield.DimensionGroups\t\t\t\t73600\n" +
					"Twinfield.Twinfield.DimensionTypes\t\t\t\t310\n" +
					"Twinfield.Twinfield.DimensionsModifiedSince\t\t\t\t124000\n" +
					"Twinfield.Twinfield.EconomicAnnualReportTotals\t\t\t\t274000\n" +
					"Twinfield.Twinfield.EconomicAnnualReportTotalsMulticurrency\t\t\t\t286000\n" +
					"Twinfield.Twinfield.EconomicAnnualReportYtd\t\t\t\t58000\n" +
					"Twinfield.Twinfield.FilterMappings\t\t\t\t856\n" +
					"Twinfield.Twinfield.FinancialDimensions\t\t\t\t281000\n" +
					"Twinfield.Twinfield.FiscalAnnualReportTotals\t\t\t\t241000\n" +
					"Twinfield.Twinfield.FiscalAnnualReportTotalsMulticurrency\t\t\t\t248000\n" +
					"Twinfield.Twinfield.FiscalAnnualReportYtd\t\t\t\t58700\n" +
					"Twinfield.Twinfield.GeneralLedgerAccountMappingAccountsByHierarchyCode\t\t\t\t131\n" +
					"Twinfield.Twinfield.GeneralLedgerAccountMappingByHierarchyCode\t\t\t\t19600\n" +
					"Twinfield.Twinfield.GeneralLedgerDetails\t\t\t\t53900\n" +
					"Twinfield.Twinfield.GeneralLedgerDetailsV2\t\t\t\t55800\n" +
					"Twinfield.Twinfield.GeneralLedgerDetailsV3\t\t\t\t193000\n" +
					"Twinfield.Twinfield.GeneralLedgerTransactions\t\t\t\t134000\n" +
					"Twinfield.Twinfield.Hierarchies\t\t\t\t372000\n" +
					"Twinfield.Twinfield.HierarchyAccess\t\t\t\t88000\n" +
					"Twinfield.Twinfield.HierarchyNodes\t\t\t\t30200\n" +
					"Twinfield.Twinfield.InvoiceTypes\t\t\t\t582\n" +
					"Twinfield.Twinfield.Invoices\t\t\t\t1260\n" +
					"Twinfield.Twinfield.MatchingTypes\t\t\t\t1680\n" +
					"Twinfield.Twinfield.NumberOfDeclarations\t\t\t\t175\n" +
					"Twinfield.Twinfield.OfficeGroups\t\t\t\t204\n" +
					"Twinfield.Twinfield.Offices\t59.0\t1640\t\t537\n" +
					"Twinfield.Twinfield.PayAndCollectRunById\t\t\t\t431\n" +
					"Twinfield.Twinfield.PayAndCollectRuns\t\t\t\t1400\n" +
					"Twinfield.Twinfield.PaymentFiles\t\t\t\t5090\n" +
					"Twinfield.Twinfield.PaymentTypes\t\t\t\t695\n" +
					"Twinfield.Twinfield.PeriodYears\t\t\t\t53100\n" +
					"Twinfield.Twinfield.Periods\t\t\t\t14300\n" +
					"Twinfield.Twinfield.PeriodsByYear\t\t\t\t12200\n" +
					"Twinfield.Twinfield.PlatformVersion\t\t\t\t1200\n" +
					"Twinfield.Twinfield.ProjectDimensions\t\t\t\t256000\n" +
					"Twinfield.Twinfield.Reports\t\t\t\t1070\n" +
					"Twinfield.Twinfield.Roles\t\t\t\t17400\n" +
					"Twinfield.Twinfield.SupplierTransactions\t\t\t\t36000\n" +
					"Twinfield.Twinfield.Suppliers\t\t\t\t80100\n" +
					"Twinfield.Twinfield.SuppliersV2\t\t\t\t101000\n" +
					"Twinfield.Twinfield.TaxGroups\t\t\t\t38400\n" +
					"Twinfield.Twinfield.TimeAndQuantitiesTransactionTypes\t\t\t\t823\n" +
					"Twinfield.Twinfield.TransactionList\t\t\t\t13600\n" +
					"Twinfield.Twinfield.TransactionSummary\t57.0\t\t1052\t137000\n" +
					"Twinfield.Twinfield.TransactionsToBeMatched\t\t\t\t149000\n" +
					"Twinfield.Twinfield.Translations\t\t\t\t237000\n" +
					"Twinfield.Twinfield.Users\t43.0\t\t\t31200\n" +
					"Twinfield.Twinfield.VATCodes\t\t\t\t8490\n" +
					"Twinfield.Twinfield.VATGroupCountries\t\t\t\t11400\n" +
					"Twinfield.Twinfield.VATGroups\t\t\t\t4570\n" +
					"Twinfield.Twinfield.VATNumberOfRelations\t\t\t\t298\n" +
					"Twinfield.Twinfield.VatReturnAsXbrlByDocumentId\t\t\t\t605\n" +
					"Twinfield.Twinfield.VatReturnAsXmlByDocumentId\t\t\t\t727\n" +
					"Twinfield.Twinfield.VatReturnStatus\t\t\t\t9170\n" +
					"Twinfield.Twinfield.WordTemplates\t\t\t\t526\n");
		}
	}
}
