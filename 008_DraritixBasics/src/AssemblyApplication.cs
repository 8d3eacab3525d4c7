/*
 * Assembly-level attribute, allowed once per assembly, that stores one KnownApplication value
 * given to its constructor.
 */
using System;

namespace Draritix.Basics
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyApplication : Attribute
    {
        private KnownApplication _application;

        public AssemblyApplication(KnownApplication application)
        {
            Application = application;
        }

        public KnownApplication Application
        {
            get => _application;
            // Private setter, so the value is fixed once the constructor runs.
            private set => _application = value;
        }
    }
}
