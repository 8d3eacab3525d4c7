namespace Draritix.Data;

/// <summary>
/// Limits the number of events the writer may write per minute.
/// </summary>
/// <remarks>
/// A fixed-window counter with a maximum quota, suppressed events are counted until
/// the next event records the number of suppressed occurrences from earlier windows.
/// </remarks>
public sealed class SlowStatementRateLimiter
{
	/// <summary>
	/// Windows are whole UTC minutes, not minutes since the first event, so a quota can be used up
	/// at 12:00:59 and granted again at 12:01:00.
	/// </summary>
	private readonly TimeProvider _timeProvider;
	private readonly Func<int> _maximumPerMinute;
	private readonly object _changeLock = new();
	/// <summary>
	/// -1 never equals a real minute index, so the first call always starts a fresh window.
	/// </summary>
	private long _windowIndex = -1;
	private int _writtenInWindow;
	private long _suppressedInWindow;
	private long _suppressedInEarlierWindows;

	/// <summary>
	/// Creates a rate limiter.
	/// </summary>
	public SlowStatementRateLimiter(TimeProvider timeProvider, Func<int> maximumPerMinute)
	{
		_timeProvider = timeProvider;
		_maximumPerMinute = maximumPerMinute;
	}

	/// <summary>
	/// Notes one opportunity to write; returns <c>false</c> if the quota of the minute is used.
	/// </summary>
	public bool TryAcquire()
	{
		lock (_changeLock)
		{
			RollTheWindowWhenDue();
			// The quota is read on every call, so a changed setting applies at once. A quota of
			// zero or less suppresses every event.
			if (_writtenInWindow < _maximumPerMinute())
			{
				_writtenInWindow++;
				return true;
			}

			_suppressedInWindow++;
			return false;
		}
	}

	/// <summary>
	/// Returns the number of suppressed occurrences not yet reported.
	/// </summary>
	/// <remarks>
	/// The event that follows carries the number; a suppressed runaway is counted
	/// instead of flooding the file.
	/// </remarks>
	public long TakeSuppressedOfEarlierWindows()
	{
		lock (_changeLock)
		{
			// Rolling first moves a finished minute's suppressed count into the earlier total. It
			// is then reported even if no acquire happened in the new minute.
			RollTheWindowWhenDue();
			long suppressed = _suppressedInEarlierWindows;
			_suppressedInEarlierWindows = 0;
			return suppressed;
		}
	}

	/// <summary>
	/// Returns this window's written and suppressed occurrence counts, without resetting, for the flush.
	/// </summary>
	public (int Written, long Suppressed, long SuppressedEarlier) GetCounts()
	{
		lock (_changeLock)
		{
			RollTheWindowWhenDue();
			// This also rolls, so a flush just after a minute boundary sees zeros for the current
			// window.
			return (_writtenInWindow, _suppressedInWindow, _suppressedInEarlierWindows);
		}
	}

	private void RollTheWindowWhenDue()
	{
		long windowIndex = _timeProvider.GetUtcNow().UtcTicks / TimeSpan.TicksPerMinute;
		if (windowIndex == _windowIndex)
		{
			return;
		}

		// The new window takes over the suppressed count of the window before.
		_suppressedInEarlierWindows += _suppressedInWindow;
		_suppressedInWindow = 0;
		_writtenInWindow = 0;
		_windowIndex = windowIndex;
	}
}
