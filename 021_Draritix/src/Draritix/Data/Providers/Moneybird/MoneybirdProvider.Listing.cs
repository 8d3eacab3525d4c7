/*
 * Two lazy listing routines that yield JSON records for a table. The first gets an id list with a
 * GET on the table's synchronization path, then POSTs those ids in batches of 100 to the same path
 * to fetch full records. The second gets a single report, splits it into periods when the answer
 * lists any, and flattens each period with FlattenReport. Both send through SendJsonRequest with
 * the administration cache settings and the context's values. Because they are iterators, no
 * request is sent until enumeration starts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Moneybird;

/// <summary>
/// Moneybird provider.
/// </summary>
public partial class MoneybirdProvider :
  JsonProviderFromHttpWithOAuthBase,
  IFileManagementProvider,
  IConnectionDataProvider,
  IDataProvider,
  DrabeDexProvider,
  IBasicProviderInfo,
  IDmlProvider,
  IFileManagementWebAddressProvider
{
  private enum ListingMode
  {
    Unpaged = 0,
    Paged = 1,
    Streamed = 2
  }

  /// <summary>
  /// The batch POSTs are made one at a time, as the caller consumes the records of the previous
  /// batch.
  /// </summary>
  private IEnumerable<JsonObject> EnumerateSynchronizedIds(Discretion.RequestContext request)
  {
    string queryString = BuildQueryString(request, true);
    string synchronizationPath = $"{request.Settings.Path}/synchronization";

    JsonNode idsAnswer = SendJsonRequest(
      request.GlobalState,
      request.ExecutionOptions,
      request.SqlStep,
      "GET",
      BuildRequestPath(request, synchronizationPath, queryString),
      null,
      false,
      true,
      GetAdministrationCacheSettings(request.GlobalState, request.ExecutionOptions, request.Settings, request.OperationName),
      request.ObjectDefinition,
      request.QueryObject,
      request.Parameters,
      request.OperationName,
      request.Settings.TableName + "-ids");

    // Entries with no readable id (GetIdFromNode gives null) are dropped. Duplicate ids are kept.
    List<string> ids = ToJsonObjects(idsAnswer)
      .Select(GetIdFromNode)
      .OfType<string>()
      .ToList();

    DraritixTrace.WriteLine(
      request.GlobalState,
      request.ExecutionOptions,
      $"Moneybird lists {ids.Count:N0} ids of '{request.Settings.TableName}' in administration '{request.OperationName}'.",
      "itgenmbd023",
      LoggingLevel.Debug,
      quantity: ids.Count);

    // For 250 ids the offsets are 0, 100 and 200, giving batches of 100, 100 and 50. With no ids,
    // no POST is sent.
    for (int offset = 0; offset < ids.Count; offset += 100)
    {
      var idsBatch = new JsonArray();

      foreach (string id in ids.Skip(offset).Take(100))
      {
        idsBatch.Add(id);
      }

      var body = new JsonObject
      {
        ["ids"] = idsBatch
      };

      // This POST carries no query string. The last argument tells "-records" calls apart from the
      // "-ids" call.
      JsonNode recordsAnswer = SendJsonRequest(
        request.GlobalState,
        request.ExecutionOptions,
        request.SqlStep,
        "POST",
        BuildRequestPath(request, synchronizationPath, null),
        body,
        false,
        true,
        GetAdministrationCacheSettings(request.GlobalState, request.ExecutionOptions, request.Settings, request.OperationName),
        request.ObjectDefinition,
        request.QueryObject,
        request.Parameters,
        request.OperationName,
        request.Settings.TableName + "-records");

      foreach (JsonObject record in ToJsonObjects(recordsAnswer))
      {
        yield return record;
      }
    }
  }

  /// <summary>
  /// Makes one GET. An answer that isn't a JSON object yields nothing.
  /// </summary>
  private IEnumerable<JsonObject> EnumeratePeriods(Discretion.RequestContext request)
  {
    var answer = SendJsonRequest(
      request.GlobalState,
      request.ExecutionOptions,
      request.SqlStep,
      "GET",
      BuildEntityPath(request),
      null,
      false,
      true,
      GetAdministrationCacheSettings(request.GlobalState, request.ExecutionOptions, request.Settings, request.OperationName),
      request.ObjectDefinition,
      request.QueryObject,
      request.Parameters,
      request.OperationName,
      null) as JsonObject;

    if (answer == null)
    {
      yield break;
    }

    var periodRecords = new List<(string PeriodKey, JsonObject RecordObject)>();

    // Each object in a non-empty periods array is flattened separately, keyed by its "period"
    // text, which is null if absent. Non-object entries are skipped. Without periods, the whole
    // answer counts as one period, keyed by the request's period parameter.
    if (answer["periods"] is JsonArray periods && periods.Count > 0)
    {
      foreach (JsonObject period in periods.OfType<JsonObject>())
      {
        periodRecords.Add((JsonNodeHelpers.GetPropertyText(period, "period"), period));
      }
    }
    else
    {
      periodRecords.Add((GetPeriodParameter(request), answer));
    }

    foreach (var (periodKey, recordObject) in periodRecords)
    {
      foreach (JsonObject record in FlattenReport(request, periodKey, recordObject))
      {
        yield return record;
      }
    }
  }
}
