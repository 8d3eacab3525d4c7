using System;

namespace Draritix.Basics
{
	/// <summary>
	/// Identifies the session on behalf of which work runs.
	/// </summary>
	/// <remarks>
	/// The ticket lives in SessionScope and travels with the async flow.
	/// </remarks>
	public sealed class SessionTicket
	{
		/// <summary>
		/// Whether this is a frontend or a query session.
		/// </summary>
		private readonly SessionTicketKind kind;

		/// <summary>
		/// The session id.
		/// </summary>
		private readonly string sessionId;

		/// <summary>
		/// The unique session id.
		/// </summary>
		private readonly Guid sessionUid;

		/// <summary>
		/// Frontend user name, available when the scope comes from a frontend session.
		/// </summary>
		private readonly string frontendUserName;

		public SessionTicket(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SessionTicketKind kind,
			string sessionId,
			Guid sessionUid,
			string frontendUserName)
		{
			// Every ticket always carries a non-empty session id and a non-empty unique id. The
			// frontend user name may be null.
			if (string.IsNullOrEmpty(sessionId))
			{
				throw new DraritixSystemException(owner, executionOptions, "itgenshr112", "Missing session ID.");
			}

			if (sessionUid == Guid.Empty)
			{
				// The session id is passed along so the error shows which session lacked its
				// unique id.
				throw new DraritixSystemException(owner, executionOptions, "itgenshr113", "Missing session unique ID.", null, null, sessionId);
			}

			this.kind = kind;
			this.sessionId = sessionId;
			this.sessionUid = sessionUid;
			this.frontendUserName = frontendUserName;
		}

		/// <summary>
		/// Kind of session.
		/// </summary>
		public SessionTicketKind Kind => kind;

		/// <summary>
		/// Session identifier of the session to use.
		/// </summary>
		public string SessionId => sessionId;

		/// <summary>
		/// Unique session identifier.
		/// </summary>
		public Guid SessionUid => sessionUid;

		/// <summary>
		/// Frontend user name from the frontend session, when this scope was entered from a frontend session.
		/// </summary>
		public string FrontendUserName => frontendUserName;

		/// <summary>
		/// Enters the scope.
		/// </summary>
		public IDisposable Enter()
		{
			// Disposing the result restores the slot that was current before.
			return SessionScope.Enter(this);
		}

		public override string ToString()
		{
			// Example: "Frontend 42 (a guid)". The frontend user name is left out of this text.
			return $"{Kind} {SessionId} ({SessionUid})";
		}
	}
}
