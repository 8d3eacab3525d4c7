/*
 * Registers aggregate evaluators for group-by queries. Product and Average each work out the .NET
 * type name of the target column and pick a type-specific lambda. That lambda converts each row's
 * value at index and folds the group. Each method stores the lambda with its metadata in
 * aggregationEvaluations under that index. The function is only built here and is invoked later
 * with a group. Unsupported type names raise a ValidationException, and any exception inside the
 * try block gets context entries attached before it is rethrown.
 */
using System;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;

using Draritix.Basics;
using Draritix.Data;

using static Draritix.Data.ExtensionMethods;

namespace Draritix.Sql.V1;

/// <summary>
/// Contains all the aggregate functions for a group-by query.
/// </summary>
public partial class GroupByIterator: FirehoseResultSet
{
  /// <summary>
  /// Produces a multiplication of non-null values.
  /// </summary>
  public void Product(
  GlobalState owner,
  ExecutionOptions executionOptions,
  SqlExecutionStep sqlExecutionStep,
  AggregationMetadata aggregationMetadata,
  int index,
  bool distinct,
  Type backupDataType,
  string backupColumnName)
  {
    // Both variables are assigned on every path before the try, so the catch block can report
    // them. The type resolution below sits outside the try, so failures there carry none of the
    // product context entries.
    string dotnetDataType;
    string columnName;

    // An index below FieldCount addresses a real field of the underlying result set, so its type
    // and name come from that field's definition. For example, with 3 fields, index 2 reads field
    // metadata while index 3 takes the else branch.
    if (index < FieldCount)
    {
      var databaseColumn =
        GetFieldByIndex(owner, executionOptions, index);
      var sqlColumn =
        GetDataTypeChecked(owner, executionOptions, databaseColumn);

      // DotnetDataTypeChecked supplies the type-name string that the switch below compares
      // against, such as "int32" or "decimal".
      dotnetDataType = sqlColumn.DotnetDataTypeChecked;
      columnName = sqlColumn.Name;
    }
    else
    {
      // Past the last field there is no field definition to read. The caller-supplied
      // backupDataType is mapped to the same type-name strings the switch tests, and
      // backupColumnName names the column in messages.
      dotnetDataType = GetDataTypeChecked(owner, executionOptions, backupDataType);
      columnName = backupColumnName;
    }

    try
    {
      // Shared evaluator signature: twelve inputs describing the execution context, the group, its
      // key and related rows, returning the aggregate as a boxed object. The lambdas below read
      // only group from these inputs; everything else comes from captured variables.
      Func<GlobalState,
        ExecutionOptions,
        SqlExecutionStep,
        SparseArrayPool,
        IGrouping<object, ISparseArray>,
        bool,
        ISparseArray,
        SqlColumnDefinitionCollection,
        ISparseArray,
        ISparseArray,
        SqlColumnDefinitionCollection,
        ISparseArray
          , object>
        aggregateFunction;

      // Each branch converts the value at index to the matching .NET numeric type. Which Product
      // overload is bound at compile time therefore follows the selector's return type.
      switch (dotnetDataType)
      {
          case "decimal":
            aggregateFunction =
              (_owner,
                _executionOptions,
                _sqlExecutionStep,
                _sparseArrayPool,
                group,
                skipGroup,
                key,
                keyDefinition,
                computed,
                template,
                templateDefinition,
                groupExtra) =>
              {
                // The closure uses owner, executionOptions, index and distinct as captured when
                // Product was called, not the _owner and _executionOptions passed at evaluation
                // time. distinct is forwarded unchanged to the Product extension.
                return group.Product<ISparseArray>(
                  owner,
                  executionOptions,
                  v => DataUtility.ConvertToDecimal(
                    owner,
                    executionOptions,
                    v[index]),
                  distinct);
              };

            break;
          case "double":
            aggregateFunction =
              (_owner,
                _executionOptions,
                _sqlExecutionStep,
                _sparseArrayPool,
                group,
                skipGroup,
                key,
                keyDefinition,
                computed,
                template,
                templateDefinition,
                groupExtra) =>
              {
                return group.Product<ISparseArray>(
                  owner,
                  executionOptions,
                  v => DataUtility.ConvertToDouble(
                    owner,
                    executionOptions,
                    v[index]),
                  distinct);
              };

            break;
          case "float":
            aggregateFunction =
              (_owner,
                _executionOptions,
                _sqlExecutionStep,
                _sparseArrayPool,
                group,
                skipGroup,
                key,
                keyDefinition,
                computed,
                template,
                templateDefinition,
                groupExtra) =>
              {
                return group.Product<ISparseArray>(
                  owner,
                  executionOptions,
                  v => DataUtility.ConvertToFloat(
                    owner,
                    executionOptions,
                    v[index]),
                  distinct);
              };

            break;
          // Signed and unsigned integer types keep their own width in the selector, so int16
          // values reach Product as short and uint64 values as ulong.
          case "int16":
            aggregateFunction =
              (_owner,
                _executionOptions,
                _sqlExecutionStep,
                _sparseArrayPool,
                group,
                skipGroup,
                key,
                keyDefinition,
                computed,
                template,
                templateDefinition,
                groupExtra) =>
              {
                return group.Product<ISparseArray>(
                  owner,
                  executionOptions,
                  v => DataUtility.ConvertToShort(
                    owner,
                    executionOptions,
                    v[index]),
                  distinct);
              };

            break;
          case "int32":
            aggregateFunction =
              (_owner,
                _executionOptions,
                _sqlExecutionStep,
                _sparseArrayPool,
                group,
                skipGroup,
                key,
                keyDefinition,
                computed,
                template,
                templateDefinition,
                groupExtra) =>
              {
                return group.Product<ISparseArray>(
                  owner,
                  executionOptions,
                  v => DataUtility.ConvertToInt32(
                    owner,
                    executionOptions,
                    v[index]),
                  distinct);
              };

            break;
          case "int64":
            aggregateFunction =
              (_owner,
                _executionOptions,
                _sqlExecutionStep,
                _sparseArrayPool,
                group,
                skipGroup,
                key,
                keyDefinition,
                computed,
                template,
                templateDefinition,
                groupExtra) =>
              {
                // Same pattern as the other branches, with the type argument left to inference
                // from group.
                return group.Product(
                  owner,
                  executionOptions,
                  v => DataUtility.ConvertToLong(
                    owner,
                    executionOptions,
                    v[index]),
                  distinct);
              };

            break;
          case "uint16":
            aggregateFunction =
              (_owner,
                _executionOptions,
                _sqlExecutionStep,
                _sparseArrayPool,
                group,
                skipGroup,
                key,
                keyDefinition,
                computed,
                template,
                templateDefinition,
                groupExtra) =>
              {
                return group.Product<ISparseArray>(
                  owner,
                  executionOptions,
                  v => DataUtility.ConvertToUShort(
                    owner,
                    executionOptions,
                    v[index]),
                  distinct);
              };

            break;
          case "uint32":
            aggregateFunction =
              (_owner,
                _executionOptions,
                _sqlExecutionStep,
                _sparseArrayPool,
                group,
                skipGroup,
                key,
                keyDefinition,
                computed,
                template,
                templateDefinition,
                groupExtra) =>
              {
                return group.Product<ISparseArray>(
                  owner,
                  executionOptions,
                  v => DataUtility.ConvertToUInt32(
                    owner,
                    executionOptions,
                    v[index]),
                  distinct);
              };

            break;
          case "uint64":
            aggregateFunction =
              (_owner,
                _executionOptions,
                _sqlExecutionStep,
                _sparseArrayPool,
                group,
                skipGroup,
                key,
                keyDefinition,
                computed,
                template,
                templateDefinition,
                groupExtra) =>
              {
                return group.Product<ISparseArray>(
                  owner,
                  executionOptions,
                  v => DataUtility.ConvertToULong(
                    owner,
                    executionOptions,
                    v[index]),
                  distinct);
              };

            break;
          // A column typed as null has no values to convert, so the selector yields null for every
          // row. The short? cast gives the lambda a concrete nullable return type so a Product
          // overload can be resolved.
          case "null":
            aggregateFunction =
              (_owner,
                _executionOptions,
                _sqlExecutionStep,
                _sparseArrayPool,
                group,
                skipGroup,
                key,
                keyDefinition,
                computed,
                template,
                templateDefinition,
                groupExtra) =>
              {
                return group.Product<ISparseArray>(
                  owner,
                  executionOptions,
                  v => (short?)null,
                  distinct);
              };

            break;
          // Any other type name ends here, including byte and sbyte, which Average accepts but
          // this switch does not list. The exception is thrown inside the try, so it passes
          // through the catch and gains the context entries.
          default:
            throw new ValidationException(
              owner,
              executionOptions,
              "itgensql153",
              ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_sql153_user_message_par2").FormatSafe(
                dotnetDataType,
                columnName));
      }

      // This is reached only when a branch has assigned aggregateFunction. The lambda is wrapped
      // in a ConstantProjectionFunction and stored with its metadata under the column index, which
      // is the key that ties this evaluator to its column.
      aggregationEvaluations.AddSafe(
        owner,
        executionOptions,
        index,
        (new ConstantProjectionFunction(aggregateFunction), aggregationMetadata));
    }
    catch (Exception e)
    {
      // Records the inputs and the resolved type and column name in the exception's Data under
      // keys prefixed draritix-group-by-product. backupDataType may be null, so its readable name
      // is taken with the null-conditional operator.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-product-index", index);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-product-distinct", distinct);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-product-backup-data-type", backupDataType?.GetReadableName());
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-product-backup-column-name", backupColumnName);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-product-dotnet-data-type", dotnetDataType);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-product-column-name", columnName);

      // A bare throw rethrows the same exception with its original stack trace, now carrying the
      // added entries.
      throw;
    }
  }

  /// <summary>
  /// Produces an average of non-null values.
  /// </summary>
  public void Average(
  GlobalState owner,
  ExecutionOptions executionOptions,
  SqlExecutionStep sqlExecutionStep,
  AggregationMetadata aggregationMetadata,
  int index,
  bool distinct,
  Type backupDataType,
  string backupColumnName)
  {
    string dotnetDataType;
    string columnName;

    // Same resolution as in Product: real fields supply their own type and name, while indexes at
    // or past FieldCount use the caller-supplied backups.
    if (index < FieldCount)
    {
      var databaseColumn =
        GetFieldByIndex(owner, executionOptions, index);
      var sqlColumn =
        GetDataTypeChecked(owner, executionOptions, databaseColumn);

      dotnetDataType = sqlColumn.DotnetDataTypeChecked;
      columnName = sqlColumn.Name;
    }
    else
    {
      dotnetDataType = GetDataTypeChecked(owner, executionOptions, backupDataType);
      columnName = backupColumnName;
    }

    try
    {
      Func<GlobalState,
        ExecutionOptions,
        SqlExecutionStep,
        SparseArrayPool,
        IGrouping<object, ISparseArray>,
        bool,
        ISparseArray,
        SqlColumnDefinitionCollection,
        ISparseArray,
        ISparseArray,
        SqlColumnDefinitionCollection,
        ISparseArray
          , object>
        aggregateFunction;

      // Each numeric branch chooses between a distinct and a plain average. LINQ's nullable
      // Average skips null values and returns null when no non-null value remains, so an empty or
      // all-null group yields null rather than throwing.
      switch (dotnetDataType)
      {
          case "decimal":
            // With distinct, values are projected, deduplicated with default equality, then
            // averaged. For 2, 2, 4 the distinct average is (2 + 4) / 2 = 3, while the plain
            // branch gives 8 / 3 ≈ 2.67. A single null kept by Distinct is still ignored by
            // Average.
            if (distinct)
            {
              aggregateFunction =
                (_owner,
                    _executionOptions,
                    _sqlExecutionStep,
                    _sparseArrayPool,
                    group,
                    skipGroup,
                    key,
                    keyDefinition,
                    computed,
                    template,
                    templateDefinition,
                    groupExtra) =>
                  {
                    // Projecting to decimal? before Distinct means duplicates are compared after
                    // conversion, so two source values that convert to the same decimal count
                    // once.
                    return group.Select<ISparseArray, decimal?>(
                      v => DataUtility.ConvertToDecimal(
                        owner,
                        executionOptions,
                        v[index])).Distinct().Average();
                  };
            }
            else
            {
              aggregateFunction =
                (_owner,
                _executionOptions,
                _sqlExecutionStep,
                _sparseArrayPool,
                group,
                skipGroup,
                key,
                keyDefinition,
                computed,
                template,
                templateDefinition,
                groupExtra) =>
                  {
                    // Plain average over all non-null values. For 2, null, 4 the result is 6 / 2 =
                    // 3, because the null counts in neither the sum nor the divisor.
                    return group.Average<ISparseArray>(
                      v => DataUtility.ConvertToDecimal(
                        owner,
                        executionOptions,
                        v[index]));
                  };
            }

            break;
          // The double and float branches average in their own type, so results are double? and
          // float? with binary floating-point rounding, unlike the decimal branch.
          case "double":
            if (distinct)
            {
              aggregateFunction =
                (_owner,
                    _executionOptions,
                    _sqlExecutionStep,
                    _sparseArrayPool,
                    group,
                    skipGroup,
                    key,
                    keyDefinition,
                    computed,
                    template,
                    templateDefinition,
                    groupExtra) =>
                  {
                    // Distinct on double? compares exact binary values, so 0.1 + 0.2 and 0.3 stay
                    // separate entries.
                    return group.Select<ISparseArray, double?>(
                      v => DataUtility.ConvertToDouble(
                        owner,
                        executionOptions,
                        v[index])).Distinct().Average();
                  };
            }
            else
            {
              aggregateFunction =
                (_owner,
                    _executionOptions,
                    _sqlExecutionStep,
                    _sparseArrayPool,
                    group,
                    skipGroup,
                    key,
                    keyDefinition,
                    computed,
                    template,
                    templateDefinition,
                    groupExtra) =>
                  {
                    return group.Average<ISparseArray>(
                      v => DataUtility.ConvertToDouble(
                        owner,
                        executionOptions,
                        v[index]));
                  };
            }

            break;
          case "float":
            if (distinct)
            {
              aggregateFunction =
                (_owner,
                    _executionOptions,
                    _sqlExecutionStep,
                    _sparseArrayPool,
                    group,
                    skipGroup,
                    key,
                    keyDefinition,
                    computed,
                    template,
                    templateDefinition,
                    groupExtra) =>
                  {
                    return group.Select<ISparseArray, float?>(
                      v => DataUtility.ConvertToFloat(
                        owner,
                        executionOptions,
                        v[index])).Distinct().Average();
                  };
            }
            else
            {
              aggregateFunction =
                (_owner,
                    _executionOptions,
                    _sqlExecutionStep,
                    _sparseArrayPool,
                    group,
                    skipGroup,
                    key,
                    keyDefinition,
                    computed,
                    template,
                    templateDefinition,
                    groupExtra) =>
                  {
                    return group.Average<ISparseArray>(
                      v => DataUtility.ConvertToFloat(
                        owner,
                        executionOptions,
                        v[index]));
                  };
            }

            break;
          // All eight integer type names share one branch that converts to decimal before
          // averaging. The result is therefore a decimal with its fraction kept: int32 values 1
          // and 2 average to 1.5, not to a truncated 1.
          case "uint16":
          case "uint32":
          case "uint64":
          case "sbyte":
          case "int16":
          case "int32":
          case "int64":
          case "byte":
            if (distinct)
            {
              aggregateFunction =
                (_owner,
                    _executionOptions,
                    _sqlExecutionStep,
                    _sparseArrayPool,
                    group,
                    skipGroup,
                    key,
                    keyDefinition,
                    computed,
                    template,
                    templateDefinition,
                    groupExtra) =>
                  {
                    // Distinct integer average, computed in decimal: for 1, 1, 2 the distinct
                    // values 1 and 2 give 1.5.
                    return group.Select<ISparseArray, decimal?>(
                      v => DataUtility.ConvertToDecimal(
                        owner,
                        executionOptions,
                        v[index])).Distinct().Average();
                  };
            }
            else
            {
              aggregateFunction =
                (_owner,
                    _executionOptions,
                    _sqlExecutionStep,
                    _sparseArrayPool,
                    group,
                    skipGroup,
                    key,
                    keyDefinition,
                    computed,
                    template,
                    templateDefinition,
                    groupExtra) =>
                  {
                    // Non-distinct integer average, also in decimal, so 1, 1, 2 gives 4 / 3 ≈
                    // 1.333.
                    return group.Average<ISparseArray>(
                      v => DataUtility.ConvertToDecimal(
                        owner,
                        executionOptions,
                        v[index]));
                  };
            }

            break;
          case "null":
            aggregateFunction =
              (_owner,
                _executionOptions,
                _sqlExecutionStep,
                _sparseArrayPool,
                group,
                skipGroup,
                key,
                keyDefinition,
                computed,
                template,
                templateDefinition,
                groupExtra) =>
              {
                // The selector returns null for every row, and the int? overload of Average
                // returns null when no non-null value exists. A null-typed column therefore always
                // averages to null, returned as a null object.
                return group.Average<ISparseArray>(
                  v => (int?)null);
              };

            break;
          // Any type name not listed above fails here with the sql009 message, formatted with the
          // type name and column name. Like the Product case, it passes through the catch block.
          default:
            throw new ValidationException(
              owner,
              executionOptions,
              "itgensql009",
              ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_sql009_user_message_par2").FormatSafe(
                dotnetDataType,
                columnName));
      }

      // Registered under index just as in Product. Both methods write to aggregationEvaluations,
      // so the index decides which column's slot a call fills.
      aggregationEvaluations.AddSafe(
        owner,
        executionOptions,
        index,
        (new ConstantProjectionFunction(aggregateFunction), aggregationMetadata));
    }
    catch (Exception e)
    {
      // Same context capture as Product, but under draritix-group-by-avg keys, so diagnostics from
      // the two aggregates can be told apart.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-avg-index", index);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-avg-distinct", distinct);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-avg-backup-data-type", backupDataType?.GetReadableName());
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-avg-backup-column-name", backupColumnName);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-avg-dotnet-data-type", dotnetDataType);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-avg-column-name", columnName);

      // Rethrows the original exception, stack trace intact, with the average-specific entries
      // attached.
      throw;
    }
  }
}
