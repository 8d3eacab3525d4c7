using Draritix.Data;

namespace Discretion;

/// <summary>
/// Maps column names to the DiscretionType their values are treated with as sensitive data. A
/// column name absent here has no entry.
/// </summary>
internal static class ColumnDiscretionTypes
{
    /// <summary>
    /// Keys compare case-insensitively, so "VATNR" and "vatnr" hit the same entry. Two keys that
    /// differ only in case would make the initializer throw and the type fail to load. Lookups use
    /// the whole name. Prefixes like "act_" and dotted names like "Relations.NAME" are not
    /// stripped. A prefix can change the type: "ACCOUNTKEY" is ChartOfAccountsCode, but
    /// "act_ACCOUNTKEY" is BankAccountIdentifier. Postal code columns map to City. Nothing writes
    /// to the dictionary after initialization, so concurrent lookups need no locking.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> discretionTypeByColumn =
        new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
        {
            { "ACCOUNTKEY", DiscretionType.ChartOfAccountsCode },
            { "ACCOUNTKEY_BOOKYEARKEY", DiscretionType.ChartOfAccountsCode },
            { "ACCOUNTKEY_BOOKYEARKEY_ID", DiscretionType.ChartOfAccountsCode },
            { "ACCOUNTKEY_ID", DiscretionType.ChartOfAccountsCode },
            { "act_ACCOUNTKEY", DiscretionType.BankAccountIdentifier },
            { "act_ACCOUNTKEY_BOOKYEARKEY", DiscretionType.BankAccountIdentifier },
            { "act_ACCOUNTKEY_BOOKYEARKEY_ID", DiscretionType.ChartOfAccountsCode },
            { "act_ACCOUNTKEY_ID", DiscretionType.ChartOfAccountsCode },
            { "bke_ACCOUNTKEY", DiscretionType.BankAccountIdentifier },
            { "bkg_BOOKINGLINES_ACCOUNTKEY", DiscretionType.ChartOfAccountsCode },
            { "BOOKINGLINES_ACCOUNTKEY", DiscretionType.ChartOfAccountsCode },
            { "DELETEDACCOUNTAMOUNTS_ACCOUNTAMOUNTKEY_ACCOUNTKEY", DiscretionType.ChartOfAccountsCode },
            { "DELETEDACCOUNTAMOUNTS_ACCOUNTAMOUNTKEY_ACCOUNTKEY_BOOKYEARKEY", DiscretionType.ChartOfAccountsCode },
            { "DELETEDACCOUNTAMOUNTS_ACCOUNTAMOUNTKEY_ACCOUNTKEY_BOOKYEARKEY_ID", DiscretionType.ChartOfAccountsCode },
            { "DELETEDACCOUNTAMOUNTS_ACCOUNTAMOUNTKEY_ACCOUNTKEY_ID", DiscretionType.ChartOfAccountsCode },
            { "DELETEDACCOUNTS_ACCOUNTKEY", DiscretionType.ChartOfAccountsCode },
            { "DELETEDACCOUNTS_ACCOUNTKEY_BOOKYEARKEY", DiscretionType.ChartOfAccountsCode },
            { "DELETEDACCOUNTS_ACCOUNTKEY_BOOKYEARKEY_ID", DiscretionType.ChartOfAccountsCode },
            { "DELETEDACCOUNTS_ACCOUNTKEY_ID", DiscretionType.ChartOfAccountsCode },
            { "fdg_BOOKINGLINES_ACCOUNTKEY", DiscretionType.ChartOfAccountsCode },
            { "ile_ACCOUNTKEY", DiscretionType.BankAccountIdentifier },
            { "MODIFIEDACCOUNTAMOUNTS_ACCOUNTAMOUNTKEY_ACCOUNTKEY", DiscretionType.ChartOfAccountsCode },
            { "MODIFIEDACCOUNTAMOUNTS_ACCOUNTAMOUNTKEY_ACCOUNTKEY_BOOKYEARKEY", DiscretionType.ChartOfAccountsCode },
            { "MODIFIEDACCOUNTAMOUNTS_ACCOUNTAMOUNTKEY_ACCOUNTKEY_BOOKYEARKEY_ID", DiscretionType.ChartOfAccountsCode },
            { "MODIFIEDACCOUNTAMOUNTS_ACCOUNTAMOUNTKEY_ACCOUNTKEY_ID", DiscretionType.ChartOfAccountsCode },
            { "MODIFIEDACCOUNTS_ACCOUNTKEY", DiscretionType.ChartOfAccountsCode },
            { "MODIFIEDACCOUNTS_ACCOUNTKEY_BOOKYEARKEY", DiscretionType.ChartOfAccountsCode },
            { "MODIFIEDACCOUNTS_ACCOUNTKEY_BOOKYEARKEY_ID", DiscretionType.ChartOfAccountsCode },
            { "MODIFIEDACCOUNTS_ACCOUNTKEY_ID", DiscretionType.ChartOfAccountsCode },
            { "MODIFIEDBOOKINGLIST_ACCOUNTKEY", DiscretionType.ChartOfAccountsCode },
            { "MODIFIEDBUYSELLBOOKINGARRAY_BOOKINGLINES_ACCOUNTKEY", DiscretionType.ChartOfAccountsCode },
            { "MODIFIEDFINANCIALDIVERSBOOKINGARRAY_BOOKINGLINES_ACCOUNTKEY", DiscretionType.ChartOfAccountsCode },
            { "act_COMPANY_NAME", DiscretionType.CompanyName },
            { "bke_COMPANY_NAME", DiscretionType.CompanyName },
            { "bkg_COMPANY_NAME", DiscretionType.CompanyName },
            { "byr_COMPANY_NAME", DiscretionType.CompanyName },
            { "CITY", DiscretionType.City },
            { "COMPANY_NAME", DiscretionType.CompanyName },
            { "DELETEDRELATIONS_CITY", DiscretionType.City },
            { "DELETEDRELATIONS_IBANACCOUNTNR", DiscretionType.IbanAccountNumber },
            { "DELETEDRELATIONS_NAME", DiscretionType.CompanyName },
            { "DELETEDRELATIONS_POSTALCODE", DiscretionType.City },
            { "DELETEDRELATIONS_VATNR", DiscretionType.VatNumber },
            { "dne_COMPANY_NAME", DiscretionType.CompanyName },
            { "fdg_COMPANY_NAME", DiscretionType.CompanyName },
            { "fje_COMPANY_NAME", DiscretionType.CompanyName },
            { "IBANACCOUNTNR", DiscretionType.IbanAccountNumber },
            { "ile_COMPANY_NAME", DiscretionType.CompanyName },
            { "bribetra_COMPANY_NAME", DiscretionType.CompanyName },
            { "jnl_COMPANY_NAME", DiscretionType.CompanyName },
            { "MODIFIEDRELATIONS_CITY", DiscretionType.City },
            { "MODIFIEDRELATIONS_IBANACCOUNTNR", DiscretionType.IbanAccountNumber },
            { "MODIFIEDRELATIONS_NAME", DiscretionType.CompanyName },
            { "MODIFIEDRELATIONS_POSTALCODE", DiscretionType.City },
            { "MODIFIEDRELATIONS_VATNR", DiscretionType.VatNumber },
            { "POSTALCODE", DiscretionType.City },
            { "RELATION_CITY", DiscretionType.City },
            { "RELATION_IBANACCOUNTNR", DiscretionType.IbanAccountNumber },
            { "RELATION_NAME", DiscretionType.CompanyName },
            { "RELATION_POSTALCODE", DiscretionType.City },
            { "RELATION_VATNR", DiscretionType.VatNumber },
            { "RELATIONNAME", DiscretionType.CompanyName },
            { "Relations.NAME", DiscretionType.CompanyName },
            { "VATNR", DiscretionType.VatNumber }
        };
}
