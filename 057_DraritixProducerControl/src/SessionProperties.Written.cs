using System;

namespace Draritix.Producer
{
    /// <summary>
    /// The properties of the session that the worksheet functions read (written from their callers, UdfGeneric). No
    /// file of the source sets them: SQL is not disabled.
    /// </summary>
    public static class SessionProperties
    {
        /// <summary>
        /// Whether the worksheet functions that run SQL are disabled in this session.
        /// </summary>
        public static readonly Lazy<bool> DisableSql = new Lazy<bool>(() => false);
    }
}
