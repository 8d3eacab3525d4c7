using System;
using System.Collections.Generic;
using System.Linq.Expressions;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Utilities to extend exceptions.
/// </summary>
public static class DbmsException
{
  #region Fields, properties and constants

  /// <summary>
  /// Name of this package.
  /// </summary>
  private const string PackageName = "dbms_exception";

  /// <summary>
  /// Parameter with the key.
  /// </summary>
  private const string PARAMETER_NAME_KEY = "key";

  /// <summary>
  /// Parameter with the value.
  /// </summary>
  private const string PARAMETER_NAME_VALUE = "value";

  /// <summary>
  /// Method info for AddData.
  /// </summary>
  private static readonly System.Reflection.MethodInfo dbmsExceptionAddDataMethodInfo =
    DefaultPSqlPackages.ThrowIfNull<System.Reflection.MethodInfo>(
      typeof(DbmsException).GetMethod(nameof(AddData), System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static),
      nameof(AddData));

  #endregion Fields, properties and constants

  #region Registration

  /// <summary>
  /// Registers dbms_exception with add_data, which is compiled through AddDataBuilder into a call
  /// to AddData rather than invoked directly.
  /// </summary>
  public static void RegisterPackage(GlobalState owner, ExecutionOptions executionOptions, PredefinedPackages packages)
  {
    var package =
      packages.Add(owner, executionOptions, PackageName,
        "Exception utilities",
        "The dbms_exception package provides functions on exception handling.");

    // Capacity 2 matches the exact argument count enforced in AddDataBuilder.
    var addDataParameters = new TableFunctionParameterList(2);
    addDataParameters.Add(
      new TableFunctionParameter(owner, executionOptions,
        PARAMETER_NAME_KEY, "string", "varchar2", false, null,
        "Key to store value with."));
    addDataParameters.Add(
      new TableFunctionParameter(owner, executionOptions,
        PARAMETER_NAME_VALUE, "string", "varchar2", true, null,
        "Value to add to exception."));

    package.Functions
      .AddProcedure(owner, executionOptions,
        "add_data",
        "Add data to the current exception.",
        "Extend the parameters of the current exception by a key/value pair.",
        AddDataBuilder, addDataParameters);
  }

  #endregion Registration

  #region Implementation

  /// <summary>
  /// When building an argument for DBMS_EXCEPTION.ADD_DATA.
  /// </summary>
  /// <param name="owner">State owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step.</param>
  /// <param name="expressions">Expression components of the call.</param>
  /// <param name="scope">Scope to use for the argument.</param>
  /// <returns>Corresponding evaluatable expression.</returns>
  public static Expression AddDataBuilder(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    Dictionary<string, Expression> expressions, PSqlScope scope)
  {
    // A scope is required because the exception variable and manager come from it; without one the
    // call cannot be built at all.
    if (scope == null)
    {
      throw new DraritixSystemException(owner, executionOptions,
        "itgenpse155",
        "Missing scope.");
    }

    // Exactly two arguments, key and value, are required.
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, scope.Manager,
      "itgenpse156",
      expressions, 2, 2,
      nameof(AddData));

    // Rejects add_data outside an exception handler at build time, since only a handler scope
    // holds an exception variable to extend.
    if (scope.ExceptionVariable == null)
    {
      throw new DraritixSqlException(owner, executionOptions,
        "itgenpse157",
        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
          "fenladex_sql_pse103_user_message"));
    }
     
    // Both arguments are coerced to object so they fit AddData's object parameters whatever their
    // static type in the script.
    var keyArgument = Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep,
      ExpressionUtility.GetParameterByName(owner, executionOptions, expressions, PARAMETER_NAME_KEY, true));

    var valueArgument = Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep,
      ExpressionUtility.GetParameterByName(owner, executionOptions, expressions, PARAMETER_NAME_VALUE, true));

    // The manager is captured as a constant at build time, and the exception variable is read when
    // the expression runs. The argument order must match AddData's signature exactly.
    return Expression.Call(dbmsExceptionAddDataMethodInfo,
      TransformToExpression.OwnerParameterExpression,
      TransformToExpression.ExecutionOptionsParameterExpression,
      TransformToExpression.SqlExecutionStepParameterExpression,
      Expression.Constant(scope.Manager, typeof(IProviderManager)),
      scope.ExceptionVariable,
      keyArgument, valueArgument);
  }

  /// <summary>
  /// Extends the exception data with a key/value pair.
  /// </summary>
  /// <param name="owner">State owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step.</param>
  /// <param name="manager">Provider manager come across.</param>
  /// <param name="ex">Exception to extend.</param>
  /// <param name="key">Key for the key/value pair.</param>
  /// <param name="value">Value for the key/value pair.</param>
  public static void AddData(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    IProviderManager manager, Exception ex,
    object key, object value)
  {
    // A null key is rejected with a user-facing error; a null value is allowed.
    if (key == null)
    {
      throw new DraritixSqlException(owner, executionOptions,
        "itgenpse158",
        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
          "fenladex_sql_pse158_msg"));
    }

    // Adds the pair to the exception's Data; by its name the helper keeps an existing entry for
    // the same key rather than overwriting it.
    ex.Data.AddOrKeepUntyped(owner, executionOptions, key, value);
  }

  #endregion Implementation
}
