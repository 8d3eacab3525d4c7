using System.Collections.Concurrent;

namespace Draritix.Basics;

/// <summary>
/// Registry of the helper services (environment, state, translations and the like) that a program
/// registers at start, so that the basic code can use them without knowing the platform. Each
/// interface has one implementation at a time; a later registration replaces an earlier one. The
/// implementation is created on first use and then shared.
/// </summary>
public static class DependencyInjectionContainer
{
    /// <summary>
    /// Registered implementations by interface.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, Lazy<object>> Registrations = new ConcurrentDictionary<Type, Lazy<object>>();

    /// <summary>
    /// Registers an implementation type for an interface; it is created with its parameterless
    /// constructor.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="registeredBy">Name of the program part registering, for the trace.</param>
    public static DependencyInjectionTry RegisterType<TInterface, TImplementation>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string registeredBy)
        where TImplementation : class, TInterface
    {
        return RegisterType<TInterface, TImplementation>(owner, executionOptions, registeredBy, null);
    }

    /// <summary>
    /// Registers an implementation type for an interface, created by the factory when given.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="registeredBy">Name of the program part registering, for the trace.</param>
    /// <param name="factory">Creates the implementation; null to use its parameterless constructor.</param>
    public static DependencyInjectionTry RegisterType<TInterface, TImplementation>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string registeredBy,
        Func<TImplementation> factory)
        where TImplementation : class, TInterface
    {
        try
        {
            if (factory == null && typeof(TImplementation).GetConstructor(Type.EmptyTypes) == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendic001", $"The helper '{typeof(TImplementation).FullName}' for '{typeof(TInterface).FullName}' has no parameterless constructor and no factory is given.");
            }

            Func<object> create = factory != null
                ? () => factory()
                : () => Activator.CreateInstance(typeof(TImplementation));

            Registrations[typeof(TInterface)] = new Lazy<object>(create, LazyThreadSafetyMode.ExecutionAndPublication);

            DraritixTrace.WriteLine(owner, executionOptions, $"Registered '{typeof(TImplementation).FullName}' for '{typeof(TInterface).FullName}' by '{registeredBy}'.", "itgendic002", LoggingLevel.Debug);

            return new DependencyInjectionTry(true, null);
        }
        catch (Exception exception)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Could not register '{typeof(TImplementation).FullName}' for '{typeof(TInterface).FullName}' by '{registeredBy}': {exception.Message}", "itgendic003", LoggingLevel.Error);

            return new DependencyInjectionTry(false, exception);
        }
    }

    /// <summary>
    /// Whether an implementation is registered for the interface.
    /// </summary>
    public static bool IsResolved<TInterface>()
    {
        return Registrations.ContainsKey(typeof(TInterface));
    }

    /// <summary>
    /// Gets the implementation registered for the interface.
    /// </summary>
    /// <exception cref="DraritixSystemException">When no implementation is registered.</exception>
    public static TInterface Resolve<TInterface>(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (!Registrations.TryGetValue(typeof(TInterface), out Lazy<object> registration))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendic004", $"No helper is registered for '{typeof(TInterface).FullName}'. The program must register it at start.");
        }

        return (TInterface)registration.Value;
    }
}
