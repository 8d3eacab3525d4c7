using System.Drawing;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
    /// Interface for Forms used for configuring the startup of the application,
    /// for instance providing login screens.
    /// </summary>
	public interface IConfigurationPane : IDocument
	{
		#region Public Properties

		/// <summary>
		/// Gets the title of the ConfigurationPane.
		/// </summary>
		/// <value>The title of the ConfigurationPane.</value>
		string Title { get; }

		/// <summary>
		/// Gets the small image of the ConfigurationPane.
		/// </summary>
		/// <value>The small image of the ConfigurationPane.</value>
		Image ImageSmall { get; }

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Save this ConfigurationPane.
		/// </summary>
		/// <returns>Successfully saved?</returns>
		bool Save();

		/// <summary>
		/// Discard this ConfigurationPane.
		/// </summary>
		void Discard();

		#endregion Public Methods
	}
}
