using System.Runtime.ExceptionServices;

namespace Draritix.Basics;

/// <summary>
/// State of a <see cref="LazyEx{T}"/> whose value is not created yet: the way to create it, or the
/// exception the creation threw. The instance also serves as the lock of the creation.
/// </summary>
public sealed class LazyState
{
    /// <summary>
    /// State taken by the thread that publishes a value in mode PublicationOnly, so other threads
    /// wait for it.
    /// </summary>
    internal static readonly LazyState PublicationOnlySentinel = new LazyState(LazyStateKind.PublicationOnlyWait);

    private readonly ExceptionDispatchInfo? exceptionDispatch;

    internal LazyState(LazyStateKind kind)
    {
        State = kind;
    }

    /// <summary>
    /// State holding the exception thrown by the factory, rethrown on every later access.
    /// </summary>
    internal LazyState(LazyThreadSafetyMode mode, Exception exception)
    {
        State = mode switch
        {
            LazyThreadSafetyMode.None => LazyStateKind.NoneException,
            LazyThreadSafetyMode.PublicationOnly => LazyStateKind.PublicationOnlyException,
            _ => LazyStateKind.ExecutionAndPublicationException
        };

        exceptionDispatch = ExceptionDispatchInfo.Capture(exception);
    }

    internal LazyStateKind State { get; }

    /// <summary>
    /// Rethrows the cached exception with its original stack trace.
    /// </summary>
    internal void ThrowException()
    {
        exceptionDispatch?.Throw();

        throw new InvalidOperationException($"The lazy value is in state {State} without an exception.");
    }

    /// <summary>
    /// The initial state for a mode and way of creation.
    /// </summary>
    internal static LazyState CreateState(LazyThreadSafetyMode mode, bool useDefaultConstructor)
    {
        return mode switch
        {
            LazyThreadSafetyMode.None => new LazyState(useDefaultConstructor ? LazyStateKind.NoneViaConstructor : LazyStateKind.NoneViaFactory),
            LazyThreadSafetyMode.PublicationOnly => new LazyState(useDefaultConstructor ? LazyStateKind.PublicationOnlyViaConstructor : LazyStateKind.PublicationOnlyViaFactory),
            LazyThreadSafetyMode.ExecutionAndPublication => new LazyState(useDefaultConstructor ? LazyStateKind.ExecutionAndPublicationViaConstructor : LazyStateKind.ExecutionAndPublicationViaFactory),
            _ => throw new ArgumentOutOfRangeException(nameof(mode), mode, "Unknown thread safety mode.")
        };
    }

    /// <summary>
    /// The thread safety mode for a yes/no choice of thread safety.
    /// </summary>
    internal static LazyThreadSafetyMode GetMode(bool isThreadSafe)
    {
        return isThreadSafe ? LazyThreadSafetyMode.ExecutionAndPublication : LazyThreadSafetyMode.None;
    }

    /// <summary>
    /// The thread safety mode of a state; null once the value has been created.
    /// </summary>
    internal static LazyThreadSafetyMode? GetModeFromState(LazyState? state)
    {
        return state?.State switch
        {
            null => null,
            LazyStateKind.NoneViaConstructor or LazyStateKind.NoneViaFactory or LazyStateKind.NoneException => LazyThreadSafetyMode.None,
            LazyStateKind.ExecutionAndPublicationViaConstructor or LazyStateKind.ExecutionAndPublicationViaFactory or LazyStateKind.ExecutionAndPublicationException => LazyThreadSafetyMode.ExecutionAndPublication,
            _ => LazyThreadSafetyMode.PublicationOnly
        };
    }

    /// <summary>
    /// Whether the state holds an exception of the factory.
    /// </summary>
    internal static bool GetIsValueFaulted(LazyState? state)
    {
        return state?.exceptionDispatch != null;
    }

    /// <summary>
    /// A new value through the public parameterless constructor of <typeparamref name="T"/>.
    /// </summary>
    internal static T CreateViaDefaultConstructor<T>()
    {
        try
        {
            return Activator.CreateInstance<T>();
        }
        catch (MissingMethodException exception)
        {
            throw new InvalidOperationException($"Type '{typeof(T)}' has no public parameterless constructor for the lazy value.", exception);
        }
    }
}
