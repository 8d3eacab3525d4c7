using System;

namespace Draritix.Producer;

/// <summary>
/// A user interface dispatcher.
/// </summary>
public interface IUiDispatcher
{
    /// <summary>
    /// Gets if the calling thread can access this System.Windows.Threading.DispatcherObject.
    /// </summary>
    bool CheckAccess();

    /// <summary>
    /// Invokes the <paramref name="action"/> on the user interface thread.
    /// </summary>
    void Invoke(Action action);

    /// <summary>
    /// Invokes the <paramref name="function"/> on the user interface thread.
    /// </summary>
    T? Invoke<T>(Func<T?> function);

    /// <summary>
    /// Posts and does not wait for the <paramref name="action"/> on the user interface thread.
    /// </summary>
    void Post(Action action);
}
