/*
 * Handler that gets CustomDataFilterEventArgs and returns an untyped object to the raiser.
 */
namespace Draritix.Producer.Windows.Forms
{
	public delegate object CustomDataFilterEventHandler(object sender, CustomDataFilterEventArgs conversionArgs);
}
