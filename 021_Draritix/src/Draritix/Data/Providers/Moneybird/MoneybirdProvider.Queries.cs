/*
 * Reads and writes Moneybird data as table rows, turning each table read into GET requests on the
 * Moneybird JSON API and each write into a JSON body. ProduceObjects picks a producer from the
 * table descriptor's read kind. The single-call producers build a path with BuildRequestPath,
 * optionally via BuildEntityPath or BuildQueryString, and send it through FetchObjects, which
 * splits the answer into objects. NormalizeAnswerObject and the report flatteners reshape the
 * returned JSON into flat rows. On the write side, FindWriteContext resolves the descriptor and
 * BuildRecordPayload maps each parameter to a body field, using the column's NameKind tag. Count
 * queries are answered from the synchronization endpoint by counting the returned array.
 */
namespace Draritix.Data.Providers.Moneybird;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;
using Discretion;
using Draritix;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;
using NSwag;

///<summary>
/// Provides entities from Moneybird
///</summary>
///
public partial class MoneybirdProvider
  : JsonProviderFromHttpWithOAuthBase
    , IFileManagementProvider
{
  /// <summary>
  /// Dispatches on the descriptor's Context and returns the chosen producer's sequence. Any kind
  /// not listed here, including Value5, reaches the default branch and throws itgenmbd022.
  /// </summary>
  private IEnumerable<JsonObject> ProduceObjects(Discretion.RequestContext request)
  {
    TableDescriptor table = request.Settings;

    switch (table.Context)
    {
      case NumberKind.Value0:
        // DeepClone gives each caller its own copy, so later normalization of a row cannot change
        // the objects held in Administrations.
        return Administrations.Select(
          administration => (JsonObject)administration.DeepClone());

      case NumberKind.Value1:
        return EnumerateSynchronizedIds(request);

      case NumberKind.Value2:
        return EnumeratePagedByLink(request);

      case NumberKind.Value3:
      case NumberKind.Value4:
        // Builds a plain list call: the path plus QueryText, with no filter term because
        // filtersApply is false.
        return FetchObjects(
          request,
          BuildRequestPath(request, table.Path, BuildQueryString(request, false)));

      case NumberKind.Value6:
      case NumberKind.Value7:
        // Request parameters are placed into the path or the query string by BuildEntityPath.
        return FetchObjects(request,
          BuildEntityPath(request));

      case NumberKind.Value8:
        return EnumerateRootPaged(request);

      case NumberKind.Value9:
        return EnumeratePeriods(request);

      case NumberKind.Value10:
        return EnumerateForEachId(request);

      default:
        throw new DraritixSystemException(
            request.GlobalState,
            request.ExecutionOptions,
            "itgenmbd022",
            $"The read kind '{table.Context}' of '{table.TableName}' has no producer.");
    }
  }

  /// <summary>
  /// When the table has context, the escaped OperationName is prefixed as the administration
  /// segment. The table path itself is not escaped, and the query is appended unchanged. Example:
  /// OperationName "123", path "/contacts", query "per_page=5" gives
  /// "/123/contacts.json?per_page=5".
  /// </summary>
  private string BuildRequestPath(Discretion.RequestContext request, string path, string query)
  {
    string url = request.Settings.HasContext
      ? "/" + Uri.EscapeDataString(request.OperationName) + path + ".json"
      : path + ".json";

    if (string.IsNullOrEmpty(query))
    {
      return url;
    }

    return url + "?" + query;
  }

  // Moneybird geeft bij onbekend object HTTP 404, ook voor een zuiver optionele call.
  private static bool IsNotFoundError(Exception exception)
  {
    // Walks the whole InnerException chain. It returns true as soon as one level's message
    // contains the code itgenmbd010, or its Data entry for the HTTP status holds the int 404. A
    // missing Data entry reads as null, which fails the int pattern and the walk moves on.
    for (Exception current = exception; current != null; current = current.InnerException)
    {
      if (
        !current.Message.Contains("itgenmbd010", StringComparison.Ordinal)
        && (current.Data["draritix-http-response-status-code-number"] is not int statusCode || statusCode != 404))
      {
        continue;
      }

      return true;
    }


    return false;
  }

  /// <summary>
  /// Sends a GET with no body and the administration's cache settings, then splits the parsed
  /// answer into separate objects.
  /// </summary>
  private IEnumerable<JsonObject> FetchObjects(Discretion.RequestContext request, string url)
  {
    return ToJsonObjects(
      this.SendJsonRequest(
        request.GlobalState,
        request.ExecutionOptions,
        request.SqlStep,

        "GET",
        url,
        null,
        false,
        true,
        this.GetAdministrationCacheSettings(request.GlobalState, request.ExecutionOptions, request.Settings, request.OperationName),
        request.ObjectDefinition,
        request.QueryObject,
        request.Parameters,
        request.OperationName,
        null));
  }

  /// <summary>
  /// For an array, only the JsonObject elements are kept; other kinds of element are dropped.
  /// Clearing the array detaches those objects from their parent, so each can later be attached
  /// elsewhere; System.Text.Json refuses to attach a node that still has a parent. A single object
  /// becomes a one-element sequence, and any other answer, including null, yields nothing.
  /// </summary>
  private static IEnumerable<JsonObject> ToJsonObjects(JsonNode answer)
  {
    if (answer is JsonArray lst)
    {
      var lst1 = lst.OfType<JsonObject>().ToList();

      lst.Clear();

      return lst1;
    }
    else if (answer is JsonObject obj)
    {
      return new[] { obj };
    }

    return Array.Empty<JsonObject>();
  }

  /// <summary>
  /// Starts from table.Path and QueryText. Each request parameter either fills a "{placeholder}" in
  /// the path or becomes an escaped query pair. Example: path "/contacts/{id}" with placeholder
  /// "id" and value 42 gives "/contacts/42". A placeholder "query" with value "a b" that is absent
  /// from the path adds "query=a%20b".
  /// </summary>
  private string BuildEntityPath(Discretion.RequestContext request)
  {
    TableDescriptor table = request.Settings;
    string path = table.Path;

    // Per parameter wordt de waarde in de URL gezet of als queryparameter meegegeven.
    List<string> m = [];

    if (!string.IsNullOrEmpty(table.QueryText))
    {
      m.Add(table.QueryText);
    }

    if (table.Parameters != null && table.ParameterPlaceholders != null)
    {
      int n = 0;

      foreach (TableFunctionParameter p in table.Parameters)
      {
        // ParameterPlaceholders is read by the same index as Parameters. The index moves on before
        // a null value is skipped, so the two lists stay aligned.
        string q = table.ParameterPlaceholders[n++];

        string r = FormatParameterValue(request.GlobalState, request.ExecutionOptions, request.Parameters?.GetValueOrDefault(request.GlobalState, request.ExecutionOptions, p.Name));

        if (r == null)
        {
          if (p.IsPresenceRequired)
          {
            throw new ValidationException(
              request.GlobalState,
              request.ExecutionOptions,
              "itgenmbd017",
              StringifyFormat.FormatSafe(
                Translate(
                  request.GlobalState,
                  request.ExecutionOptions,
                  "fenladex_mbd_parameter_required_par2",
                  "The parameter {0} of {1} is required; Moneybird answers nothing without it."),
                p.Name,
                table.TableName));
          }

          // An optional parameter with no value is simply left out of the path and the query.
          continue;
        }

        if (path.Contains("{" + q + "}", StringComparison.Ordinal))
        {
          path = path.Replace("{" + q + "}", Uri.EscapeDataString(r));
        }
        else
        {
          m.Add(q + "=" + Uri.EscapeDataString(r));
        }
      }
    }

    return this.BuildRequestPath(request, path, string.Join("&", m));
  }

  /// <summary>
  /// Joins QueryText and, when asked, an escaped "filter=" term. An empty result means
  /// BuildRequestPath appends no "?".
  /// </summary>
  private string BuildQueryString(Discretion.RequestContext request, bool filtersApply)
  {
    TableDescriptor table = request.Settings;
    List<string> m = [];

    if (!string.IsNullOrEmpty(table.QueryText))
    {
      m.Add(table.QueryText);
    }

    if (filtersApply)
    {
      string n = this.BuildFilterParameter(request);

      if (!string.IsNullOrEmpty(n))
      {
        m.Add("filter=" + Uri.EscapeDataString(n));
      }
    }

    return string.Join("&", m);
  }

  /// <summary>
  /// Builds the Moneybird filter text "key:value,key:value". It seeds the terms from HelpText,
  /// where items without a colon, or with the colon first, are ignored. Query filters are only used
  /// when every filter is AND-combined. If no terms remain it returns null, so no filter= pair is
  /// sent.
  /// </summary>
  private string BuildFilterParameter(Discretion.RequestContext request)
  {
    TableDescriptor table = request.Settings;
    FilterTerms m = default;
    m.terms = [];

    if (!string.IsNullOrEmpty(table.HelpText))
    {
      foreach (string n in table.HelpText.Split(','))
      {
        int o = n.IndexOf(':');

        if (o > 0)
        {
          m.terms.Add(
            new KeyValuePair<string, string>(
              n.Substring(0, o),
              n.Substring(o + 1)));
        }
      }
    }

    if (request.QueryObject != null && request.QueryObject.HasAnyFilter && request.QueryObject.AreAllFiltersAnd)
    {
      DateTime? p = null;
      DateTime? q = null;

      foreach (var r in request.QueryObject.GetAllFilters())
      {
        string s = r.Field?.Name;

        if (s == null)
        {
          continue;
        }

        if (r.CompareOperator == CompareOperator.Equals
            && table.ForwardedFilters != null
            && table.ForwardedFilters.Contains(s, StringComparer.OrdinalIgnoreCase))
        {
          // Forwarded equality filters go out under the lowercased column name. Values containing
          // ',' or ':' are dropped, because they would break the key:value list syntax.
          if (FormatParameterValue(request.GlobalState, request.ExecutionOptions, r.Value) is string t && t.IndexOfAny([',', ':']) < 0)
          {
            ReplaceTerm(s.ToLowerInvariant(), t, ref m);
          }

          continue;
        }

        if (
          (string.Equals(s, "updated_at", StringComparison.OrdinalIgnoreCase)
           || string.Equals(s, "created_at", StringComparison.OrdinalIgnoreCase))
          && r.Value is DateTime u
          && (r.CompareOperator == CompareOperator.MoreThan
              || r.CompareOperator == CompareOperator.MoreThanOrEqual))
        {
          // The comparison is on an already lowercased copy, so any other casing of updated_at
          // still maps to updated_after.
          string v = s.ToLowerInvariant() == "updated_at"
            ? "updated_after"
            : "created_after";

          // The after-term is only sent if the descriptor lists it among ForwardedFilters; this
          // check is case-sensitive.
          if (table.ForwardedFilters == null || !table.ForwardedFilters.Contains(v, StringComparer.Ordinal))
          {
            continue;
          }

          // An "after" term excludes its boundary, so >= moves the time back one second. Example:
          // >= 10:00:00 is sent as after 09:59:59.
          DateTime w = r.CompareOperator == CompareOperator.MoreThanOrEqual
            ? u.AddSeconds(-1)
            : u;

          // Local times are converted to UTC. Unspecified and Utc values are only relabelled as
          // UTC, so their clock time is kept.
          DateTime x = w.Kind == DateTimeKind.Local
            ? w.ToUniversalTime()
            : DateTime.SpecifyKind(w, DateTimeKind.Utc);

          ReplaceTerm(
            v,
            x.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", System.Globalization.CultureInfo.InvariantCulture),
            ref m);

          continue;
        }

        // SelectCommand names the date column whose bounds become a period. Several lower bounds
        // keep the latest date and several upper bounds keep the earliest. An equality sets both
        // ends. Only the date part counts, so > and >= give the same bound.
        if (table.SelectCommand != null
            && string.Equals(s, table.SelectCommand, StringComparison.OrdinalIgnoreCase)
            && r.Value is DateTime y)
        {
          switch (r.CompareOperator)
          {
            case CompareOperator.Equals:
              p = y.Date;
              q = y.Date;
              break;

            case CompareOperator.MoreThan:
            case CompareOperator.MoreThanOrEqual:
              p = p == null || y.Date > p
                ? y.Date
                : p;
              break;

            case CompareOperator.LessThan:
            case CompareOperator.LessThanOrEqual:
              q = q == null || y.Date < q
                ? y.Date
                : q;
              break;
          }
        }
      }

      // Sent only with both ends present, the end not before the start, and a span under ten
      // years. Example: >= d1 and <= d2 give "period:yyyyMMdd..yyyyMMdd" with both dates in that
      // format.
      if (
        p != null
        && q != null
        && q >= p
        && q.Value < p.Value.AddYears(10))
      {
        ReplaceTerm(
          "period",
          p.Value.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture)
          + ".."
          + q.Value.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture),
          ref m);
      }
    }

    if (m.terms.Count == 0)
    {
      return null;
    }

    return string.Join(
      ",",
      m.terms.Select(o => o.Key + ":" + o.Value));
  }

  /// <summary>
  /// Adds administration_id when the table has context. Parameter columns absent from the answer
  /// are filled from the request, and may be set to JSON null. Nested values are then flattened
  /// into scalar columns.
  /// </summary>
  private JsonObject NormalizeAnswerObject(Discretion.RequestContext request, TableDescriptor table, JsonObject answer)
  {
    if (table.HasContext)
    {
      answer["administration_id"] = request.OperationName;
    }

    if (table.Parameters != null)
    {
      foreach (TableFunctionParameter n in table.Parameters)
      {
        if (!answer.ContainsKey(n.Name))
        {
          answer[n.Name] = JsonNodeHelpers.ToJsonNode(request.Parameters?.GetValueOrDefault(request.GlobalState, request.ExecutionOptions, n.Name));
        }
      }
    }

    // De velden van datatypes zijn een 1..N-array of een subobject, dus moeten afgevlakt worden.
    foreach (KeyValuePair<string, JsonNode> n in answer.ToList())
    {
      // The loop runs over a ToList snapshot because entries are replaced or removed during it.
      // Arrays made only of scalars become comma text, for example ["a","b"] becomes "a,b". Arrays
      // holding any object or array are removed, and subobjects become JSON text.
      switch (n.Value)
      {
        case JsonArray o:
          if (o.All(JsonNodeHelpers.IsValueNode))
          {
            answer[n.Key] = string.Join(
              ",",
              o.Select(JsonNodeHelpers.GetValueText));
          }
          else
          {
            answer.Remove(n.Key);
          }
          break;

        case JsonObject p:
          answer[n.Key] = JsonNodeHelpers.ToJsonText(p);
          break;

        case JsonValue p:
          // Columns listed in UniqueNames are turned into decimals when their text parses with
          // invariant culture. NumberStyles.Number also accepts thousands separators, so
          // "1,250.50" becomes 1250.50. Text that does not parse is left as it is.
          if (table.UniqueNames.Contains(n.Key))
          {
            string t = JsonNodeHelpers.GetValueText(p);

            if (t != null && decimal.TryParse(t, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal u))
            {
              answer[n.Key] = u;
            }
          }
          break;
      }
    }

    return answer;
  }

  /// <summary>
  /// Null stays null, bools become lowercase "true" or "false", and DateTime keeps only its date as
  /// yyyy-MM-dd. Everything else goes through DataBasicUtility.ConvertToString.
  /// </summary>
  private static string FormatParameterValue(
    GlobalState owner,
    ExecutionOptions executionOptions,
    object value)
  {
    return value switch
    {
      null => null,
      bool flag => flag ? "true" : "false",
      DateTime m => m.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture),
      _ => DataBasicUtility.ConvertToString(owner, executionOptions, value)
    };
  }

  /// <summary>
  /// Definitions without a TableDescriptor tag get the base behaviour. For Moneybird tables,
  /// AND-only filter groups are passed to GetServerSideFiltersRecursive to fill the dictionary. If
  /// filters exist but are not all AND, the dictionary stays empty rather than null. The base
  /// service URL is returned as the one URL.
  /// </summary>
  protected override void GetServerSideFilters(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, string dataObject,
    string requestedObject, ODataObjectDefinition objectDefinition,
    JsonDatabaseColumnDefinitionCollection fields,
    QueryObject queryObject, ParameterList parameters,
    string baseServiceUrl, out Dictionary<string, List<SimpleFilter>> clientSideFilters,
    out string[] serviceUrls)
  {
    // Indien geen Moneybirdobject gegeven wordt het standaard gedrag gevolgd.
    if (objectDefinition.Tag is not TableDescriptor)
    {
      base.GetServerSideFilters(
        owner, executionOptions, sqlExecutionStep, dataObject,
        requestedObject, objectDefinition, fields, queryObject, parameters,
        baseServiceUrl, out clientSideFilters, out serviceUrls);

      return;
    }

    if (queryObject != null && queryObject.FilterGroups != null && queryObject.HasAnyFilter)
    {
      clientSideFilters = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

      if (queryObject.AreAllFiltersAnd)
      {
        foreach (var filterGroup in queryObject.FilterGroups)
        {
          GetServerSideFiltersRecursive(
            owner, executionOptions,
            filterGroup, fields, dataObject,
            clientSideFilters);
        }
      }
    }
    else
    {
      clientSideFilters = null;
    }

    serviceUrls = new[]
      {
        baseServiceUrl
      };
  }

  /// <summary>
  /// The administration segment placeholder, which GetUrlForCount also puts at the start of the
  /// count URL.
  /// </summary>
  public override string ServiceUrlPartitionPlaceHolder => "{administration_id}";


  /// <summary>
  /// No count URL is offered once a filter is requested. Otherwise it looks for the first Value1
  /// descriptor whose Path exactly equals baseUrl and asks its synchronization endpoint. Example:
  /// path "/contacts" with HelpText "state:open" gives
  /// "/{administration_id}/contacts/synchronization.json?filter=state%3Aopen".
  /// </summary>
  protected override string GetUrlForCount(string baseUrl, string filterQueryParameter)
  {
    if (!string.IsNullOrEmpty(filterQueryParameter))
    {
      return null;
    }

    TableDescriptor table = definitionsByName.Values.FirstOrDefault(descriptor => descriptor.Context == NumberKind.Value1 && string.Equals(descriptor.Path, baseUrl, StringComparison.Ordinal));

    if (table == null)
    {
      return null;
    }

    List<string> queryParts = [];

    if (!string.IsNullOrEmpty(table.QueryText))
    {
      queryParts.Add(table.QueryText);
    }

    if (!string.IsNullOrEmpty(table.HelpText))
    {
      // Het aggregaatfilter is letterlijk meegegeven en wordt zo doorgestuurd.
      queryParts.Add("filter=" + Uri.EscapeDataString(table.HelpText));
    }

    string m = "/" + ServiceUrlPartitionPlaceHolder
      + table.Path
      + "/synchronization.json";

    if (queryParts.Count > 0)
    {
      return m + "?" + string.Join("&", queryParts);
    }

    return m;
  }

  protected override string AcceptHeaderForCount
  {
    get
    {
      return "application/json";
    }
  }

  protected override long? GetCountFromAnswer(GlobalState owner, ExecutionOptions executionOptions, string answer)
  {
    // The count is the number of elements in the returned array; an answer that is not an array
    // gives null.
    return (JsonNodeHelpers.TryParseJson(answer) as JsonArray)?.Count;
  }

  /// <summary>
  /// Returns the value of the first equality filter on fieldName, matched case-insensitively, as
  /// text. It returns null when there are no filters, when any filter is not AND-combined, or when
  /// there is no match.
  /// </summary>
  internal static string GetFilterValue(
    GlobalState owner,
    ExecutionOptions executionOptions,
    QueryObject queryObject,
    string fieldName)
  {
    if (queryObject == null || !queryObject.HasAnyFilter || !queryObject.AreAllFiltersAnd)
    {
      return null;
    }

    foreach (var filter in queryObject.GetAllFilters())
    {
      if (filter.CompareOperator == CompareOperator.Equals
          && string.Equals(filter.Field?.Name, fieldName, StringComparison.OrdinalIgnoreCase))
      {
        return DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          filter.Value);
      }
    }

    return null;
  }

  // Het balans- en kosten-en-baten overzicht moet voor een specifieke periode.
  private string GetPeriodParameter(Discretion.RequestContext request)
  {
    // A "period" request parameter takes precedence over the fixed QueryText.
    object period = request.Parameters?.GetValueOrDefault(request.GlobalState, request.ExecutionOptions, "period");

    if (period != null)
    {
      return DataBasicUtility.ConvertToString(request.GlobalState, request.ExecutionOptions, period);
    }

    if (request.Settings.QueryText == null || !request.Settings.QueryText.StartsWith("period=", StringComparison.Ordinal))
    {
      return null;
    }

    // Everything after "period=" is returned, so "period=X" gives "X".
    return request.Settings.QueryText.Substring("period=".Length);
  }

  // Het overzicht geeft een object terug met een rekeninglijst per saldosoort; die worden tot één record per rekeninglijst gevlakt.
  private IEnumerable<JsonObject> FlattenReport(Discretion.RequestContext request, string period, JsonObject report)
  {
    // Picks the flattening by the exact report path. Each listed section is passed with the column
    // label it gets, and the named totals are passed alongside. An unknown path throws
    // itgenmbd029.
    switch (request.Settings.Path)
    {
      case "/reports/balance_sheet":
        return GetBalanceSideRows(period, report);

      case "/reports/profit_loss":
        return GetReportRows(
          period,
          report,
          [
            ("revenue_by_ledger_account", "revenue"),
            ("direct_costs_by_ledger_account", "direct_costs"),
            ("expenses_by_ledger_account", "expenses"),
            ("other_income_expenses_by_ledger_account", "other_income_expenses"),
          ],
          [
            "gross_profit",
            "operating_profit",
            "net_profit",
            "total_expenses",
            "total_revenue"
          ]);

      case "/reports/cash_flow":
        return GetReportRows(
          period,
          report,
          [
            ("cash_received_by_ledger_account", "cash_received"),
            ("cash_paid_by_ledger_account", "cash_paid"),
          ],
          [
            "opening_balance",
            "closing_balance"
          ]);

      case "/reports/general_ledger":
        return FlattenGeneralLedger(period, report);

      case "/reports/tax":
        return GetPeriodItems(
          period,
          report,
          "tax_rates");

      case "/reports/bank_balance":
        return GetPeriodItems(
          period,
          report,
          "financial_accounts");

      case "/reports/working_capital":
        {
          // Working capital comes back as one row: the period plus four properties, each copied as
          // text.
          JsonObject row = new()
          {
            ["period"] = period
          };

          foreach (string m in new[] { "working_capital", "bank", "to_receive", "to_pay" })
          {
            row[m] = JsonNodeHelpers.GetPropertyText(report, m);
          }
          return new[] { row };
        }

      default:
        throw new DraritixSystemException(
            request.GlobalState,
            request.ExecutionOptions,
            "itgenmbd029",
            $"The report '{request.Settings.Path}' of '{request.Settings.TableName}' has no flattening.");
    }
  }

  /// <summary>
  /// Merges four sections into one row per ledger account, each section filling its own column.
  /// Sections without a ledger_accounts array and items without ledger_account_id are skipped.
  /// Example: account "7" with value "10" in start_balance and "5" in debit_sums gives {period,
  /// ledger_account_id:"7", start_balance:"10", debit:"5"}.
  /// </summary>
  private static IEnumerable<JsonObject> FlattenGeneralLedger(string period, JsonObject report)
  {
    Dictionary<string, JsonObject> rowsByAccount = new(StringComparer.Ordinal);

    (string, string)[] sections =
      [
        ("start_balance", "start_balance"),
        ("debit_sums", "debit"),
        ("credit_sums", "credit"),
        ("final_balance", "final_balance"),
      ];

    foreach ((string m, string n) in sections)
    {
      if (report[m]?["ledger_accounts"] is not JsonArray o)
      {
        continue;
      }

      foreach (JsonObject p in o.OfType<JsonObject>())
      {
        string q = JsonNodeHelpers.GetPropertyText(p, "ledger_account_id");

        if (q == null)
        {
          continue;
        }

        if (!rowsByAccount.TryGetValue(q, out var r))
        {
          r = new()
          {
            ["period"] = period,
            ["ledger_account_id"] = q
          };
          rowsByAccount[q] = r;
        }

        r[n] = JsonNodeHelpers.GetPropertyText(p, "value");
      }
    }

    return rowsByAccount.Values;
  }

  /// <summary>
  /// Looks up the object definition by the entity's fully qualified name. It returns null when
  /// there is none or when its Tag is not a TableDescriptor, so callers must handle a missing
  /// context.
  /// </summary>
  private MoneybirdProvider.RequestContext FindWriteContext(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    EntityFieldCollection entityFields,
    QueryObject queryObject,
    ParameterList parameters,
    string versionContext)
  {
    string v = entityFields.GetFullQualifiedName(owner, executionOptions);

    ObjectDefinition w = this.GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, v);

    if (w?.Tag is not TableDescriptor x)
    {
      return null;
    }

    return new MoneybirdProvider.RequestContext(this, owner, executionOptions, sqlExecutionStep, x, w, queryObject, parameters, versionContext);
  }

  private static JsonObject BuildRecordBody(MoneybirdProvider.RequestContext context)
  {
    return BuildRecordBodyWithEnvelope(context, null);
  }

  /// <summary>
  /// With no parameters the body is an empty object.
  /// </summary>
  private static JsonObject BuildRecordBodyWithEnvelope(
    MoneybirdProvider.RequestContext context,
    JsonObject envelope)
  {
    if (context.Parameters != null)
    {
      return BuildRecordPayload(
        context,
        context.ObjectDefinition,
        context.Relation,
        context.Parameters,
        envelope);
    }

    return new JsonObject();
  }

  /// <summary>
  /// Lowercases each parameter name as a body key. List parameters holding ParameterList arrays
  /// become "&lt;name&gt;_attributes" arrays of nested rows. The administration_id, TitleText and
  /// id parameters are left out of the body. The column's NameKind tag decides the rest: a missing
  /// tag or Value0 is rejected, and Value4 goes into the envelope.
  /// </summary>
  private static JsonObject BuildRecordPayload(
    MoneybirdProvider.RequestContext context,
    ObjectDefinition objectDefinition,
    TableDescriptor table,
    ParameterList parameters,
    JsonObject envelope = null)
  {
    JsonObject n = new();
    DatabaseColumnDefinitionCollection o = objectDefinition.GetFields(context.GlobalState, context.ExecutionOptions, context.SqlStep);

    foreach (Parameter r in parameters)
    {
      if (r is ListParameter s
          && r.Value is ParameterList[] t)
      {
        n[r.Name + "_attributes"] = context.Provider.BuildAttachedRows(
          context,
          table,
          s.ListType,
          t);

        continue;
      }

      if (string.Equals(r.Name, "administration_id", StringComparison.OrdinalIgnoreCase)
          || string.Equals(r.Name, table.TitleText, StringComparison.OrdinalIgnoreCase)
          || string.Equals(r.Name, "id", StringComparison.OrdinalIgnoreCase))
      {
        continue;
      }

      object w = o.GetDatabaseColumnDefinitionByColumnNameUnsafe(
          context.GlobalState,
          context.ExecutionOptions,
          r.Name,
          true)?.Tag;

      if (w is not NameKind x || x == NameKind.Value0)
      {
        throw context.CreateValidationError(
            "fenladex_mbd_column_not_writable_par2",
            "Moneybird does not take the column {0} of {1} on a write.",
            new object[] { r.Name, table.TableName });
      }

      // Value4 columns need an envelope. Nested rows from BuildAttachedRows pass none, so such a
      // column in an attached row is rejected.
      if (x == NameKind.Value4)
      {
        if (envelope == null)
        {
          throw context.CreateValidationError(
              "fenladex_mbd_column_not_writable_par2",
              "Moneybird does not take the column {0} of {1} on a write.",
              new object[] { r.Name, table.TableName });
        }

        envelope[r.Name.ToLowerInvariant()] = ToJsonValue(r.Value);

        continue;
      }

      // Value2 splits comma text into trimmed strings, so "a, b" becomes ["a","b"]. Value3 parses
      // the text as JSON. For both, a null value is written as JSON null.
      n[r.Name.ToLowerInvariant()] = x switch
      {
        NameKind.Value2 => r.Value == null
          ? null
          : new JsonArray((Convert.ToString(r.Value, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty)
            .Split(',')
            .Select(v => (JsonNode)JsonValue.Create(v.Trim()))
            .ToArray()),
        NameKind.Value3 => r.Value == null
          ? null
          : JsonNodeHelpers.TryParseJson(Convert.ToString(r.Value, System.Globalization.CultureInfo.InvariantCulture)),
        _ => ToJsonValue(r.Value)
      };
    }

    return n;
  }

  /// <summary>
  /// The list type must name a descriptor whose ParentTable is this very table, or the attach is
  /// rejected. Its definition is resolved as "Moneybird.{schema}.{table}", and a missing one throws
  /// itgenmbd042. Each row becomes a payload without an envelope.
  /// </summary>
  private JsonArray BuildAttachedRows(
    MoneybirdProvider.RequestContext context,
    TableDescriptor table,
    string listType,
    ParameterList[] rows)
  {
    if (!definitionsByName.TryGetValue(listType, out var n)
        || n.ParentTable != table)
    {
      throw context.CreateValidationError(
        "fenladex_mbd_attach_not_supported_par2",
        "Rows of {0} can not be attached to {1} in a transaction.",
        new object[] { listType, table.TableName });
    }

    ObjectDefinition o =
      this.GetDataContainerMetadata(context.GlobalState, context.ExecutionOptions, context.SqlStep).GetObjectDefinitionByName(context.GlobalState, context.ExecutionOptions, context.SqlStep, $"Moneybird.{n.SchemaName}.{n.TableName}")
      ?? throw new DraritixSystemException(
              context.GlobalState,
              context.ExecutionOptions,
              "itgenmbd042",
              $"Missing table '{n.TableName}' to attach lines from.");

    JsonArray p = new();

    foreach (ParameterList v in rows)
    {
      p.Add(BuildRecordPayload(context, o, n, v));
    }

    return p;
  }

  /// <summary>
  /// Built on the first read and then reused from resourceCache. It maps a parent's qualified name,
  /// ignoring case, to the plural label and table name of its line table. Only Value5 tables
  /// labelled details or general_journal_document_entries whose parent has an InsertCommand are
  /// included.
  /// </summary>
  protected override Dictionary<string, (string, string)> PostponedInsertActionLineEntities
  {
    get
    {
      if (resourceCache == null)
      {
        Dictionary<string, (string, string)> lineEntities = new(StringComparer.OrdinalIgnoreCase);

        foreach (TableDescriptor table in definitionsByName.Values)
        {
          if (table.Context == NumberKind.Value5
              && table.PluralLabel is "details" or "general_journal_document_entries"
              && table.ParentTable is { InsertCommand: not null } parent)
          {
            lineEntities[$"Moneybird.{parent.SchemaName}.{parent.TableName}"] = (table.PluralLabel, table.TableName);
          }
        }

        resourceCache = lineEntities;
      }

      return resourceCache;
    }
  }

  /// <summary>
  /// A DateTime at exactly midnight is sent as a date-only yyyy-MM-dd string. Any other value,
  /// including a DateTime with a time of day, goes through JsonNodeHelpers.ToJsonNode.
  /// </summary>
  private static JsonNode ToJsonValue(object value)
  {
    if (value is DateTime dateTime && dateTime.TimeOfDay == TimeSpan.Zero)
    {
      return JsonValue.Create(
        dateTime.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
    }

    return JsonNodeHelpers.ToJsonNode(value);
  }

  /// <summary>
  /// Returns the node's "id" property as text.
  /// </summary>
  private static object GetIdFromNode(JsonNode node)
  {
    return JsonNodeHelpers.GetPropertyText(node, "id");
  }
}
