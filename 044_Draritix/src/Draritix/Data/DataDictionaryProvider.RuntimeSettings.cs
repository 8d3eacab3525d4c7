/*
 * Builds rows for a provider: values of runtime settings and counters, a generated calendar, and
 * one row of test data. The runtime enumeration first yields switches and limits that hold for the
 * whole process. Only when an SQL engine is attached does it go on to walk that engine's plan
 * cache and parse-tree cache and report their current counts. The calendar generator reads the
 * query's bounds on three columns, narrows a default range of years with them, and yields one
 * pooled row per day. The test enumeration yields a single fixed row.
 */
using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Draritix.Data.Providers;
using Draritix.Sql.V1;

namespace Draritix.Data;

/// <summary>
/// Offers data from connections and providers.
/// </summary>
public partial class DataDictionaryProvider : GenericServiceDataProvider
{
  /// <summary>
  /// Yields rows of name, value, description and owning type lazily. Each value is read only when
  /// the caller advances, so it shows the state at that moment rather than at the call.
  /// </summary>
  IEnumerable<RuntimeSettingValue> EnumerateRuntimeSettingsCurrent()
  {
    (string, Func<bool>, Type)[] array2 = RuntimeSwitches;
    for (int i = 0; i < array2.Length; i++)
    {
      // Each switch is a name, a getter that is called now, and the type reported as its owner.
      var (text2, func, type) = array2[i];
      yield return new RuntimeSettingValue(text2 + ".Current", func(), "Whether the part runs now in this process; a test or an incident can switch it while the process runs.", type.FullName);
    }
    yield return new RuntimeSettingValue("Draritix.Data.QueryPlanHistory.MaximumExecutionAgeSec.Current", (long)QueryPlanCacheEntry.MaximumExecutionAge.TotalSeconds, "The age in seconds after which the statistics of an execution go, in effect now.", typeof(QueryPlanCacheEntry).FullName);
    yield return new RuntimeSettingValue("Draritix.Data.QueryPlanHistory.RecentExecutionPeriodSec.Current", (long)QueryPlanCacheEntry.RecentExecutionPeriod.TotalSeconds, "The age in seconds up to which an execution counts as recent, in effect now.", typeof(QueryPlanCacheEntry).FullName);
    yield return new RuntimeSettingValue("Draritix.Data.QueryPlanHistory.MaximumOlderExecutions.Current", QueryPlanCacheEntry.MaximumOlderExecutions, "The number of older executions of one statement kept, in effect now.", typeof(QueryPlanCacheEntry).FullName);
    yield return new RuntimeSettingValue("Draritix.Data.QueryPlanHistory.AuditInformationRetentionEnabled.Current", QueryPlanExecutionStatistics.RetainAuditInformation, "Whether the last executions of a statement keep their whole audit information now; a product can switch it in code.", typeof(QueryPlanExecutionStatistics).FullName);
    // long.MaxValue marks this threshold as off, and it is shown as 0.
    yield return new RuntimeSettingValue("Draritix.Sql.V1.PlanReuse.TieredCompileEvaluationThreshold.Current", (object)((TieredCompileSettings.CountThreshold == long.MaxValue) ? 0L : TieredCompileSettings.CountThreshold), "The number of evaluations after which an interpreted expression is compiled, in effect now; zero when not used.", typeof(TieredCompileSettings).FullName);
    // Stopwatch ticks become milliseconds as ticks * 1000 / Frequency; with a frequency of
    // 10,000,000 per second, 50,000 ticks show as 5 ms.
    yield return new RuntimeSettingValue("Draritix.Sql.V1.PlanReuse.TieredCompileTimeThresholdMs.Current", (object)((TieredCompileSettings.TimeThresholdTicks == long.MaxValue) ? 0.0 : ((double)TieredCompileSettings.TimeThresholdTicks * 1000.0 / (double)System.Diagnostics.Stopwatch.Frequency)), "The estimated interpretation time in milliseconds after which an interpreted expression is compiled, in effect now; zero when not used.", typeof(TieredCompileSettings).FullName);
    yield return new RuntimeSettingValue("Draritix.Sql.V1.PlanReuse.TieredCompileAdaptiveFactor.Current", TieredCompileSettings.AdaptiveFactor, "The factor on the estimated cost of compiling after which an interpreted expression is compiled, in effect now; zero when not used.", typeof(TieredCompileSettings).FullName);
    // Without an engine, only the process-wide rows above are produced, because the rows below
    // need its caches.
    if (al_ is not { } sqlEngine)
    {
      yield break;
    }
    int num = 0;
    long num2 = 0L;
    long num3 = 0L;
    int num4 = 0;
    // num counts statements, num2 their executions, num3 the executions that hold audit
    // information, and num4 the largest count for one statement.
    foreach (QueryPlanCacheEntry value in sqlEngine.QueryPlanCache.Values)
    {
      int num5;
      // The list is locked so that its count and the audit scan see the same contents. For
      // example, two entries with 3 and 5 executions give num 2, num2 8 and num4 5.
      lock (value.Executions)
      {
        num5 = value.Executions.Count;
        num3 += value.Executions.Count((QueryPlanExecutionStatistics execution) => execution.AuditInformation != null);
      }
      num++;
      num2 += num5;
      num4 = Math.Max(num4, num5);
    }
    // The value is the observed maximum, while the configured bound for recent executions goes
    // only into the description.
    yield return new RuntimeSettingValue("Draritix.Data.QueryPlanHistory.MaximumRecentExecutions.Current", num4, $"The largest number of executions which the engine of this connection keeps now for one statement; {num2} executions of {num} statements in all. In effect now: {QueryPlanCacheEntry.MaximumRecentExecutions} recent.", typeof(QueryPlanCacheEntry).FullName);
    yield return new RuntimeSettingValue("Draritix.Data.QueryPlanHistory.MaximumEntries.Current", num, $"The number of statements which the cache of query plans of the engine of this connection keeps now; {sqlEngine.QueryPlanCacheEvictedCount} were removed for the bound of {QueryPlanCacheEntry.MaximumEntries} or because they expired.", typeof(QueryPlanCacheEntry).FullName);
    yield return new RuntimeSettingValue("Draritix.Data.QueryPlanHistory.RetainedAuditInformationPerStatement.Current", num3, $"The number of executions which keep their whole audit information now in the engine of this connection, at most {QueryPlanCacheEntry.RetainedAuditInformationPerStatement} per statement once their fetch has ended.", typeof(QueryPlanExecutionStatistics).FullName);
    yield return new RuntimeSettingValue("Draritix.Data.ExpressionCache.MaximumEntries.Current", sqlEngine.z_.Count, $"The number of compiled expressions which the engine of this connection keeps now. In effect now: {ExpressionToProjectionCache.MaximumEntries}.", typeof(ExpressionToProjectionCache).FullName);
    ParseTreeCache parseTreeCache = sqlEngine.ParseTreeCache;
    string text = typeof(ParseTreeCache).FullName;
    // Bytes become megabytes rounded to one decimal, so 1,572,864 bytes shows as 1.5.
    yield return new RuntimeSettingValue("Draritix.Data.ParseTreeCache.MaximumMegabytes.Current", Math.Round((decimal)parseTreeCache.EstimatedBytes / 1048576m, 1), $"The estimated megabytes of the parse trees which the engine of this connection keeps now, {parseTreeCache.Count} trees; {parseTreeCache.EvictedCount} were removed for the bound of {parseTreeCache.MaximumMegabytes} MB.", text);
    yield return new RuntimeSettingValue("Draritix.Data.ParseTreeCache.AdmissionOnSecondParseEnabled.Current", parseTreeCache.AdmissionOnSecondParseActive, "Whether the engine of this connection now keeps a tree only from the second parse of its text on: switched on, or started by the parses of the process.", text);
    yield return new RuntimeSettingValue("Draritix.Data.ParseTreeCache.AdmissionOnSecondParseAfterParses.Current", ParseTreeCache.ProcessParseCount, "The number of statement texts parsed so far by all engines of the process together.", text);
    yield return new RuntimeSettingValue("Draritix.Data.ParseTreeCache.SeenTextsMaximumEntries.Current", parseTreeCache.SeenTextsCount, "The number of texts which the engine of this connection remembers now as parsed once.", text);
  }

  IEnumerable<ISparseArray> EnumerateDateGeneration(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, SparseArrayPool sparseArrayPool, QueryObject queryObject)
  {
    // baseDate is the zero point of the DAY_SINCE_19000101_NUMBER column.
    DateTime baseDate = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    var comparer = GenericDataComparer.GetComparer(StringComparisonIsCaseSensitive);
    ColumnBounds yearBounds = new ColumnBounds(owner, executionOptions, comparer, queryObject, "YEAR_NUMBER");
    ColumnBounds dayDateBounds = new ColumnBounds(owner, executionOptions, comparer, queryObject, "DAY_DATE");
    ColumnBounds dayNumberBounds = new ColumnBounds(owner, executionOptions, comparer, queryObject, "DAY_SINCE_19000101_NUMBER");
    yearBounds.GetBounds<int?>(owner, executionOptions, out var lowestYear, out var highestYear);
    dayDateBounds.GetBounds<DateTime?>(owner, executionOptions, out var lowestDayDate, out var highestDayDate);
    dayNumberBounds.GetBounds<long?>(owner, executionOptions, out var lowestDayNumber, out var highestDayNumber);
    // Without year bounds the range runs from 1960 through 2060. to is exclusive, which is why it
    // is 1 January of the year after the highest year.
    DateTime from = new DateTime(lowestYear ?? 1960, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    DateTime to = new DateTime((highestYear ?? 2060) + 1, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    // A comparison with a null bound is false, so a missing bound leaves from and to unchanged.
    // The bounds can only narrow the range, never widen it.
    if (lowestDayDate > from)
    {
      from = lowestDayDate.Value;
    }
    if (highestDayDate < to)
    {
      // to is exclusive, so it is the day after the highest DAY_DATE.
      to = highestDayDate.Value.AddDays(1.0);
    }
    // A row's day number is one more than its days from baseDate, 1 January 1900 (see below), so
    // day 1 is that date and day 366 is 1 January 1901; to, exclusive, is the day after the
    // highest day.
    if (lowestDayNumber.HasValue && baseDate.AddDays(lowestDayNumber.Value - 1) > from)
    {
      from = baseDate.AddDays(lowestDayNumber.Value - 1);
    }
    // highestDayNumber days after baseDate is the day after that day number, which matches the
    // exclusive to. For example, 366 gives 2 January 1901.
    if (highestDayNumber.HasValue && baseDate.AddDays(highestDayNumber.Value) < to)
    {
      to = baseDate.AddDays(highestDayNumber.Value);
    }
    int num;
    int num2 = (num = 0);
    // This is the number of whole days in the range. If the bounds conflict so that to is not
    // after from, the count is zero or negative and no row is produced.
    int num3 = (int)(to - from).TotalDays;
    Calendar calendar = CultureInfo.InvariantCulture.Calendar;
    DateTime cur = from;
    // These are the days from baseDate to the first row. The day number column adds the already
    // incremented num2, so a range starting on 1 January 1900 gives its first row day number 1.
    long integerWaarde = (long)(from - baseDate).TotalDays;
    while (num < num3)
    {
      // Arguments are evaluated left to right: num2++ passes the 0-based row index, and the later
      // integerWaarde + num2 sees the incremented value. 17 equals the number of values that
      // follow. Day of week counts Sunday as 1. The week number uses the current culture's first
      // day of the week, so it can change with the culture. The century is (Year - 1 - (Year - 1)
      // % 100) / 100 + 1: 2000 gives 20 and 2001 gives 21.
      ISparseArray yield2 = SparseArray.CreateWithPooling(owner, executionOptions, 17, sparseArrayPool, num2++, cur.Date, (int)calendar.GetDayOfWeek(cur) + 1, calendar.GetWeekOfYear(cur, CultureInfo.InvariantCulture.DateTimeFormat.CalendarWeekRule, CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek), calendar.GetMonth(cur), cur.Day, calendar.GetMonth(new DateTime(cur.Year, cur.Month, 1, 0, 0, 0, cur.Kind)), calendar.GetMonth(new DateTime(cur.Year, cur.Month, 7, 0, 0, 0, cur.Kind)), DataUtility.GetIso8601WeekOfYear(owner, executionOptions, cur.Date), cur.DayOfYear, cur.Year, calendar.GetYear(new DateTime(cur.Year, from.Month, 1, 0, 0, 0, cur.Kind)), calendar.GetYear(new DateTime(cur.Year, from.Month, 7, 0, 0, 0, cur.Kind)), calendar.GetYear(cur), integerWaarde + num2, (cur.Year - 1 - (cur.Year - 1) % 100) / 100 + 1, calendar.GetEra(cur));
      cur = cur.AddDays(1.0);
      yield return yield2;
      num++;
    }
    yield break;
  }

  /// <summary>
  /// Yields one fixed row that mixes many types, including null columns, the largest unsigned
  /// values and doubles with many digits, so each column type carries a known value.
  /// </summary>
  static IEnumerable<ISparseArray> EnumerateTestData(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
  {
    yield return SparseArray.CreateWithPooling(owner, executionOptions, 35, sparseArrayPool, "A", (short)24, 25, 26L, new DateTime(2015, 6, 8, 14, 57, 19, DateTimeKind.Utc), new DateTime(2015, 6, 8, 0, 0, 0, DateTimeKind.Utc), 123.4, 124.5f, 194.79m, DataDictionaryProvider.DualRowGuid, DataDictionaryProvider.DualRowBinary, null, null, null, null, null, null, null, null, null, null, null, "26", true, null, 1065.5712340000005, 1065.5712000999600, 'A', null, (ushort)65535, uint.MaxValue, ulong.MaxValue, "2001:db8::1", "::ffff:192.0.2.1", null);
    yield break;
  }
}
