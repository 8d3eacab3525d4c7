namespace Draritix.Data
{
    /// <summary>
    /// Handler for trace written events.
    /// </summary>
    public delegate void TraceWrittenEventHandler(object sender, TraceWrittenEventArgs args);
}
