using System;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Options for grid Column configuration.
	/// </summary>
	[Flags]
	public enum ColumnOptions
	{
		/// <summary>
		/// Default, do not apply any logic.
		/// </summary>
		None = 0,

		/// <summary>
		/// Field can only contain positive numbers.
		/// </summary>
		NumberDisallowNegative = 1, // 1

		/// <summary>
		/// Field is of type Currency "€ 500,50".
		/// </summary>
		Currency = 2, // 2

		/// <summary>
		/// Dynamically group by first char?
		/// </summary>
		Group = 4, // 3

		/// <summary>
		/// Format cell value with cell height of assigned style value.
		/// </summary>
		CellMultiline = 8, // 4

		/// <summary>
		/// Whether a unbound column should be added to the grid.
		/// </summary>
		Unbound = 16 //5
	}
}
