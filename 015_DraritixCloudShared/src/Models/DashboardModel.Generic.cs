/*
 * Dashboard page model that carries one extra value of any type, Item, beside its cards.
 */
namespace Draritix.Cloud.Shared.Models;

public class DashboardModel<TItem> : DashboardModel
{
	private TItem _item;

	public TItem Item
	{
		get => _item;

		set => _item = value;
	}
}
