/*
 * Classifies data columns into discretion categories through one static, read-only table. Each key
 * names a column, either as a source name and a dot before the column or as a bare column name.
 * Each key maps to one DiscretionType: Employment, PersonAttribute, CompanyFinancial or FreeText.
 * The table is built once, when the class is first used, and the class holds no other state.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace BusinessData;

internal static class DiscretionLookup
{
    /// <summary>
    /// Keys compare with OrdinalIgnoreCase, so "employees.DEPARTMENT_NAME" finds the same entry as
    /// "Employees.department_name". The initializer calls Add for each pair, so a repeated key,
    /// even one that differs only in letter case, throws when the class is initialized. A qualified
    /// key and a bare key are separate entries, so looking up "Projects.message" does not match the
    /// bare "message" key.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> ColumnDiscretionTypes =
        new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
        {
            { "BasicEmployeeById.department_name", DiscretionType.Employment },
            { "BasicEmployees.department_branchName", DiscretionType.Employment },
            { "BasicEmployees.department_name", DiscretionType.Employment },
            { "contactPerson_salutation", DiscretionType.PersonAttribute },
            { "ContactPersonById.salutation", DiscretionType.PersonAttribute },
            { "ContactPersons.salutation", DiscretionType.PersonAttribute },
            { "discount", DiscretionType.CompanyFinancial },
            { "EmployeeById.dateOfEmployment", DiscretionType.Employment },
            { "EmployeeById.department_name", DiscretionType.Employment },
            { "EmployeeById.function", DiscretionType.Employment },
            { "EmployeeCustomAttributeValuesByEmployeeId.dateOfEmployment", DiscretionType.Employment },
            { "EmployeeCustomAttributeValuesByEmployeeId.department_name", DiscretionType.Employment },
            { "EmployeeCustomAttributeValuesByEmployeeId.function", DiscretionType.Employment },
            { "EmployeeDivisionsById.dateOfEmployment", DiscretionType.Employment },
            { "EmployeeDivisionsById.department_name", DiscretionType.Employment },
            { "EmployeeDivisionsById.function", DiscretionType.Employment },
            { "EmployeeHourTypePricesByEmployeeId.dateOfEmployment", DiscretionType.Employment },
            { "EmployeeHourTypePricesByEmployeeId.department_name", DiscretionType.Employment },
            { "EmployeeHourTypePricesByEmployeeId.function", DiscretionType.Employment },
            { "Employees.dateOfEmployment", DiscretionType.Employment },
            { "Employees.department_branchName", DiscretionType.Employment },
            { "Employees.department_name", DiscretionType.Employment },
            { "Employees.functionTitle", DiscretionType.Employment },
            { "message", DiscretionType.FreeText },
            { "PendingApprovalsAssignedToMe.costExcludingVat", DiscretionType.CompanyFinancial },
            { "PendingApprovalsAssignedToMe.costIncludingVat", DiscretionType.CompanyFinancial },
            { "quotation_salutationText", DiscretionType.PersonAttribute },
            { "resource_name", DiscretionType.PersonAttribute },
            { "resourceName", DiscretionType.PersonAttribute },
            { "salutationText", DiscretionType.PersonAttribute },
            { "Projects.information", DiscretionType.FreeText },
        };
}
