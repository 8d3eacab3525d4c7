using System;
using System.Threading;

namespace Draritix.Basics
{
	/// <summary>
	/// Carries the session ticket through the async flow with an AsyncLocal.
	/// </summary>
	public static class SessionScope
	{
		/// <summary>
		/// Ticket of the current work.
		/// </summary>
		public static SessionTicket Current => currentSlot.Value?.Ticket;

		/// <summary>
		/// Mutable slot of the current work, possibly without a ticket.
		/// </summary>
		public static SessionTicketSlot CurrentSlot => currentSlot.Value;

		/// <summary>
		/// Enters the scope of an HTTP request with a slot allowing work without a ticket.
		/// </summary>
		public static IDisposable EnterRequest()
		{
			// The slot starts with no ticket, but work in it is allowed, and a ticket can be set
			// later through the slot.
			return Enter(new SessionTicketSlot(null, false, true));
		}

		/// <summary>
		/// Enters the request scope before the session is returned to the request.
		/// </summary>
		public static IDisposable EnterRequestBeforeAuthentication()
		{
			// Work is not allowed until AllowTicket is called on this slot, once authentication
			// has run.
			return Enter(new SessionTicketSlot(null, false, false));
		}

		/// <summary>
		/// Detaches from the session.
		/// </summary>
		public static IDisposable Detach()
		{
			// A null slot makes both Current and CurrentSlot null, so Capture raises in this
			// scope.
			return Enter((SessionTicketSlot)null);
		}

		/// <summary>
		/// Enters the scope of server work started without a session.
		/// </summary>
		public static IDisposable EnterProcessWork()
		{
			// Marks the slot as process work, which is allowed and has no ticket.
			return Enter(new SessionTicketSlot(null, true, true));
		}

		/// <summary>
		/// Enters the scope of a ticket.
		/// </summary>
		internal static IDisposable Enter(SessionTicket ticket)
		{
			return Enter(new SessionTicketSlot(ticket));
		}

		/// <summary>
		/// Enters the scope of a slot; disposing the result restores the prior slot.
		/// </summary>
		private static IDisposable Enter(SessionTicketSlot slot)
		{
			// An AsyncLocal value set here flows into work started afterwards, but not back to the
			// caller's own flow. The returned object restores the prior slot, so scopes must be
			// disposed in reverse order of entering.
			var prior = currentSlot.Value;

			currentSlot.Value = slot;

			return new Backup(prior);
		}

		/// <summary>
		/// Captures the ticket of the current work or raises an error when the current work
		/// has no ticket, for example because the request was detached or no session is
		/// assigned.
		/// </summary>
		public static SessionTicket Capture(
			GlobalState owner,
			ExecutionOptions executionOptions)
		{
			var result = Current;

			// Capture never returns null; a missing ticket always raises.
			if (result == null)
			{
				StateHelperBase.RaiseSessionStateUnavailableError(owner, executionOptions, "itgenshr114");
			}

			return result;
		}

		/// <summary>
		/// The slot holding the ticket of the current work.
		/// </summary>
		private static readonly AsyncLocal<SessionTicketSlot> currentSlot = new AsyncLocal<SessionTicketSlot>();

		/// <summary>
		/// Restores the previous ticket value when disposed.
		/// </summary>
		private sealed class Backup : IDisposable
		{
			/// <summary>
			/// The value to restore.
			/// </summary>
			private readonly SessionTicketSlot priorSlot;

			public Backup(
				SessionTicketSlot priorSlot)
			{
				this.priorSlot = priorSlot;
			}

			public void Dispose()
			{
				// Disposing writes the prior slot into the flow that calls Dispose, whichever flow
				// that is.
				SessionScope.currentSlot.Value = priorSlot;
			}
		}
	}
}
