namespace Draritix.SupportAssistant;

/// <summary>
/// Interface to enable the Draritix Cloud library to communicate with the Support Assistant.
/// </summary>
public interface IApplicationHelper
{
  /// <summary>
  /// Closes the active Support Assistant window.
  /// </summary>
  void Close();
}
