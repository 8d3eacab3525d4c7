/*
 * Holds one static, read-only lookup table that assigns a Draritix.Data.DiscretionType category to
 * column identifiers. Most keys are an operation name, a dot and an upper-case column name, such
 * as EmploymentByGUID.HOURCOST, and all of those map to Employment. Three bare column names
 * without a prefix map to CompanyFinancial or PersonName. The static field initializer builds the
 * dictionary once, and callers reach it only through the IReadOnlyDictionary interface, so they
 * can look up entries but cannot add any through that reference.
 */
namespace App.Discretion;

/// <summary>
/// Keys are compared with OrdinalIgnoreCase, so a lookup for addnewemployment.title finds the
/// AddNewEmployment.TITLE entry. Two keys that differ only by case would share one slot, and
/// because the initializer assigns through the indexer, the later one would replace the earlier one
/// without throwing. A key that is not listed throws KeyNotFoundException through the indexer,
/// while TryGetValue returns false. A bare name such as VAT matches only the bare key, not a
/// prefixed form like Operation.VAT.
/// </summary>
internal static class DiscretionCatalog
{
    /// <summary>
    /// Discretion in columns.
    /// </summary>
    internal static readonly System.Collections.Generic.IReadOnlyDictionary<string, Draritix.Data.DiscretionType> DiscretionTypes
        = new System.Collections.Generic.Dictionary<string, Draritix.Data.DiscretionType>(System.StringComparer.OrdinalIgnoreCase)
        {
            ["AddNewEmployment.COMPANYBUSINESSUNITCODE"] = Draritix.Data.DiscretionType.Employment,
            ["AddNewEmployment.COMPANYBUSINESSUNITGUID"] = Draritix.Data.DiscretionType.Employment,
            ["AddNewEmployment.DAILYHOURS"] = Draritix.Data.DiscretionType.Employment,
            ["AddNewEmployment.ENDDATE"] = Draritix.Data.DiscretionType.Employment,
            ["AddNewEmployment.HOURCOST"] = Draritix.Data.DiscretionType.Employment,
            ["AddNewEmployment.ISOVERTIMEALLOWED"] = Draritix.Data.DiscretionType.Employment,
            ["AddNewEmployment.STARTDATE"] = Draritix.Data.DiscretionType.Employment,
            ["AddNewEmployment.TITLE"] = Draritix.Data.DiscretionType.Employment,
            ["DeleteEmployment.DELETEEMPLOYMENTRESULT"] = Draritix.Data.DiscretionType.Employment,
            ["EmploymentByGUID.COMPANYBUSINESSUNITCODE"] = Draritix.Data.DiscretionType.Employment,
            ["EmploymentByGUID.COMPANYBUSINESSUNITGUID"] = Draritix.Data.DiscretionType.Employment,
            ["EmploymentByGUID.DAILYHOURS"] = Draritix.Data.DiscretionType.Employment,
            ["EmploymentByGUID.ENDDATE"] = Draritix.Data.DiscretionType.Employment,
            ["EmploymentByGUID.HOURCOST"] = Draritix.Data.DiscretionType.Employment,
            ["EmploymentByGUID.ISOVERTIMEALLOWED"] = Draritix.Data.DiscretionType.Employment,
            ["EmploymentByGUID.STARTDATE"] = Draritix.Data.DiscretionType.Employment,
            ["EmploymentByGUID.TITLE"] = Draritix.Data.DiscretionType.Employment,
            ["EmploymentsByUserGUID.COMPANYBUSINESSUNITCODE"] = Draritix.Data.DiscretionType.Employment,
            ["EmploymentsByUserGUID.COMPANYBUSINESSUNITGUID"] = Draritix.Data.DiscretionType.Employment,
            ["EmploymentsByUserGUID.DAILYHOURS"] = Draritix.Data.DiscretionType.Employment,
            ["EmploymentsByUserGUID.ENDDATE"] = Draritix.Data.DiscretionType.Employment,
            ["EmploymentsByUserGUID.HOURCOST"] = Draritix.Data.DiscretionType.Employment,
            ["EmploymentsByUserGUID.ISOVERTIMEALLOWED"] = Draritix.Data.DiscretionType.Employment,
            ["EmploymentsByUserGUID.STARTDATE"] = Draritix.Data.DiscretionType.Employment,
            ["EmploymentsByUserGUID.TITLE"] = Draritix.Data.DiscretionType.Employment,
            ["FLATRATE_PRICE"] = Draritix.Data.DiscretionType.CompanyFinancial,
            ["SALUTATION"] = Draritix.Data.DiscretionType.PersonName,
            ["UpdateEmployment.COMPANYBUSINESSUNITCODE"] = Draritix.Data.DiscretionType.Employment,
            ["UpdateEmployment.COMPANYBUSINESSUNITGUID"] = Draritix.Data.DiscretionType.Employment,
            ["UpdateEmployment.DAILYHOURS"] = Draritix.Data.DiscretionType.Employment,
            ["UpdateEmployment.ENDDATE"] = Draritix.Data.DiscretionType.Employment,
            ["UpdateEmployment.HOURCOST"] = Draritix.Data.DiscretionType.Employment,
            ["UpdateEmployment.ISOVERTIMEALLOWED"] = Draritix.Data.DiscretionType.Employment,
            ["UpdateEmployment.STARTDATE"] = Draritix.Data.DiscretionType.Employment,
            ["UpdateEmployment.TITLE"] = Draritix.Data.DiscretionType.Employment,
            ["VAT"] = Draritix.Data.DiscretionType.CompanyFinancial,
        };
}
