using System;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// GetPropertyGridQueryObjectEventArgs gives generalized information for getting a <see cref="IExtendedDataAccessObject"/>
  /// to load the property grid.
  /// </summary>
  public class GetPropertyGridQueryObjectEventArgs
    : EventArgs
  {
    private readonly GlobalState _owner;
    private readonly ExecutionOptions _executionOptions;

    /// <summary>
    /// Clazz which owns this invocation for nicher error management.
    /// </summary>
    public GlobalState Owner
    {
      get
      {
        return _owner;
      }
    }

    /// <summary>
    /// Options which influence the execution of operations for nicer error management.
    /// </summary>
    public ExecutionOptions ExecutionOptions
    {
      get
      {
        return _executionOptions;
      }
    }

    private IPropertyGridBase _propertyGridBase;

    public IPropertyGridBase PropertyGridBase
    {
      get { return _propertyGridBase; }
      private set { _propertyGridBase = value; }
    }

    private DatabaseColumn _databaseColumn;

    public DatabaseColumn DatabaseColumn
    {
      get { return _databaseColumn; }
      private set { _databaseColumn = value; }
    }

    private string _name;

    public string Name
    {
      get { return _name; }
      private set { _name = value; }
    }

    /// <summary>
    /// Initializes the GetPropertyGridQueryObjectEventArgs instance.
    /// </summary>
    public GetPropertyGridQueryObjectEventArgs(
      GlobalState owner,
      ExecutionOptions executionOptions,              
      IPropertyGridBase propertyGridBase,
      DatabaseColumn entityField,
      string name)
    {
      _owner   = owner;
      _executionOptions = executionOptions;
      PropertyGridBase = propertyGridBase;
      DatabaseColumn = entityField;
      Name = name;
    }
  }

  /// <summary>
  /// Filter for values of cells in the UltraGrids.
  /// </summary>
  public class CustomDataFilter
    : IEditorDataFilter
  {
    private readonly CustomDataFilterEventHandler _eventHandler;

    public object Tag { get; set; }

    public CustomDataFilter(
      CustomDataFilterEventHandler eventHandler,
      object tag = null)
    {
      _eventHandler = eventHandler;
      Tag = tag;
    }

    public object Convert(
      EditorDataFilterConvertArgs e)
    {
      UltraGrid currentUltraGrid = null;

      // Builds a new owner and execution options on every call, so they exist for the error
      // handler below.
      var owner = GlobalState.ForAuto("c:\\smoke\\ws-27.0\\Draritix.Producer\\src\\Draritix.Producer.Windows.Forms\\Events.cs", nameof(Convert));

      var executionOptions =
        ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, nameof(Convert));

      try
      {
        if (_eventHandler != null)
        {
          // A direct cast, so a context that isn't a grid cell throws and ends in the catch below,
          // which reports it and returns null.
          var ultraGridCell = (UltraGridCell)e.Context;

          if (ultraGridCell != null)
          {
            currentUltraGrid = (UltraGrid)ultraGridCell.Band.Layout.Grid;
            var row = ultraGridCell.Row;

            // Since the filter is invoked to show the row option.
            if (row.IsAddRow || row.Index < 0 || row.IsTemplateAddRow)
            {
              // Add rows and template rows have no real data row, so the handler is skipped and
              // null is shown.
              return null;
            }

            // Tag is passed through unchanged, so one handler can serve several columns and tell
            // them apart.
            return _eventHandler(currentUltraGrid, new CustomDataFilterEventArgs(owner, executionOptions, e, Tag));
          }
        }
      }
      catch (Exception exception)
      {
        // Errors are reported without blocking and the cell falls back to null, so a failing
        // handler does not break grid painting.
        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          askContinue: false);
      }

      // Reached when there is no handler, no cell, or an exception; every such case gives null.
      return null;
    }
  }

  public delegate object CustomDataFilterEventHandler(
    [NotNull] object sender,
    [NotNull] CustomDataFilterEventArgs e);

  /// <summary>
  /// Image for a toolbar item.
  /// </summary>
  public class ImageSet
  {
    private string _key;
    private Func<System.Drawing.Image> _imageFunc;

    /// <summary>
    /// Key used to identify the image by code.
    /// </summary>
    public string Key
    {
      get { return _key; }
      set { _key = value; }
    }

    /// <summary>
    /// Function invoked to retrieve the image since the image instance can't be shared among more than one button/tab.
    /// </summary>
    public Func<System.Drawing.Image> ImageFunc
    {
      get { return _imageFunc; }
      set { _imageFunc = value; }
    }

    /// <summary>
    /// Neither argument is checked; a null ImageFunc fails only when the image is first requested.
    /// </summary>
    public ImageSet(string key, Func<System.Drawing.Image> imageFunc)
    {
      Key       = key;
      ImageFunc = imageFunc;
    }
  }
}
