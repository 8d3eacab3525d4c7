/*
 * Signature for handlers that get CheckDetailsGroupShowEventArgs and return a bool to the raiser.
 */
namespace Draritix.Producer.Windows.Forms
{
	public delegate bool CheckDetailsGroupShowEventHandler(object sender, CheckDetailsGroupShowEventArgs e);
}
