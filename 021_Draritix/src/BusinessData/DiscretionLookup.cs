using System;
using System.Collections.Generic;
using Draritix.Data;

namespace BusinessData;

/// <summary>
/// Keys are either "Source.column" or bare column names. A lookup matches only the exact string
/// apart from letter case.
/// </summary>
internal static class DiscretionLookup
{
    /// <summary>
    /// Because of OrdinalIgnoreCase, "employees.DEPARTMENT_NAME" finds the
    /// Employees.department_name entry. Underscores are not normalized, which is why
    /// "resource_name" and "resourceName" are separate keys. The initializer calls Add, so two keys
    /// that differ only in case throw when the class is first used. Columns that are not listed
    /// have no entry.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> ColumnDiscretionTypes =
        new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
        {
            { "BasicEmployeeById.department_name", DiscretionType.Department },
            { "BasicEmployees.department_branchName", DiscretionType.Department },
            { "BasicEmployees.department_name", DiscretionType.Department },
            { "contactPerson_salutation", DiscretionType.Other },
            { "ContactPersonById.salutation", DiscretionType.Other },
            { "ContactPersons.salutation", DiscretionType.Other },
            { "discount", DiscretionType.Money },
            { "EmployeeById.dateOfEmployment", DiscretionType.Department },
            { "EmployeeById.department_name", DiscretionType.Department },
            { "EmployeeById.function", DiscretionType.Department },
            { "EmployeeCustomAttributeValuesByEmployeeId.dateOfEmployment", DiscretionType.Department },
            { "EmployeeCustomAttributeValuesByEmployeeId.department_name", DiscretionType.Department },
            { "EmployeeCustomAttributeValuesByEmployeeId.function", DiscretionType.Department },
            { "EmployeeDivisionsById.dateOfEmployment", DiscretionType.Department },
            { "EmployeeDivisionsById.department_name", DiscretionType.Department },
            { "EmployeeDivisionsById.function", DiscretionType.Department },
            { "EmployeeHourTypePricesByEmployeeId.dateOfEmployment", DiscretionType.Department },
            { "EmployeeHourTypePricesByEmployeeId.department_name", DiscretionType.Department },
            { "EmployeeHourTypePricesByEmployeeId.function", DiscretionType.Department },
            { "Employees.dateOfEmployment", DiscretionType.Department },
            { "Employees.department_branchName", DiscretionType.Department },
            { "Employees.department_name", DiscretionType.Department },
            { "Employees.functionTitle", DiscretionType.Department },
            { "message", DiscretionType.Free },
            { "PendingApprovalsAssignedToMe.costExcludingVat", DiscretionType.Money },
            { "PendingApprovalsAssignedToMe.costIncludingVat", DiscretionType.Money },
            { "quotation_salutationText", DiscretionType.Other },
            { "resource_name", DiscretionType.Other },
            { "resourceName", DiscretionType.Other },
            { "salutationText", DiscretionType.Other },
            { "Projects.information", DiscretionType.Free },
        };
}
