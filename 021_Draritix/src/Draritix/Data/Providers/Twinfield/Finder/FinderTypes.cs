namespace Draritix.Data.Providers.Twinfield.Finder;

using System;
using System.Reflection;
using System.Xml.Serialization;

/// <summary>
/// Recognized Twinfield finders or types of data.
/// </summary>
[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
public static class FinderTypes
{
    /// <summary>
    /// Items.
    /// </summary>
    public const String Items = "ART";

    /// <summary>
    /// Fixed assets methods.
    /// </summary>
    public const String AssetMethods = "ASM";

    /// <summary>
    /// Budgets.
    /// </summary>
    public const String Budgets = "BDS";

    /// <summary>
    /// Cashbooks and banks.
    /// </summary>
    public const String CashbooksAndBanks = "BNK";

    /// <summary>
    /// Billing schedules.
    /// </summary>
    public const String BillingSchedules = "BSN";

    /// <summary>
    /// Credit management action code.
    /// </summary>
    public const String CreditManagementActionCodes = "CDA";

    /// <summary>
    /// Certificates.
    /// </summary>
    public const String Certificates = "CER";

    /// <summary>
    /// Collect payment types.
    /// </summary>
    public const String CollectPaymentTypesObsolete = "COL";

    /// <summary>
    /// Unpaid cheques.
    /// </summary>
    public const String UnpaidCheques = "CQT";

    /// <summary>
    /// Countries.
    /// </summary>
    public const String Countries = "CTR";

    /// <summary>
    /// Curriencies.
    /// </summary>
    public const String Currencies = "CUR";

    /// <summary>
    /// Dimensions.
    /// </summary>
    public const String Dimensions = "DIM";

    /// <summary>
    /// Dimension types.
    /// </summary>
    public const String DimensionTypes = "DMT";

    /// <summary>
    /// Vat types.
    /// </summary>
    public const String VatTypes = "DVT";

    /// <summary>
    /// Filter mappings.
    /// </summary>
    public const String FilterMappings = "FLT";

    /// <summary>
    /// Payment files.
    /// </summary>
    public const String PaymentFiles = "FMT";

    /// <summary>
    /// Book category and book group.
    /// </summary>
    public const String DimensionGroups = "GRP";

    /// <summary>
    /// Gateways.
    /// </summary>
    public const String Gateways = "GWY";

    /// <summary>
    /// Hierarchies.
    /// </summary>
    public const String Hierarchies = "HIE";

    /// <summary>
    /// Hierarchy nodes.
    /// </summary>
    public const String HierarchyNodes = "HND";

    /// <summary>
    /// Invoice types.
    /// </summary>
    public const String InvoiceTypes = "INV";

    /// <summary>
    /// Unpaid invoices.
    /// </summary>
    public const String UnpaidInvoices = "IVT";

    /// <summary>
    /// Matching types.
    /// </summary>
    public const String MatchingTypes = "MAT";

    /// <summary>
    /// Offices.
    /// </summary>
    public const String Offices = "OFF";

    /// <summary>
    /// Office groups.
    /// </summary>
    public const String OfficeGroups = "OFG";

    /// <summary>
    /// Inter-company transaction type offices.
    /// </summary>
    public const String IntercompanyTransactionOffices = "OIC";

    /// <summary>
    /// Pay/collect payment types.
    /// </summary>
    public const String PaymentTypes = "PAY";

    /// <summary>
    /// Paying in slips.
    /// </summary>
    public const String PayingInSlips = "PIS";

    /// <summary>
    /// Periods.
    /// </summary>
    public const String Periods = "PRD";

    /// <summary>
    /// Pay/collect payment types.
    /// </summary>
    public const String PayCollectPaymentTypesObsolete = "PTY";

    /// <summary>
    /// Reports.
    /// </summary>
    public const String Reports = "REP";

    /// <summary>
    /// Word templates.
    /// </summary>
    public const String WordTemplates = "REW";

    /// <summary>
    /// Reminder scenarios.
    /// </summary>
    public const String ReminderScenarios = "RMD";

    /// <summary>
    /// Roles.
    /// </summary>
    public const String UserRoles = "ROL";

    /// <summary>
    /// Subitems.
    /// </summary>
    public const String SubItems = "SAR";

    /// <summary>
    /// Salary employees.
    /// </summary>
    public const String SalaryEmployeesObsolete = "SMP";

    /// <summary>
    /// Allocation period.
    /// </summary>
    public const String SpreadPeriodDistributions = "SPM";

    /// <summary>
    /// Salary employees per period.
    /// </summary>
    public const String SalaryEmployeesPerPeriodObsolete = "SPP";

    /// <summary>
    /// Tax groups.
    /// </summary>
    public const String TaxGroups = "TXG";

    /// <summary>
    /// Time quantity transaction types.
    /// </summary>
    public const String TimeQuantityTransactionTypes = "TEQ";

    /// <summary>
    /// Transaction types.
    /// </summary>
    public const String TransactionTypes = "TRS";

    /// <summary>
    /// Time rates.
    /// </summary>
    public const String TimeProjectRates = "TRT";

    /// <summary>
    /// Users.
    /// </summary>
    public const String Users = "USR";

    /// <summary>
    /// VAT codes.
    /// </summary>
    public const String VatCodes = "VAT";

    /// <summary>
    /// VAT numbers of suppliers and customers.
    /// </summary>
    public const String VatNumbersOfRelations = "VATN";

    /// <summary>
    /// VAT groups per company.
    /// </summary>
    public const String VatGroups = "VTB";

    /// <summary>
    /// VAT groups in countries.
    /// </summary>
    public const String VatGroupCountries = "VGM";

    /// <summary>
    /// Translations.
    /// </summary>
    public const String Translations = "XLT";
}
