using System;
using Infragistics;
using System.Windows.Threading;
using System.Collections.Generic;

namespace Infragistics.Controls
{
	/// <summary>
	/// Runs work on the given dispatcher and pools DispatcherTimers for delayed calls; the two
	/// lists stay index-aligned under _timersLock.
	/// </summary>
	internal class WPFExecutionContext : Infragistics.IExecutionContext
	{
		private Dispatcher _dispatcher;
		private DateTime _startTime;
		private List<DispatcherTimer> _timers = new List<DispatcherTimer>();
		private List<bool> _inUse = new List<bool>();
		private object _timersLock = new object();

		public WPFExecutionContext(Dispatcher dispatcher)
		{
			this._dispatcher = dispatcher;
			// Base for GetCurrentRelativeTime.
			this._startTime = DateTime.Now;
		}

		public void Execute(ExecutionContextExecuteCallback handler)
		{
			this._dispatcher.BeginInvoke(handler, DispatcherPriority.Normal);
		}

		public void ExecuteDelayed(ExecutionContextExecuteCallback callback, int delayMilliseconds)
		{
			DispatcherTimer timer = null;
			lock (_timersLock)
			{
				// look for a timer we could reuse
				for (int i = 0; i < this._inUse.Count; i++)
				{
					if (!this._inUse[i])
					{
						this._inUse[i] = true;
						timer = this._timers[i];
						break;
					}
				}

				// if we couldn't find one, create a new one
				if (timer == null)
				{
					// New timers run at Render priority and are marked busy before the lock is
					// released.
					timer = new DispatcherTimer(DispatcherPriority.Render, this._dispatcher);
					this._inUse.Add(true);
					this._timers.Add(timer);
				}
			}
			// set the interval
			timer.Interval = TimeSpan.FromMilliseconds((long)delayMilliseconds);

			EventHandler tickMethod = null;

			// register for the Tick event
			tickMethod = (o, e) =>
			{
				DispatcherTimer t = (DispatcherTimer)o;
				bool wasStopped = false;
				if (!t.IsEnabled)
				{
					// if a timer is stopping, and then starting immediatly, it won't unregister from the Tick event
					// so detect whether it had to stop and swallow the tick
					wasStopped = true;
				}

				// unregister
				t.Tick -= tickMethod;

				// stop timer
				t.Stop();

				// free up the timer
				lock (_timersLock)
				{
					for (int i = 0; i < this._inUse.Count; i++)
					{
						if (this._timers[i] == t)
						{
							this._inUse[i] = false;
							break;
						}
					}
				}

				// swallow the event if the timer had to stop
				if (!wasStopped)
					callback();
			};
			timer.Tick += tickMethod;

			// start the timer
			timer.Start();
		}

		public void EnqueueAction(ExecutionContextExecuteCallback callback)
		{
			this._dispatcher.BeginInvoke(callback, DispatcherPriority.Normal);
		}

		public void EnqueueAnimationAction(ExecutionContextExecuteCallback callback)
		{
			this._dispatcher.BeginInvoke(callback, DispatcherPriority.Render);
		}

		/// <summary>
		/// Milliseconds since construction, rounded; the wall clock is used, so changing the system
		/// time shifts it.
		/// </summary>
		public long GetCurrentRelativeTime()
		{
			return (long)Math.Round(
				(DateTime.Now - this._startTime).TotalMilliseconds
				);
		}
	}
}
