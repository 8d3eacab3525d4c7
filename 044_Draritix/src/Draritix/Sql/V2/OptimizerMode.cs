namespace Draritix.Sql.V2
{
	using System;

	/// <summary>
	/// Optimizations to apply.
	/// </summary>
	[Flags]
	public enum OptimizerMode : int
	{
		/// <summary>
		/// Fold constants.
		/// </summary>
		ConstantFolding = 1,

		/// <summary>
		/// Complete objects.
		/// </summary>
		CompleteObjects = 2,
	}
}
