/*
 * Event data with no members beyond those inherited from EventArgs.
 */
namespace Draritix.Web.Core.CentralizedMonitoring;

public class OnReceiverMessageReceivedEventArgs : EventArgs
{
}
