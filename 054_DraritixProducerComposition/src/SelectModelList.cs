/*
 * Shows composition model records from the view "vwFenladexCompositionModelsR" in a grid list,
 * using one shared set of column definitions that is built once and handed to the base list. The
 * file size column has a custom conversion callback. When a cell is displayed, it finds the entity
 * behind the grid row and shows that entity's dct_file_size_c value. GetDefaultFields appends
 * dct_file_size_c to the base field list, which is the value that conversion reads. Overrides
 * supply the summary and add/edit forms, the icon and the title.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDataSource;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Composition
{

public class SelectModelList : Draritix.Producer.Windows.Forms.ListBase<FenladexCompositionModelsRCollection, FenladexCompositionModelsREntity, FenladexCompositionModelsRFactory, FenladexCompositionModelsRFields, FenladexCompositionModelsRRelations>
{
    
    
    /// <summary>
    /// Static, so every instance shares one collection; the static constructor fills it before any
    /// instance constructor runs and passes it to the base.
    /// </summary>
    private static ColumnDefinitionCollection _columnDefinitionsHide;
    
    static SelectModelList()
    {
        _columnDefinitionsHide = new ColumnDefinitionCollection();
        // Only the file size column registers a conversion handler; every other column passes null
        // in that position.
        _columnDefinitionsHide.Add(FenladexCompositionModelsRFields.Current.dct_file_size, null, UI.SelectModelList_xls_file_size, null, 100, ColumnOptions.None, null, null, false, false, false, new CustomDataFilterEventHandler(ExcelFileSizeCustomConvert), null, null, null, null, null, null, null, null, null, null, null, true);
        _columnDefinitionsHide.Add(FenladexCompositionModelsRFields.Current.dct_file_name, null, UI.SelectModelList_xls_file_name, null, 165, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null, null, true);
        _columnDefinitionsHide.Add(FenladexCompositionModelsRFields.Current.dct_comment, null, UI.SelectModelList_xls_comments, null, 200, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null, null, true);
        _columnDefinitionsHide.Add(FenladexCompositionModelsRFields.Current.dct_status, null, UI.SelectModelList_xls_status, null, 160, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null, null, true);
        _columnDefinitionsHide.Add(FenladexCompositionModelsRFields.Current.dct_type, null, UI.SelectModelList_xls_type, null, 120, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null, null, true);
        _columnDefinitionsHide.Add(FenladexCompositionModelsRFields.Current.dct_version_number, null, UI.SelectModelList_xls_version, null, 110, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null, null, true);
        _columnDefinitionsHide.Add(FenladexCompositionModelsRFields.Current.dct_author_name, null, UI.SelectModelList_xls_author_name, null, 100, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null, null, true);
        _columnDefinitionsHide.Add(FenladexCompositionModelsRFields.Current.dct_date_created, null, UI.SelectModelList_xls_date_created, null, 120, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null, null, true);
        _columnDefinitionsHide.Add(FenladexCompositionModelsRFields.Current.lge_code, null, UI.SelectModelList_lge_code, null, 100, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null, null, true);
        _columnDefinitionsHide.Add(FenladexCompositionModelsRFields.Current.dct_ref_table_label, null, UI.SelectModelList_xls_label, null, 120, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null, null, true);
        _columnDefinitionsHide.Add(FenladexCompositionModelsRFields.Current.dct_ref_nk, null, UI.SelectModelList_xls_name, null, 160, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null, null, true);
        // Unlike the other columns, classifications passes a qualified name string in an extra
        // argument slot.
        _columnDefinitionsHide.Add(FenladexCompositionModelsRFields.Current.dct_classifications_c, null, UI.SelectModelList_xls_classifications, null, 160, ColumnOptions.None, null, null, false, false, false, null, "PDM.D_Classification_v.dct_name_c", null, null, null, null, null, null, null, null, null, null, true);
    }
    
    public SelectModelList() : 
            base(_columnDefinitionsHide, "vwFenladexCompositionModelsR")
    {
    }
    
    /// <summary>
    /// Handles all three conversion directions: editor-to-owner returns the value unchanged,
    /// editor-to-display returns the entity's dct_file_size_c, and anything else is marked
    /// unhandled.
    /// </summary>
    private static object ExcelFileSizeCustomConvert(object sender, CustomDataFilterEventArgs e)
    {
        // Col.: file_size 
        UltraGridCell cell = ((UltraGridCell) (e.Context));
        // The grid row's list object is an UltraDataRow, and its Index is used directly as the
        // index into Collection. This relies on the grid rows and the collection being in the same
        // order.
        UltraDataRow row = ((UltraDataRow) (cell.Row.ListObject));
        // The sender's parent control is cast to SelectModelList. A cast exception is thrown if
        // the editor is hosted anywhere else.
        SelectModelList list = ((SelectModelList) (((Control) (sender)).Parent));
        FenladexCompositionModelsREntity entity = list.Collection[row.Index];
        // Edited values go back to the owner as typed, with no conversion.
        if ((e.Direction == ConversionDirection.EditorToOwner))
        {
            e.Handled = true;
            return e.Value;
        }
        else if ((e.Direction == ConversionDirection.EditorToDisplay))
        {
            // For display, the raw dct_file_size is replaced by the entity's dct_file_size_c,
            // which GetDefaultFields adds to the field list.
            e.Handled = true;
            return entity.dct_file_size_c;
        }
        else
        {
            // Other directions are reported as not handled, and the null returned with them is not
            // meant as a converted value.
            e.Handled = false;
            return null;
        }
    }
    
    public override List<EntityField> GetDefaultFields()
    {
        List<EntityField> defaultFields = base.GetDefaultFields();
        EntityField[] additionalFields = new EntityField[] {
                FenladexCompositionModelsRFields.Current.dct_file_size_c};
        // The result of Append is assigned back, so callers get the combined list of base fields
        // plus dct_file_size_c.
        defaultFields = DataUtility.Append(defaultFields, additionalFields);
        return defaultFields;
    }
    
    protected override ISummaryBaseForm CreateSummaryForm()
    {
        // A new summary form is created on each call.
        return new SummarySelectModelForm();
    }
    
    protected override IDetailsEditBaseForm CreateAddEditForm()
    {
        // Adding and editing both use one details form type.
        return new DetailsModelForm();
    }
    
    /// <summary>
    /// Deliberately left empty, so no extra document setup happens for this list.
    /// </summary>
    protected override void InitializeDocument()
    {
    }
    
    public override System.Drawing.Image IconSmall
    {
        get
        {
            return global::Draritix.Producer.Composition.Properties.Resources.FenladexCompositionModelsR;
        }
    }
    
    public override string BaseTitle
    {
        get
        {
            return UI.SelectModelList_BaseTitle;
        }
    }
}
}
