using System;

namespace Draritix.Configuration
{
    /// <summary>
    /// EULA attribute for trial use.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public class AssemblyEulaTrial : Attribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="eula">The EULA text for trial use.</param>
        public AssemblyEulaTrial(string eula)
        {
            EulaTrial = eula;
        }

        /// <summary>
        /// The EULA text for trial use.
        /// </summary>
        public string EulaTrial { get; private set; }
    }
}
