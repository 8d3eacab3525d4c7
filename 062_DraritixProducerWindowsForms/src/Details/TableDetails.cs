/*
 * Provides the details form for table definition records, built on DetailsBase with the table-view
 * collection, entity, factory, fields and relations types. A static constructor builds one shared
 * cell definition collection listing the table's fields, each with options read as an integer from
 * EmbeddedDataReader. Every instance passes that collection and the key
 * "Draritix.Producer.Details.Table" to the base constructor. The overrides supply the help topic
 * prefix, the small icon, and the edit and summary forms. InitializeDocument runs a privilege
 * query for the same key and hands any exception to the shared unexpected-exception handler.
 */
using System;
using System.Drawing;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;
using Infragistics.Win;
using Draritix.Producer.Windows.Forms.Analysis;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Draritix.Producer.Verification;
using Draritix.Producer.Windows.Forms.Core;
using Draritix.Producer.Windows.Forms.Scenario;
using Lookups;


namespace Draritix.Producer.Windows.Forms.Details
{
  /// <summary>
  /// Details form for a table definition.
  /// </summary>
  public class TableDetails : DetailsBase
      <
        Draritix.Producer.Data.FenladexTablesVCollection,
        Draritix.Producer.Data.FenladexTablesVEntity,
        Draritix.Producer.Data.FenladexTablesVFactory,
        Draritix.Producer.Data.FenladexTablesVFields,
        Draritix.Producer.Data.FenladexTablesVRelations
      >
  {
    /// <summary>
    /// One collection is shared by every instance, so a change to it affects every TableDetails
    /// form.
    /// </summary>
    private static DetailsCellDefinitionCollection cellDefinitions;

    /// <summary>
    /// Runs once, before the first instance is built or any static member is used, so the
    /// constructor below always receives a filled collection.
    /// </summary>
    static TableDetails()
    {
      cellDefinitions = new DetailsCellDefinitionCollection();

      // Every field below goes into this one column of the default group; no other group or column
      // is created.
      DetailsColumnDefinition cd = cellDefinitions.DefaultGroup.Add();

// Each Add passes a field from FenladexTablesVFields.Current, the options as the integer
// EmbeddedDataReader returns for an offset cast to DetailsFieldOptions, and null for every
// remaining argument. The offsets rise by 4 per field, from 49660 here to 49756 for tbe_icon_url,
// so no two fields share an options value.
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.apn_code, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49660), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_code, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49664), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_name, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49668), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_legacy_name, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49672), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_default_ref_columns, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49676), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_label_singular, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49680), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_label_plural, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49684), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_label_singular_ref, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49688), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_label_plural_ref, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49692), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_create_flag, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49696), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_is_interface_flag, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49700), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_create_history_flag, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49704), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_show_history_flag, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49708), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_partition_flag, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49712), null, null, null, null, null, null, null, null);
// Same pattern as the other fields: offset 49716 is 49660 plus 4 times 14, as tbe_number_rows is
// the fifteenth field added.
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_number_rows, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49716), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_definition, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49720), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_example, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49724), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_documentation, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49728), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_grant_select_flag, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49732), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_grant_insert_flag, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49736), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_grant_update_flag, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49740), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_grant_delete_flag, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49744), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_attach_documents_flag, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49748), null, null, null, null, null, null, null, null);
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_data_ind, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49752), null, null, null, null, null, null, null, null);
// Last field, at offset 49756, which is 49660 plus 4 times 24 for the twenty-fifth entry; a field
// added after it would need its own offset.
cd.Add(Draritix.Producer.Data.FenladexTablesVFields.Current.tbe_icon_url, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(49756), null, null, null, null, null, null, null, null);
}

    /// <summary>
    /// Initializes a new TableDetails class.
    /// </summary>
    public TableDetails()
        : base(cellDefinitions, "Draritix.Producer.Details.Table")
    {
    }

    /// <summary>
    /// Gets the prefix for determining the help topic.
    /// </summary>
    public override string HelpTopic
    {
      get
      {
        // The same constant for every instance, used by the base as the prefix for finding the
        // help topic.
        return "producerTable__HRDETAILS";
      }
    }


    /// <summary>Create a matching edit form.</summary>
    protected override IDetailsEditBaseForm CreateEditForm()
    {
      // Each call returns a new TableEditForm, so one edit session's form is never reused for
      // another.
      return new TableEditForm();
    }

    /// <summary>Create a matching summary form.</summary>
    protected override ISummaryBaseForm CreateSummaryForm()
    {
      // Each call returns a new TableSummaryForm, the summary counterpart of the edit form above.
      return new TableSummaryForm();
    }


    /// <summary>
    /// Initializes the document and checks the user's permissions.
    /// </summary>
    protected override void InitializeDocument()
    {
      try
      {
        bool bMayUpdate = false;
        // The key matches the one given to the base constructor, so the permission check refers to
        // the same form identity; the result comes back through the out parameter.
        UtilityBase.Current.IsUserPrivileged("Draritix.Producer.Details.Table", out bMayUpdate);
      }
      catch (Exception ex)
      {
        // The exception is handled here and not rethrown, so InitializeDocument returns normally.
        // Both boolean arguments come from testing whether the reader's integers at offsets 49652
        // and 49656 differ from zero, and StringHolder.Value is passed last.
        UtilityBase.Current.HandleUnexpectedException(ex, EmbeddedDataReader.ReadInt32(49652) != 0, null, EmbeddedDataReader.ReadInt32(49656) != 0, StringHolder.Value);
      }
    }


    /// <summary>
    /// Gets the icon for the details form.
    /// </summary>
    public override System.Drawing.Image IconSmall
    {
      get
      {
        // The same resource image, frm_tbe_all, is returned on every get.
        return Draritix.Producer.Windows.Forms.Properties.Resources.frm_tbe_all;
      }
    }
  }
}
