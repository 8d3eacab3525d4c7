namespace Draritix.Data
{
	/// <summary>
	/// Category of an advertorial.
	/// </summary>
	public enum AdvertorialCategory	: int
	{
		/// <summary>
		/// Celebration of a transaction with a customer, for example an upgrade.
		/// </summary>
		CommercialAdvertorial,

		/// <summary>
		/// Quick and simple tip how a product can be used in a much better way than the end user did so far.
		/// </summary>
		UsageTip,

		/// <summary>
		/// General news item.
		/// </summary>
		NewsItem,
	}
}
