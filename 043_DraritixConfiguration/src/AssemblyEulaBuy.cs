using System;

namespace Draritix.Configuration
{
    /// <summary>
    /// EULA attribute for bought use.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public class AssemblyEulaBuy : Attribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="eula">The EULA text for bought use.</param>
        public AssemblyEulaBuy(string eula)
        {
            EulaBuy = eula;
        }

        /// <summary>
        /// The EULA text for bought use.
        /// </summary>
        public string EulaBuy { get; private set; }
    }
}
