/*
 * Registers a MIN aggregate for one column of a grouping result set. The column's .NET type name
 * comes from the column metadata when the index falls within Fields, otherwise from the fallback
 * type. That name picks a lambda that converts each row's value at the index to one CLR type and
 * takes the group's minimum with LINQ. The lambda is stored in aggregatesByIndex keyed by the
 * index. Any failure while choosing or storing it gets the inputs attached to the exception, which
 * is then rethrown.
 */
using System;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V2;

public partial class GroupByIterator : FirehoseResultSet
{
    /// <summary>
    /// Min(&lt;index&gt;).
    ///
    /// Selects the minimum value of the column belonging to the specified index.
    /// </summary>
    /// <param name="backupDataType">When no column is available this type is used.</param>
    /// <param name="backupColumnName">When no column is available this name is used.</param>
    public void Min(GlobalState owner, ExecutionOptions executionOptions, int index, Type backupDataType, String backupColumnName)
    {
        // These locals sit outside the try so the catch block can attach them; the if/else assigns
        // both before the try starts.
        string          dotnetDataType;
        string          columnName;

        // An index at or past Fields.Count has no metadata. For example, with 3 fields, index 3
        // uses backupDataType and backupColumnName.
        if (index < Fields.Count)
        {
            var col = ColumnMetadata(Fields[index].Name);

            // The name is lower-cased so it matches the switch labels whatever its casing; "Int32"
            // becomes "int32".
            dotnetDataType = col.DotnetDataType.ToLower();
            columnName = col.Name;
        }
        else
        {
            // The fallback type is mapped to a type name, but it is not lower-cased here, so it
            // only matches a label if the helper already returns lower case.
            dotnetDataType = DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, backupDataType);
            columnName = backupColumnName;
        }

        try
        {
            GroupAggregator handler;

            // Each case converts k[index] to one concrete type so Enumerable.Min uses that type's
            // ordering. The lambdas ignore their own parameters and capture owner,
            // executionOptions and index from Min.
            switch (dotnetDataType)
            {
                case "boolean":
                    // Booleans order false before true, so a single false anywhere in the group
                    // makes the result false.
                    handler = (_owner, _executionOptions, _sqlExecutionStep, pool, group, distinct, row0, scd, prow0, sArr0, scd0, row) => 
                        group.Min(k => DataUtility.ConvertToBoolean(owner, executionOptions, k[index]));
                    break;

                case "byte[]":
                    handler = (_owner, _executionOptions, _sqlExecutionStep, pool, group, distinct, row0, scd, prow0, sArr0, scd0, row) => 
                        group.Min(k => DataUtility.ConvertToByteArr(owner, executionOptions, k[index]));
                    break;

                case "char":
                    handler = (_owner, _executionOptions, _sqlExecutionStep, pool, group, distinct, row0, scd, prow0, sArr0, scd0, row) => 
                        group.Min(k => DataUtility.ConvertToChar(owner, executionOptions, k[index]));
                    break;

                case "datetime":
                // Both type names share one case, so datetimeoffset values are also converted to
                // DateTime before comparing.
                case "datetimeoffset":
                    handler = (_owner, _executionOptions, _sqlExecutionStep, pool, group, distinct, row0, scd, prow0, sArr0, scd0, row) => 
                        group.Min(k => DataUtility.ConvertToDateTime(owner, executionOptions, k[index]));
                    break;

                case "decimal":
                    handler = (_owner, _executionOptions, _sqlExecutionStep, pool, group, distinct, row0, scd, prow0, sArr0, scd0, row) => 
                        group.Min(k => DataUtility.ConvertToDecimal(owner, executionOptions, k[index]));
                    break;

                case "double":
                    handler = (_owner, _executionOptions, _sqlExecutionStep, pool, group, distinct, row0, scd, prow0, sArr0, scd0, row) => 
                        group.Min(k => DataUtility.ConvertToDouble(owner, executionOptions, k[index]));
                    break;

                case "float":
                    handler = (_owner, _executionOptions, _sqlExecutionStep, pool, group, distinct, row0, scd, prow0, sArr0, scd0, row) => 
                        group.Min(k => DataUtility.ConvertToFloat(owner, executionOptions, k[index]));
                    break;

                case "guid":
                    handler = (_owner, _executionOptions, _sqlExecutionStep, pool, group, distinct, row0, scd, prow0, sArr0, scd0, row) => 
                        group.Min(k => DataUtility.ConvertToGuid(owner, executionOptions, k[index]));
                    break;

                case "int16":
                    handler = (_owner, _executionOptions, _sqlExecutionStep, pool, group, distinct, row0, scd, prow0, sArr0, scd0, row) => 
                        group.Min(k => DataUtility.ConvertToShort(owner, executionOptions, k[index]));
                    break;

                case "int32":
                    handler = (_owner, _executionOptions, _sqlExecutionStep, pool, group, distinct, row0, scd, prow0, sArr0, scd0, row) => 
                        group.Min(k => DataUtility.ConvertToInt32(owner, executionOptions, k[index]));
                    break;

                case "int64":
                    handler = (_owner, _executionOptions, _sqlExecutionStep, pool, group, distinct, row0, scd, prow0, sArr0, scd0, row) => 
                        group.Min(k => DataUtility.ConvertToLong(owner, executionOptions, k[index]));
                    break;

                // sbyte is read through ConvertToSByte, so negative values keep their sign.
                case "sbyte":
                    handler = (_owner, _executionOptions, _sqlExecutionStep, pool, group, distinct, row0, scd, prow0, sArr0, scd0, row) => 
                        group.Min(k => DataUtility.ConvertToSByte(owner, executionOptions, k[index]));
                    break;

                // byte is unsigned, so values range from 0 to 255 and the smallest possible
                // minimum is 0.
                case "byte":
                    handler = (_owner, _executionOptions, _sqlExecutionStep, pool, group, distinct, row0, scd, prow0, sArr0, scd0, row) => 
                        group.Min(k => DataUtility.ConvertToByte(owner, executionOptions, k[index]));
                    break;

                case "string":
                    // Enumerable.Min on strings uses Comparer<string>.Default, which is
                    // culture-sensitive, and it skips null strings.
                    handler = (_owner, _executionOptions, _sqlExecutionStep, pool, group, distinct, row0, scd, prow0, sArr0, scd0, row) => 
                        group.Min(k => DataBasicUtility.ConvertToString(owner, executionOptions, k[index]));
                    break;

                case "timespan":
                    handler = (_owner, _executionOptions, _sqlExecutionStep, pool, group, distinct, row0, scd, prow0, sArr0, scd0, row) => 
                        group.Min(k => DataUtility.ConvertToTimeSpan(owner, executionOptions, k[index], null));
                    break;

                case "null":
                    // Every row maps to a null int?. Enumerable.Min over nullable ints returns
                    // null when all values are null, and also for an empty group, so this
                    // aggregate always yields null.
                    handler = (_owner, _executionOptions, _sqlExecutionStep, pool, group, distinct, row0, scd, prow0, sArr0, scd0, row) =>
                        group.Min(k => (int?)null);
                    break;

                default:
                    // Any type name without a case ends here. The translated message is formatted
                    // with the unmatched type name and the column name.
                    throw new ValidationException
                        (owner, executionOptions,
                         "itgensql007", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql007_user_message_par2"), dotnetDataType, columnName));
            }

            // Storing happens inside the try, so a failure here also gets the context data below.
            aggregatesByIndex.AddSafe(owner, executionOptions, index, handler);
        }
        catch (Exception e)
        {
            // Context is written under fixed keys on the exception's Data. The null-conditional on
            // backupDataType avoids a second exception when no fallback type was given.
            e.Data.AddOrKeepUntyped(owner, executionOptions,"draritix-group-by-min-index", index);
            e.Data.AddOrKeepUntyped(owner, executionOptions,"draritix-group-by-min-backup-data-type", backupDataType?.Name);
            e.Data.AddOrKeepUntyped(owner, executionOptions,"draritix-group-by-min-backup-column-name", backupColumnName);
            e.Data.AddOrKeepUntyped(owner, executionOptions,"draritix-group-by-min-dotnet-data-type", dotnetDataType);
            e.Data.AddOrKeepUntyped(owner, executionOptions,"draritix-group-by-min-column-name", columnName);

            // A bare throw rethrows the same exception with its original stack trace.
            throw;
        }
    }
}
