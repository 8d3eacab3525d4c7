/*
 * Signature for handlers that get CheckSearchGroupShowEventArgs and return a bool to the raiser.
 */
namespace Draritix.Producer.Windows.Forms
{
	public delegate bool CheckSearchGroupShowEventHandler(object sender, CheckSearchGroupShowEventArgs e);
}
