using System.Collections.Generic;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Interface for Forms that are used to display details of a single row and
	///		are also embedded in a <see cref="ISummaryBase"/>. 
	/// <remarks>Most methods call the respective method of all clients in <see cref="ISummaryBase"/>.
	///          </remarks>
	/// </summary>
    public interface IDetailsEditBase : IGenericUIComponent
	{
		#region Public Methods

		/// <summary>
		/// Activates this IDetailsEdit instance.
		/// </summary>
		/// <remarks>Should only be called after called after Initialize! </remarks>
		void Activate();

		/// <summary>
		/// Gets collection of custom <see cref="ToolStripButtonCollection"/> that will be shown on interface.
		/// </summary>
		/// <value>Collection of <see cref="ToolStripButtonCollection"/>.</value>
		ToolStripButtonCollection CustomToolStripButtons { get; }

		/// <summary>
		/// Gets parent DataItem
		/// </summary>
		object DataItem { get; }

		/// <summary>
		/// Deactivates this UserDetails instance.
		/// </summary>
		/// <remarks>Should be called before destructing instance of Control.</remarks>
		/// <returns>Success?</returns>
		bool Deactivate();

		/// <summary>
		/// Gets the factory.
		/// <remarks>Used to create SQL connections. Can be null.</remarks> 
		/// </summary>
		/// <value>The factory.</value>
		IFactory Factory { get; }

		/// <summary>
		/// Gets the selected item.
		/// <remarks>Can be null.</remarks>
		/// </summary>
		/// <value>The selected item.</value>
		IEntity Item { get; }

		/// <summary>
		/// Gets the help topic.
		/// <remarks>Can be null.</remarks>
		/// </summary>
		/// <value>The help topic.</value>
		string HelpTopic { get; }

		/// <summary>
		/// Gets the default fields.
		/// </summary>
		/// <value>The default fields.</value>
		List<EntityField> GetDefaultFields();

		/// <summary>
		/// Gets edit Control for entityField.
		/// </summary>
		/// <param name="entityField"></param>
		/// <param name="fieldName">Name of field</param>
		/// <returns></returns>
		Control GetEditControl(EntityField entityField, string fieldName = "");

		/// <summary>
		/// Initializes this UserDetails instance.
		/// Called just after constructing Control.
		/// </summary>
		/// <remarks>Should be called before all other interface methods.</remarks>
		/// <param name="documentManager">The document manager to handle content of Control.</param>
		void Initialize(IDocumentManager documentManager);

		/// <summary>
		/// Refresh UIElement.
		/// </summary>
		void RefreshContent();

		/// <summary>
		/// Sets the <see cref="IEntity"/> of the row for which the details will be shown.
		/// </summary>
		/// <remarks>Should be called by <see cref="ISummaryBase"/> when selected row has
		///		changed.</remarks>
		void SetDataSource();

		#endregion Public Methods
	}
}
