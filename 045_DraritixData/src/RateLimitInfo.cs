using System;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Global known de-centralized rate limit info.
/// </summary>
public class RateLimitInfo
{
    /// <summary>
    /// Update with change count.
    /// </summary>
    public long UpdateWithChangeCount { get; internal set; }

    /// <summary>
    /// Update count.
    /// </summary>
    public long UpdateCount { get; internal set; }

    /// <summary>
    /// Consumption LAST call.
    /// </summary>
    public long? ConsumptionLastCall { get; internal set; }

    /// <summary>
    /// Daily limit.
    /// </summary>
    public long? DailyLimit { get; internal set; }

    /// <summary>
    /// Daily LAST remaining.
    /// </summary>
    public long? DailyLastRemaining { get; internal set; }

    /// <summary>
    /// Hourly limit.
    /// </summary>
    public long? HourlyLimit { get; internal set; }

    /// <summary>
    /// Hourly LAST remaining.
    /// </summary>
    public long? HourlyLastRemaining { get; internal set; }

    /// <summary>
    /// Minutely limit.
    /// </summary>
    public long? MinutelyLimit { get; internal set; }

    /// <summary>
    /// Minutely LAST remaining.
    /// </summary>
    public long? MinutelyLastRemaining { get; internal set; }

    /// <summary>
    /// Secondly limit.
    /// </summary>
    public long? SecondlyLimit { get; internal set; }

    /// <summary>
    /// Secondly LAST remaining.
    /// </summary>
    public long? SecondlyLastRemaining { get; internal set; }

    /// <summary>
    /// Daily limit remaining while previous one.
    /// </summary>
    public long? PreviousDailyLimitRemaining { get; internal set; }

    /// <summary>
    /// Hourly limit remaining while previous one.
    /// </summary>
    public long? PreviousHourlyLimitRemaining { get; internal set; }

    /// <summary>
    /// Minutely limit remaining while previous one.
    /// </summary>
    public long? PreviousMinutelyLimitRemaining { get; internal set; }

    /// <summary>
    /// Secondly limit remaining while previous one.
    /// </summary>
    public long? PreviousSecondlyLimitRemaining { get; internal set; }

    /// <summary>
    /// Daily limit remaining at first one.
    /// </summary>
    public long? FirstDailyLimitRemaining { get; internal set; }

    /// <summary>
    /// Minutely limit remaining at first one.
    /// </summary>
    public long? FirstMinutelyLimitRemaining { get; internal set; }

    /// <summary>
    /// Secondly limit remaining at first one.
    /// </summary>
    public long? FirstSecondlyLimitRemaining { get; internal set; }

    /// <summary>
    /// Hourly limit remaining at first one.
    /// </summary>
    public long? FirstHourlyLimitRemaining { get; internal set; }

    /// <summary>
    /// Daily reset date UTC.
    /// </summary>
    public DateTime? DailyResetDateUtc { get; internal set; }

    /// <summary>
    /// Hourly reset date UTC.
    /// </summary>
    public DateTime? HourlyResetDateUtc { get; internal set; }

    /// <summary>
    /// Minutely reset date UTC.
    /// </summary>
    public DateTime? MinutelyResetDateUtc { get; internal set; }

    /// <summary>
    /// Secondly reset date UTC.
    /// </summary>
    public DateTime? SecondlyResetDateUtc { get; internal set; }

    /// <summary>
    /// LAST established in UTC.
    /// </summary>
    public DateTime? LastEstablishedUtc { get; internal set; }

    /// <summary>
    /// FIRST established in UTC.
    /// </summary>
    public DateTime? FirstEstablishedUtc { get; internal set; }

    /// <summary>
    /// Previous established in UTC.
    /// </summary>
    public DateTime? PreviousEstablishedUtc { get; internal set; }

    /// <summary>
    /// Daily limit remaining while previous secondly request.
    /// </summary>
    public long? PreviousSecondDailyLimitRemaining { get; internal set; }

    /// <summary>
    /// Previous second daily limit remaining timestamp in UTC.
    /// </summary>
    public DateTime? PreviousSecondDailyLimitTimestampUtc { get; internal set; }

    /// <summary>
    /// Daily limit remaining while previous minutely request.
    /// </summary>
    public long? PreviousMinuteDailyLimitRemaining { get; internal set; }

    /// <summary>
    /// Previous minute daily limit remaining timestamp in UTC.
    /// </summary>
    public DateTime? PreviousMinuteDailyLimitTimestampUtc { get; internal set; }

    /// <summary>
    /// Daily limit remaining while previous hourly request.
    /// </summary>
    public long? PreviousHourDailyLimitRemaining { get; internal set; }

    /// <summary>
    /// Previous hour daily limit remaining timestamp in UTC.
    /// </summary>
    public DateTime? PreviousHourDailyLimitTimestampUtc { get; internal set; }

    /// <summary>
    /// Daily limit remaining while previous request.
    /// </summary>
    public long? PreviousDayDailyLimitRemaining { get; internal set; }

    /// <summary>
    /// Previous day daily limit remaining timestamp in UTC.
    /// </summary>
    public DateTime? PreviousDayDailyLimitTimestampUtc { get; internal set; }

    /// <summary>
    /// Remote correlation IDs belonging to the last update.
    /// </summary>
    public string LastUpdateRemoteCorrelationIds { get; }

    /// <summary>
    /// Request ID belonging to the last update.
    /// </summary>
    public string LastUpdateRequestId { get; }

    /// <summary>
    /// Partition code of the rate limit record.
    /// </summary>
    public string PartitionCode { get; internal set; }

    /// <summary>
    /// Object definition of the rate limit record.
    /// </summary>
    public ObjectDefinition ObjectDefinition { get; internal set; }

    /// <summary>
    /// Deserializing constructor.
    /// </summary>
    public RateLimitInfo(GlobalState owner, ExecutionOptions executionOptions)
        : this(owner, executionOptions, default(long?), default(long?), default(long?), default(DateTime?), default(long?), default(long?), default(DateTime?), default(long?), default(long?), default(DateTime?), default(long?), default(long?), default(DateTime?), default(string), default(ObjectDefinition), default(string))
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public RateLimitInfo(GlobalState owner, ExecutionOptions executionOptions, long? consumptionLastCall, long? dailyLimit, long? dailyLastRemaining, DateTime? dailyLimitResetDateUtc, long? hourlyLimit, long? hourlyLastRemaining, DateTime? hourlyLimitResetDateUtc, long? minutelyLimit, long? minutelyLastRemaining, DateTime? minutelyResetDateUtc, long? secondlyLimit, long? secondlyLastRemaining, DateTime? secondlyResetDateUtc, string partitionCode, ObjectDefinition objectDefinition, string remoteCorrelationIds)
    {
        // Every window value is taken as given, so any of them may stay null when the service did
        // not report that window.
        ConsumptionLastCall = consumptionLastCall;
        DailyLimit = dailyLimit;
        DailyLastRemaining = dailyLastRemaining;
        DailyResetDateUtc = dailyLimitResetDateUtc;
        HourlyLimit = hourlyLimit;
        HourlyLastRemaining = hourlyLastRemaining;
        HourlyResetDateUtc = hourlyLimitResetDateUtc;
        MinutelyLimit = minutelyLimit;
        MinutelyLastRemaining = minutelyLastRemaining;
        MinutelyResetDateUtc = minutelyResetDateUtc;
        SecondlyLimit = secondlyLimit;
        SecondlyLastRemaining = secondlyLastRemaining;
        SecondlyResetDateUtc = secondlyResetDateUtc;
        // One timestamp is read once and reused below, so the last, first and every "previous"
        // timestamp of a new record are exactly equal.
        DateTime lastUpdate = DateTime.UtcNow;
        PartitionCode = partitionCode;
        LastEstablishedUtc = lastUpdate;
        ObjectDefinition = objectDefinition;

        // A new record has no earlier snapshot; the previous values stay null until a later update
        // fills them in.
        PreviousEstablishedUtc = null;
        // The first snapshot equals the current one, so comparing first and last on a new record
        // shows zero consumption.
        FirstEstablishedUtc = LastEstablishedUtc;

        PreviousDailyLimitRemaining = null;
        // The first remaining counts are frozen here; usage since the first call is first minus
        // last, e.g. 5000 at first and 4200 now means 800 used.
        FirstDailyLimitRemaining = DailyLastRemaining;
        FirstHourlyLimitRemaining = HourlyLastRemaining;
        FirstMinutelyLimitRemaining = MinutelyLastRemaining;
        FirstSecondlyLimitRemaining = SecondlyLastRemaining;

        // Both counters start at zero; a new record has taken no update yet.
        UpdateWithChangeCount = 0L;
        UpdateCount = 0L;

        // Each comparison window starts with no baseline count but a timestamp of now, so the
        // window is measured from creation.
        PreviousSecondDailyLimitRemaining = null;
        PreviousSecondDailyLimitTimestampUtc = lastUpdate;
        PreviousMinuteDailyLimitRemaining = null;
        PreviousMinuteDailyLimitTimestampUtc = lastUpdate;
        PreviousHourDailyLimitRemaining = null;
        PreviousHourDailyLimitTimestampUtc = lastUpdate;
        PreviousDayDailyLimitRemaining = null;
        PreviousDayDailyLimitTimestampUtc = lastUpdate;

        // These two are get-only and set only in this constructor, so a clone takes the values of
        // the arguments it is built with, not the source.
        LastUpdateRemoteCorrelationIds = remoteCorrelationIds;
        LastUpdateRequestId = executionOptions.RequestId;
    }

    /// <summary>
    /// Clone.
    /// </summary>
    public RateLimitInfo Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The short constructor leaves every value null and stamps fresh timestamps and the
        // current request; the assignments below overwrite all of that except the two get-only
        // identifiers.
        RateLimitInfo result = new RateLimitInfo(owner, executionOptions);

        result.ConsumptionLastCall = ConsumptionLastCall;
        result.DailyLimit = DailyLimit;
        result.DailyLastRemaining = DailyLastRemaining;
        result.DailyResetDateUtc = DailyResetDateUtc;
        result.HourlyLimit = HourlyLimit;
        result.HourlyLastRemaining = HourlyLastRemaining;
        result.HourlyResetDateUtc = HourlyResetDateUtc;
        result.MinutelyLimit = MinutelyLimit;
        result.MinutelyLastRemaining = MinutelyLastRemaining;
        result.MinutelyResetDateUtc = MinutelyResetDateUtc;
        result.SecondlyLimit = SecondlyLimit;
        result.SecondlyLastRemaining = SecondlyLastRemaining;
        result.SecondlyResetDateUtc = SecondlyResetDateUtc;
        result.PartitionCode = PartitionCode;
        // The source timestamps are copied over the fresh ones, so a clone keeps the history of
        // the original rather than restarting it.
        result.LastEstablishedUtc = LastEstablishedUtc;
        result.ObjectDefinition = ObjectDefinition;

        result.PreviousEstablishedUtc = PreviousEstablishedUtc;

        result.PreviousDailyLimitRemaining = PreviousDailyLimitRemaining;
        result.PreviousHourlyLimitRemaining = PreviousHourlyLimitRemaining;
        result.PreviousMinutelyLimitRemaining = PreviousMinutelyLimitRemaining;
        result.PreviousSecondlyLimitRemaining = PreviousSecondlyLimitRemaining;
        result.FirstEstablishedUtc = FirstEstablishedUtc;
        result.FirstDailyLimitRemaining = FirstDailyLimitRemaining;
        result.FirstMinutelyLimitRemaining = FirstMinutelyLimitRemaining;
        result.FirstSecondlyLimitRemaining = FirstSecondlyLimitRemaining;
        result.FirstHourlyLimitRemaining = FirstHourlyLimitRemaining;

        // The counters are copied so a clone goes on counting where the original stopped.
        result.UpdateWithChangeCount = UpdateWithChangeCount;
        result.UpdateCount = UpdateCount;

        result.PreviousSecondDailyLimitRemaining = PreviousSecondDailyLimitRemaining;
        result.PreviousSecondDailyLimitTimestampUtc = PreviousSecondDailyLimitTimestampUtc;
        result.PreviousMinuteDailyLimitRemaining = PreviousMinuteDailyLimitRemaining;
        result.PreviousMinuteDailyLimitTimestampUtc = PreviousMinuteDailyLimitTimestampUtc;
        result.PreviousHourDailyLimitRemaining = PreviousHourDailyLimitRemaining;
        result.PreviousHourDailyLimitTimestampUtc = PreviousHourDailyLimitTimestampUtc;
        result.PreviousDayDailyLimitRemaining = PreviousDayDailyLimitRemaining;
        result.PreviousDayDailyLimitTimestampUtc = PreviousDayDailyLimitTimestampUtc;

        return result;
    }
}
