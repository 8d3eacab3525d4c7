namespace Draritix.Deploy.Runtime.CustomerService
{
    /// <summary>
    /// List of known events in user messages.
    /// </summary>
    public static class UserMessageEventTypes
    {
        /// <summary>
        /// Event defining the messages shown after the login.
        /// </summary>
        public static readonly string AfterLogon = "afterlogon";

        /// <summary>
        /// Event defining the messages shown at startup.
        /// </summary>
        public static readonly string Startup = "startup";
    }
}
