using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// One entry of the trace pane's collection.
/// </summary>
public sealed class QueryToolTraceRecord
{
    /// <summary>
    /// Wraps a trace context into a binding value.
    /// </summary>
    /// <param name="traceContext">the trace context.</param>
    public QueryToolTraceRecord(TraceContext traceContext)
    {
        OccurredUtc = traceContext.OccurredUtc;
        // Null when the context has no logging level.
        Level = traceContext.LoggingLevel?.ToString();
        MessageCode = traceContext.MessageCode;
        Message = StringForUi(traceContext.Message);
        // Rounds half away from zero: 2.5 becomes 3, -2.5 becomes -3, and 2.4 becomes 2. Null
        // stays null.
        DurationMs = traceContext.DurationMs is null
                         ? (long?)null
                         : (long)Math.Round(traceContext.DurationMs.Value, MidpointRounding.AwayFromZero);
        Quantity = traceContext.Quantity;
        Tags = StringForUi(traceContext.Tags);
        Provider = traceContext.ProviderName;
        Table = traceContext.TableName;
        Partition = traceContext.PartitionCode;
        NaturalKey = traceContext.NaturalKey;
        Thread = traceContext.ManagedThreadId;
        ThreadHeapAllocatedBytes = traceContext.HeapBytesAllocatedForCurrentThread;
        ThreadCpuTimeNs = traceContext.CpuTimeNanosecondsForCurrentThread;
        ProviderAlias = traceContext.CallingProviderAlias;
        RemoteCorrelationIds = traceContext.RemoteCorrelationIds;
        Uid = traceContext.Uid.ToString();
        Parameter1 = traceContext.Parameter1;
        Parameter2 = traceContext.Parameter2;
        Parameter3 = traceContext.Parameter3;
        Parameter4 = traceContext.Parameter4;
        Parameter5 = traceContext.Parameter5;
        Parameter6 = traceContext.Parameter6;
        Parameter7 = traceContext.Parameter7;
        Parameter8 = traceContext.Parameter8;
        Parameter9 = traceContext.Parameter9;
        Parameter10 = traceContext.Parameter10;
        GuiAction = traceContext.GuiAction;
    }

    /// <summary>
    /// Used for synthetic rows. Every property not set here keeps its default value.
    /// </summary>
    private QueryToolTraceRecord(
        DateTime occurredUtc,
        string level,
        string message)
    {
        OccurredUtc = occurredUtc;
        Level = level;
        Message = message;
    }

    /// <summary>
    /// A record standing for messages that were dropped.
    /// </summary>
    /// <param name="owner">
    /// the owning global state.
    /// </param>
    /// <param name="executionOptions">
    /// the execution options.
    /// </param>
    /// <param name="droppedCount">the amount of dropped messages.</param>
    public static QueryToolTraceRecord ForDroppedMessages(
        GlobalState owner,
        ExecutionOptions executionOptions,
        long droppedCount)
    {
        // The time stamp is the moment the batch was taken. It is not the moment the messages were
        // dropped.
        return
            new(
                DateTime.UtcNow,
                LoggingLevel.Warning.ToString(),
                StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_querytool_trace_dropped_par1, droppedCount));
    }

    /// <summary>
    /// When the message occurred, in UTC.
    /// </summary>
    public DateTime OccurredUtc { get; }

    /// <summary>
    /// The message level, if any.
    /// </summary>
    public string? Level { get; }

    /// <summary>
    /// The message code, if any.
    /// </summary>
    public string? MessageCode { get; }

    /// <summary>
    /// The message. Line endings are shown as spaces.
    /// </summary>
    public string? Message { get; }

    /// <summary>
    /// The duration of the activity in milliseconds, if measured.
    /// </summary>
    public long? DurationMs { get; }

    /// <summary>
    /// The amount of units processed, if any.
    /// </summary>
    public long? Quantity { get; }

    /// <summary>
    /// The tags, sorted and joined comma-separated.
    /// </summary>
    public string? Tags { get; }

    /// <summary>
    /// The provider the activity ran for, if any.
    /// </summary>
    public string? Provider { get; }

    /// <summary>
    /// The table the activity ran for, if any.
    /// </summary>
    public string? Table { get; }

    /// <summary>
    /// The partition the activity ran for, if any.
    /// </summary>
    public string? Partition { get; }

    /// <summary>
    /// The natural key of the activity, if any.
    /// </summary>
    public string? NaturalKey { get; }

    /// <summary>
    /// The id of the thread the message was written on, if any.
    /// </summary>
    public int? Thread { get; }

    /// <summary>
    /// The heap allocated by the thread, in bytes.
    /// </summary>
    public long? ThreadHeapAllocatedBytes { get; }

    /// <summary>
    /// The CPU time of the thread, in nanoseconds.
    /// </summary>
    public long? ThreadCpuTimeNs { get; }

    /// <summary>
    /// The provider alias that executes the activity, if any.
    /// </summary>
    public string? ProviderAlias { get; }

    /// <summary>
    /// The remote correlation ids.
    /// </summary>
    public string? RemoteCorrelationIds { get; }

    /// <summary>
    /// The uid of the message.
    /// </summary>
    public string Uid { get; }

    /// <summary>
    /// The first parameter, if any.
    /// </summary>
    public string? Parameter1 { get; }

    /// <summary>
    /// The second parameter, if any.
    /// </summary>
    public string? Parameter2 { get; }

    /// <summary>
    /// The third parameter, if any.
    /// </summary>
    public string? Parameter3 { get; }

    /// <summary>
    /// The fourth parameter, if any.
    /// </summary>
    public string? Parameter4 { get; }

    /// <summary>
    /// The fifth parameter, if any.
    /// </summary>
    public string? Parameter5 { get; }

    /// <summary>
    /// The sixth parameter, if any.
    /// </summary>
    public string? Parameter6 { get; }

    /// <summary>
    /// The seventh parameter, if any.
    /// </summary>
    public string? Parameter7 { get; }

    /// <summary>
    /// The eighth parameter, if any.
    /// </summary>
    public string? Parameter8 { get; }

    /// <summary>
    /// The ninth parameter, if any.
    /// </summary>
    public string? Parameter9 { get; }

    /// <summary>
    /// The tenth parameter, if any.
    /// </summary>
    public string? Parameter10 { get; }

    /// <summary>
    /// The GUI action the message belongs to, if any.
    /// </summary>
    public string? GuiAction { get; }

    private static string? StringForUi(
        string[]? tags)
    {
        // A null or empty tag array gives null rather than an empty string.
        if (tags is null
            || tags.Length == 0)
        {
            return null;
        }

        // Sorts a copy so the order of the context's own array is not changed.
        var result = (string[])tags.Clone();
        // Ordinal, case-insensitive order, so "b" and "A" join as "A, b".
        Array.Sort(result, StringComparer.OrdinalIgnoreCase);

        return string.Join(", ", result);
    }

    private static string? StringForUi(
        string? value)
    {
        // Null and empty values are returned as they are. Other values have their line endings
        // replaced by a single space each.
        return
            string.IsNullOrEmpty(value)
                ? value
                : StringifyFormat.ReplaceLineEndings(value, " ");
    }
}

/// <summary>
/// The static collection behind the trace pane of the query tool.
/// </summary>
public static class QueryToolTraceStore
{
    private static readonly BindingList<QueryToolTraceRecord>
        messages = new();

    /// <summary>
    /// Limit handed to the trace collector, separate from the number of rows kept in the list.
    /// </summary>
    private const int MaximumCollected = 25000;
    /// <summary>
    /// Upper bound of rows kept in the list. Older rows are removed beyond it.
    /// </summary>
    internal const int MaximumKept = 100000;
    /// <summary>
    /// Batch size at or below which per-item list events are still raised.
    /// </summary>
    private const int ResetBindingsBelow = 200;

    /// <summary>
    /// The messages written so far. Cleared when the last pane
    /// deregisters.
    /// </summary>
    public static BindingList<QueryToolTraceRecord> Messages
    {
        get
        {
            return messages;
        }
    }

    /// <summary>
    /// Indicates whether messages are collected right now.
    /// </summary>
    public static bool IsCollecting
    {
        get
        {
            return DraritixTrace.IsCollectingTraceContexts;
        }
    }

    /// <summary>
    /// Switches message collection on or off.
    /// </summary>
    public static void SetCollecting(
        bool collecting)
    {
        if (collecting)
        {
            // The limit passed to the collector is 25000 messages per take. The dropped count
            // reported by the take is shown as its own row.
            DraritixTrace.StartCollectingTraceContexts(
                MaximumCollected);
        }
        else
        {
            DraritixTrace.StopCollectingTraceContexts();
        }
    }

    /// <summary>
    /// Takes the collected messages and adds them to the pane.
    /// </summary>
    public static int AddMessagesWritten(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        var traceContexts =
            DraritixTrace.TakeCollectedTraceContexts(
                out long droppedCount);

        // When nothing was taken and nothing was dropped, the list and its event setting are left
        // untouched.
        if (traceContexts.Count == 0
            && droppedCount == 0)
        {
            return 0;
        }

        // Above 200 new messages, per-item change events are switched off and the binding gets a
        // single reset in the finally block instead. This keeps a large batch from redrawing the
        // grid once per row.
        bool raiseListChangedEvents =
            traceContexts.Count
            <= ResetBindingsBelow;

        Messages.RaiseListChangedEvents =
            raiseListChangedEvents;

        try
        {
            // The dropped-messages row is added before the messages taken in the same round, so it
            // sits ahead of them in the list.
            if (droppedCount > 0)
            {
                Messages.Add(
                    QueryToolTraceRecord.
                    ForDroppedMessages(
                        owner,
                        executionOptions,
                        droppedCount));
            }

            foreach (var traceContext
                     in traceContexts)
            {
                Messages.Add(
                    new QueryToolTraceRecord(
                        traceContext));
            }

            // Trims the oldest rows first until at most 100000 remain. Trimming can also remove
            // the dropped-messages row just added when a batch is large.
            while (Messages.Count >
                   QueryToolTraceStore.MaximumKept)
            {
                Messages.RemoveAt(0);
            }
        }
        finally
        {
            // Events are only turned back on and reset when this call switched them off. A small
            // batch already raised its own per-item events.
            if (!raiseListChangedEvents)
            {
                Messages.RaiseListChangedEvents =
                    true;

                Messages.ResetBindings();
            }
        }

        // The count covers the messages taken only. It does not include the dropped-messages row
        // or any rows trimmed.
        return traceContexts.Count;
    }

    /// <summary>
    /// Removes all messages.
    /// </summary>
    public static void Clear()
    {
        Messages.Clear();
    }

    private static int registeredPanes;

    /// <summary>
    /// A trace pane is attached, count in case more than one.
    /// </summary>
    public static void RegisterPane()
    {
        registeredPanes++;
    }

    /// <summary>
    /// A trace pane is detached. The last one stops collecting.
    /// </summary>
    public static void DeregisterPane()
    {
        // Guards against an extra deregister driving the count below zero.
        if (registeredPanes > 0)
        {
            registeredPanes--;
        }

        // Also runs when the count was already zero, so collection stops and the list is cleared
        // in that case too.
        if (registeredPanes == 0)
        {
            SetCollecting(false);
            Clear();
        }
    }
}

/// <summary>
/// A tool pane of the query tool showing the messages written
/// while executing queries.
/// </summary>
public class QueryToolTraceViewModel : QueryToolToolPaneViewModel
{
    private readonly QueryToolDocumentViewModel
        documentViewModel;

    /// <summary>
    /// Ctor.
    /// </summary>
    /// <param name="owner">
    /// the owner.
    /// </param>
    /// <param name="executionOptions">
    /// the execution options.
    /// </param>
    /// <param name="document">
    /// the document whose messages are shown.
    /// </param>
    public QueryToolTraceViewModel(
        GlobalState owner,
        ExecutionOptions executionOptions,
        QueryToolDocumentViewModel document)
        : base(
            owner,
            executionOptions,
            DataContext.Current.Translations.fenladex_trace,
            true)
    {
        // Key under which the pane's settings are stored.
        SettingsKey = "Trace";
        documentViewModel = document;
    }

    /// <summary>
    /// The document whose messages are shown.
    /// </summary>
    public QueryToolDocumentViewModel Document
    {
        get
        {
            return documentViewModel;
        }
    }
}
