/*
 * Turns a query against a Chargebee object into a single request URL and hands row extraction to
 * the OData base class. GetServerSideFilters first checks the parameter count and appends the
 * query-string form of the table-function parameters built by GetParametersAsQueryString. It then
 * adds the page size and translates each AND-combined filter into a Chargebee filter such as
 * field[is]=value, using ConvertFilterValue for the value text. Filters whose operator or data
 * type has no Chargebee form are collected as client-side filters instead. The page size written
 * into the URL is the same NumberOfRowsPerPage that the paging accessors get and set, so a value
 * set before the URL is built changes the requested page size.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using Draritix.Basics;
using Draritix.Data.ProviderHelpers;
using Draritix.Data;
using Draritix.Data.Factory;
using Draritix.Data.Plugin;
using Draritix.Data.Providers.Chargebee.CustomFields;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Shared;
using Draritix.Data.Providers.Shared.ModelGenerator;
using Draritix.Data.Quantities;
using Draritix.Data.Scope;
using Draritix.Data.Tokens;
using Draritix.Data.Validation.Pragma;

using Newtonsoft.Json.Linq;


namespace Draritix.Data.Providers.Chargebee
{
/// <summary>
/// Draritix Data Server data provider for Chargebee.
/// </summary>
public partial class ChargebeeProvider : ODataProvider
    {
    #region Data providers for user data objects.

    #region Metadata management.


    /// <summary>
    /// Puts exactly one URL into serviceUrls. It sets clientSideFilters to null when the query has
    /// no filters, and otherwise to a dictionary of the filters left for client-side evaluation.
    /// Example: base "customers", page size 100 and an Equals filter on text column email with
    /// value x give "customers?", the BS key with 100, and then "&amp;email[is]=x", with the value
    /// passed through HttpHelper.UrlEncode. Table parameters named as {name} placeholders in the
    /// URL are filled in last.
    /// </summary>
    protected override void GetServerSideFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
        string dataObject, string requestedObject, ODataObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject queryObject,
        ParameterList parameters,
        string baseServiceUrl,
        out Dictionary<string, List<SimpleFilter>> clientSideFilters,
        out string[] serviceUrls)
      {
      // Every later step extends this string, so the order below fixes the order of parts in the
      // final URL: parameters, page size, filters, then placeholder substitution.
      var constructedServiceUrl = baseServiceUrl;

      #region Parameters for table functions are either passed with ({parameters}) or the SQL WHERE clause.

      // A null parameter list and a null definition list both count as zero, so a table without
      // parameters called with none passes the check.
      var passedParameterCount     = parameters?.Count ?? 0;
      var expectedParameterCount  = objectDefinition.TableFunctionParameters?.Count ?? 0;

      // A mismatch stops the query before any URL is built. Example: a table function defining two
      // parameters called with one throws itgencbr005 with the table name, 2 and 1 in the message.
      // The expected-parameter list is attached as examples only when the table expects at least
      // one parameter, otherwise examples is null.
      if (expectedParameterCount != passedParameterCount)
        {
        var examples = expectedParameterCount==0
          ? null
          : Translations.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_supply_parameters_par1").FormatSafe (
            objectDefinition.TableFunctionParameters?.ToString (
                ", ",
                null,
                "(no name)",
                "(no parameters)"
            )
          );

        throw new ValidationException (
            owner,
            executionOptions,
            "itgencbr005",
            Translations.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_cbr005_user_message_par3").FormatSafe (
                objectDefinition.TableName,
                expectedParameterCount,
                passedParameterCount
            ),
            examples
            );
        }

      // This call repeats the count check. It returns null for a null list, or an empty string
      // when no parameter yields a clause; both cases are skipped below.
      var queryStringParameters = GetParametersAsQueryString (owner, executionOptions, objectDefinition, parameters, null);

      if (!string.IsNullOrEmpty (queryStringParameters))
        {
        // Joins with ? when the URL has no query yet and with & otherwise, so "customers" plus
        // "a=1" becomes "customers?a=1", while "customers?x=0" becomes "customers?x=0&a=1".
        if (!constructedServiceUrl.Contains ("?"))
          constructedServiceUrl += "?" + queryStringParameters;
        else
          constructedServiceUrl += "&" + queryStringParameters;
        }

      #endregion Parameters for table functions are either passed with ({parameters}) or the SQL WHERE clause.

      // After this step the URL always contains a ?, which is why each filter below can be
      // appended with a leading & without checking.
      if (!constructedServiceUrl.Contains ("?"))
        constructedServiceUrl = $"{constructedServiceUrl}?{BS}={NumberOfRowsPerPage}";
      else
        constructedServiceUrl = $"{constructedServiceUrl}&{BS}={NumberOfRowsPerPage}";

      #region Server-side filters.

      // Filters are appended to this builder, and its text replaces the URL only inside the filter
      // branch.
      var unprotectedUncombined     = new StringBuilder (constructedServiceUrl);

      // The property pattern is also false for a null queryObject, so a missing query object leads
      // to the branch that sets clientSideFilters to null.
      if (queryObject is { HasAnyFilter: true })
        {
        // The capacity is only a sizing hint; which keys and lists the dictionary gets is decided
        // by RegisterClientSideFilter.
        clientSideFilters = new Dictionary<string, List<SimpleFilter>> (queryObject.FilterCount);

        // Filters are translated only when all of them are joined with AND. Otherwise the loop is
        // skipped, no filter is appended and the dictionary stays empty.
        if (queryObject.AreAllFiltersAnd)
          foreach (var filter in queryObject.GetAllFilters ())
            {
            // A filter without a field is neither sent to Chargebee nor registered client-side.
            if (filter.Field == null)
              continue;

            // The column lookup ignores case, so a filter on EMAIL matches a column named email;
            // when several columns differ only by case, the first one wins.
            var field = fields.Fields.FirstOrDefault (fieldCandidate => fieldCandidate.Name.EqualsIgnoreCaseInvariantWithCollation (filter.Field.Name));

            // An unknown column throws itgencbr026 rather than becoming a client-side filter. The
            // tip text is added to the message only when GetHintsForColumn returns something
            // non-empty.
            if (field == null)
              {
              var allHints = GetHintsForColumn (owner, executionOptions, fields, filter.Field.Name, 128);

              throw new ValidationException (
                  owner,
                  executionOptions,
                  "itgencbr026",
                  Translations.GetTranslationOfKey (owner, executionOptions, "fenladex_unknown_column_with_tip_par3").FormatSafe (
                      filter.Field.Name,
                      dataObject,
                      string.IsNullOrEmpty (allHints) ? string.Empty : " " + Translations.GetTranslationOfKey (owner, executionOptions, "fenladex_unknown_column_tip_par1").FormatSafe (allHints)
                  )
              );
              }

            // The name sent to Chargebee is the column's SourcePath when it is set. For example, a
            // column named customer_email with SourcePath email filters on email.
            var fieldName = !string.IsNullOrEmpty (field.SourcePath) ? field.SourcePath : field.Name;

            // Each supported operator appends one "&name[op]=value" pair, but only for the data
            // types in its condition. Any other type, and any operator without a case, is logged
            // and registered as a client-side filter, and the loop moves on. Supported pairs:
            // between for numeric and date; is/on for date, text, numeric and boolean; gt, gte, lt
            // and lte for numeric; in and not_in for text; is_not for text and numeric.
            switch (filter.CompareOperator)
              {
              case CompareOperator.IsBetweenInclusive:
                // Both bounds are converted and encoded separately and joined by a comma. A range
                // from 10 to 20 on amount appends "&amount[between]=[10,20]"; DateTime bounds
                // become Unix epoch values through ConvertFilterValue.
                if ( field.DotnetDataType.IsNumericDataType () ||
                     field.DotnetDataType.IsDateDataType ()
                   )
                  {
                  unprotectedUncombined.Append ("&");
                  unprotectedUncombined.Append (fieldName);
                  unprotectedUncombined.Append ("[between]");
                  unprotectedUncombined.Append ("=");
                  unprotectedUncombined.Append ("[");
                  var between1 = ConvertFilterValue (owner, executionOptions, filter.Value);
                  var between2 = ConvertFilterValue (owner, executionOptions, filter.Value2);
                  unprotectedUncombined.Append (HttpHelper.UrlEncode (owner, executionOptions, between1));
                  unprotectedUncombined.Append (",");
                  unprotectedUncombined.Append (HttpHelper.UrlEncode (owner, executionOptions, between2));
                  unprotectedUncombined.Append ("]");
                  }
                else
                  {
                  // Each operator case logs with its own code, itgencbr033 to itgencbr042, so the
                  // verbose log shows which case skipped the filter.
                  owner.WriteVerboseLine (
                      executionOptions,
                      $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since the data type '{field.DotnetDataType}' is not supported by Chargebee.",
                      "itgencbr033"
                  );

                  // The filter is left out of the URL, so it only narrows rows once it is applied
                  // to the fetched data from clientSideFilters.
                  RegisterClientSideFilter (owner, executionOptions, clientSideFilters, filter);
                  continue;
                  }

                break;

              case CompareOperator.Equals:
                if ( field.DotnetDataType.IsDateDataType () ||
                     field.DotnetDataType.IsTextDataType () ||
                     field.DotnetDataType.IsNumericDataType () ||
                     field.DotnetDataType.IsBooleanDataType ()
                   )
                  {
                  unprotectedUncombined.Append ("&");
                  unprotectedUncombined.Append (fieldName);

                  // The suffix follows the runtime type of the value, not the column type. A
                  // DateTime value uses [on]; every other value, including a string compared with
                  // a date column, uses [is].
                  if (filter.Value is DateTime)
                    {
                    unprotectedUncombined.Append ("[on]");
                    }
                  else
                    {
                    unprotectedUncombined.Append ("[is]");
                    }

                  unprotectedUncombined.Append ("=");
                  var v1 = ConvertFilterValue (owner, executionOptions, filter.Value);
                  unprotectedUncombined.Append (HttpHelper.UrlEncode (owner, executionOptions, v1));
                  }
                else
                  {
                  owner.WriteVerboseLine (
                      executionOptions,
                      $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since the data type '{field.DotnetDataType}' is not supported by Chargebee.",
                      "itgencbr034"
                  );

                  RegisterClientSideFilter (owner, executionOptions, clientSideFilters, filter);
                  continue;
                  }

                break;

              // Range comparisons are sent only for numeric columns, so a date column compared
              // with > goes to the client-side filters.
              case CompareOperator.MoreThan:
                if (field.DotnetDataType.IsNumericDataType ())
                  {
                  unprotectedUncombined.Append ("&");
                  unprotectedUncombined.Append (fieldName);
                  unprotectedUncombined.Append ("[gt]");
                  unprotectedUncombined.Append ("=");
                  var v2 = ConvertFilterValue (owner, executionOptions, filter.Value);
                  unprotectedUncombined.Append (HttpHelper.UrlEncode (owner, executionOptions, v2));
                  }
                else
                  {
                  owner.WriteVerboseLine (
                      executionOptions,
                      $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since the data type '{field.DotnetDataType}' is not supported by Chargebee.",
                      "itgencbr035"
                  );

                  RegisterClientSideFilter (owner, executionOptions, clientSideFilters, filter);
                  continue;
                  }

                break;

              case CompareOperator.MoreThanOrEqual:
                if (field.DotnetDataType.IsNumericDataType ())
                  {
                  unprotectedUncombined.Append ("&");
                  unprotectedUncombined.Append (fieldName);
                  unprotectedUncombined.Append ("[gte]");
                  unprotectedUncombined.Append ("=");
                  var v3 = ConvertFilterValue (owner, executionOptions, filter.Value);
                  unprotectedUncombined.Append (HttpHelper.UrlEncode (owner, executionOptions, v3));
                  }
                else
                  {
                  owner.WriteVerboseLine (
                      executionOptions,
                      $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since the data type '{field.DotnetDataType}' is not supported by Chargebee.",
                      "itgencbr036"
                  );

                  RegisterClientSideFilter (owner, executionOptions, clientSideFilters, filter);
                  continue;
                  }

                break;

              case CompareOperator.OneOf:
                if (field.DotnetDataType.IsTextDataType ())
                  {
                  unprotectedUncombined.Append ("&");
                  unprotectedUncombined.Append (fieldName);
                  unprotectedUncombined.Append ("[in]");
                  unprotectedUncombined.Append ("=");
                  unprotectedUncombined.Append ("[");

                  // A string or byte array is enumerable but is sent as one list item rather than
                  // being split into characters or bytes, so the single value a gives "[a]".
                  if (filter.Value is string || filter.Value is byte[])
                    {
                    var v41 = ConvertFilterValue (owner, executionOptions, filter.Value);
                    unprotectedUncombined.Append (HttpHelper.UrlEncode (owner, executionOptions, v41));
                    }
                  else
                    {
                    // Items are converted and encoded one by one and separated by commas, so
                    // values x and y give "[x,y]". A value that is neither a string, a byte array
                    // nor enumerable leaves the brackets empty, as "[]".
                    if (filter.Value is System.Collections.IEnumerable list)
                      {
                      var first = true;

                      foreach (var valueOne in list)
                        {
                        if (first)
                          first = false;
                        else
                          unprotectedUncombined.Append (",");

                        var v42 = ConvertFilterValue (owner, executionOptions, valueOne);
                        unprotectedUncombined.Append (HttpHelper.UrlEncode (owner, executionOptions, v42));
                        }
                      }
                    }

                  unprotectedUncombined.Append ("]");
                  }
                else
                  {
                  owner.WriteVerboseLine (
                      executionOptions,
                      $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since the data type '{field.DotnetDataType}' is not supported by Chargebee.",
                      "itgencbr037"
                  );

                  RegisterClientSideFilter (owner, executionOptions, clientSideFilters, filter);
                  continue;
                  }

                break;

              case CompareOperator.LessThan:
                if (field.DotnetDataType.IsNumericDataType ())
                  {
                  unprotectedUncombined.Append ("&");
                  unprotectedUncombined.Append (fieldName);
                  unprotectedUncombined.Append ("[lt]");
                  unprotectedUncombined.Append ("=");
                  var v5 = ConvertFilterValue (owner, executionOptions, filter.Value);
                  unprotectedUncombined.Append (HttpHelper.UrlEncode (owner, executionOptions, v5));
                  }
                else
                  {
                  owner.WriteVerboseLine (
                      executionOptions,
                      $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since the data type '{field.DotnetDataType}' is not supported by Chargebee.",
                      "itgencbr038"
                  );

                  RegisterClientSideFilter (owner, executionOptions, clientSideFilters, filter);
                  continue;
                  }

                break;

              case CompareOperator.LessThanOrEqual:
                if (field.DotnetDataType.IsNumericDataType ())
                  {
                  unprotectedUncombined.Append ("&");
                  unprotectedUncombined.Append (fieldName);
                  unprotectedUncombined.Append ("[lte]");
                  unprotectedUncombined.Append ("=");
                  var v6 = ConvertFilterValue (owner, executionOptions, filter.Value);
                  unprotectedUncombined.Append (HttpHelper.UrlEncode (owner, executionOptions, v6));
                  }
                else
                  {
                  owner.WriteVerboseLine (
                      executionOptions,
                      $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since the data type '{field.DotnetDataType}' is not supported by Chargebee.",
                      "itgencbr039"
                  );

                  RegisterClientSideFilter (owner, executionOptions, clientSideFilters, filter);
                  continue;
                  }

                break;

              case CompareOperator.NotEqual:
                // Only text and numeric columns get is_not; date and boolean columns compared with
                // <> are filtered client-side.
                if (field.DotnetDataType.IsTextDataType () || field.DotnetDataType.IsNumericDataType ())
                  {
                  unprotectedUncombined.Append ("&");
                  unprotectedUncombined.Append (fieldName);
                  unprotectedUncombined.Append ("[is_not]");
                  unprotectedUncombined.Append ("=");
                  var v7 = ConvertFilterValue (owner, executionOptions, filter.Value);
                  unprotectedUncombined.Append (HttpHelper.UrlEncode (owner, executionOptions, v7));
                  }
                else
                  {
                  owner.WriteVerboseLine (
                      executionOptions,
                      $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since the data type '{field.DotnetDataType}' is not supported by Chargebee.",
                      "itgencbr040"
                  );

                  RegisterClientSideFilter (owner, executionOptions, clientSideFilters, filter);
                  continue;
                  }

                break;

              case CompareOperator.NoneOf:
                if (field.DotnetDataType.IsTextDataType ())
                  {
                  unprotectedUncombined.Append ("&");
                  unprotectedUncombined.Append (fieldName);
                  unprotectedUncombined.Append ("[not_in]");
                  unprotectedUncombined.Append ("=");
                  unprotectedUncombined.Append ("[");

                  // Same list rule as OneOf, but written under not_in: one string or byte array
                  // becomes a single item, and an enumerable becomes a comma-separated list.
                  if (filter.Value is string || filter.Value is byte[])
                    {
                    var v81 = ConvertFilterValue (owner, executionOptions, filter.Value);
                    unprotectedUncombined.Append (HttpHelper.UrlEncode (owner, executionOptions, v81));
                    }
                  else
                    {
                    if (filter.Value is System.Collections.IEnumerable list2)
                      {
                      bool first = true;

                      foreach (var valueOne in list2)
                        {
                        if (first)
                          first = false;
                        else
                          unprotectedUncombined.Append (",");

                        var v2 = ConvertFilterValue (owner, executionOptions, valueOne);
                        unprotectedUncombined.Append (HttpHelper.UrlEncode (owner, executionOptions, v2));
                        }
                      }
                    }

                  unprotectedUncombined.Append ("]");
                  }
                else
                  {
                  owner.WriteVerboseLine (
                      executionOptions,
                      $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since the data type '{field.DotnetDataType}' is not supported by Chargebee.",
                      "itgencbr041"
                  );

                  RegisterClientSideFilter (owner, executionOptions, clientSideFilters, filter);
                  continue;
                  }

                break;

              default:
                owner.WriteVerboseLine (
                    executionOptions,
                    $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since it is not a server side filterable field.",
                    "itgencbr042"
                );

                RegisterClientSideFilter (owner, executionOptions, clientSideFilters, filter);
                continue;
              }
            }

        // Only reached when the query has filters, so a query without filters keeps the URL with
        // just the parameters and page size.
        constructedServiceUrl = unprotectedUncombined.ToString ();
        }
      else
        clientSideFilters = null;

      #endregion Server-side filters.

      #region Table parameters placed (as is) in the URL.

      // Placeholders are replaced after all query parts are added, matched by parameter Name. The
      // value's ToString text is inserted as is, and a null value removes the placeholder, so
      // "customers/{id}/x" with a null id becomes "customers//x".
      if (parameters != null)
        foreach (var parameter in parameters)
          if (constructedServiceUrl.Contains ("{" + parameter.Name + "}"))
            constructedServiceUrl = constructedServiceUrl.Replace ("{" + parameter.Name + "}", parameter.Value?.ToString ());

      #endregion Table parameters placed (as is) in the URL.

      // The caller always receives an array holding exactly one URL.
      serviceUrls = new [] { constructedServiceUrl };
      }

    /// <summary>
    /// Converts a filter value into the text Chargebee receives before URL encoding. Booleans
    /// become lowercase true or false. Decimal, float and double use the invariant culture, so 1.5
    /// keeps its dot, and short, int and long use plain ToString. A Guid uses format D, 32 hex
    /// digits with hyphens. A DateTime becomes a Unix epoch number through DataUtility, null stays
    /// null, and any other type goes through DataUtility.ConvertToString.
    /// </summary>
    private static string ConvertFilterValue (GlobalState _owner, ExecutionOptions executionOptions, object valueAsObject)
      {
      string valueAsString;

      switch (valueAsObject)
        {
        case null:
          valueAsString = null;
          break;

        case string value:
          valueAsString = value;
          break;

        case bool value:
          valueAsString = value ? "true" : "false";
          break;

        case short value:
          valueAsString = value.ToString ();
          break;

        case int value:
          valueAsString = value.ToString ();
          break;

        case long value:
          valueAsString = value.ToString ();
          break;

        case decimal value:
          valueAsString = value.ToString (CultureInfo.InvariantCulture);
          break;

        case float value:
          valueAsString = value.ToString (CultureInfo.InvariantCulture);
          break;

        case double value:
          valueAsString = value.ToString (CultureInfo.InvariantCulture);
          break;

        case Guid value:
          valueAsString = value.ToString ("D");
          break;

        case DateTime value:
          var dateTime = DataUtility.ConvertToUnixEpoch (_owner, executionOptions, value);
          // When ConvertToUnixEpoch yields null, the result is null rather than an empty string.
          valueAsString = dateTime?.ToString ();
          break;

        default:
          valueAsString = DataUtility.ConvertToString (_owner, executionOptions, valueAsObject);
          break;
        }

      return valueAsString;
      }


    /// <summary>
    /// Builds the query-string part for table-function parameters by joining each contributing
    /// clause with &amp;. It returns null for a null parameter list and an empty string when no
    /// parameter contributes. When the count differs from the definition it throws itgencbr006,
    /// with an English hint in place of the translated one GetServerSideFilters uses.
    /// </summary>
    protected override string GetParametersAsQueryString(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ODataObjectDefinition objectDefinition,
        ParameterList parameters,
        string[] parametersThatMaybeMissing = null)
      {
      string queryStringParameters;

      #region Parameters for table functions are either passed with ({parameters}) or the SQL WHERE clause.

      var passedParameterCount     = parameters == null ? 0 : parameters.Count;
      var expectedParameterCount  = objectDefinition.TableFunctionParameters == null ? 0 : objectDefinition.TableFunctionParameters.Count;

      if (expectedParameterCount != passedParameterCount)
        {
        string examples;

        // Example: three parameters passed to a table without parameters gives "You have provided
        // 3 parameters..."; the N0 format groups thousands.
        if (expectedParameterCount == 0)
          examples = $"You have provided {passedParameterCount:N0} parameters but the table has no parameters.";
        else
          examples = "Please provide the following parameters in the order given: " + objectDefinition.TableFunctionParameters.ToString (
              ", ",
              null,
              "(no name)",
              "(no parameters)"
          );

        throw new ValidationException (
            owner,
            executionOptions,
            "itgencbr006",
            Translations.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_cbr006_user_message_par3").FormatSafe (
                objectDefinition.TableName,
                expectedParameterCount,
                passedParameterCount
            ),
            examples
            );
        }

      if (parameters != null)
        {
        var urlBuilder  = new StringBuilder (parameters.Count * 32);
        var first       = true;
        var defaultUsed = 0;

        foreach (var parameter in parameters)
          {
          // Parameters are matched to definitions by name, not by position. A passed name without
          // a definition, or one that TableFunctionParameterIsUrlRelevant rejects, adds nothing to
          // the query string.
          var parameterDefined = objectDefinition.TableFunctionParameters?[parameter.Name];

          if (parameterDefined != null && TableFunctionParameterIsUrlRelevant (parameterDefined))
            {
            // The clause text comes from ConvertValueToEdmTypeValueAsServiceOperationParameter,
            // using the definition's SourceDefaulted name and the passed value, and is what
            // appears in the query string.
            var clause = ConvertValueToEdmTypeValueAsServiceOperationParameter (
                owner,
                executionOptions,
                parameterDefined.SourceDefaulted,
                parameter.Value,
                parameterDefined
            );

            // This parameter is included in the URL.
            if (objectDefinition.ServiceUrlForSelect?.Contains ("{" + parameterDefined.SourceDefaulted + "}") == true)
              continue;

            // An empty clause is dropped and does not take the first position, so the result never
            // starts with an & or holds two in a row.
            if (!string.IsNullOrEmpty (clause))
              {
              if (!first)
                urlBuilder.Append ("&");
              else
                first = false;

              urlBuilder.Append (clause);
              }
            }

          defaultUsed++;
          }

        queryStringParameters = urlBuilder.ToString ();
        }
      else
        queryStringParameters = null;

      #endregion Parameters for table functions are either passed with ({parameters}) or the SQL WHERE clause.

      return queryStringParameters;
      }

    /// <summary>
    /// The paging accessors ignore their context arguments and forward to shared provider state.
    /// The row count set through SetNumberOfRowsPerPage is the value GetServerSideFilters writes
    /// into the URL, so it takes effect only for URLs built after it is set.
    /// </summary>
    private string GetRecordPaging(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
      {
      return GetRecordPagingValue ();
      }

    /// <summary>
    /// Stores the paging value through SetRecordPagingValue; GetRecordPaging reads it back through
    /// GetRecordPagingValue.
    /// </summary>
    private void SetRecordPaging(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value)
      {
      SetRecordPagingValue (value);
      }

    private int GetNumberOfRowsPerPage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
      {
      return NumberOfRowsPerPage;
      }

    private void SetNumberOfRowsPerPage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int numberOfRows)
      {
      NumberOfRowsPerPage = numberOfRows;
      }


    #endregion Metadata management.

    #region Data extraction.


    /// <summary>
    /// Passes every row from the OData base implementation through unchanged and in the same order.
    /// Because it is an iterator, the base fetch starts only when the caller begins enumerating,
    /// and it stops early if the caller stops.
    /// </summary>
    protected override IEnumerable<NamedArray> FetchDataOnePartition(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string serviceUrl,
        string dataObjectPath,
        string basePath,
        List<JsonWalkInfo> jsonWalkInfos,
        // ReSharper disable once UnusedParameter.Local
        ObjectDefinition definition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject queryObject,
        ParameterList parameters,
        // ReSharper disable once UnusedParameter.Local
        SqlExecutionStep sqlExecutionStep,
        string callSafeNameOverrule,
        HashSet<string> selectFields)
      {
      foreach (var row in base.FetchDataOnePartition (owner, executionOptions, serviceUrl, dataObjectPath, basePath, jsonWalkInfos, definition, fields, queryObject, parameters, sqlExecutionStep, callSafeNameOverrule, selectFields))
        {
        yield return row;
        }
      }
    #endregion Data extraction.

    #endregion Data providers for user data objects.
    }
}
