/*
 * Shows the translations of a Jasper report in a grid, where the user can mark each one as
 * included and pick its replacement key. SetDataSource turns the translations into a list whose
 * index is the row index and builds a data set of every candidate key. It then assigns the list to
 * the grid, which raises InitializeLayout; that handler binds a drop-down to the data set as the
 * value list of the ReplacementKey column. Before a ReplacementKey cell is activated, the
 * drop-down is filtered to that row's candidates. The UltraDataSource handlers read and write
 * translation properties by reflection, finding each property through ColumnDefinitions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;

using Draritix.Basics;

using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Control to review the translations of a Jasper report and choose their replacements.
/// </summary>
public partial class JasperReportTranslationsOverview : AdvancedControl
{
  /// <summary>
  /// Built on first use of ColumnDefinitions, which happens in SetDataSource or in the first cell
  /// request, not in the constructor.
  /// </summary>
  private readonly System.Lazy<DisplayColumnDefinitionCollection> _columnDefinitions;
  /// <summary>
  /// Time of the last error reported through the first branch of the throttle, shared by the read
  /// and write handlers so they are throttled together.
  /// </summary>
  private DateTime? _messageDateTimeUtc;
  private UltraDataSource ultraDataSource;

  /// <summary>
  /// Constructor.
  /// </summary>
  public JasperReportTranslationsOverview()
  {
    try
    {
      InitializeComponent();

      // Only the factory is stored here; GetColumnDefinitions is not called yet.
      _columnDefinitions = new Lazy<DisplayColumnDefinitionCollection>(GetColumnDefinitions);

      ultraDataSource = new UltraDataSource();
      // The UltraDataSource handlers map rows by index into _jasperReportTranslations, so they
      // return or change nothing until SetDataSource has filled that list.
      ultraDataSource.CellDataUpdated += UltraDataSourceOnCellDataUpdated;
      ultraDataSource.CellDataRequested += UltraDataSourceOnCellDataRequested;
      ultraGrid.InitializeLayout += UltraGridOnInitializeLayout;
      ultraGrid.BeforeCellActivate += UltraGridOnBeforeCellActivate;
    }
    catch (System.Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(
        ownerClass,
        executionOptionsClass,
        null,
        ex);
    }
  }

  /// <summary>
  /// Created anew on each InitializeLayout and added to Controls; it is bound to the Translations
  /// table of _dataSetTranslations.
  /// </summary>
  private UltraDropDown _ultraDropDownTranslations;

  private void UltraGridOnInitializeLayout(object? sender, InitializeLayoutEventArgs e)
  {
    try
    {
      _ultraDropDownTranslations = new UltraDropDown();
      Controls.Add(_ultraDropDownTranslations);

      // _dataSetTranslations must already exist here, so SetDataSource builds it before it assigns
      // the grid's DataSource, which is what raises this event.
      _ultraDropDownTranslations.SetDataBinding(_dataSetTranslations, "Translations");
      _ultraDropDownTranslations.ValueMember = "Key";
      _ultraDropDownTranslations.DisplayMember = "Value";

      // Makes the ReplacementKey cell a drop-down that stores the chosen row's Key and shows its
      // Value; here both hold the same candidate key.
      e.Layout.Bands[0].Columns["ReplacementKey"].ValueList = _ultraDropDownTranslations;
    }
    catch (System.Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(
        ownerClass,
        executionOptionsClass,
        null,
        ex);
    }
  }

  /// <summary>
  /// Returns the column definitions.
  /// </summary>
  public DisplayColumnDefinitionCollection ColumnDefinitions => _columnDefinitions.Value;

  /// <summary>
  /// Returns the column definitions of the grid.
  /// </summary>
  protected DisplayColumnDefinitionCollection GetColumnDefinitions()
  {
    // The four definitions are keyed by JasperReportTranslation property names, so the cell
    // handlers can find a property by the grid column key.
    DisplayColumnDefinitionCollection result =
      new DisplayColumnDefinitionCollection();

    result.Add(
      ownerClass,
      executionOptionsClass,
      null,
      nameof(JasperReportTranslation.IsIncluded),
      Producer.Data.DataContext.Current.Translations.fenladex_include,
      null,
      100,
      ColumnOptions.None,
      null,
      null,
      true,
      true,
      true,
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
      null,
      false);

    result.Add(
      ownerClass,
      executionOptionsClass,
      null,
      nameof(JasperReportTranslation.Key),
      Producer.Data.DataContext.Current.Translations.fenladex_original_text,
      null,
      450,
      ColumnOptions.None,
      null,
      null,
      true,
      true,
      true);

    result.Add(
      ownerClass,
      executionOptionsClass,
      null,
      nameof(JasperReportTranslation.ReplacementKey),
      Producer.Data.DataContext.Current.Translations.fenladex_replacement,
      null,
      300,
      ColumnOptions.None,
      null,
      null,
      true,
      true,
      true,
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
      null,
      false);

    result.Add(
      ownerClass,
      executionOptionsClass,
      null,
      nameof(JasperReportTranslation.NumberOfPossibleKeys),
      Producer.Data.DataContext.Current.Translations.fenladex_number_of,
      null,
      300,
      ColumnOptions.None,
      null,
      null,
      true,
      true,
      true,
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
      null,
      null);

    return result;
  }

  private List<JasperReportTranslation> _jasperReportTranslations;
  private DataSet _dataSetTranslations;
  
  /// <summary>
  /// Sets the value of the data source.
  /// </summary>
  public void SetDataSource(Dictionary<string, JasperReportTranslation> jasperReportTranslations)
  {
    try
    {
      // The list order follows the dictionary's value order, and row i of the data source always
      // stands for element i of this list.
      _jasperReportTranslations = jasperReportTranslations.Values.ToList();

      // Preparing translations.

      System.Data.DataTable dataTableTranslations = new System.Data.DataTable("Translations");
      // TranslationItem holds the owning translation's Key, so the drop-down can be filtered per
      // row in UltraGridOnBeforeCellActivate.
      dataTableTranslations.Columns.Add("TranslationItem", typeof(string));
      dataTableTranslations.Columns.Add("Key", typeof(string));
      dataTableTranslations.Columns.Add("Value", typeof(string));

      foreach (JasperReportTranslation jasperReportTranslation in _jasperReportTranslations)
      {
        // A translation with a null ReplacementPossibleKeys makes this loop throw, and the outer
        // catch reports it before the grid is configured.
        foreach (string key in jasperReportTranslation.ReplacementPossibleKeys)
        {
          // One row per candidate; for example, translation "Total" with candidates "total" and
          // "sum" adds ("Total","total","total") and ("Total","sum","sum").
          dataTableTranslations.Rows.Add(jasperReportTranslation.Key, key, key);
        }
      }

      _dataSetTranslations = new DataSet();
      _dataSetTranslations.Tables.Add(dataTableTranslations);

      // Set data source.

      ultraGrid.DataSource = _jasperReportTranslations;

      // Paired with EndUpdate in the finally block, so grid painting resumes even when configuring
      // fails.
      ultraGrid.BeginUpdate();
      try
      {
        // Clearing first keeps a second call to SetDataSource from adding the columns twice.
        ultraDataSource.Band.Columns.Clear();

        // Preparing the data source columns.

        Draritix.Data.DatabaseColumnDefinitionCollection cds = new Draritix.Data.DatabaseColumnDefinitionCollection();
        // Column names match the property names that the cell handlers look up by reflection, and
        // the type names match what each property returns.
        cds.Add(new Draritix.Data.DatabaseColumn(ownerClass, executionOptionsClass,nameof(JasperReportTranslation.IsIncluded), "boolean"));
        cds.Add(new Draritix.Data.DatabaseColumn(ownerClass, executionOptionsClass,nameof(JasperReportTranslation.Key), "string"));
        cds.Add(new Draritix.Data.DatabaseColumn(ownerClass, executionOptionsClass, nameof(JasperReportTranslation.ReplacementKey), "string"));
        cds.Add(new Draritix.Data.DatabaseColumn(ownerClass, executionOptionsClass, nameof(JasperReportTranslation.NumberOfPossibleKeys), "int32"));

        Draritix.Data.ResultSet rs =
          new Draritix.Data.ResultSet(
            ownerClass,
            executionOptionsClass,
            ((Draritix.Data.DataContextBase)Producer.Data.DataContext.Current)
            .GetConnectionManager(ownerClass, executionOptionsClass),
            "itgentmr007",
            Draritix.Data.QueryTreeType.Unmanaged,
            cds,
            null,
            null);

        Dictionary<string, int> ci;

        // ci receives the column indexes built from the result set; it is not read afterwards in
        // this method.
        UltraGridExtensionMethods.AddColumnsToDataGrid(ownerClass, executionOptionsClass, ultraDataSource.Band.Columns, rs, out ci, null, c => c == nameof(JasperReportTranslation.ReplacementKey));

        ultraGrid.Configure(ownerClass, executionOptionsClass, this, ColumnDefinitions);

        // Set after Configure, so these values win over anything Configure or the designer set,
        // whose settings were read-only row selection; here cells can be edited and clicked into.
        ultraGrid.DisplayLayout.Override.SelectTypeCell = SelectType.Default;
        ultraGrid.DisplayLayout.Override.CellClickAction = CellClickAction.EditAndSelectText;
        ultraGrid.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.True;
        
        // Dropping to zero first discards the existing rows, so a repeat call with the same count
        // still creates every row again.
        ultraDataSource.Rows.SetCount(0);
        ultraDataSource.Rows.SetCount(_jasperReportTranslations.Count);
      }
      catch (System.Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(
          ownerClass,
          executionOptionsClass,
          null,
          ex);
      }
      finally
      {
        ultraGrid.EndUpdate();
      }
    }
    catch (System.Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(
        ownerClass,
        executionOptionsClass,
        null,
        ex);
    }
  }

  private void UltraGridOnBeforeCellActivate(object? sender, CancelableCellEventArgs e)
  {
    // _ultraDropDownTranslations comes from UltraGridOnInitializeLayout, so this relies on that
    // handler having already run.
    if (e.Cell.Column.Key == "ReplacementKey")
    {
      // The filter is reset on every activation because the same drop-down is shared by all rows.
      UltraGridBand band = _ultraDropDownTranslations.DisplayLayout.Bands[0];

      // Remove any existing filters.
      band.ColumnFilters.ClearAllFilters();

      // Only show the keys of the translation item of the row.
      band.ColumnFilters["TranslationItem"].FilterConditions.Add(FilterComparisionOperator.Equals, e.Cell.Row.Cells["Key"].Value);
    }
  }

  private void UltraDataSourceOnCellDataRequested(object? sender, CellDataRequestedEventArgs e)
  {
    // Both guards throw outside the try block, so these exceptions bypass the tagging and
    // throttled reporting below.
    if (e.Row == null)
    {
      throw new DraritixSystemException(ownerClass, executionOptionsClass, "itgentmr001", "Row of the cell requested must be specified.");
    }

    if (e.Column == null)
    {
      throw new DraritixSystemException(ownerClass, executionOptionsClass, "itgentmr002", "Row of the cell requested must be specified.");
    }

    long rowIndex = e.Row.Index;
    string fieldName = e.Column.Key;
    
    try
    {
      // A row past the end of the list, or no list yet, yields a null cell instead of an error.
      if (_jasperReportTranslations != null && rowIndex < _jasperReportTranslations.Count)
      {
        JasperReportTranslation detail = _jasperReportTranslations[(int)rowIndex];

        if (detail == null)
        {
          e.Data = null;
        }
        else
        {
          // Has the the column.
          
          if (!ColumnDefinitions.TryGetValue(
                fieldName,
                out DisplayColumnDefinition columnDefinition) ||
              columnDefinition == null)
          {
            // An unknown column is only traced, and e.Data is left unset.
            DraritixTrace.WriteLine(ownerClass, executionOptionsClass, Draritix.Basics.StringifyFormat.FormatSafe("Column '{0}' can't be found.", fieldName), "itgentmr005", null, null, null, null, LoggingLevel.Error);
          }
          else
          {
            // Retrieve theColumn name of a grid column for a data source SQL column.

            if (columnDefinition.DatabaseColumn != null && fieldName != ColumnDefinitions[fieldName].DatabaseColumn.Name)
            {
              // The definition's database column name wins over the grid key when they differ, so
              // that name must be a property on JasperReportTranslation.
              fieldName = ColumnDefinitions[fieldName].DatabaseColumn.Name;
            }

            PropertyInfo propinfo = detail.GetType().GetProperty(fieldName);

            if (propinfo == null)
            {
              throw new DraritixSystemException(
                ownerClass, executionOptionsClass,
                "itgentmr001",
                "The field " + fieldName + " does not exist on the actual data source object. Please check spelling of the field.");
            }

            object data = propinfo.GetValue(detail);

            try
            {
              e.Data = data;
            }
            catch (System.Exception ex)
            {
              // The value's type name is attached before rethrowing, so the outer report shows
              // what could not be assigned to the cell.
              ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-producer-grid-cell-type", data.GetType().Name);
              throw;
            }
          }
        }
      }
      else
      {
        e.Data = null;
      }
    }
    catch (System.Exception ex)
    {
      ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-producer-grid-cell-field-name", fieldName);
      ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-producer-grid-cell-row-index", rowIndex);

      // The failed cell is shown empty whatever happens in the reporting below.
      e.Data = null;

      // Display once in ten seconds.

      if (!_messageDateTimeUtc.HasValue ||
          _messageDateTimeUtc.Value < DateTime.UtcNow.AddSeconds(-10))
      {
        // Throttle example: a failure at t=0s takes this branch, one at t=5s takes the else
        // branch, and one at t=11s takes this branch again, because only this branch resets the
        // timestamp.
        _messageDateTimeUtc = DateTime.UtcNow;

        ApplicationErrorHelper.HandleUnexpectedException(
          ownerClass, executionOptionsClass,
          null,
          ex,
          false,
          null,
          false);
      }
      else
      {
        ApplicationErrorHelper.HandleUnexpectedException(
          ownerClass, executionOptionsClass,
          null,
          ex);
      }
    }
  }

  private void UltraDataSourceOnCellDataUpdated(object? sender, CellDataUpdatedEventArgs e)
  {
    if (e.Row == null)
    {
      throw new DraritixSystemException(ownerClass, executionOptionsClass, "itgentmr001", "Row of the cell updated must be specified.");
    }

    if (e.Column == null)
    {
      throw new DraritixSystemException(ownerClass, executionOptionsClass, "itgentmr002", "Row of the cell updated must be specified.");
    }

    long rowIndex = e.Row.Index;
    string fieldName = e.Column.Key;
    
    try
    {
      // Writes to rows outside the list, or to a null translation, are dropped without any report.
      if (_jasperReportTranslations != null && rowIndex < _jasperReportTranslations.Count)
      {
        JasperReportTranslation detail = _jasperReportTranslations[(int)rowIndex];

        if (detail != null)
        {
          // Is there such a column?
          
          if (!ColumnDefinitions.TryGetValue(
                fieldName,
                out DisplayColumnDefinition columnDefinition) ||
              columnDefinition == null)
          {
            DraritixTrace.WriteLine(ownerClass, executionOptionsClass, Draritix.Basics.StringifyFormat.FormatSafe("Column '{0}' can't be found.", fieldName), "itgentmr006", null, null, null, null, LoggingLevel.Error);
          }
          else
          {
            // Retrieve the name for a grid column for a data source SQL column.

            if (columnDefinition.DatabaseColumn != null && fieldName != ColumnDefinitions[fieldName].DatabaseColumn.Name)
            {
              // The same name mapping as the read handler, so a value is written to the property
              // it was read from.
              fieldName = ColumnDefinitions[fieldName].DatabaseColumn.Name;
            }

            PropertyInfo propinfo = detail.GetType().GetProperty(fieldName);

            if (propinfo == null)
            {
              throw new DraritixSystemException(
                ownerClass, executionOptionsClass,
                "itgentmr001",
                "The field " + fieldName + " does not exist on the actual data source object. Please check spelling of the field.");
            }

            // e.NewValue is passed through unchanged, so it must already match the property's type
            // or SetValue throws and the catch below reports it.
            propinfo.SetValue(detail, e.NewValue);
          }
        }
      }
    }
    catch (System.Exception ex)
    {
      ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-producer-grid-cell-field-name", fieldName);
      // Unlike the read handler, nothing is reset here; the translation keeps the value it had
      // before the failed write.
      ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-producer-grid-cell-row-index", rowIndex);

      // Display once in ten seconds.

      if (!_messageDateTimeUtc.HasValue ||
          _messageDateTimeUtc.Value < DateTime.UtcNow.AddSeconds(-10))
      {
        _messageDateTimeUtc = DateTime.UtcNow;

        ApplicationErrorHelper.HandleUnexpectedException(
          ownerClass, executionOptionsClass,
          null,
          ex,
          false,
          null,
          false);
      }
      else
      {
        ApplicationErrorHelper.HandleUnexpectedException(
          ownerClass, executionOptionsClass,
          null,
          ex);
      }
    }
  }
}
