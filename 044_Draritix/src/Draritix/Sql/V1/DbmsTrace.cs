/*
 * Registers a SQL package for user trace logging with two entries. `put_line` is a procedure that
 * writes one line plus optional metadata to the trace log. `register_exception` is a function that
 * hands the currently caught exception to the provider manager. PutLine runs directly: it converts
 * the named arguments it receives and forwards them to DraritixTrace.WriteLine.
 * `register_exception` is compiled instead: RegisterExceptionBuilder checks that the scope exposes
 * an exception variable and emits a call to RegisterException, which passes that exception to the
 * manager at run time.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

public static class DbmsTrace
{
  #region Constants

  /// <summary>
  /// Looked up once by reflection when the class initializes and reused by every expression that
  /// RegisterExceptionBuilder builds.
  /// </summary>
  private static readonly MethodInfo dbmsTraceRegisterExceptionMethodInfo = DefaultPSqlPackages.ThrowIfNull(
      typeof(DbmsTrace).GetMethod(
        nameof(RegisterException),
        BindingFlags.Static |
        BindingFlags.Public),
      nameof(RegisterException));

  private const string PackageName = "dbms_trace";
  /// <summary>
  /// PutLine reads the arguments dictionary by these keys, so they must stay identical to the names
  /// registered in RegisterPackage.
  /// </summary>
  private const string PARAMETER_NAME_TXT = "txt";
  private const string PARAMETER_NAME_MESSAGE_CODE = "message_code";
  private const string PARAMETER_NAME_NATURAL_KEY = "natural_key";
  private const string PARAMETER_NAME_DURATION_MS = "duration_ms";
  private const string PARAMETER_NAME_QUANTITY = "quantity";
  private const string PARAMETER_NAME_PROVIDER_NAME = "provider_name";
  private const string PARAMETER_NAME_PROVIDER_ALIAS = "provider_alias";
  private const string PARAMETER_NAME_TABLE_NAME = "table_name";
  private const string PARAMETER_NAME_PARTITION_CODE = "partition_code";
  private const string PARAMETER_NAME_PARAMETER_1 = "parameter_1";
  private const string PARAMETER_NAME_PARAMETER_2 = "parameter_2";
  private const string PARAMETER_NAME_PARAMETER_3 = "parameter_3";
  private const string PARAMETER_NAME_PARAMETER_4 = "parameter_4";
  private const string PARAMETER_NAME_PARAMETER_5 = "parameter_5";
  private const string PARAMETER_NAME_PARAMETER_6 = "parameter_6";
  private const string PARAMETER_NAME_PARAMETER_7 = "parameter_7";
  private const string PARAMETER_NAME_PARAMETER_8 = "parameter_8";
  private const string PARAMETER_NAME_PARAMETER_9 = "parameter_9";
  private const string PARAMETER_NAME_PARAMETER_10 = "parameter_10";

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
        "Trace logging utilities",
        "The dbms_trace package provides functions to increase serviceability by logging events.");

    // Declares every put_line argument. Text-typed ones are converted back to strings in PutLine,
    // duration_ms and quantity are converted to numbers, and the ten additional parameters are
    // forwarded as raw objects. Here provider_alias is listed after partition_code, unlike the
    // constants above.
    var functionParameterList = new TableFunctionParameterList
      { new(
          owner,
          executionOptions,
          PARAMETER_NAME_TXT,
          "string",
          "varchar2",
          false,
          defaultValue: null,
          "Text to print to trace logging."),

        new(
          owner,
          executionOptions,
          PARAMETER_NAME_MESSAGE_CODE,
          "string",
          "varchar2",
          false,
          defaultValue: null,
          "Message code."),

        new(
          owner,
          executionOptions,
          PARAMETER_NAME_NATURAL_KEY,
          "string",
          "varchar2",
          false,
          defaultValue: null,
          "Natural key."),

        new(
          owner,
          executionOptions,
          PARAMETER_NAME_DURATION_MS,
          "int32",
          "int32",
          false,
          defaultValue: null,
          "Duration to register (in milliseconds)."),

        new(
          owner,
          executionOptions,
          PARAMETER_NAME_QUANTITY,
          "int64",
          "int64",
          false,
          defaultValue: null,
          "Quantity."),

        new(
          owner,
          executionOptions,
          PARAMETER_NAME_PROVIDER_NAME,
          "string",
          "varchar2",
          false,
          defaultValue: null,
          "Name of provider."),

        new(
          owner,
          executionOptions,
          PARAMETER_NAME_TABLE_NAME,
          "string",
          "varchar2",
          false,
          defaultValue: null,
          "Table name to associate with trace message."),

        new(
          owner,
          executionOptions,
          PARAMETER_NAME_PARTITION_CODE,
          "string",
          "varchar2",
          false,
          defaultValue: null,
          "Partition code."),

        new(
          owner,
          executionOptions,
          PARAMETER_NAME_PROVIDER_ALIAS,
          "string",
          "varchar2",
          false,
          defaultValue: null,
          "Alias of provider."),

        new(
          owner,
          executionOptions,
          PARAMETER_NAME_PARAMETER_1,
          "string",
          "varchar2",
          false,
          defaultValue: null,
          "Additional parameter 1."),

         new(
          owner,
          executionOptions,
          PARAMETER_NAME_PARAMETER_2,
          "string",
          "varchar2",
          false,
          defaultValue: null,
          "Additional parameter 2."),

         new(
          owner,
          executionOptions,
          PARAMETER_NAME_PARAMETER_3,
          "string",
          "varchar2",
          false,
          defaultValue: null,
          "Additional parameter 3."),

         new(
          owner,
          executionOptions,
          PARAMETER_NAME_PARAMETER_4,
          "string",
          "varchar2",
          false,
          defaultValue: null,
          "Additional parameter 4."),

        new(
          owner,
          executionOptions,
          PARAMETER_NAME_PARAMETER_5,
          "string",
          "varchar2",
          false,
          defaultValue: null,
          "Additional parameter 5."),

        new(
          owner,
          executionOptions,
          PARAMETER_NAME_PARAMETER_6,
          "string",
          "varchar2",
          false,
          defaultValue: null,
          "Additional parameter 6."),

        new(
          owner,
          executionOptions,
          PARAMETER_NAME_PARAMETER_7,
          "string",
          "varchar2",
          false,
          defaultValue: null,
          "Additional parameter 7."),

        new(
          owner,
          executionOptions,
          PARAMETER_NAME_PARAMETER_8,
          "string",
          "varchar2",
          false,
          defaultValue: null,
          "Additional parameter 8."),

        new(
          owner,
          executionOptions,
          PARAMETER_NAME_PARAMETER_9,
          "string",
          "varchar2",
          false,
          defaultValue: null,
          "Additional parameter 9."),

        new(
          owner,
          executionOptions,
          PARAMETER_NAME_PARAMETER_10,
          "string",
          "varchar2",
          false,
          defaultValue: null,
          "Additional parameter 10.")};

    package.Functions.AddProcedure(
      owner,
      executionOptions,
      "put_line",
      "Print line of logging",
      "Output the text supplied as parameter to trace logging.",
      PutLine,
      functionParameterList);

    package.Functions.Add(
      owner,
      executionOptions,
      "register_exception",
      "Register exception",
      "Register the current exception on Draritix Cloud, even when suppressed by an exception block. Only valid within an exception block.",
      RegisterExceptionBuilder);
  }

  /// <summary>
  /// Run-time body of put_line. It resolves the provider manager for the argument-count check,
  /// reads each named argument that was supplied, converts the text and numeric ones, and writes
  /// one trace entry. Arguments that are absent keep their defaults, which are null or the fixed
  /// message code below, so a call with only txt logs just the text.
  /// </summary>
  public static void PutLine(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    Dictionary<string, object>? arguments,
    IDataProvider? callingProvider,
    object? tag)
  {
    // The manager comes from the per-execution query state; in this method it is used only for
    // validating the argument count.
    var manager =
      DefaultPSqlPackages.GetProviderManager_RemoteDb(
        owner,
        executionOptions,
        sqlExecutionStep,
        queryStatePerExecution);

    // Accepts between 1 and 18 arguments.
    ExpressionUtility.CheckParametersMinMaxForFunction(
      owner,
      executionOptions,
      manager,
      "itgenpse064",
      arguments,
      1,
      18,
      "PutLine");

    var txt = null as string;
    // Default message code, used when message_code is not passed; a supplied value replaces it
    // even if it converts to null.
    var messageCode = "itgenpse153";
    var naturalKey = null as string;
    // Declared as double? although the argument is converted with ConvertToInt32; the int widens
    // implicitly to double on assignment.
    var durationMs = null as double?;
    var quantity = null as long?;
    var providerName = null as string;
    var tableName = null as string;
    var partitionCode = null as string;
    var providerAlias = null as string;
    var parameter1 = null as object;
    var parameter2 = null as object;
    var parameter3 = null as object;
    var parameter4 = null as object;
    var parameter5 = null as object;
    var parameter6 = null as object;
    var parameter7 = null as object;
    var parameter8 = null as object;
    var parameter9 = null as object;
    var parameter10 = null as object;
    // Level and tags are fixed, so every put_line entry is logged at Info with the user-generated
    // tags, and callers cannot change either.
    var loggingLevel = LoggingLevel.Info;
    var loggingTags = LoggingTags.UserGeneratedTags;

    // A null dictionary skips every read, leaving all defaults in place.
    if (arguments is not null)
    {
      if (arguments.TryGetValue(PARAMETER_NAME_TXT, out var valueTxt))
      {
        // Text arguments go through ConvertToString, so non-string SQL values are also accepted
        // and turned into strings.
        txt = DataBasicUtility.ConvertToString(owner, executionOptions, valueTxt);
      }

      if (arguments.TryGetValue(PARAMETER_NAME_MESSAGE_CODE, out var valueMessageCode))
      {
        messageCode = DataBasicUtility.ConvertToString(owner, executionOptions, valueMessageCode);
      }

      if (arguments.TryGetValue(PARAMETER_NAME_NATURAL_KEY, out var valueNaturalKey))
      {
        naturalKey = DataBasicUtility.ConvertToString(owner, executionOptions, valueNaturalKey);
      }

      if (arguments.TryGetValue(PARAMETER_NAME_DURATION_MS, out var valueDurationMs))
      {
        // duration_ms uses a 32-bit conversion, while quantity below uses a 64-bit one.
        durationMs = DataUtility.ConvertToInt32(owner, executionOptions, valueDurationMs);
      }

      if (arguments.TryGetValue(PARAMETER_NAME_QUANTITY, out var valueQuantity))
      {
        quantity = DataUtility.ConvertToLong(owner, executionOptions, valueQuantity);
      }

      if (arguments.TryGetValue(PARAMETER_NAME_PROVIDER_NAME, out var valueProviderName))
      {
        providerName = DataBasicUtility.ConvertToString(owner, executionOptions, valueProviderName);
      }

      if (arguments.TryGetValue(PARAMETER_NAME_TABLE_NAME, out var valueTableName))
      {
        tableName = DataBasicUtility.ConvertToString(owner, executionOptions, valueTableName);
      }

      if (arguments.TryGetValue(PARAMETER_NAME_PARTITION_CODE, out var valuePartitionCode))
      {
        partitionCode = DataBasicUtility.ConvertToString(owner, executionOptions, valuePartitionCode);
      }

      if (arguments.TryGetValue(PARAMETER_NAME_PROVIDER_ALIAS, out var valueProviderAlias))
      {
        providerAlias = DataBasicUtility.ConvertToString(owner, executionOptions, valueProviderAlias);
      }

      // The additional parameters are forwarded exactly as received, so their runtime type is
      // whatever the SQL expression produced.
      if (arguments.TryGetValue(PARAMETER_NAME_PARAMETER_1, out var valueParameter1))
      {
        parameter1 = valueParameter1;
      }

      if (arguments.TryGetValue(PARAMETER_NAME_PARAMETER_2, out var valueParameter2))
      {
        parameter2 = valueParameter2;
      }

      if (arguments.TryGetValue(PARAMETER_NAME_PARAMETER_3, out var valueParameter3))
      {
        parameter3 = valueParameter3;
      }

      if (arguments.TryGetValue(PARAMETER_NAME_PARAMETER_4, out var valueParameter4))
      {
        parameter4 = valueParameter4;
      }

      if (arguments.TryGetValue(PARAMETER_NAME_PARAMETER_5, out var valueParameter5))
      {
        parameter5 = valueParameter5;
      }

      if (arguments.TryGetValue(PARAMETER_NAME_PARAMETER_6, out var valueParameter6))
      {
        parameter6 = valueParameter6;
      }

      if (arguments.TryGetValue(PARAMETER_NAME_PARAMETER_7, out var valueParameter7))
      {
        parameter7 = valueParameter7;
      }

      if (arguments.TryGetValue(PARAMETER_NAME_PARAMETER_8, out var valueParameter8))
      {
        parameter8 = valueParameter8;
      }

      if (arguments.TryGetValue(PARAMETER_NAME_PARAMETER_9, out var valueParameter9))
      {
        parameter9 = valueParameter9;
      }

      if (arguments.TryGetValue(PARAMETER_NAME_PARAMETER_10, out var valueParameter10))
      {
        parameter10 = valueParameter10;
      }
    }

    // String concatenation treats null as empty, so a missing txt logs just "User: ". Nulls fill
    // the WriteLine slots that put_line does not expose.
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      "User: " + txt,
      messageCode,
      loggingLevel,
      null,
      naturalKey,
      durationMs,
      quantity,
      loggingTags,
      providerName,
      tableName,
      partitionCode,
      providerAlias,
      null,
      parameter1,
      parameter2,
      parameter3,
      parameter4,
      parameter5,
      parameter6,
      parameter7,
      parameter8,
      parameter9,
      parameter10,
      null,
      null,
      null);
  }

  /// <summary>
  /// Compile-time builder for register_exception, which takes no arguments. It is valid only where
  /// the scope exposes an exception variable, that is, inside an exception handler. Elsewhere it
  /// throws a SQL exception with a translated user message while the statement is built, not when
  /// it runs.
  /// </summary>
  public static Expression RegisterExceptionBuilder(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    Dictionary<string, Expression> expressions,
    PSqlScope scope)
  {
    if (scope is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenpse116", "Missing scope.");
    }

    // Min and max are both zero, so any argument is rejected.
    ExpressionUtility.CheckParametersMinMaxForFunction(
      owner,
      executionOptions,
      scope.Manager,
      "itgenpse102",
      expressions,
      0,
      0,
      "RegisterException");

    // A scope without an exception variable means the call is outside an exception block.
    if (scope.ExceptionVariable is null)
    {
      throw new DraritixSqlException(owner, executionOptions, "itgenpse103", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse103_user_message"));
    }

    // Passes the exception variable expression, so the emitted call sees the exception caught at
    // run time rather than a value captured while building.
    return
      Expression.Call(
        dbmsTraceRegisterExceptionMethodInfo,
        TransformToExpression.OwnerParameterExpression!,
        TransformToExpression.ExecutionOptionsParameterExpression!,
        TransformToExpression.SqlExecutionStepParameterExpression!,
        Expression.Constant(scope.Manager, typeof(IProviderManager)),
        scope.ExceptionVariable);
  }

  /// <summary>
  /// Forwards the caught exception to the manager's unexpected-exception handling, with null for
  /// the third argument. This method itself does not rethrow, so the enclosing handler keeps
  /// control after the call.
  /// </summary>
  public static void RegisterException(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    Exception exception)
  {
    manager.HandleUnexpectedException(
      owner,
      executionOptions,
      null,
      exception);
  }
}
