// Written from its callers in 005, 038, 052 and 053 (no file of the first commit holds it).
namespace Draritix.Deploy.Runtime
{
    /// <summary>
    /// An error of a build, a release or an installation, with its message code and a hint for the user.
    /// </summary>
    public class DeployException : Exception
    {
        public DeployException(SessionState sessionState, string messageCode, string message, Exception innerException)
            : this(sessionState, messageCode, message, null, null, null, innerException)
        {
        }

        /// <param name="hint">What the user can do about it.</param>
        /// <param name="helpLink">Where the user reads more about it.</param>
        /// <param name="reference">The reference of the case, for the support desk.</param>
        public DeployException(SessionState sessionState, string messageCode, string message, string hint = null, string helpLink = null, string reference = null, Exception innerException = null)
            : base(message, innerException)
        {
            SessionState = sessionState;
            MessageCode = messageCode;
            Hint = hint;
            HelpLink = helpLink;
            Reference = reference;
            Data["MessageCode"] = messageCode;
        }

        public SessionState SessionState { get; }

        public string MessageCode { get; }

        public string Hint { get; }

        public string Reference { get; }

        public override string ToString() => $"{MessageCode}: {base.ToString()}";
    }
}
