using System;

namespace Draritix.Configuration
{
    /// <summary>
    /// EULA attribute for free use.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public class AssemblyEulaFree : Attribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="eula">The EULA text for free use.</param>
        public AssemblyEulaFree(string eula)
        {
            EulaFree = eula;
        }

        /// <summary>
        /// The EULA text for free use.
        /// </summary>
        public string EulaFree { get; private set; }
    }
}
