using System;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Options for SearchField.
	/// </summary>
	[Flags]
	public enum SearchFieldOptions
	{
		/// <summary>
		/// Default, do not apply any logic.
		/// </summary>
		None = 0,


		/// <summary>
		/// Field can contain negative numbers.
		/// </summary>
		NumberAllowNegative = 1, // 1

		/// <summary>
		/// Field is of type Currency "€ 500,50".
		/// </summary>
		Currency = 2, // 2

		/// <summary>
		/// Format cell value with cell height of assigned style value.
		/// </summary>
		CellAutoHeight = 4, // 3

		/// <summary>
		/// label of field is hidden
		/// </summary>
		HideLabel = 8, //4

		/// <summary>
		/// The field is used to search from -> to controls
		/// asuming there is from_<![CDATA[<field>]]>, to_<![CDATA[<field>]]> 
		/// </summary>
		From = 16, //5

		/// <summary>
		/// The field is used to search from -> to controls
		/// asuming there is from_<![CDATA[<field>]]>, to_<![CDATA[<field>]]> 
		/// </summary>
		To = 32, //6

		/// <summary>
		/// Disallow negative numbers
		/// </summary>
		NumberDisallowNegative = 64 //7
	}
}
