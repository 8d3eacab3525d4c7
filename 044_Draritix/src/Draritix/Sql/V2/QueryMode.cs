namespace Draritix.Sql.V2
{
	/// <summary>
	/// Mode which determines the way to process the query.
	/// </summary>
	public enum QueryMode : int
	{
		/// <summary>
		/// Standard SQL statement.
		/// </summary>
		SQL,

		/// <summary>
		/// PSQL statement.
		/// </summary>
		PSQL,
	}
}
