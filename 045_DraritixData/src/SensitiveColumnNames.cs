using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
/// The sensitivity assessments of column names: the discretion type of the contents of a column with such a name,
/// whatever the table, such as amounts, registration numbers and free texts of organizations. Names compare without
/// regard to case.
/// </summary>
public static class SensitiveColumnNames
{
    /// <summary>
    /// Discretion type per column name.
    /// </summary>
    public static IReadOnlyDictionary<string, DiscretionType> Types => CustomerServiceUtility.FieldsWithPersonalDataOfOrganization;
}
