/*
 * Registers a MAX aggregation for one column of a GROUP BY, choosing the evaluation by the
 * column's .NET type name. The type comes from the actual field when the index lies inside the
 * result's fields; otherwise it comes from a fallback type and name supplied by the caller. Each
 * type case stores a ConstantProjectionFunction in aggregationEvaluations under the column index.
 * That function later receives a group of rows, converts each row's value at that index to the
 * chosen type and returns the largest. An unsupported type name raises a ValidationException, and
 * any exception thrown during registration is tagged with the column details before it is
 * rethrown.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Linq;

using Draritix.Basics;

using Draritix.Data;

#pragma warning disable CS0618

namespace Draritix.Sql.V1;

public partial class GroupByIterator : FirehoseResultSet
{
  /// <summary>
  /// index does two jobs: it picks the field to describe, and it picks the slot read from each
  /// grouped row (v[index]). backupDataType and backupColumnName are used only when index is at or
  /// beyond FieldCount.
  /// </summary>
  public void Max(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AggregationMetadata aggregationMetadata, int index, Type backupDataType, string backupColumnName)
  {
    // Both locals are assigned on every path before the try block because the catch handler reads
    // them as diagnostic data.
    string dotnetDataType;
    string columnName;

    // An index inside FieldCount refers to an existing field, so that field's declared type and
    // name take precedence over the backup values. For example, with FieldCount 4, index 2 uses
    // the field while index 4 falls back to backupDataType.
    if (index < FieldCount)
    {
      var column = GetFieldByIndex(owner, executionOptions, index);
      var columnDataType = GetDataTypeChecked(owner, executionOptions, column);

      dotnetDataType = columnDataType.DotnetDataTypeChecked;
      columnName = columnDataType.Name;
    }
    else
    {
      // Beyond the field list, the type name is resolved from the caller's fallback Type. The name
      // is then used only for the error message and the exception data.
      dotnetDataType = GetDataTypeChecked(owner, executionOptions, backupDataType);
      columnName = backupColumnName;
    }

    // The try covers only building and registering the functions. The lambdas run later, when
    // groups are evaluated, so conversion errors or Max errors raised inside them are not tagged
    // by this catch.
    try
    {
      // Every lambda below captures owner, executionOptions and index from this call and ignores
      // the _owner and _executionOptions it is invoked with. Of its own parameters, only group is
      // read.
      switch (dotnetDataType)
      {
        // Enumerable.Max over bool uses the default comparer, where true is greater than false, so
        // a group holding any true yields true. For non-nullable value types like this one,
        // Enumerable.Max throws on an empty group.
        case "boolean":
          aggregationEvaluations.AddSafe(owner, executionOptions, index, (new ConstantProjectionFunction((_owner, _executionOptions, _sqlExecutionStep, n, group, reuseGroup, row, sqlColumnDefinitions, newOutRow, newOutRowFirst, newOutRowSqlColumnDefinitions, newOutRowSecond) => group.Max(v => DataUtility.ConvertToBoolean(owner, executionOptions, v[index]))), aggregationMetadata));
          break;

        // Byte arrays are converted first and the resulting sequence is reduced by Max2, rather
        // than by the selector overload of Max used in the other cases.
        case "byte[]":
          aggregationEvaluations.AddSafe(owner, executionOptions, index, (new ConstantProjectionFunction((_owner, _executionOptions, _sqlExecutionStep, n, group, reuseGroup, row, sqlColumnDefinitions, newOutRow, newOutRowFirst, newOutRowSqlColumnDefinitions, newOutRowSecond) => group.Select(v => DataUtility.ConvertToByteArr(owner, executionOptions, v[index])).Max2()), aggregationMetadata));
          break;

        case "char":
          aggregationEvaluations.AddSafe(owner, executionOptions, index, (new ConstantProjectionFunction((_owner, _executionOptions, _sqlExecutionStep, n, group, reuseGroup, row, sqlColumnDefinitions, newOutRow, newOutRowFirst, newOutRowSqlColumnDefinitions, newOutRowSecond) => group.Max(v => DataUtility.ConvertToChar(owner, executionOptions, v[index]))), aggregationMetadata));
          break;

        // Both type names are read through ConvertToDateTime, so the maximum is computed and
        // returned as a DateTime.
        case "datetime":
        case "datetimeoffset":
          aggregationEvaluations.AddSafe(owner, executionOptions, index, (new ConstantProjectionFunction((_owner, _executionOptions, _sqlExecutionStep, n, group, reuseGroup, row, sqlColumnDefinitions, newOutRow, newOutRowFirst, newOutRowSqlColumnDefinitions, newOutRowSecond) => group.Max(v => DataUtility.ConvertToDateTime(owner, executionOptions, v[index]))), aggregationMetadata));
          break;

        case "decimal":
          aggregationEvaluations.AddSafe(owner, executionOptions, index, (new ConstantProjectionFunction((_owner, _executionOptions, _sqlExecutionStep, n, group, reuseGroup, row, sqlColumnDefinitions, newOutRow, newOutRowFirst, newOutRowSqlColumnDefinitions, newOutRowSecond) => group.Max(v => DataUtility.ConvertToDecimal(owner, executionOptions, v[index]))), aggregationMetadata));
          break;

        case "double":
          aggregationEvaluations.AddSafe(owner, executionOptions, index, (new ConstantProjectionFunction((_owner, _executionOptions, _sqlExecutionStep, n, group, reuseGroup, row, sqlColumnDefinitions, newOutRow, newOutRowFirst, newOutRowSqlColumnDefinitions, newOutRowSecond) => group.Max(v => DataUtility.ConvertToDouble(owner, executionOptions, v[index]))), aggregationMetadata));
          break;

        case "float":
          aggregationEvaluations.AddSafe(owner, executionOptions, index, (new ConstantProjectionFunction((_owner, _executionOptions, _sqlExecutionStep, n, group, reuseGroup, row, sqlColumnDefinitions, newOutRow, newOutRowFirst, newOutRowSqlColumnDefinitions, newOutRowSecond) => group.Max(v => DataUtility.ConvertToFloat(owner, executionOptions, v[index]))), aggregationMetadata));
          break;

        // Guid values are compared with the Guid type's own ordering, so the result follows its
        // component comparison rather than the textual form.
        case "guid":
          aggregationEvaluations.AddSafe(owner, executionOptions, index, (new ConstantProjectionFunction((_owner, _executionOptions, _sqlExecutionStep, n, group, reuseGroup, row, sqlColumnDefinitions, newOutRow, newOutRowFirst, newOutRowSqlColumnDefinitions, newOutRowSecond) => group.Max(v => DataUtility.ConvertToGuid(owner, executionOptions, v[index]))), aggregationMetadata));
          break;

        case "int16":
          aggregationEvaluations.AddSafe(owner, executionOptions, index, (new ConstantProjectionFunction((_owner, _executionOptions, _sqlExecutionStep, n, group, reuseGroup, row, sqlColumnDefinitions, newOutRow, newOutRowFirst, newOutRowSqlColumnDefinitions, newOutRowSecond) => group.Max(v => DataUtility.ConvertToShort(owner, executionOptions, v[index]))), aggregationMetadata));
          break;

        // For example, a group whose values at index convert to 3, 7 and 5 yields 7, returned as
        // an int.
        case "int32":
          aggregationEvaluations.AddSafe(owner, executionOptions, index, (new ConstantProjectionFunction((_owner, _executionOptions, _sqlExecutionStep, n, group, reuseGroup, row, sqlColumnDefinitions, newOutRow, newOutRowFirst, newOutRowSqlColumnDefinitions, newOutRowSecond) => group.Max(v => DataUtility.ConvertToInt32(owner, executionOptions, v[index]))), aggregationMetadata));
          break;

        case "int64":
          aggregationEvaluations.AddSafe(owner, executionOptions, index, (new ConstantProjectionFunction((_owner, _executionOptions, _sqlExecutionStep, n, group, reuseGroup, row, sqlColumnDefinitions, newOutRow, newOutRowFirst, newOutRowSqlColumnDefinitions, newOutRowSecond) => group.Max(v => DataUtility.ConvertToLong(owner, executionOptions, v[index]))), aggregationMetadata));
          break;

        case "uint16":
          aggregationEvaluations.AddSafe(owner, executionOptions, index, (new ConstantProjectionFunction((_owner, _executionOptions, _sqlExecutionStep, n, group, reuseGroup, row, sqlColumnDefinitions, newOutRow, newOutRowFirst, newOutRowSqlColumnDefinitions, newOutRowSecond) => group.Max(v => DataUtility.ConvertToUShort(owner, executionOptions, v[index]))), aggregationMetadata));
          break;

        case "uint32":
          aggregationEvaluations.AddSafe(owner, executionOptions, index, (new ConstantProjectionFunction((_owner, _executionOptions, _sqlExecutionStep, n, group, reuseGroup, row, sqlColumnDefinitions, newOutRow, newOutRowFirst, newOutRowSqlColumnDefinitions, newOutRowSecond) => group.Max(v => DataUtility.ConvertToUInt32(owner, executionOptions, v[index]))), aggregationMetadata));
          break;

        case "uint64":
          aggregationEvaluations.AddSafe(owner, executionOptions, index, (new ConstantProjectionFunction((_owner, _executionOptions, _sqlExecutionStep, n, group, reuseGroup, row, sqlColumnDefinitions, newOutRow, newOutRowFirst, newOutRowSqlColumnDefinitions, newOutRowSecond) => group.Max(v => DataUtility.ConvertToULong(owner, executionOptions, v[index]))), aggregationMetadata));
          break;

        // Signed and unsigned widths each use their own converter, so the result keeps the
        // column's exact numeric type instead of widening to a larger one.
        case "sbyte":
          aggregationEvaluations.AddSafe(owner, executionOptions, index, (new ConstantProjectionFunction((_owner, _executionOptions, _sqlExecutionStep, n, group, reuseGroup, row, sqlColumnDefinitions, newOutRow, newOutRowFirst, newOutRowSqlColumnDefinitions, newOutRowSecond) => group.Max(v => DataUtility.ConvertToSByte(owner, executionOptions, v[index]))), aggregationMetadata));
          break;

        case "byte":
          aggregationEvaluations.AddSafe(owner, executionOptions, index, (new ConstantProjectionFunction((_owner, _executionOptions, _sqlExecutionStep, n, group, reuseGroup, row, sqlColumnDefinitions, newOutRow, newOutRowFirst, newOutRowSqlColumnDefinitions, newOutRowSecond) => group.Max(v => DataUtility.ConvertToByte(owner, executionOptions, v[index]))), aggregationMetadata));
          break;

        // For text, the maximum is decided by SqlTextComparison.Maximum over the converted
        // strings, not by Enumerable.Max's default string ordering.
        case "string":
          aggregationEvaluations.AddSafe(owner, executionOptions, index, (new ConstantProjectionFunction((_owner, _executionOptions, _sqlExecutionStep, n, group, reuseGroup, row, sqlColumnDefinitions, newOutRow, newOutRowFirst, newOutRowSqlColumnDefinitions, newOutRowSecond) => SqlTextComparison.Maximum(group.Select(v => DataBasicUtility.ConvertToString(owner, executionOptions, v[index])))), aggregationMetadata));
          break;

        case "timespan":
          aggregationEvaluations.AddSafe(owner, executionOptions, index, (new ConstantProjectionFunction((_owner, _executionOptions, _sqlExecutionStep, n, group, reuseGroup, row, sqlColumnDefinitions, newOutRow, newOutRowFirst, newOutRowSqlColumnDefinitions, newOutRowSecond) => group.Max(v => DataUtility.ConvertToTimeSpan(owner, executionOptions, v[index]))), aggregationMetadata));
          break;

        // Max over int? skips nulls and returns null when no element has a value, so a null-typed
        // column always aggregates to null, even for an empty group.
        case "null":
          aggregationEvaluations.AddSafe(owner, executionOptions, index, (new ConstantProjectionFunction((_owner, _executionOptions, _sqlExecutionStep, n, group, reuseGroup, row, sqlColumnDefinitions, newOutRow, newOutRowFirst, newOutRowSqlColumnDefinitions, newOutRowSecond) => group.Max(v => (int?)null)), aggregationMetadata));
          break;

        // A type name with no case stops registration here. The message fills the translated
        // template with the type name and the column name.
        default:
          throw new ValidationException(owner, executionOptions, "itgensql006", Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql006_user_message_par2"), dotnetDataType, columnName));
      }
    }
    catch (Exception e)
    {
      // Context is added to the exception's Data dictionary, including for the ValidationException
      // from the default case, so a caller can see which index, type and column were being
      // registered.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-max-index", index);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-max-backup-data-type", backupDataType?.GetReadableName());
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-max-backup-column-name", backupColumnName);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-max-dotnet-data-type", dotnetDataType);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-max-column-name", columnName);

      // A bare throw rethrows the same exception object with its original stack trace, now
      // carrying the added data.
      throw;
    }
  }
}
