namespace Draritix.Data {
    /// <summary>
    /// Authentication mode for the unified data provider.
    /// </summary>
    public enum AuthenticationMode
    {
        /// <summary>
        /// Back-end controlled.
        /// </summary>
        Default = 0, 
        /// <summary>
        /// Application user credentials used for single authentication, like OAuth.
        /// </summary>
        Application = 1,
        /// <summary>
        /// Database or end user credentials used for single authentication in addition to non-functional application credentials.
        /// </summary>
        Database = 2
    }
}
