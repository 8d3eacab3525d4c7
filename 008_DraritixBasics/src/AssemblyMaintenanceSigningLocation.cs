using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Maintenance ondertekeningsplaats.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyMaintenanceSigningLocation : Attribute
    {
        /// <summary>
        /// Ondertekeningsplaats.
        /// </summary>
        public string MaintenanceSigningLocation { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyMaintenanceSigningLocation"/> type.
        /// </summary>
        /// <param name="maintenanceSigningLocation">Maintenance ondertekeningsplaats.</param>
        public AssemblyMaintenanceSigningLocation(string maintenanceSigningLocation)
        {
            // Stored unchanged, and separate from the licence signing location. Only one
            // maintenance signing location is allowed per assembly.
            MaintenanceSigningLocation = maintenanceSigningLocation;
        }
    }
}
