/*
 * Defines two read-only detail editors, one for glossary term rows and one for index column rows,
 * each a DetailsEditBase subclass bound to its own collection, entity, factory, fields and
 * relations types. Each class builds its cell layout once, in a static constructor, into a static
 * collection. Every instance then passes that same layout and its view constant to the base
 * constructor. Both classes share the same guard in ConvertDataItemToEntity, the same privilege
 * lookup in InitializeDocument, and a HelpTopic that returns the view constant also given to the
 * base.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Draritix.Producer.Data;
using FW = Draritix.Producer.Windows.Forms;
using I = Draritix.Producer.Windows.Forms.Integration;


namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Represents a glossary term in the glossary. Used to define the common understanding of business terms in the business and within a reference architecture.
	/// </summary>
	public class GlossaryTermEdit : DetailsEditBase< FenladexGlossaryTermsVCollection, FenladexGlossaryTermsVEntity, 
			FenladexGlossaryTermsVFactory, FenladexGlossaryTermsVFields, FenladexGlossaryTermsVRelations >
	{
		#region Member Variables

		/// <summary>
		/// Shared by every GlossaryTermEdit instance; it is filled by the static constructor before
		/// any instance constructor can pass it to the base.
		/// </summary>
		private static DetailsEditCellDefinitionCollection cellDefinitions;

		#endregion

		#region Construction and Destruction

		/// <summary>
		///  Static Constructor
		/// </summary>
		static GlossaryTermEdit()
		{
			// The static constructor runs once per type, so the layout is built a single time
			// however many editors are opened.
			cellDefinitions = new DetailsEditCellDefinitionCollection();
			// All six fields go into one column of the default group, in the order they are added
			// here.
			DetailsEditColumnDefinition DetailsEditColumnDefinition = cellDefinitions.DefaultGroup.Add();
			// Only the first two fields carry PicklistOptions, each built from a data-context
			// factory and two fields of that factory. The other four are added with the same
			// arguments but no picklist.
			DetailsEditColumnDefinition.Add(FenladexGlossaryTermsVFields.Current.gsy_code, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null, new Draritix.Producer.Windows.Forms.PicklistOptions(Draritix.Producer.Data.DataContext.Current.FenladexGsyPicklistRFactory, Draritix.Producer.Data.FenladexGsyPicklistRFields.Current.gsy_label, Draritix.Producer.Data.FenladexGsyPicklistRFields.Current.gsy_code, null, null, null));
			DetailsEditColumnDefinition.Add(FenladexGlossaryTermsVFields.Current.apn_code, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null, new Draritix.Producer.Windows.Forms.PicklistOptions(Draritix.Producer.Data.DataContext.Current.FenladexApnPicklistRFactory, Draritix.Producer.Data.FenladexApnPicklistRFields.Current.apn_label, Draritix.Producer.Data.FenladexApnPicklistRFields.Current.apn_code, null, null, null));
			// Every field here is DetailsEditFieldOptions.ReadOnly, so this editor only displays a
			// glossary term.
			DetailsEditColumnDefinition.Add(FenladexGlossaryTermsVFields.Current.gtm_term, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null);
			DetailsEditColumnDefinition.Add(FenladexGlossaryTermsVFields.Current.gtm_language_independent_flag, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null);
			DetailsEditColumnDefinition.Add(FenladexGlossaryTermsVFields.Current.gtm_definition, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null);
			DetailsEditColumnDefinition.Add(FenladexGlossaryTermsVFields.Current.gtm_documentation, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null);
		}

		/// <summary>
		///  Constructor
		/// 
		/// </summary>
		public GlossaryTermEdit() : base( cellDefinitions, UtilityBase.VIEW_GLOSSARY_TERM_EDIT )
		{
		}

		#endregion

		#region Other Methods

		/// <summary>
		/// A null item gives null without calling the base. Any exception from the base conversion
		/// goes to HandleUnexpectedException, and the method then falls through to return null, so
		/// callers must treat null both as "no item" and as "conversion failed".
		/// </summary>
		protected override Draritix.Data.FilterObject ConvertDataItemToEntity(object dataItem)
		{
			try
			{
				if( dataItem == null )
				{
					return null;
				}
				else
				{
					return base.ConvertDataItemToEntity( dataItem );
				}
			}
			catch( Exception exception )
			{
				// Exceptions are caught here rather than thrown to the caller, which leads to the
				// final return null.
				bool rethrow = UtilityBase.Current.HandleUnexpectedException( exception, false, null, false );
			}

			return null;
		}

		#endregion

		#region Overwritten Methods

		/// <summary>
		/// The help topic reuses the view constant that the constructor gives to the base.
		/// </summary>
		public override string HelpTopic
		{
			get
			{
				return UtilityBase.VIEW_GLOSSARY_TERM_EDIT;
			}
		}

		/// <summary>
		/// Asks UtilityBase whether the signed-on user is privileged for this view. Failures are
		/// routed to HandleUnexpectedException instead of escaping document setup.
		/// </summary>
		protected override void InitializeDocument()
		{
			try
			{
				bool hasSignedOnUserLinkToApplication = true;

				if( UtilityBase.Current.IsUserPrivileged( UtilityBase.VIEW_GLOSSARY_TERM_EDIT, out hasSignedOnUserLinkToApplication ) )
				{
				}
			}
			catch( Exception exception )
			{
				bool rethrow = UtilityBase.Current.HandleUnexpectedException( exception, false, null, false );
			}
		}

		/// <summary>
		/// The 16-pixel resource that the base class shows as this editor's small icon.
		/// </summary>
		public override Image IconSmall
		{
			get
			{
        return Draritix.Producer.Windows.Forms.Properties.Resources.glossary_term_16;
			}
		}

		#endregion
	}

	/// <summary>
	/// An index column is a reference to a table column which can be used to enhance system performance for queries or constraints.
	/// </summary>
	public class IndexColumnEdit : DetailsEditBase< FenladexIndexColumnsVCollection, FenladexIndexColumnsVEntity, 
			FenladexIndexColumnsVFactory, FenladexIndexColumnsVFields, FenladexIndexColumnsVRelations >
	{
		#region Member Variables

		/// <summary>
		/// A single layout for all IndexColumnEdit instances, built once in the static constructor
		/// below.
		/// </summary>
		private static DetailsEditCellDefinitionCollection cellDefinitions;

		#endregion

		#region Construction and Destruction

		/// <summary>
		///  Static Constructor
		/// </summary>
		static IndexColumnEdit()
		{
			// The pattern matches GlossaryTermEdit: one column in the default group, with every
			// field read-only.
			cellDefinitions = new DetailsEditCellDefinitionCollection();
			DetailsEditColumnDefinition DetailsEditColumnDefinition = cellDefinitions.DefaultGroup.Add();
			// The first two fields get PicklistOptions built from the indexes and table columns
			// factories. icn_position is added without one.
			DetailsEditColumnDefinition.Add(FenladexIndexColumnsVFields.Current.idx_name, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null, new Draritix.Producer.Windows.Forms.PicklistOptions(Draritix.Producer.Data.DataContext.Current.FenladexIndexesVFactory, Draritix.Producer.Data.FenladexIndexesVFields.Current.idx_label, Draritix.Producer.Data.FenladexIndexesVFields.Current.idx_name, null, null, null));
			DetailsEditColumnDefinition.Add(FenladexIndexColumnsVFields.Current.tcn_name, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null, new Draritix.Producer.Windows.Forms.PicklistOptions(Draritix.Producer.Data.DataContext.Current.FenladexTableColumnsVFactory, Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_label, Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_name, null, null, null));
			DetailsEditColumnDefinition.Add(FenladexIndexColumnsVFields.Current.icn_position, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null);
		}

		/// <summary>
		///  Constructor
		/// 
		/// </summary>
		public IndexColumnEdit() : base( cellDefinitions, UtilityBase.VIEW_INDEX_COLUMN_EDIT )
		{
		}

		#endregion

		#region Overwritten Methods

		public override string HelpTopic
		{
			get
			{
				return UtilityBase.VIEW_INDEX_COLUMN_EDIT;
			}
		}

		/// <summary>
		/// The same contract as in GlossaryTermEdit: null in gives null out, and a failed base
		/// conversion is reported and then also gives null.
		/// </summary>
		protected override Draritix.Data.FilterObject ConvertDataItemToEntity(object dataItem)
		{
			try
			{
				if( dataItem == null )
				{
					return null;
				}
				else
				{
					return base.ConvertDataItemToEntity( dataItem );
				}
			}
			catch( Exception exception )
			{
				// The caught exception is passed to the shared handler, and execution continues to
				// return null.
				bool rethrow = UtilityBase.Current.HandleUnexpectedException( exception, false, null, false );
			}

			return null;
		}

		/// <summary>
		/// Runs the privilege check for VIEW_INDEX_COLUMN_EDIT, with any exception sent to
		/// HandleUnexpectedException.
		/// </summary>
		protected override void InitializeDocument()
		{
			try
			{
				bool hasSignedOnUserLinkToApplication = true;

				if( UtilityBase.Current.IsUserPrivileged( UtilityBase.VIEW_INDEX_COLUMN_EDIT, out hasSignedOnUserLinkToApplication ) )
				{
				}
			}
			catch( Exception exception )
			{
				bool rethrow = UtilityBase.Current.HandleUnexpectedException( exception, false, null, false );
			}
		}

		/// <summary>
		/// Returns the index-column icon resource as this editor's small icon.
		/// </summary>
		public override Image IconSmall
		{
			get
			{
        return Draritix.Producer.Windows.Forms.Properties.Resources.index_column_16;
			}
		}

		#endregion
	}
}
