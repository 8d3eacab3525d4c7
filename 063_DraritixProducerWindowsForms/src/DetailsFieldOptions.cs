using System;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Options for grid DetailField configuration.
	/// </summary>
	[Flags]
	public enum DetailsFieldOptions
	{
		/// <summary>
		/// Default, do not apply any logic.
		/// </summary>
		None = 0,

		/// <summary>
		/// Field is of type Currency "€ 500,50".
		/// </summary>
		Currency = 1, // 1

		/// <summary>
		/// Label of field is hidden
		/// </summary>
		HideLabel = 2 // 2
	}
}
