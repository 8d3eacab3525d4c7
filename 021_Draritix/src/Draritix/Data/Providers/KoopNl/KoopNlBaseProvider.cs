/*
 * Builds the CQL query that is sent to an SRU service from a query's filters and a table
 * function's parameters, and declares the provider as a public data source that needs no log on
 * and licenses no object. GetCqlQuery turns each filter into a clause, but only when all filters
 * are joined by and. A filter is left out, sometimes with a trace, when its field cannot filter
 * server side or its value cannot be converted. Date comparisons are rewritten to ">=" or "<" on
 * whole days. The parameter clauses come next and are put in front of the filter clauses, with the
 * filter clauses in parentheses.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.KoopNl;

/// <summary>
/// Provider for Koop.NL.
/// </summary>
public abstract partial class KoopNlBaseProvider
  : JsonProviderFromHttpBase
{
  protected const string DEFAULT_SCHEMA_NAME = "KOOP";
  protected const string VIEWS_CATALOG = "Views";

  protected const string KOOP_ENTRIES_TABLE_NAME = "Entries";
  protected const string KOOP_ENTRY_ENRICHMENTS_TABLE_NAME = "EntryEnrichments";

  private static JsonCheckRules jsonCheckRules;

  /// <summary>
  /// The dashes are quoted, so they are written as literal characters whatever the culture; the
  /// result is always four digits, dash, two digits, dash, two digits.
  /// </summary>
  private const string SruDateFormat = "yyyy'-'MM'-'dd";

  private PredefinedDomains predefinedDomains;

  /// <summary>
  /// Of these operators, GetCqlQuery uses only AND, CONTAINS_TEXT, EQUALS, GE and LT.
  /// </summary>
  protected const string CQL_OPERATOR_ADJACENT_TERM = "adj";
  protected const string CQL_OPERATOR_ALL_TERMS = "all";
  protected const string CQL_OPERATOR_AND = "and";
  protected const string CQL_OPERATOR_ANY_TERM = "any";
  protected const string CQL_OPERATOR_CONTAINS_TEXT = "cql.textAndIndexes";
  protected const string CQL_OPERATOR_CONTAINS_TERM = "=";
  protected const string CQL_OPERATOR_EQUALS = "==";
  protected const string CQL_OPERATOR_GE = ">=";
  protected const string CQL_OPERATOR_GT = ">";
  protected const string CQL_OPERATOR_LE = "<=";
  protected const string CQL_OPERATOR_LT = "<";
  protected const string CQL_OPERATOR_NOT = "not";
  protected const string CQL_OPERATOR_OR = "or";

  protected KoopNlBaseProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  /// <summary>
  /// The registers of KOOP are public data: they are found in the group of public data sources.
  /// </summary>
  public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupPublicDataDefaultId;

  public override string DiscoveryGroupName => "{res:fenladex_public_data}";

  public override int DiscoveryGroupSortingOrder => 8000;

  public override string DiscoveryGroupIconResourceName16 => "open_data_16.png";

  public override string DiscoveryGroupIconResourceName32 => "open_data_32.png";

  public override bool IsPublicDataSource => true;

  /// <summary>
  /// No file gives the licence answer of this service's objects: none counts as licensed (the fetch refuses them
  /// with the licence message).
  /// </summary>
  public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => false;

  /// <summary>
  /// The SRU service takes no log on.
  /// </summary>
  protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials) => true;

  /// <summary>
  /// No OData interface.
  /// </summary>
  public override int? SupportedEdmVersion => null;

  /// <summary>
  /// Characters that separate the words of a filter value; a contains filter sends its longest word.
  /// </summary>
  private static readonly char[] specialChars = { ' ', '\t', '\r', '\n', '"', '\'', '*', '?', '^', '\\', '(', ')', '=', '<', '>', '/', '%', ',', '.', ';', ':', '!' };

  /// <summary>
  /// Appends the CQL "and" between two filter clauses.
  /// </summary>
  private static void AddAndWhenNeeded(StringBuilder filterBuilder)
  {
    // The separator is only added after a clause already in the builder, so the first clause has
    // no leading "and". For example, clauses x and y give x and y, with no and before x.
    if (filterBuilder.Length > 0)
    {
      filterBuilder.Append(' ').Append(CQL_OPERATOR_AND).Append(' ');
    }
  }

  /// <summary>
  /// Appends the CQL "and" between two parameter clauses.
  /// </summary>
  private static void AddParameterAndWhenNeeded(StringBuilder filterBuilder) => AddAndWhenNeeded(filterBuilder);

  /// <summary>
  /// The value as a quoted CQL term: a backslash and a double quote in it are escaped.
  /// </summary>
  protected static string GetEscapedFilterValue(GlobalState owner, ExecutionOptions executionOptions, string value)
    => "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";

  /// <summary>
  /// The date as the SRU indexes write it (year-month-day).
  /// </summary>
  protected static string ToSruDateString(GlobalState owner, ExecutionOptions executionOptions, DateTime value)
    => value.ToString(SruDateFormat, System.Globalization.CultureInfo.InvariantCulture);

  /// <summary>
  /// Get the CQL compatible filter string.
  /// </summary>
  protected virtual string GetCqlQuery(
    GlobalState owner,
  ExecutionOptions executionOptions, 
    SqlExecutionStep sqlExecutionStep,
    ODataObjectDefinition objectDefinition,
    JsonDatabaseColumnDefinitionCollection fields,
    QueryObject? queryObject,
    ParameterList? parameters)
  {
    // Stays null when the filter part is not taken and no parameter adds a clause.
    string? result = null;

    // Exported filters.
    if (queryObject?.FilterGroups != null && queryObject.AreAllFiltersAnd)
    {
      // Reached only when all filters are joined by and, because each clause is joined with "and";
      // a query that mixes in or sends no filter clause at all.
      StringBuilder filterBuilder = new(256);

      foreach (var filterGroup in queryObject.GetAllFilters())
      {
        // Any exception raised for a filter gets context attached in the catch below before it
        // goes on.
        try
        {
          var
            genericField
              = filterGroup.Field;

          // A field is skipped with no trace when it is not a JSON column, cannot filter server
          // side, or has no SRU index name in SourceAdditionalInfo1.
          if (genericField is not JsonDatabaseColumnDefinition field
            || !field.CanFilterServerSide
            || string.IsNullOrEmpty(field.SourceAdditionalInfo1))
          {
            continue;
          }

          var
            sruName
              = field.SourceAdditionalInfo1;

          var
            compareOperator
              = filterGroup.CompareOperator;

          switch (compareOperator) 
          {
            case CompareOperator.Equals:
            {
              var canFilter
                = field.CanFilterServerSideEquals;
              
              if (canFilter)
              {
                string?
                  sruValue
                    = DataBasicUtility.ConvertToString(owner, executionOptions, filterGroup.Value);
                
                // A null or empty value adds no clause and no trace.
                if (string.IsNullOrEmpty(sruValue)) 
                {
                  continue;
                }

                AddAndWhenNeeded(filterBuilder); 
                // This gives a clause with no spaces around the operator, such as x=="v".
                filterBuilder.Append(sruName);
                filterBuilder.Append(CQL_OPERATOR_EQUALS);
                
                sruValue
                  = GetEscapedFilterValue(owner, executionOptions, sruValue);
                
                filterBuilder.Append(sruValue);
              }
              else
              {
                DraritixTrace.WriteLine(
                owner, executionOptions,
                  $"The equals operator is not supported by '{sruName}' on '{objectDefinition.TableName}'",
                  "itgenkop008");
              }

              break;
            }

            case CompareOperator.Contains:
            {
              var canFilter
                = field.CanFilterServerSideContains;
              
              if (canFilter)
              {
                string?
                  sruValue
                    = DataBasicUtility.ConvertToString(owner, executionOptions, filterGroup.Value);
                
                if (!string.IsNullOrEmpty(sruValue)) 
                {
                  // Special characters are first trimmed from both ends, so a value such as "car."
                  // becomes car.
                  sruValue 
                    = sruValue.Trim(specialChars);

                  // Longest token makes most sense.
                  sruValue 
                    = sruValue
                      .Split(specialChars, StringSplitOptions.RemoveEmptyEntries)
                      .OrderBy(x=>x.Length)
                      .LastOrDefault();
                  
                  // A value made only of special characters leaves no word, so LastOrDefault gives
                  // null and the filter is traced and skipped.
                  if (string.IsNullOrEmpty(sruValue)) 
                  {
                    DraritixTrace.WriteLine(
                    owner, executionOptions,
                      $"Like on null not supported by '{sruName}' on '{objectDefinition.TableName}'",
                      "itgenkop012");

                    continue;
                  }
                  
                  AddAndWhenNeeded(filterBuilder); 
                  
                  // The clause searches cql.textAndIndexes rather than the field's own index, so
                  // the field only decides whether a contains filter may be sent. For example, the
                  // word car gives cql.textAndIndexes = "car", with spaces around "=".
                  filterBuilder.Append(CQL_OPERATOR_CONTAINS_TEXT);
                  filterBuilder.Append(" ");
                  filterBuilder.Append("=");
                  filterBuilder.Append(" ");
                  
                  sruValue = GetEscapedFilterValue(owner, executionOptions, sruValue);
                  
                  filterBuilder.Append(sruValue);
                }
                else
                {
                  // Reached when the converted value is null or empty before trimming.
                  DraritixTrace.WriteLine(
                  owner, executionOptions,
                    $"Like on like value not supported by '{sruName}' on '{objectDefinition.TableName}'",
                    "itgenkop011");
                }
              }
              else
              {
                DraritixTrace.WriteLine(
                owner, executionOptions,
                  $"The like operator is not supported by '{sruName}' on '{objectDefinition.TableName}'",
                  "itgenkop010");
              }

              break;
            }
        
            // A strict greater-than on day D is sent as ">=" D+1, so the whole of day D is
            // excluded whatever the time of day.
            case CompareOperator.MoreThan:
            {
              var canFilter
                = field.CanFilterServerSideGreaterThan;
              
              if (canFilter)
              {
                // Only DateTime values are handled; any other value gives null and the filter is
                // skipped below, with no trace.
                string? theValue 
                  = filterGroup.Value switch
                  {  
                    DateTime dateTimePar 
                      => ToSruDateString(owner, executionOptions, dateTimePar.Date.AddDays(1)),
                    _ => null,
                  };

                if (string.IsNullOrEmpty(theValue)) 
                {
                  continue;
                }

                AddAndWhenNeeded(filterBuilder); 
                filterBuilder.Append(sruName);
                filterBuilder.Append(CQL_OPERATOR_GE);
                
                theValue
                  = GetEscapedFilterValue(owner, executionOptions, theValue);
                
                filterBuilder.Append($"{theValue}");
              }
              else
              {
                DraritixTrace.WriteLine(
                owner, executionOptions,
                  $"The greater than or equal operator is not supported by '{sruName}' on '{objectDefinition.TableName}'",
                  "itgenkop017");
              }

              break;
            }
            
            case CompareOperator.MoreThanOrEqual:
            {
              var canFilter
                = field.CanFilterServerSideGreaterThanOrEqual;
              
              if (canFilter)
              {
                // The time of day is dropped, so a value at any time on day D gives ">=" D, which
                // keeps all of day D.
                string? theValue 
                  = filterGroup.Value switch
                  {  
                    DateTime dateTimePar 
                      => ToSruDateString(owner, executionOptions, dateTimePar.Date),
                    _ => null,
                  };

                if (string.IsNullOrEmpty(theValue)) 
                {
                  continue;
                }

                AddAndWhenNeeded(filterBuilder); 
                filterBuilder.Append(sruName);
                filterBuilder.Append(CQL_OPERATOR_GE);
                
                theValue
                  = GetEscapedFilterValue(owner, executionOptions, theValue);
                
                filterBuilder.Append($"{theValue}");
              }
              else
              {
                DraritixTrace.WriteLine(
                owner, executionOptions,
                  $"The greater than operator is not supported by '{sruName}' on '{objectDefinition.TableName}'",
                  "itgenkop018");
              }

              break;
            }

            case CompareOperator.LessThan:
            {
              var canFilter
                = field.CanFilterServerSideLessThan;
              
              // Midnight on day D gives "<" D, which excludes day D; a time after midnight gives
              // "<" D+1, which keeps day D.
              if (canFilter)
              {
                // The operator sent is a strict "<": midnight on day D gives D; any later time on
                // day D gives D+1.
                string? theValue 
                  = filterGroup.Value switch
                  {  
                    DateTime dateTimePar 
                      => ToSruDateString(owner, executionOptions, dateTimePar == dateTimePar.Date ? dateTimePar : dateTimePar.Date.AddDays(1)),
                    _ => null,
                  };

                if (string.IsNullOrEmpty(theValue)) 
                {
                  continue;
                }

                AddAndWhenNeeded(filterBuilder); 
                filterBuilder.Append(sruName);
                filterBuilder.Append(CQL_OPERATOR_LT); // Bug workaround; EQUALS is not recognized as one of the allowed symbols.

                theValue
                  = GetEscapedFilterValue(owner, executionOptions, theValue);
                
                filterBuilder.Append($"{theValue}");
              }
              else
              {
                DraritixTrace.WriteLine(
                owner, executionOptions,
                  $"The less than operator is not supported by '{sruName}' on '{objectDefinition.TableName}'",
                  "itgenkop019");
              }

              break;
            }

            case CompareOperator.LessThanOrEqual:
            {
              var canFilter
                = field.CanFilterServerSideLessThanOrEqual;
              
              // "<" D+1 keeps all of day D, which matches a less-than-or-equal at day resolution.
              if (canFilter)
              {
                // The operator sent is a strict "<": any time on day D gives D+1.
                string? theValue 
                  = filterGroup.Value switch
                  {  
                    DateTime dateTimePar 
                      => ToSruDateString(owner, executionOptions, dateTimePar.Date.AddDays(1)),
                    _ => null,
                  };

                if (string.IsNullOrEmpty(theValue)) 
                {
                  continue;
                }

                AddAndWhenNeeded(filterBuilder); 
                filterBuilder.Append(sruName);
                filterBuilder.Append(CQL_OPERATOR_LT); // Bug workaround; EQUALS is not recognized as one of the allowed symbols.

                theValue
                  = GetEscapedFilterValue(owner, executionOptions, theValue);
                
                filterBuilder.Append($"{theValue}");
              }
              else
              {
                DraritixTrace.WriteLine(
                owner, executionOptions,
                  $"The less than operator is not supported by '{sruName}' on '{objectDefinition.TableName}'",
                  "itgenkop020");
              }

              break;
            }

            // An unknown operator is logged at Error level and adds no clause; the loop goes on
            // with the next filter.
            default:
            {
              DraritixTrace.WriteLine(
              owner, executionOptions,
                $"The SRU filter '{filterGroup.CompareOperator}' is not supported yet on '{objectDefinition.TableName}.{sruName}'.",
                "itgenkop007",
                LoggingLevel.Error);
              break;
            }
          }
        }
        catch (Exception ex)
        {
          // Table name, field count, query object and parameters are attached to the exception's
          // Data, and the bare throw keeps the original stack trace.
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-get-cql-table-name", objectDefinition?.TableName);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-get-cql-field-count", fields.Count);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-get-cql-query-object", queryObject?.ToString());
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-get-cql-parameters", parameters?.ToString(owner, executionOptions));
          throw;
        }
      }

      // This is an empty string rather than null when every filter was skipped.
      result = filterBuilder.ToString();
    }

    // Parameter clauses are built separately so that they can be placed in front of the filter
    // clauses below.
    if (objectDefinition.TableFunctionParameters != null)
    {
      StringBuilder filterBuilder = new(256);

      foreach (var tableFunctionParameter in objectDefinition.TableFunctionParameters)
      {
        var parameter
          = parameters?.GetParameterOrDefault(owner, executionOptions, tableFunctionParameter.Name);

        // A required parameter that is missing, null or an empty string stops the whole query with
        // a ValidationException naming the table and the parameter, even when the filters are
        // valid.
        if (tableFunctionParameter.IsPresenceRequired
          && (parameter == null || parameter.Value == null || (parameter.Value is string parameterValue && string.IsNullOrEmpty(parameterValue))))
        {
          throw new ValidationException(
          owner, executionOptions,
            "itgenkop021",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda223_user_message_par2")
              .FormatSafe(objectDefinition.TableName,
                tableFunctionParameter.Name));
        }

        // An optional parameter that was not given, or one that
        // TableFunctionParameterIsUrlRelevant rejects, adds no clause.
        if (parameter == null 
          || !TableFunctionParameterIsUrlRelevant(tableFunctionParameter))
        {
          continue;
        }
        
        // The parameter's SourceDefaulted value is used as the index name in the clause.
        var sruName 
          = tableFunctionParameter.SourceDefaulted;
        
        var sruValue 
          = DataBasicUtility.ConvertToString(owner, executionOptions, parameter.Value);

        if (string.IsNullOrEmpty(sruValue))
        {
          continue;
        }

        AddParameterAndWhenNeeded(filterBuilder);
        filterBuilder.Append(sruName);
        // Parameters use a single "=" with no spaces, giving a="1", unlike the "==" used for
        // equals filters.
        filterBuilder.Append("=");
        
        sruValue
          = GetEscapedFilterValue(owner, executionOptions, sruValue);
                
        filterBuilder.Append(sruValue);
      }

      var tableFunctionResult = filterBuilder.ToString();
      
      if (!string.IsNullOrEmpty(tableFunctionResult))
      {
        // For example, the parameter clause a="1" and the filter clause b=="2" combine into (a="1"
        // and (b=="2")). An empty filter string counts as absent, so only the parameter clause is
        // used.
        if (!string.IsNullOrEmpty(result))
        {
          result = $"({tableFunctionResult} {CQL_OPERATOR_AND} ({result}))";
        }
        else
        {
          result = tableFunctionResult;
        }
      }
    }

    // Returns null when the filter part was not taken and no parameter added a clause, and an
    // empty string when the filter part ran but every filter and parameter was skipped.
    return result;
  }
}
