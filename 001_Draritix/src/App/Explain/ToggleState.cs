namespace App.Explain {
	/// <summary>
	/// Simple on/off switch.
	/// </summary>
	internal enum ToggleState : int {
		/// <summary>
		/// Numeric values are explicit; Off must stay zero as the default.
		/// </summary>
		Off = 0,
		On = 1,
	}
}
