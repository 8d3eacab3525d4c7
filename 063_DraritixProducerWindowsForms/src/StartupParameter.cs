namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// A single startup parameter.
	/// </summary>
	public class StartupParameter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="StartupParameter"/> class.
		/// </summary>
		public StartupParameter()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StartupParameter"/> class.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		public StartupParameter(string key, string value)
		{
			// Public get/set properties and a parameterless constructor let XmlSerializer write
			// and read each Parameter element.
			Key = key;
			Value = value;
		}

		/// <summary>
		/// Gets or sets the key.
		/// </summary>
		public string Key { get; set; }

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		public string Value { get; set; }
	}
}
