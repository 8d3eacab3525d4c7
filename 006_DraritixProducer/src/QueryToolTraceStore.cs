using Draritix.Basics;
using Draritix.Producer.Data;
using System.ComponentModel;

namespace Draritix.Producer
{
	/// <summary>
	/// Store of the Trace Messages page: decides which <see cref="TraceContext"/> instances are collected and
	/// converts collected instances into display rows for the page.
	/// </summary>
	/// <remarks>
	/// Collection is tied to the page itself, not to a toolbar button: several Query Tool instances can be
	/// open simultaneously and they share the process-wide access to the Trace Context. Deregistering the
	/// last page instance stops the collection.
	/// </remarks>
	public static class QueryToolTraceStore
	{
		/// <summary>
		/// Trace-context ring size while collecting.
		/// </summary>
		const int TraceContextRingSize = 25_000;

		/// <summary>
		/// Maximum number of messages kept for display: the oldest messages beyond this count are trimmed.
		/// </summary>
		public const int MAX_MESSAGES_SHOWN = 100_000;

		/// <summary>
		/// Number of newly collected messages up to which the display is notified of each change individually.
		/// </summary>
		const int COLLECTION_INTERVAL_MS = 200;

		// The page content is backed by a binding list so that the message log is filled and trimmed without
		// resetting the display - the entire list must not be rebuilt hundreds of times per second.
		static readonly BindingList<QueryToolTraceRecord> _messages = new BindingList<QueryToolTraceRecord>();

		/// <summary>
		/// This count is not synchronized. Register and deregister are expected on a single thread.
		/// </summary>
		static int _paneRegistrationCount;

		/// <summary>
		/// Messages of the runs against the connection.
		/// </summary>
		public static BindingList<QueryToolTraceRecord> Messages => _messages;

		/// <summary>
		/// Whether Trace Context instances are currently being collected.
		/// </summary>
		public static bool IsCollecting => DraritixTrace.IsCollectingTraceContexts;

		/// <summary>
		/// Activates or deactivates Trace Context collection.
		/// </summary>
		/// <param name="collecting">Whether to collect.</param>
		public static void SetCollecting(bool collecting)
		{
			if (collecting)
			{
				// Starts collection with a ring of 25,000 entries. Entries that overflow the ring
				// before the next take are reported as dropped.
				DraritixTrace.StartCollectingTraceContexts(TraceContextRingSize);
			}
			else
			{
				DraritixTrace.StopCollectingTraceContexts();
			}
		}

		/// <summary>
		/// Takes the collected entries and makes them available to the GUI.
		/// </summary>
		/// <param name="owner">Database state; needed to provide the messages for the dropped entries.</param>
		/// <param name="executionOptions">Execution options.</param>
		/// <returns>Number of newly added records (excluding any marker for dropped entries).</returns>
		public static int AddMessagesWritten(GlobalState owner, ExecutionOptions executionOptions)
		{
			// Taking the entries empties the collected buffer, so each entry reaches this list
			// only once.
			var tail = DraritixTrace.TakeCollectedTraceContexts(out var droppedCount);

			// Nothing new and nothing dropped means no list change is raised.
			if (tail.Count == 0 && droppedCount == 0)
			{
				return 0;
			}

			// Carrying out changes a list-item at a time is not an issue with a single statement, but is one
			// with batches carrying multiple statements: thousands of messages are appended several times per
			// second. Thus except for ignorable amounts of messages, the page is reset after the trim.
			var largeNumberOfMessages = tail.Count > COLLECTION_INTERVAL_MS;

			// With more than 200 new entries, per-item notifications are switched off for the
			// whole batch. One reset is raised at the end instead.
			_messages.RaiseListChangedEvents = !largeNumberOfMessages;

			try
			{
				// The dropped-messages marker is placed before the new entries, since those
				// entries were lost before them.
				if (droppedCount > 0)
				{
					_messages.Add(QueryToolTraceRecord.ForDroppedMessages(owner, executionOptions, droppedCount));
				}

				foreach (var traceContext in tail)
				{
					_messages.Add(new QueryToolTraceRecord(traceContext));
				}

				// Removes the oldest entries first, keeping at most 100,000. Each removal at index
				// 0 shifts the whole list, so a large overflow costs quadratic time.
				while (_messages.Count > MAX_MESSAGES_SHOWN)
				{
					_messages.RemoveAt(0);
				}
			}
			finally
			{
				// The finally block turns notifications back on even if a conversion throws.
				// Without it, the page would stop updating for good.
				if (largeNumberOfMessages)
				{
					_messages.RaiseListChangedEvents = true;
					_messages.ResetBindings();
				}
			}

			// The return value counts only the converted entries, never the marker.
			return tail.Count;
		}

		/// <summary>
		/// Clears all collected messages for display.
		/// </summary>
		public static void Clear()
		{
			_messages.Clear();
		}

		/// <summary>
		/// Registers a page instance.
		/// </summary>
		public static void RegisterPane()
		{
			_paneRegistrationCount++;
		}

		/// <summary>
		/// Deregisters a page instance; deregistering the last one stops trace collection and clears the messages.
		/// </summary>
		public static void DeregisterPane()
		{
			// The counter never goes below zero, so extra deregistrations do nothing.
			if (_paneRegistrationCount > 0)
			{
				_paneRegistrationCount--;
			}

			// Any call made while the count is zero stops collection and clears the list. This
			// includes a call made before any page registered.
			if (_paneRegistrationCount == 0)
			{
				SetCollecting(false);
				Clear();
			}
		}
	}
}
