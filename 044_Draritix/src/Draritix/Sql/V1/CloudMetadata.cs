/*
 * Registers a PSQL package with three functions that run a cloud application module through the
 * remote database provider: one returns a number, one binary and one text. RegisterPackage builds
 * a single parameter list and attaches one builder per function: an optional application code, a
 * required module code and twenty optional numbered values. At compile time each builder checks
 * the argument count, turns the two codes into string expressions and pads missing numbered values
 * with null. It then emits an Expression.Call to the matching public static runtime method, which
 * is found by reflection when the class is first used. At run time those methods get the provider
 * from the per-execution query state, and on failure they attach the codes to the exception before
 * rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

using Draritix.Basics;

using Draritix.Data;

using static Draritix.Sql.V1.DefaultPSqlPackages;

namespace Draritix.Sql.V1;


  /// <summary>
  /// The reflected MethodInfo fields are looked up by method name string, so renaming
  /// ExecuteModule, ExecuteModuleReturningBinary or ExecuteModuleReturningText makes ThrowIfNull
  /// fail when the class is first used.
  /// </summary>
  public static class CloudMetadata
  {
    /*
     * Package
     */

    private const string PackageName = "cloud_metadata";

    /*
     * Execute module.
     */
    private const int MaxParameterCountOnExecuteModule = 20;

    /// <summary>
    /// The numbered names built from this prefix must match in RegisterPackage and
    /// GetParametersForExecuteModel; otherwise padding would add names the function never declared.
    /// </summary>
    private const string ParameterNamePrefix = "parameter_";

    /*
     * Execute module.
     */
    private static readonly MethodInfo executeModuleMethodInfo = DefaultPSqlPackages.ThrowIfNull(typeof(CloudMetadata).GetMethod("ExecuteModule", BindingFlags.Static | BindingFlags.Public), "ExecuteModule");

    /*
     * Execute module resulting in binary.
     */
    private static readonly MethodInfo executeModuleReturningBinaryMethodInfo = DefaultPSqlPackages.ThrowIfNull(typeof(CloudMetadata).GetMethod("ExecuteModuleReturningBinary", BindingFlags.Static | BindingFlags.Public), "ExecuteModuleReturningBinary");

    /*
     * Execute module resulting in text.
     */
    private static readonly MethodInfo executeModuleReturningTextMethodInfo = DefaultPSqlPackages.ThrowIfNull(typeof(CloudMetadata).GetMethod("ExecuteModuleReturningText", BindingFlags.Static | BindingFlags.Public), "ExecuteModuleReturningText");

    /// <summary>
    /// The same TableFunctionParameterList instance is handed to all three functions, so adding or
    /// changing a parameter here changes all three signatures at once. Its capacity of 22 is the
    /// two codes plus twenty numbered values.
    /// </summary>
    public static void RegisterPackage(
      GlobalState owner, ExecutionOptions executionOptions,
      PredefinedPackages packages)
    {
      // The package is created first because the functions below are registered on its Functions
      // collection.
      var package = packages.Add(owner, executionOptions, PackageName, "Cloud HTTP metadata utilities", @"The cloud_metadata package provides access to metadata of Draritix Cloud applications.");

      /*
       * Execute module.
       */

      TableFunctionParameterList executeModuleTableFunctionParameters = new TableFunctionParameterList(2 + MaxParameterCountOnExecuteModule)
                                                                        {
                                                                          new(owner, executionOptions, "application_code", "string", "varchar2", false, null, "Application code; defaults to current application."),
                                                                          new(owner, executionOptions, "module_code", "string", "varchar2", true, null, "Module code."),
                                                                        };

      // Adds parameter_1 through parameter_20, each flagged false like application_code;
      // module_code is the only entry flagged true, which matches the GetParameterByName calls in
      // the builders.
      for (int m = 1; m <= MaxParameterCountOnExecuteModule; m++)
      {
        executeModuleTableFunctionParameters.Add(
          new(
            owner, executionOptions,
            $"{ParameterNamePrefix}{m}", "string", "varchar2", false, null, $"Value for parameter #{m}."));
      }

      package.Functions.Add(
        owner, executionOptions,
        "execute_module", "Run module", "Runs a module, specified by application code, module code and parameter values. Output is ignore.",
        ExecuteModuleBuilder,
        executeModuleTableFunctionParameters);

      package.Functions.Add(
        owner, executionOptions,
        "execute_module_returning_binary", "Retrieve binary output of a module", "Runs another module, specified by application code, module code and parameter values. Returns the output as binary.",
        ExecuteModuleReturningBinaryBuilder,
        executeModuleTableFunctionParameters);

      package.Functions.Add(
        owner, executionOptions,
        "execute_module_returning_text", "Retrieve text output of a module", "Runs another module, specified by application code, module code and parameter values. Returns the output as text.",
        ExecuteModuleReturningTextBuilder,
        executeModuleTableFunctionParameters);

    }

    /*
     * Execute module.
     */

    public static Expression ExecuteModuleBuilder(GlobalState owner,
                                                  ExecutionOptions executionOptions,
                                                  SqlExecutionStep sqlExecutionStep,
                                                  Dictionary<string, Expression> expressions,
                                                  PSqlScope? scope)
    {
      if (executeModuleMethodInfo is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenpse113", "Missing cloud_metadata execute module method.");
      }

      // The scope is needed for scope.Manager in the count check and is passed on to the padding
      // helper.
      if (scope is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenpse119", "Missing scope.");
      }

      // The argument count must lie between 2 and 22, that is, the two codes plus up to twenty
      // numbered values. The error code and function name show which of the three builders
      // rejected the call.
      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, scope.Manager, "itgenpse091", expressions, 2, 2 + MaxParameterCountOnExecuteModule, "ExecuteModule");

      // The lookup is optional, so the result is null when the caller left out application_code.
      var applicationCodeExpression = ExpressionUtility.GetParameterByName(owner, executionOptions, expressions, "application_code", false);

      // A missing application code becomes a typed null string constant, so Expression.Call still
      // gets a string argument and the runtime method receives null. The parameter description
      // says this means the current application.
      var applicationCodeParameter = applicationCodeExpression is null
                                       ? Expression.Constant(null, typeof(string))
                                       : Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, applicationCodeExpression);

      // module_code is fetched as required, so there is no null branch like the one for the
      // application code.
      var moduleCodeParameter = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, ExpressionUtility.GetParameterByName(owner, executionOptions, expressions, "module_code", true));

      // Builds the single expression that the runtime method receives as its parameters
      // dictionary.
      var parametersDictionairyExpression = GetParametersForExecuteModel(owner, executionOptions, sqlExecutionStep, expressions, scope);

      // Expression.Call checks argument count and types against the reflected method when it is
      // built, so this order must match ExecuteModule's seven parameters exactly.
      var resultExpression =
        Expression.Call(
          executeModuleMethodInfo,
          TransformToExpression.OwnerParameterExpression,
          TransformToExpression.ExecutionOptionsParameterExpression,
          TransformToExpression.SqlExecutionStepParameterExpression,
          TransformToExpression.QueryStateParameterExpression,
          applicationCodeParameter,
          moduleCodeParameter,
          parametersDictionairyExpression
        );

      return resultExpression;
    }

    /// <summary>
    /// Runtime side of execute_module: it passes through the long from ExecuteApplicationModule,
    /// and every argument may be null.
    /// </summary>
    public static long ExecuteModule(GlobalState owner,
                                     ExecutionOptions executionOptions,
                                     SqlExecutionStep sqlExecutionStep,
                                     IQueryStatePerExecution? queryStatePerExecution,
                                     string? applicationCode,
                                     string? moduleCode,
                                     Dictionary<string, object?>? parameters)
    {
      try
      {
        // The provider manager is resolved on each call from the per-execution query state rather
        // than cached in this class.
        var providerManager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

        var result =
          DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager)
                         .ExecuteApplicationModule(owner, executionOptions, applicationCode, moduleCode, parameters);

        return result;
      }
      catch (Exception ex)
      {
        // Attaches both codes to the exception's Data under fixed keys, so whoever handles the
        // error can see which module failed.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-psql-exec-ame-application-code", applicationCode, false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-psql-exec-ame-module-code", moduleCode, false);

        // A bare throw rethrows the same exception with its original stack trace and the added
        // Data.
        throw;
      }
    }

    /*
     * Execute module resulting in binary.
     */

    public static Expression ExecuteModuleReturningBinaryBuilder(GlobalState owner,
                                                                 ExecutionOptions executionOptions,
                                                                 SqlExecutionStep sqlExecutionStep,
                                                                 Dictionary<string, Expression> expressions,
                                                                 PSqlScope? scope)
    {
      // Same sequence as ExecuteModuleBuilder, but with its own error codes, so a failure points
      // to the binary builder.
      if (executeModuleReturningBinaryMethodInfo is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenpse114", "Missing cloud_metadata execute module returning binary method.");
      }

      if (scope is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenpse120", "Missing scope.");
      }

      // Same 2 to 22 range; itgenpse092 identifies this builder in the error.
      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, scope.Manager, "itgenpse092", expressions, 2, 2 + MaxParameterCountOnExecuteModule, "ExecuteModuleReturningBinary");

      var applicationCodeExpression = ExpressionUtility.GetParameterByName(owner, executionOptions, expressions, "application_code", false);

      var applicationCodeParameter = applicationCodeExpression is null
                                       ? Expression.Constant(null, typeof(string))
                                       : Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, applicationCodeExpression);

      var moduleCodeParameter = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, ExpressionUtility.GetParameterByName(owner, executionOptions, expressions, "module_code", true));

      var parametersDictionairyExpression = GetParametersForExecuteModel(owner, executionOptions, sqlExecutionStep, expressions, scope);

      // The arguments match ExecuteModuleReturningBinary, whose parameters are the same seven as
      // ExecuteModule's.
      var resultExpression =
        Expression.Call(
          executeModuleReturningBinaryMethodInfo,
          TransformToExpression.OwnerParameterExpression,
          TransformToExpression.ExecutionOptionsParameterExpression,
          TransformToExpression.SqlExecutionStepParameterExpression,
          TransformToExpression.QueryStateParameterExpression,
          applicationCodeParameter,
          moduleCodeParameter,
          parametersDictionairyExpression
        );

      return resultExpression;
    }

    /// <summary>
    /// Runtime side of the binary function: it returns whatever byte array
    /// ExecuteApplicationModuleBinary yields, including null.
    /// </summary>
    public static byte[]? ExecuteModuleReturningBinary(GlobalState owner,
                                                       ExecutionOptions executionOptions,
                                                       SqlExecutionStep sqlExecutionStep,
                                                       IQueryStatePerExecution? queryStatePerExecution,
                                                       string? applicationCode,
                                                       string? moduleCode,
                                                       Dictionary<string, object?>? parameters)
    {
      try
      {
        var providerManager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);
        
        var result =
          DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager)
                         .ExecuteApplicationModuleBinary(owner, executionOptions, applicationCode, moduleCode, parameters);

        return result;
      }
      catch (Exception ex)
      {
        // Uses the same Data keys as the other two runtime methods, so error handlers read them
        // the same way whichever function failed.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-psql-exec-ame-application-code", applicationCode, false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-psql-exec-ame-module-code", moduleCode, false);

        throw;
      }
    }

    /*
     * Execute module resulting in text.
     */

    public static Expression ExecuteModuleReturningTextBuilder(GlobalState owner,
                                                               ExecutionOptions executionOptions,
                                                               SqlExecutionStep sqlExecutionStep,
                                                               Dictionary<string, Expression> expressions,
                                                               PSqlScope? scope)
    {
      // Same sequence as the other two builders, with text-specific error codes itgenpse115,
      // itgenpse121 and itgenpse090.
      if (executeModuleReturningTextMethodInfo is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenpse115", "Missing cloud_metadata execute module returning text method.");
      }

      if (scope is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenpse121", "Missing scope.");
      }

      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, scope.Manager, "itgenpse090", expressions, 2, 2 + MaxParameterCountOnExecuteModule, "ExecuteModuleReturningText");

      var applicationCodeExpression = ExpressionUtility.GetParameterByName(owner, executionOptions, expressions, "application_code", false);

      var applicationCodeParameter = applicationCodeExpression is null
                                       ? Expression.Constant(null, typeof(string))
                                       : Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, applicationCodeExpression);

      var moduleCodeParameter = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, ExpressionUtility.GetParameterByName(owner, executionOptions, expressions, "module_code", true));

      var parametersDictionairyExpression = GetParametersForExecuteModel(owner, executionOptions, sqlExecutionStep, expressions, scope);

      // Targets ExecuteModuleReturningText, which takes the same seven parameters as the other
      // runtime methods.
      var resultExpression =
        Expression.Call(
          executeModuleReturningTextMethodInfo,
          TransformToExpression.OwnerParameterExpression,
          TransformToExpression.ExecutionOptionsParameterExpression,
          TransformToExpression.SqlExecutionStepParameterExpression,
          TransformToExpression.QueryStateParameterExpression,
          applicationCodeParameter,
          moduleCodeParameter,
          parametersDictionairyExpression
        );

      return resultExpression;
    }

    /// <summary>
    /// Runtime side of the text function: it returns the string from ExecuteApplicationModuleText
    /// unchanged.
    /// </summary>
    public static string? ExecuteModuleReturningText(GlobalState owner,
                                                     ExecutionOptions executionOptions,
                                                     SqlExecutionStep sqlExecutionStep,
                                                     IQueryStatePerExecution? queryStatePerExecution,
                                                     string? applicationCode,
                                                     string? moduleCode,
                                                     Dictionary<string, object?>? parameters)
    {
      try
      {
        var providerManager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

        var result =
          DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager)
                         .ExecuteApplicationModuleText(owner, executionOptions, applicationCode, moduleCode, parameters);

        return result;
      }
      catch (Exception ex)
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-psql-exec-ame-application-code", applicationCode, false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-psql-exec-ame-module-code", moduleCode, false);
        // Only in the text variant, the parameter names (keys only, not values) are also recorded,
        // joined with ", ". For example, the padded set yields parameter_1, parameter_2 and so on.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-psql-exec-ame-module-parameters", StringifyFormat.JoinNull(", ", parameters?.Select(x => x.Key)), false);

        throw;
      }
    }

    /// <summary>
    /// Builds the parameters argument shared by all three builders. It removes the two codes and
    /// makes sure every numbered name from 1 to 20 is present before converting the map.
    /// </summary>
    private static Expression GetParametersForExecuteModel(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Dictionary<string, Expression>? expressions, PSqlScope scope)
    {
      // Any keys other than the two codes and the numbered names stay in the map and are passed
      // on.
      if (expressions is not null)
      {
        // The removals and padding go to the clone, while the presence check in the loop reads the
        // original expressions.
        var newExpressions = expressions.Clone();

        // applicationCodeParameter and moduleCodeParameter are removed.
        newExpressions.Remove("application_code");
        // The codes travel as separate call arguments, so they are removed to keep them out of the
        // module parameters.
        newExpressions.Remove("module_code");

        // Despite its name, this is a null string constant, and every missing slot shares this one
        // expression node.
        Expression emptyStringExpression = Expression.Constant(null, typeof(string));

        // Example: if the caller passes module_code and parameter_2, the loop adds parameter_1 and
        // parameter_3 through parameter_20 as null, giving 20 numbered entries in total.
        for (int i = 1; i <= MaxParameterCountOnExecuteModule; i++)
        {
          string parameterName = $"{ParameterNamePrefix}{i}";

          // Checking the original is enough here, because the clone differs from it only in the
          // two removed code keys.
          if (!expressions.ContainsKey(parameterName))
          {
            newExpressions.AddSafe(owner, executionOptions, parameterName, emptyStringExpression);
          }
        }

        // Turns the padded name-to-expression map into the single expression passed as the
        // parameters argument.
        return ExpressionUtility.ToSqlArrayExpression(owner, executionOptions, sqlExecutionStep, newExpressions);
      }

      // The cast gives the null literal a type, so the call binds to the dictionary-taking form of
      // ToSqlArrayExpression. In this case no padding happens.
      return ExpressionUtility.ToSqlArrayExpression(owner, executionOptions, sqlExecutionStep, (Dictionary<string, Expression>?)null);
    }
  }
