namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// States where the connection definition originates from.
    /// </summary>
    public enum ConnectionFieldSource
    {
        /// <summary>
        /// Connection provided by the plugin.
        /// </summary>
        Native,

        /// <summary>
        /// Connection provided by an attribute definition by the application.
        /// </summary>
        Attribute,

        /// <summary>
        /// Connection specified by application in code.
        /// </summary>
        Other
    }
}
