using System.Windows.Forms;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Interface to be implemented by an extension to escalable applications such as Producer for
	///		Excel, Producers for Outlook, etc.
	/// </summary>
    public interface IProducerAddIn
	{
		#region Public Methods

		/// <summary>
		/// Activates this instance.
		/// Paired with Deactivate.
		/// </summary>
		void Activate();

		/// <summary>
		/// Deactivates this instance.
		/// Paired with Activate.
		/// </summary>
		void Deactivate();

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		void Initialize(IProducerAddInMediator applicationContext);

		/// <summary>
        /// Handles application events, such as control activation.
        /// </summary>
        /// <param name="eventCode">The event code of the event occured.</param>
        /// <param name="function">The name of the control involved, see <see cref="FunctionName"/>.</param>
        /// <param name="control">The control instance involved.</param>
        /// <param name="entity">The relevant data, if any, or null.</param>
        /// <param name="collection">The relevant data, if any, or null.</param>
		void HandleEvent(
            string    eventCode,
		    string    function,
		    Control   control,
		    IEntity   entity,
		    IEntityCollection collection);

		/// <summary>
        /// Gets a help file for the passed in topic string.
        /// The topic string is defined in the concrete <see cref="IGenericUIComponent"/> instances,
        ///		such as <see cref="IListBase"/>, <see cref="ISearchBase"/>, etc.
        /// </summary>
        /// <param name="topic">The help topic.</param>
        /// <param name="helpFileLocation">If successful, the location of the help file.</param>
        /// <returns>TRUE if the help file for the topic has been found, otherwise FALSE.</returns>
		bool GetHelpFileForTopic(string topic, out string helpFileLocation);

		#endregion Public Methods

		#region Public Properties

		/// <summary>
		/// Gets the name.
		/// </summary>
		string Name { get; }

		#endregion Public Properties
	}
}
