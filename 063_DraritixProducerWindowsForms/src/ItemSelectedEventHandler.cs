/*
 * Void handler type for the ItemSelected events of ISearchBase, ISearchBaseForm and
 * ISearchPanelBase.
 */
namespace Draritix.Producer.Windows.Forms
{
	public delegate void ItemSelectedEventHandler(object sender, ItemSelectedEventArgs e);
}
