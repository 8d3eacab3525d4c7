namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Provides a list of Image types that can be added as a prefix to a UI <see cref="System.Windows.Controls.TextBox"/>.
	/// </summary>
	public enum LabelPrefixImageType
	{
		/// <summary>
		/// No Image should be shown.
		/// </summary>
		None = 0,
		/// <summary>
		/// A default Image icon simulating a 'Home' phone number.
		/// </summary>
		PhoneHome,
		/// <summary>
		/// A default Image icon simulating a 'Work' phone number.
		/// </summary>
		PhoneWork,
		/// <summary>
		/// A default Image icon simulating a 'Mobile' phone number.
		/// </summary>
		PhoneMobile,
		/// <summary>
		/// A default Image icon simulating an 'Extension' phone number.
		/// </summary>
		PhoneExtension,
		/// <summary>
		/// A default Image icon simulating a 'Fax' phone number.
		/// </summary>
		PhoneFax,
		/// <summary>
		/// A default Image icon simulating a 'SIP' phone number.
		/// </summary>
		PhoneSip,
		/// <summary>
		/// A default Image icon simulating an email address.
		/// </summary>
		Email,
		/// <summary>
		/// A default Image icon simulating a web Url.
		/// </summary>
		Url
	}
}
