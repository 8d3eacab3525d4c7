using System;
using System.Windows.Forms;
using Draritix.Data;
using Infragistics.Win.UltraWinGrid;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Interface for Forms that are used to display entity properties in a PropertyGrid.
	/// <remarks>Most methods call the respective method of all clients in <see cref="ISummaryBase"/>.
	///          </remarks>
	/// </summary>
    public interface IPropertyGridBase
	{
		#region Public Methods

		/// <summary>
		/// Gets or sets a value indicating whether multiSelect is on or off.
		/// </summary>
		/// <remarks>Should be called before SetDataSource! </remarks>
		bool MultiSelect { get; set; }

		/// <summary>
		/// Sets the selected entity.
		/// <remarks>Should be called by <see cref="ISummaryBase"/> when selected row has
		///		changed.</remarks>
		/// </summary>
		/// <param name="entity">The <see cref="IEntity"/> of the selected row.</param>
		void SetDataSource(IEntity entity);

		/// <summary>
		/// Compares the entities and returns group of different values
		/// </summary>
		/// <param name="compareEntities">The entities to compare.</param>
		object CompareEntities(IEntityCollection compareEntities);

		/// <summary>
		/// Gets the type of the entity.
		/// </summary>
		/// <returns>Entity type</returns>
		Type GetEntityType();

		/// <summary>
		/// Gets the factory.
		/// <remarks>Used to create SQL connections. Can be null.
		/// Dictionary will not work. 
		/// </remarks>
		/// </summary>
		/// <value>The factory.</value>
		IFactory Factory { get; }

		/// <summary>
		/// Gets the selected item.
		/// <remarks>Can be null.</remarks> /// 
		/// </summary>
		/// <value>The selected item.</value>
		IEntity Item { get; }

		#endregion Public Methods

		#region Public Events

		/// <summary>
		/// Occurs when a property value is changed.
		/// </summary>
		/// <remarks>ExtendetPropertyGrid and driving factory must be set for this to work propertly</remarks>
		event PropertyValueChangedEventHandler PropertyValueChanged;

		#endregion Public Events

		/// <summary>
		/// Refresh UIElement.
		/// </summary>
		void RefreshContent();

		/// <summary>
		/// Gets the function.
		/// </summary>
		/// <returns></returns>
		string GetFunction();

		/// <summary>
		/// Sets parent form of UserControl for legacy control
		/// </summary>
		/// <returns></returns>
		void SetParentForm(Form form);

		/// <summary>
		/// Gets or sets the selected grid item.
		/// </summary>
		/// <value>The selected grid item.</value>
		GridItem SelectedGridItem { get; set; }
	}
}
