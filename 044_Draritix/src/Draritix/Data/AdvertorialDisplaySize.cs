namespace Draritix.Data
{
	/// <summary>
	/// Indicates how prominent an advertorial will be displayed.
	/// </summary>
	public enum AdvertorialDisplaySize	: int
	{
		/// <summary>
		/// Displayed as a pop-up.
		/// </summary>
		PopUp,

		/// <summary>
		/// Displayed full screen.
		/// </summary>
		FullScreen,

		/// <summary>
		/// Single line with the most important information only.
		/// </summary>
		OneLiner,
	}
}
