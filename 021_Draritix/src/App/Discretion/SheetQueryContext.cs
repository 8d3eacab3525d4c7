namespace App.Discretion
{
 using System;
 using System.Collections.Generic;
 using System.Globalization;
 using System.Linq;

 using Draritix.Basics;
 using Draritix.Data;
 using Draritix.Data.Providers.Smartsheet;


 /// <summary>
 ///   Holds the state of one Smartsheet query execution and gives access to its
 ///   required parameters and filter values.
 /// </summary>
 internal sealed class SheetQueryContext
 {
  private readonly GlobalState globalState;
  private readonly ExecutionOptions executionOptions;
  private readonly SqlExecutionStep sqlExecutionStep;
  private readonly ObjectKind session;
  private readonly ObjectDefinition definition;
  private readonly QueryObject queryObject;
  private readonly ParameterList parameters;

  /// <summary>
  /// The references are stored without null checks, and the getters return them unchanged.
  /// </summary>
  internal SheetQueryContext(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectKind session, ObjectDefinition definition, QueryObject queryObject, ParameterList parameters) {
   this.globalState = globalState;
   this.executionOptions = executionOptions;
   this.sqlExecutionStep = sqlExecutionStep;
   this.session = session;
   this.definition = definition;
   this.queryObject = queryObject;
   this.parameters = parameters;
  }


  internal GlobalState GlobalState {
   get {
    return globalState;
   }
  }

  internal ExecutionOptions ExecutionOptions {
   get {
    return executionOptions;
   }
  }

  internal Draritix.Basics.SqlExecutionStep ExecutionStep {
   get {
    return sqlExecutionStep;
   }
  }

  internal ObjectKind Session {
   get {
    return session;
   }
  }

  internal ObjectDefinition Definition {
   get {
    return definition;
   }
  }

  internal QueryObject Query {
   get {
    return queryObject;
   }
  }

  internal ParameterList Parameters {
   get {
    return parameters;
   }
  }


  /// <summary> Reads a required string-typed query parameter or throws a typed validation error. </summary>
  internal string GetParameter(String parameterName)
  {
   // A null parameter list is passed to the conversion as null through ?. instead of throwing
   // here.
   String text = DataBasicUtility.ConvertToString(globalState, executionOptions, parameters?.GetValueOrDefault(globalState, executionOptions, parameterName), CultureInfo.InvariantCulture);
   // An empty string counts as missing. Whitespace-only text passes and is returned as is.
   if (string.IsNullOrEmpty(text))
   {
    // The translated message gets the parameter name substituted, and the fixed error code
    // identifies a missing required parameter.
    throw new ValidationException(globalState, executionOptions, "itgensmk311", 
     StringifyFormat.FormatSafe(SmartsheetProvider.GetTranslation(globalState, executionOptions, "fenladex_smk_parameter_required_par1"), parameterName));
   }
   return text;
  }


  /// <summary> Returns the equality filter value for the named column from the query; null when absent. </summary>
  internal string ResolveQueryValue(String columnName) {
   // The filter is looked up again from the query on every call. Nothing is cached here.
   return SmartsheetProvider.GetEqualityFilterValue(globalState, executionOptions, queryObject, columnName);
  }
 }
}
