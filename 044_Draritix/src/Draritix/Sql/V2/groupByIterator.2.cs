/*
 * Registers a "last value" aggregate for one column of a grouped result set. The column's .NET
 * type name comes from field metadata when the index names a field, and from the supplied backup
 * type and column name otherwise. That type name selects a delegate which takes the last row of a
 * group, optionally skipping rows that are null at the index, and converts its value to that type.
 * The delegate is stored in aggregatesByIndex under the index, and each delegate receives the
 * group as an argument. Any failure gets the index, types and column name attached to the
 * exception's Data before it is rethrown.
 */
using System;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

using static Draritix.Basics.StringifyFormat;


namespace Draritix.Sql.V2
{
  partial class GroupByIterator : FirehoseResultSet
  {
#pragma warning disable S125
#pragma warning disable S138
    /// <summary>
    /// Computes the last value for a group.
    /// Argument can be specified either by index or by explicit backup data type and columns name so it is computed also for summary rows (grouping sets using rollup).
    /// </summary>
    /// <param name="index">Index of the data for the aggregate.</param>
    /// <param name="backupDataType">Explicit .NET type when index is out of range.</param>
    /// <param name="backupColumnName">Explicit column name when index is out of range.</param>
    /// <param name="includeNull">Includes null in computation.</param>
    public void Last(GlobalState owner, ExecutionOptions executionOptions, int index, Type backupDataType, string backupColumnName, bool includeNull)
    {
      // With includeNull false, rows whose value at index is null are skipped, so LastOrDefault
      // finds the last non-null value; with it true, the final row always wins. Example: values
      // [5, 7, null] give 7 when nulls are excluded and null when included.
      Func<ISparseArray, bool> filter =
        includeNull
          ? c => true
          : c => c[index] != null;

      // Declared before the try so the catch block can record whatever was resolved.
      string dotnetDataType;
      string columnName;

      // An index at or past Fields.Count has no field, as with summary rows of a rollup, so
      // metadata cannot be looked up.
      if (index < Fields.Count)
      {
        DatabaseColumn databaseColumn = ColumnMetadata(Fields[index].Name);

        // Lowercased so it matches the lowercase case labels below, such as "int32".
        dotnetDataType = databaseColumn.DotnetDataType.ToLower();
        columnName = databaseColumn.Name;
      }
      else
      {
        // No metadata; use the explicit backup data type and column name.
        dotnetDataType = Data.DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, backupDataType);
        columnName = backupColumnName;
      }

      try
      {
        GroupAggregator computeDelegate;

        // Each case picks the converter for the resolved type; every delegate reads
        // group.LastOrDefault(filter)?[index], which is null for an empty group or when no row
        // passes the filter, and hands that null to the converter.
        switch (dotnetDataType)
        {
          case "boolean":
            computeDelegate = (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) => DataUtility.ConvertToBoolean(owner, executionOptions, group.LastOrDefault(filter)?[index]);
            break;
          case "byte[]":
            computeDelegate = (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) => DataUtility.ConvertToByteArr(owner, executionOptions, group.LastOrDefault(filter)?[index]);
            break;
          case "char":
            computeDelegate = (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) => DataUtility.ConvertToChar(owner, executionOptions, group.LastOrDefault(filter)?[index]);
            break;
          case "datetime":
          // Both date types share the DateTime converter.
          case "datetimeoffset":
            computeDelegate = (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) => DataUtility.ConvertToDateTime(owner, executionOptions, group.LastOrDefault(filter)?[index]);
            break;
          case "decimal":
            computeDelegate = (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) => DataUtility.ConvertToDecimal(owner, executionOptions, group.LastOrDefault(filter)?[index]);
            break;
          case "double":
            computeDelegate = (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) => DataUtility.ConvertToDouble(owner, executionOptions, group.LastOrDefault(filter)?[index]);
            break;
          case "float":
            computeDelegate = (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) => DataUtility.ConvertToFloat(owner, executionOptions, group.LastOrDefault(filter)?[index]);
            break;
          case "guid":
            computeDelegate = (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) => DataUtility.ConvertToGuid(owner, executionOptions, group.LastOrDefault(filter)?[index]);
            break;
          case "int16":
            computeDelegate = (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) => DataUtility.ConvertToShort(owner, executionOptions, group.LastOrDefault(filter)?[index]);
            break;
          case "int32":
            computeDelegate = (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) => DataUtility.ConvertToInt32(owner, executionOptions, group.LastOrDefault(filter)?[index]);
            break;
          case "int64":
            computeDelegate = (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) => DataUtility.ConvertToLong(owner, executionOptions, group.LastOrDefault(filter)?[index]);
            break;
          // sbyte is converted to a signed byte, keeping null as null.
          case "sbyte":
            computeDelegate = (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) => DataUtility.ConvertToSByte(owner, executionOptions, group.LastOrDefault(filter)?[index]);
            break;
          case "byte":
            computeDelegate = (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) => DataUtility.ConvertToByte(owner, executionOptions, group.LastOrDefault(filter)?[index]);
            break;
          // Strings use DataBasicUtility rather than DataUtility.
          case "string":
            computeDelegate = (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) => DataBasicUtility.ConvertToString(owner, executionOptions, group.LastOrDefault(filter)?[index]);
            break;
          case "timespan":
            computeDelegate = (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) => DataUtility.ConvertToTimeSpan(owner, executionOptions, group.LastOrDefault(filter)?[index]);
            break;
          // A "null" type returns the raw value with no conversion.
          case "null":
            computeDelegate = (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) => group.LastOrDefault(filter)?[index];
            break;
          // Any unsupported type raises a ValidationException naming the type and column; because
          // it is thrown inside the try, the catch block also adds the diagnostic data to it.
          default:
            throw new ValidationException(owner,
                                          executionOptions,
                                          "itgensql175",
                                          FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql175_user_message_par2"), dotnetDataType, columnName));
        }

        // Keyed by index, so the aggregate is tied to the result column it fills.
        aggregatesByIndex.AddSafe(owner, executionOptions, index, computeDelegate);

      }
      #pragma warning restore S138
      #pragma warning restore S125
      catch (Exception e)
      {
        // Attaches the diagnostic values under their keys as they stand; the backup type is
        // recorded by name and is null when no backup type was given.
        e.Data
         .AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-first-index", index)
         .AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-first-backup-data-type", backupDataType?.Name)
         .AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-first-backup-column-name", backupColumnName)
         .AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-first-dotnet-data-type", dotnetDataType)
         .AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-first-column-name", columnName);

        // A bare throw keeps the original exception and its stack trace.
        throw;
      }
    }
  }
}
