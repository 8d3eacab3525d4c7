using System;

namespace Discretion2
{
    /// <summary>
    /// Registers a method as row source under a name (<see cref="FunctionRegistry.RowSources"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    internal sealed class ExposedAttribute(string name) : Attribute
    {
        /// <summary>
        /// A method may carry several of these to be registered under several names.
        /// </summary>
        public string Name { get; } = name;

        /// <summary>
        /// When <see langword="true"/>, the name is reported by
        /// <see cref="FunctionRegistry.HasJoinedAfterFunction"/>.
        /// </summary>
        public bool JoinedAfter { get; set; }
    }
}
