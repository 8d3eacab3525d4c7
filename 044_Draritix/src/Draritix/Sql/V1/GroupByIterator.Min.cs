/*
 * Registers a MIN aggregate for one column of a grouped result set. Min first works out the
 * column's .NET type name and display name: it uses the live field when index is below FieldCount,
 * and otherwise the supplied backup type and column name. It then picks a delegate that converts
 * the value at index in every row of a group to that type and returns the smallest one. The
 * delegate is stored in aggregationEvaluations under index, together with the aggregation
 * metadata, and only runs later when a group's rows are passed to it. A type name with no case
 * raises a validation exception. Any exception thrown while the delegate is being chosen or stored
 * is tagged with the inputs and then rethrown.
 */
using System;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V1;

namespace Draritix.Sql.V1;

public partial class GroupByIterator: FirehoseResultSet
{
    /// <summary>
    /// Builds and registers the MIN evaluator for the column at index. backupDataType and
    /// backupColumnName are read only when index is not below FieldCount, and they are also copied
    /// into exception data on failure.
    /// </summary>
    public void Min(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AggregationMetadata aggregationMetadata,
        int index,
        Type backupDataType,
        string backupColumnName
    )
    {
        // Both variables are assigned on every path before the try. If GetFieldByIndex or
        // GetDataTypeChecked throws, that happens before the try, so those errors carry none of
        // the diagnostic data added below.
        string dotnetDataType;
        string columnName;

        // Example: with FieldCount 3, indexes 0 to 2 read the type and name from the existing
        // field, while index 3 falls to the backup type and backup column name.
        if (index < FieldCount)
        {
            var column = GetFieldByIndex(owner, executionOptions, index);
            // This call uses the overload that takes a field, which returns an object carrying
            // both the checked type name and the column name. That is unlike the Type overload
            // below, which returns only the name.
            var dataTypeChecked =
                GetDataTypeChecked(owner, executionOptions, column);

            dotnetDataType = dataTypeChecked.DotnetDataTypeChecked;
            columnName = dataTypeChecked.Name;
        }
        else
        {
            // Uses the private Type overload below, which throws if backupDataType is null.
            // Because this runs outside the try, that error is not tagged with the min-specific
            // data.
            dotnetDataType =
                GetDataTypeChecked(owner, executionOptions, backupDataType);

            columnName = backupColumnName;
        }

        // Only choosing and storing the delegate is covered here. Conversion or comparison errors
        // raised when the delegate later runs on a group happen outside this handler.
        try
        {
            // Every lambda takes the delegate's twelve parameters but reads only
            // groupBySparseArrays. owner, executionOptions and index are captured from this call,
            // so each evaluation uses the values given at registration, not the underscore-named
            // arguments.
            ConstantProjectionFunction minDelegator;

            // The case labels must match the exact lowercase names that the type lookup returns.
            // Any other name, including a type that is valid elsewhere, reaches the default branch
            // and is rejected.
            switch (dotnetDataType)
            {
                // Comparer<bool>.Default orders false before true, so a group with at least one
                // false row yields false. Like the other non-nullable cases, Enumerable.Min throws
                // InvalidOperationException if a group has no rows.
                case "boolean":
                    minDelegator =
                        (
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _pool,
                            groupBySparseArrays,
                            _continue,
                            _left,
                            _mappingLeft,
                            _right,
                            _newLeft,
                            _mappingRight,
                            _newRight
                        ) => groupBySparseArrays.Min(
                            v => DataUtility.ConvertToBoolean(owner, executionOptions, v[index])
                        );
                    break;
                // byte[] does not implement IComparable, so Enumerable.Min could not compare the
                // values. The converted arrays are projected first and the minimum is taken by
                // Min2 instead.
                case "byte[]":
                    minDelegator =
                        (
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _pool,
                            groupBySparseArrays,
                            _continue,
                            _left,
                            _mappingLeft,
                            _right,
                            _newLeft,
                            _mappingRight,
                            _newRight
                        ) => groupBySparseArrays.Select(
                            v => DataUtility.ConvertToByteArr(owner, executionOptions, v[index])).Min2();
                    break;
                // Chars compare by their numeric code value. Example: for 'a' (97) and 'B' (66)
                // the minimum is 'B', so uppercase letters sort before lowercase ones.
                case "char":
                    minDelegator =
                        (
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _pool,
                            groupBySparseArrays,
                            _continue,
                            _left,
                            _mappingLeft,
                            _right,
                            _newLeft,
                            _mappingRight,
                            _newRight
                        ) => groupBySparseArrays.Min(
                            v => DataUtility.ConvertToChar(owner, executionOptions, v[index]));
                    break;
                // Both names fall through to one delegate, so date-time-offset columns are also
                // converted with ConvertToDateTime and compared as DateTime values.
                case "datetime":
                case "datetimeoffset":
                    minDelegator =
                        (
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _pool,
                            groupBySparseArrays,
                            _continue,
                            _left,
                            _mappingLeft,
                            _right,
                            _newLeft,
                            _mappingRight,
                            _newRight
                        ) => groupBySparseArrays.Min(
                            v => DataUtility.ConvertToDateTime(owner, executionOptions, v[index]));
                    break;
                // Uses the decimal overload of Enumerable.Min, which compares exact decimal values
                // without floating-point rounding.
                case "decimal":
                    minDelegator =
                        (
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _pool,
                            groupBySparseArrays,
                            _continue,
                            _left,
                            _mappingLeft,
                            _right,
                            _newLeft,
                            _mappingRight,
                            _newRight
                        ) => groupBySparseArrays.Min(
                            v => DataUtility.ConvertToDecimal(owner, executionOptions, v[index]));
                    break;
                // For doubles, Enumerable.Min treats NaN as smaller than every number, so a single
                // NaN in a group makes the result NaN.
                case "double":
                    minDelegator =
                        (
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _pool,
                            groupBySparseArrays,
                            _continue,
                            _left,
                            _mappingLeft,
                            _right,
                            _newLeft,
                            _mappingRight,
                            _newRight
                        ) => groupBySparseArrays.Min(
                            v => DataUtility.ConvertToDouble(owner, executionOptions, v[index]));
                    break;
                // Same NaN rule as the double case: any NaN among the converted floats becomes the
                // minimum.
                case "float":
                    minDelegator =
                        (
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _pool,
                            groupBySparseArrays,
                            _continue,
                            _left,
                            _mappingLeft,
                            _right,
                            _newLeft,
                            _mappingRight,
                            _newRight
                        ) => groupBySparseArrays.Min(
                            v => DataUtility.ConvertToFloat(owner, executionOptions, v[index]));
                    break;

                // Guids are ordered by Guid.CompareTo through the default comparer. That ordering
                // need not match the order of their string forms.
                case "guid":
                    minDelegator =
                        (
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _pool,
                            groupBySparseArrays,
                            _continue,
                            _left,
                            _mappingLeft,
                            _right,
                            _newLeft,
                            _mappingRight,
                            _newRight
                        ) => groupBySparseArrays.Min(
                            v => DataUtility.ConvertToGuid(owner, executionOptions, v[index]));
                    break;
                // The integer cases differ only in their converter, with one per width and sign.
                // int32 and int64 use the dedicated Enumerable.Min overloads, while int16, the
                // unsigned types, sbyte and byte go through the generic selector overload with the
                // default comparer.
                case "int16":
                    minDelegator =
                        (
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _pool,
                            groupBySparseArrays,
                            _continue,
                            _left,
                            _mappingLeft,
                            _right,
                            _newLeft,
                            _mappingRight,
                            _newRight
                        ) => groupBySparseArrays.Min(
                            v => DataUtility.ConvertToShort(owner, executionOptions, v[index]));
                    break;
                case "int32":
                    minDelegator =
                        (
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _pool,
                            groupBySparseArrays,
                            _continue,
                            _left,
                            _mappingLeft,
                            _right,
                            _newLeft,
                            _mappingRight,
                            _newRight
                        ) => groupBySparseArrays.Min(
                            v => DataUtility.ConvertToInt32(owner, executionOptions, v[index]));
                    break;
                // Converting to long keeps the full 64-bit range. Choosing a narrower converter
                // here would depend on that converter's overflow handling.
                case "int64":
                    minDelegator =
                        (
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _pool,
                            groupBySparseArrays,
                            _continue,
                            _left,
                            _mappingLeft,
                            _right,
                            _newLeft,
                            _mappingRight,
                            _newRight
                        ) => groupBySparseArrays.Min(
                            v => DataUtility.ConvertToLong(owner, executionOptions, v[index]));
                    break;
                case "uint16":
                    minDelegator =
                        (
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _pool,
                            groupBySparseArrays,
                            _continue,
                            _left,
                            _mappingLeft,
                            _right,
                            _newLeft,
                            _mappingRight,
                            _newRight
                        ) => groupBySparseArrays.Min(
                            v => DataUtility.ConvertToUShort(owner, executionOptions, v[index]));
                    break;
                case "uint32":
                    minDelegator =
                        (
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _pool,
                            groupBySparseArrays,
                            _continue,
                            _left,
                            _mappingLeft,
                            _right,
                            _newLeft,
                            _mappingRight,
                            _newRight
                        ) => groupBySparseArrays.Min(
                            v => DataUtility.ConvertToUInt32(owner, executionOptions, v[index]));
                    break;
                // uint64 values are compared as unsigned. Example: 18446744073709551615 is the
                // largest value, not -1.
                case "uint64":
                    minDelegator =
                        (
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _pool,
                            groupBySparseArrays,
                            _continue,
                            _left,
                            _mappingLeft,
                            _right,
                            _newLeft,
                            _mappingRight,
                            _newRight
                        ) => groupBySparseArrays.Min(
                            v => DataUtility.ConvertToULong(owner, executionOptions, v[index]));
                    break;
                case "sbyte":
                    minDelegator =
                        (
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _pool,
                            groupBySparseArrays,
                            _continue,
                            _left,
                            _mappingLeft,
                            _right,
                            _newLeft,
                            _mappingRight,
                            _newRight
                        ) => groupBySparseArrays.Min(
                            v => DataUtility.ConvertToSByte(owner, executionOptions, v[index]));
                    break;
                // byte (a single unsigned value) is a separate case from byte[] above, which
                // compares whole arrays through Min2.
                case "byte":
                    minDelegator =
                        (
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _pool,
                            groupBySparseArrays,
                            _continue,
                            _left,
                            _mappingLeft,
                            _right,
                            _newLeft,
                            _mappingRight,
                            _newRight
                        ) => groupBySparseArrays.Min(
                            v => DataUtility.ConvertToByte(owner, executionOptions, v[index]));
                    break;
                // Strings are not compared with Enumerable.Min, which would use the default
                // culture comparer. The converted values are handed to SqlTextComparison.Minimum,
                // so string ordering follows that helper.
                case "string":
                    minDelegator =
                        (
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _pool,
                            groupBySparseArrays,
                            _continue,
                            _left,
                            _mappingLeft,
                            _right,
                            _newLeft,
                            _mappingRight,
                            _newRight
                        ) => SqlTextComparison.Minimum(groupBySparseArrays.Select(
                                v => DataBasicUtility.ConvertToString(owner, executionOptions, v[index])))
                            ;
                    break;
                // The timespan converter takes a fourth argument, and null is passed for it here.
                case "timespan":
                    minDelegator =
                        (
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _pool,
                            groupBySparseArrays,
                            _continue,
                            _left,
                            _mappingLeft,
                            _right,
                            _newLeft,
                            _mappingRight,
                            _newRight
                        ) => groupBySparseArrays.Min(
                            v => DataUtility.ConvertToTimeSpan(owner, executionOptions, v[index], null));
                    break;
                // The selector ignores the row and yields a null int?, and the nullable Min
                // overload returns null. So a column typed as null always aggregates to null,
                // never reads v[index], and does not throw on an empty group.
                case "null":
                    minDelegator =
                        (
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _pool,
                            groupBySparseArrays,
                            _continue,
                            _left,
                            _mappingLeft,
                            _right,
                            _newLeft,
                            _mappingRight,
                            _newRight
                        ) => groupBySparseArrays.Min(
                            v => default(int?));
                    break;
                // A type name with no case stops registration with code itgensql007. The
                // translated message is formatted with the type name and the column name, and
                // because this throw is inside the try it also gets the tagged data.
                default:
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgensql007",
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_sql007_user_message_par2"), dotnetDataType, columnName));
            }

            // The entry is stored under index, so the aggregate for that position is looked up by
            // index when groups are evaluated.
            aggregationEvaluations.AddSafe(owner, executionOptions, index, (
                    minDelegator,
                    aggregationMetadata));
        }
        catch (Exception minException)
        {
            // Each key carries a prefix for this aggregate, so data added by other aggregates or
            // outer layers on the same exception uses different names.
            minException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-min-index", index);
            minException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-min-backup-data-type", backupDataType?.GetReadableName());
            minException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-min-backup-column-name", backupColumnName);
            minException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-min-dotnet-data-type", dotnetDataType);
            minException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-min-column-name", columnName);

            // A bare throw rethrows the same exception object with its original stack trace and
            // the data added above.
            throw;
        }
    }

    /// <summary>
    /// Maps a Type to the type name used by the switch in Min. A null type fails at once with a
    /// system exception rather than producing an unknown name.
    /// </summary>
    private static string GetDataTypeChecked(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Type backupDataType)
    {
        // A null backup type can only come from a caller that also passed an index at or past
        // FieldCount. It is reported as code itgensql898.
        if (backupDataType == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgensql898",
                "Missing backup data type.");
        }

        // The returned name goes straight into the switch in Min, so an unknown type surfaces
        // there as the itgensql007 validation error.
        var dotnetDataType =
            DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, backupDataType);
        return dotnetDataType;
    }
}
