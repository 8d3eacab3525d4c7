namespace Draritix.Sql.V2
{
	/// <summary>
	/// Origin of a filter.
	/// </summary>
	public enum FilterSource : int
	{
		/// <summary>
		/// Filter from a where clause.
		/// </summary>
		Where = 0,

		/// <summary>
		/// Filter from a join.
		/// </summary>
		Join = 1,
	}
}
