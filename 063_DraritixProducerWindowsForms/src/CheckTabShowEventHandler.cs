/*
 * Bool-returning handler type; ISummaryBase.AddDetailsBase and AddListBase take one as an optional
 * argument.
 */
namespace Draritix.Producer.Windows.Forms
{
	public delegate bool CheckTabShowEventHandler(object sender, CheckTabShowEventArgs e);
}
