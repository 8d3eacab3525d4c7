namespace Draritix.Data.Providers.Odoo.JsonRpc
{
    /// <summary>
    ///  A collection of services offered by the Odoo Json-Rpc API.
    /// </summary>
    public static class Services
    {
        /// <summary>
        /// Service exposing CRUD methods, and method call on objects.
        /// </summary>
        public const string Object = "object";

        /// <summary>
        /// Service to connect to a database.
        /// </summary>
        public const string Common = "common";
    }
}
