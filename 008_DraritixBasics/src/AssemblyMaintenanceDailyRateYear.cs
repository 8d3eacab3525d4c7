using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Jaar van de dagtarieven maintenance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyMaintenanceDailyRateYear : Attribute
    {
        /// <summary>
        /// Jaar van de dagtarieven maintenance.
        /// </summary>
        public int? MaintenanceDailyRateYear { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyMaintenanceDailyRateYear"/> type.
        /// </summary>
        /// <param name="maintenanceDailyRateYear">Jaar van de dagtarieven maintenance.</param>
        public AssemblyMaintenanceDailyRateYear(int? maintenanceDailyRateYear)
        {
            // Nullable int is not a permitted attribute argument type, so this cannot be applied
            // in attribute syntax. Null means no year and is stored as is.
            MaintenanceDailyRateYear = maintenanceDailyRateYear;
        }
    }
}
