/*
 * Builds and registers the per-group "first value" projection used by GroupByIterator. First
 * resolves the column's .NET type name and display name, either from the iterator's own fields or
 * from the backup arguments. It then picks a converter by that type name and wraps it in a
 * ConstantProjectionFunction that takes the first qualifying row of a group. The function is
 * stored with its AggregationMetadata in aggregationEvaluations under the column index. Any
 * exception raised along the way is tagged with the index, type and names before being rethrown.
 */
using System;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql;
using Draritix.Sql.V1;

namespace Draritix.Sql.V1
{
  public partial class GroupByIterator : FirehoseResultSet
  {
    /// <summary>
    /// Registers a "first value" aggregation for the column at index, keyed by that index in aggregationEvaluations.
    /// Columns at or beyond FieldCount take their type from backupDataType and their name from
    /// backupColumnName, so those two are only needed for such indexes.
    /// </summary>
    public void First(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      AggregationMetadata aggregationMetadata,
      int index,
      Type backupDataType,
      string backupColumnName,
      bool includeNull)
    {
      // Row predicate used by FirstOrDefault; it is chosen once here and captured by whichever
      // projection the switch builds.
      Func<ISparseArray, bool> filter;
      string dataType1;
      string name1;
      // Indexes inside the result set describe their own column; any index at or past FieldCount
      // has no field to read, so the caller's backup type and name are used instead.
      if (index < this.FieldCount)
      {
        DatabaseColumn fieldByIndex = this.GetFieldByIndex(owner, executionOptions, index);
        // The field is looked up first and then passed through the checked type resolution, which
        // yields the lower-case type name that the switch below matches on.
        DatabaseColumn internalType = GetDataTypeChecked(owner, executionOptions, fieldByIndex);
        dataType1 = internalType.DotnetDataTypeChecked;
        name1 = internalType.Name;
      }
      else
      {
        // Same checked resolution, but applied to a raw Type; backupDataType may be null here, and
        // what that yields is decided by GetDataTypeChecked.
        dataType1 = GetDataTypeChecked(owner, executionOptions, backupDataType);
        name1 = backupColumnName;
      }
      // Excluding nulls skips leading null rows: for a group whose values at index are null, 5, 7,
      // this filter returns the row with 5, while the includeNull filter returns the first row and
      // so null.
      if (!includeNull)
        filter = (Func<ISparseArray, bool>) (n => n[index] != null);
      else
        filter = (Func<ISparseArray, bool>) (n => true);
      // Everything that can fail after the names are known sits in this try, so both the
      // unknown-type error and any registration error get the diagnostic data added below.
      try
      {
        ConstantProjectionFunction ConstantProjectionFunction;
        // Each case differs only in the converter applied to the selected value; the projection
        // ignores its own owner, options and step arguments and uses the ones captured when First
        // was called.
        switch (dataType1)
        {
          case "boolean":
            // FirstOrDefault gives null for an empty group or when no row passes the filter, and
            // the null-conditional indexer then passes null to the converter, so what comes out
            // for that case is set by the converter.
            ConstantProjectionFunction = (ConstantProjectionFunction) ((_owner, _executionOptions, _sqlExecutionStep, n, group, o, p, q, r, s, t, u) => (object) DataUtility.ConvertToBoolean(owner, executionOptions, group.FirstOrDefault<ISparseArray>(filter)?[index]));
            break;
          case "byte[]":
            ConstantProjectionFunction = (ConstantProjectionFunction) ((_owner, _executionOptions, _sqlExecutionStep, n, group, o, p, q, r, s, t, u) => DataUtility.ConvertToByteArr(owner, executionOptions, group.FirstOrDefault<ISparseArray>(filter)?[index]));
            break;
          case "char":
            ConstantProjectionFunction = (ConstantProjectionFunction) ((_owner, _executionOptions, _sqlExecutionStep, n, group, o, p, q, r, s, t, u) => (object) DataUtility.ConvertToChar(owner, executionOptions, group.FirstOrDefault<ISparseArray>(filter)?[index]));
            break;
          case "datetime":
          // Both date types share ConvertToDateTime, so a datetimeoffset column is projected
          // through the same conversion as datetime.
          case "datetimeoffset":
            ConstantProjectionFunction = (ConstantProjectionFunction) ((_owner, _executionOptions, _sqlExecutionStep, n, group, o, p, q, r, s, t, u) => (object) DataUtility.ConvertToDateTime(owner, executionOptions, group.FirstOrDefault<ISparseArray>(filter)?[index]));
            break;
          case "decimal":
            ConstantProjectionFunction = (ConstantProjectionFunction) ((_owner, _executionOptions, _sqlExecutionStep, n, group, o, p, q, r, s, t, u) => (object) DataUtility.ConvertToDecimal(owner, executionOptions, group.FirstOrDefault<ISparseArray>(filter)?[index]));
            break;
          case "double":
            ConstantProjectionFunction = (ConstantProjectionFunction) ((_owner, _executionOptions, _sqlExecutionStep, n, group, o, p, q, r, s, t, u) => (object) DataUtility.ConvertToDouble(owner, executionOptions, group.FirstOrDefault<ISparseArray>(filter)?[index]));
            break;
          case "float":
            ConstantProjectionFunction = (ConstantProjectionFunction) ((_owner, _executionOptions, _sqlExecutionStep, n, group, o, p, q, r, s, t, u) => (object) DataUtility.ConvertToFloat(owner, executionOptions, group.FirstOrDefault<ISparseArray>(filter)?[index]));
            break;
          case "guid":
            ConstantProjectionFunction = (ConstantProjectionFunction) ((_owner, _executionOptions, _sqlExecutionStep, n, group, o, p, q, r, s, t, u) => (object) DataUtility.ConvertToGuid(owner, executionOptions, group.FirstOrDefault<ISparseArray>(filter)?[index]));
            break;
          case "int16":
            ConstantProjectionFunction = (ConstantProjectionFunction) ((_owner, _executionOptions, _sqlExecutionStep, n, group, o, p, q, r, s, t, u) => (object) DataUtility.ConvertToShort(owner, executionOptions, group.FirstOrDefault<ISparseArray>(filter)?[index]));
            break;
          case "int32":
            ConstantProjectionFunction = (ConstantProjectionFunction) ((_owner, _executionOptions, _sqlExecutionStep, n, group, o, p, q, r, s, t, u) => (object) DataUtility.ConvertToInt32(owner, executionOptions, group.FirstOrDefault<ISparseArray>(filter)?[index]));
            break;
          case "int64":
            ConstantProjectionFunction = (ConstantProjectionFunction) ((_owner, _executionOptions, _sqlExecutionStep, n, group, o, p, q, r, s, t, u) => (object) DataUtility.ConvertToLong(owner, executionOptions, group.FirstOrDefault<ISparseArray>(filter)?[index]));
            break;
          case "uint16":
            ConstantProjectionFunction = (ConstantProjectionFunction) ((_owner, _executionOptions, _sqlExecutionStep, n, group, o, p, q, r, s, t, u) => (object) DataUtility.ConvertToUShort(owner, executionOptions, group.FirstOrDefault<ISparseArray>(filter)?[index]));
            break;
          case "uint32":
            ConstantProjectionFunction = (ConstantProjectionFunction) ((_owner, _executionOptions, _sqlExecutionStep, n, group, o, p, q, r, s, t, u) => (object) DataUtility.ConvertToUInt32(owner, executionOptions, group.FirstOrDefault<ISparseArray>(filter)?[index]));
            break;
          case "uint64":
            ConstantProjectionFunction = (ConstantProjectionFunction) ((_owner, _executionOptions, _sqlExecutionStep, n, group, o, p, q, r, s, t, u) => (object) DataUtility.ConvertToULong(owner, executionOptions, group.FirstOrDefault<ISparseArray>(filter)?[index]));
            break;
          // sbyte goes through ConvertToSByte, so negative values keep their sign and type.
          case "sbyte":
            ConstantProjectionFunction = (ConstantProjectionFunction) ((_owner, _executionOptions, _sqlExecutionStep, n, group, o, p, q, r, s, t, u) => (object) DataUtility.ConvertToSByte(owner, executionOptions, group.FirstOrDefault<ISparseArray>(filter)?[index]));
            break;
          case "byte":
            ConstantProjectionFunction = (ConstantProjectionFunction) ((_owner, _executionOptions, _sqlExecutionStep, n, group, o, p, q, r, s, t, u) => (object) DataUtility.ConvertToByte(owner, executionOptions, group.FirstOrDefault<ISparseArray>(filter)?[index]));
            break;
          case "string":
            // Strings are converted by DataBasicUtility rather than DataUtility and need no boxing
            // cast, since the result is already a reference type.
            ConstantProjectionFunction = (ConstantProjectionFunction) ((_owner, _executionOptions, _sqlExecutionStep, n, group, o, p, q, r, s, t, u) => DataBasicUtility.ConvertToString(owner, executionOptions, group.FirstOrDefault<ISparseArray>(filter)?[index]));
            break;
          case "timespan":
            ConstantProjectionFunction = (ConstantProjectionFunction) ((_owner, _executionOptions, _sqlExecutionStep, n, group, o, p, q, r, s, t, u) => (object) DataUtility.ConvertToTimeSpan(owner, executionOptions, group.FirstOrDefault<ISparseArray>(filter)?[index]));
            break;
          case "null":
            // A "null" type applies no conversion; the raw stored value, or null, is returned as
            // is.
            ConstantProjectionFunction = (ConstantProjectionFunction) ((_owner, _executionOptions, _sqlExecutionStep, n, group, o, p, q, r, s, t, u) => group.FirstOrDefault<ISparseArray>(filter)?[index]);
            break;
          default:
            // Any type name not listed above is rejected with a ValidationException whose
            // translated message is formatted with the type name and column name. No projection is
            // registered in that case.
            throw new Draritix.Basics.ValidationException(owner, executionOptions, "itgensql174", StringifyFormat.FormatSafe(((ITranslator) Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql174_user_message_par2"), (object) dataType1, (object) name1), (string) null, (string) null, (string) null, (Exception) null, false, new Guid?(), new bool?(), (string) null, (string) null, new Guid?(), (string) null, (string) null, (string) null, (string) null, (string) null, (string) null, (string) null, (string) null);
        }
        // Registration happens only after a converter was chosen. It is keyed by the column index,
        // so each index maps to one projection and its metadata.
        this.aggregationEvaluations.AddSafe<int, (ConstantProjectionFunction, AggregationMetadata)>(owner, executionOptions, index, (ConstantProjectionFunction, aggregationMetadata), (string) null, (string) null);
      }
      catch (Exception ex)
      {
        // Context is attached to the exception's Data dictionary, and the bare throw below
        // rethrows the same exception with its original stack trace.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-first-index", index, false);
        // The backup type is optional, so its readable name is recorded only when one was given;
        // otherwise a null entry is stored.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-first-backup-data-type", backupDataType != (Type) null ? (object) backupDataType.GetReadableName() : (object) (string) null, false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-first-backup-column-name", backupColumnName, false);
        // Both resolved values are recorded because the resolved type name is what the switch
        // matched on, and it can differ from the backup type recorded above.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-first-dotnet-data-type", dataType1, false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-first-column-name", name1, false);
        throw;
      }
    }
  }
}
