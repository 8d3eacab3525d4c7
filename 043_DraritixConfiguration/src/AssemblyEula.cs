using System;

namespace Draritix.Configuration
{
    /// <summary>
    /// EULA attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public class AssemblyEula : Attribute
    {
        /// <summary>
        /// The EULA text.
        /// </summary>
        string _eula;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="eula">The EULA text.</param>
        public AssemblyEula(string eula)
        {
            // The text is stored as given, with no check for null or empty.
            Eula = eula;
        }

        /// <summary>
        /// Read-only outside the class, so the text is fixed once the attribute is applied;
        /// AllowMultiple = false means an assembly carries at most one agreement.
        /// </summary>
        public string Eula
        {
            get { return _eula; }
            private set
            {
                _eula = value;
            }
        }
    }
}
