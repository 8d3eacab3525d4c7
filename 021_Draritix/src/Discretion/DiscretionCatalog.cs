/*
 * Maps column names to a DiscretionType through one static, case-insensitive lookup table that is
 * built once, when the class is first used. Keys come in two shapes: a bare column name such as
 * "EMAILPRIVATE", or a qualified name such as "Companies.NAME" that joins a prefix and a column
 * with a dot. The dictionary never splits or rewrites a key, so a bare and a qualified form are
 * separate, unrelated entries. The code here only builds the table and does not decide how callers
 * pick which form to look up.
 */
using Draritix.Data;
using System.Collections.Generic;
using System;

namespace Discretion;

#nullable enable
#pragma warning disable 1591
#pragma warning disable 1573

/// <summary>
/// Holds no state beyond the single readonly table, and exposes no methods. All classification data
/// therefore lives in the initializer below, and a new column gets a category only by adding an
/// entry there. Names with no entry get no category from this class: TryGetValue returns false for
/// them, and the indexer throws KeyNotFoundException. For example, a bare "NAME" has no entry,
/// although several qualified "...NAME" keys map to Public, and "DBT_NAME" maps to Public.
/// </summary>
internal static class DiscretionCatalog
{

  /// <summary>
  /// StringComparer.OrdinalIgnoreCase makes lookups ignore case, so "emailprivate" and
  /// "EmailPrivate" both find the "EMAILPRIVATE" entry and return PersonContact. The comparison is
  /// ordinal, so it does not depend on the current culture. The collection initializer calls Add
  /// for each entry, and Add throws on a duplicate key. Under this comparer, two keys that differ
  /// only in letter case also count as duplicates. A duplicate throws while the static field is
  /// being initialized, so the first use of the class fails with a TypeInitializationException. The
  /// type is declared as IReadOnlyDictionary, so callers reading through this field have no Add or
  /// Remove.
  /// </summary>
  internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionByColumn
    = new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
              {
                {"ABE_XML", DiscretionType.Unclassified},
                {"ABSENCECAUSE", DiscretionType.Unclassified},
                {"ABSENCECAUSEID", DiscretionType.Unclassified},
                {"AbsencesByDebtor.XML", DiscretionType.Unclassified},
                {"APPRAISAL", DiscretionType.PersonAttribute},
                {"CASEMANAGER", DiscretionType.PersonAttribute},
                {"COUNTRYOFBIRTHISOCODE", DiscretionType.Unclassified},
                {"DECEASEDDATE", DiscretionType.Unclassified},
                {"DOCUMENTPDF", DiscretionType.FreeText},
                {"DOSSIER", DiscretionType.Unclassified},
                {"DOSSIERNR", DiscretionType.Unclassified},
                {"ELR_LICENSEPLATE", DiscretionType.BusinessSecret},
                {"EMAILPRIVATE", DiscretionType.PersonContact},
                {"EMAILWORK", DiscretionType.PersonContact},
                {"EMP_NUMBER", DiscretionType.BusinessSecret},
                {"EmployeeAbsences.PERCENTAGE", DiscretionType.Unclassified},
                {"EmployeeAbsencesByEmployee.PERCENTAGE", DiscretionType.Unclassified},
                {"EmployeeAbsencesV2ByEmployee.PERCENTAGE", DiscretionType.Unclassified},
                {"EMPLOYEENUMBER", DiscretionType.BusinessSecret},
                {"ENDSERVICEREASON", DiscretionType.PersonAttribute},
                {"EPD_VALUE", DiscretionType.PersonFinancial},
                {"FISCALWAGE", DiscretionType.PersonFinancial},
                {"HOURLYWAGE", DiscretionType.PersonFinancial},
                {"IDENTIFICATIONNUMBER", DiscretionType.NationalNumber},
                {"INCASEOFEMERGENCY", DiscretionType.PersonAttribute},
                {"INCASEOFEMERGENCYPHONE", DiscretionType.PersonContact},
                {"INCASEOFEMERGENCYRELATION", DiscretionType.Unclassified},
                {"JAARLOONBT", DiscretionType.PersonFinancial},
                {"LICENSEPLATE", DiscretionType.BusinessSecret},
                {"NATIONALITYCODE", DiscretionType.Unclassified},
                {"PARTNERPREFIX", DiscretionType.PersonAttribute},
                {"PDF", DiscretionType.FreeText},
                {"PERFORMANCEREVIEW", DiscretionType.PersonAttribute},
                {"PLACEOFBIRTH", DiscretionType.Unclassified},
                {"PREFIX", DiscretionType.PersonAttribute},
                {"SALARYSTEPVALUE", DiscretionType.PersonFinancial},
                {"SALARYTABLE_SCHAAL_SCALEVALUE", DiscretionType.PersonFinancial},
                {"SALARYTABLE_TREDE_STEPVALUE", DiscretionType.PersonFinancial},
                {"SALARYVALUE", DiscretionType.PersonFinancial},
                {"SCALEVALUE", DiscretionType.PersonFinancial},
                {"STEPVALUE", DiscretionType.PersonFinancial},
                {"TELEPHONEMOBILEPRIVATE", DiscretionType.PersonContact},
                {"TELEPHONEMOBILEWORK", DiscretionType.PersonContact},
                {"TELEPHONEOTHER", DiscretionType.PersonContact},
                {"TELEPHONEPRIVATE", DiscretionType.PersonContact},
                {"TELEPHONEWORK", DiscretionType.PersonContact},
                {"TITLE", DiscretionType.Unclassified},
                {"TITLEAFTER", DiscretionType.Unclassified},
                {"Companies.NAME", DiscretionType.Public},
                {"CompanyCurrentAddresses.CITY", DiscretionType.CompanyAddress},
                {"CompanyCurrentAddresses.HOUSENUMBER", DiscretionType.CompanyAddress},
                {"CompanyCurrentAddresses.HOUSENUMBERADDITION", DiscretionType.CompanyAddress},
                {"CompanyCurrentAddresses.POSTALCODE", DiscretionType.CompanyAddress},
                {"CompanyCurrentAddresses.STREET", DiscretionType.CompanyAddress},
                {"CompanyCurrentAddressesWithAddressType.CITY", DiscretionType.CompanyAddress},
                {"CompanyCurrentAddressesWithAddressType.HOUSENUMBER", DiscretionType.CompanyAddress},
                {"CompanyCurrentAddressesWithAddressType.HOUSENUMBERADDITION", DiscretionType.CompanyAddress},
                {"CompanyCurrentAddressesWithAddressType.POSTALCODE", DiscretionType.CompanyAddress},
                {"CompanyCurrentAddressesWithAddressType.STREET", DiscretionType.CompanyAddress},
                {"CompanyCurrentBankAccounts.CITY", DiscretionType.CompanyAddress},
                {"CompanyCurrentBankAccounts.IBAN", DiscretionType.CompanyIban},
                {"CompanyCurrentBankAccounts.NAME", DiscretionType.Public},
                {"CompanyCurrentByEmployee.NAME", DiscretionType.Public},
                {"DAS_CITY", DiscretionType.CompanyAddress},
                {"DAS_HOUSENUMBER", DiscretionType.CompanyAddress},
                {"DAS_HOUSENUMBERADDITION", DiscretionType.CompanyAddress},
                {"DAS_POSTALCODE", DiscretionType.CompanyAddress},
                {"DAS_STREET", DiscretionType.CompanyAddress},
                {"DBT_CITY", DiscretionType.CompanyAddress},
                {"DBT_IBAN", DiscretionType.CompanyIban},
                {"DBT_NAME", DiscretionType.Public},
                {"DebtorAddressesByDebtor.CITY", DiscretionType.CompanyAddress},
                {"DebtorAddressesByDebtor.HOUSENUMBER", DiscretionType.CompanyAddress},
                {"DebtorAddressesByDebtor.HOUSENUMBERADDITION", DiscretionType.CompanyAddress},
                {"DebtorAddressesByDebtor.POSTALCODE", DiscretionType.CompanyAddress},
                {"DebtorAddressesByDebtor.STREET", DiscretionType.CompanyAddress},
                {"DebtorBankAccountsByDebtor.CITY", DiscretionType.CompanyAddress},
                {"DebtorBankAccountsByDebtor.IBAN", DiscretionType.CompanyIban},
                {"DebtorBankAccountsByDebtor.NAME", DiscretionType.Public},
                {"DebtorById.NAME", DiscretionType.Public},
                {"DebtorCompaniesByDebtor.NAME", DiscretionType.Public},
                {"Debtors.NAME", DiscretionType.Public},
                {"DebtorsByNumber.NAME", DiscretionType.Public},
                {"DTR_NAME", DiscretionType.Public}
              };

}
