namespace Draritix.Data.Providers.Odoo.JsonRpc
{
    /// <summary>
    /// A collection of supported operation 'execute_kw'.
    /// </summary>
    public static class Operations
    {
        /// <summary>
        /// Operation allowing method call on Odoo model method.
        /// </summary>
        public const string ExecuteKeyword = "execute_kw";

        /// <summary>
        /// Operation giving specs about Odoo version.
        /// </summary>
        public const string Version = "version";
    }
}
