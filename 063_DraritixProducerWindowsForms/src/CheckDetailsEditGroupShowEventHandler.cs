/*
 * Signature for handlers that get CheckDetailsEditGroupShowEventArgs and return a bool to the
 * raiser.
 */
namespace Draritix.Producer.Windows.Forms
{
	public delegate bool CheckDetailsEditGroupShowEventHandler(object sender, CheckDetailsEditGroupShowEventArgs e);
}
