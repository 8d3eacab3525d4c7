using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Draritix.Basics
{
    /// <summary>
    /// Lazy initialization where the value factory is passed <code>GlobalState</code> and <code>ExecutionOptions</code>.
    /// </summary>
    /// <remarks>
    /// Provides support for lazy initialization.
    /// 
    /// 
    /// <list type="bullet">
    /// <item>
    /// <description>
    /// This type is thread safe, meaning that it can used on mutliple thread concurrently,
    /// though depending for the <see cref="T:System.Threading.LazyThreadSafetyMode">LazyThreadSafetyMode</see>
    /// The lazy instance will behave differently when there are multiple concurrent accesses of
    /// <see cref="GetValue"/> and/or an exception is thrown during initialization or
    /// during the activation of the underlying type. The default <see cref="T:System.Threading.LazyThreadSafetyMode">Mode</see>
    /// is <see cref="System.Threading.LazyThreadSafetyMode.ExecutionAndPublication">System.Threading.LazyThreadSafetyMode.ExecutionAndPublication</see>,
    /// which means concurrent access are serialized (such that the factory method is invoked only once)
    /// and exception caching is enabled.
    /// </description>
    /// </item>
    /// <item>
    /// <description>
    /// Instance members of this type are not guaranteed to be thread safe.
    /// </description>
    /// </item>
    /// </list>
    /// </remarks>
    [DebuggerTypeProxy(typeof(LazyHelpers<>))]
    [DebuggerDisplay("ThreadSafetyMode = {Mode}, IsValueCreated = {IsValueCreated}, IsValueFaulted = {IsValueFaulted}, Value = {ValueForDebugDisplay}")]
    public class LazyEx<T>
    {
        // _state, a volatile reference, is set to null after _wrapper.Value has been set. Only _state should be
        // checked to determine if the value has been created.
        // If the value factory throws an exception, the exception is cached in _state.
        private volatile LazyState _state;
        /// <summary>
        /// Cleared when a factory run starts, so a nested call during that run finds null and
        /// throws instead of running the factory again.
        /// </summary>
        private System.Func<GlobalState, Draritix.Basics.ExecutionOptions, T> _factory;

        /// <summary>
        /// Only meaningful once _state is null; reads before that see the default of T.
        /// </summary>
        private LazyWrapper _wrapper;

        private static T CreateDefault()
        {
            return LazyState.CreateViaDefaultConstructor<T>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:LazyEx{T}"/> class. 
        /// that uses the default constructor of T for value creation when the lazily initialized value is first accessed. 
        /// The instance will be thread safe and will use <see cref="System.Threading.LazyThreadSafetyMode.ExecutionAndPublication">System.Threading.LazyThreadSafetyMode.ExecutionAndPublication</see> as 
        /// ther thread safety mode.
        /// </summary>
        public LazyEx()
            : this(null, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:LazyEx{T}"/> class. 
        /// that uses a preinitialized specified value. The instance will behave as if the value factory
        /// specified returns the specified value. i.e. <see cref="GetValue"/> for this instance will 
        /// return the given value.
        /// </summary>
        /// <param name="value">The preinitialized <typeparamref name="T"/>.</param> for this instance.
        public LazyEx(T value)
        {
            // With no state object, _state stays null, so the value counts as already created and
            // no factory ever runs.
            _wrapper.Value = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:LazyEx{T}"/> class. 
        /// that uses the specified initialization function. The instance will be thread safe and will 
        /// use <see cref="System.Threading.LazyThreadSafetyMode.ExecutionAndPublication">System.Threading.LazyThreadSafetyMode.ExecutionAndPublication</see> as the thread safety mode.
        /// </summary>
        /// <param name="valueFactory">The delegate that is invoked to produce the lazily initialized value when
        /// it is needed.
        /// </param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="valueFactory"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        public LazyEx(System.Func<GlobalState, ExecutionOptions, T> valueFactory)
            : this(valueFactory, LazyThreadSafetyMode.ExecutionAndPublication, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:LazyEx{T}"/> class. that 
        /// uses the default constructor of T for creation of the value 
        /// when the lazily initialized value is first accessed. 
        /// </summary>
        /// <param name="isThreadSafe">true to make this instance usable concurrently by multiple threads; 
        /// false to make the instance usable by only one thread at a time.
        /// </param>
        public LazyEx(bool isThreadSafe)
            : this(null, LazyState.GetMode(isThreadSafe), true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:LazyEx{T}"/> class. that 
        /// uses the default constructor of T for creation of the value when the lazily initialized value is first accessed using the specified
        /// thread-safety mode.
        /// </summary>
        /// <param name="mode">One of the enumeration values that specifies the thread safety mode.
        /// </param>
        public LazyEx(LazyThreadSafetyMode mode)
            : this(null, mode, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:LazyEx{T}"/> class. that uses the specified initialization function and selection of thread safety mode.
        /// </summary>
        /// <param name="valueFactory">The delegate that is invoked to produce the lazily initialized value when it is needed.
        /// </param>
        /// <param name="isThreadSafe">true to make this instance usable concurrently by multiple threads; false to make the instance usable by only one thread at a time.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="valueFactory"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        public LazyEx(System.Func<GlobalState, ExecutionOptions, T> valueFactory, bool isThreadSafe)
            : this(valueFactory, LazyState.GetMode(isThreadSafe), false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:LazyEx{T}"/> class. that uses the specified initialization function and selection of thread safety mode.
        /// </summary>
        /// <param name="valueFactory">The delegate that is invoked to produce the lazily initialized value when it is needed.</param>
        /// <param name="mode">One of the enumeration values that specifies the thread safety mode.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="valueFactory"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        public LazyEx(System.Func<GlobalState, ExecutionOptions, T> valueFactory, LazyThreadSafetyMode mode)
            : this(valueFactory, mode, false)
        {
        }

        private LazyEx(System.Func<GlobalState, ExecutionOptions, T> valueFactory, LazyThreadSafetyMode mode, bool useDefaultConstructor)
        {
            // A factory is required unless the default constructor of T is used.
            if (!useDefaultConstructor)
                System.ArgumentNullException.ThrowIfNull(valueFactory);
            _factory = valueFactory;
            // A non-null state marks the value as not yet created and records which creation path
            // applies.
            _state = LazyState.CreateState(mode, useDefaultConstructor);
        }

        private void ViaDefaultConstructor()
        {
            _wrapper.Value = CreateDefault();
            // Setting _state to null after the value is written is the publication step; readers
            // check only _state, so this order must stay.
            _state = null;
        }

        private void ViaFactory(
            Draritix.Basics.GlobalState? owner
          , ExecutionOptions? executionOptions
          , LazyThreadSafetyMode mode
          )
        {
            try
            {
                var valueFactory = _factory ?? throw new System.InvalidOperationException("SR.Lazy_Value_RecursiveCallsToValue");
                // Cleared before the call so a recursive access during the factory throws rather
                // than recursing.
                _factory = null;
                _wrapper.Value = valueFactory(owner, executionOptions);
                _state = null;
            }
            catch (System.Exception exception)
            {
                // The exception is cached in the state, so later accesses rethrow it and the
                // factory is not run again.
                _state = new LazyState(mode, exception);
                throw;
            }
        }

        private void ExecutionAndPublication(
            Draritix.Basics.GlobalState owner
          , ExecutionOptions? executionOptions
            , LazyState state
            , bool useDefaultConstructor
          )
        {
            // Locks on the state object itself, so only one thread creates the value.
            lock (state)
            {
                // Checked again under the lock: a thread that waited finds the state already
                // replaced and simply reads the result.
                if (ReferenceEquals(_state, state))
                {
                    if (useDefaultConstructor)
                        ViaDefaultConstructor();
                    else
                        ViaFactory(owner, executionOptions, LazyThreadSafetyMode.ExecutionAndPublication);
                }
            }
        }

        private void PublishValue(LazyState state, T value)
        {
            // Only the thread that swaps its own state for the sentinel publishes; others drop
            // their value, so all callers see a single value.
            if (Interlocked.CompareExchange(ref _state, LazyState.PublicationOnlySentinel, state) == state)
            {
                // The factory is dropped only by the winner, after it has won the swap.
                _factory = null;
                _wrapper.Value = value;
                _state = null;
            }
        }
        private void PublicationOnlyViaConstructor(LazyState state)
        {
            PublishValue(state, CreateDefault());
        }
        private void PublicationOnlyViaFactory(
            Draritix.Basics.GlobalState owner
          , ExecutionOptions? executionOptions
            , LazyState state
          )
        {
            // Another thread has already claimed the factory, so this one waits for that result
            // instead of computing its own.
            var factory = _factory;
            // if we are a race loser, go spin
            if (factory == null)
            {
                WaitForPublication();
            }
            else
            {
                // The second part of this race to execute the factory
                var value = factory(
                      owner
                    , executionOptions
                    );

                PublishValue(state, value);
            }

        }

        private void WaitForPublication()
        {
            var spinWait = new System.Threading.SpinWait();
            // Spins until the winner sets _state to null.
            while (_state != null)
            {
                spinWait.SpinOnce();
            }
        }

        private T CreateValue(Draritix.Basics.GlobalState owner, ExecutionOptions? executionOptions)
        {
            // Read once so every branch below works with the same state object.
            var state = _state;
            if (state != null)
            {
                switch (state.State)
                {
                    case LazyStateKind.NoneViaConstructor:
                        ViaDefaultConstructor();
                        break;
                    case LazyStateKind.NoneViaFactory:
                        ViaFactory(owner, executionOptions, LazyThreadSafetyMode.None);
                        break;
                    case LazyStateKind.PublicationOnlyViaConstructor:
                        PublicationOnlyViaConstructor(state);
                        break;
                    case LazyStateKind.PublicationOnlyViaFactory:
                        PublicationOnlyViaFactory(owner, executionOptions, state);
                        break;
                    case LazyStateKind.PublicationOnlyWait:
                        WaitForPublication();
                        break;
                    case LazyStateKind.ExecutionAndPublicationViaConstructor:
                        ExecutionAndPublication(owner, executionOptions, state, true);
                        break;
                    case LazyStateKind.ExecutionAndPublicationViaFactory:
                        ExecutionAndPublication(owner, executionOptions, state, false);
                        break;
                    default:
                        // Any other state holds a cached exception, which is rethrown here.
                        state.ThrowException();
                        break;
                }
            }

            // The value is read only after a creation path has set _state to null.
            return _wrapper.Value;
        }
        /// <summary>
        /// Creates and returns a string representation of the value.
        /// </summary>
        public override string? ToString()
        {
            // The value is never created here; before creation a fixed text is returned.
            return IsValueCreated ? _wrapper.Value?.ToString() : "SR.Lazy_ToString_ValueNotCreated";
        }
        /// <summary>
        /// The value when it has been created, otherwise the default; for use from the debugger.
        /// </summary>
        internal T ValueForDebugDisplay =>
            IsValueCreated
                ? _wrapper.Value 
                : default(T);

        /// <summary>
        /// Gets a value indicating whether this instance has been initialized.
        /// </summary>
        /// <value>True if this instance has been initialized; otherwise, false.</value>
        /// <remarks>Once a <see cref="T:LazyEx{T}"/> has been initialized, it must always
        /// return true.</remarks>
        public bool IsValueCreated => _state == null;

        /// <summary>
        /// Gets the lazily initialized value of the current Lazy{T} instance.
        /// Uses <paramref name="owner"/> and <paramref name="executionOptions"/> constructor if called first time.
        /// </summary>
        /// <returns>The lazily initialized value of the current Lazy{T} instance.</returns>
        /// <exception cref="T:System.InvalidOperationException">
        /// The value factory recursively accesses the value.
        /// </exception>
        public T GetValue(
            Draritix.Basics.GlobalState? owner
          , Draritix.Basics.ExecutionOptions? executionOptions
          )
        {
            // Fast path: once _state is null the value is returned directly, and owner and options
            // are ignored on every later call.
            return _state == null
                ? _wrapper.Value
                : CreateValue(owner, executionOptions);
        }

        /// <summary>
        /// Gets the <see cref="T:LazyThreadSafetyMode"/> used by this instance.
        /// </summary>
        /// <value>One of the <see cref="T:LazyThreadSafetyMode"/> enumeration values that specifies the
        /// thread safety mode of this instance.</value>
        internal LazyThreadSafetyMode? Mode => LazyState.GetModeFromState(_state);
        /// <summary>
        /// Gets a value indicating whether the initialization function has thrown an exception and
        /// the exception was cached.
        /// </summary>
        internal bool IsValueFaulted =>
            LazyState.GetIsValueFaulted(_state);


        private struct LazyWrapper
        {
            public T Value;
        }
    }
}
