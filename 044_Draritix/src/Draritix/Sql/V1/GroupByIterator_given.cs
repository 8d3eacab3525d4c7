/*
 * Registers a LAST aggregate for one output column of a GROUP BY. It first resolves a .NET type
 * name for the column. It then builds a calculator that takes the last row of a group passing a
 * null filter and converts the value at the column's slot to that type. Finally it stores the
 * calculator with its metadata in aggregationEvaluations under that index. The result set's own
 * column supplies the type when index is below FieldCount; otherwise the supplied backup type and
 * name are used. On failure, the index, types and names are attached to the exception's Data
 * before it is rethrown.
 */
namespace Draritix.Sql.V1
{
  using Draritix.Basics;
  using Draritix.Data;
  using System;
  using System.Collections.Concurrent;
  using System.Collections.Immutable;
  using System.Linq;

  ///
  /// Iterator for GROUP BY.
  ///
  public partial class GroupByIterator : FirehoseResultSet
  {
    /// <summary>
    /// Only registers the calculator; no row is read until the stored function runs for a group.
    /// The same index selects both the column metadata and the slot read from each ISparseArray
    /// row.
    /// </summary>
    public void Last(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AggregationMetadata aggregationMetadata, int index, Type backupDataType, string backupColumnName, bool includeNull)
    {
      // Chosen once below and captured by every calculator, so the null rule is fixed when the
      // aggregate is registered.
      System.Func<ISparseArray, bool> filter;

      string dataType;
      string columnName;

      // Only indexes below FieldCount are looked up as fields; with FieldCount 3, index 3 or
      // higher takes the backup type and name instead.
      if (index < FieldCount)
      {
        DatabaseColumn column = GetFieldByIndex(owner, executionOptions, index);
        // The type name read from the checked column must match one of the switch labels below, or
        // registration fails with a validation error.
        DatabaseColumn clippedColumn = GetDataTypeChecked(owner, executionOptions, column);

        dataType = clippedColumn.DotnetDataTypeChecked;
        columnName = clippedColumn.Name;
      }
      else
      {
        // For aggregates, use a statically determined data type.

        dataType = GetDataTypeChecked(owner, executionOptions, backupDataType);
        // backupColumnName is used only in the error message and the exception data, not to read
        // any row.
        columnName = backupColumnName;
      }

      if (!includeNull)
      {
        // Rows whose slot at index is null are skipped, so LastOrDefault returns the last row
        // holding a value. If every row is null, it returns null and the conversion receives null.
        filter = n => n[index] != null;
      }
      else
      {
        // Every row passes, so the last row of the group wins even when its value at index is
        // null.
        filter = n => true;
      }

      try
      {
        ConstantProjectionFunction aggregateCalculator;

        // Each case differs only in the converter applied to the picked value; datetime and
        // datetimeoffset share ConvertToDateTime.
        switch (dataType)
        {
        case "boolean":
          // Of its own parameters the lambda uses only group, converting with the owner and
          // executionOptions captured here. For an empty group, or one where no row passes the
          // filter, LastOrDefault gives null and the ?. operator passes null to the converter.
          aggregateCalculator = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, cycleCalculation, beforeData, metadata, storedData, linkedData, linkedDataMetadata, current) => DataUtility.ConvertToBoolean(owner, executionOptions, group.LastOrDefault(filter)?[index]); break;
        case "byte[]":
          aggregateCalculator = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, cycleCalculation, beforeData, metadata, storedData, linkedData, linkedDataMetadata, current) => DataUtility.ConvertToByteArr(owner, executionOptions, group.LastOrDefault(filter)?[index]); break;
        case "char":
          aggregateCalculator = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, cycleCalculation, beforeData, metadata, storedData, linkedData, linkedDataMetadata, current) => DataUtility.ConvertToChar(owner, executionOptions, group.LastOrDefault(filter)?[index]); break;
        case "datetime":
        case "datetimeoffset":
          aggregateCalculator = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, cycleCalculation, beforeData, metadata, storedData, linkedData, linkedDataMetadata, current) => DataUtility.ConvertToDateTime(owner, executionOptions, group.LastOrDefault(filter)?[index]); break;
        case "decimal":
          aggregateCalculator = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, cycleCalculation, beforeData, metadata, storedData, linkedData, linkedDataMetadata, current) => DataUtility.ConvertToDecimal(owner, executionOptions, group.LastOrDefault(filter)?[index]); break;
        case "double":
          aggregateCalculator = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, cycleCalculation, beforeData, metadata, storedData, linkedData, linkedDataMetadata, current) => DataUtility.ConvertToDouble(owner, executionOptions, group.LastOrDefault(filter)?[index]); break;
        case "float":
          aggregateCalculator = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, cycleCalculation, beforeData, metadata, storedData, linkedData, linkedDataMetadata, current) => DataUtility.ConvertToFloat(owner, executionOptions, group.LastOrDefault(filter)?[index]); break;
        case "guid":
          aggregateCalculator = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, cycleCalculation, beforeData, metadata, storedData, linkedData, linkedDataMetadata, current) => DataUtility.ConvertToGuid(owner, executionOptions, group.LastOrDefault(filter)?[index]); break;
        case "int16":
          aggregateCalculator = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, cycleCalculation, beforeData, metadata, storedData, linkedData, linkedDataMetadata, current) => DataUtility.ConvertToShort(owner, executionOptions, group.LastOrDefault(filter)?[index]); break;
        case "int32":
          aggregateCalculator = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, cycleCalculation, beforeData, metadata, storedData, linkedData, linkedDataMetadata, current) => DataUtility.ConvertToInt32(owner, executionOptions, group.LastOrDefault(filter)?[index]); break;
        case "int64":
          aggregateCalculator = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, cycleCalculation, beforeData, metadata, storedData, linkedData, linkedDataMetadata, current) => DataUtility.ConvertToLong(owner, executionOptions, group.LastOrDefault(filter)?[index]); break;
        case "uint16":
          aggregateCalculator = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, cycleCalculation, beforeData, metadata, storedData, linkedData, linkedDataMetadata, current) => DataUtility.ConvertToUShort(owner, executionOptions, group.LastOrDefault(filter)?[index]); break;
        case "uint32":
          aggregateCalculator = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, cycleCalculation, beforeData, metadata, storedData, linkedData, linkedDataMetadata, current) => DataUtility.ConvertToUInt32(owner, executionOptions, group.LastOrDefault(filter)?[index]); break;
        case "uint64":
          aggregateCalculator = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, cycleCalculation, beforeData, metadata, storedData, linkedData, linkedDataMetadata, current) => DataUtility.ConvertToULong(owner, executionOptions, group.LastOrDefault(filter)?[index]); break;
        // sbyte goes through ConvertToSByte, so negative values keep their sign and type.
        case "sbyte":
          aggregateCalculator = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, cycleCalculation, beforeData, metadata, storedData, linkedData, linkedDataMetadata, current) => DataUtility.ConvertToSByte(owner, executionOptions, group.LastOrDefault(filter)?[index]); break;
        case "byte":
          aggregateCalculator = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, cycleCalculation, beforeData, metadata, storedData, linkedData, linkedDataMetadata, current) => DataUtility.ConvertToByte(owner, executionOptions, group.LastOrDefault(filter)?[index]); break;
        case "string":
          // Strings are converted through DataBasicUtility rather than DataUtility.
          aggregateCalculator = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, cycleCalculation, beforeData, metadata, storedData, linkedData, linkedDataMetadata, current) => DataBasicUtility.ConvertToString(owner, executionOptions, group.LastOrDefault(filter)?[index]); break;
        case "timespan":
          aggregateCalculator = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, cycleCalculation, beforeData, metadata, storedData, linkedData, linkedDataMetadata, current) => DataUtility.ConvertToTimeSpan(owner, executionOptions, group.LastOrDefault(filter)?[index]); break;
        case "null":
          // The null type applies no conversion and returns the picked value exactly as stored in
          // the row.
          aggregateCalculator = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, cycleCalculation, beforeData, metadata, storedData, linkedData, linkedDataMetadata, current) => group.LastOrDefault(filter)?[index]; break;
        default:
          // Any other type name stops registration with a translated user message formatted with
          // the type and column name, so nothing is added to aggregationEvaluations.
          throw new ValidationException(owner, executionOptions, "itgensql175", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql175_user_message_par2"), dataType, columnName), null, null, null, null, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }

        // The entry is keyed by index and pairs the calculator with aggregationMetadata for later
        // evaluation of each group.
        aggregationEvaluations.AddSafe(owner, executionOptions, index, (aggregateCalculator, aggregationMetadata), null, null);
      }
      catch (Exception e)
      {
        // Diagnostics are attached on every failure inside the try, including the unsupported-type
        // ValidationException raised above.
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-group-by-first-index",
          index,
          false);
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-group-by-first-backup-data-type",
          backupDataType?.GetReadableName(),
          false);
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-group-by-first-backup-column-name",
          backupColumnName,
          false);
        // dataType and columnName are assigned on both branches before the try, so they are always
        // set when this handler runs.
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-group-by-first-dotnet-data-type",
          dataType,
          false);
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-group-by-first-column-name",
          columnName,
          false);

        // A bare throw keeps the original exception type and stack trace, now carrying the added
        // data.
        throw;
      }
    }
  }
}
