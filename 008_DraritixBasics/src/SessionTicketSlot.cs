namespace Draritix.Basics
{
	/// <summary>
	/// Describes the ticket of a unit of work.
	/// </summary>
	public sealed class SessionTicketSlot
	{
		/// <summary>
		/// The ticket of the work.
		/// </summary>
		private SessionTicket ticket;

		/// <summary>
		/// Whether work in this scope is allowed to run without a ticket.
		/// </summary>
		private volatile bool isTicketAllowed;

		/// <summary>
		/// Whether this is server work started without a session.
		/// </summary>
		private readonly bool isProcessWork;

		internal SessionTicketSlot(
			SessionTicket ticket,
			bool isProcessWork = false,
			bool ticketAllowed = true)
		{
			this.ticket = ticket;
			this.isProcessWork = isProcessWork;
			// After construction, AllowTicket can only switch this flag from false to true. It is
			// volatile so that other threads see the change.
			this.isTicketAllowed = ticketAllowed;
		}

		/// <summary>
		/// Whether work in this scope is allowed to run without a ticket.
		/// </summary>
		public bool IsTicketAllowed => isTicketAllowed;

		/// <summary>
		/// Allows the work in this scope.
		/// </summary>
		public void AllowTicket()
		{
			isTicketAllowed = true;
		}

		/// <summary>
		/// The ticket of the work, null when the work runs without a ticket.
		/// </summary>
		public SessionTicket Ticket => System.Threading.Volatile.Read(ref ticket);

		/// <summary>
		/// Whether this is server work started without a session.
		/// </summary>
		public bool IsProcessWork => isProcessWork;

		/// <summary>
		/// The slot object is shared by every flow that inherited it, so setting a ticket here is
		/// seen by all of them, unlike replacing the AsyncLocal value. Null clears the ticket.
		/// </summary>
		public void Set(
			SessionTicket newTicket)
		{
			System.Threading.Volatile.Write(ref ticket, newTicket);
		}
	}
}
