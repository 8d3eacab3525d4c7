using System;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Options for grid DetailsEditField configuration.
	/// </summary>
	[Flags]
	public enum DetailsEditFieldOptions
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
		/// Format cell value with cell height of assigned style value.
		/// </summary>
		CellAutoHeight = 4, // 3

		/// <summary>
		/// Label of field is hidden
		/// </summary>
		HideLabel = 8, // 4

		/// <summary>
		/// Whether a unbound field should be added to the DetailEdit.
		/// </summary>
		Unbound = 16 //5
	}
}
