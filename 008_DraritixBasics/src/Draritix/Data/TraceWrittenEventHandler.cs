namespace Draritix.Data
{
  /// <summary>
  /// Represents the method that will handle all trace written events.
  /// </summary>
  public delegate void TraceWrittenEventHandler(object sender, Basics.TraceWrittenEventArgs args);
}
