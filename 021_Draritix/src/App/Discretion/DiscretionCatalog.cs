namespace App.Discretion;

/// <summary>
/// Keys compare ignoring case, so "vat" and "VAT" are one entry. Because the initializer uses the
/// indexer, a repeated key silently replaces the earlier value instead of throwing.
/// </summary>
internal static class DiscretionCatalog
{
    /// <summary>
    /// Discretion in columns.
    /// </summary>
    internal static readonly System.Collections.Generic.IReadOnlyDictionary<string, Draritix.Data.DiscretionType> DiscretionTypes
        = new System.Collections.Generic.Dictionary<string, Draritix.Data.DiscretionType>(System.StringComparer.OrdinalIgnoreCase)
        {
            ["AddNewEmployment.COMPANYBUSINESSUNITCODE"] = Draritix.Data.DiscretionType.WonLocation,
            ["AddNewEmployment.COMPANYBUSINESSUNITGUID"] = Draritix.Data.DiscretionType.WonLocation,
            ["AddNewEmployment.DAILYHOURS"] = Draritix.Data.DiscretionType.WonLocation,
            ["AddNewEmployment.ENDDATE"] = Draritix.Data.DiscretionType.WonLocation,
            ["AddNewEmployment.HOURCOST"] = Draritix.Data.DiscretionType.WonLocation,
            ["AddNewEmployment.ISOVERTIMEALLOWED"] = Draritix.Data.DiscretionType.WonLocation,
            ["AddNewEmployment.STARTDATE"] = Draritix.Data.DiscretionType.WonLocation,
            ["AddNewEmployment.TITLE"] = Draritix.Data.DiscretionType.WonLocation,
            ["DeleteEmployment.DELETEEMPLOYMENTRESULT"] = Draritix.Data.DiscretionType.WonLocation,
            ["EmploymentByGUID.COMPANYBUSINESSUNITCODE"] = Draritix.Data.DiscretionType.WonLocation,
            ["EmploymentByGUID.COMPANYBUSINESSUNITGUID"] = Draritix.Data.DiscretionType.WonLocation,
            ["EmploymentByGUID.DAILYHOURS"] = Draritix.Data.DiscretionType.WonLocation,
            ["EmploymentByGUID.ENDDATE"] = Draritix.Data.DiscretionType.WonLocation,
            ["EmploymentByGUID.HOURCOST"] = Draritix.Data.DiscretionType.WonLocation,
            ["EmploymentByGUID.ISOVERTIMEALLOWED"] = Draritix.Data.DiscretionType.WonLocation,
            ["EmploymentByGUID.STARTDATE"] = Draritix.Data.DiscretionType.WonLocation,
            ["EmploymentByGUID.TITLE"] = Draritix.Data.DiscretionType.WonLocation,
            ["EmploymentsByUserGUID.COMPANYBUSINESSUNITCODE"] = Draritix.Data.DiscretionType.WonLocation,
            ["EmploymentsByUserGUID.COMPANYBUSINESSUNITGUID"] = Draritix.Data.DiscretionType.WonLocation,
            ["EmploymentsByUserGUID.DAILYHOURS"] = Draritix.Data.DiscretionType.WonLocation,
            ["EmploymentsByUserGUID.ENDDATE"] = Draritix.Data.DiscretionType.WonLocation,
            ["EmploymentsByUserGUID.HOURCOST"] = Draritix.Data.DiscretionType.WonLocation,
            ["EmploymentsByUserGUID.ISOVERTIMEALLOWED"] = Draritix.Data.DiscretionType.WonLocation,
            ["EmploymentsByUserGUID.STARTDATE"] = Draritix.Data.DiscretionType.WonLocation,
            ["EmploymentsByUserGUID.TITLE"] = Draritix.Data.DiscretionType.WonLocation,
            ["FLATRATE_PRICE"] = Draritix.Data.DiscretionType.ConfidentialCompanyFinancial,
            ["SALUTATION"] = Draritix.Data.DiscretionType.PersonalName,
            ["UpdateEmployment.COMPANYBUSINESSUNITCODE"] = Draritix.Data.DiscretionType.WonLocation,
            ["UpdateEmployment.COMPANYBUSINESSUNITGUID"] = Draritix.Data.DiscretionType.WonLocation,
            ["UpdateEmployment.DAILYHOURS"] = Draritix.Data.DiscretionType.WonLocation,
            ["UpdateEmployment.ENDDATE"] = Draritix.Data.DiscretionType.WonLocation,
            ["UpdateEmployment.HOURCOST"] = Draritix.Data.DiscretionType.WonLocation,
            ["UpdateEmployment.ISOVERTIMEALLOWED"] = Draritix.Data.DiscretionType.WonLocation,
            ["UpdateEmployment.STARTDATE"] = Draritix.Data.DiscretionType.WonLocation,
            ["UpdateEmployment.TITLE"] = Draritix.Data.DiscretionType.WonLocation,
            ["VAT"] = Draritix.Data.DiscretionType.ConfidentialCompanyFinancial,
        };
}
