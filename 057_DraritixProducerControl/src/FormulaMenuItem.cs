/*
 * Models one node in a tree of formula menu entries that round-trips through XML: each node holds
 * a label, a tooltip, an Excel expression, an optional SQL statement and provider name, and its
 * child Items. Process writes the node's expression into the current Excel selection. A scalar
 * formula goes straight into the cells, after which Excel's function wizard opens. An array
 * formula goes through Utility, either as a business object or as expression text, into the
 * existing array block or else into the selection. Any failure gets context added to the
 * exception's Data at each level and is then rethrown. GetDataProvider walks up the Parent chain
 * to find the nearest provider name for array formulas.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools;

namespace Draritix.Producer.Control {

  public class FormulaMenuItem {

    private FormulaMenuItem parent;

    public FormulaMenuItem() {
    }

    /// <summary>
    /// Gives the node an empty Items list, so children can be added right away and ToString shows
    /// it as a leaf; owner and executionOptions do not affect the state this sets.
    /// </summary>
    public FormulaMenuItem(GlobalState owner, ExecutionOptions executionOptions, FormulaMenuItem parent, FormulaMenuItemType expressionType, string name, string formula = null, string toolTip = null) {
      Parent          = parent;
      Label           = name;
      SuperTip        = toolTip;
      ExcelExpression = formula;
      ExpressionType  = expressionType;
      Items           = new List<FormulaMenuItem>();
    }

    /// <summary>
    /// Left out of the XML, which keeps the child-to-parent back reference out of serialization;
    /// nodes built by deserialization therefore have a null Parent, and GetDataProvider's walk
    /// stops at them.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public FormulaMenuItem Parent {
      get { return parent; }
      set { parent = value; }
    }

    private string provider;
    [System.Xml.Serialization.XmlElement("Provider")]
    public string Provider {
      get { return provider; }
      set { provider = value; }
    }

    /// <summary>
    /// A leaf prints as, for example, "ScalarFormula Total", and a node with 1200 children prints
    /// as "ArrayFormula Sales (1,200)" because N0 adds group separators.
    /// </summary>
    public override string ToString() {
      if ((Items == null) || (Items.Count == 0))
        return
          StringifyFormat.FormatSafe("{0} {1}",
                                     ExpressionType,
                                     Label
                                    );

      return
        StringifyFormat.FormatSafe("{0} {1} ({2:N0})",
                                   ExpressionType,
                                   Label,
                                   Items.Count
                                  );
    }

    private List<FormulaMenuItem> items;
    [System.Xml.Serialization.XmlArray(ElementName = "Items")]
    [System.Xml.Serialization.XmlArrayItem(ElementName = "FormulaMenuItem")]
    public List<FormulaMenuItem> Items {
      get { return items; }
      set { items = value; }
    }

    private string label;
    [System.Xml.Serialization.XmlElement("Label")]
    public string Label {
      get { return label; }
      set { label = value; }
    }

    private string superTip;
    [System.Xml.Serialization.XmlElement("SuperTip")]
    public string SuperTip {
      get { return superTip; }
      set { superTip = value; }
    }

    private string excelExpression;
    [System.Xml.Serialization.XmlElement("ExcelExpression")]
    public string ExcelExpression {
      get { return excelExpression; }
      set { excelExpression = value; }
    }

    private string sqlStatement;
    [System.Xml.Serialization.XmlElement("SqlStatement")]
    public string SqlStatement {
      get { return sqlStatement; }
      set { sqlStatement = value; }
    }

    private FormulaMenuItemType expressionType;
    [System.Xml.Serialization.XmlElement("ExpressionType")]
    public FormulaMenuItemType ExpressionType {
      get { return expressionType; }
      set { expressionType = value; }
    }

    private ExpressionObject expressionObject;
    [System.Xml.Serialization.XmlElement("ExpressionObject")]
    public ExpressionObject ExpressionObject {
      get {
        return expressionObject;
      }
      set {
        expressionObject = value;
      }
    }

    /// <summary>
    /// Needs an active Excel selection that is a range on an unprotected sheet; both checks throw
    /// ValidationException before any cell is touched.
    /// </summary>
    public void Process(GlobalState owner, ExecutionOptions executionOptions, string buildingBlockLabel) {
      try {
        DraritixTrace.WriteLine(owner, executionOptions, $@"Insert formula from building block: '{ExcelExpression}' and then open function wizard when it is not an array formula.", "itgenarn084");

        // The cast yields null when the selection is not a cell range, for example a chart or
        // shape.
        var activeRange = Globals.ThisAddIn.Application.Selection as Range;

        if (activeRange == null) {
          throw new ValidationException(owner, executionOptions, "itgenarn029", DataContext.Current.Translations.fenladex_report_placed_on_range_cells, DataContext.Current.Translations.fenladex_select_range_cells);
        }

        if (activeRange.Worksheet.ProtectContents) {
          throw new ValidationException(owner, executionOptions, "itgenarn048", DataContext.Current.Translations.fenladex_arn048_user_message, DataContext.Current.Translations.fenladex_arn048_hint);
        }

        var nrOfColumns     = activeRange.Columns.Count;
        var nrOfRows        = activeRange.Rows.Count;
        // The absolute A1 address, such as "$B$2:$D$5", used only in the trace message.
        var rangeDefinition = (string)activeRange.Address[true, true, XlReferenceStyle.xlA1];

        DraritixTrace.WriteLine(owner, executionOptions, $@"Selected range ({rangeDefinition}) has {nrOfColumns:N0} columns and {nrOfRows:N0} rows.", "itgenarn085");

        try {

          if (ExpressionType == FormulaMenuItemType.ScalarFormula) {
            var expressionFormula = excelExpressionFormula;

            try {
              // Assigning Formula to a multi-cell range puts the same formula into every cell of
              // it.
              activeRange.Formula = expressionFormula;
            }
            catch (System.Runtime.InteropServices.COMException e) when (e.ErrorCode == -2146827284) {
              e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-building-block-expression-formula", expressionFormula);
              e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-building-block-active-range", activeRange.Address[Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing]);

              throw;
            }
          }
          else if (ExpressionType == FormulaMenuItemType.ArrayFormula) {
            // The provider is resolved before the try so the fallback assignment in the catch can
            // reuse it; it is null when no node in the chain names a provider.
            var dataProvider          = GetDataProvider(owner, executionOptions);
            var expressionFormula     = excelExpressionFormula;
            var activeExcelWorkbook   = Globals.ThisAddIn.Application.ActiveWorkbook;

            try {
              // Targets the array block that contains the active cell, so an existing array
              // formula is replaced as a whole instead of only the selected part.
              var arrayFormulaRange = activeRange.CurrentArray;

              if (ExpressionObject != null) {
                Utility.Current.AssignArrayFormulaByBusinessObject(owner, executionOptions, activeExcelWorkbook, arrayFormulaRange, dataProvider, ExpressionObject, buildingBlockLabel);
              }
              else {
                Utility.Current.AssignArrayFormulaByExcelExpressionFormula(owner, executionOptions, arrayFormulaRange, expressionFormula);
              }
            }
            catch (System.Runtime.InteropServices.COMException e) {
              e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-building-block-expression-formula", expressionFormula);

              // For this error code the same assignment is retried on the selected range itself
              // instead of the array block; every other COM error is rethrown unchanged.
              if (e.ErrorCode == -2146827284) {
                if (ExpressionObject != null) {
                  Utility.Current.AssignArrayFormulaByBusinessObject(owner, executionOptions, activeExcelWorkbook, activeRange, dataProvider, ExpressionObject, buildingBlockLabel);
                }
                else {
                  Utility.Current.AssignArrayFormulaByExcelExpressionFormula(owner, executionOptions, activeRange, expressionFormula);
                }
              }
              else {
                throw;
              }
            }
          }
          else {
            // Any FormulaMenuItemType value other than the two handled ones ends here.
            throw new DraritixSystemException(owner, executionOptions, "itgenarn049", $"Unknown expression type '{ExpressionType}' in formula menu item.");
          }
        }
        catch (Exception e) {
          // Adds the selection address to every failure from the insertion step, whatever its
          // type.
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-building-block-active-range", activeRange.Address[Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing]);

          throw;
        }

        // The function wizard opens only for scalar formulas. Application events stay off while it
        // is shown and come back on in finally, even if Show throws.
        if (ExpressionType != FormulaMenuItemType.ArrayFormula) {
          Globals.ThisAddIn.Application.EnableEvents = false;
          try {
            Globals.ThisAddIn.Application.Dialogs[XlBuiltInDialog.xlDialogFunctionWizard].Show();
          }
          finally {
            Globals.ThisAddIn.Application.EnableEvents = true;
          }
        }

        // Runs only after a successful insertion, and widens the whole columns of the selection to
        // fit the new results.
        activeRange.EntireColumn.AutoFit();
      }
      catch (Exception e) {
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-process-label", Label);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-process-expression-text", ExcelExpression);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-process-expression-type", ExpressionType);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-process-block-label", buildingBlockLabel);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-process-provider", Provider);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-process-sql", SqlStatement);

        throw;
      }
    }

    private IDataProvider GetDataProvider(GlobalState owner, ExecutionOptions executionOptions) {
      // Reads this node's Provider first and then each ancestor's, up to and including the root.
      // For example, an item with no Provider under a parent whose Provider is "Sales" yields
      // "Sales"; if every node is empty, the method returns null without asking the connection
      // manager.
      var menuItem = this;
      var providerName = "";

      do {
        providerName = menuItem.Provider;
        menuItem     = menuItem.Parent;
      }
      while ((menuItem != null) && (String.IsNullOrEmpty(providerName)));

      return string.IsNullOrEmpty(providerName)
        ? null
        : DataContext.Current.GetConnectionManager(owner, executionOptions).GetActiveDataProviderByName(owner, executionOptions, providerName);
    }

    /// <summary>
    /// Turns the stored expression into an Excel formula: "SUM(A1:A3)" becomes "=SUM(A1:A3)",
    /// "TODAY" becomes "=TODAY()", and null stays null. Only a trailing ")" counts as an existing
    /// argument list.
    /// </summary>
    private string excelExpressionFormula => ExcelExpression == null
      ? null
      : ExcelExpression.EndsWith(")")
        ? ("=" + ExcelExpression)
        : ("=" + ExcelExpression + "()");

  }
}
