/*
 * Maps database column names to a DiscretionType category, such as company name, city, IBAN, VAT
 * number, bank account or business data, so that code in this assembly can look up how a column's
 * values are classed. The table is built once, when the class is first used, and afterwards it is
 * only read. A lookup matches the whole column name, ignoring letter case. It does not strip or
 * interpret the lowercase prefixes that some keys carry, so each prefixed variant needs its own
 * entry.
 */
using Draritix.Data;

namespace Discretion;

/// <summary>
/// The class is static and internal, so every caller in the assembly shares this one table and
/// needs no instance or setup call before using it.
/// </summary>
internal static class ColumnDiscretionTypes
{
    /// <summary>
    /// Keys are compared with OrdinalIgnoreCase, so looking up "vatnr" finds the "VATNR" entry and
    /// yields PartyVatNumber. "RELATION_VATNR" is a separate key with its own entry. A name with no
    /// entry, such as "xyz_COMPANY_NAME", is not matched by its "COMPANY_NAME" suffix: TryGetValue
    /// returns false and the indexer throws KeyNotFoundException. The collection initializer calls
    /// Add, so two keys that differ only in case would throw ArgumentException during type
    /// initialization, which surfaces as TypeInitializationException on first access. Postal code
    /// columns are mapped to PartyCity, the same category as city columns.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> discretionTypeByColumn =
        new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
        {
            { "ACCOUNTKEY", DiscretionType.Business },
            { "ACCOUNTKEY_BOOKYEARKEY", DiscretionType.Business },
            { "ACCOUNTKEY_BOOKYEARKEY_ID", DiscretionType.Business },
            { "ACCOUNTKEY_ID", DiscretionType.Business },
            { "act_ACCOUNTKEY", DiscretionType.PartyBankAccount },
            { "act_ACCOUNTKEY_BOOKYEARKEY", DiscretionType.PartyBankAccount },
            { "act_ACCOUNTKEY_BOOKYEARKEY_ID", DiscretionType.Business },
            { "act_ACCOUNTKEY_ID", DiscretionType.Business },
            { "bke_ACCOUNTKEY", DiscretionType.PartyBankAccount },
            { "bkg_BOOKINGLINES_ACCOUNTKEY", DiscretionType.Business },
            { "BOOKINGLINES_ACCOUNTKEY", DiscretionType.Business },
            { "DELETEDACCOUNTAMOUNTS_ACCOUNTAMOUNTKEY_ACCOUNTKEY", DiscretionType.Business },
            { "DELETEDACCOUNTAMOUNTS_ACCOUNTAMOUNTKEY_ACCOUNTKEY_BOOKYEARKEY", DiscretionType.Business },
            { "DELETEDACCOUNTAMOUNTS_ACCOUNTAMOUNTKEY_ACCOUNTKEY_BOOKYEARKEY_ID", DiscretionType.Business },
            { "DELETEDACCOUNTAMOUNTS_ACCOUNTAMOUNTKEY_ACCOUNTKEY_ID", DiscretionType.Business },
            { "DELETEDACCOUNTS_ACCOUNTKEY", DiscretionType.Business },
            { "DELETEDACCOUNTS_ACCOUNTKEY_BOOKYEARKEY", DiscretionType.Business },
            { "DELETEDACCOUNTS_ACCOUNTKEY_BOOKYEARKEY_ID", DiscretionType.Business },
            { "DELETEDACCOUNTS_ACCOUNTKEY_ID", DiscretionType.Business },
            { "fdg_BOOKINGLINES_ACCOUNTKEY", DiscretionType.Business },
            { "ile_ACCOUNTKEY", DiscretionType.PartyBankAccount },
            { "MODIFIEDACCOUNTAMOUNTS_ACCOUNTAMOUNTKEY_ACCOUNTKEY", DiscretionType.Business },
            { "MODIFIEDACCOUNTAMOUNTS_ACCOUNTAMOUNTKEY_ACCOUNTKEY_BOOKYEARKEY", DiscretionType.Business },
            { "MODIFIEDACCOUNTAMOUNTS_ACCOUNTAMOUNTKEY_ACCOUNTKEY_BOOKYEARKEY_ID", DiscretionType.Business },
            { "MODIFIEDACCOUNTAMOUNTS_ACCOUNTAMOUNTKEY_ACCOUNTKEY_ID", DiscretionType.Business },
            { "MODIFIEDACCOUNTS_ACCOUNTKEY", DiscretionType.Business },
            { "MODIFIEDACCOUNTS_ACCOUNTKEY_BOOKYEARKEY", DiscretionType.Business },
            { "MODIFIEDACCOUNTS_ACCOUNTKEY_BOOKYEARKEY_ID", DiscretionType.Business },
            { "MODIFIEDACCOUNTS_ACCOUNTKEY_ID", DiscretionType.Business },
            { "MODIFIEDBOOKINGLIST_ACCOUNTKEY", DiscretionType.Business },
            { "MODIFIEDBUYSELLBOOKINGARRAY_BOOKINGLINES_ACCOUNTKEY", DiscretionType.Business },
            { "MODIFIEDFINANCIALDIVERSBOOKINGARRAY_BOOKINGLINES_ACCOUNTKEY", DiscretionType.Business },
            { "act_COMPANY_NAME", DiscretionType.CompanyName },
            { "bke_COMPANY_NAME", DiscretionType.CompanyName },
            { "bkg_COMPANY_NAME", DiscretionType.CompanyName },
            { "byr_COMPANY_NAME", DiscretionType.CompanyName },
            { "CITY", DiscretionType.PartyCity },
            { "COMPANY_NAME", DiscretionType.CompanyName },
            { "DELETEDRELATIONS_CITY", DiscretionType.PartyCity },
            { "DELETEDRELATIONS_IBANACCOUNTNR", DiscretionType.PartyIban },
            { "DELETEDRELATIONS_NAME", DiscretionType.CompanyName },
            { "DELETEDRELATIONS_POSTALCODE", DiscretionType.PartyCity },
            { "DELETEDRELATIONS_VATNR", DiscretionType.PartyVatNumber },
            { "dne_COMPANY_NAME", DiscretionType.CompanyName },
            { "fdg_COMPANY_NAME", DiscretionType.CompanyName },
            { "fje_COMPANY_NAME", DiscretionType.CompanyName },
            { "IBANACCOUNTNR", DiscretionType.PartyIban },
            { "ile_COMPANY_NAME", DiscretionType.CompanyName },
            { "bribetra_COMPANY_NAME", DiscretionType.CompanyName },
            { "jnl_COMPANY_NAME", DiscretionType.CompanyName },
            { "MODIFIEDRELATIONS_CITY", DiscretionType.PartyCity },
            { "MODIFIEDRELATIONS_IBANACCOUNTNR", DiscretionType.PartyIban },
            { "MODIFIEDRELATIONS_NAME", DiscretionType.CompanyName },
            { "MODIFIEDRELATIONS_POSTALCODE", DiscretionType.PartyCity },
            { "MODIFIEDRELATIONS_VATNR", DiscretionType.PartyVatNumber },
            { "POSTALCODE", DiscretionType.PartyCity },
            { "RELATION_CITY", DiscretionType.PartyCity },
            { "RELATION_IBANACCOUNTNR", DiscretionType.PartyIban },
            { "RELATION_NAME", DiscretionType.CompanyName },
            { "RELATION_POSTALCODE", DiscretionType.PartyCity },
            { "RELATION_VATNR", DiscretionType.PartyVatNumber },
            { "RELATIONNAME", DiscretionType.CompanyName },
            { "Relations.NAME", DiscretionType.CompanyName },
            { "VATNR", DiscretionType.PartyVatNumber }
        };
}
