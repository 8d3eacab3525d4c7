using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Draritix.Basics
{
    /// <summary>
    /// Debugger view of a lazy value. Reading its members never runs the factory, so inspecting a
    /// value in the debugger does not change its state.
    /// </summary>
    internal sealed class LazyHelpers<T> where T : new()
    {
        private readonly Draritix.Basics.LazyEx<T> _lazy;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:LazyHelpers"/> class that shows
        /// the specified lazy instance in the debugger.
        /// </summary>
        public LazyHelpers(LazyEx<T> k)
        {
            // Keeps a reference to the instance it shows; the value is read live each time.
            _lazy = k;
        }

        /// <summary>
        /// Gets a value indicating whether this instance has been initialized.
        /// </summary>
        /// <value>True if this instance has been initialized; otherwise, false.</value>
        public bool IsValueCreated => _lazy.IsValueCreated;

        /// <summary>
        /// Gets the value of the underlying lazy instance, or the default when it has not been created.
        /// </summary>
        public T Value => _lazy.ValueForDebugDisplay;

        /// <summary>
        /// Gets the <see cref="T:System.Threading.LazyThreadSafetyMode"/> used by the underlying lazy instance.
        /// </summary>
        public LazyThreadSafetyMode? Mode => _lazy.Mode;

        /// <summary>
        /// Gets a value indicating whether the initialization function of the underlying lazy instance has thrown an exception.
        /// </summary>
        public bool IsValueFaulted => _lazy.IsValueFaulted;
    }
}
