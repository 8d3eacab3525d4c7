/*
 * Builds a Windows Forms list for the reference-constraint view entity on top of ListBase, which
 * is typed with that entity's collection, entity, factory, fields and relations classes. A static
 * constructor runs once and fills a shared column-definition collection with fourteen columns, one
 * per view field, whose option and flag values are read from embedded data rather than written
 * inline. Each instance passes that same collection and an embedded string to the base
 * constructor. Overrides then supply the help topic, the summary and add/edit forms, the icon, the
 * title, and a privilege check at document initialization that routes any exception to the shared
 * unexpected-exception handler.
 */
namespace Draritix.Producer.Windows.Forms.Lists
{
   using System;
   using System.Collections.Generic;
   using System.Windows.Forms;
   using Draritix.Data;
   using Draritix.Producer;
   using Draritix.Producer.Windows.Forms;
   using Draritix.Producer.Data;
   using Draritix.Producer.Windows.Forms.Properties;
   using Draritix.Windows.Forms;
   using Lookups;
   
   
	/// <summary>
	/// List of entities.
	/// </summary>
	public class RefConstraintList : ListBase<Draritix.Producer.Data.FenladexRefConstraintsVCollection, Draritix.Producer.Data.FenladexRefConstraintsVEntity, Draritix.Producer.Data.FenladexRefConstraintsVFactory, Draritix.Producer.Data.FenladexRefConstraintsVFields, Draritix.Producer.Data.FenladexRefConstraintsVRelations>
	{
		/// <summary>
		/// Shared by every RefConstraintList instance; it is filled only in the static constructor,
		/// so all lists work from the same column set.
		/// </summary>
		private static ColumnDefinitionCollection columnDefinitions;
		/// <summary>
		/// The runtime runs this once per type, before the first instance is constructed or static
		/// member is used, so columnDefinitions is already populated when the instance constructor
		/// hands it to the base class.
		/// </summary>
		static RefConstraintList()
		{
			columnDefinitions = new ColumnDefinitionCollection();
			
            // Each Add passes the field, then an enum value and three booleans, all read from
            // embedded data, and null for every other argument. The reads go in steps of four, and
            // each column uses the next four: column k (counting from 0) starts at 58504 + 16k, so
            // the first column reads 58504 to 58516 and the fourteenth (k = 13) starts at 58712.
            columnDefinitions.Add(
            Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.rct_name,
            null,
            null,
            null,
            null,
            (ColumnOptions) EmbeddedDataReader.ReadInt32(58504),
            null,
            null,
            EmbeddedDataReader.ReadInt32(58508) != 0,
            EmbeddedDataReader.ReadInt32(58512) != 0,
            EmbeddedDataReader.ReadInt32(58516) != 0,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null
            );
			// Same argument pattern as the first column, with its reads starting 16 past the
			// previous column's, at 58520.
			columnDefinitions.Add(
            Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.rct_role_code,
            null,
            null,
            null,
            null,
            (ColumnOptions) EmbeddedDataReader.ReadInt32(58520),
            null,
            null,
            EmbeddedDataReader.ReadInt32(58524) != 0,
            EmbeddedDataReader.ReadInt32(58528) != 0,
            EmbeddedDataReader.ReadInt32(58532) != 0,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null
            );
			columnDefinitions.Add(
            Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.rct_sorting_order,
            null,
            null,
            null,
            null,
            (ColumnOptions) EmbeddedDataReader.ReadInt32(58536),
            null,
            null,
            EmbeddedDataReader.ReadInt32(58540) != 0,
            EmbeddedDataReader.ReadInt32(58544) != 0,
            EmbeddedDataReader.ReadInt32(58548) != 0,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null
            );
			// The from-side fields start here: application, table and name columns followed by the
			// from role label. The to-side block that follows repeats the same order for the to
			// fields.
			columnDefinitions.Add(
            Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.apn_from_code,
            null,
            null,
            null,
            null,
            (ColumnOptions) EmbeddedDataReader.ReadInt32(58552),
            null,
            null,
            EmbeddedDataReader.ReadInt32(58556) != 0,
            EmbeddedDataReader.ReadInt32(58560) != 0,
            EmbeddedDataReader.ReadInt32(58564) != 0,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null
            );
			columnDefinitions.Add(
            Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.tbe_from_code,
            null,
            null,
            null,
            null,
            (ColumnOptions) EmbeddedDataReader.ReadInt32(58568),
            null,
            null,
            EmbeddedDataReader.ReadInt32(58572) != 0,
            EmbeddedDataReader.ReadInt32(58576) != 0,
            EmbeddedDataReader.ReadInt32(58580) != 0,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null
            );
			columnDefinitions.Add(
            Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.tcn_from_name,
            null,
            null,
            null,
            null,
            (ColumnOptions) EmbeddedDataReader.ReadInt32(58584),
            null,
            null,
            EmbeddedDataReader.ReadInt32(58588) != 0,
            EmbeddedDataReader.ReadInt32(58592) != 0,
            EmbeddedDataReader.ReadInt32(58596) != 0,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null
            );
			columnDefinitions.Add(
            Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.rct_role_label_from,
            null,
            null,
            null,
            null,
            (ColumnOptions) EmbeddedDataReader.ReadInt32(58600),
            null,
            null,
            EmbeddedDataReader.ReadInt32(58604) != 0,
            EmbeddedDataReader.ReadInt32(58608) != 0,
            EmbeddedDataReader.ReadInt32(58612) != 0,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null
            );
			columnDefinitions.Add(
            Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.apn_to_code,
            null,
            null,
            null,
            null,
            (ColumnOptions) EmbeddedDataReader.ReadInt32(58616),
            null,
            null,
            EmbeddedDataReader.ReadInt32(58620) != 0,
            EmbeddedDataReader.ReadInt32(58624) != 0,
            EmbeddedDataReader.ReadInt32(58628) != 0,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null
            );
			columnDefinitions.Add(
            Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.tbe_to_code,
            null,
            null,
            null,
            null,
            (ColumnOptions) EmbeddedDataReader.ReadInt32(58632),
            null,
            null,
            EmbeddedDataReader.ReadInt32(58636) != 0,
            EmbeddedDataReader.ReadInt32(58640) != 0,
            EmbeddedDataReader.ReadInt32(58644) != 0,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null
            );
			columnDefinitions.Add(
            Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.tcn_to_name,
            null,
            null,
            null,
            null,
            (ColumnOptions) EmbeddedDataReader.ReadInt32(58648),
            null,
            null,
            EmbeddedDataReader.ReadInt32(58652) != 0,
            EmbeddedDataReader.ReadInt32(58656) != 0,
            EmbeddedDataReader.ReadInt32(58660) != 0,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null
            );
			columnDefinitions.Add(
            Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.rct_role_label_to,
            null,
            null,
            null,
            null,
            (ColumnOptions) EmbeddedDataReader.ReadInt32(58664),
            null,
            null,
            EmbeddedDataReader.ReadInt32(58668) != 0,
            EmbeddedDataReader.ReadInt32(58672) != 0,
            EmbeddedDataReader.ReadInt32(58676) != 0,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null
            );
			// The two flag fields and the documentation field close the set, with reads running up
			// to 58724.
			columnDefinitions.Add(
            Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.rct_create_flag,
            null,
            null,
            null,
            null,
            (ColumnOptions) EmbeddedDataReader.ReadInt32(58680),
            null,
            null,
            EmbeddedDataReader.ReadInt32(58684) != 0,
            EmbeddedDataReader.ReadInt32(58688) != 0,
            EmbeddedDataReader.ReadInt32(58692) != 0,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null
            );
			columnDefinitions.Add(
            Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.rct_display_flag,
            null,
            null,
            null,
            null,
            (ColumnOptions) EmbeddedDataReader.ReadInt32(58696),
            null,
            null,
            EmbeddedDataReader.ReadInt32(58700) != 0,
            EmbeddedDataReader.ReadInt32(58704) != 0,
            EmbeddedDataReader.ReadInt32(58708) != 0,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null
            );
			// The last column, at k = 13, is the one whose offsets begin at 58712, which confirms
			// the 16-per-column spacing.
			columnDefinitions.Add(
            Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.rct_documentation,
            null,
            null,
            null,
            null,
            (ColumnOptions) EmbeddedDataReader.ReadInt32(58712),
            null,
            null,
            EmbeddedDataReader.ReadInt32(58716) != 0,
            EmbeddedDataReader.ReadInt32(58720) != 0,
            EmbeddedDataReader.ReadInt32(58724) != 0,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null
            );
		}
		
		/// <summary>
		/// Passes the static collection itself, which is a reference type and so is not copied,
		/// along with a string read from embedded storage, to the base list constructor.
		/// </summary>
		public RefConstraintList() : 
                base(RefConstraintList.columnDefinitions, 
                     EmbeddedStringReader.ReadString(73902))
		{
			
		}
		
		/// <summary>
		/// Called when the help specific to a list is displayed.
		/// </summary>
		public override string HelpTopic
		{
			// The topic name comes from the embedded string store, so changing the help target
			// means changing that stored entry, not this code.
			get
			{
				return EmbeddedStringReader.ReadString(73833);
			}
		}
		
		/// <summary>
		/// Returns a new summary form on each call rather than reusing one, so the base class
		/// receives a fresh form every time it asks.
		/// </summary>
		protected override ISummaryBaseForm CreateSummaryForm()
		{
			return new RefConstraintSummaryForm();
		}
		
		/// <summary>
		/// Like the summary form, a new edit form is created on every call; the base class decides
		/// when it is used.
		/// </summary>
		protected override IDetailsEditBaseForm CreateAddEditForm()
		{
			return new RefConstraintEditForm();
		}
		
		/// <summary>
		/// Perform document initialization (like security).
		/// </summary>
		protected override void InitializeDocument()
		{
			// Wraps the privilege lookup so that any exception it throws goes to the shared
			// handler instead of escaping from InitializeDocument.
			try
			{
                // Because the local is passed as an out argument on the next line, C# requires
                // IsUserPrivileged to assign it, so this starting value from embedded data does
                // not survive the call.
                bool bForceUnlock = EmbeddedDataReader.ReadInt32(58492) != 0;
				// The privilege name is read from embedded strings; the call's result goes into
				// bForceUnlock through the out parameter.
				UtilityBase.Current.IsUserPrivileged(EmbeddedStringReader.ReadString(43925), out bForceUnlock);
			}
			catch (System.Exception exception)
			{
				// The handler receives the exception, two booleans from embedded data (offsets
				// 58496 and 58500, just before the column block), a null, and the value held in
				// StringHolder.
				UtilityBase.Current.HandleUnexpectedException(exception, EmbeddedDataReader.ReadInt32(58496) != 0, null, EmbeddedDataReader.ReadInt32(58500) != 0, StringHolder.Value);
			}
		}
		
		/// <summary>
		/// The image to display left of the document title on the window.
		/// </summary>
		public override System.Drawing.Image IconSmall
		{
			// Returns the same static resource image on every access.
			get
			{
				// Resources exposes images from the project's resource file through generated
				// properties; this one is the list's small icon.
				return Draritix.Producer.Windows.Forms.Properties.Resources.folder_frm_rct_all;
			}
		}
		
		/// <summary>
		/// The title of the list (to be) displayed in the list or on the module homeform.
		/// </summary>
		public override string BaseTitle
		{
			// The title is read from the current data context's translations on each access, so it
			// follows whichever translation set that context holds at that moment.
			get
			{
				return Draritix.Producer.Data.DataContext.Current.Translations.fenladex_ref_constraints;
			}
		}
	}
}
