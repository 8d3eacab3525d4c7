namespace Draritix.Producer;

/// <summary>
///   Provides a mechanism for notifying the view that the window should be closed.
/// </summary>
public interface IRequestCloseViewModel
{
    /// <summary>
    ///   Occurs when the view should be closed.
    /// </summary>
    event RequestCloseEventHandler? RequestClose;
}
