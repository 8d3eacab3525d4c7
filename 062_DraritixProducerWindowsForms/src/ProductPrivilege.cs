using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The functions of the products whose privilege the screens check: the Producer's runtime.
    /// </summary>
    public static class ProductPrivilege
    {
        public const string IdentifierProducerRuntime = KnownFunctions.fenladex_producer_runtime;
    }

    /// <summary>
    /// The translations of the repository once there is a connection to it; null before.
    /// </summary>
    public static class TranslationHelper
    {
        public static Draritix.Producer.Data.Translations Translations => Draritix.Producer.Data.DataContext.Current?.Translations;
    }

    /// <summary>
    /// The conversion of the values that Windows Management Instrumentation gives.
    /// </summary>
    public static class WmiUtility
    {
        /// <summary>
        /// The time of a DMTF date text (such as 20240101120000.000000+060); null when there is none.
        /// </summary>
        public static System.DateTime? ConvertDmtfDateTimeToDateTime(GlobalState owner, ExecutionOptions executionOptions, Draritix.Data.ConnectionManager connectionManager, string dmtfDateTime)
        {
            return string.IsNullOrEmpty(dmtfDateTime) ? (System.DateTime?)null : System.Management.ManagementDateTimeConverter.ToDateTime(dmtfDateTime);
        }
    }
}
