/*
 * Rewrites an SQL query so that three kinds of placeholders become bind-variable references, and
 * puts the values for those binds into a ParameterList the caller passes in.
 * ReplaceParametersInQuery runs three passes in a fixed order. $P{code} items are looked up among
 * the given model parameters, $X{expression} items are evaluated as Excel formulas, and
 * $E{expression} items are evaluated as system variables. Each pass replaces one placeholder at a
 * time and rescans the query from the start until none remain, and any escaping exception gets
 * diagnostic context attached. GetParameterValue separately reads one model parameter's current or
 * default value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control;

/// <summary>
/// Utilities for Draritix Producer Control.
/// </summary>
public partial class Utility : UtilityBase
{
   /// <summary>
   /// Replace the parameters in (Control model) query.
   /// </summary>
   /// <param name="owner">The parent state.</param>
   /// <param name="executionOptions">The execution options.</param>
   /// <param name="block">The Excel block to execute.</param>
   /// <param name="parameterList">Start of the parameter list.</param>
   /// <param name="modelParameters">The Control model parameters in the query.</param>
   /// <param name="sqlQuery">The query for replacement.</param>
   public string ReplaceParametersInQuery(GlobalState owner, ExecutionOptions executionOptions, iea_blocks_v block, ParameterList parameterList, List<iea_parameters_v> modelParameters, String sqlQuery)
   {
      // The whole body runs inside this try so that the catch at the end can attach the block, the
      // parameters and the partly rewritten query to any exception, including the argument
      // failures below.
      try
      {
         // The connection manager is fetched before the argument checks because both the logon
         // check and the bind prefix used in all three passes come from it.
         ConnectionManager connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

         if (parameterList == null)
         {
            throw new DraritixSystemException(owner, executionOptions, "itgenuty657", "Parameter list cannot be null.");
         }

         if (modelParameters == null)
         {
            throw new DraritixSystemException(owner, executionOptions, "itgenuty658", "Parameters cannot be null.");
         }

         if (String.IsNullOrEmpty(sqlQuery) || sqlQuery == null)
         {
            throw new DraritixSystemException(owner, executionOptions, "itgenuty659", "SQL query cannot be null.");
         }

         if (!connectionManager.IsLoggedOn)
         {
            throw new DraritixSystemException(owner, executionOptions, "itgenuty660", "Active connection is required.");
         }

         // The untouched query is kept only so the trace at the end can report whether anything
         // changed and show the text before and after.
         string sqlQueryOld = sqlQuery;

         // Keys are prr_code values, and the default comparer makes each $P name lookup exact and
         // case-sensitive.
         Dictionary<string, iea_parameters_v> parameterDictionary = new Dictionary<string, iea_parameters_v>(modelParameters.Count);

         foreach (iea_parameters_v parameter in modelParameters)
         {
            parameterDictionary.AddSafe(owner, executionOptions, parameter.prr_code, parameter);
         }

         // Replace the Draritix model ($P) variables, with parameters and references to them.
         DraritixTrace.WriteLine(owner, executionOptions, "Change $P parameters (Control model parameters) into bind variables.", "itgenuct141");

         Match match;
         int parameterCounter = 0;
         if (!String.IsNullOrEmpty(sqlQuery))
         {
            // The lazy group stops at the first closing brace, so in "$P{a}}" the name is "a" and
            // the extra brace stays in the query.
            match = Regex.Match(sqlQuery, @"\$P\{(.*?)\}");
            while (match is { Success: true })
            {
               String modelParameterName = match.Groups[1].Value;

               if (parameterDictionary.TryGetValue(modelParameterName, out iea_parameters_v parameterModel))
               {
                  String parameterValue = ParameterValue(parameterModel);

                  // The tail skips the whole placeholder, where 4 covers "$P{" plus "}". For "x =
                  // $P{cust}" the match starts at 4 and the name has length 4, so the text resumes
                  // at 12, giving "x = " + prefix + "cust". The replaced placeholder is gone, so
                  // rescanning from the start moves on to the next one.
                  sqlQuery =
                     sqlQuery.Substring(0, match.Index)
                     + connectionManager.GetSqlPrefixParameter(owner, executionOptions) + parameterModel.prr_code
                     + sqlQuery.Substring(match.Index + match.Groups[1].Value.Length + 4);

                  // The bind name is the parameter code itself, so every occurrence of the same $P
                  // code shares one bind, which is added once and always with data type "string".
                  if (!parameterList.Contains(parameterModel.prr_code))
                  {
                     parameterList.Add(owner, executionOptions, parameterModel.prr_code, "string", parameterValue);
                  }

                  parameterCounter++;

                  if (!String.IsNullOrEmpty(sqlQuery))
                  {
                     match = Regex.Match(sqlQuery, @"\$P\{(.*?)\}");
                  }
                  else
                  {
                     match = null;
                  }
               }
               else
               {
                  // A $P code with no matching model parameter stops the whole rewrite, and the
                  // message names the code and, when a block is given, its block code.
                  throw new ValidationException(owner, executionOptions, "itgenuty269", Producer.Data.DataContext.Current.Translations.fenladex_cannot_find_parameter.FormatSafe(modelParameterName, block?.blk_code));
               }
            }
         }

         // Replace the Draritix Excel ($X) variables, with parameters and references to them.
         DraritixTrace.WriteLine(owner, executionOptions, "Change $X parameters (Excel expressions) into bind variables.", "itgenuct142");

         // Counters restart for each pass, so $X binds are numbered ex0, ex1, ... in order of
         // appearance, separately from the ef names of the $E pass.
         parameterCounter = 0;
         if (!String.IsNullOrEmpty(sqlQuery))
         {
            match = Regex.Match(sqlQuery, @"\$X\{(.*?)\}");
            while (match is { Success: true })
            {
               String excelExpression = match.Groups[1].Value;

               try
               {
                  // The $P pass has already run, so any $P{...} text inside this expression has
                  // become a bind reference before the formula is evaluated.
                  Object parameterValue = Current.EvaluateExcelFormula(owner, executionOptions, excelExpression);

                  string dotNetDataType;

                  // A null result has no runtime type to map, so it is bound with the generic
                  // "object" type.
                  if (parameterValue == null)
                  {
                     dotNetDataType = "object";
                  }
                  else
                  {
                     dotNetDataType = DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, parameterValue.GetType());
                  }

                  // Each occurrence gets a fresh name, even when the same expression appears
                  // twice, so each one is evaluated and bound separately.
                  String parameterName = $"ex{parameterCounter}";

                  sqlQuery =
                     sqlQuery.Substring(0, match.Index)
                     + connectionManager.GetSqlPrefixParameter(owner, executionOptions) + parameterName
                     + sqlQuery.Substring(match.Index + match.Groups[1].Value.Length + 4);

                  // If the caller's list already holds a parameter with this name, that entry is
                  // kept and this value is not added, while the query still refers to the name.
                  if (!parameterList.Contains(parameterName))
                  {
                     parameterList.Add(owner, executionOptions, parameterName, dotNetDataType, parameterValue);
                  }

                  parameterCounter++;

                  if (!String.IsNullOrEmpty(sqlQuery))
                  {
                     match = Regex.Match(sqlQuery, @"\$X\{(.*?)\}");
                  }
                  else
                  {
                     match = null;
                  }
               }
               catch (Exception e)
               {
                  // Any failure in this iteration lands here, not only a failed evaluation. A
                  // ValidationException keeps its own message code when it has one, and anything
                  // else gets a fixed fallback code.
                  String messageCode;
                  if (e is ValidationException ve)
                  {
                     if (string.IsNullOrEmpty(ve.MessageCode) || ve.MessageCode == null)
                     {
                        messageCode = "itgenuty544";
                     }
                     else
                     {
                        messageCode = ve.MessageCode;
                     }
                  }
                  else
                  {
                     messageCode = "itgenutz187";
                  }

                  // Without a block, the message variant that takes only the expression is used.
                  if (block == null)
                  {
                     throw new ValidationException(owner, executionOptions, messageCode,
                        Producer.Data.DataContext.Current.Translations.
                           fenladex_cannot_evaluate_formula_par1.FormatSafe(excelExpression
                           ), innerException: e);
                  }
                  else
                  {
                     throw new ValidationException(owner, executionOptions, messageCode,
                        Producer.Data.DataContext.Current.Translations.
                           fenladex_cannot_evaluate_formula.FormatSafe(excelExpression, block.blk_code
                           ), innerException: e);
                  }
               }
            }
         }

         // Replace the system variables ($E), with parameters and references to them.
         DraritixTrace.WriteLine(owner, executionOptions, "Change $E parameters (system variables) into bind variables.", "itgenuct143");

         parameterCounter = 0;
         if (!String.IsNullOrEmpty(sqlQuery))
         {
            match = Regex.Match(sqlQuery, @"\$E\{(.*?)\}");
            while (match is { Success: true })
            {
               String excelExpression = match.Groups[1].Value;

               // The evaluator returns a tuple, and only its first item, the value, is used.
               try
               {
                  (object value, _, _) = Current.EvaluateSystemVariable(owner, executionOptions, excelExpression, null);

                  // Unlike the $X pass, a null value is rejected here. This exception is caught
                  // below and rewrapped as a ValidationException naming the expression.
                  if (value == null)
                  {
                     throw new DraritixSystemException(owner, executionOptions, "itgenuty577", $"Can not determine type of outcome of formula '{excelExpression}'.");
                  }

                  object parameterValue = value  ;

                  string dotNetDataType = DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, parameterValue.GetType());

                  // $E binds are named ef0, ef1, ... by occurrence, in the same way as the $X
                  // pass.
                  String parameterName = $"ef{parameterCounter}";

                  sqlQuery =
                     sqlQuery.Substring(0, match.Index)
                     + connectionManager.GetSqlPrefixParameter(owner, executionOptions) + parameterName
                     + sqlQuery.Substring(match.Index + match.Groups[1].Value.Length + 4);

                  if (!parameterList.Contains(parameterName))
                  {
                     parameterList.Add(owner, executionOptions, parameterName, dotNetDataType, parameterValue);
                  }

                  parameterCounter++;

                  if (!String.IsNullOrEmpty(sqlQuery))
                  {
                     match = Regex.Match(sqlQuery, @"\$E\{(.*?)\}");
                  }
                  else
                  {
                     match = null;
                  }
               }
               catch (Exception e)
               {
                  // Every failure of an $E iteration, including the null check above, surfaces
                  // with this same message code.
                  throw new ValidationException(owner,
                     executionOptions, "itgenuty349",
                     Producer.Data.DataContext.Current.Translations.
                        fenladex_cannot_evaluate_formula.FormatSafe(excelExpression, block?.blk_code
                        ), innerException: e);
               }
            }
         }

         // An empty result can only come from the replacements, since an empty input was rejected
         // earlier. It is logged as a warning but still returned.
         if (String.IsNullOrEmpty(sqlQuery))
         {
            DraritixTrace.WriteLine(
               owner,
               executionOptions,
               "SQL query became empty after replacing parameters.",
               "itgenuct144",
               level: LoggingLevel.Warning);
         }
         else
         {
            // Unchanged text means no placeholder was found. In the changed case, both versions
            // are logged in full.
            if (sqlQueryOld.Equals(sqlQuery))
            {
               DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  "Parameters: query required no changes to include parameters.",
                  "itgenuct145");
            }
            else
            {
               DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $@"Parameters, changed query:{Environment.NewLine}{sqlQueryOld}{Environment.NewLine}into:{Environment.NewLine}{sqlQuery}",
                  "itgenuct146");
            }
         }

         return sqlQuery;
      }
      catch (Exception e)
      {
         // At this point sqlQuery holds the query as far as it was rewritten, not necessarily the
         // input text. The null-conditional reads keep these lines from failing when one of the
         // input checks is what threw.
         e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-replace-query-block-code", block?.blk_code);
         e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-replace-query-query-parameters", parameterList?.ToString());
         e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-replace-query-model-parameters", modelParameters == null ? null : StringifyFormat.JoinNull(", ", modelParameters.Select(i => i.prr_code)));
         e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-replace-query-query", sqlQuery);

         // A bare throw rethrows the same exception with its original stack trace, now carrying
         // the extra data entries.
         throw;
      }
   }

   /// <summary>
   /// Gets the parameter value from the model.
   /// 
   /// Uses the current value from the model when present, else use the default value.
   /// </summary>
   /// <param name="owner">The owning state.</param>
   /// <param name="executionOptions">The execution options.</param>
   /// <param name="settings">Settings for the model connection.</param>
   /// <param name="name">The name of the parameter, case sensitive search.</param>
   public object GetParameterValue(GlobalState owner, ExecutionOptions executionOptions,
      iea_database_v settings, string name)
   {
      // An unknown code throws here rather than returning null.
      iea_parameters_v parameter = ModelRepository.GetParameterByCode(owner, executionOptions, settings, name)
                                   ?? throw new DraritixSystemException(owner, executionOptions, "itgenut307", Producer.Data.DataContext.Current.Translations.fenladex_unknown_parameter_par1.FormatSafe(name));

      // The default is used only when the current value is null, so an empty current value is
      // returned as it is.
      string? currentValue = parameter.prr_current_value
                             ?? parameter.prr_default_value;

      return currentValue;
   }
}
