using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Maintenance ondertekeningsdatum.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyMaintenanceSigningDate : Attribute
    {
        /// <summary>
        /// Maintenance ondertekeningsdatum.
        /// </summary>
        public DateTime? MaintenanceSigningDateUtc { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyMaintenanceSigningDate"/> type.
        /// </summary>
        /// <param name="maintenanceSigningDateUtc">Maintenance ondertekeningsdatum.</param>
        public AssemblyMaintenanceSigningDate(DateTime? maintenanceSigningDateUtc)
        {
            // Nullable DateTime is not a valid attribute argument type, so only direct
            // construction sets it. Kind is not converted, so the value is trusted to already be
            // UTC.
            MaintenanceSigningDateUtc = maintenanceSigningDateUtc;
        }
    }
}
