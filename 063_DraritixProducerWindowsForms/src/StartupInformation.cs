using System.Collections.Generic;
using System.Xml.Serialization;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Startup information, consisting of a list of parameters.
	/// </summary>
	public class StartupInformation
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="StartupInformation"/> class.
		/// </summary>
		public StartupInformation()
		{
			// XmlSerializer needs this constructor; the list must exist, since the private setter
			// means items are added through the getter.
			Parameters = new List<StartupParameter>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StartupInformation"/> class.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		public StartupInformation(Dictionary<string, string> parameters)
		{
			// Starts empty, so an empty dictionary gives zero parameters, never null.
			Parameters = new List<StartupParameter>();

			// A null dictionary throws here.
			foreach (KeyValuePair<string, string> parameter in parameters)
			{
				Parameters.Add(new StartupParameter(parameter.Key, parameter.Value));
			}
		}

		/// <summary>
		/// Gets the parameters.
		/// </summary>
		[XmlArrayItem(ElementName = "Parameter", Type = typeof(StartupParameter))]
		[XmlArray(ElementName = "Parameters")]
		public List<StartupParameter> Parameters { get; private set; }
	}
}
