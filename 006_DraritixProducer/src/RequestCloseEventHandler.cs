/*
 * Delegate for close requests, taking the sender and a RequestCloseEventArgs.
 */
namespace Draritix.Producer;

public delegate void RequestCloseEventHandler(object sender, RequestCloseEventArgs e);
