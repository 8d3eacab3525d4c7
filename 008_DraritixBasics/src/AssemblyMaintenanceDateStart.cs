using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Maintenance startdatum.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyMaintenanceDateStart : Attribute
    {
        /// <summary>
        /// Maintenance Startdatum.
        /// </summary>
        public DateTime? MaintenanceDateStartUtc { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyMaintenanceDateStart"/> type.
        /// </summary>
        /// <param name="maintenanceDateStartUtc">Maintenance Startdatum.</param>
        public AssemblyMaintenanceDateStart(DateTime? maintenanceDateStartUtc)
        {
            // DateTime? cannot be passed as an attribute argument, so only direct construction
            // reaches this. The Kind of the incoming value is kept, not forced to UTC.
            MaintenanceDateStartUtc = maintenanceDateStartUtc;
        }
    }
}
