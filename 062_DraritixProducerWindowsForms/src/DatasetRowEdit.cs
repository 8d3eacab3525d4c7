using System;
using System.Drawing;

using Infragistics.Shared;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using Draritix.Data;

using Draritix.Producer.Data;
using System.ComponentModel;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Generic UI View Cell for 'Detail Edit'.
	/// 
	/// Version:     20141.0.14284.9271
	/// Object type: VIEW
	/// Schema:      FenlaDex
	/// Identifier:  FenladexDatasetRows_V (=TOB support.demo.rst2)
	/// </summary>
	public class DatasetRowEdit : DetailsEditBase<FenladexDatasetRowsVCollection, FenladexDatasetRowsVEntity, FenladexDatasetRowsVFactory, FenladexDatasetRowsVFields, FenladexDatasetRowsVRelations>
	{
		#region Column definitions
		/// <summary>
		/// Shared by every instance of this view. It is filled once by the static constructor and
		/// handed to the base class by each constructor call, so any change made to it at run time
		/// affects all open copies of this view.
		/// </summary>
		private static DetailsEditCellDefinitionCollection cellDefinitions;
		
		/// <summary>
		/// Runs once, before the first instance is created. The order of the DefaultGroup.Add calls
		/// sets the order of the cells on the screen: dataset, phase, sequence, documentation, then
		/// payload columns 1 to 5. Reordering the blocks below reorders the screen.
		/// </summary>
		static DatasetRowEdit()
		{
			cellDefinitions = new DetailsEditCellDefinitionCollection();

			// Group: 'Default'

			DetailsEditColumnDefinition detailsEditColumnDefinition_000 =cellDefinitions.DefaultGroup.Add();

			// The dataset cell is the only one with a picklist, and the only one using
			// UseDescriptionColumn instead of InPublicView. The picklist reads the datasets
			// factory, shows dst_label to the user and writes dst_code into the row. Because the
			// last option is true, a new pick replaces the current value.
			detailsEditColumnDefinition_000.Add(
				FenladexDatasetRowsVFields
					.Current
						.dst_code, // field type is Dynamic_things
				null,	// tab name
				null, // group name
				null, // caption override
				DetailsEditFieldOptions.UseDescriptionColumn, // options
				null, // top detection offset override
				null, // bottom detection offset override
				null, // mask override
				null, // Title text in the header when using cell proxies.
				null, // GetContentEventHandler getContentEventHandler
				null, // GetDataSourceEventHandler getDataSourceEventHandler 
				true, // allowLabelPrefix
				null,   // Image to use in the prefix instead of the default.
				new PicklistOptions(
					DataContext.Current.FenladexDatasetsVFactory,
					// Field for the captions shown to the user.
					FenladexDatasetsVFields.Current.dst_label,
					// Field for the identifying value.
					FenladexDatasetsVFields.Current.dst_code,
					// Field for the descriptions shown underneath the captions shown to the user.
					null,
					// Event handler to setup the filter for the user of this picklist.
					null,
					// Filter for this picklist
					null,
					// Image to show instead of the default picklist image.
					null,
					// Replace current value when the value is changed?
					true
				)
			);
			// Each field gets its own column definition from DefaultGroup.Add, so each field sits
			// in its own column of the default group.
			DetailsEditColumnDefinition detailsEditColumnDefinition_001 =cellDefinitions.DefaultGroup.Add();

			detailsEditColumnDefinition_001.Add(
				FenladexDatasetRowsVFields
					.Current
						.drw_phase, // field type is Integer
				null,	// tab name
				null, // group name
				null, // caption override
				DetailsEditFieldOptions.InPublicView, // options
				null, // top detection offset override
				null, // bottom detection offset override
				null, // mask override
				null, // Title text in the header when using cell proxies.
				null, // GetContentEventHandler getContentEventHandler
				null, // GetDataSourceEventHandler getDataSourceEventHandler 
				true, // allowLabelPrefix
				null,   // Image to use in the prefix instead of the default.
				null	// Component options.
			);
			DetailsEditColumnDefinition detailsEditColumnDefinition_002 =cellDefinitions.DefaultGroup.Add();

			detailsEditColumnDefinition_002.Add(
				FenladexDatasetRowsVFields
					.Current
						.drw_seq, // field type is Integer
				null,	// tab name
				null, // group name
				null, // caption override
				DetailsEditFieldOptions.InPublicView, // options
				null, // top detection offset override
				null, // bottom detection offset override
				null, // mask override
				null, // Title text in the header when using cell proxies.
				null, // GetContentEventHandler getContentEventHandler
				null, // GetDataSourceEventHandler getDataSourceEventHandler 
				true, // allowLabelPrefix
				null,   // Image to use in the prefix instead of the default.
				null	// Component options.
			);
			DetailsEditColumnDefinition detailsEditColumnDefinition_003 =cellDefinitions.DefaultGroup.Add();

			detailsEditColumnDefinition_003.Add(
				FenladexDatasetRowsVFields
					.Current
						.drw_documentation, // field type is Remark
				null,	// tab name
				null, // group name
				null, // caption override
				DetailsEditFieldOptions.InPublicView, // options
				null, // top detection offset override
				null, // bottom detection offset override
				null, // mask override
				null, // Title text in the header when using cell proxies.
				null, // GetContentEventHandler getContentEventHandler
				null, // GetDataSourceEventHandler getDataSourceEventHandler 
				true, // allowLabelPrefix
				null,   // Image to use in the prefix instead of the default.
				null	// Component options.
			);
			DetailsEditColumnDefinition detailsEditColumnDefinition_004 =cellDefinitions.DefaultGroup.Add();

			detailsEditColumnDefinition_004.Add(
				FenladexDatasetRowsVFields
					.Current
						.drw_payload_column1, // field type is String
				null,	// tab name
				null, // group name
				null, // caption override
				DetailsEditFieldOptions.InPublicView, // options
				null, // top detection offset override
				null, // bottom detection offset override
				null, // mask override
				null, // Title text in the header when using cell proxies.
				null, // GetContentEventHandler getContentEventHandler
				null, // GetDataSourceEventHandler getDataSourceEventHandler 
				true, // allowLabelPrefix
				null,   // Image to use in the prefix instead of the default.
				null	// Component options.
			);
			DetailsEditColumnDefinition detailsEditColumnDefinition_005 =cellDefinitions.DefaultGroup.Add();

			detailsEditColumnDefinition_005.Add(
				FenladexDatasetRowsVFields
					.Current
						.drw_payload_column2, // field type is String
				null,	// tab name
				null, // group name
				null, // caption override
				DetailsEditFieldOptions.InPublicView, // options
				null, // top detection offset override
				null, // bottom detection offset override
				null, // mask override
				null, // Title text in the header when using cell proxies.
				null, // GetContentEventHandler getContentEventHandler
				null, // GetDataSourceEventHandler getDataSourceEventHandler 
				true, // allowLabelPrefix
				null,   // Image to use in the prefix instead of the default.
				null	// Component options.
			);
			DetailsEditColumnDefinition detailsEditColumnDefinition_006 =cellDefinitions.DefaultGroup.Add();

			detailsEditColumnDefinition_006.Add(
				FenladexDatasetRowsVFields
					.Current
						.drw_payload_column3, // field type is String
				null,	// tab name
				null, // group name
				null, // caption override
				DetailsEditFieldOptions.InPublicView, // options
				null, // top detection offset override
				null, // bottom detection offset override
				null, // mask override
				null, // Title text in the header when using cell proxies.
				null, // GetContentEventHandler getContentEventHandler
				null, // GetDataSourceEventHandler getDataSourceEventHandler 
				true, // allowLabelPrefix
				null,   // Image to use in the prefix instead of the default.
				null	// Component options.
			);
			DetailsEditColumnDefinition detailsEditColumnDefinition_007 =cellDefinitions.DefaultGroup.Add();

			detailsEditColumnDefinition_007.Add(
				FenladexDatasetRowsVFields
					.Current
						.drw_payload_column4, // field type is String
				null,	// tab name
				null, // group name
				null, // caption override
				DetailsEditFieldOptions.InPublicView, // options
				null, // top detection offset override
				null, // bottom detection offset override
				null, // mask override
				null, // Title text in the header when using cell proxies.
				null, // GetContentEventHandler getContentEventHandler
				null, // GetDataSourceEventHandler getDataSourceEventHandler 
				true, // allowLabelPrefix
				null,   // Image to use in the prefix instead of the default.
				null	// Component options.
			);
			DetailsEditColumnDefinition detailsEditColumnDefinition_008 =cellDefinitions.DefaultGroup.Add();

			detailsEditColumnDefinition_008.Add(
				FenladexDatasetRowsVFields
					.Current
						.drw_payload_column5, // field type is String
				null,	// tab name
				null, // group name
				null, // caption override
				DetailsEditFieldOptions.InPublicView, // options
				null, // top detection offset override
				null, // bottom detection offset override
				null, // mask override
				null, // Title text in the header when using cell proxies.
				null, // GetContentEventHandler getContentEventHandler
				null, // GetDataSourceEventHandler getDataSourceEventHandler 
				true, // allowLabelPrefix
				null,   // Image to use in the prefix instead of the default.
				null	// Component options.
			);
		}
		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public DatasetRowEdit()
			: base(
				cellDefinitions,
				"support.demo.rst2")
		{
		}

		/// <summary>
		/// Return the name of the help (online or offline) topic to use.
		/// </summary>

		public override string HelpTopic => "TOB_support_demo_rst2";

		/// <summary>
		/// Convert dataitem in the grid to a filter object for the factory.
		/// </summary>
		/// <param name="dataItem">Item from the grid.</param>
		/// <returns>Filter object for "WHERE" statement.</returns>
		protected override FilterObject ConvertDataItemToEntity(object dataItem)
		{
			try
			{
				// A null grid item gives a null filter right away, and the base conversion is
				// never called with null.
				if (dataItem == null)
				{
					return null;
				}

				// Non-null items use the base conversion unchanged. This override only adds the
				// null guard and the error handling.
				return base.ConvertDataItemToEntity(dataItem);
			}
			catch (Exception exception)
			{
				// The error is reported with false as the second argument. Execution then falls
				// through to the final return, so the caller gets a null filter rather than an
				// exception.
				UtilityBase.Current.HandleUnexpectedException(exception, false);
			}

			// Reached only after an exception was handled. Callers must treat null as "no filter",
			// the same result as a null item.
			return null;
		}

		/// <summary>
		/// To be used to define custom (permission) queries in the 'AUTH' schema while opening this view.
		/// </summary>
		protected override void InitializeDocument()
		{
			// Exceptions are reported and then swallowed, so a failing privilege query does not
			// stop the view from opening.
			try
			{
			    bool canReadStatement;

			    // This identifier must stay equal to the one passed to the base constructor, so
			    // that the permission check and the view refer to the same object.
			    UtilityBase.Current.IsUserPrivileged("support.demo.rst2", out canReadStatement);
			}
			catch (Exception exception)
			{
				UtilityBase.Current.HandleUnexpectedException(exception, false);
			}
		}

		/// <summary>
		/// Returns the Infragistics 16x16 icon.
		/// </summary>
		  public override Image IconSmall
		  {
		      get
		      {
		          // This view supplies no small icon, so anything displaying it must accept null.
		          return null;
		      }
		  }

		}
}
