using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data.Providers;
using Log = Draritix.Basics.LoggingLevel;

namespace Draritix.Data
{
  /// <summary>
  /// Estimates the volume of a data set and the number of requests needed to read it.
  /// </summary>
  public static class ReadEstimator
  {
    /// <summary>
    /// Code of the partition without partitions.
    /// </summary>
    public const string NoPartitionCode = "(none)";

    /// <summary>
    /// Page size to probe one partition at when the driver hands no rows per call.
    /// </summary>
    public const int ProbePageRowsWhenUnknown = 100;

    /// <summary>
    /// Generic provider that reads the object; for Exact Online the XML or the REST provider.
    /// </summary>
    public static GenericProvider GetCallingProvider(GlobalState owner, ExecutionOptions executionOptions, IDataProvider provider, ObjectDefinition objectDefinition)
    {
      // Exact Online objects are read by its XML provider when their full name starts with
      // "ExactOnlineXML." (case ignored), and by its REST provider otherwise.
      // Its class is in the Exact Online part, so it is recognised by its type name.
      if (provider?.GetType().Name == "ExactOnlineProvider")
      {
        // Bound dynamically, so XmlProvider and RestProvider are looked up on the object at run
        // time; each result is then cast to GenericProvider.
        dynamic eo = provider;
        return objectDefinition.GetFullQualifiedName(owner, executionOptions).StartsWith("ExactOnlineXML.", StringComparison.OrdinalIgnoreCase)
                 ? (GenericProvider)eo.XmlProvider
                 : (GenericProvider)eo.RestProvider;
      }

      // Any other driver that is not a GenericProvider yields null, which EstimateAsync reports as
      // "no estimate" and returns without counting.
      return provider as GenericProvider;
    }

    /// <summary>
    /// Selectivity attributed to an unspecified probability of one predicate.
    /// </summary>
    public static double GetDefaultSelectivity(ReadEstimateCondition condition)
    {
      // For "in" the share grows with the number of values: 3 values give 0.3, 20 values are
      // capped at 1.0, and an unknown count is taken as 10, which also gives 1.0. Operators
      // without a case get one third.
      return condition.Operator switch
             {
             "eq" => 0.1,
             "in" => Math.Min(1.0, (condition.ValueCount ?? 10) * 0.1),
             "isnull" => 0.1,
             "isnotnull" => 0.9,
             "ne" => 0.9,
             _ => 1.0 / 3.0,
             };
    }

    /// <summary>
    /// Estimates the volume of a data set and the number of requests needed to read it, by the means of
    /// the most accurate method available.
    /// </summary>
    public static async Task<ReadEstimate> EstimateAsync(GlobalState owner,
                                                         ExecutionOptions executionOptions,
                                                         ReadEstimateRequest request,
                                                         ReadEstimatorSettings settings,
                                                         ReadEstimateStore store)
    {
      // The provider chosen here is used for every partition; the table name serves both in log
      // lines and as part of every store key.
      var provider = GetCallingProvider(owner, executionOptions, request.DataContainerProvider, request.ObjectDefinition);
      var table    = request.ObjectDefinition.GetFullQualifiedName(owner, executionOptions);

      var estimate = new ReadEstimate();

      // Codes are made distinct ignoring case, keeping the first spelling and the order. A null or
      // empty list yields the single "(none)" placeholder, so the loops below always have one
      // entry; an empty list still differs from null in that it keeps the metadata shortcut below
      // closed.
      var partitionCodes = request.Partitions?.Count > 0
                             ? request.Partitions.Select(partition => partition.Code).Distinct(StringComparer.OrdinalIgnoreCase).ToList()
                             : new List<string> { NoPartitionCode };

      // Summarize scales counted totals up to this number, so it must be the count of distinct
      // codes, not of the partitions actually counted.
      estimate.PartitionsInScope = partitionCodes.Count;

      if (provider is null)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"No estimate of '{table}': its driver is not a generic provider.", "itgenrde001", Log.Info, tableName: table);
        // Returns with only PartitionsInScope filled in; Source and all row and call figures stay
        // at their defaults.
        return estimate;
      }

      // Only the first partition's definition is read; its rows per call and full-scan speed are
      // then applied to every partition.
      var partition = partitionCodes[0] == NoPartitionCode ? null : partitionCodes[0];

      var objectDefinition = provider.GetObjectDefinitionReadForSelect(owner, executionOptions, null, request.ObjectDefinition, partition);

      estimate.RowsPerCall             = provider.GetRowsPerCall(owner, executionOptions, null, objectDefinition);
      // The definition read for the partition wins; the request's own static speed is used only
      // when it has none.
      estimate.FullScanRowsPerMinute   = objectDefinition.StaticAverageFullScanRowsPerMinute
                                         ?? request.ObjectDefinition.StaticAverageFullScanRowsPerMinute;

      var hasFilter = request.Conditions.Count > 0;

      // What do the counts cost at all?

      var filteredCost = hasFilter ? provider.GetRowCountCost(owner, executionOptions, null, request.ObjectDefinition, true) : default;
      // The unfiltered cost is always needed, since counting may fall back to no conditions when
      // the filter cannot be counted.
      var overallCost  = provider.GetRowCountCost(owner, executionOptions, null, request.ObjectDefinition, false);

      // The metadata shortcut needs both no conditions and a null partition list; a missing or
      // negative metadata estimate falls through to counting.
      if (!hasFilter && request.Partitions is null)
      {
        var estimatedRows = request.ObjectDefinition.EstimatedNumberOfRows;

        if (estimatedRows is { } metadataRows && metadataRows >= 0)
        {
          estimate.Source   = ReadEstimateSource.Metadata;
          estimate.RowCountCost = RowCountCost.None;

          var metadataPartition = new ReadEstimatePartition(NoPartitionCode)
                                  {
                                  Rows    = metadataRows,
                                  Source  = ReadEstimateSource.Metadata,
                                  Counted = true,
                                  };

          // The metadata row count is exact, so calls are set firmly rather than as a bound.
          SetLimits(metadataPartition, estimate, request.First, forCalls: true);
          estimate.Partitions.Add(metadataPartition);
          // Marking the single partition as counted lets Summarize use a scale of 1 over one
          // partition in scope.
          estimate.PartitionsCounted = 1;

          Summarize(estimate);

          return estimate;
        }
      }

      // A filtered count is preferred; the unfiltered flag decides whether the drop loop may end
      // with a count of all rows.
      bool canCountFiltered   = hasFilter && CountsWithinLimits(filteredCost, settings);
      bool canCountWithoutFilter = CountsWithinLimits(overallCost, settings);

      if (!canCountFiltered && !canCountWithoutFilter)
      {
        // The cost that blocked counting is kept, so the caller can see why no figures were
        // produced.
        estimate.RowCountCost = hasFilter ? filteredCost : overallCost;

        DraritixTrace.WriteLine(owner, executionOptions, $"No estimate of '{table}': its driver declares no fast count ({(hasFilter ? filteredCost : overallCost)}).", "itgenrde002", Log.Info, tableName: table);
        return estimate;
      }

      // With a filtered count possible this records the filtered cost, otherwise the unfiltered
      // one; later code compares it against RowCountCost.OneRequest to decide on rate-limit
      // refreshes.
      estimate.RowCountCost = canCountFiltered ? filteredCost : overallCost;

      // Snapshot of the driver's HTTP counter; the difference after all counting becomes
      // RequestsMade.
      var httpRequestsBeforeCounting = provider.HttpFetchAndCacheStatistics.GetHttpRequestsExecuted(owner, executionOptions);

      var conditionIndices = Enumerable.Range(0, request.Conditions.Count).ToList();
      // When the filter cannot be counted, every partition is counted without conditions and all
      // conditions end up uncounted below.
      var countedConditions = canCountFiltered ? conditionIndices : [];

      // One time point judges all kept counts during the classification loop, so partitions are
      // compared against the same moment.
      DateTime runWallClock = DateTime.UtcNow;
      ReadEstimatePartition countedPartition = null;
      string refusedCode = null;

      // The first partition is counted alone, to learn which of the conditions the driver can count.

      string overallPartition = null;

      if (canCountFiltered)
      {
        // Only the filtered path runs the drop loop on the first partition; otherwise
        // overallPartition stays null and every partition goes through classification.
        overallPartition = partitionCodes[0];

        (countedConditions, countedPartition, refusedCode) =
          await CountPartitionAsync(owner, executionOptions, request, settings, store, provider, table, overallPartition, estimate.RowCountCost, canCountWithoutFilter).ConfigureAwait(false);

        // Non-null only when the driver refused at least one condition during the drop loop.
        estimate.CountRefusedCode = refusedCode;
      }

      // Partitions with a kept count that needs no refresh are always taken along; of the others at most a
      // random sample is counted.

      var toAnswer  = new List<string>();
      var noCount   = new List<string>();

      foreach (var partitionCode in partitionCodes)
      {
        // The first partition was already counted above and is added back separately.
        if (string.Equals(partitionCode, overallPartition, StringComparison.OrdinalIgnoreCase))
          continue;

        // Built from the condition set that survived the drop loop, so the lookup matches the key
        // CountPartitionAsync will use for this partition.
        var queuedCountKey = GetCountKey(request, table, partitionCode, countedConditions);

        // A kept, unforced count that needs no rate-limit refresh is cheap to take, so it is never
        // subject to the sample; everything else competes for the counting budget.
        if (!request.RefreshCount
            && store.Get(queuedCountKey, runWallClock) != null
            && !IsWithoutFastCount(owner, executionOptions, request, provider, store, estimate.RowCountCost, partitionCode, runWallClock, settings))
          noCount.Add(partitionCode);
        else
          toAnswer.Add(partitionCode);
      }

      // Budget of new counts, one slot already spent on the first partition and never negative.
      // For example, MaxPartitionsForCount 5 with a first partition counted leaves 4 sampled
      // partitions, besides any kept ones.
      int keepCounted = Math.Max(0, settings.MaxPartitionsForCount - (overallPartition is null ? 0 : 1));
      // More candidates than the budget gives a random sample; a budget of 0 gives none.
      var counted     = toAnswer.Count <= keepCounted ? toAnswer : RandomSubset(toAnswer, keepCounted);

      // Case-insensitive, matching how partition codes are compared everywhere else in this class.
      var toCount = new HashSet<string>(noCount.Concat(counted), StringComparer.OrdinalIgnoreCase);

      if (overallPartition is not null)
        toCount.Add(overallPartition);

      // At least one slot even when the setting is zero or negative; disposed when the method
      // ends, after every task has been awaited.
      using var counting = new SemaphoreSlim(Math.Max(1, settings.MaxCountsAtOnce));

      var countTasks = new List<Task<ReadEstimatePartition>>();

      // Iterating partitionCodes rather than the set keeps results in request order, which decides
      // which failure code is reported first.
      foreach (var partitionCode in partitionCodes.Where(code => toCount.Contains(code)))
      {
        if (string.Equals(partitionCode, overallPartition, StringComparison.OrdinalIgnoreCase))
          countTasks.Add(Task.FromResult(countedPartition ?? new ReadEstimatePartition(partitionCode)));
        else
          countTasks.Add(CountPartitionAsync(owner, executionOptions, request, settings, store, provider, table, partitionCode,
                                             countedConditions, countedConditions.Count == 0 ? overallCost : estimate.RowCountCost, counting));
      }

      // An exception from any count, such as the caller's cancellation, propagates from here.
      var partitions = await Task.WhenAll(countTasks).ConfigureAwait(false);

      // Indices are kept in ascending order, so ConditionsNotCounted lists conditions in request
      // order.
      var uncountedConditions = conditionIndices.Except(countedConditions).ToList();

      foreach (var index in uncountedConditions)
      {
        var uncountedCondition = request.Conditions[index];

        estimate.ConditionsNotCounted.Add(new ReadEstimateConditionNotCounted(uncountedCondition.FieldName, uncountedCondition.Operator, uncountedCondition.AppliedByPlatform));
      }

      // True when no uncounted condition has AppliedByPlatform set, including when every condition
      // was counted; it decides whether a probe may help and whether calls are reported as firm.
      bool countsCoverFilters = uncountedConditions.All(index => !request.Conditions[index].AppliedByPlatform);

      double? selectivity  = null;
      long?   combinedCount = null;

      if (uncountedConditions.Count > 0)
      {
        // Product of the default selectivities: an uncounted "eq" and "ne" give 0.1 × 0.9 = 0.09.
        selectivity   = uncountedConditions.Aggregate(1.0, (current, index) => current * GetDefaultSelectivity(request.Conditions[index]));
        // Non-null only when the uncounted conditions fix every primary key field, which bounds
        // the rows independently of the count.
        combinedCount = GetCombinedCount(request, uncountedConditions);

        estimate.Selectivity        = selectivity;
        // Counts when the key bound exists, CountsAndAssumptions when some conditions were
        // counted, otherwise Assumptions; a successful probe may later set Probe.
        estimate.SelectivityBasis   = combinedCount is not null ? ReadEstimateSelectivityBasis.Counts
                                      : countedConditions.Count > 0 ? ReadEstimateSelectivityBasis.CountsAndAssumptions
                                      : ReadEstimateSelectivityBasis.Assumptions;
        // Only set when conditions are uncounted; with all conditions counted it stays at its
        // default and no probe runs.
        estimate.ProbeWouldHelp     = !countsCoverFilters;
      }

      foreach (var candidate in partitions)
      {
        // Partitions without rows, because their count failed or was refused, are left as they
        // are.
        if (candidate.Rows is { } rowCount)
        {
          if (uncountedConditions.Count > 0)
          {
            // The key bound caps the count: 1,000 counted rows with keys fixed to 3 values give at
            // most 3 and expect 3; without a key bound, an uncounted "eq" gives at most 1,000 and
            // expects 100.
            long combined = combinedCount is { } keyCount ? Math.Min(rowCount, keyCount) : rowCount;

            // Rows is cleared so the figure reads as a bound, but Counted stays set, so Summarize
            // still includes the partition through AtMostRows.
            candidate.Rows        = null;
            candidate.AtMostRows  = combined;
            candidate.ExpectedRows = combinedCount is not null ? combined : (long)Math.Ceiling(combined * (selectivity ?? 1.0));
          }
        }
      }

      // The driver's page size when positive, otherwise 100, so one probe page roughly matches one
      // driver call.
      int pageRows = estimate.RowsPerCall is > 0 ? estimate.RowsPerCall.Value : ProbePageRowsWhenUnknown;

      if (estimate.ProbeWouldHelp && request.AllowProbe && settings.ProbeMaxAgeSec > 0)
      {
        // Only partitions turned into bounds above are probed, one after another, each from the
        // store when a probe result is kept.
        foreach (var candidate in partitions.Where(candidate => candidate.AtMostRows is not null))
        {
          var (pageCount, fullPage) = await ProbePageAsync(owner, executionOptions, request, settings, store, provider, table, candidate.Code, pageRows).ConfigureAwait(false);

          if (pageCount is { } rows)
          {
            estimate.Probed = true;

            // A full page proves only a lower bound: more matching rows may follow, so expected
            // rows are raised to at least the page.
            if (fullPage)
            {
              candidate.AtLeastRows = rows;

              if (candidate.ExpectedRows is { } expectedRows && expectedRows < rows)
                candidate.ExpectedRows = rows;
            }
            else
            {
              // A partial page holds every matching row, so the partition becomes exact and its
              // bounds are dropped.
              candidate.Rows            = rows;
              candidate.AtMostRows      = null;
              candidate.ExpectedRows    = null;
            }
          }
        }

        // The basis becomes Probe only when every bounded partition was turned exact by a partial
        // page.
        if (estimate.Probed && partitions.All(candidate => candidate.Rows is not null || candidate.AtMostRows is null))
          estimate.SelectivityBasis = ReadEstimateSelectivityBasis.Probe;
      }

      // Calls per page, and the limits the day has left, per partition.

      foreach (var candidate in partitions)
      {
        // Calls are firm when the counts cover the filters or the rows are exact; otherwise
        // at-most and expected calls are set.
        SetLimits(candidate, estimate, request.First, forCalls: countsCoverFilters || candidate.Rows is not null);
        // Rate limits are read after SetLimits because the share needs the calls it sets.
        SetMyShare(owner, executionOptions, request, provider, candidate);

        estimate.Partitions.Add(candidate);
      }

      // Includes partitions taken from kept counts, not only those counted now.
      estimate.PartitionsCounted      = partitions.Count(candidate => candidate.Counted);
      // Clamped at zero in case the driver's counter went down between the two readings.
      estimate.RequestsMade           = (int)Math.Max(0L, provider.HttpFetchAndCacheStatistics.GetHttpRequestsExecuted(owner, executionOptions) - httpRequestsBeforeCounting);

      // Only the first failure in request order is surfaced on the estimate.
      var failedPartition = partitions.FirstOrDefault(candidate => candidate.CountFailedCode is not null);

      estimate.CountFailedCode        = failedPartition?.CountFailedCode;
      // None when nothing was counted; CountAndSample when fewer were counted and fewer were
      // attempted than in scope, Sample when all were attempted but some did not count; KeptCount
      // when every partition came from the store, otherwise Count.
      estimate.Source                 = estimate.PartitionsCounted == 0 ? ReadEstimateSource.None
                                        : estimate.PartitionsCounted < estimate.PartitionsInScope ? (toCount.Count < partitionCodes.Count ? ReadEstimateSource.CountAndSample : ReadEstimateSource.Sample)
                                        : partitions.All(candidate => candidate.Source == ReadEstimateSource.KeptCount) ? ReadEstimateSource.KeptCount
                                        : ReadEstimateSource.Count;

      // Summarize runs after all partitions are added, because it reads estimate.Partitions.
      Summarize(estimate);

      // Exact rows are logged when known, otherwise the upper bound; calls likewise fall back from
      // firm to at-most.
      DraritixTrace.WriteLine(owner, executionOptions,
                               $"Estimate of '{table}' over {estimate.PartitionsInScope:N0} partition(s), {estimate.PartitionsCounted:N0} counted, {estimate.RequestsMade:N0} request(s): rows {estimate.Rows?.ToString("N0", CultureInfo.InvariantCulture) ?? "?"}, at most {estimate.AtMostRows?.ToString("N0", CultureInfo.InvariantCulture) ?? "-"}, calls {estimate.Calls?.ToString("N0", CultureInfo.InvariantCulture) ?? estimate.AtMostCalls?.ToString("N0", CultureInfo.InvariantCulture) ?? "?"}, source {estimate.Source}.",
                               "itgenrde004",
                               Log.Info,
                               tableName: table,
                               rows:   estimate.Rows ?? estimate.AtMostRows);

      return estimate;
    }

    /// <summary>
    /// Determines whether the counting of a partition is within the limits.
    /// </summary>
    static bool CountsWithinLimits(RowCountCost cost, ReadEstimatorSettings settings)
    {
      switch (cost)
      {
        // No cost or a single request is always acceptable.
        case RowCountCost.None:
        case RowCountCost.OneRequest:
          return true;

        case RowCountCost.Statement:
          // A statement-based count is only allowed when a positive timeout can cut it off.
          return settings.CountTimeoutMs > 0;

        case RowCountCost.SeveralRequests:
          // Several requests per count depend on an explicit setting.
          return settings.AllowCountBySeveralRequests;

        default:
          // Any other cost is treated as too expensive to count.
          return false;
      }
    }

    /// <summary>
    /// Lock object guarding the shared Random, whose instance methods are not safe to call from
    /// several threads at once.
    /// </summary>
    static readonly object thread = new();
    static readonly Random random = new();

    /// <summary>
    /// Shuffles a copy with Fisher–Yates and takes the first count entries; the input list is left
    /// unchanged, and a count at or above its size returns all entries in shuffled order.
    /// </summary>
    static List<string> RandomSubset(List<string> candidates, int count)
    {
      var shuffled = new List<string>(candidates);

      lock (thread)
      {
        for (int index = shuffled.Count - 1; index > 0; index--)
        {
          // Next(index + 1) returns 0 to index inclusive, so an element may stay in place, as the
          // shuffle requires.
          int swapWith = random.Next(index + 1);
          (shuffled[index], shuffled[swapWith]) = (shuffled[swapWith], shuffled[index]);
        }
      }

      return shuffled.Take(count).ToList();
    }

    static long GetCalls(long rows, int rowsPerCall)
    {
      // Rounded up with a floor of one call: 250 rows at 100 per call give 3 calls, and 0 rows
      // still give 1.
      return Math.Max(1L, (long)Math.Ceiling(rows / (double)rowsPerCall));
    }

    /// <summary>
    /// Number of rows the uncounted conditions leave at most, when they fix every primary key field by an
    /// equality or a list of values.
    /// </summary>
    static long? GetCombinedCount(ReadEstimateRequest request, IReadOnlyList<int> indices)
    {
      // Without any primary key field no bound can be derived, so the estimate relies on default
      // selectivity.
      var keyFields = GetPrimaryKeyFields(request.ObjectDefinition);

      if (keyFields.Length == 0)
        return null;

      long combined = 1;

      foreach (string keyField in keyFields)
      {
        // Only uncounted "eq" and "in" conditions on the key field, compared ignoring case, can
        // fix it; the first match is used.
        var condition = indices
                        .Select(index => request.Conditions[index])
                        .FirstOrDefault(candidate => (candidate.Operator == "eq" || candidate.Operator == "in")
                                                     && string.Equals(candidate.FieldName, keyField, StringComparison.OrdinalIgnoreCase));

        // One unfixed key field means the key does not limit the rows at all.
        if (condition is null)
          return null;

        // "eq" fixes one value, "in" as many as it lists, at least 1: a key (A, B) with A "eq" and
        // B "in" three values gives 1 × 3 = 3 rows at most.
        combined *= condition.Operator == "eq" ? 1 : Math.Max(1, condition.ValueCount ?? 1);
      }

      return combined;
    }

    static string[] GetPrimaryKeyFields(ObjectDefinition objectDefinition)
    {
      // A non-empty composite key wins over the single key field.
      if (objectDefinition.CompositePrimaryKeyFields is { Length: > 0 } composite)
        return composite;

      return string.IsNullOrEmpty(objectDefinition.PrimaryKeyField)
               ? []
               : [objectDefinition.PrimaryKeyField];
    }

    /// <summary>
    /// Key of a partition within the scope of the request.
    /// </summary>
    static string GetPartitionKey(ReadEstimateRequest request, string partitionCode)
    {
      // The scope prefix keeps kept counts and rate-limit flags of different scopes apart in the
      // shared store.
      return request.Scope + "|" + partitionCode;
    }

    /// <summary>
    /// Key under which the count of a partition with conditions applied is stored.
    /// </summary>
    static string GetCountKey(ReadEstimateRequest request, string tableName, string partitionCode, IReadOnlyList<int> conditionIndices)
    {
      // Built with the same arguments as the fresh count in CountPartitionAsync, so the key
      // matches the statement actually run; a null index list stands for all conditions.
      var (sql, parameters) = request.BuildStatement(conditionIndices.Count == request.Conditions.Count ? null : conditionIndices, true, null);

      // The layout is partition key, table, "count", then the statement, plus its parameters when
      // there are any.
      string scope = GetPartitionKey(request, partitionCode) + "|" + tableName + "|count|" + sql
                     + (parameters is not null && parameters.Any() ? "|" + parameters : string.Empty);
      return scope;
    }

    /// <summary>
    /// Rate limits known of a partition, falling back on those of the default partition of the driver.
    /// </summary>
    static RateLimitInfo GetPartitionRateLimitInfo(GlobalState owner, ExecutionOptions executionOptions, ReadEstimateRequest request, GenericProvider provider, string partitionCode)
    {
      // A delegate on the request replaces every other source of rate limits.
      if (request.GetRateLimitInfo is not null)
        return request.GetRateLimitInfo(partitionCode);

      RateLimitInfo rateLimitInfo = null;

      // The "(none)" placeholder has no partition of its own and goes straight to the driver's
      // default partition below.
      if (!string.Equals(partitionCode, NoPartitionCode, StringComparison.Ordinal))
      {
        try
        {
          // Errors reading the driver's partition info are logged and ignored, so missing limits
          // never stop an estimate.
          rateLimitInfo = provider.GetPartitionInfo(owner, executionOptions, null, false)?
                                  .Partitions?
                                  .FirstOrDefault(candidate => string.Equals(candidate.Code, partitionCode, StringComparison.OrdinalIgnoreCase))?
                                  .Statistics?
                                  .RateLimitInfo;
        }
        catch (Exception ex)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"The limits of partition '{partitionCode}' could not be read: {ex.Message}", "itgenrde011", Log.Info);
        }

        if (rateLimitInfo is null)
        {
          // The partition list on the request is the second source when the driver gave nothing.
          rateLimitInfo = request.Partitions?
                                 .FirstOrDefault(candidate => string.Equals(candidate.Code, partitionCode, StringComparison.OrdinalIgnoreCase))?
                                 .Statistics?
                                 .RateLimitInfo;
        }
      }

      // Limits that were never established are replaced by those of the driver's default
      // partition; if that has none either, what was found is kept.
      if (rateLimitInfo?.LastEstablishedUtc is null)
        rateLimitInfo = provider.DefaultPartitionForRateLimits?.Statistics?.RateLimitInfo ?? rateLimitInfo;

      return rateLimitInfo;
    }

    /// <summary>
    /// True when the kept count of a partition has to be refreshed to learn its current rate limits.
    /// </summary>
    static bool IsWithoutFastCount(GlobalState owner,
                                   ExecutionOptions executionOptions,
                                   ReadEstimateRequest request,
                                   GenericProvider provider,
                                   ReadEstimateStore store,
                                   RowCountCost cost,
                                   string partitionCode,
                                   DateTime now,
                                   ReadEstimatorSettings settings)
    {
      // Only single-request counts refresh limits; a max age of zero or less turns refreshing off.
      if (cost != RowCountCost.OneRequest || settings.RateLimitMaxAgeSec <= 0)
        return false;

      // Set after a count found no established limits, so a partition without limits is not
      // refreshed on every estimate.
      if (store.IsWithoutLimits(GetPartitionKey(request, partitionCode)))
        return false;

      var established = GetPartitionRateLimitInfo(owner, executionOptions, request, provider, partitionCode)?.LastEstablishedUtc;

      // Never established, or too old: with a max age of 3,600 s, limits set two hours ago give
      // 7,200 > 3,600 and force a fresh count.
      return established is null || (now - established.Value).TotalSeconds > settings.RateLimitMaxAgeSec;
    }

    /// <summary>
    /// Counts one partition once the gate lets it through.
    /// </summary>
    static async Task<ReadEstimatePartition> CountPartitionAsync(GlobalState owner,
                                                                 ExecutionOptions executionOptions,
                                                                 ReadEstimateRequest request,
                                                                 ReadEstimatorSettings settings,
                                                                 ReadEstimateStore store,
                                                                 GenericProvider provider,
                                                                 string tableName,
                                                                 string partitionCode,
                                                                 IReadOnlyList<int> conditions,
                                                                 RowCountCost cost,
                                                                 SemaphoreSlim gate)
    {
      // Waiting is cancellable; when cancelled here the try is never entered, so no slot is
      // released that was not taken.
      await gate.WaitAsync(executionOptions.CancellationToken).ConfigureAwait(false);

      try
      {
        // The refused flag is dropped: a refused partition comes back without rows and is not
        // counted.
        var (partition, _) = await CountPartitionAsync(owner, executionOptions, request, settings, store, provider, tableName, partitionCode, conditions, cost).ConfigureAwait(false);

        return partition;
      }
      finally
      {
        gate.Release();
      }
    }

    /// <summary>
    /// Counts one partition, leaving out conditions one by one for as long as the driver refuses to count them.
    /// </summary>
    static async Task<(List<int> Conditions, ReadEstimatePartition Partition, string RefusedCode)> CountPartitionAsync(GlobalState owner,
                                                                                                                      ExecutionOptions executionOptions,
                                                                                                                      ReadEstimateRequest request,
                                                                                                                      ReadEstimatorSettings settings,
                                                                                                                      ReadEstimateStore store,
                                                                                                                      GenericProvider provider,
                                                                                                                      string tableName,
                                                                                                                      string partitionCode,
                                                                                                                      RowCountCost cost,
                                                                                                                      bool canCountWithoutFilter)
    {
      // Conditions not applied by the platform go first, text comparisons before others, then the
      // highest index first. For example, [0 applied by platform, 1 text comparison] drops 1, then
      // 0.
      var dropOrder = Enumerable.Range(0, request.Conditions.Count)
                                .OrderBy(index => request.Conditions[index].AppliedByPlatform ? 1 : 0)
                                .ThenBy(index => request.Conditions[index].IsTextComparison ? 0 : 1)
                                .ThenByDescending(index => index)
                                .ToList();

      var conditions     = Enumerable.Range(0, request.Conditions.Count).ToList();
      string refusedCode = null;

      // Each step counts with the current set; only a refusal moves on to drop the next condition.
      for (int step = 0; ; step++)
      {
        var (partition, refused) = await CountPartitionAsync(owner, executionOptions, request, settings, store, provider, tableName, partitionCode, conditions, cost).ConfigureAwait(false);

        if (!refused)
          return (conditions, partition, refusedCode);

        // The first refusal sets the code reported on the estimate; later refusals keep it.
        refusedCode ??= "itgensql832";

        if (step >= dropOrder.Count)
          return (conditions, partition, refusedCode);

        int dropped = dropOrder[step];
        // Rebuilt as a new list so that earlier returned lists and key computations are
        // unaffected.
        conditions  = conditions.Where(index => index != dropped).ToList();

        if (conditions.Count == 0)
        {
          // Without an affordable unfiltered count the first partition ends with no result.
          if (!canCountWithoutFilter)
            return (conditions, null, refusedCode);

          // The cost is looked up again for no conditions, because the cost passed in belongs to
          // the filtered count.
          var (overall, overallRefused) = await CountPartitionAsync(owner, executionOptions, request, settings, store, provider, tableName, partitionCode, conditions,
                                                                    provider.GetRowCountCost(owner, executionOptions, null, request.ObjectDefinition, false)).ConfigureAwait(false);

          return (conditions, overallRefused ? null : overall, refusedCode);
        }
      }
    }

    /// <summary>
    /// Counts one partition, taking a kept count from the store when it is young enough.
    /// </summary>
    static async Task<(ReadEstimatePartition Partition, bool Refused)> CountPartitionAsync(GlobalState owner,
                                                                                           ExecutionOptions executionOptions,
                                                                                           ReadEstimateRequest request,
                                                                                           ReadEstimatorSettings settings,
                                                                                           ReadEstimateStore store,
                                                                                           GenericProvider provider,
                                                                                           string tableName,
                                                                                           string partitionCode,
                                                                                           IReadOnlyList<int> conditions,
                                                                                           RowCountCost cost)
    {
      // This partition result is the return value on every kept-count path.
      var key = new ReadEstimatePartition(partitionCode);

      var countKey         = GetCountKey(request, tableName, partitionCode, conditions);
      var partitionKey     = GetPartitionKey(request, partitionCode);
      var now              = DateTime.UtcNow;
      // The store is asked with the current time, which it uses to judge the entry's age.
      var cached           = store.Get(countKey, now);

      // Evaluated even without a kept entry, because it also forces a fresh count past the disk
      // cache below.
      bool withoutFastCount = IsWithoutFastCount(owner, executionOptions, request, provider, store, cost, partitionCode, now, settings);

      // RefreshCount bypasses kept entries entirely and goes to the fresh count.
      if (!request.RefreshCount && cached is not null)
      {
        // A kept failure is returned as is, without calling the driver, and not as a refusal, so
        // the drop loop stops.
        if (cached.FailedCode is not null)
        {
          key.CountFailedCode = cached.FailedCode;
          key.Source          = ReadEstimateSource.None;

          return (key, false);
        }

        if (!withoutFastCount)
        {
          return (SetCount(key, cached), false);
        }
        else
        {
          // The refresh is handed to the store under the partition key, with a factory that counts
          // fresh; claimed decides below whether the result is reported as a fresh count.
          var gateTask  = store.ClaimRefresh(partitionKey, () => CountPartitionAsync(owner, executionOptions, request, settings, store, provider, tableName, partitionCode, conditions, cost, countKey, forceFresh: true), out bool claimed);

          try
          {
            // A failed refresh is only logged; the estimate then falls back on the stored or
            // earlier entry.
            await gateTask.ConfigureAwait(false);
          }
          catch (Exception gateEx)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"The refresh of the limits of partition '{partitionCode}' failed: {gateEx.Message}", "itgenrde005", Log.Info, tableName: tableName);
          }

          // Re-read after the refresh; when the store has nothing, the earlier kept entry is used.
          var refreshed = store.Get(countKey, DateTime.UtcNow) ?? cached;

          key = SetCount(new ReadEstimatePartition(partitionCode), refreshed);

          // Otherwise SetCount leaves KeptCount, or None on failure.
          if (claimed && refreshed.FailedCode is null)
            key.Source = ReadEstimateSource.Count;

          return (key, false);
        }
      }

      // forceFresh stops the driver from answering from its disk cache, so a refresh actually
      // reaches the source.
      var (counted, countRefused) = await CountPartitionAsync(owner, executionOptions, request, settings, store, provider, tableName, partitionCode, conditions, cost, countKey, forceFresh: request.RefreshCount || withoutFastCount).ConfigureAwait(false);

      return (counted, countRefused);
    }

    /// <summary>
    /// Takes over a kept count into a partition.
    /// </summary>
    static ReadEstimatePartition SetCount(ReadEstimatePartition partition, ReadEstimateStore.Entry entry)
    {
      // Copies the kept entry; Counted only when the entry has rows and no failure.
      partition.Rows            = entry.Rows;
      partition.CountedAtUtc    = entry.CountedAtUtc;
      partition.CountFailedCode = entry.FailedCode;
      partition.Source          = entry.FailedCode is null ? ReadEstimateSource.KeptCount : ReadEstimateSource.None;
      partition.Counted         = entry.FailedCode is null && entry.Rows.HasValue;

      return partition;
    }

    /// <summary>
    /// True when the error, or one of its inner errors, carries the message code.
    /// </summary>
    static bool IsArrayValuedPropertyCountExecution(GlobalState owner, ExecutionOptions executionOptions, Exception ex, string messageCode)
    {
      // Walks the inner-exception chain at most 20 levels deep, which also ends a chain that loops
      // back on itself.
      for (int depth = 0; ex is not null && depth < 20; ex = ex.InnerException, depth++)
      {
        if (ex is ValidationException validation && string.Equals(validation.MessageCode, messageCode, StringComparison.Ordinal))
          return true;

        // The code may also travel in the exception's Data under this key rather than on a
        // ValidationException.
        if (ex.Data["draritix-exception-message-code"] is string exceptionMessageCode && string.Equals(exceptionMessageCode, messageCode, StringComparison.Ordinal))
          return true;

        // Each inner exception of an aggregate is searched recursively, with its own depth limit.
        if (ex is AggregateException aggregate && aggregate.InnerExceptions.Any(inner => IsArrayValuedPropertyCountExecution(owner, executionOptions, inner, messageCode)))
          return true;
      }

      return false;
    }

    /// <summary>
    /// Counts one partition at the source or from the disk cache of the driver.
    /// </summary>
    static async Task<(ReadEstimatePartition Partition, bool Refused)> CountPartitionAsync(GlobalState owner,
                                                                                           ExecutionOptions executionOptions,
                                                                                           ReadEstimateRequest request,
                                                                                           ReadEstimatorSettings settings,
                                                                                           ReadEstimateStore store,
                                                                                           GenericProvider provider,
                                                                                           string tableName,
                                                                                           string partitionCode,
                                                                                           IReadOnlyList<int> conditions,
                                                                                           RowCountCost cost,
                                                                                           string countKey,
                                                                                           bool forceFresh)
    {
      var key = new ReadEstimatePartition(partitionCode);

      // Unfiltered and filtered counts are kept for different lengths of time.
      int       ttl     = conditions.Count == 0 ? settings.CountMaxAgeSec : settings.FilteredCountMaxAgeSec;
      var (sql, parameters) = request.BuildStatement(conditions.Count == request.Conditions.Count ? null : conditions, true, null);
      var countOptions      = GetOptions(owner, executionOptions, request, partitionCode, ttl, forceFresh);

      // Linked to the caller's token, so caller cancellation also stops the count; disposed when
      // the method returns.
      using var timeoutSource = CancellationTokenSource.CreateLinkedTokenSource(executionOptions.CancellationToken);

      // The timeout applies to both the token and the driver. The driver's value is whole seconds
      // rounded up, at least 1; for example, 2,500 ms gives 3 s. A timeout of zero or less sets none.
      if ((cost == RowCountCost.Statement || cost == RowCountCost.None) && settings.CountTimeoutMs > 0)
      {
        timeoutSource.CancelAfter(settings.CountTimeoutMs);
        countOptions.TimeoutSec = Math.Max(1, (int)Math.Ceiling(settings.CountTimeoutMs / 1000.0));
      }

      countOptions.CancellationToken = timeoutSource.Token;
      // The start time stamps every stored entry, and expiry times are measured from it.
      var started                    = DateTime.UtcNow;

      try
      {
        // Task.Run moves the synchronous driver call off the caller's thread; the token only
        // prevents the start, the driver gets it through countOptions.
        var result = await Task.Run(() => request.Manager.PassthroughSqlActionTable(owner, countOptions, sql, parameters), timeoutSource.Token).ConfigureAwait(false);

        // The count is the first cell of the first row; no result or no rows are treated as no
        // value.
        object value = result is not null && result.Data.Count > 0 ? result.Data[0][0] : null;

        if (value is null)
        {
          // Stored as a failure for the failed-count age, so the same count is not retried until
          // then.
          store.Set(countKey, new ReadEstimateStore.Entry(null, false, started, started.AddSeconds(settings.FailedCountMaxAgeSec), "itgenrde006"));

          key.CountFailedCode = "itgenrde006";
          return (key, false);
        }

        // Convert accepts the numeric types and numeric strings a driver may return, parsed with
        // invariant culture.
        long? rows = Convert.ToInt64(value, CultureInfo.InvariantCulture);

        // A successful count is kept for ttl seconds from the start of the count.
        store.Set(countKey, new ReadEstimateStore.Entry(rows, false, started, started.AddSeconds(ttl)));

        if (cost == RowCountCost.OneRequest)
        {
          var partitionLimits = GetPartitionRateLimitInfo(owner, executionOptions, request, provider, partitionCode);

          // With no established limits, the partition is flagged so IsWithoutFastCount stops
          // asking for refreshes.
          if (partitionLimits?.LastEstablishedUtc is null)
            store.SetWithoutLimits(GetPartitionKey(request, partitionCode), started);
        }

        key.Rows                = rows;
        key.CountedAtUtc        = started;
        key.Source              = ReadEstimateSource.Count;
        key.Counted             = true;

        return (key, false);
      }
      catch (Exception ex) when (IsArrayValuedPropertyCountExecution(owner, executionOptions, ex, "itgensql832"))
      {
        // A refusal is returned without storing anything, so the caller can drop a condition and
        // try again.
        return (key, true);
      }
      catch (Exception ex)
      {
        // Our token fired but the caller's did not: this was the count timeout, not a
        // cancellation.
        bool timedOut      = timeoutSource.IsCancellationRequested && !executionOptions.CancellationToken.IsCancellationRequested;

        // Caller cancellation propagates and stores no failure.
        if (executionOptions.CancellationToken.IsCancellationRequested)
          throw;

        // A timeout gets its own code; otherwise the exception's own message code, with a default.
        string failedCode = timedOut ? "itgenrde003" : ex.GetMessageCode(owner, executionOptions, "itgenrde007");

        DraritixTrace.WriteLine(owner, executionOptions, $"The count of '{tableName}' in partition '{partitionCode}' {(timedOut ? $"was cut off after {settings.CountTimeoutMs:N0} ms" : "failed")} and is not tried again for {settings.FailedCountMaxAgeSec:N0} seconds: {ex.Message}", "itgenrde008", Log.Info, tableName: tableName);

        // The failure is kept for the failed-count age, after which the count may be tried again.
        store.Set(countKey, new ReadEstimateStore.Entry(null, false, started, started.AddSeconds(settings.FailedCountMaxAgeSec), failedCode));

        key.CountFailedCode = failedCode;

        return (key, false);
      }
    }

    /// <summary>
    /// Determines how many rows a page of the data set, with the conditions applied, holds in a partition.
    /// </summary>
    /// <remarks>A full page tells that there are at least as many rows as the page size.</remarks>
    static async Task<(long? Rows, bool FullPage)> ProbePageAsync(GlobalState owner,
                                                                  ExecutionOptions executionOptions,
                                                                  ReadEstimateRequest request,
                                                                  ReadEstimatorSettings settings,
                                                                  ReadEstimateStore store,
                                                                  GenericProvider provider,
                                                                  string tableName,
                                                                  string partitionCode,
                                                                  int pageRows)
    {
      // A row statement limited to pageRows, with every condition, unlike the count statements.
      var (sql, parameters) = request.BuildStatement(null, false, pageRows);
      // The "probe" segment keeps probe results apart from counts of the same partition.
      var cacheKey          = GetPartitionKey(request, partitionCode) + "|" + tableName + "|probe|" + sql
                              + (parameters is not null && parameters.Any() ? "|" + parameters : string.Empty);

      var started = DateTime.UtcNow;

      if (!request.RefreshCount)
      {
        var entry = store.Get(cacheKey, started);

        if (entry is not null)
          return entry.FailedCode is null ? (entry.Rows, entry.FullPage) : (null, false);
      }

      // The probe uses the probe age for the disk cache and bypasses it when a refresh is forced.
      var probeOptions = GetOptions(owner, executionOptions, request, partitionCode, settings.ProbeMaxAgeSec, request.RefreshCount);

      // Unlike counts, a probe reads rows, so the fallback that GetOptions refuses is allowed
      // here.
      probeOptions.RefuseAggregatePushdownFallback = false;

      try
      {
        var count = await Task.Run(async () =>
                                   {
                                     // The driver's HTTP counter at the start of the probe.
                                     long httpRequestsBefore = provider.HttpFetchAndCacheStatistics.GetHttpRequestsExecuted(owner, probeOptions);
                                     long rows = 0;
                                     bool fullPage = false;

                                     var result = request.Manager.PassthroughSqlActionTableYield(owner, probeOptions, sql, parameters);

                                     if (result is not null)
                                     {
                                       foreach (var data in result.Data)
                                       {
                                         var enumerator = data.Data.GetAsyncEnumerator(probeOptions.CancellationToken);

                                         try
                                         {
                                           while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                                           {
                                             // Once the driver has issued a second HTTP request
                                             // since the probe began, reading stops and the page
                                             // counts as full; the row that triggered it is not
                                             // added.
                                             if (provider.HttpFetchAndCacheStatistics.GetHttpRequestsExecuted(owner, probeOptions) - httpRequestsBefore > 1)
                                             {
                                               fullPage = true;
                                               break;
                                             }

                                             // With pageRows 100, the hundredth row makes a full
                                             // page; 37 rows followed by the end give an exact 37.
                                             if (++rows >= pageRows)
                                             {
                                               fullPage = true;
                                               break;
                                             }
                                           }
                                         }
                                         finally
                                         {
                                           // Disposed even when reading throws or breaks off
                                           // early.
                                           await enumerator.DisposeAsync().ConfigureAwait(false);
                                         }

                                         if (fullPage)
                                           break;
                                       }
                                     }

                                     return (rows, fullPage);
                                   },
                                   probeOptions.CancellationToken).ConfigureAwait(false);

        // The result is kept for the probe age; a full page is stored with its flag, so a kept
        // entry gives the same answer.
        store.Set(cacheKey, new ReadEstimateStore.Entry(count.rows, count.fullPage, started, started.AddSeconds(settings.ProbeMaxAgeSec)));

        return (count.rows, count.fullPage);
      }
      catch (Exception ex) when (!executionOptions.CancellationToken.IsCancellationRequested)
      {
        var failedCode = ex.GetMessageCode(owner, executionOptions, "itgenrde009");

        DraritixTrace.WriteLine(owner, executionOptions, $"The page of '{tableName}' in partition '{partitionCode}' could not be read for the estimate and is not tried again for {settings.FailedCountMaxAgeSec:N0} seconds: {ex.Message}", "itgenrde010", Log.Info, tableName: tableName);

        // Kept with the failed-count age, as the log line says.
        store.Set(cacheKey, new ReadEstimateStore.Entry(null, false, started, started.AddSeconds(settings.FailedCountMaxAgeSec), failedCode));

        return (null, false);
      }
    }

    /// <summary>
    /// Rows, calls and duration of a partition, limited to the rows asked for.
    /// </summary>
    static void SetLimits(ReadEstimatePartition partition, ReadEstimate estimate, long? first, bool forCalls)
    {
      var rowsPerCall   = estimate.RowsPerCall;
      var rowsPerMinute = estimate.FullScanRowsPerMinute;

      if (partition.Rows is { } rows)
      {
        // The count is capped to the rows asked for: 5,000 rows with First 1,000 give 1,000, and
        // calls and seconds follow the capped figure.
        if (first is { } firstRows && firstRows >= 0 && rows > firstRows)
          partition.Rows = rows = firstRows;

        if (rowsPerCall is { } perCall)
          partition.Calls = GetCalls(rows, perCall);

        // Seconds at full-scan speed, one decimal: 1,200 rows at 600 rows per minute give 120.0.
        if (rowsPerMinute is { } perMinute && perMinute > 0)
          partition.Seconds = Math.Round(rows * 60.0 / perMinute, 1);
      }
      else if (partition.AtMostRows is { } atMostRows)
      {
        if (rowsPerCall is { } perCall)
        {
          // Firm calls from the bound when the counts cover the filters; otherwise both the worst
          // case and the expected case.
          if (forCalls)
          {
            partition.Calls = GetCalls(atMostRows, perCall);
          }
          else
          {
            partition.AtMostCalls   = GetCalls(atMostRows, perCall);
            partition.ExpectedCalls = GetCalls(partition.ExpectedRows ?? atMostRows, perCall);
          }
        }

        // The cap applies to the row bounds only; calls above were computed from the bound before
        // it.
        if (first is { } firstRows && firstRows >= 0)
        {
          partition.AtMostRows = Math.Min(atMostRows, firstRows);

          if (partition.ExpectedRows is { } expectedRows)
            partition.ExpectedRows = Math.Min(expectedRows, firstRows);
        }

        if (rowsPerMinute is { } perMinute && perMinute > 0)
        {
          // Seconds use the bound from before the cap when calls are firm, otherwise the expected
          // rows after the cap.
          long secondsRows = forCalls ? atMostRows : partition.ExpectedRows ?? atMostRows;

          partition.Seconds = Math.Round(secondsRows * 60.0 / perMinute, 1);
        }
      }
    }

    /// <summary>
    /// Daily limits of a partition and the share of what remains of them that reading it takes.
    /// </summary>
    static void SetMyShare(GlobalState owner, ExecutionOptions executionOptions, ReadEstimateRequest request, GenericProvider provider, ReadEstimatePartition partition)
    {
      // Without a partition list the placeholder has no limits to report; an empty list still
      // proceeds.
      if (string.Equals(partition.Code, NoPartitionCode, StringComparison.Ordinal) && request.Partitions is null)
        return;

      var rateLimitInfo = GetPartitionRateLimitInfo(owner, executionOptions, request, provider, partition.Code);

      if (rateLimitInfo is null)
        return;

      // Copies the limits as known, whatever their age.
      partition.LimitsAtUtc    = rateLimitInfo.LastEstablishedUtc;
      partition.DailyLimit     = rateLimitInfo.DailyLimit;
      partition.DailyRemaining = rateLimitInfo.DailyLastRemaining;
      partition.DailyResetUtc  = rateLimitInfo.DailyResetDateUtc;

      // Firm calls, else at-most calls, over what remains today: 50 calls with 2,000 left give
      // 0.025; nothing left gives infinity.
      if ((partition.Calls ?? partition.AtMostCalls) is { } calls && rateLimitInfo.DailyLastRemaining is { } remaining)
        partition.ShareOfDailyRemaining = remaining <= 0 ? double.PositiveInfinity : Math.Round((double)calls / remaining, 4);
    }

    /// <summary>
    /// Totals of the counted partitions, scaled up to all partitions in scope.
    /// </summary>
    static void Summarize(ReadEstimate estimate)
    {
      // Only counted partitions contribute; failed or refused ones are left out of the totals.
      var known = estimate.Partitions.Where(partition => partition.Counted).ToList();

      if (known.Count == 0)
        return;

      int uncounted = Math.Max(0, estimate.PartitionsInScope - known.Count);
      // Scales counted sums to all partitions in scope: 4 of 10 counted, with 2,000 rows between
      // them, give 2,000 × 2.5 = 5,000.
      double scale  = uncounted == 0 ? 1.0 : (double)estimate.PartitionsInScope / known.Count;

      // Exact rows are given only when every counted partition has them; otherwise the bounds
      // below are given instead.
      estimate.Rows = Scale(partition => partition.Rows, true);

      if (estimate.Rows is null)
      {
        // Exact partitions count toward the bounds with their exact rows.
        estimate.AtMostRows   = Scale(partition => partition.AtMostRows ?? partition.Rows, false);
        estimate.ExpectedRows = Scale(partition => partition.ExpectedRows ?? partition.Rows, false);
        // A lower bound is given only when at least one partition was probed to a full page.
        estimate.AtLeastRows  = known.Any(partition => partition.AtLeastRows.HasValue)
                                  ? Scale(partition => partition.AtLeastRows ?? partition.Rows, false)
                                  : null;
      }

      // Calls follow the same rule as rows: firm only when every counted partition has firm calls.
      estimate.Calls = Scale(partition => partition.Calls, true);

      if (estimate.Calls is null)
      {
        estimate.AtMostCalls   = Scale(partition => partition.AtMostCalls ?? partition.Calls, false);
        estimate.ExpectedCalls = Scale(partition => partition.ExpectedCalls ?? partition.Calls, false);
      }

      // Seconds are only summed when every counted partition has a duration.
      if (known.All(partition => partition.Seconds.HasValue))
        estimate.Seconds = Math.Round(known.Sum(partition => partition.Seconds.Value) * scale, 1);

      // Largest firm or at-most call count of one partition; -1 marks that none had any.
      long maximumCalls = known.Select(partition => partition.Calls ?? partition.AtMostCalls)
                               .Where(calls => calls.HasValue)
                               .Select(calls => calls.Value)
                               .DefaultIfEmpty(-1L)
                               .Max();

      estimate.MaximumCallsOfAPartition = maximumCalls < 0 ? null : maximumCalls;

      // The counted partition using the largest share of its remaining daily limit; partitions
      // without a share are skipped.
      var busiest = known.Where(partition => partition.ShareOfDailyRemaining.HasValue)
                         .OrderByDescending(partition => partition.ShareOfDailyRemaining)
                         .FirstOrDefault();

      estimate.MaximumShareOfDailyRemaining = busiest?.ShareOfDailyRemaining;
      estimate.PartitionWithMaximumShare    = busiest?.Code;

      // Sums the picked values and rounds up after scaling; requireAll returns null when any
      // counted partition lacks the value, and an empty set also gives null.
      long? Scale(Func<ReadEstimatePartition, long?> pick, bool requireAll)
      {
        if (requireAll && known.Any(partition => !pick(partition).HasValue))
          return null;

        var values = known.Select(pick).Where(value => value.HasValue).Select(value => value.Value).ToList();

        return values.Count != 0 ? (long)Math.Ceiling(values.Sum() * scale) : null;
      }
    }

    /// <summary>
    /// Options used to count or probe one partition.
    /// </summary>
    static ExecutionOptions GetOptions(GlobalState owner, ExecutionOptions executionOptions, ReadEstimateRequest request, string partitionCode, int ttlSec, bool forceFromSource)
    {
      // A clone, so counting and probing never change the caller's options.
      var clone = executionOptions.Clone(owner, executionOptions, "ReadEstimate");

      // Counts refuse the aggregate pushdown fallback; ProbePageAsync turns it back on for its row
      // read.
      clone.RefuseAggregatePushdownFallback = true;
      clone.SessionIOIsInternalOnly        = true;

      // The placeholder runs without a partition; a real code is pinned as the only partition,
      // even outside its context.
      if (!string.Equals(partitionCode, NoPartitionCode, StringComparison.Ordinal))
      {
        clone.Partitions                 = [partitionCode];
        clone.ForcePartitionsOutOfContext = true;
      }

      // With the disk cache enabled, answers are always stored, read back unless a fresh read is
      // forced, and both use the same maximum age.
      if (request.UseDiskCache)
      {
        clone.RetrieveFromDiskCache                   = !forceFromSource;
        clone.StoreInDiskCache                        = true;
        clone.RetrieveFromDiskCacheMaxAgeSec          = ttlSec;
        clone.StoreAnswerInDiskCacheMaxAgeSec         = ttlSec;
      }

      return clone;
    }
  }
}
