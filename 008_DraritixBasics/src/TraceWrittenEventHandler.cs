namespace Draritix.Basics;

/// <summary>
/// Defines the method type to receive notification of a trace line.
/// </summary>
public delegate void TraceWrittenEventHandler(object sender, TraceWrittenEventArgs args);
