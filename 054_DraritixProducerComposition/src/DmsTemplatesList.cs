/*
 * Shows template entities from the view passed to the base constructor as a grid list, with column
 * headers and tooltips translated through Internationalization.Translate. A static constructor
 * fills one shared set of column definitions that every instance hands to the base list. The file
 * size column is routed through a custom filter that looks up the matching entity in the list's
 * Collection and shows its dct_file_size_c value. To make that lookup work, dct_file_size_c is
 * added to the default fields. Summary and add/edit forms are created by overrides, and errors
 * during document initialisation are handed to the shared exception handler.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Composition
{
  /// <summary>
  /// Wrapper for <see cref="Draritix.Producer.Data.FenladexCompositionTemplatesREntity"/> entities which appear in an <see cref="UltraGrid"/>.
  /// </summary>
  public class DmsTemplatesList : ListBase<FenladexCompositionTemplatesRCollection, FenladexCompositionTemplatesREntity, FenladexCompositionTemplatesRFactory, FenladexCompositionTemplatesRFields, FenladexCompositionTemplatesRRelations>
  {
    /// <summary>
    /// Shared by all instances and filled only once, by the static constructor, before the first
    /// list is built.
    /// </summary>
    private static ToolTipColumnDefinitionCollection _columnDefinitions = new ToolTipColumnDefinitionCollection();

    #region Constructors

    static DmsTemplatesList()
    {
      
      // The template type column is hidden (visible: false) with a width of 100 and no column
      // options, so it can be used as data without being shown.
      _columnDefinitions.Add(FenladexCompositionTemplatesRFields.Current.dct_type,
                            Internationalization.Translate("Template type", "15/7/2011 9:29:12 PM:82"),
                           Internationalization.Translate("The type of this template.", "23/7/2011 5:51:58 PM:009"), width: 100, options: ColumnOptions.None, visible: false, type: null);

      // The customFilter hook lets GetDmsTemplateSize replace the raw size value with the size
      // text from dct_file_size_c when the cell is displayed.
      _columnDefinitions.Add(FenladexCompositionTemplatesRFields.Current.dct_file_size,
                            Internationalization.Translate("Source file size", "15/7/2011 9:29:12 PM:978"),
                           Internationalization.Translate("Source file size of the template document.", "23/7/2011 5:51:58 PM:010"), customFilter: GetDmsTemplateSize);
      
      _columnDefinitions.Add(FenladexCompositionTemplatesRFields.Current.dct_file_name,
                            Internationalization.Translate("Source file name", "15/7/2011 9:28:05 PM:897"),
                           Internationalization.Translate("Name of the source file for this template.", "23/7/2011 5:51:58 PM:011"));
      
      _columnDefinitions.Add(FenladexCompositionTemplatesRFields.Current.dct_comment,
                             Internationalization.Translate("Comment", "15/7/2011 9:30:05 PM:001"),
                            Internationalization.Translate("Comment on this template.", "23/7/2011 5:51:58 PM:012"));
      
      _columnDefinitions.Add(FenladexCompositionTemplatesRFields.Current.dct_status,
                            Internationalization.Translate("Status", "23/7/2011 5:28:11 PM:272"),
                           Internationalization.Translate("Current status of this template, like Draft or Released.", "23/7/2011 5:51:58 PM:013"));

      _columnDefinitions.Add(FenladexCompositionTemplatesRFields.Current.dct_version_number,
                            Internationalization.Translate("Version", "15/7/2011 9:29:36 PM:851"),
                           Internationalization.Translate("The current version of this template.", "23/7/2011 5:51:58 PM:014"));
      
      _columnDefinitions.Add(FenladexCompositionTemplatesRFields.Current.dct_author_name,
                            Internationalization.Translate("Author name", "15/7/2011 9:19:46 PM:756"),
                           Internationalization.Translate("The name of author of this template.", "23/7/2011 5:51:58 PM:015"));
      
      _columnDefinitions.Add(FenladexCompositionTemplatesRFields.Current.dct_date_created,
                            Internationalization.Translate("Creation date", "15/7/2011 9:20:44 PM:53"),
                           Internationalization.Translate("Creation date of this framework document template.", "23/7/2011 5:51:58 PM:016"));

      _columnDefinitions.Add(FenladexCompositionTemplatesRFields.Current.lge_code,
                             Internationalization.Translate("Language", "15/7/2011 9:19:58 PM:478"),
                            Internationalization.Translate("The language of this document template.", "23/7/2011 5:51:58 PM:017"));
      
      _columnDefinitions.Add(FenladexCompositionTemplatesRFields.Current.dct_ref_table_label,
                            Internationalization.Translate("Reference table caption", "15/7/2011 9:21:37 PM:777"),
                           Internationalization.Translate("Caption of the table associated with this template.", "23/7/2011 5:51:58 PM:018"));

      _columnDefinitions.Add(FenladexCompositionTemplatesRFields.Current.dct_ref_nk,
                            Internationalization.Translate("Reference key", "15/7/2011 9:21:18 PM:100"),
                           Internationalization.Translate("Key to identify the row in the associated table for evaluation.", "23/7/2011 5:51:58 PM:019"));

      // Options for classification cells come from the shared Utility data source callback instead
      // of a fixed list.
      _columnDefinitions.Add(FenladexCompositionTemplatesRFields.Current.dct_classifications_c,
                            Internationalization.Translate("Classifications", "15/7/2011 9:21:18 PM:100"),
                            Internationalization.Translate("Classifications of this template.", "23/7/2011 5:51:58 PM:020"), 
                            getDataSourceEvent: Utility.Current.GetAvailableClassificationDataSource);
    }

    /// <summary>
    /// CTor
    /// </summary>
    public DmsTemplatesList()
      : base(_columnDefinitions, "vwFenladexCompositionTemplatesR")
    {
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Handles value conversions for the file size cell. It finds the entity behind the cell and,
    /// only for display, returns its dct_file_size_c in place of the raw value.
    /// </summary>
    private static object GetDmsTemplateSize(object sender, CustomDataFilterEventArgs e)
    {
      UltraGridCell cell = (UltraGridCell) e.Context;
      // The cell's ListObject is cast to an UltraDataRow so its Index can be used to address the
      // entity collection.
      Infragistics.Win.UltraWinDataSource.UltraDataRow ultraDataRow = (Infragistics.Win.UltraWinDataSource.UltraDataRow) cell.Row.ListObject;

      // The sender is expected to be a control whose Parent is this list; any other parent makes
      // this cast throw.
      DmsTemplatesList dmsTemplatesList = (DmsTemplatesList)((Control)sender).Parent;
      // Relies on the data row index matching the entity's position in Collection. For example,
      // the data row at index 3 maps to Collection[3].
      FenladexCompositionTemplatesREntity fenladexCompositionTemplatesEntity = dmsTemplatesList.Collection[ultraDataRow.Index];

      // Handled is left false in every branch, so the returned value is offered without marking
      // the conversion as done.
      switch (e.Direction)
      {
        // A value coming back from the editor is passed through unchanged, so edits to the size
        // are not converted.
        case Infragistics.Win.ConversionDirection.EditorToOwner:
          e.Handled = false;
          return e.Value;
        case Infragistics.Win.ConversionDirection.EditorToDisplay:
          e.Handled = false;
          // The display text comes from the entity's dct_file_size_c field, which GetDefaultFields
          // makes sure is loaded.
          return fenladexCompositionTemplatesEntity.dct_file_size_c;
        default:
          // Other conversion directions return null.
          e.Handled = false;
          return null;
      }
    }
    #endregion

    #region Protected methods

    /// <summary>
    /// Takes the base default fields and adds dct_file_size_c through Append, so the value the size
    /// filter reads is fetched with each row.
    /// </summary>
    public override List<EntityField> GetDefaultFields()
    {
      List<EntityField> defaultFields = base.GetDefaultFields();
      EntityField[] addedFields = new EntityField[1];

      addedFields[0] = FenladexCompositionTemplatesRFields.Current.dct_file_size_c;

      return defaultFields.Append(addedFields);
    }

    /// <summary>
    /// Creates a new summary form
    /// </summary>
    /// <returns></returns>
    protected override ISummaryBaseForm CreateSummaryForm()
    {
      return new DmsTemplatesSummary();
    }

    /// <summary>
    /// Creates a new form for data entry / update.
    /// </summary>
    /// <returns></returns>
    protected override IDetailsEditBaseForm CreateAddEditForm()
    {
      return new DmsTemplatesDetails();
    }

    /// <summary>
    /// Initialize the document.
    /// </summary>
    protected override void InitializeDocument()
    {
      try
      {
        // Base initialisation is wrapped so that any exception goes to HandleUnexpectedException
        // with its flags false and null, instead of escaping this override.
        base.InitializeDocument();

      }
      catch (Exception e)
      {
        Utility.Current.HandleUnexpectedException(e, false, null, false); 
      }
    }
    #endregion

    #region Public properties

    /// <summary>
    /// <see cref="ListBase{TCollection,TEntity,TFactory,TFields,TRelations}.IconSmall"/>
    /// </summary>
    public override Image IconSmall
    {
      // The list uses the shared users icon from Images.
      get { return Images.UsersSmall; }
    }

    /// <summary>
    /// <see cref="ListBase{TCollection,TEntity,TFactory,TFields,TRelations}.BaseTitle"/>
    /// </summary>
    public override string BaseTitle
    {
      // The title is translated each time it is read, so it follows the current translation.
      get { return Internationalization.Translate("DMS templates", "15/7/2011 9:27:59 PM:622"); }
    }

    #endregion
  }
}
