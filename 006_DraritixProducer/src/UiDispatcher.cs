using System;

namespace Draritix.Producer;

/// <summary>
/// Provides the application-current UI dispatcher, a no-op implementation by default.
/// </summary>
public static class UiDispatcher
{
    private static IUiDispatcher? _current;

    private static Func<IUiDispatcher>? _currentFactory;

    /// <summary>
    /// Gets or sets the active dispatcher; the factory result wins, then the process-wide instance,
    /// then the built-in <c>Noop</c>.
    /// </summary>
    public static IUiDispatcher? Current
    {
        // The factory is called on every read and can pick a dispatcher per caller, for example
        // per thread; a null result falls through.
        get => _currentFactory?.Invoke() ?? _current ?? Noop.Instance;
        // Setting null restores the Noop fallback unless a factory is set.
        set => _current = value;
    }

    /// <summary>
    /// Supplies the dispatcher used by <see cref="Current"/>; returning <c>null</c>
    /// falls back to the process-wide instance, then to the built-in <c>Noop</c>.
    /// </summary>
    public static Func<IUiDispatcher>? CurrentFactory { get => _currentFactory; set => _currentFactory = value; }

    /// <summary>
    /// Runs everything at once on the calling thread, so Post is synchronous here and CheckAccess
    /// always reports access.
    /// </summary>
    private sealed class Noop : IUiDispatcher
    {
        public static readonly Noop Instance = new();

        public bool CheckAccess() => true;

        public void Invoke(Action action) => action();

        public T Invoke<T>(Func<T> function) => function();

        public void Post(Action action) => action();
    }
}
