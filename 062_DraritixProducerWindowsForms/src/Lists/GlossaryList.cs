/*
 * Sets up the glossary list screen on top of the generic ListBase. The base gets a column set
 * built once in the static constructor and the name "fenladex_glossaries", and the overrides
 * supply the help topic, icon, translated title and the summary and add/edit forms. The default
 * fields are the configured columns plus gsy_id, and a static method exposes them so callers need
 * no instance. When the document initializes, an export entry is added to the context menu only
 * for users with the "Glossaries_Export" privilege, and its click handler branches on how many
 * rows are selected.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;

using Draritix.Producer.Exceptions;
using Draritix.Data;
using Draritix.Producer.Data;

#pragma warning disable 1591

namespace Draritix.Producer.Windows.Forms.Lists {

  /// <summary>
  /// All five type arguments come from the FenladexGlossariesV family, the same one whose fields
  /// fill the column definitions below.
  /// </summary>
  public class GlossaryList : ListBase<FenladexGlossariesVCollection, FenladexGlossariesVEntity, FenladexGlossariesVFactory, FenladexGlossariesVFields, FenladexGlossariesVRelations>
  {
    /// <summary>
    /// Every instance shares this collection, which the static constructor fills once and each
    /// constructor hands to the base.
    /// </summary>
    static private ColumnDefinitionCollection columnDefinitions;

    /// <summary>
    /// Runs once before the type is first used, so the columns exist before any constructor reaches
    /// the base call. Each Add passes one view field and then 23 option arguments, all null, zero,
    /// false or an empty Nullable, so the six columns differ only in their field.
    /// </summary>
    static GlossaryList () {
        columnDefinitions = new ColumnDefinitionCollection();
    columnDefinitions.Add(FenladexGlossariesVFields.Current.apn_code,
     (string)null,
    (string)null,
     (string)null,
    default(int?),
    0,
    (string)null,
    new Nullable<bool>(),
  false,
      false,
      false,
      (CustomDataFilterEventHandler)null,
      (string)null, 
      (Type)null, 
      (GetDataSourceEventHandler)null, 
      (IFactory)null, 
       (string)null, 
      (string)null, 
      (EntityField)null,
      (EntityField)null,
      (GetListFilterObjectEventHandler)null,
      (EntityField)null,
      (System.Drawing.Image)null,
      new Nullable<bool>()
     );
    columnDefinitions.Add(FenladexGlossariesVFields.Current.gsy_code,
     (string)null,
    (string)null,
     (string)null,
    default(int?),
    0,
    (string)null,
    new Nullable<bool>(),
  false,
      false,
      false,
      (CustomDataFilterEventHandler)null,
      (string)null, 
      (Type)null, 
      (GetDataSourceEventHandler)null, 
      (IFactory)null, 
       (string)null, 
      (string)null, 
      (EntityField)null,
      (EntityField)null,
      (GetListFilterObjectEventHandler)null,
      (EntityField)null,
      (System.Drawing.Image)null,
      new Nullable<bool>()
     );
    columnDefinitions.Add(FenladexGlossariesVFields.Current.gsy_description,
     (string)null,
    (string)null,
     (string)null,
    default(int?),
    0,
    (string)null,
    new Nullable<bool>(),
  false,
      false,
      false,
      (CustomDataFilterEventHandler)null,
      (string)null, 
      (Type)null, 
      (GetDataSourceEventHandler)null, 
      (IFactory)null, 
       (string)null, 
      (string)null, 
      (EntityField)null,
      (EntityField)null,
      (GetListFilterObjectEventHandler)null,
      (EntityField)null,
      (System.Drawing.Image)null,
      new Nullable<bool>()
     );
    columnDefinitions.Add(FenladexGlossariesVFields.Current.lge_code,
     (string)null,
    (string)null,
     (string)null,
    default(int?),
    0,
    (string)null,
    new Nullable<bool>(),
  false,
      false,
      false,
      (CustomDataFilterEventHandler)null,
      (string)null, 
      (Type)null, 
      (GetDataSourceEventHandler)null, 
      (IFactory)null, 
       (string)null, 
      (string)null, 
      (EntityField)null,
      (EntityField)null,
      (GetListFilterObjectEventHandler)null,
      (EntityField)null,
      (System.Drawing.Image)null,
      new Nullable<bool>()
     );
    columnDefinitions.Add(FenladexGlossariesVFields.Current.gsy_copyright,
     (string)null,
    (string)null,
     (string)null,
    default(int?),
    0,
    (string)null,
    new Nullable<bool>(),
  false,
      false,
      false,
      (CustomDataFilterEventHandler)null,
      (string)null, 
      (Type)null, 
      (GetDataSourceEventHandler)null, 
      (IFactory)null, 
       (string)null, 
      (string)null, 
      (EntityField)null,
      (EntityField)null,
      (GetListFilterObjectEventHandler)null,
      (EntityField)null,
      (System.Drawing.Image)null,
      new Nullable<bool>()
     );
    columnDefinitions.Add(FenladexGlossariesVFields.Current.gsy_documentation,
     (string)null,
    (string)null,
     (string)null,
    default(int?),
    0,
    (string)null,
    new Nullable<bool>(),
  false,
      false,
      false,
      (CustomDataFilterEventHandler)null,
      (string)null, 
      (Type)null, 
      (GetDataSourceEventHandler)null, 
      (IFactory)null, 
       (string)null, 
      (string)null, 
      (EntityField)null,
      (EntityField)null,
      (GetListFilterObjectEventHandler)null,
      (EntityField)null,
      (System.Drawing.Image)null,
      new Nullable<bool>()
     );
        }
        
    /// <summary>
    /// Every instance passes the same static column collection, along with the list name.
    /// </summary>
    public GlossaryList()
      : base(columnDefinitions, "fenladex_glossaries")
    {
    }

    /// <summary>
    /// Delegates to the static version so instance and static callers get the same field list.
    /// </summary>
    public override List<EntityField> GetDefaultFields()
    {
      return GetDefaultFieldsS();
    }

    static public List<EntityField> GetDefaultFieldsS()
    {
      // These are the fields of the six configured columns. gsy_id has no column definition, so it
      // is supplied separately in a one-element array.
      var result = columnDefinitions.GetFields();
      return DataUtility.Append<EntityField>(result, new EntityField[]
                      {
                        FenladexGlossariesVFields.Current.gsy_id
                      });
    }

    public override string HelpTopic
    {
      get
      {
        return "Glossaries";
      }
    }        

    protected override ISummaryBaseForm CreateSummaryForm()
    {
      return new GlossarySummaryForm();
    }

    protected override IDetailsEditBaseForm CreateAddEditForm()
    {
      return new GlossaryEditForm();
    }

    protected override void InitializeDocument()
    {
      try
      {
        bool hasGroupPrivilege;
        // The return value, kept as groupExists, and the out flag hasGroupPrivilege must both be
        // true for the export entry to be added. If the first is false the switch is skipped, and
        // if only the second is false no case matches.
        bool groupExists = UtilityBase.Current.IsUserPrivileged("Glossaries_Export", out hasGroupPrivilege);

        if(groupExists)
        {
          switch(hasGroupPrivilege)
          {
            case true:
              // The button text comes from the current translations, and clicks go to the export
              // handler below.
              CustomContextMenuButtons.Add(DataContext.Current.Translations.fenladex_export, null, new System.EventHandler(this.glossaryExportToolStripMenuItem_Click));
                    break;
        }
        }
      }
      catch(Exception e)
      {
        // An exception from the privilege check or the menu setup goes to the shared handler and
        // does not escape initialization.
        UtilityBase.Current.HandleUnexpectedException(e, false);
      }
    }

    /// <summary>
    /// More than one selected row takes the first branch. Zero or one selected row shows a Yes/No
    /// warning that the export covers all glossaries.
    /// </summary>
    private void glossaryExportToolStripMenuItem_Click(object sender, EventArgs e)
      {
      try
      {
      if (SelectedRows.Count > 1)
      {
        var item = this.SelectedRow;
      }
      else {
      // The caption joins a fixed prefix with the application name from UtilityBase.
      DialogResult dialogResult = MessageBox.Show("Be careful this exports all glossaries. You can limit the export data by selecting a glossary. Export all?", "FRM Solutions: " + UtilityBase.Current.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
      }
      }
      catch(Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex, false);
      }
    }

    public override System.Drawing.Image IconSmall
    {
      get
      {
        return Draritix.Producer.Windows.Forms.Properties.Resources.folder_frm_gsy_all;
      }
    }

    public override string BaseTitle
    {
      get
      {
        // The title is read from the current translations on every get.
        return DataContext.Current.Translations.fenladex_glossaries;
      }
    }
  }
}
#pragma warning restore 1591
