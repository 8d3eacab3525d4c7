/*
 * Extends a code editor with an Insert drop-down that offers building blocks and turns each pick
 * into a placeholder typed at the cursor. SetDataSource stores the model cache, the field and the
 * column-expression switch, and AddInsertToolStripItems reads them to decide which menu items
 * exist. Each item carries its payload in Tag: a parameter entity, a worksheet cell reference or a
 * column expression string. The matching click handler wraps that payload as $P{...}, $X{...} or
 * $C{...}. Picking a column expression also sets the replace-column-expressions flag on the bound
 * field.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Producer.Control.Utilities;
using Draritix.Producer.Data;
using Draritix.Producer.Util;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Configuration;
using Draritix.Producer.Windows.Forms.Document;
using Draritix.Producer.Windows.Forms.Utilities;
using Draritix.Data;
using Draritix.Producer.Control.Entity.Settings;
using Draritix.Producer.Control.Entity;

namespace Draritix.Producer.Control;

/// <summary>
/// A composition editor with an expression builder and several insert data blocks all around the code editor.
/// </summary>
public partial class CodeEditorWithBuildingBlocks : CodeEditorWithBuildingBlocksBase
{
    private const int CELL_COUNT_MAXIMUM_UNREASONABLE_COLUMN = 1000;

    private ModelCache _modelCache;
    private iea_fields_v _fieldNode;
    private bool _allowColumnExpressions;
    
    public CodeEditorWithBuildingBlocks()
    {
    }

    /// <summary>
    /// Accepts the context for this editor. Any exception raised here goes to the
    /// unexpected-exception handler with the caller's owner and options instead of propagating.
    /// </summary>
    public void SetDataSource(
        GlobalState owner,      
        ExecutionOptions executionOptions,
        ModelCache modelCache,
        iea_fields_v field,
        bool allowOpenInEditor,
        bool allowColumnExpressions,
        ParameterList defaultParameters)
    {
        try
        {
            // Base setup runs first, and the three fields are assigned before Bind is called, so
            // they already hold the new values while binding runs.
            base.SetDataSource(allowOpenInEditor, defaultParameters);
            
            _modelCache = modelCache;
            _fieldNode = field;
            _allowColumnExpressions = allowColumnExpressions;
            
            Bind();
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    protected override void AddInsertToolStripItems()
    {
        // Without a model cache or its settings, nothing is added to the Insert menu, not even the
        // Excel formula entry.
        if (_modelCache?.Settings is not null)
        {
            // Parameters
            if (Utility.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_control_define_parameters"))
            {
                // Parameters are listed only for users with the define-parameters privilege.
                // Otherwise this section is skipped, but the separators and later entries still
                // appear.
                var parameters = ModelRepository.GetParameters(ownerClass, executionOptionsClass, _modelCache.Settings);

                // Higher display flags come first, then ascending sorting order, then code. The
                // query is deferred and only runs when the loop below enumerates it; the count
                // check uses the unsorted list.
                var sortedParameters = parameters.OrderByDescending(b => b.prr_display_flag).ThenBy(b => b.prr_sorting_order).ThenBy(b => b.prr_code);
                
                // An empty parameter list yields one disabled placeholder item instead of nothing,
                // so the section never looks blank.
                if (parameters.Count > 0)
                {
                    foreach (var parameter in sortedParameters)
                    {
                        // The caption is the translated description, or the raw parameter code
                        // when the translation lookup returns null.
                        var parameterMenu = new ToolStripMenuItem(Draritix.Basics.Helpers.Translations.GetTranslation(ownerClass, executionOptionsClass, parameter.prr_description) ?? parameter.prr_code);

                        var parameterValue = parameter.prr_current_value.IfNullOrEmpty(parameter.prr_default_value);

                        var toolTip = new StringBuilder(32);

                        // When the chosen value has no text, the tooltip stays an empty string.
                        if (!string.IsNullOrEmpty(parameterValue))
                        {
                            toolTip
                                .AppendSeparated(DataContext.Current.Translations.fenladex_value, Environment.NewLine);
                            toolTip.Append(DataContext.Current.Translations.fenladex_default_value);
                            toolTip.Append(" ");
                            toolTip.Append(parameterValue.TruncateWithEllipsis(30));
                        }

                        parameterMenu.ToolTipText = toolTip.ToString();

                        parameterMenu.Image = Properties.Resources.parameter_16;
                        // The Tag keeps the whole parameter entity so that onParameterClick can
                        // read its code back.
                        parameterMenu.Tag   = parameter;

                        parameterMenu.Click += onParameterClick;

                        InsertToolStripDropDownButton.DropDownItems.Add(parameterMenu);
                    }
                }
                else
                {
                    var parameterNoneMenu = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_model_has_no_parameters);

                    parameterNoneMenu.Enabled = false;
                    parameterNoneMenu.ToolTipText = DataContext.Current.Translations.fenladex_composition_model_has_no_parameters_supertip;

                    parameterNoneMenu.Image = Properties.Resources.parameter_16;

                    InsertToolStripDropDownButton.DropDownItems.Add(parameterNoneMenu);
                }
            }
            
            // System parameters
            InsertToolStripDropDownButton.DropDownItems.Add(new ToolStripSeparator());

            CreateSystemParameterMenu(InsertToolStripDropDownButton, Utility.Current.SystemParameters);
            
            // Column expressions
            InsertToolStripDropDownButton.DropDownItems.Add(new ToolStripSeparator());

            // Generic
            var excelFormula = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_excel_formula, Properties.Resources.expression_16, onExcelFormulaClick);
            // The Excel formula item inserts a reference to cell A1 of the worksheet at index 0 as
            // a starting point for the user.
            string worksheetName;

            // A failure to read the worksheet name is only traced, and the fallback name is used
            // so the rest of the menu still builds.
            try
            {
                worksheetName = Utility.Current.GetWorksheetName(_modelCache.Workbook, 0);
            }
            catch (Exception exc)
            {
                DraritixTrace.WriteLine(
                    ownerClass, executionOptionsClass,
                    $"Ignoring warning {exc}.",
                    "itgencek001");
                worksheetName = null;
            }

            // Covers both a failed lookup and a null result. For example, a worksheet named Data
            // gives the Tag Data!A1, and a click then inserts $X{Data!A1}.
            worksheetName ??= "Sheet1";

            excelFormula.Tag = $"{worksheetName}!A1";
            InsertToolStripDropDownButton.DropDownItems.Add(excelFormula);

            // Columns
            if (_allowColumnExpressions)
            {
                // The column-expression submenu exists only when the caller allowed it in
                // SetDataSource.
                var columnExpression = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_column_expressions, Properties.Resources.expression_16);

                InsertToolStripDropDownButton.DropDownItems.Add(columnExpression);

                foreach (var tuple in new[]
                         {
                             new { Label = DataContext.Current.Translations.fenladex_control_row_curr_col_prev, Expression = "D,.,.,.-1,." },
                             new { Label = DataContext.Current.Translations.fenladex_control_row_curr_col_first, Expression = "E,.,.,^,." },
                             new { Label = DataContext.Current.Translations.fenladex_control_row_curr_col_second, Expression = "E,.,.,^+1,." },
                             new { Label = DataContext.Current.Translations.fenladex_control_row_curr_col_pre_last, Expression = "E,.,.,$-1,." },
                             new { Label = DataContext.Current.Translations.fenladex_control_row_curr_col_last, Expression = "E,.,.,$,." },
                             new { Label = DataContext.Current.Translations.fenladex_control_row_prev_col_curr, Expression = "D,.,.,.,.-1" },
                             new { Label = DataContext.Current.Translations.fenladex_control_range_next_two_col, Expression = "D,.,.,.+1,.,+2,." },
                             new { Label = DataContext.Current.Translations.fenladex_control_blk_named_row_curr_col_curr, Expression = "D,.,\"Block 2\",.,." },
                             new { Label = DataContext.Current.Translations.fenladex_control_row_3up_col_1right, Expression = "E,.,.,.+1,.-3" }
                         })
                {
                    // Each entry keeps its expression string in Tag for onExcelColumnClick to
                    // wrap; the first entry, for instance, inserts $C{D,.,.,.-1,.}.
                    ToolStripItem item = columnExpression.DropDownItems.Add(tuple.Label, null, onExcelColumnClick);

                    item.Tag = tuple.Expression;

                    columnExpression.DropDownItems.Add(item);
                }
            }
        }
    }
    
    /// <summary>
    /// Senders that are not tool strip items, and Tags of any other type, are ignored. A parameter
    /// with code RATE inserts $P{RATE} at the cursor.
    /// </summary>
    private void onParameterClick(object sender, EventArgs e)
    {
        try
        {
            if (sender is ToolStripItem item)
            {
                if (item.Tag is iea_parameters_v parameterItem)
                {
                    InsertTextAtCursor("$P{" + parameterItem.prr_code + "}");
                }
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
        }
    }

    /// <summary>
    /// Wraps the stored cell reference, so a Tag of Sheet1!A1 inserts $X{Sheet1!A1}.
    /// </summary>
    private void onExcelFormulaClick(object sender, EventArgs e)
    {
        try
        {
            if (sender is ToolStripItem item)
            {
                if (item.Tag is string tag)
                {
                    InsertTextAtCursor("$X{" + tag + "}");
                }
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
        }
    }
    
    /// <summary>
    /// The flag on the bound field is set before the text is inserted and is never cleared here.
    /// With no field bound, only the text is inserted.
    /// </summary>
    private void onExcelColumnClick(object sender, EventArgs e)
    {
        try
        {
            if (sender is ToolStripItem item)
            {
                if (item.Tag is string tag)
                {
                    if (_fieldNode is not null)
                    {
                        _fieldNode.fid_replace_column_expressions_flag = true;   
                    }

                    InsertTextAtCursor("$C{" + tag + "}");
                }
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
        }
    }
}
