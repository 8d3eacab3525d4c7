using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Gebruikers waarbinnen licentie geldig is.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyWindowsUsers : Attribute
    {
        /// <summary>
        /// Gebruikers waarbinnen licentie geldig is.
        /// </summary>
        public string WindowsUsers { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyWindowsUsers"/> type.
        /// </summary>
        /// <param name="windowsUsers">Gebruikers waarbinnen licentie geldig is.</param>
        public AssemblyWindowsUsers(string windowsUsers)
        {
            // One raw string holding the users, with no splitting or validation applied. Because
            // only one instance is allowed per assembly, all users must fit into this value.
            WindowsUsers = windowsUsers;
        }
    }
}
