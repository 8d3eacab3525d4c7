namespace Draritix.Sql.V1;

/// <summary>
/// Fits the key columns of grouped aggregate rows to their declared types.
/// </summary>
public static class GroupedAggregateKeyTypes
{
    /// <summary>
    /// Fits each key column of the groups to its declared type, or names the column a value will not fit.
    /// </summary>
    /// <remarks>
    /// Values that already have the declared type and empty values are left as they are.
    /// </remarks>
    public static bool TryConvertToDeclaredTypes(GlobalState owner, ExecutionOptions executionOptions, IReadOnlyList<object[]> groups, DatabaseColumn[] groupingColumns, out string? refusedColumn)
    {
        refusedColumn = null;

        // The declared types are resolved once per column rather than once for every group.
        Type[] declaredTypes = new Type[groupingColumns.Length];

        for (int keyIndex = 0; keyIndex < groupingColumns.Length; keyIndex++)
        {
            declaredTypes[keyIndex] = DotnetDataType.GetType(owner, executionOptions, groupingColumns[keyIndex].DotnetDataTypeChecked, false);
        }

        foreach (object?[] group in groups)
        {
            for (int keyIndex = 0; keyIndex < groupingColumns.Length; keyIndex++)
            {
                object? key = group[keyIndex];

                // A null key is left as null; it is not reported as a failed conversion.
                if (key == null || declaredTypes[keyIndex].IsInstanceOfType(key))
                {
                    continue;
                }

                object? converted;

                try
                {
                    converted = DataUtility.ConvertTo(owner, executionOptions, declaredTypes[keyIndex], key);
                }
                catch (Exception)
                {
                    converted = null;
                }

                if (converted == null)
                {
                    refusedColumn = groupingColumns[keyIndex].Name;

                    return false;
                }

                group[keyIndex] = converted;
            }
        }

        return true;
    }
}
