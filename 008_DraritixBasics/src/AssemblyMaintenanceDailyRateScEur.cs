using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Dagtarief standard consulting in EUR.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyMaintenanceDailyRateScEur : Attribute
    {
        /// <summary>
        /// Dagtarief standard consulting in EUR.
        /// </summary>
        public decimal? MaintenanceDailyRateScEur { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyMaintenanceDailyRateScEur"/> type.
        /// </summary>
        /// <param name="maintenanceDailyRateScEur">Dagtarief standard consulting in EUR.</param>
        public AssemblyMaintenanceDailyRateScEur(decimal? maintenanceDailyRateScEur)
        {
            // decimal? is not a valid attribute parameter type, so this constructor cannot be used
            // in [assembly: ...] syntax. It is reachable only by constructing the object directly.
            MaintenanceDailyRateScEur = maintenanceDailyRateScEur;
        }
    }
}
