/*
 * Shows document templates in a filterable, sortable grid built on the shared list base class. The
 * static constructor builds one column definition set, shared by every instance and passed to the
 * base constructor with the list key "queryToolTemplateList". The file size column's displayed
 * text comes from a custom filter handler. That handler finds the row's entity in Collection by
 * row index and returns its dct_file_size_c value. GetDefaultFields adds that field so it is
 * loaded even though it has no column of its own. The summary form, add/edit form, icon and title
 * overrides all return null.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.Misc;

using Draritix.Data;
using Draritix.Producer.Data;

#endregion

namespace Draritix.Producer.Windows.Forms
{
  public class DmsTemplatesList : ListBase<FenladexQuerytoolTemplatesRCollection, FenladexQuerytoolTemplatesREntity, FenladexQuerytoolTemplatesRFactory, FenladexQuerytoolTemplatesRFields, FenladexQuerytoolTemplatesRRelations>
  {
    #region Members

    /// <summary>
    /// Static, so it is built once by the static constructor before any instance exists, and every
    /// instance shares it.
    /// </summary>
    private static ColumnDefinitionCollection columnDefinitions = null;

    #endregion

    static DmsTemplatesList()
    {
      columnDefinitions = new ColumnDefinitionCollection();

      // The custom filter handler swaps the display text for dct_file_size_c, while the value held
      // by the cell stays dct_file_size.
      columnDefinitions.Add(FenladexQuerytoolTemplatesRFields.Current.dct_file_size,     "$[BASE]_FIELD_FILESIZE",     120, ColumnOptions.AllowFilterRow, visible: true, allowHide: true, allowMove: true, allowSort: true,
                            customFilterHandler: dct_file_size_CustomDataFilter);

      columnDefinitions.Add(FenladexQuerytoolTemplatesRFields.Current.dct_file_name,     "$[BASE]_FIELD_FILENAME",     120, ColumnOptions.AllowFilterRow, visible: true, allowHide: true, allowMove: true, allowSort: true);

      columnDefinitions.Add(FenladexQuerytoolTemplatesRFields.Current.dct_comment,     "$[BASE]_FIELD_COMMENT",     200, ColumnOptions.AllowFilterRow, visible: true, allowHide: true, allowMove: true, allowSort: true);

      columnDefinitions.Add(FenladexQuerytoolTemplatesRFields.Current.dct_status,     "$[BASE]_FIELD_STATUS",     120, ColumnOptions.AllowFilterRow, visible: true, allowHide: true, allowMove: true, allowSort: true);

      // The classifications column is formatted by the method named in formatterMethodName,
      // resolved by name rather than by a delegate.
      columnDefinitions.Add(FenladexQuerytoolTemplatesRFields.Current.dct_classifications_c,     "$[BASE]_FIELD_CLASSIFICATIONS",     120, ColumnOptions.AllowFilterRow, visible: true, allowHide: true, allowMove: true, allowSort: true,
          formatterMethodName: "FormatTemplateClassifications");

      columnDefinitions.Add(FenladexQuerytoolTemplatesRFields.Current.dct_type,     "$[BASE]_FIELD_TYPE",     120, ColumnOptions.AllowFilterRow, visible: true, allowHide: true, allowMove: true, allowSort: true);

      columnDefinitions.Add(FenladexQuerytoolTemplatesRFields.Current.dct_version_number,     "$[BASE]_FIELD_VERSION",     60, ColumnOptions.AllowFilterRow, visible: true, allowHide: true, allowMove: true, allowSort: true);

      columnDefinitions.Add(FenladexQuerytoolTemplatesRFields.Current.dct_ref_table_label,     "$[BASE]_FIELD_TABLELABEL",     200, ColumnOptions.AllowFilterRow, visible: true, allowHide: true, allowMove: true, allowSort: true);

      columnDefinitions.Add(FenladexQuerytoolTemplatesRFields.Current.dct_ref_nk,     "$[BASE]_FIELD_REF_NK",     180, ColumnOptions.AllowFilterRow, visible: true, allowHide: true, allowMove: true, allowSort: true);

      columnDefinitions.Add(FenladexQuerytoolTemplatesRFields.Current.dct_author_name,     "$[BASE]_FIELD_AUTHOR",     180, ColumnOptions.AllowFilterRow, visible: true, allowHide: true, allowMove: true, allowSort: true);

      columnDefinitions.Add(FenladexQuerytoolTemplatesRFields.Current.dct_date_created,     "$[BASE]_FIELD_DATE_CREATED",     120, ColumnOptions.AllowFilterRow, visible: true, allowHide: true, allowMove: true, allowSort: true);
    }

    #region Constructor

    /// <summary>
    /// Every instance gets the same static column definitions and the key "queryToolTemplateList".
    /// </summary>
    public DmsTemplatesList()
      : base(columnDefinitions, "queryToolTemplateList")
    {
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Converts between grid, editor and display values for the file size column. The cast on
    /// sender requires the grid's parent control to be a DmsTemplatesList. The row index must match
    /// the entity's position in Collection, or the text shown belongs to a different template.
    /// </summary>
    private static object dct_file_size_CustomDataFilter(object sender, CustomDataFilterEventArgs e)
    {
      UltraGridCell cell = e.Context as UltraGridCell;

      UltraDataRow dr = (UltraDataRow)cell.Row.ListObject;
      
      var dmsTemplatesList = (DmsTemplatesList)((Control)(UltraGrid)sender).Parent;
      var fenladexQueryToolTemplatesREntity = dmsTemplatesList.Collection[dr.Index];
      
      switch (e.Direction)
      {
        // Editing passes the value through unchanged.
        case ConversionDirection.EditorToOwner:
          e.Handled = false;

          return e.Value;
        // On display, the entity's dct_file_size_c is shown in place of the value in the cell.
        case ConversionDirection.EditorToDisplay:
          e.Handled = false;

          return fenladexQueryToolTemplatesREntity.dct_file_size_c;
        // Any other direction returns null. Every branch sets Handled to false.
        case ConversionDirection.OwnerToEditor:
        default:
          e.Handled = false;
          return null;
      }
    }

    #endregion

    /// <summary>
    /// Adds dct_file_size_c to the base default fields so that the display value used by the file
    /// size handler is loaded.
    /// </summary>
    public override List<EntityField> GetDefaultFields()
    {
      List<EntityField> fields = base.GetDefaultFields();
      fields.Add(FenladexQuerytoolTemplatesRFields.Current.dct_file_size_c);
      return fields;
    }

    /// <summary>
    /// Null means this list supplies no summary form.
    /// </summary>
    protected override ISummaryBaseForm CreateSummaryForm()
    {
      return null;
    }

    /// <summary>
    /// Null means this list supplies no add/edit form.
    /// </summary>
    protected override IDetailsEditBaseForm CreateAddEditForm()
    {
      return null;
    }

    protected override void InitializeDocument()
    {
      try
      {
        bool showSecurityButton = false;
        bool showNoteBox        = true;
      }
      catch (Exception ex)
      {
        // Exceptions are passed to the shared handler, tagged with this class and method name.
        bool continueProcessing = UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, "DmsTemplatesList::InitializeDocument");
      }
    }

    /// <summary>
    /// Null means this list supplies no small icon.
    /// </summary>
    public override System.Drawing.Image IconSmall
    {
      get
      {
        return null;
      }
    }

    /// <summary>
    /// Null means this list supplies no base title.
    /// </summary>
    public override string BaseTitle
    {
      get
      {
        return null;
      }
    }
  }
}
