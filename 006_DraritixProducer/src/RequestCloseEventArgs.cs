using System;

namespace Draritix.Producer;
/// <summary>Provides arguments to signal a request to close a window.
/// </summary>
public class RequestCloseEventArgs : EventArgs
{
    /// <summary>
    /// Representing whether cancelled or saved.
    /// </summary>
    public RequestCloseEventArgs(bool? dialogResult)
    {
        // Null means the window closes without a cancelled or saved result.
        DialogResult = dialogResult;
    }

    /// <summary>
    /// The result of the event.
    /// </summary>
    public bool? DialogResult { get; private set; }
}
