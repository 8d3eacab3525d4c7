/*
 * Event handler signature for log messages, following the usual sender and event-args pattern with
 * a nullable sender.
 */
namespace Draritix.Data;


public delegate void
  LogMessageEventHandler(object? sender, LogMessageEventArgs e);
