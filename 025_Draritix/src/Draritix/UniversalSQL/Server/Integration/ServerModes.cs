namespace Draritix.UniversalSQL.Server.Integration
{
    /// <summary>
    /// Server mode.
    /// </summary>
    public enum ServerModes
    {
        /// <summary>
        /// Demonstration; no file storage.
        /// </summary>
        Demo,

        /// <summary>
        /// Local; no file storage, no centralized monitoring.
        /// </summary>
        Local,

        /// <summary>
        /// Full functionality; file storage, centralized monitoring.
        /// </summary>
        Cloud
    }
}
