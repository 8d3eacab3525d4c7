/*
 * Answers COUNT, MIN and MAX over three Notubiz listings with a few small requests instead of
 * reading every row. FetchAggregatesInternal checks that each aggregate and filter can be answered
 * this way, then asks each selected organisation in turn. Kind Value19 is read from /events,
 * Value15 from /modules/{id}/items and Value43 from the folders of an organisation. Most requests
 * ask for a single row and read only the pagination total or that one row. Any refusal or failure
 * returns Incapable, so the rows are read instead; the file also declares keys, registers entities
 * and builds snake_case names.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime;
using System.Text;
using System.Text.Json.Nodes;

using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Notubiz;

/// <summary>
/// Provider for Notubiz, for meetings, agendas, documents and organisation settings.
/// </summary>
public partial class NotubizProvider : JsonProviderFromHttpBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, Draritix.Basics.IBasicProviderInfo, IDmlProvider, IFileManagementWebAddressProvider
{
  /// <summary>
  /// Friendly name under which the provider identifies itself.
  /// </summary>
  private const string ProviderName = @"Notubiz";


  private const long RowsSmall = 400L;
  private const long RowsMedium = 6000L;
  private const long RowsCompact = 4000L;
  private const long RowsLarge = 50000L;
  private const long RowsTiny = 1500L;
  private const long RowsHuge = 500000L;
  private const long RowsVeryLarge = 3000000L;
  private const long RowsWide = 40000L;
  private const long RowsWider = 35000L;
  private const long RowsHugeAlt = 500000L;
  private const long RowsMillion = 1000000L;
  private const long RowsFifteenThousand = 15000L;
  private const long RowsThreeHundredThousand = 300000L;
  private const long RowsFourThousandAlt = 4000L;
  private const long RowsFiveThousand = 5000L;

  /// <summary>
  /// Counts, minimums and maximums of some listings are answered by Notubiz
  /// itself; see FetchAggregatesInternal.
  /// </summary>
  public override bool SupportsAggregatePushdown
  {
    get => true;
  }

  /// <summary>
  /// The cost of a count of a per-organisation listing scans every
  /// organisation of the account: a whole table count scans them all.
  /// </summary>
  public override RowCountCost GetRowCountCost(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, bool withFilter)
  {
    // withFilter is not consulted, so a filtered count is rated the same as a count of the whole
    // table.
    return RowCountCost.SeveralRequests;
  }


  private const string ApiBaseAddress = @"https://api.notubiz.nl";


  /// <summary>
  /// Starts with a space so it can be appended to other note text; SettingsCostNote and
  /// RegisterSliceNote end with it.
  /// </summary>
  private const string OneRequestPerOrganisationHint = @" One request per selected organisation; narrow it with use, for instance use 1550@nbz.";

  private const string FullWindowCostNote = @" Read for the window of the connection, by default from 2010 to the end of next year, a calendar year at a time and 200 events per request; a filter on start_date narrows the window. All 407 organisations over that window take almost two hours at 60 requests a minute, so select an organisation with use and a period.";
  private const string PerMeetingCostNote = @" Costs one request per meeting of the window, after the listing of the events: a typical year of an organisation holds 50 to 270 events, 1 to 5 minutes at 60 requests a minute. For one meeting use the table functions MeetingById and AgendaItemsByMeetingId, which take one request.";
  private const string OneRequestPerCallNote = @" One request per call; an id Notubiz does not know answers no rows.";
  private const string SettingsCostNote = @" From the settings of the organisation, about 110 to 210 KB per organisation." + OneRequestPerOrganisationHint;
  private const string RegisterSliceNote = @" Read per register in slices of 500 entries by id: a register of 10 000 entries takes 20 requests. A filter on module_id, on id or on main_date is passed to Notubiz." + OneRequestPerOrganisationHint;

  private PartitionCollection Partitions;
  private Draritix.Data.Providers.FileManagement.FileManagementTree? fileTree;

  private const int DefaultPageSize = 500;

  /// <summary>
  /// Answers a count, minimum or maximum of the events, the module items or
  /// the folders from Notubiz, one organisation at a time, when all filters
  /// can be passed to Notubiz exactly.
  /// </summary>
  protected override (ActionResultStatus, object[]?) FetchAggregatesInternal(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, AggregateRequest[] aggregateRequests)
  {
    // A point-in-time query or a child-exists filter has no Notubiz equivalent, so either one
    // makes the whole request fall back to reading rows.
    if (aggregateRequests == null || aggregateRequests.Length == 0 || queryObject?.PointInTime != null || queryObject?.ChildExistsFilters?.Count > 0)
    {
      return (ActionResultStatus.Incapable, null);
    }

    string fullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

    ObjectDefinition? definition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullQualifiedName);

    // The table's Tag decides which endpoint answers it. Any table that is not one of these three
    // kinds, or whose definition is not found, is refused.
    if (!(definition?.Tag is ColumnKind2 kind) || kind != ColumnKind2.Value19 && kind != ColumnKind2.Value15 && kind != ColumnKind2.Value43)
    {
      return (ActionResultStatus.Incapable, null);
    }

    foreach (AggregateRequest request in aggregateRequests)
    {
      // Only COUNT(*) is accepted for a count; a count of a column has Column set and is refused.
      // MIN/MAX is limited to start_date on Value19 and id on Value15, so folders answer counts
      // only.
      bool supported = request.Function switch
      {
        AggregateFunction.Count => request.Column == null,
        AggregateFunction.Min or AggregateFunction.Max => kind == ColumnKind2.Value19 && IsNamedColumn(request.Column, @"start_date") || kind == ColumnKind2.Value15 && IsNamedColumn(request.Column, @"id"),
        _ => false
      };

      if (!supported)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"No aggregate pushed to '{fullQualifiedName}': Notubiz does not answer '{request}'.", @"itgennbz021", LoggingLevel.Debug);

        return (ActionResultStatus.Incapable, null);
      }
    }

    // Filters are checked before any request is sent. A single filter that Notubiz can not apply
    // exactly cancels the pushdown, because a partial filter would give a wrong total.
    EventFilters? filters = BuildFilters(owner, executionOptions, kind, queryObject, out string? reason);

    if (filters == null)
    {
      DraritixTrace.WriteLine(owner, executionOptions, "No aggregate pushed to '" + fullQualifiedName + "': " + reason, @"itgennbz021", LoggingLevel.Debug);

      return (ActionResultStatus.Incapable, null);
    }

    string[]? selectedPartitions = queryObject == null ? null : GetPartitionsFromQueryObject(owner, executionOptions, sqlExecutionStep, definition, queryObject);

    // With ForcePartitionsOutOfContext the organisations chosen in the query are used as given,
    // without duplicates. Otherwise the provider's own list is used, narrowed to the chosen
    // organisations when the query names any.
    string[] partitions = executionOptions.ForcePartitionsOutOfContext && selectedPartitions != null
      ? selectedPartitions.Distinct().ToArray()
      : (GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, definition) ?? Array.Empty<string>())
          .Where(n => selectedPartitions == null || selectedPartitions.Contains(n))
          .ToArray()
      ;

    if (partitions.Length == 0)
    {
      return (ActionResultStatus.Incapable, null);
    }

    // Holds one result per request, in the same order as aggregateRequests, combined across
    // organisations as the loop goes.
    object?[] results = new object?[aggregateRequests.Length];

    try
    {
      foreach (string partition in partitions)
      {
        // A new reader for each organisation carries that organisation's code into the request
        // helpers below.
        ParameterReader context = new ParameterReader(owner, executionOptions, sqlExecutionStep, kind, definition, null, null, GetPartitionCodeNotNull(partition, definition));

        for (int i = 0; i < aggregateRequests.Length; i++)
        {
          AggregateRequest request = aggregateRequests[i];

          if (request.Function == AggregateFunction.Count)
          {
            long count = kind == ColumnKind2.Value15
              ? CountModuleItems(context, filters)
              : kind == ColumnKind2.Value19
                ? CountEvents(context, filters)
                : CountFolders(context)
              ;

            // Counts are added across organisations; the first organisation starts from 0. For
            // example, 120 events in one organisation and 80 in another give 200.
            results[i] = (results[i] is long sum ? sum : 0L) + count;
          }
          else
          {
            bool max = request.Function == AggregateFunction.Max;

            // Each organisation gives its own extreme, or null when it has none; PickBound keeps
            // the overall one.
            object? bound = kind == ColumnKind2.Value19 ? FindEventBoundary(context, filters, max) : FindModuleItemBoundary(context, filters, max);

            results[i] = PickBound(results[i], bound, max);
          }
        }
      }
    }
    catch (Exception ex) when (ex is not OperationCanceledException)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"The aggregate of '{fullQualifiedName}' failed ({ex.GetType().Name}: {ex.Message}); the rows are read instead.", @"itgennbz021", LoggingLevel.Warning);

      return (ActionResultStatus.Incapable, null);
    }

    // The whole pushdown is booked as one logical row of I/O, however many requests it took.
    IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, null, 1L);

    DraritixTrace.WriteLine(owner, executionOptions, $"Answered {aggregateRequests.Length:N0} aggregate(s) of '{fullQualifiedName}' from Notubiz over {partitions.Length:N0} organisation(s).", @"itgennbz022", LoggingLevel.Debug);

    return (ActionResultStatus.Successful, results);
  }

  private static bool IsNamedColumn(DatabaseColumn? column, string name)
  {
    return column != null && string.Equals(column.Name, name, StringComparison.OrdinalIgnoreCase);
  }

  /// <summary>
  /// The larger (for a maximum) or smaller (for a minimum) of two bounds; a missing bound is skipped.
  /// </summary>
  private static object? PickBound(object? current, object? candidate, bool max)
  {
    if (candidate == null)
    {
      return current;
    }

    if (current == null)
    {
      return candidate;
    }

    // Comparer<object>.Default needs both values to be comparable with each other. Here both are
    // DateTime for events or both long for module items.
    int comparison = Comparer<object>.Default.Compare(candidate, current);

    // A tie keeps the current value. For example, for a maximum with current 2021-05-01 and
    // candidate 2022-01-10, the candidate is returned.
    if (!(max ? comparison > 0 : comparison < 0))
    {
      return current;
    }

    return candidate;
  }

  /// <summary>
  /// The filters Notubiz applies exactly; null with the reason when a filter can not be passed.
  /// </summary>
  private static EventFilters? BuildFilters(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, ColumnKind2 kind, QueryObject queryObject, out string? reason)
  {
    reason = null;

    EventFilters filters = new EventFilters();

    // With no filters an empty EventFilters is returned, which narrows nothing, so the count
    // covers the full window.
    if (queryObject == null || !queryObject.HasAnyFilter)
    {
      return filters;
    }

    // An OR anywhere can not be expressed as Notubiz query parameters, so it is refused outright.
    if (!queryObject.AreAllFiltersAnd)
    {
      reason = "the filters are not all joined by and.";

      return null;
    }

    foreach (SimpleFilter filter in queryObject.GetAllFilters())
    {
      string? fieldName = filter.Field?.Name;
      CompareOperator compareOperator = filter.CompareOperator;
      bool isEqualOrIn = compareOperator == CompareOperator.Equals || compareOperator == CompareOperator.In;

      bool applied;

      if (kind == ColumnKind2.Value15)
      {
        switch (fieldName?.ToLowerInvariant())
        {
          case @"main_date":
            applied = ApplyDateFilter(owner, executionOptions, filter, filters);
            break;

          // The IN values are read for the field from the whole query, not from this one filter. A
          // second filter on module_id calls the lookup again and overwrites ModuleIds.
          case @"module_id" when isEqualOrIn:
            applied = ApplyIdListFilter(owner, executionOptions, queryObject, @"module_id", ids => filters.ModuleIds = ids);
            break;

          default:
            applied = false;
            break;
        }
      }
      else if (kind == ColumnKind2.Value19)
      {
        switch (fieldName?.ToLowerInvariant())
        {
          case @"start_date":
            applied = ApplyDateFilter(owner, executionOptions, filter, filters);
            break;

          case @"gremium_id" when isEqualOrIn:
            applied = ApplyIdListFilter(owner, executionOptions, queryObject, @"gremium_id", ids => filters.GremiumIds = ids);
            break;

          // The assignment inside the test stores the value, and the filter counts as applied only
          // when the value converts to a non-null string.
          case @"archive_state" when compareOperator == CompareOperator.Equals:
            applied = (filters.ArchiveState = Draritix.Basics.DataBasicUtility.ConvertToString(owner, executionOptions, filter.Value, CultureInfo.InvariantCulture)) != null;
            break;

          default:
            applied = false;
            break;
        }
      }
      else
      {
        // Folders (Value43) accept no filter at all, so any filter on them stops the pushdown.
        applied = false;
      }

      if (!applied)
      {
        reason = "Notubiz does not apply the filter on '" + fieldName + "' exactly.";

        return null;
      }
    }

    return filters;
  }

  private static bool ApplyIdListFilter(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, QueryObject queryObject, string fieldName, Action<List<long>> apply)
  {
    // Null means the values could not be read as ids, and the filter is then reported as not
    // applied.
    List<long>? ids = GetIdFilterValues(owner, executionOptions, queryObject, fieldName);

    if (ids == null)
    {
      return false;
    }

    apply(ids);

    return true;
  }

  /// <summary>
  /// Narrows the date window of the filters; only whole seconds are passed.
  /// </summary>
  private static bool ApplyDateFilter(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SimpleFilter filter, EventFilters filters)
  {
    DateTime? value = ConvertToDateTime(owner, executionOptions, filter.Value);

    // Notubiz is given whole seconds only. A value such as 10:00:00.5 can not be passed exactly,
    // so the filter is refused.
    if (!value.HasValue || value.Value.Ticks % TimeSpan.TicksPerSecond != 0L)
    {
      return false;
    }

    switch (filter.CompareOperator)
    {
      case CompareOperator.Equals:
        filters.DateFrom = MinDate(filters.DateFrom, value.Value);
        filters.DateTo = MaxDate(filters.DateTo, value.Value);
        return true;

      case CompareOperator.MoreThanOrEqual:
        filters.DateFrom = MinDate(filters.DateFrom, value.Value);
        return true;

      case CompareOperator.LessThanOrEqual:
        filters.DateTo = MaxDate(filters.DateTo, value.Value);
        return true;

      // Strict < and > are refused here because the window is inclusive at both ends.
      default:
        return false;
    }
  }

  /// <summary>
  /// Builds the query of /events for one date range. Each gremium id becomes its own gremia_ids[]
  /// parameter. The extra parameters, such as paging and sorting, are added last.
  /// </summary>
  private static List<(string, string?)> BuildEventQuery(string organisationCode, string dateFrom, string dateTo, EventFilters filters, (string, string)[] extra)
  {
    List<(string, string?)> query = new List<(string, string?)>()
    {
      (@"organisation_id", organisationCode),
      (@"date_from", dateFrom),
      (@"date_to", dateTo),
      (@"archive_state", filters.ArchiveState)
    };

    foreach (long gremiumId in filters.GremiumIds ?? Enumerable.Empty<long>())
    {
      query.Add((@"gremia_ids[]", gremiumId.ToString(CultureInfo.InvariantCulture)));
    }

    foreach ((string, string) parameter in extra)
    {
      query.Add(parameter);
    }

    return query;
  }

  private long CountEvents(ParameterReader context, EventFilters filters)
  {
    // An empty id list, such as an IN that kept no usable values, can match nothing, so the answer
    // is 0 without a request.
    if (filters.GremiumIds != null && filters.GremiumIds.Count == 0)
    {
      return 0L;
    }

    string organisationCode = GetOrganisationCode(context);

    long total = 0L;

    // The window is split into ranges by GetYearRanges, and each range takes one request whose
    // pagination total_items is added up.
    foreach ((string dateFrom, string dateTo) in GetYearRanges(filters.DateFrom, filters.DateTo))
    {
      JsonNode? page = TryFetchJson(context, BuildQueryUrl(@"/events", BuildEventQuery(organisationCode, dateFrom, dateTo, filters, new[] { (@"per_page", @"1") }).ToArray()), @"events");

      // A null page makes the whole count 0, not a partial sum of the ranges already read.
      if (page == null)
      {
        return 0L;
      }

      long? count = NotubizJson.GetLong(NotubizJson.Get(page, @"pagination"), @"total_items");

      if (!count.HasValue)
      {
        // A page without a total means the answer has an unexpected shape. The exception is caught
        // by FetchAggregatesInternal, which then reads rows.
        throw CreateUnexpectedAnswerException(context, @"/events", page.ToJsonString());
      }

      total += count.Value;
    }

    return total;
  }

  private object? FindEventBoundary(ParameterReader context, EventFilters filters, bool max)
  {
    if (filters.GremiumIds != null && filters.GremiumIds.Count == 0)
    {
      return null;
    }

    string organisationCode = GetOrganisationCode(context);

    IEnumerable<(string, string)> yearRanges = GetYearRanges(filters.DateFrom, filters.DateTo);

    // For a maximum the ranges are walked from the latest, so the first range that holds an event
    // already contains the extreme. Later ranges are then not asked.
    foreach ((string dateFrom, string dateTo) in max ? yearRanges.Reverse() : yearRanges)
    {
      (string, string)[] extra = new[]
      {
        (@"sort_field", @"start_date"),
        (@"sort_order", max ? @"DESC" : @"ASC"),
        (@"per_page", @"1")
      };

      JsonNode? page = TryFetchJson(context, BuildQueryUrl(@"/events", BuildEventQuery(organisationCode, dateFrom, dateTo, filters, extra).ToArray()), @"events");

      if (page == null)
      {
        return null;
      }

      JsonNode? firstEvent = NotubizJson.GetList(page, @"events").FirstOrDefault();

      if (firstEvent != null)
      {
        // The bound is the start_date of the event's first planning, converted to UTC. It can come
        // out null when the event has no planning.
        return NotubizJson.ToUtcDateTime(NotubizJson.GetString(NotubizJson.GetList(firstEvent, @"plannings").FirstOrDefault(), @"start_date"));
      }
    }

    return null;
  }

  private static (string, string?)[] BuildPageQuery(string organisationCode, EventFilters filters, string start)
  {
    // Date parameters are sent only when at least one side of the window is set, and then both
    // sides are sent through ToFilterText. The flag is true for the from side and false for the to
    // side.
    bool hasDates = filters.DateFrom.HasValue || filters.DateTo.HasValue;

    return new (string, string?)[]
    {
      (@"organisation", organisationCode),
      (@"date_from", hasDates ? ToFilterText(filters.DateFrom, true) : null),
      (@"date_to", hasDates ? ToFilterText(filters.DateTo, false) : null),
      (@"limit", @"1"),
      (@"start", start)
    };
  }

  /// <summary>
  /// One request per module id from GetFilteredIds. Unlike /events, this endpoint reports its total
  /// as total_results.
  /// </summary>
  private long CountModuleItems(ParameterReader context, EventFilters filters)
  {
    string organisationCode = GetOrganisationCode(context);

    long total = 0L;

    foreach (string moduleId in GetFilteredIds(context, filters))
    {
      JsonNode page = FetchJsonContaining(context, BuildQueryUrl(@"/modules/" + moduleId + @"/items", BuildPageQuery(organisationCode, filters, @"0")), @"items", null);

      long? count = NotubizJson.GetLong(NotubizJson.Get(page, @"pagination"), @"total_results");

      if (!count.HasValue)
      {
        throw CreateUnexpectedAnswerException(context, @"/modules/items", page.ToJsonString());
      }

      total += count.Value;
    }

    return total;
  }

  private object? FindModuleItemBoundary(ParameterReader context, EventFilters filters, bool max)
  {
    string organisationCode = GetOrganisationCode(context);

    object? bound = null;

    foreach (string moduleId in GetFilteredIds(context, filters))
    {
      // A start of -1 is sent for a maximum and 0 for a minimum, with limit 1. The id of the
      // single item returned is read.
      long? id = NotubizJson.GetLong(NotubizJson.GetList(FetchJsonContaining(context, BuildQueryUrl(@"/modules/" + moduleId + @"/items", BuildPageQuery(organisationCode, filters, max ? @"-1" : @"0")), @"items", null), @"items").FirstOrDefault(), @"id");

      // A module that returns no item gives a null id, which PickBound skips.
      bound = PickBound(bound, id, max);
    }

    return bound;
  }

  private long CountFolders(ParameterReader context)
  {
    string organisationCode = GetOrganisationCode(context);

    // A single request per organisation: folders take no filters and are read as one page of one
    // row for the total.
    JsonNode? page = TryFetchJson(context, BuildQueryUrl(@"/organisations/" + organisationCode + @"/folders", new[] { (@"per_page", @"1"), (@"page", @"1") }), @"folders");

    if (page == null)
    {
      // A null page counts as 0 folders for this organisation.
      return 0L;
    }

    long? count = NotubizJson.GetLong(NotubizJson.Get(page, @"pagination"), @"total_items");

    if (!count.HasValue)
    {
      throw CreateUnexpectedAnswerException(context, @"/folders", page.ToJsonString());
    }

    return count.Value;
  }

  /// <summary>
  /// Looks up the Notubiz glossary.
  /// </summary>
  /// <returns>The Notubiz glossary.</returns>
  public override ProviderGlossary GetGlossary(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
     => Glossary;

  /// <summary>
  /// Adds the unique keys and the foreign keys the endpoints guarantee but publish none of.
  /// </summary>
  private void DefineKeys(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
  {
    // The registration is passed by reference to every lookup below, so one registration is shared
    // by all of them.
    ContainerRegistration registration = new ContainerRegistration
    {
      dataContainerMetadata = dataContainerMetadata,
      owner = owner,
      executionOptions = executionOptions,
      sqlExecutionStep = sqlExecutionStep
    };

    foreach ((string schema, string table, string[] columns, string description) in MeasuredUniqueKeys)
    {
      ObjectDefinition? definition = FindObjectDefinition(schema, table, ref registration);

      if (definition != null)
      {
        // Candidate unique keys are appended to any keys already declared. Their name is the
        // table, the columns joined by underscores, and _cand.
        definition.UniqueKeys = (definition.UniqueKeys ?? new UniqueKeyDefinition[0])
          .Append(new UniqueKeyDefinition(table + @"_" + string.Join(@"_", columns) + @"_cand", columns, false, KeyGuarantee.Declared, UniqueKeyKind.Candidate, description))
          .ToArray()
          ;
      }
    }

    // Three lists of foreign keys are merged and named by their kind: _fk for plain keys, _txt for
    // textual keys and _cand for candidate keys. For example, table events with column gremium_id
    // gives events_gremium_id_fk. They are then grouped per table.
    var foreignKeysByTable = ForeignKeys
      .Select(f => (Schema: f.Item1, Table: f.Item2, Key: new ForeignKeyDefinition(f.Item2 + @"_" + string.Join(@"_", f.Item3) + @"_fk", f.Item3, f.Item4, f.Item5, f.Item6, KeyGuarantee.Declared)))
      .Concat(PartialForeignKeys.Select(f => (Schema: f.Item1, Table: f.Item2, Key: new ForeignKeyDefinition(f.Item2 + @"_" + string.Join(@"_", f.Item3) + @"_txt", f.Item3, f.Item4, f.Item5, f.Item6, KeyGuarantee.Declared, ForeignKeyKind.Textual, f.Item7))))
      .Concat(MeasuredForeignKeys.Select(f => (Schema: f.Item1, Table: f.Item2, Key: new ForeignKeyDefinition(f.Item2 + @"_" + string.Join(@"_", f.Item3) + @"_cand", f.Item3, f.Item4, f.Item5, f.Item6, KeyGuarantee.Declared, ForeignKeyKind.Candidate, f.Item7))))
      .GroupBy(f => (f.Schema, f.Table))
      ;

    foreach (var group in foreignKeysByTable)
    {
      ObjectDefinition? definition = FindObjectDefinition(group.Key.Schema, group.Key.Table, ref registration);

      if (definition != null)
      {
        // The grouped foreign keys replace any foreign keys the definition already had, rather
        // than being appended to them.
        definition.ForeignKeys = group.Select(f => f.Key).ToArray();
      }
    }
  }

  protected override string MainCatalog
  {
    get => ProviderName;
  }

  public override bool SupportsOAuthAuthentication
  {
    get => false;
  }

  /// <summary>
  /// Adds an `Notubiz` object definition with the most frequently used OData JSON provider settings.
  /// </summary>
  private ODataObjectDefinition AddNotubizEntity(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string functionGroup, string groupName,
    ColumnKind2 kind, string path, bool extendCatalogName, string? primaryKeyField,
    string[]? compositePrimaryKeyFields,
    TableFunctionParameterList? tableFunctionParameters, long? estimatedNumberOfRows, string? remarks)
  {
    // Passing parameters makes the entity a table function, otherwise a plain table. The resource
    // key comes from the snake_cased group name, so AgendaItems gives
    // {res:fenladex_nbz_agenda_items}.
    ODataObjectDefinition result
      = AddODataEntity(
          owner,
          executionOptions,
          sqlExecutionStep,
          dataContainerMetadata,
          ProviderName,
          functionGroup,
          groupName,
          tableFunctionParameters == null ? @"table" : @"tablefunction",
          @"{res:fenladex_nbz_" + ToSnakeCase(groupName) + @"}",
          path,
          null,
          null,
          extendCatalogName,
          primaryKeyField,
          ODataFieldSelectionMethod.NotRequired,
          null,
          STATIC_AVG_LATENCY_MS,
          STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
          STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
          STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
          null,
          tableFunctionParameters,
          null,
          null,
          null,
          true,
          false,
          false,
          false,
          remarks,
          null,
          null,
          null,
          null,
          false,
          false,
          false,
          null,
          kind
         );

    // A composite key is set only when one is given, so a key set by AddODataEntity stays
    // otherwise.
    if (compositePrimaryKeyFields != null)
    {
      result.CompositePrimaryKeyFields = compositePrimaryKeyFields;
    }

    // Always assigned, so passing null leaves the entity with no row estimate.
    result.EstimatedNumberOfRows = estimatedNumberOfRows;

    return result;
  }

  /// <summary>
  /// Turns a group name into a `SQL` name: `camelCase` as `camel_case`.
  /// </summary>
  internal static string ToSnakeCase(string value)
  {
    var result = new StringBuilder(value.Length + 8);

    for (int i = 0; i < value.Length; i++)
    {
      char c = value[i];

      // Every capital letter after the first one gets an underscore. So MeetingById becomes
      // meeting_by_id, and a run of capitals such as ABC becomes a_b_c.
      if (char.IsUpper(c) && i > 0)
      {
        result.Append('_');
      }

      result.Append(char.ToLowerInvariant(c));
    }

    return result.ToString();
  }
}
