using Draritix.Basics;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Threading;

namespace Draritix.UniversalSQL.Server.IO.Connection;

	/// <summary>
	/// Mechanism to establish a deadline for connection log-on with <see cref="CancellationTokenSource"/>.
	/// </summary>
	public sealed class LogOnDeadline: IDisposable
	{
		private readonly CancellationTokenSource cts = new();
		private readonly CancellationTokenRegistration registration;
		private          int                           expired;
		private readonly IDisposable?                  pauser;
		private readonly TimeSpan                      timeout;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="owner">Owner state.</param>
		/// <param name="executionOptions">Execution options.</param>
		/// <param name="connection">Connection to add logon deadline to.</param>
		/// <param name="timeout">Maximum duration allowed (may be <see cref="TimeSpan.Zero"/> for no limit).</param>
		public LogOnDeadline(GlobalState owner, ExecutionOptions executionOptions, IServerConnection connection, TimeSpan timeout)
		{
			this.timeout = timeout;
			// Held even without a deadline, so Complete and Dispose still release it.
			pauser = connection.LogOnPlace;

			if (timeout <= TimeSpan.Zero)
			{
				// No deadline requested; caller can rely on explicit Complete/Dispose.
				return;
			}

			// Runs on a timer thread; sets the expired flag before aborting so readers see Expired
			// once the abort starts.
			registration = cts.Token.Register(() =>
			{
				Interlocked.Exchange(ref expired, 1);
				connection.Abort(owner, executionOptions);
			});

			// The timer starts only after the callback is registered, so an early expiry cannot be
			// missed.
			cts.CancelAfter(timeout);
		}

		/// <summary>
		/// Gets the configured timeout.
		/// </summary>
		public TimeSpan Timeout => timeout;

		/// <summary>
		/// Gets whether the deadline expired before logon completed.
		/// </summary>
		public bool Expired => Volatile.Read(ref expired) == 1;

		/// <summary>
		/// Marks the logon as completed and releases the token.
		/// </summary>
		public void Complete()
		{
			// After Unregister returns, a callback that has not yet started will never run; one
			// already running is not awaited.
			registration.Unregister();
			
			pauser?.Dispose();
		}

		/// <summary>
		/// Releases resources.
		/// </summary>
		public void Dispose()
		{
			// Disposing the pauser again after Complete relies on its Dispose tolerating repeated
			// calls.
			pauser?.Dispose();
			registration.Dispose();
			cts.Dispose();
		}
	}
