using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Data provider.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyDataProvider : Attribute
    {
        /// <summary>
        /// Data provider.
        /// </summary>
        public string DataProvider { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyDataProvider"/> type.
        /// </summary>
        /// <param name="dataProvider">Data provider.</param>
        public AssemblyDataProvider(string dataProvider)
        {
            // Stored verbatim and never checked against any list of providers. Only one data
            // provider may be applied per assembly.
            DataProvider = dataProvider;
        }
    }
}
