/*
 * Registers a SQL package with a `diff` function that compares two trigger-style records column by
 * column. RegisterPackage declares the function with two record parameters and binds it to
 * DiffBuilder. DiffBuilder runs when the statement is built. It accepts only the old, new or
 * source record variables, finds their row values in the nearest scope that holds trigger records,
 * and emits an expression tree that calls Diff. Diff runs at execution time and returns one
 * string. Changed columns come first as "name: left -> right", followed by the remaining shared
 * columns with a single value each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

public static class DbmsSync
{
  #region Constants

  private const string PackageName = "dbms_sync";
  /// <summary>
  /// DiffBuilder looks the argument expressions up by these exact keys, so they must match the
  /// names registered in RegisterPackage.
  /// </summary>
  private const string LeftRecordParameterName = "left_record";
  private const string RightRecordParameterName = "right_record";

  #endregion Constants

  public static void RegisterPackage(
    GlobalState owner,
    ExecutionOptions executionOptions,
    PredefinedPackages packages)
  {
    var package =
      packages.Add(
        owner,
        executionOptions,
        PackageName,
        "Sync utilities",
        "The dbms_sync package provides functions to aid in the synchronization process.");

    // Declares the two record arguments, both typed object/raw; DiffBuilder later reads them back
    // by name, not by position.
    var functionParameterList = new TableFunctionParameterList
      { new(
          owner,
          executionOptions,
          LeftRecordParameterName,
          "object",
          "raw",
          false,
          defaultValue: null,
          "The left row."),
        new(
          owner,
          executionOptions,
          RightRecordParameterName,
          "object",
          "raw",
          false,
          defaultValue: null,
          "The right row.")};

    package.Functions.Add(
      owner,
      executionOptions,
      "diff",
      "Determine difference",
      "Get the difference between the left and right record.",
      DiffBuilder,
      functionParameterList);
  }

  /// <summary>
  /// Compile-time builder for diff. Each argument must be, by reference identity, one of the shared
  /// old, new or source variable expressions; any other expression, such as a local record, throws.
  /// The result is a call to Diff whose row arguments are the record value expressions found in
  /// scope, or typed null constants when no record of that kind exists.
  /// </summary>
  public static Expression DiffBuilder(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    Dictionary<string, Expression> expressions,
    PSqlScope scope)
  {
    if (scope is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenpse340", "Missing scope.");
    }

    // Exactly two arguments are required, because min and max are both 2.
    ExpressionUtility.CheckParametersMinMaxForFunction(
      owner,
      executionOptions,
      scope.Manager,
      "itgenpse215",
      expressions,
      2,
      2,
      "Diff");

    var leftRecordExpression = expressions?.GetValueOrDefault(LeftRecordParameterName);
    var rightRecordExpression = expressions?.GetValueOrDefault(RightRecordParameterName);

    if (leftRecordExpression is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendsc001", "Missing left record.");
    }

    if (rightRecordExpression is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendsc002", "Missing right record.");
    }

    TriggerVariableType leftTriggerVariableType;
    Expression leftFieldsExpression;

    // Matching uses reference equality against the shared variable expressions, so expressions
    // derived from a trigger variable do not qualify.
    if (leftRecordExpression == TransformToExpression.OldVariable)
    {
      leftTriggerVariableType = TriggerVariableType.Old;
      leftFieldsExpression = TransformToExpression.OldFieldsVariable;
    }
    else if (leftRecordExpression == TransformToExpression.NewVariable)
    {
      leftTriggerVariableType = TriggerVariableType.New;
      leftFieldsExpression = TransformToExpression.OldFieldsVariable;
    }
    else if (leftRecordExpression == TransformToExpression.SourceVariable)
    {
      leftTriggerVariableType = TriggerVariableType.Source;
      leftFieldsExpression = TransformToExpression.SourceFieldsVariable;
    }
    else
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgendsc003",
        "Unknown left trigger variable type.");
    }

    TriggerVariableType rightTriggerVariableType;
    Expression rightFieldsExpression;

    if (rightRecordExpression == TransformToExpression.OldVariable)
    {
      rightTriggerVariableType = TriggerVariableType.Old;
      rightFieldsExpression = TransformToExpression.OldFieldsVariable;
    }
    else if (rightRecordExpression == TransformToExpression.NewVariable)
    {
      rightTriggerVariableType = TriggerVariableType.New;
      rightFieldsExpression = TransformToExpression.OldFieldsVariable;
    }
    else if (rightRecordExpression == TransformToExpression.SourceVariable)
    {
      rightTriggerVariableType = TriggerVariableType.Source;
      rightFieldsExpression = TransformToExpression.SourceFieldsVariable;
    }
    else
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgendsc004",
        "Unknown right trigger variable type.");
    }

    // Walks up to the nearest scope that declares trigger records. If no scope has them, the loop
    // stops at the root and the lookups below find nothing.
    var iScope = scope;

    while (!iScope.HasTriggerRecords && iScope.Parent != null)
    {
      iScope = iScope.Parent;
    }

    // The Try results are ignored; a record that is not found is handled by the null checks below.
    iScope.TryGetTriggerRecord(owner, executionOptions, leftTriggerVariableType, out var leftTriggerRecord);
    iScope.TryGetTriggerRecord(owner, executionOptions, rightTriggerVariableType, out var rightTriggerRecord);

    Expression leftArrayObjectsExpression;

    if (leftTriggerRecord is not null)
    {
      leftArrayObjectsExpression = leftTriggerRecord.ValueExpression;
    }
    else
    {
      // A typed null constant keeps the call signature valid. Diff then reads every column on this
      // side as null and marks nothing as changed.
      leftArrayObjectsExpression = Expression.Constant(null, typeof(ISparseArray));
    }

    Expression rightArrayObjectsExpression;

    if (rightTriggerRecord is not null)
    {
      rightArrayObjectsExpression = rightTriggerRecord.ValueExpression;
    }
    else
    {
      rightArrayObjectsExpression = Expression.Constant(null, typeof(ISparseArray));
    }

    // Owner, options and step come from the compiled lambda's parameters, while the manager is
    // captured as a constant when the expression is built.
    return
      Expression.Call(
        dbmsSyncDiffMethodInfo,
        TransformToExpression.OwnerParameterExpression!,
        TransformToExpression.ExecutionOptionsParameterExpression!,
        TransformToExpression.SqlExecutionStepParameterExpression!,
        Expression.Constant(scope.Manager, typeof(IProviderManager)),
        leftFieldsExpression,
        rightFieldsExpression,
        leftArrayObjectsExpression,
        rightArrayObjectsExpression);
  }

  /// <summary>
  /// Resolved once by reflection when the class initializes, so every built expression reuses the
  /// same MethodInfo.
  /// </summary>
  private static readonly MethodInfo dbmsSyncDiffMethodInfo = DefaultPSqlPackages.ThrowIfNull(
      typeof(DbmsSync).GetMethod(
        nameof(Diff),
        BindingFlags.Static |
        BindingFlags.Public),
      nameof(Diff));

  /// <summary>
  /// Pairs columns by name in the left collection's order. When both sides share one collection
  /// instance, positions are reused directly. Otherwise each left column is looked up in the right
  /// collection, and columns missing there (negative position) are dropped. For example, left (id,
  /// name, qty) against right (id, qty) yields pairs for id and qty only.
  /// </summary>
  public static object Diff(
    GlobalState owner,
    ExecutionOptions? executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    IProviderManager? manager,
    SqlColumnDefinitionCollection leftFields,
    SqlColumnDefinitionCollection rightFields,
    ISparseArray? leftRow,
    ISparseArray? rightRow)
  {
    // Keyed by column name. The bool records whether the column differs, and both side values are
    // kept for formatting.
    Dictionary<string, (bool, object? valueLeft, object? valueRight)> differencesByColumnName = new();

    (string columnName, int leftOrdinal, int rightOrdinal)[] columnNamesWithOrdinals;

    if (ReferenceEquals(leftFields, rightFields))
    {
      columnNamesWithOrdinals =
        leftFields
          .Select(
            f =>
              (f.Name,
               f.Position,
               f.Position))
          .ToArray();
    }
    else
    {
      columnNamesWithOrdinals =
        leftFields
          .Select(
            f =>
              (f.Name,
               f.Position,
               rightFields.GetPositionByColumnNameUnchecked(owner, executionOptions, f.Name)))
          .Where(
            t =>
              t.Item3 >= 0)
          .ToArray();
    }

    foreach (var columnNameWithOrdinals in columnNamesWithOrdinals)
    {
      var columnName = columnNameWithOrdinals.columnName;
      var leftOrdinal = columnNameWithOrdinals.leftOrdinal;
      var rightOrdinal = columnNameWithOrdinals.rightOrdinal;

      // A null row reads as null for every column instead of being indexed.
      var valueLeft = leftRow != null ? leftRow[leftOrdinal] : null;
      var valueRight = rightRow != null ? rightRow[rightOrdinal] : null;

      // A column counts as changed only when both rows exist and the comparer reports unequal
      // values, so a missing row lists every column as unchanged. For example, name 'a' on the
      // left and 'b' on the right gives "name: a -> b".
      var isDifferent =
        leftRow != null &&
          rightRow != null &&
          !SqlUtility.ValueComparer.Equals(valueLeft, valueRight);

      var value = (isDifferent, valueLeft, valueRight);

      differencesByColumnName.AddSafe(
        owner,
        executionOptions,
        columnName,
        value);
    }

    // The 64 characters per column only presize the buffer and do not limit the output length.
    StringBuilder result = new(64 * differencesByColumnName.Count);

    // Changed columns are written first, separated by "; ".
    foreach (var kvp in
             differencesByColumnName
               .Where(
                 kvp =>
                   kvp.Value.Item1))
    {
      if (result.Length > 0)
      {
        result.Append("; ");
      }

      result.Append(kvp.Key);
      result.Append(": ");
      result.Append(FormatValue(kvp.Value.valueLeft));
      result.Append(" -> ");
      result.Append(FormatValue(kvp.Value.valueRight));
    }

    // Unchanged columns follow the changed ones. Each shows the left value, or the right value
    // when the left is null, so a missing left row still prints the right row's values.
    foreach (var kvp in
             differencesByColumnName
               .Where(
              kvp =>
                !kvp.Value.Item1))
    {
      if (result.Length > 0)
      {
        result.Append("; ");
      }

      result.Append(kvp.Key);
      result.Append(": ");
      result.Append(FormatValue(kvp.Value.valueLeft ?? kvp.Value.valueRight));
    }

    return result.ToString();
  }

  /// <summary>
  /// Renders null as the marker [null]; any other value is returned unchanged, and
  /// StringBuilder.Append(object) turns it into text with ToString.
  /// </summary>
  internal static object FormatValue(object? value)
  {
    if (value is null)
    {
      return "[null]";
    }

    return value;
  }
}
