using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Basics
{
	/// <summary>
	/// Holds the code shared by the state helpers.
	/// </summary>
	public static class StateHelperBase
	{
		/// <summary>
		/// Raises an error explaining that the state of the session could not be accessed.
		/// </summary>
		[DoesNotReturn]
		public static void RaiseSessionStateUnavailableError(
			GlobalState owner,
			ExecutionOptions executionOptions,
			string originMessageCode)
		{
			var result = new DraritixSystemException(
				owner,
				executionOptions,
				"itgenshr062",
				"This application uses multiple sessions but the session state is missing.",
				null,
				null,
				originMessageCode);

			// The thread, pool and task facts are attached to help tell where the flow lost its
			// session.
			result.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-state-helper-origin-message-code", originMessageCode);
			result.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-state-helper-managed-thread-id", Environment.CurrentManagedThreadId);
			result.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-state-helper-is-thread-pool-thread", Thread.CurrentThread.IsThreadPoolThread);
			result.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-state-helper-task-id", Task.CurrentId);

			// The method always throws, which is what DoesNotReturn promises to callers.
			throw result;
		}

		/// <summary>
		/// Raises an error explaining that the session the current work was started for has ended.
		/// </summary>
		[DoesNotReturn]
		public static void RaiseSessionEndedError(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SessionTicket ticket,
			string originMessageCode)
		{
			var result = new DraritixSystemException(
				owner,
				executionOptions,
				"itgenshr115",
				$"The session '{ticket.SessionId}' this work was started for has ended.",
				null,
				null,
				originMessageCode);

			result.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-state-helper-origin-message-code", originMessageCode);
			// The unique id identifies the ended session beyond its reusable session id.
			result.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-state-helper-session-uid", ticket.SessionUid);

			throw result;
		}

		/// <summary>
		/// Whether the exception chain is the session state being unavailable or the session
		/// being gone.
		/// </summary>
		public static bool IsSessionStateGone(
			Exception ex)
		{
			// The whole inner exception chain is checked, so wrapped errors are recognised too.
			for (var current = ex; current != null; current = current.InnerException)
			{
				// This matches the two message codes raised above.
				if (current is ValidationException { MessageCode: "itgenshr062" or "itgenshr115" })
				{
					return true;
				}

				// A disposed HttpContext also counts as a session that is gone. The text match
				// ignores case.
				if (current is ObjectDisposedException && current.Message.IndexOf("HttpContext", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					return true;
				}
			}

			return false;
		}
	}
}
