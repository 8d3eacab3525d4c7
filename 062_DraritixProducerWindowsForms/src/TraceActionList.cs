/*
 * Shows session trace records in a grid list with two columns, a name and a value. The column
 * definitions are built once in the static constructor and shared by every instance; the base list
 * receives them with the key "tracer". When the document is initialized it writes debug messages
 * and calls SetTranslations, which puts a new tool strip holding the grid's export menu into the
 * top panel of the nearest enclosing tool strip container. The list supplies no summary or
 * add/edit form, and returns null for its small icon and base title.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

using Draritix.Data;
using Draritix.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Integration;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Generic List which determines columns at runtime.
	/// </summary>
	public class TraceActionList : ListBase<FenladexSessionTraceRCollection, FenladexSessionTraceREntity, FenladexSessionTraceRFactory, FenladexSessionTraceRFields, FenladexSessionTraceRRelations>
	{
		/// <summary>
		/// Static, so the definitions are created once per process and the same collection is
		/// passed to every list.
		/// </summary>
		private static ColumnDefinitionCollection
			columnDefinitions;

        private ToolStrip
            toolStrip;
		
		static TraceActionList()
		{
			columnDefinitions = new ColumnDefinitionCollection();
			// The name column takes its caption from the description translation key, the value
			// column from the value key.
			columnDefinitions.Add(
				FenladexSessionTraceRFields.Current.name,
				null,
				DataContext.Current.TranslationKeys.fenladex_description,
				null,
				40,
				ColumnOptions.Visible,
				null,
				null,
				false,
				false,
				false,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null);
			columnDefinitions.Add(
				FenladexSessionTraceRFields.Current.value,
				null,
				DataContext.Current.TranslationKeys.fenladex_value,
				null,
				100,
				ColumnOptions.Visible,
				null,
				null,
				false,
				false,
				false,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null);
		}

		public TraceActionList()
			: base(columnDefinitions, "tracer")
		{
		}

        public override string HelpTopic
        {
            get { return "Erik"; }
        }

		/// <summary>
		/// Returns null, so this list provides no summary form of its own.
		/// </summary>
		protected override ISummaryBaseForm CreateSummaryForm()
		{
            return null;
		}

		protected override IDetailsEditBaseForm CreateAddEditForm()
		{
            return null;
		}

		protected override void InitializeDocument()
		{
			try
			{
				bool viewMode = true;
				bool allowUpdate = true;
				Instance.DebugInformation("Entry");
				// Runs on each initialization, so each time a fresh tool strip replaces the
				// earlier one.
				SetTranslations();
				if (allowUpdate )
				{
					Instance.DebugInformation("Update button enabled");

				}
				else
				{
					Instance.DebugInformation("Update button disabled");
				}

			}
			catch (Exception ex)
			{
                const bool showUnhandledExceptions = false;

				UtilityBase.Current.HandleUnexpectedException(
                    ex, 
                    showUnhandledExceptions);
			}
		}
		
		public void SetTranslations()
		{
            toolStrip = new ToolStrip();
            toolStrip.Stretch = true;

            ToolStripContainer
                toolStripContainer =
                    UtilityBase.Current.FindParentOrSelf<ToolStripContainer>(this);


            // Without an enclosing container the new strip is not placed anywhere, but the export
            // menu is still added to it below.
            if (toolStripContainer != null)
            {
                // Basismenu toevoegen
                toolStripContainer.TopToolStripPanel.Controls.Clear();
                // Clearing first leaves this list's strip as the only one in the top panel.
                toolStripContainer.TopToolStripPanel.Controls.Add(toolStrip);
            }

            UltraGrid
                .AddExportMenuForGrid(toolStrip);
		}

		public override Image IconSmall
		{
			get { return null; }
		}

		public override string BaseTitle
		{
			get { return null; }
		}

		/// <summary>
		/// The list itself as the writer of its debugging messages.
		/// </summary>
		private TraceActionList Instance => this;

		/// <summary>
		/// Writes a debugging message of the list to the trace.
		/// </summary>
		private void DebugInformation(string message) => TraceDebug(ownerClass, executionOptionsClass, message, "itgental001");
	}
}
