using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Maintenance support department.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyMaintenanceSupportDepartment : Attribute
    {
        /// <summary>
        /// Support department.
        /// </summary>
        public string MaintenanceSupportDepartment { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyMaintenanceSupportDepartment"/> type.
        /// </summary>
        /// <param name="maintenanceSupportDepartment">Maintenance support department.</param>
        public AssemblyMaintenanceSupportDepartment(string maintenanceSupportDepartment)
        {
            // Stored as given, with no check on the department. The value is read-only after
            // construction and limited to one instance.
            MaintenanceSupportDepartment = maintenanceSupportDepartment;
        }
    }
}
