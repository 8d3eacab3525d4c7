using System;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Business.Data;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Dialogs;
using Draritix.Producer.Windows.Forms.Dialogs.Results;

namespace Draritix.Business.Windows.Forms
{
	/// <summary>
	/// Summary description for BusPartitionsRDetails.
	/// </summary>
public class PartitionDetails : DetailsBase<BusPartitionsRCollection, BusPartitionsREntity, BusPartitionsRFactory, BusPartitionsRFields, BusPartitionsRRelations, BusPartitionsREntityInformation>
{
	/// <summary>
	/// Created in InitializeDocument and filled only the first time its menu opens.
	/// </summary>
	private ToolStripDropDownButton tsddbQuickActions;

	/// <summary>
	/// CTor
	/// </summary>
		public PartitionDetails()
		{
		}

		/// <summary>
		/// Returns the defined cell definitions.
		/// </summary>
		/// <returns></returns>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			var lResult = new DetailsCellDefinitionCollection(owner, executionOptions);

				DetailsColumnDefinition lCol = lResult.DefaultGroup.Add(owner, executionOptions);

					lCol.Add(owner, executionOptions, BusPartitionsRFields.Current.ptn_code);
					lCol.Add(owner, executionOptions, BusPartitionsRFields.Current.ptn_name);
					// The "date" argument formats the creation date; the other fields take no
					// format.
					lCol.Add(owner, executionOptions, BusPartitionsRFields.Current.ptn_date_created, null, null, default(DetailsFieldOptions), "date");

			return lResult;
		}

		/// <summary>
		/// The HTML help topic or file to open when F1 has been pressed or the help button has been clicked.
		/// Web addresses (http://...) are also possible.
		/// If NULL no help will be shown.
		/// </summary>
		public override string HelpTopic
		{
			get
			{
				// Returning null means no help is shown for this screen.
				return null;
			}
		}

		protected override void InitializeDocument()
		{
			try
			{
				//
				// Pull-down menu: Quick actions
				//
				this.tsddbQuickActions = new ToolStripDropDownButton();
				// The caption comes from the translations, so it follows the user's language.
				this.tsddbQuickActions.Text = DataContext.Current.Translations.fenladex_quick_actions;
				this.tsddbQuickActions.Image = Properties.Resources.bus_psn_32;
				this.tsddbQuickActions.DropDownDirection = ToolStripDropDownDirection.Right;

				// The first delegate attaches the handler and the second detaches it; both use the
				// same method so the removal matches the handler that was added.
				RegisterEventHandler(
					delegate
						{
							this.tsddbQuickActions.DropDownOpening += new EventHandler(tsddbQuickActions_DropDownOpening);
						},
					delegate
						{
							this.tsddbQuickActions.DropDownOpening -= new EventHandler(tsddbQuickActions_DropDownOpening);
						});

				// Adds the button to the toolbar of this screen.
				CustomToolStripButtons.AddUnchecked(this.tsddbQuickActions);
			}
			catch (Exception e)
			{
				// A failure while building the menu is handed to the central handler instead of
				// stopping the screen from opening.
				ApplicationErrorHelper.HandleUnexpectedException(this.owner, this.executionOptions, null, e);
			}
		}

		/// <summary>
		/// Open the dropdown for quick actions.
		/// </summary>
		/// <param name="sender">Button pressed.</param>
		/// <param name="e">Event details.</param>
		void tsddbQuickActions_DropDownOpening(object sender, EventArgs e)
		{
			try
			{
				// The export item is added lazily on the first opening and only for users with the
				// audit file export privilege; the count check keeps later openings from adding it
				// again. For an unprivileged user the menu stays empty and the check runs again on
				// each opening.
				if (
					tsddbQuickActions.DropDownItems.Count == 0 &&
					Utility.Current.IsUserPrivileged(
						this.owner,
						this.executionOptions,
						"bus_ola_ptn_details_export_xaf")
				   )
				{
					tsddbQuickActions.DropDownItems.Add(DataContext.Current.Translations.bus_export_xaf, Properties.Resources.mime_xaf_auditfile_16, Generate_Auditfile_Click);
				}
			}
			catch (Exception ex)
			{
				ApplicationErrorHelper.HandleUnexpectedException(this.owner, this.executionOptions, null, ex);
			}
		}

		/// <summary>
		/// Export the current partition as an XAF audit file.
		/// </summary>
		/// <param name="sender">Button pressed.</param>
		/// <param name="e">Event details.</param>
		void Generate_Auditfile_Click(object sender, EventArgs e)
		{
			ExecutionOptions lExecutionOptions = this.executionOptions;
			try
			{
				// Only a click on a menu item starts the export.
				if (sender is ToolStripItem)
				{
					// Exports the partition currently shown on the screen; the screen's execution options
					// passed here are also the ones given to the error handler below.
					Utility.Current.ExportPartitionToXaf(this.owner, lExecutionOptions, Item);
				}
			}
			catch (Exception ex)
			{
				ApplicationErrorHelper.HandleUnexpectedException(this.owner, lExecutionOptions, null, ex);
			}
		}
	}
}
