// Written from its callers in 005, 038, 052 and 053 (no file of the first commit holds it).
namespace Draritix.Deploy.Runtime
{
    /// <summary>
    /// An error of a build, a release or an installation, with its message code and a hint for the user.
    /// </summary>
    public class DeployException : Exception
    {
        public DeployException(SessionState sessionState, string messageCode, string message)
            : this(sessionState, messageCode, message, null, null)
        {
        }

        public DeployException(SessionState sessionState, string messageCode, string message, string hint)
            : this(sessionState, messageCode, message, hint, null)
        {
        }

        public DeployException(SessionState sessionState, string messageCode, string message, Exception innerException)
            : this(sessionState, messageCode, message, null, innerException)
        {
        }

        public DeployException(SessionState sessionState, string messageCode, string message, string hint, Exception innerException)
            : base(message, innerException)
        {
            SessionState = sessionState;
            MessageCode = messageCode;
            Hint = hint;
            Data["MessageCode"] = messageCode;
        }

        public SessionState SessionState { get; }

        public string MessageCode { get; }

        public string Hint { get; }

        public override string ToString() => $"{MessageCode}: {base.ToString()}";
    }
}
