using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Dagtarief tailormade consulting in EUR.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyMaintenanceDailyRateTcEur : Attribute
    {
        /// <summary>
        /// Dagtarief tailormade consulting in EUR.
        /// </summary>
        public decimal? MaintenanceDailyRateTcEur { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyMaintenanceDailyRateTcEur"/> type.
        /// </summary>
        /// <param name="maintenanceDailyRateTcEur">Dagtarief tailormade consulting in EUR.</param>
        public AssemblyMaintenanceDailyRateTcEur(decimal? maintenanceDailyRateTcEur)
        {
            // Neither decimal nor a nullable type is allowed as an attribute argument, so applying
            // this in attribute syntax does not compile. Direct construction stores the value,
            // null included.
            MaintenanceDailyRateTcEur = maintenanceDailyRateTcEur;
        }
    }
}
