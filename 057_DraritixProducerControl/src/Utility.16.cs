using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Helpers.Conversions;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Integration;
using Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Data utilities.
  /// </summary>
  public partial class Utility : UtilityBase
  {
    /// <summary>
    /// A missing language and any language other than Visual Basic .NET or C# both throw.
    /// </summary>
    private CompilerLanguage ToCompilerLanguage(iea_hooks_vHok_language? language)
    {
      if (!language.HasValue)
      {
        throw new Exception("Programming language not specified; you can specify Visual Basic .NET or C# as programming language.");
      }

      switch (language.GetValueOrDefault())
      {
        case iea_hooks_vHok_language.hok_visual_basic_dot_net:
          return CompilerLanguage.VisualBasicDotNet;
        case iea_hooks_vHok_language.hok_c_sharp:
          return CompilerLanguage.CSharp;
        default:
          throw new Exception(string.Format("Programming language {0} is not supported.", language));
      }
    }

    /// <summary>
    /// Retrieves a loaded assembly whose location matches the specified location.
    /// </summary>
    /// <param name="location">Location of the assembly.</param>
    /// <returns>Associated assembly or <code>null</code>.</returns>
    private System.Reflection.Assembly FindLoadedAssembly(string location)
    {
      System.Reflection.Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

      for (int i = 0; i < assemblies.Length; i++)
      {
        System.Reflection.Assembly currentAssembly = assemblies[i];

        try
        {
          // The comparison ignores case under the current culture, and the first matching assembly
          // is returned.
          if (currentAssembly.Location.Equals(location, StringComparison.CurrentCultureIgnoreCase))
          {
            return currentAssembly;
          }
        }
        catch (Exception) // Unable to load location, for example, when the assembly is generated at runtime or loaded from memory.
        { }
      }

      return null;
    }

    /// <summary>
    /// Retrieves the model cache for the specified workbook.
    /// </summary>
    /// <param name="workbook">Workbook instance to retrieve the repository for.</param>
    public ModelCache GetModelCache(Microsoft.Office.Interop.Excel.Workbook workbook)
    {
      ModelCache modelCache;
      if (modelCaches.TryGetValue(workbook, out modelCache))
      {
        return modelCache;
      }

      // It is possible the workbook is not opened by this add-in instance.
      // Read from the file.
      bool repositorySettingsLoaded = Current.ReadWorkbookRepository(workbook);

      // The lookup is repeated after reading the workbook repository. Null is returned when the
      // workbook still has no model cache.
      if (modelCaches.TryGetValue(workbook, out modelCache))
      {
        return modelCache;
      }

      return null;
    }

    /// <summary>
    /// Removes any settings from the repository associated with the specified workbook.
    /// </summary>
    public void RemoveRepositorySettings(Microsoft.Office.Interop.Excel.Workbook workbook)
    {
      // Removing a workbook that has no cache entry does nothing.
      bool workbookRemoved = modelCaches.Remove(workbook);
    }

    /// <summary>
    /// Constructs the query for the specified block and parameter values and sets-up
    /// the select fields collections.
    /// </summary>
    /// <param name="modelCache">Model cache for the currently loaded workbook. Cannot be <code>null</code>.</param>
    /// <param name="block">Block instance to generate the query for.</param>
    /// <param name="parameterList">Resulting parameters required to execute the statement.</param>
    /// <param name="originalSelectFields">All fields reported by the query; filled by this method.</param>
    /// <param name="additionalSelectFields">All fields which are required so that flag expressions can be validated; filled by this method.</param>
    /// <param name="addAdditionalSelectFields">Indication to add fields which are required to validate implicit actions to the select, for example, on insert.</param>
    /// <param name="format">Indication the query should be formatted.</param>
    /// <param name="replaceWhere">Expression to replace the filter clause expression with.</param>
    /// <param name="allowLoadFromCache">Indication of the metadata of the query is allowed to be loaded from the block cache.</param>
    public string ConstructSql(ModelCache modelCache, iea_blocks_v block, out Draritix.Data.ParameterList parameterList, out Dictionary<string, Draritix.Data.FieldDefinition> originalSelectFields, out Dictionary<string, Draritix.Data.FieldDefinition> additionalSelectFields, bool addAdditionalSelectFields = false, bool format = false, string replaceWhere = null, bool allowLoadFromCache = true)
    {
      BlockContext blockContext = new BlockContext();
      blockContext.Block = block;

      StringBuilder sbQuery = new StringBuilder();

      sbQuery.AppendFormat("{0}", block.blk_select_clause);
      sbQuery.Append(" FROM ");
      // When formatting, a carriage return separates the clauses; otherwise a space does.
      sbQuery.AppendFormat("  {0}{1}", format ? '\r' : ' ', block.blk_select_business_object);

      // A replacement filter takes precedence over the block's own filter. No WHERE or ORDER BY
      // keyword is added here, so each clause must carry its own.
      if (!string.IsNullOrEmpty(replaceWhere))
      {
        sbQuery.AppendFormat(" {0} {1}", format ? '\r' : ' ', replaceWhere);
      }
      else if (!string.IsNullOrEmpty(block.blk_select_filter_clause))
      {
        sbQuery.AppendFormat(" {0} {1}", format ? '\r' : ' ', block.blk_select_filter_clause);
      }

      if (!string.IsNullOrEmpty(block.blk_select_ordering_clause))
      {
        sbQuery.AppendFormat(" {0} {1}", format ? '\r' : ' ', block.blk_select_ordering_clause);
      }

      string sql = sbQuery.ToString();

      List<iea_parameters_v> parameterValues = Current.GetParameters(modelCache.Settings);

      parameterList = new Draritix.Data.ParameterList();

      string sqlOriginalParameters = sql;

      // Parameters and expressions are bound before any metadata query, so every query below can
      // run with the same parameter list.
      sql = ResolveParameters(block, parameterList, parameterValues, sql);

      System.Diagnostics.Trace.WriteLine(string.Format("ConstructSql: Original SQL is '{0}', parameters replaced is '{1}'", sqlOriginalParameters, sql));

      // First remove all fields to determine the original selected fields, then retrieve the fields
      // for all fields, including the formulas. Present only the latter.
      string sqlWithFieldsRemoved = sql.Replace(" FROM ", "");

      // Retrieve blockdetails for blockcode that is to be obtained.
      // If this has been executed before, only the select fields need to be retrieved.
      // Otherwise query, field and tagging information should be retrieved.

      BlockInfoCache blockInfoCache;

      bool blockInfoCacheFound;

      // Without cache use, the metadata is always queried again.
      if (!allowLoadFromCache)
      {
        blockInfoCache = null;
        blockInfoCacheFound = false;
      }
      else
      {
        blockInfoCacheFound = modelCache.BlockInfoCache.TryGetValue(block.blk_code, out blockInfoCache);
      }

      if (blockInfoCacheFound)
      {
        originalSelectFields = blockInfoCache.OriginalSelectFields.Clone();

        if (!addAdditionalSelectFields)
        {
          additionalSelectFields = null;

          return sqlWithFieldsRemoved;
        }
        else
        {
          additionalSelectFields = blockInfoCache.AdditionalSelectFields.Clone();

          StringBuilder sbFields = new StringBuilder();

          foreach (var kvp in additionalSelectFields)
          {
            // Each additional column gets a leading comma so it extends the select list. The key and
            // the transaction column are selected by their expressions, as on the uncached path.
            string expression = kvp.Key == block.blk_primary_key_expression_real_name ? block.blk_primary_key_expression
                              : kvp.Key == block.blk_transaction_expression_real_name ? block.blk_transaction_expression
                              : kvp.Key;
            sbFields.AppendFormat(",{0}", expression);
          }

          return sql.Replace(" FROM ", sbFields.ToString());
        }
      }
      else
      {
        additionalSelectFields = new Dictionary<string, Draritix.Data.FieldDefinition>();
        originalSelectFields = new Dictionary<string, Draritix.Data.FieldDefinition>();

        string sqlFields = sql.Replace(" FROM ", String.Empty);

        var result = Draritix.Producer.Data.DataContext.Current.ConnectionManager.GetQueryMetadata(block.blk_select_business_object, sqlFields, parameterList);

        foreach (var currentQueryField in result)
        {
          originalSelectFields.Add(currentQueryField.Name, currentQueryField);
        }

        // Next, check the columns for primary key and transaction based on the expressions.
        StringBuilder sbMissingFieldsClause = new StringBuilder();

        bool blk_primary_key_found_in_original_select_fields = false;
        bool blk_transaction_key_found_in_original_select_fields = false;

        // A block whose query reports no columns cannot be used, so an error naming the block code
        // is raised.
        if (originalSelectFields.Count == 0)
        {
          throw new Exception(string.Format(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_query_for_block_does_not_contain_columns, block.blk_code));
        }

        if (blockInfoCacheFound)
        {
          blk_primary_key_found_in_original_select_fields = blockInfoCache.QueryContainsPrimaryKey;
          blk_transaction_key_found_in_original_select_fields = blockInfoCache.QueryContainsTransactionColumn;
        }
        else
        {
          if (!string.IsNullOrEmpty(block.blk_primary_key_expression) && !string.IsNullOrEmpty(block.blk_transaction_expression))
          {
            // For identical expressions only one metadata query is made, and both real names are
            // set to the same column name.
            if (block.blk_primary_key_expression.Equals(block.blk_transaction_expression))
            {
              // Primary key and transaction expression match; use primary key information.
              string sqlFormula = string.Format("SELECT {0} FROM {1} WHERE 1 = 2", block.blk_primary_key_expression, block.blk_select_business_object);

              var result2 = Draritix.Producer.Data.DataContext.Current.ConnectionManager.GetQueryMetadata(block.blk_select_business_object, sqlFormula, parameterList);

              block.blk_transaction_expression_real_name = block.blk_primary_key_expression_real_name = result2[0].Name;

              blk_transaction_key_found_in_original_select_fields =
                blk_primary_key_found_in_original_select_fields = originalSelectFields.ContainsKey(block.blk_primary_key_expression_real_name);
            }
            else
            {
              // Query primary key and transaction expression, which might be different.
              string sqlFormula = string.Format("SELECT {0}, {1} FROM {2} WHERE 1 = 2", block.blk_primary_key_expression, block.blk_transaction_expression, block.blk_select_business_object);

              var result2 =
                Draritix.Producer.Data.DataContext.Current.ConnectionManager.GetQueryMetadata(block.blk_select_business_object, sqlFormula, parameterList);

              // The metadata columns come back in select order: index 0 is the primary key
              // expression and index 1 is the transaction expression.
              block.blk_primary_key_expression_real_name = result2[0].Name;
              block.blk_transaction_expression_real_name = result2[1].Name;

              blk_primary_key_found_in_original_select_fields = originalSelectFields.ContainsKey(block.blk_primary_key_expression_real_name);
              blk_transaction_key_found_in_original_select_fields = originalSelectFields.ContainsKey(block.blk_transaction_expression_real_name);
            }
          }
          else if (!string.IsNullOrEmpty(block.blk_primary_key_expression))
          {
            string sqlFormula = string.Format("SELECT {0} FROM {1} WHERE 1 = 2", block.blk_primary_key_expression, block.blk_select_business_object);

            var result2 =
              Draritix.Producer.Data.DataContext.Current.ConnectionManager.GetQueryMetadata(block.blk_select_business_object, sqlFormula, parameterList);

            block.blk_primary_key_expression_real_name = result2[0].Name;

            blk_primary_key_found_in_original_select_fields = originalSelectFields.ContainsKey(block.blk_primary_key_expression_real_name);

            // The real name of an absent expression is reset to empty so no name from an earlier
            // call stays on the block.
            block.blk_transaction_expression_real_name = String.Empty;
          }
          else if (!string.IsNullOrEmpty(block.blk_transaction_expression))
          {
            string sqlFormula = string.Format("SELECT {0} FROM {1} WHERE 1 = 2", block.blk_transaction_expression, block.blk_select_business_object);

            var result2 = Draritix.Producer.Data.DataContext.Current.ConnectionManager.GetQueryMetadata(block.blk_select_business_object, sqlFormula, parameterList);

            block.blk_transaction_expression_real_name = result2[0].Name;

            blk_transaction_key_found_in_original_select_fields = originalSelectFields.ContainsKey(block.blk_transaction_expression_real_name);

            block.blk_primary_key_expression_real_name = String.Empty;
          }
          else
          {
            block.blk_primary_key_expression_real_name = String.Empty;
            block.blk_transaction_expression_real_name = String.Empty;
          }
        }

        // Make sure that the primary key and transaction expressions are included
        // if they are not part of the original select.
        if (!blk_primary_key_found_in_original_select_fields)
        {
          if (!string.IsNullOrEmpty(block.blk_primary_key_expression))
          {
            sbMissingFieldsClause.AppendFormat(",{0}", block.blk_primary_key_expression);

            if (!blockInfoCacheFound)
            {
              // The column is recorded under its reported name with no definition yet. The
              // metadata query over the extended select fills it in later.
              additionalSelectFields.Add(block.blk_primary_key_expression_real_name, null);
            }
          }
        }

        if (!blk_transaction_key_found_in_original_select_fields)
        {
          // The two expressions are the same column, so it is added to the select only once.
          if (block.blk_transaction_expression != block.blk_primary_key_expression)
          {
            if (!string.IsNullOrEmpty(block.blk_transaction_expression))
            {
              sbMissingFieldsClause.AppendFormat(",{0}", block.blk_transaction_expression);

              if (!blockInfoCacheFound)
              {
                additionalSelectFields.Add(block.blk_transaction_expression_real_name, null);
              }
            }
          }
        }

        // Retrieve tagging.
        // Add the synchronisation back information, if available, to the select clause.

        // Retrieve the fields of the block, in order.
        List<iea_fields_v> fields = Current.GetFields(modelCache.Settings);

        // Only the fields of this block are scanned, in the order given by GetFieldSortingOrder.
        foreach (var f in fields.Where(blockContext.IsFieldOfBlock).OrderBy(GetFieldSortingOrder))
        {
          if (f.fid_expression_flag && f.fid_sync_back_flag && !string.IsNullOrEmpty(f.fid_expression_sync_back_field))
          {
            // Add to fields if not included in the original query
            if (f.fid_expression_sync_back_field != f.fid_name && !originalSelectFields.ContainsKey(f.fid_expression_sync_back_field))
            {
              // Several fields can share a sync back field. This check keeps it from being
              // appended twice and stops the dictionary Add from throwing.
              if (!additionalSelectFields.ContainsKey(f.fid_expression_sync_back_field))
              {
                sbMissingFieldsClause.AppendFormat(",{0}", f.fid_expression_sync_back_field);

                if (!blockInfoCacheFound)
                {
                  additionalSelectFields.Add(f.fid_expression_sync_back_field, null);
                }
              }
            }
          }
        }

        // Replace the fields in the query.
        sql = sql.Replace(" FROM ", sbMissingFieldsClause.ToString());

        // Determine the types for the additional missing fields.
        if (!blockInfoCacheFound)
        {
          // Only the names collected as additional fields take a definition from this query. An
          // additional name with no matching column keeps a null definition.
          List<Draritix.Data.FieldDefinition> currentResult = Draritix.Producer.Data.DataContext.Current.ConnectionManager.GetQueryMetadata(block.blk_select_business_object, sql, parameterList);

          foreach (var column in currentResult)
          {
            if (additionalSelectFields.ContainsKey(column.Name))
            {
              additionalSelectFields[column.Name] = column;
            }
          }
        }

        if (!blockInfoCacheFound)
        {
          blockInfoCache = new BlockInfoCache(originalSelectFields, additionalSelectFields, blk_primary_key_found_in_original_select_fields, blk_transaction_key_found_in_original_select_fields);

          // This point is reached only when no entry was found under the block code. When the
          // cache may not be read, any existing entry is replaced with the fresh metadata.
          if (allowLoadFromCache)
          {
            modelCache.BlockInfoCache.Add(block.blk_code, blockInfoCache);
          }
          else
          {
            modelCache.BlockInfoCache.AddOrReplace(block.blk_code, blockInfoCache);
          }
        }

        // The extra columns stay cached even when the caller does not ask for them.
        if (addAdditionalSelectFields)
        {
          return sql;
        }
        else
        {
          additionalSelectFields = null;

          return sqlWithFieldsRemoved;
        }
      }
    }

    private string ResolveParameters(iea_blocks_v block, Draritix.Data.ParameterList parameterList, List<iea_parameters_v> parameterValues, string s)
    {
      // Make dictionary from parameterValues list with code as key.
      var parameterValuesDictionary = new Dictionary<string, iea_parameters_v>();

      foreach (var iea_parameters_v in parameterValues)
      {
        // Dictionary.Add throws if two parameters share a prr_code.
        parameterValuesDictionary.Add(iea_parameters_v.prr_code, iea_parameters_v);
      }

      ///////////////////////////////
      // 1. Parameters.
      // 
      // Possibilities:
      // - no parameter
      // -- nothing to do
      // - at least one parameter
      // -- replace parameter value for each parameter

      int parameterCounter = 0;
      // Parameters are written as @ followed by digits, for example @12. The search restarts from
      // the start of the text after each replacement, so the bound values are added in text order
      // to match the positional ? markers.
      System.Text.RegularExpressions.Match regexMatch = System.Text.RegularExpressions.Regex.Match(s, "@[0-9]+");

      while (regexMatch.Success)
      {
        // string regexMatch.Value starts with '@', but dictionary indexes do not.
        string parameterCode = regexMatch.Value.Substring(1);

        iea_parameters_v parameterValue;

        if (parameterValuesDictionary.TryGetValue(parameterCode, out parameterValue))
        {
          // An empty current value falls back to the default value.
          string parameterValueToUse = !string.IsNullOrEmpty(parameterValue.prr_current_value)
            ? parameterValue.prr_current_value
            : parameterValue.prr_default_value;
          s = s.Substring(0, regexMatch.Index) + string.Format("?", parameterValue.prr_code) + s.Substring(regexMatch.Index + regexMatch.Groups[0].Value.Length);

          parameterList.Add(parameterValue.prr_code, parameterValueToUse);

          parameterCounter++;

          regexMatch = System.Text.RegularExpressions.Regex.Match(s, "@[0-9]+");
        }
        else
        {
          throw new Exception(string.Format(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cannot_find_parameter, parameterCode, block.blk_code));
        }
      }

      ///////////////////////////////
      // 2. Expressions.
      //
      // Possibilities:
      // - no expressions
      // -- nothing to do
      // - at least one expression
      // -- replace expression with value for each expression

      int expressionCounter = 0;
      // Parameters are replaced first, so an @ number written inside a %...% expression is already
      // a ? when Excel evaluates it.
      regexMatch = System.Text.RegularExpressions.Regex.Match(s, "%[^%]+%");

      while (regexMatch.Success)
      {
        string expression = regexMatch.Value.Substring(1, regexMatch.Value.Length - 2);

        try
        {
          object result = Globals.ThisAddIn.Application.Evaluate(expression);

          // When the expression refers to cells, the Range's Value2 is bound instead. For a
          // multi-cell range that is a two-dimensional array.
          if (result is Range)
          {
            result = ((Range)result).Value2;
          }

          // Expression values are bound as EXPRESSION_0, EXPRESSION_1 and so on, in the order they
          // appear in the text.
          string expressionCode = string.Format("EXPRESSION_{0}", expressionCounter);
          s =
            s.Substring(0, regexMatch.Index) +
            string.Format("?", expressionCode) +
            s.Substring(regexMatch.Index + regexMatch.Groups[0].Value.Length);

          parameterList.Add(expressionCode, result);

          expressionCounter += 1;

          regexMatch = System.Text.RegularExpressions.Regex.Match(s, "%[^%]+%");
        }
        catch (Exception e) // Expression evaluation failed.
        {
          throw new Exception(string.Format(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cannot_evaluate_formula, expression, block.blk_code), e);
        }
      }
      return s;
    }
  }
}
