using Draritix.Data;
using System.Collections.Generic;
using System;

namespace Discretion;

#nullable enable
#pragma warning disable 1591
#pragma warning disable 1573

/// <summary>
/// Sensitivity ratings keyed by column name. A key is either a bare column name or a column
/// qualified by its table, as in "Debtors.NAME", so one column name such as CITY or NAME can be
/// rated separately per table.
/// </summary>
internal static class DiscretionCatalog
{

  /// <summary>
  /// Keys compare case-insensitively, so "debtors.name" finds the "Debtors.NAME" entry. The
  /// initializer calls Add for each pair. Two keys that differ only in letter case therefore count
  /// as duplicates and throw during type initialization, and every later use of this class then
  /// fails with a TypeInitializationException. An unlisted name has no entry: TryGetValue returns
  /// false and the indexer throws KeyNotFoundException. UnspecifiedUsingGeneralRule and
  /// UnspecifiedUsingGeneral are different members, so pick one deliberately when adding a column.
  /// The bank account rows show why qualified keys matter: IBAN is InternalFinancial while CITY and
  /// NAME in the same tables are public ratings. The shown code never changes the dictionary after
  /// it is built, and Dictionary supports concurrent readers in that case.
  /// </summary>
  internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionByColumn
    = new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
              {
                {"ABE_XML", DiscretionType.UnspecifiedUsingGeneralRule},
                {"ABSENCECAUSE", DiscretionType.UnspecifiedUsingGeneralRule},
                {"ABSENCECAUSEID", DiscretionType.UnspecifiedUsingGeneralRule},
                {"AbsencesByDebtor.XML", DiscretionType.UnspecifiedUsingGeneralRule},
                {"APPRAISAL", DiscretionType.ConfidentialPersonData},
                {"CASEMANAGER", DiscretionType.Personal},
                {"COUNTRYOFBIRTHISOCODE", DiscretionType.UnspecifiedUsingGeneral},
                {"DECEASEDDATE", DiscretionType.UnspecifiedUsingGeneral},
                {"DOCUMENTPDF", DiscretionType.Attachments},
                {"DOSSIER", DiscretionType.UnspecifiedUsingGeneralRule},
                {"DOSSIERNR", DiscretionType.UnspecifiedUsingGeneralRule},
                {"ELR_LICENSEPLATE", DiscretionType.Confidential},
                {"EMAILPRIVATE", DiscretionType.ContactInfo},
                {"EMAILWORK", DiscretionType.ContactInfo},
                {"EMP_NUMBER", DiscretionType.Confidential},
                {"EmployeeAbsences.PERCENTAGE", DiscretionType.UnspecifiedUsingGeneralRule},
                {"EmployeeAbsencesByEmployee.PERCENTAGE", DiscretionType.UnspecifiedUsingGeneralRule},
                {"EmployeeAbsencesV2ByEmployee.PERCENTAGE", DiscretionType.UnspecifiedUsingGeneralRule},
                {"EMPLOYEENUMBER", DiscretionType.Confidential},
                {"ENDSERVICEREASON", DiscretionType.ConfidentialPersonData},
                {"EPD_VALUE", DiscretionType.SalaryInfo},
                {"FISCALWAGE", DiscretionType.SalaryInfo},
                {"HOURLYWAGE", DiscretionType.SalaryInfo},
                {"IDENTIFICATIONNUMBER", DiscretionType.Administrative},
                {"INCASEOFEMERGENCY", DiscretionType.Personal},
                {"INCASEOFEMERGENCYPHONE", DiscretionType.ContactInfo},
                {"INCASEOFEMERGENCYRELATION", DiscretionType.UnspecifiedUsingGeneral},
                {"JAARLOONBT", DiscretionType.SalaryInfo},
                {"LICENSEPLATE", DiscretionType.Confidential},
                {"NATIONALITYCODE", DiscretionType.UnspecifiedUsingGeneral},
                {"PARTNERPREFIX", DiscretionType.Personal},
                {"PDF", DiscretionType.Attachments},
                {"PERFORMANCEREVIEW", DiscretionType.ConfidentialPersonData},
                {"PLACEOFBIRTH", DiscretionType.UnspecifiedUsingGeneral},
                {"PREFIX", DiscretionType.Personal},
                {"SALARYSTEPVALUE", DiscretionType.SalaryInfo},
                {"SALARYTABLE_SCHAAL_SCALEVALUE", DiscretionType.SalaryInfo},
                {"SALARYTABLE_TREDE_STEPVALUE", DiscretionType.SalaryInfo},
                {"SALARYVALUE", DiscretionType.SalaryInfo},
                {"SCALEVALUE", DiscretionType.SalaryInfo},
                {"STEPVALUE", DiscretionType.SalaryInfo},
                {"TELEPHONEMOBILEPRIVATE", DiscretionType.ContactInfo},
                {"TELEPHONEMOBILEWORK", DiscretionType.ContactInfo},
                {"TELEPHONEOTHER", DiscretionType.ContactInfo},
                {"TELEPHONEPRIVATE", DiscretionType.ContactInfo},
                {"TELEPHONEWORK", DiscretionType.ContactInfo},
                {"TITLE", DiscretionType.UnspecifiedUsingGeneral},
                {"TITLEAFTER", DiscretionType.UnspecifiedUsingGeneral},
                {"Companies.NAME", DiscretionType.Public},
                {"CompanyCurrentAddresses.CITY", DiscretionType.PublicAddress},
                {"CompanyCurrentAddresses.HOUSENUMBER", DiscretionType.PublicAddress},
                {"CompanyCurrentAddresses.HOUSENUMBERADDITION", DiscretionType.PublicAddress},
                {"CompanyCurrentAddresses.POSTALCODE", DiscretionType.PublicAddress},
                {"CompanyCurrentAddresses.STREET", DiscretionType.PublicAddress},
                {"CompanyCurrentAddressesWithAddressType.CITY", DiscretionType.PublicAddress},
                {"CompanyCurrentAddressesWithAddressType.HOUSENUMBER", DiscretionType.PublicAddress},
                {"CompanyCurrentAddressesWithAddressType.HOUSENUMBERADDITION", DiscretionType.PublicAddress},
                {"CompanyCurrentAddressesWithAddressType.POSTALCODE", DiscretionType.PublicAddress},
                {"CompanyCurrentAddressesWithAddressType.STREET", DiscretionType.PublicAddress},
                {"CompanyCurrentBankAccounts.CITY", DiscretionType.PublicAddress},
                {"CompanyCurrentBankAccounts.IBAN", DiscretionType.InternalFinancial},
                {"CompanyCurrentBankAccounts.NAME", DiscretionType.Public},
                {"CompanyCurrentByEmployee.NAME", DiscretionType.Public},
                {"DAS_CITY", DiscretionType.PublicAddress},
                {"DAS_HOUSENUMBER", DiscretionType.PublicAddress},
                {"DAS_HOUSENUMBERADDITION", DiscretionType.PublicAddress},
                {"DAS_POSTALCODE", DiscretionType.PublicAddress},
                {"DAS_STREET", DiscretionType.PublicAddress},
                {"DBT_CITY", DiscretionType.PublicAddress},
                {"DBT_IBAN", DiscretionType.InternalFinancial},
                {"DBT_NAME", DiscretionType.Public},
                {"DebtorAddressesByDebtor.CITY", DiscretionType.PublicAddress},
                {"DebtorAddressesByDebtor.HOUSENUMBER", DiscretionType.PublicAddress},
                {"DebtorAddressesByDebtor.HOUSENUMBERADDITION", DiscretionType.PublicAddress},
                {"DebtorAddressesByDebtor.POSTALCODE", DiscretionType.PublicAddress},
                {"DebtorAddressesByDebtor.STREET", DiscretionType.PublicAddress},
                {"DebtorBankAccountsByDebtor.CITY", DiscretionType.PublicAddress},
                {"DebtorBankAccountsByDebtor.IBAN", DiscretionType.InternalFinancial},
                {"DebtorBankAccountsByDebtor.NAME", DiscretionType.Public},
                {"DebtorById.NAME", DiscretionType.Public},
                {"DebtorCompaniesByDebtor.NAME", DiscretionType.Public},
                {"Debtors.NAME", DiscretionType.Public},
                {"DebtorsByNumber.NAME", DiscretionType.Public},
                {"DTR_NAME", DiscretionType.Public}
              };

}
