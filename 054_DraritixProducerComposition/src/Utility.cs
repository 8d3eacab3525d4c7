/*
 * Turns block definitions and text templates into SQL with bind parameters, and into resolved
 * strings. ConstructSql builds select, from, where and order by text from a block. It passes that
 * text to ReplaceParametersAndVariables, which swaps &name&, $name$, #field# and !resource! tokens
 * for provider-formatted bind names, filled from parameter settings, system variables, document
 * fields and resources. ConstructSql then gets the result columns from query metadata and caches
 * them per block code in the model cache. EvaluateExpression and ExtractParametersFromQuery share
 * a second token form, an '&' followed by '$', '#' or '!' and closed by another '&', which they
 * replace with text or with numbered bind parameters. All three scanners split field tokens the
 * same way into a type, an object name and a field name before calling EvaluateField.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Composition
{
  public abstract partial class Utility : UtilityBase
  {
    /// <summary>
    /// Creates the SQL query based on the given UITGENXXX alike block.
    /// </summary>
    /// <param name="modelCache">Model cache.</param>
    /// <param name="block">The block description from FENLADEX/A-Xpert/UITGEN.</param>
    /// <param name="parameterList">Value of the '-XP' parameters.</param>
    /// <param name="originalSelectFields">Original queried select fields before removal of duplicates or adding rec_level or processing.</param>
    /// <param name="format">Should the SQL query be formatted with spaces and new lines for human reading?</param>
    /// <param name="replaceWhere">Where clause to replace existing where clause if passed and not <b>null</b>.</param>
    /// <param name="allowLoadFromCache">Allow to load a default from the cache (<b>true</b>) or load the default from the metadata (<b>false</b>)?</param>
    public string ConstructSql(ModelCache modelCache, icn_blocks_v block, out ParameterList parameterList, out Dictionary<string, FieldDefinition> originalSelectFields, bool format = false, string replaceWhere = null, bool allowLoadFromCache=true, bool errorOnMissingFields = true)
    {
      // The asserts act only in debug builds; in release a null block or modelCache throws
      // NullReferenceException at its first dereference below.
      Debug.Assert(modelCache != null);
      Debug.Assert(block != null);

      StringBuilder sbQueryForBlock;

      // ReSharper disable once RedundantAssignment
      sbQueryForBlock = new StringBuilder();
      // The select part is a translated format string with the block's select clause as argument
      // {0}. Each later clause starts with a newline when format is true and a space otherwise, so
      // with format false, object T, filter x = 1 and ordering a the tail reads " from T where x =
      // 1 order by a".
      sbQueryForBlock.AppendFormat(
        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_select_block_select_from_select_where,
        block.blk_select_clause);
      sbQueryForBlock.AppendFormat(
        "{0}from {1}",
        format ? '\n' : ' ',
        block.blk_select_business_object);

      // A non-empty replaceWhere takes the place of the block's own filter clause; when both are
      // empty no where clause is written.
      if (!string.IsNullOrEmpty(replaceWhere))
        {
          sbQueryForBlock.AppendFormat(
            "{0}where {1}",
            format ? '\n' : ' ',
            replaceWhere);
        }
      else if (!string.IsNullOrEmpty(block.blk_select_filter_clause))
        {
          sbQueryForBlock.AppendFormat(
            "{0}where {1}",
            format ? '\n' : ' ',
            block.blk_select_filter_clause);
        }

      if (!string.IsNullOrEmpty(block.blk_select_ordering_clause))
        {
          sbQueryForBlock.AppendFormat(
            "{0}order by {1}",
            format ? '\n' : ' ',
           block.blk_select_ordering_clause);
        }

      // sqlOrig keeps the token-bearing text so the trace below can show the query before and
      // after substitution.
      var sqlOrig = sbQueryForBlock.ToString();

      // parms holds the parameter definitions from the settings; ReplaceParametersAndVariables
      // looks up &name& tokens in it by prr_code, ignoring case.
      var parms = Current.GetParameters(modelCache.Settings);

      // The out list starts empty on every call and is filled only by the replacement step: one
      // entry per distinct &name& parameter plus one per $, # and ! token occurrence.
      parameterList = new ParameterList();

      var sql = ReplaceParametersAndVariables(modelCache.Document, block, parameterList, parms,
                                              sqlOrig, errorOnMissingFields);
      System.Diagnostics.Trace.WriteLine(string.Format("Query:\n{0}\nAfter replacement:\n{1}", sqlOrig, sql));

      // The metadata path runs when caching is turned off or no entry exists yet for this block
      // code; otherwise the stored column set is reused and no metadata call is made.
      if (!allowLoadFromCache
        || !modelCache.BlockInfoCache.TryGetValue(block.blk_code, out var blockInfoCache))
        {
          originalSelectFields = new Dictionary<string, FieldDefinition>(); ;

          // Next to get the required columns without executing the actual database query, we compute which field defenitions we will get.
          var fieldDefinitions = Draritix.Producer.Data.DataContext.Current.ConnectionManager.GetQueryMetadata(
            owner, executionOptions, null,
            block.blk_select_business_object,
            sql,
            parameterList, null).Fields
            .Select(field => new FieldDefinition(field.Name, field.DotnetDataType, field.DatabaseDataType));

          // Keys use the default comparer, so names differing only in case are separate entries,
          // while an exact duplicate column name makes Add throw.
          foreach (var fieldDefinition in fieldDefinitions)
            {
              originalSelectFields.Add(fieldDefinition.Name, fieldDefinition);
            }

          // A query that yields no columns is an error reported with the block code, not an empty
          // cache entry.
          if (originalSelectFields.Count == 0)
            {
              throw new Exception(
                string.Format(                  
                  Draritix.Producer.Data.DataContext.Current.Translations.fenladex_query_for_block_does_not_contain_columns,                  
                  block.blk_code));
            }

          var fields =
            Current.GetFields(modelCache.Settings)
              .Where(f =>
                f.blk_id == block.blk_id)
              .OrderBy(f => f.fid_id);

          blockInfoCache = new BlockInfoCache(originalSelectFields);

          // With caching off the entry is overwritten through the indexer, because one may already
          // exist from an earlier call. With caching on, TryGetValue has just reported no entry,
          // so Add cannot hit a duplicate key.
          if (!allowLoadFromCache)
          {
            modelCache.BlockInfoCache[block.blk_code] = blockInfoCache;
          }
          else
          {
            modelCache.BlockInfoCache.Add(block.blk_code, blockInfoCache);
          }
        }
      else
        {
          // On a cache hit the caller receives the result of Clone on the cached
          // OriginalSelectFields, not the cached dictionary instance itself.
          originalSelectFields = blockInfoCache.OriginalSelectFields.Clone();
        }

      // The returned SQL holds placeholders in the active provider's SqlParameterFormat and must
      // run together with parameterList, whose entry names are the ones formatted into those
      // placeholders.
      return sql;
    }

    /// <summary>
    /// Rewrites the query in four passes in a fixed order: &amp;name&amp; parameters, $name$ system
    /// variables, #field# document fields, then !name! resources. Each token becomes a placeholder
    /// formatted with the active provider's SqlParameterFormat, and its value is added to
    /// parameterList. The order matters because a field token such as #obj!fld# contains '!', and a
    /// resource pass run first could pair that '!' with another one.
    /// </summary>
    private string ReplaceParametersAndVariables(object document, icn_blocks_v block, ParameterList parameterList, List<icn_parameters_v> parameterInfoList, string query, bool errorOnMissingFields)
    {
      // The case-insensitive lookup lets &Name& and &NAME& find the same definition; two
      // definitions whose codes differ only in case make Add throw.
      Dictionary<string, icn_parameters_v> dictionaryParameterInfo =
        new Dictionary<string, icn_parameters_v>(StringComparer.InvariantCultureIgnoreCase);

      foreach (icn_parameters_v parameterInfo in parameterInfoList)
        {
          dictionaryParameterInfo.Add(parameterInfo.prr_code, parameterInfo);
        }

      // setKnownParameters collects bind names as they are chosen, so generated VARn, FLDn and
      // RESn names can skip any name an &name& parameter or an earlier variable already took.
      HashSet<String> setKnownParameters = new HashSet<String>(StringComparer.InvariantCultureIgnoreCase);
      int parameterCounter = 0;

      // The pattern takes the text between two '&' characters: at least one character, with no '&'
      // inside. After each substitution the search restarts at the start of the rewritten query,
      // because the offsets of later tokens have shifted.
      Match match = System.Text.RegularExpressions.Regex.Match(query, @"\&(?<paramName>[^\&]+)\&");

      while (match.Success)
        {
          string parameterName = match.Groups[@"paramName"].Value;

          bool valueProvided = dictionaryParameterInfo.TryGetValue(parameterName, out var parameterInfo);

          // With errorOnMissingFields false, an unknown parameter is still bound, with a null
          // value.
          if (!valueProvided && errorOnMissingFields)
            {
              // CARE: Localize entire string without using the variable!
              throw new Exception(
                string.Format(
                  Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cannot_find_parameter,
                  parameterName,
                  block.blk_code));
            }

          // Replace '&parameter&' with a bind parameter.
          query = query.Substring(0, match.Index)
                  + string.Format(
                    Draritix.Producer.Data.DataContext.Current.ConnectionManager.ActiveConnectionProvider.SqlParameterFormat,
                    parameterName)
                  + query.Substring(match.Index + match.Groups[0].Value.Length);

          // Store the value if it is not already present..
          if (!setKnownParameters.Contains(parameterName))
            {
              // A parameter used twice, as in "a = &P& or b = &P&", gets the same placeholder both
              // times but only one list entry.
              parameterList.Add(parameterName, valueProvided ? parameterInfo.prr_value : null);
              setKnownParameters.Add(parameterName);
              parameterCounter++;
            }

          match = System.Text.RegularExpressions.Regex.Match(query, @"\&(?<paramName>[^\&]+)\&");
        }

      int variableCounter = 0;
      // Variable tokens are $name$ pairs not directly preceded by '='. Unlike parameters, each
      // occurrence gets its own generated name, so two uses of $X$ become VAR0 and VAR1 when
      // neither name is taken.
      match = System.Text.RegularExpressions.Regex.Match(query, @"(?<!\=)\$(?<variableName>[^\$]+)\$");

      while (match.Success)
        {
          string variableName = match.Groups[@"variableName"].Value;

          // The inner catch turns an evaluation failure into a null value when
          // errorOnMissingFields is false. Any exception that escapes, including the rethrown one,
          // is wrapped by the outer catch in a translated message naming the variable and the
          // block, with the original kept as inner exception.
          try
            {
              object value;

              try
                {
                  value = Current.EvaluateSystemVariable(owner, executionOptions, variableName, document).Value;
                }
                catch (Exception)
                {
                  if (errorOnMissingFields)
                    {
                      throw;
                    }

                  value = null;
                }

              // incrementally build additional name.
              string newName;

              // variableCounter keeps rising across tokens and skips names already in the set, so
              // if a parameter named VAR0 exists the first variable becomes VAR1.
              do
                {
                  newName = string.Format(
                    "VAR{0}",
                    variableCounter++);
                } while (setKnownParameters.Contains(newName));

              query = query.Substring(0, match.Index)
                      + string.Format(
                        Draritix.Producer.Data.DataContext.Current.ConnectionManager.ActiveConnectionProvider.SqlParameterFormat,
                        newName)
                      + query.Substring(match.Index + match.Groups[0].Value.Length);

              parameterList.Add(newName, value);
              setKnownParameters.Add(newName);

              match = System.Text.RegularExpressions.Regex.Match(query, @"(?<!\=)\$(?<variableName>[^\$]+)\$");
            }
          catch (Exception ex)
            {
              // CARE: Localize entire string without using the variable!
              throw new Exception(
                string.Format(
                  Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cannot_evaluate_formula,
                  variableName, block.blk_code), ex);
            }
        }

      int fieldCounter = 0;
      // Field tokens are #...# pairs not preceded by '='; the content is split on its first '.'
      // and its first '!' into a type, an object name and a field name.
      match = System.Text.RegularExpressions.Regex.Match(query, @"(?<!\=)\#(?<fieldName>[^\#]+)\#");

      while (match.Success)
        {
          string fieldName = match.Groups[@"fieldName"].Value;
          int indexDot = fieldName.IndexOf((char)'.');
          int indexRDot = fieldName.IndexOf((char)'!');
          string type;
          string objectName;

          // Examples of the split: "T.obj!fld" gives type T, object obj and field fld. "T.fld"
          // gives type T, no object and field fld. "obj!fld" gives no type, object obj and field
          // fld. A plain "fld" passes unchanged, with type and object both null.
          if (indexDot >= 0)
            {
              type = fieldName.Substring(0, indexDot);

              if (indexRDot >= 0)
                {
                  objectName = fieldName.Substring(indexDot + 1, indexRDot - indexDot - 1);
                  fieldName = fieldName.Substring(indexRDot + 1);
                }
              else
                {
                  objectName = null;
                  fieldName = fieldName.Substring(indexDot + 1);
                }
            }
          else
            {
              type = null;

              if (indexRDot >= 0)
                {
                  objectName = fieldName.Substring(0, indexRDot);
                  fieldName = fieldName.Substring(indexRDot + 1);
                }
              else
                {
                  objectName = null;
                }
            }

          object value;

          // A failing EvaluateField either propagates unchanged or yields null, depending on
          // errorOnMissingFields; unlike variables, field errors get no extra wrapping.
          try
            {
              value = Current.EvaluateField(document, fieldName, objectName, type);
            }
            catch (Exception)
            {
              if (errorOnMissingFields)
                {
                  throw;
                }

              value = null;
            }

          // incrementally build additional name.
          string newName;

          // fieldCounter numbers the field placeholders FLD0, FLD1 and so on, one per occurrence,
          // skipping names found in setKnownParameters.
          do
            {
              newName = string.Format(
                "FLD{0}",
                fieldCounter++);
            } while (setKnownParameters.Contains(newName));

          query = query.Substring(0, match.Index)
                  + string.Format(
                    Draritix.Producer.Data.DataContext.Current.ConnectionManager.ActiveConnectionProvider.SqlParameterFormat,
                    newName)
                  + query.Substring(match.Index + match.Groups[0].Value.Length);

            parameterList.Add(newName, value);

            match = System.Text.RegularExpressions.Regex.Match(query, @"(?<!\=)\#(?<fieldName>[^\#]+)\#");
        }

      int resourceCounter = 0;
      // Resource tokens are !name! pairs not preceded by '='. Their values come from
      // EvaluateResource, and a failure follows the same errorOnMissingFields rule as fields.
      match = System.Text.RegularExpressions.Regex.Match(query, @"(?<!\=)\!(?<resourceName>[^\!]+)\!");

      while (match.Success)
        {
          string resourceName = match.Groups[@"resourceName"].Value;
          object value;

          try
            {
              value = Current.EvaluateResource(document, resourceName);
            }
            catch (Exception)
            {
              if (errorOnMissingFields)
                {
                  throw;
                }

              value = null;
            }

          // incrementally build additional name.
          string newName;

          do
            {
              newName = string.Format(
                "RES{0}",
                resourceCounter++);
            } while (setKnownParameters.Contains(newName));

          query = query.Substring(0, match.Index)
                  + string.Format(
                    Draritix.Producer.Data.DataContext.Current.ConnectionManager.ActiveConnectionProvider.SqlParameterFormat,
                    newName)
                  + query.Substring(match.Index + match.Groups[0].Value.Length);

            parameterList.Add(newName, value);

            match = System.Text.RegularExpressions.Regex.Match(query, @"(?<!\=)\!(?<resourceName>[^\!]+)\!");
        }

      return query;
    }

    /// <summary>
    /// Looks up resources by exact, case-sensitive code and returns the value for the user's last
    /// language, falling back to an entry marked for all languages. When no resource has the code
    /// at all, the name is wrapped in the generic required-value format and passed to
    /// GetTranslation instead.
    /// </summary>
    public string EvaluateResource(object document, string variableName)
    {
      Debug.Assert(document != null);
      Debug.Assert(!string.IsNullOrEmpty(variableName));

      // In release builds, where the asserts are gone, an empty name returns null without any
      // lookup.
      if (string.IsNullOrEmpty(variableName))
        {
          return null;
        }

      ModelCache modelCache = Current.GetModelCache(document);
      Debug.Assert(modelCache != null);

      // results is a deferred LINQ query; FirstOrDefault and the loop below each enumerate it
      // separately.
      var resources = Current.GetResources(modelCache.Settings);
      var results = resources.Where(r => r.rse_code == variableName);

      if (results.FirstOrDefault() == null)
        {
          if (!string.IsNullOrEmpty(variableName))
            {
              variableName = string.Format(
                Draritix.Producer.Data.DataContext.Current.Translations.generic_required_value_format,
                variableName);
            }

          return Draritix.Producer.Data.DataContext.Current.GetTranslation(variableName);
        }

      string valueOfCurrentCulture = "";
      string valueOfDefaultCulture = "";
      bool foundValueOfCurrentCulture = false;
      bool foundValueOfDefault = false;

      // If LastLanguage does not name a member of the enum, TryParse leaves language at the enum's
      // default value, and the loop compares against that.
      var languageParsed = Enum.TryParse<icn_resources_vRse_language>(Draritix.Producer.Windows.Forms.UserSettings.Current.LastLanguage, out var language);

      if (!languageParsed)
        {
          // No support for this value at this moment.
          Debug.Assert(false);
        }

      // A language-specific entry beats an "all" entry whatever their order. Among several entries
      // of the same kind the last one enumerated wins, because each overwrites the previous value.
      foreach (var resource in results)
        {
          if (resource.rse_language == icn_resources_vRse_language.all)
            {
              valueOfCurrentCulture = resource.rse_value;
              foundValueOfCurrentCulture = true;
            }
          else if (resource.rse_language == language)
            {
              valueOfDefaultCulture = resource.rse_value;
              foundValueOfDefault = true;
            }
        }

      if (foundValueOfDefault)
        {
          return valueOfDefaultCulture;
        }

      if (foundValueOfCurrentCulture)
        {
          return valueOfCurrentCulture;
        }

      // Here resources with the code exist, but none matches the current language or "all". The
      // name is traced and returned with a fixed marker prefix instead of an empty string.
      Trace.WriteLine(string.Format("Could not find value for unknown variable or parameter '{0}'.", variableName));

      return "ðŸž—" + variableName;
    }

    /// <summary>
    /// Replaces tokens of the form &amp;$name&amp;, &amp;#field&amp; and &amp;!resource&amp; inside
    /// free text with their evaluated string values. Casing is changed for each value but not for
    /// the surrounding text. For example, "Dear &amp;#cus.name&amp;" with a field value "JOHN
    /// SMITH" and InitCaps yields "Dear John Smith".
    /// </summary>
    public string EvaluateExpression(object document, string expr, ValueOfCasing casing)
    {
      Debug.Assert(document != null);
      Debug.Assert(!string.IsNullOrEmpty(expr));

      Trace.WriteLine(string.Format("Evaluating expression '{0}' with casing '{1}'.", expr, casing));

      if (expr == null)
        {
          return expr;
        }

      var result = new StringBuilder();
      var startIndex = 0;
      int firstStartIndex = 0;

      // startIndex marks the first character not yet copied to result. Each pass either handles
      // one token or copies a stretch of literal text, so startIndex always moves forward and the
      // loop ends.
      while (startIndex < expr.Length)
        {
          firstStartIndex = expr.IndexOf((char) '&', startIndex);

          if (firstStartIndex != -1)
            {
              // A token is tried only while more than four characters remain from the '&' onward;
              // a shorter tail is copied literally.
              if (expr.Length > firstStartIndex + 1 + 0 + 1 + 1 + 1)
                {
                  char type = expr[firstStartIndex + 1];

                  if (type == (char) '$'
                      || type == (char) '#'
                      || type == (char) '!')
                    {
                      // The closing '&' is searched from the third character after the opening
                      // one, so the content is always at least one character long.
                      int endIndex = expr.IndexOf((char) '&', firstStartIndex + 1 + 1 + 1);

                      if (endIndex != -1)
                        {
                          int contentStart = firstStartIndex + 1 + 1;
                          string content = expr.Substring(contentStart, endIndex - contentStart);

                          if (!string.IsNullOrEmpty(content))
                            {
                              string objectName;
                              string typeName;
                              string value;

                              // No exception is caught here, so one failing variable, field or
                              // resource aborts the whole expression.
                              switch (type)
                                {
                                    case (char) '$':
                                      value = Draritix.Data.DataUtility.ConvertToString(
                                        Current.EvaluateSystemVariable(owner, executionOptions, content, document).Value);
                                      break;

                                    case (char) '#':
                                        int indexDot = content.IndexOf((char)'.');
                                        int indexRDot = content.IndexOf((char)'!');

                                        if (indexDot >= 0)
                                        {
                                            typeName = content.Substring(0, indexDot);

                                            if (indexRDot >= 0)
                                            {
                                                objectName = content.Substring(indexDot + 1, indexRDot - indexDot - 1);
                                                content = content.Substring(indexRDot + 1);
                                            }
                                            else
                                            {
                                                objectName = null;
                                                content = content.Substring(indexDot + 1);
                                            }
                                        }
                                        else
                                        {
                                            typeName = null;

                                            if (indexRDot >= 0)
                                            {
                                                objectName = content.Substring(0, indexRDot);
                                                content = content.Substring(indexRDot + 1);
                                            }
                                            else
                                            {
                                                objectName = null;
                                            }
                                        }

                                      value = Draritix.Data.DataUtility.ConvertToString(
                                        Current.EvaluateField(document, content, objectName, typeName));
                                      break;

                                    case (char) '!':
                                      value = Current.EvaluateResource(document, content);
                                      break;

                                    default:
                                      value = string.Format(
                                          Draritix.Producer.Data.DataContext.Current.Translations
                                                             .ExpressionTokenMalformed,
                                          type);
                                      break;
                                }

                                Trace.WriteLine($@"Expression for {content} evaluates to {value}");

                              // Literal text before the token is copied first, then the evaluated
                              // value, so the output keeps the original order.
                              if (startIndex < firstStartIndex)
                                {
                                  result.Append(expr.Substring(startIndex, firstStartIndex - startIndex));
                                }

                              // ToLower and ToUpper use the current culture. InitCaps lowercases
                              // before ToTitleCase, because ToTitleCase leaves all-capital words
                              // alone; "NORTH WING" therefore becomes "North Wing" rather than
                              // staying unchanged.
                              switch (casing)
                                {
                                  case ValueOfCasing.Normal:
                                    break;

                                  case ValueOfCasing.LowerCase:
                                    value = value.ToLower();
                                    break;

                                  case ValueOfCasing.UpperCase:
                                    value = value.ToUpper();
                                    break;

                                  case ValueOfCasing.InitCaps:
                                    value = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(value.ToLower());
                                    break;

                                  default:
                                    throw new ArgumentException(string.Format(
                                                                  Draritix.Producer.Data.DataContext.Current
                                                                      .Translations.UnknownCasingValueForChange,
                                                                  casing));
                                }

                              result.Append(value);
                              startIndex = endIndex + 1;
                            }
                          else
                            {
                              result.Append(expr.Substring(startIndex, firstStartIndex + 2 - startIndex));
                              startIndex = firstStartIndex + 2;
                            }
                        }
                      else
                        {
                          // Without a closing '&', the '&', the type character and one more
                          // character are copied literally and scanning resumes after them.
                          result.Append(expr.Substring(startIndex, firstStartIndex + 3 - startIndex));
                          startIndex = firstStartIndex + 3;
                        }
                    }
                  else
                    {
                      // When the character after '&' is not '$', '#' or '!', the '&' and the next
                      // three characters are copied as they are, so an '&' among those three never
                      // starts a token.
                      result.Append(expr.Substring(startIndex, firstStartIndex + 4 - startIndex));
                      startIndex = firstStartIndex + 4;
                    }
                }
              else
                {
                  result.Append(expr.Substring(startIndex, expr.Length - startIndex));
                  startIndex = expr.Length;
                }
            }
          else
            {
              // With no further '&', the rest of the text is copied and the loop ends.
              result.Append(expr.Substring(startIndex, expr.Length - startIndex));
              startIndex = expr.Length;
            }
        }

      return result.ToString();
    }

    /// <summary>
    /// Replaces each &amp;$name&amp;, &amp;#field&amp; and &amp;!resource&amp; token in an SQL
    /// statement with a generated bind placeholder and adds the evaluated value to sqlParameters,
    /// rather than inlining text as EvaluateExpression does. Placeholders are the provider's
    /// SqlParameterFormat applied to OTF0, OTF1 and so on. Numbering restarts at zero on every
    /// call, and each occurrence gets its own number, even when a token repeats.
    /// </summary>
    public string ExtractParametersFromQuery(object document, string sqlStatement, ParameterList sqlParameters)
    {
      Debug.Assert(document != null);
      Debug.Assert(!string.IsNullOrEmpty(sqlStatement));
      Debug.Assert(sqlParameters != null);

      int parameterCounter = 0;
      StringBuilder result = new StringBuilder();

      Trace.WriteLine("Evaluating ACME system and complex parameters in " + sqlStatement);

      // In release builds an empty statement returns null rather than an empty string.
      if (string.IsNullOrEmpty(sqlStatement))
        {
          return null;
        }

      int startIndex = 0;
      int firstStartIndex = 0;

      while (startIndex < sqlStatement.Length)
        {
          firstStartIndex = sqlStatement.IndexOf('&', startIndex);

          if (firstStartIndex != -1)
            {
              // The scan rules match EvaluateExpression: more than four characters from the '&', a
              // type character of '$', '#' or '!', and a closing '&' searched from the third
              // character after the opening one. Text failing these checks is copied literally.
              if (sqlStatement.Length > firstStartIndex + 1 + 0 + 1 + 1 + 1)
                {
                  char type = sqlStatement[firstStartIndex + 1];

                  if (type == '$' || type == '#' || type == '!')
                    {
                      int endIndex = sqlStatement.IndexOf('&', firstStartIndex + 1 + 1 + 1);

                      if (endIndex != -1)
                        {
                          int contentStart = firstStartIndex + 1 + 1;
                          string content = sqlStatement.Substring(contentStart, endIndex - contentStart);

                          object value;

                          // Values stay objects rather than strings, so a variable or field is
                          // bound with its own type; resources are strings because
                          // EvaluateResource returns one.
                          switch (type)
                            {
                                case '$':
                                  value = Current.EvaluateSystemVariable(owner, executionOptions, content, document).Value;
                                  break;

                                case '#':
                                    int indexDot = content.IndexOf((char)'.');
                                    int indexRDot = content.IndexOf((char)'!');

                                    string objectName;
                                    string typeName;

                                    if (indexDot >= 0)
                                    {
                                        typeName = content.Substring(0, indexDot);

                                        if (indexRDot >= 0)
                                        {
                                            objectName = content.Substring(indexDot + 1, indexRDot - indexDot - 1);
                                            content = content.Substring(indexRDot + 1);
                                        }
                                        else
                                        {
                                            objectName = null;
                                            content = content.Substring(indexDot + 1);
                                        }
                                    }
                                    else
                                    {
                                        typeName = null;

                                        if (indexRDot >= 0)
                                        {
                                            objectName = content.Substring(0, indexRDot);
                                            content = content.Substring(indexRDot + 1);
                                        }
                                        else
                                        {
                                            objectName = null;
                                        }
                                    }

                                    value = Current.EvaluateField(document, content, objectName, typeName);
                                  break;

                                case '!':
                                  value = Current.EvaluateResource(document, content);
                                  break;

                                default:
                                  value = string.Format(Draritix.Producer.Data.DataContext.Current.Translations.ExpressionTokenMalformed, type);
                                  break;
                            }

                          if (startIndex < firstStartIndex)
                            {
                              result.Append(sqlStatement.Substring(startIndex, firstStartIndex - startIndex));
                            }

                          // Unlike ConstructSql, which stores entries under the bare name, this
                          // method adds each value under the formatted placeholder text; with a
                          // format such as ":{0}" the first entry would be keyed ":OTF0".
                          string nameParameter = string.Format(
                            Draritix.Producer.Data.DataContext.Current.ConnectionManager.ActiveConnectionProvider.SqlParameterFormat,
                            "OTF" + parameterCounter);
                          result.Append(nameParameter);
                          sqlParameters.Add(nameParameter, value);
                          parameterCounter += 1;
                          Trace.WriteLine(
                            "OTF!" + content + " evaluates to " + value);
                          startIndex = endIndex + 1;
                        }
                      else
                        {
                          result.Append(sqlStatement.Substring(startIndex, firstStartIndex + 3 - startIndex));
                          startIndex = firstStartIndex + 3;
                        }
                    }
                  else
                    {
                      result.Append(sqlStatement.Substring(startIndex, firstStartIndex + 4 - startIndex));
                      startIndex = firstStartIndex + 4;
                    }
                }
              else
                {
                  result.Append(sqlStatement.Substring(startIndex, sqlStatement.Length - startIndex));
                  startIndex = sqlStatement.Length;
                }
            }
          else
            {
              result.Append(sqlStatement.Substring(startIndex, sqlStatement.Length - startIndex));
              startIndex = sqlStatement.Length;
            }
        }

      return result.ToString();
    }
  }
}
