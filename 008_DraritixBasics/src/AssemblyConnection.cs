using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Verbinding.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyConnection : Attribute
    {
        /// <summary>
        /// Verbinding.
        /// </summary>
        public string Connection { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyConnection"/> type.
        /// </summary>
        /// <param name="databaseName">Naam van de database.</param>
        public AssemblyConnection(string databaseName)
        {
            // The parameter is called databaseName, but its value ends up in Connection,
            // unchanged. Readers should use the property name.
            Connection = databaseName;
        }
    }
}
