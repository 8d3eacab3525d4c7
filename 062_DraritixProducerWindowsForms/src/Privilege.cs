using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The functions whose privilege the screens check: executing a query, the global module parameters, and the details
    /// of the entities that the screens implement.
    /// </summary>
    public static class Privilege
    {
        public const string ExecuteQuery = KnownFunctions.fenladex_querytool_execute;

        public const string GlobalModuleParameterDetails = KnownFunctions.fenladex_module_parameter_details;

        /// <summary>
        /// The details functions of the entities.
        /// </summary>
        public static class ImplementedEntity
        {
            public const string View = KnownFunctions.fenladex_view_details;

            public const string WsCache = KnownFunctions.fenladex_ws_cache_details;
        }
    }
}
