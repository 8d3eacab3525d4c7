/*
 * Loads an assembly from a file path through an object that can be called across application
 * domains.
 */
using System;
using System.Reflection;

namespace Draritix.Optimizer
{
    class ProxyDomain : MarshalByRefObject
    {
        public Assembly GetAssembly(string assemblyPath)
        {
            try
            {
                return Assembly.LoadFrom(assemblyPath);
            }
            catch (Exception e)
            {
                // Any load failure is rethrown with the default message, keeping the original as
                // inner exception.
                throw new InvalidOperationException(null, e);
            }
        }
    }
}
