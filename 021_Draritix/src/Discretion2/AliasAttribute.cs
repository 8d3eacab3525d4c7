using System;

namespace Discretion2
{
    /// <summary>
    /// Registers a method as column function under a name and an alias
    /// (<see cref="FunctionRegistry.RowColumnFunctions"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    internal sealed class AliasAttribute(string name, string alias) : Attribute
    {
        /// <summary>
        /// Several methods may share a Name; each adds its (alias, function) pair to that name's
        /// list.
        /// </summary>
        public string Name { get; } = name;

        public string Alias { get; } = alias;
    }
}
