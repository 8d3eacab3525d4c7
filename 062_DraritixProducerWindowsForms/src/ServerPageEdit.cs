/*
 * Builds a details edit control over the server pages view with five cells: application code, page
 * code, description, specification and documentation. The static constructor builds this layout
 * once for all instances; apn_code picks from the application picklist and, like spe_code, adds
 * ReadWriteOnInsert to its options. The screen's label comes from Label.Fixed, declared below,
 * which reduces to its name argument.
 */
using System;
using Draritix.Producer.Data;
using System.Windows.Forms;
using Draritix.Data;
using System.Xml.Serialization;
using System.Resources;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Edit a server page.
	/// </summary>
	public class ServerPageEdit : DetailsEditBase<FenladexServerPagesVCollection, FenladexServerPagesVEntity, FenladexServerPagesVFactory, FenladexServerPagesVFields, FenladexServerPagesVRelations>
	{
		#region Ctor
		/// <summary>
		/// Shared by all instances and set once by the static constructor before the base
		/// constructor receives it.
		/// </summary>
		private static DetailsEditCellDefinitionCollection cellDefinitions;

		static ServerPageEdit()
		{
			//
			// Column definitions.
			//
			cellDefinitions = new DetailsEditCellDefinitionCollection();

			var normal = cellDefinitions.DefaultGroup.Add();

			// The picklist shows apn_label and stores apn_code, and passes no filter callback.
			normal.Add
					 (
						  FenladexServerPagesVFields.Current.apn_code
						, DetailsEditFieldOptions.IncludeNewFlag | DetailsEditFieldOptions.ReadWriteOnInsert
						, null
						, null
						, null
						, false
						, new PicklistOptions
							  (
								DataContext.Current.FenladexApnPicklistRFactory
							   , FenladexApnPicklistRFields.Current.apn_label
							   , FenladexApnPicklistRFields.Current.apn_code
							  )
					 );
			normal.Add
					 (
						  FenladexServerPagesVFields.Current.spe_code
						, DetailsEditFieldOptions.IncludeNewFlag | DetailsEditFieldOptions.ReadWriteOnInsert
						, null
						, null
						, null
						, false
					 );
			normal.Add
					 (
						  FenladexServerPagesVFields.Current.spe_description
						, DetailsEditFieldOptions.IncludeNewFlag
						, null
						, null
						, null
						, false
					 );
			normal.Add
					 (
						  FenladexServerPagesVFields.Current.spe_specification
						, DetailsEditFieldOptions.IncludeNewFlag
						, null
						, null
						, null
						, false
					 );
			normal.Add
					 (
						  FenladexServerPagesVFields.Current.spe_documentation
						, DetailsEditFieldOptions.IncludeNewFlag
						, null
						, null
						, null
					 );
		}

		/// <summary>
		/// Constructor
		/// </summary>
        public ServerPageEdit() : base(cellDefinitions, Label.Fixed(7306, "Draritix Producer Server Pages", "Server Pages", "Serverpagina's", "Serverpagina's", "Serverpagina's")) { }
		#endregion

		/// <summary>
		/// The help topic.
		/// </summary>
		public override string HelpTopic { get { return "pl_server_pages"; } }

		/// <summary>
		/// Returns an empty filter for a null item, the base conversion otherwise, and null once
		/// the handler has run if either path throws.
		/// </summary>
		protected override FilterObject ConvertDataItemToEntity(object dataItem)
		{
			try
			{
				if (dataItem == null)
				{

					return new FilterObject();
				}
				else
				{
					return base.ConvertDataItemToEntity(dataItem);
				}
			}
			catch (Exception exc)
			{
				var handled = UtilityBase.Current.HandleUnexpectedException(exc, true, null, true);
			}

			return null;
		}

		protected override void InitializeDocument()
		{
		    try
			{
				bool toolVisible = false;
				// Uses the same fixed label as the constructor, which resolves to the same name
				// string.
				var isPrivileged = UtilityBase.Current.IsUserPrivileged(Label.Fixed(7306, "Draritix Producer Server Pages", "Server Pages", "Serverpagina's", "Serverpagina's", "Serverpagina's"), out toolVisible);
		    }
		    catch (Exception exc)
		    {
				var handled = UtilityBase.Current.HandleUnexpectedException(exc, true, null, true);
		    }
		}
	}

	/// <summary>
	/// The fixed labels that the screens name their functions by: a number and the label's texts, of which the first is
	/// its name.
	/// </summary>
	internal static class FixedLabelExtensions
	{
		/// <summary>
		/// Extension block that adds Fixed as a static member of Label, so Label.Fixed calls
		/// compile against it.
		/// </summary>
		extension(Label)
		{
			// Returns name alone and ignores number and texts, so Fixed(7306, "Draritix Producer
			// Server Pages", ...) yields "Draritix Producer Server Pages".
			public static string Fixed(int number, string name, params string[] texts) => name;
		}
	}
}
