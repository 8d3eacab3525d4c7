using Draritix.Basics;
using System;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
	/// <summary>
	/// Immutable view of a <see cref="TraceContext"/> optimized for display on a separate page.
	/// </summary>
	/// <remarks>
	/// A run can produce hundreds of thousands of trace entries; this type deliberately holds no reference to
	/// the <see cref="TraceContext"/> instance nor to the run, the database state or the execution options, so
	/// retaining one per trace entry keeps the page memory usage proportional to the visible entries.
	/// </remarks>
	public sealed class QueryToolTraceRecord
	{
		/// <summary>
		/// Instantiates a trace record.
		/// </summary>
		/// <param name="traceContext">Trace context to snapshot.</param>
		public QueryToolTraceRecord(TraceContext traceContext)
		{
			// Every field is copied now, so the record never reads the trace context again.
			OccurredUtc = traceContext.OccurredUtc;
			// A null logging level gives a null Level instead of an empty string.
			Level = traceContext.LoggingLevel?.ToString();
			MessageCode = traceContext.MessageCode;
			// Newlines are flattened once, here, so the grid shows one line per entry without
			// converting on every repaint.
			Message = FlattenNewlines(traceContext.Message);
			// Rounds the fractional milliseconds to the nearest whole number, with halves away
			// from zero. For example, 2.5 gives 3, 2.49 gives 2, and -2.5 gives -3. A null
			// duration stays null.
			DurationMs = traceContext.DurationMs == null ? null : (long?)Math.Round(traceContext.DurationMs.Value, MidpointRounding.AwayFromZero);
			Quantity = traceContext.Quantity;
			// Tags become one sorted, comma-joined string, or null when there are none.
			Tags = JoinAlphabetically(traceContext.Tags);
			Provider = traceContext.ProviderName;
			Table = traceContext.TableName;
			Partition = traceContext.PartitionCode;
			NaturalKey = traceContext.NaturalKey;
			Thread = traceContext.ManagedThreadId;
			ThreadHeapAllocatedBytes = traceContext.HeapBytesAllocatedForCurrentThread;
			ThreadCpuTimeNs = traceContext.CpuTimeNanosecondsForCurrentThread;
			ProviderAlias = traceContext.CallingProviderAlias;
			RemoteCorrelationIds = traceContext.RemoteCorrelationIds;
			GuiAction = traceContext.GuiAction;

			// Uid is stored as text for display, and it is the only member here that is always
			// present.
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
		}

		/// <summary>
		/// Instantiates a marker record (e.g. for messages that fell off the Trace Context ring).
		/// </summary>
		/// <param name="occurredUtc">UTC timestamp.</param>
		/// <param name="level">Level.</param>
		/// <param name="message">Message.</param>
		QueryToolTraceRecord(DateTime occurredUtc, string level, string message)
		{
			// A marker sets only the time, level and message. Every other member stays null or
			// default.
			OccurredUtc = occurredUtc;
			Level = level;
			Message = message;
		}

		/// <summary>
		/// Produces a marker record about a number of messages that fell off the Trace Context ring before they could be collected.
		/// </summary>
		/// <param name="owner">Database state.</param>
		/// <param name="executionOptions">Execution options.</param>
		/// <param name="droppedCount">Number of dropped messages.</param>
		/// <returns>Record the immutable trace record.</returns>
		public static QueryToolTraceRecord ForDroppedMessages(GlobalState owner, ExecutionOptions executionOptions, long droppedCount)
		{
			// The marker is timestamped when it is collected, not when the messages were dropped.
			// It carries the warning level and the translated count. owner and executionOptions
			// are not used.
			return new QueryToolTraceRecord(
				DateTime.UtcNow,
				LoggingLevel.Warning.ToString(),
				StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_querytool_trace_dropped_par1, droppedCount));
		}

		/// <summary>
		/// Timestamp (UTC).
		/// </summary>
		public DateTime OccurredUtc { get; }

		/// <summary>
		/// Level, possibly null.
		/// </summary>
		public string Level { get; }

		/// <summary>
		/// Code of the message.
		/// </summary>
		public string MessageCode { get; }

		/// <summary>
		/// Message, possibly null.
		/// </summary>
		/// <remarks>
		/// Newlines are replaced by spaces to keep the grid readable.
		/// </remarks>
		public string Message { get; }

		/// <summary>
		/// Elapsed duration in whole milliseconds, possibly null.
		/// </summary>
		public long? DurationMs { get; }

		/// <summary>
		/// Quantity, possibly null.
		/// </summary>
		public long? Quantity { get; }

		/// <summary>
		/// Tags joined by ", " and sorted case-insensitively.
		/// Possibly null when the trace context contains no tags.
		/// </summary>
		public string Tags { get; }

		/// <summary>
		/// Provider, possibly null.
		/// </summary>
		public string Provider { get; }

		/// <summary>
		/// Table, possibly null.
		/// </summary>
		public string Table { get; }

		/// <summary>
		/// Partition, possibly null.
		/// </summary>
		public string Partition { get; }

		/// <summary>
		/// Natural key, possibly null.
		/// </summary>
		public string NaturalKey { get; }

		/// <summary>
		/// Thread, possibly null.
		/// </summary>
		public int? Thread { get; }

		/// <summary>
		/// Heap bytes allocated for the current thread, possibly null.
		/// </summary>
		public long? ThreadHeapAllocatedBytes { get; }

		/// <summary>
		/// CPU time for the current thread in nanoseconds, possibly null.
		/// </summary>
		public long? ThreadCpuTimeNs { get; }

		/// <summary>
		/// Provider alias of the Draritix caller, possibly null.
		/// </summary>
		public string ProviderAlias { get; }

		/// <summary>
		/// Correlation ID of the remote caller, possibly null.
		/// </summary>
		public string RemoteCorrelationIds { get; }

		/// <summary>
		/// Uid.
		/// </summary>
		public string Uid { get; }

		/// <summary>
		/// Free-format parameter 1, possibly null.
		/// </summary>
		public string Parameter1 { get; }

		/// <summary>
		/// Free-format parameter 2, possibly null.
		/// </summary>
		public string Parameter2 { get; }

		/// <summary>
		/// Free-format parameter 3, possibly null.
		/// </summary>
		public string Parameter3 { get; }

		/// <summary>
		/// Free-format parameter 4, possibly null.
		/// </summary>
		public string Parameter4 { get; }

		/// <summary>
		/// Free-format parameter 5, possibly null.
		/// </summary>
		public string Parameter5 { get; }

		/// <summary>
		/// Free-format parameter 6, possibly null.
		/// </summary>
		public string Parameter6 { get; }

		/// <summary>
		/// Free-format parameter 7, possibly null.
		/// </summary>
		public string Parameter7 { get; }

		/// <summary>
		/// Free-format parameter 8, possibly null.
		/// </summary>
		public string Parameter8 { get; }

		/// <summary>
		/// Free-format parameter 9, possibly null.
		/// </summary>
		public string Parameter9 { get; }

		/// <summary>
		/// Free-format parameter 10, possibly null.
		/// </summary>
		public string Parameter10 { get; }

		/// <summary>
		/// GUI action, possibly null.
		/// </summary>
		public string GuiAction { get; }

		static string JoinAlphabetically(string[] tags)
		{
			if (tags == null || tags.Length == 0)
			{
				return null;
			}

			// Sorts a copy, so the trace context's own tag array keeps its order.
			var sorted = (string[])tags.Clone();

			// The sort ignores case, so "b", "A" and "c" give "A, b, c".
			Array.Sort(sorted, StringComparer.OrdinalIgnoreCase);

			return string.Join(", ", sorted);
		}

		static string FlattenNewlines(string message)
		{
			// Null and empty messages come back unchanged, so an absent message is not turned into
			// an empty one.
			if (string.IsNullOrEmpty(message))
			{
				return message;
			}

			return StringifyFormat.ReplaceLineEndings(message, " ");
		}
	}
}
