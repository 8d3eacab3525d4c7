/*
 * Builds an editable grid of roles against functions, loads it on the first Activate and writes
 * edits back from save_Click. Activate fetches functions and roles sorted by code, plus every
 * grant row, and maps each code to its position. It fills a two-dimensional wrapper array with one
 * cell per role and function, adding placeholders where no grant exists. It then puts the same
 * wrapper instances into a DataTable with one label column and one column per role. save_Click
 * walks that array under an abortable operation and does nothing until Activate has built it. The
 * edit permission is computed once and shared by the layout, the helpers and every wrapper.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Infragistics.Windows.DataPresenter;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Interaction logic for RoleFunctionMatrix.xaml
/// </summary>
public partial class RoleFunctionMatrix : UserControl, IDocument
{
    /// <summary>
    /// Maps a role code to its position in the sorted roles, which is the first index of _data and,
    /// offset by one, the role's DataTable column.
    /// </summary>
    private Dictionary<string, int> _rolecodeToColumnIndex1;
    /// <summary>
    /// Maps a function code to its position in the sorted functions, which is the second index of
    /// _data and the DataTable row.
    /// </summary>
    private Dictionary<string, int> _functioncodeToRowIndex2;

    /// <summary>
    /// Indexed [role, function]. Each cell is the same object placed in the DataTable, so edits
    /// made in the grid reach the save loop.
    /// </summary>
    private RoleFunctionWrapper[,] _data;
    private PrivilegeMatrixSelection _selectionHelper;
    private PrivilegeMatrixSearch _searchHelper;
    /// <summary>
    /// Set only after a complete build, so later activations keep the existing grid instead of
    /// fetching again.
    /// </summary>
    private bool _dataLoaded;
    private readonly GlobalState _state;
    private readonly ExecutionOptions _executionOptions;

    /// <summary>
    /// Deferred so the privilege check runs on first read of AllowEdit, which happens during
    /// Activate.
    /// </summary>
    private readonly Lazy<bool> _lazyAllowEdit;

    /// <summary>
    /// Instantiates the role function privilege matrix.
    /// </summary>
    public RoleFunctionMatrix()
    {
      _state = GlobalState.ForWpf(
                     this
                   , nameof(RoleFunctionMatrix)
                   );

      ExecutionOptions executionOptions =
        ProducerExecutionOptions
          .GetExecutionOptions(
            _state
          , null
          );

      // Tags the options with the GUI action name that ComputeAllowEdit checks the user's
      // privilege against.
      _executionOptions =
        executionOptions
        .CloneWithGuiAction(
          _state
        , executionOptions
        , guiAction: "fenladex_role_function_details"
        , cause: nameof(RoleFunctionMatrix)
        );
      
      // ComputeAllowEdit reads _state and _executionOptions, so both must be assigned before this
      // point.
      _lazyAllowEdit =
        new Lazy<bool>(
          ComputeAllowEdit
          );

      InitializeComponent();

      // Theming needs the controls that InitializeComponent creates.
      ThemeBootstrap.MergeDarkOverlay(Resources);
      ThemeBootstrap.ApplyToDataPresenter(PrivilegeDataPresenter);
      ThemeBootstrap.ApplyToToolBar(ToolBar);

      DataContext = this;
    }

    /// <summary>
    /// Asks whether the user may make changes under the same GUI action name; the Lazy caches the
    /// answer.
    /// </summary>
    private bool ComputeAllowEdit()
    {
      return UtilityBase.Current.IsUserPrivilegedForChanges(
        _state
      , _executionOptions
      , "fenladex_role_function_details"
      );
    }

    private void save_Click(object sender, RoutedEventArgs e)
    {
      // Before Activate has built the grid there is nothing to save.
      if (_data == null)
      {
        return;
      }

      try
      {
        OperationAbort.RunAbortable(
          _state
        , _executionOptions
        , (eo) =>
          {
            OperationAbort.DescribeOperation(
              StringifyFormat.FormatSafe(
                Draritix.Producer.Data.DataContext.Current.Translations.fenladex_operation_saving_par1
              , Draritix.Producer.Data.DataContext.Current.Translations.fenladex_role_functions
              )
            );

            // One step per cell, for example 4 roles × 10 functions = 40 steps; the casts multiply
            // as long.
            OperationAbort.DescribeSteps(
              (long)_data.GetLength(0)
            * (long)_data.GetLength(1)
          , Draritix.Producer.Data.DataContext.Current.Translations.fenladex_role_functions
          );

            // i walks roles and j walks functions, matching the [role, function] layout.
            for (int i = 0; i < _data.GetLength(0); ++i)
            {
              for (int j = 0; j < _data.GetLength(1); ++j)
              {
                // Checked before each cell, so cells saved before the abort stay saved.
                if (OperationAbort.IsAbortRequested)
                {
                  return;
                }

                RoleFunctionWrapper wrapper = _data[i, j];

                if (wrapper != null)
                {
                  // Each wrapper decides itself whether to delete, save or leave its entity alone.
                  wrapper.Save(_state, eo);
                }

                // Counted for every cell, unchanged ones included, so progress reaches the total
                // given to DescribeSteps.
                OperationAbort.NoticeStepCompleted();

              }
            }
          }
        );
      }
      catch (Exception x) when (OperationAbort.IsAbortException(x))
      {
        // An abort is logged as a warning and skips the success message; other exceptions are not
        // caught here.
        DraritixTrace.WriteLine(
          _state
        , _executionOptions
        , $"Saving the matrix was ended on request of the user: {x.Message}"
        , "itgenrfm001"
        , loggingLevel: LoggingLevel.Warning
        );

        return;
      }

      // Reached when RunAbortable returns without throwing an abort exception.
      GenericUIHelper.ReportMessage(
        _state
      , _executionOptions
      , messageId: null
      , Draritix.Producer.Data.DataContext.Current.Translations.fenladex_changes_saved
      , messageCode: "itgenrfm002"
      );
    }

    /// <summary>
    /// The first read triggers the privilege query.
    /// </summary>
    public bool AllowEdit => _lazyAllowEdit.Value;

    public void Activate()
    {
      try
      {
        // The whole build runs once per control.
        if (!_dataLoaded)
        {
          _rolecodeToColumnIndex1 =
            new Dictionary<string, int>();

          _functioncodeToRowIndex2 =
            new Dictionary<string, int>();

          // Functions.

          var fenladexFunctionsVQueryObject =
            new QueryObject(
              null
            , null
            , new DatabaseColumnList
              {
          FenladexFunctionsVFields.Current.ftn_code
        , FenladexFunctionsVFields.Current.ftn_label
              }
            , true
            );

          // Sorting by code fixes the row order and therefore the function indices.
          fenladexFunctionsVQueryObject.AddSort(
            _state
          , _executionOptions
          , FenladexFunctionsVFields.Current.ftn_code
          );

          FenladexFunctionsVCollection fenladexFunctionsVCollection =
            Draritix.Producer.Data.DataContext.Current.FenladexFunctionsVFactory.FetchMulti(
              _state
            , _executionOptions
            , fenladexFunctionsVQueryObject
            );

          // Roles.

          var fenladexRolesVQueryObject =
            new QueryObject(
              null
            , null
            , new DatabaseColumnList
              {
          FenladexRolesVFields.Current.rle_code
              }
            , true
            );

          // Sorting by code fixes the column order and therefore the role indices.
          fenladexRolesVQueryObject.AddSort(
            _state
          , _executionOptions
          , FenladexRolesVFields.Current.rle_code
          );

          FenladexRolesVCollection fenladexRolesVCollection =
            Draritix.Producer.Data.DataContext.Current.FenladexRolesVFactory.FetchMulti(
              _state
            , _executionOptions
            , fenladexRolesVQueryObject
            );

          // Function and role grants

          var functionRoleGrantsVQueryObject =
            new QueryObject(
              null
            , null
            , new DatabaseColumnList
              {
          FenladexRoleFunctionsVFields.Current.rfn_id
        , FenladexRoleFunctionsVFields.Current.rle_id
        , FenladexRoleFunctionsVFields.Current.rle_code
        , FenladexRoleFunctionsVFields.Current.ftn_id
        , FenladexRoleFunctionsVFields.Current.ftn_code
        , FenladexRoleFunctionsVFields.Current.rfn_changes_allowed_flag
              }
            , true
            );

          // Unsorted, because grants are placed by looking up their codes rather than by position.
          FenladexRoleFunctionsVCollection fenladexRoleFunctionsVCollection =
            Draritix.Producer.Data.DataContext.Current.FenladexRoleFunctionsVFactory.FetchMulti(
              _state
            , _executionOptions
            , functionRoleGrantsVQueryObject
            );

          // Building up the grid.
          _data = new RoleFunctionWrapper[
            fenladexRolesVCollection.Count
      , fenladexFunctionsVCollection.Count
          ];

          // Reused as the running position, first for roles and then for functions.
          int index;

          index = 0;

          foreach (FenladexRolesVEntity role in fenladexRolesVCollection)
          {
            // A role without a code can be neither a lookup key nor a column name. The exception
            // ends the build and is reported by the catch below.
            if (string.IsNullOrEmpty(role.rle_code))
            {
              throw
                new DraritixSystemException(
                  _state
                , _executionOptions
                , "itgenrfm003"
                , "Missing role code."
                );
            }

            // The role's position in the sorted collection becomes its index.
            _rolecodeToColumnIndex1.AddSafe(
              _state
            , _executionOptions
            , role.rle_code
            , index++
            );
          }

          // ... rows.

          index = 0;

          foreach (FenladexFunctionsVEntity function in fenladexFunctionsVCollection)
          {
            if (string.IsNullOrEmpty(function.ftn_code))
            {
              throw
                new DraritixSystemException(
                  _state
                , _executionOptions
                , "itgenrfm004"
                , "Missing function code."
                );
            }

            // The function's position in the sorted collection becomes its row index.
            _functioncodeToRowIndex2.AddSafe(
              _state
            , _executionOptions
            , function.ftn_code
            , index++
            );
          }

          // Read once so every wrapper and field gets the same value.
          bool allowEdit = AllowEdit;

          foreach (FenladexRoleFunctionsVEntity privilege in fenladexRoleFunctionsVCollection)
          {
            // Grants whose role or function is not among the fetched rows are skipped.
            if (_rolecodeToColumnIndex1.TryGetValue(privilege.rle_code, out int column1)
              && _functioncodeToRowIndex2.TryGetValue(privilege.ftn_code, out int row2)
              )
            {
              // column1 indexes the role dimension and row2 the function dimension. An existing
              // grant means read access; write comes from the flag, with null read as false.
              _data[column1, row2] =
                new RoleFunctionWrapper(
                  privilege
                , true
                , privilege.rfn_changes_allowed_flag ?? false
                , canChangePrivilege: allowEdit
                );
            }
          }

          // Create and populate the table.
          var dataTable = new System.Data.DataTable();

          // The first column holds the function label, and the layout below makes it read-only.
          var firstColumnInDataTable = new System.Data.DataColumn("ftn_label", typeof(string));
          firstColumnInDataTable.Caption = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_function;
          dataTable.Columns.Add(firstColumnInDataTable);

          // Create every additional column.
          foreach (FenladexRolesVEntity role in fenladexRolesVCollection)
          {
            // Role codes become column names, which the field layout reuses as field names.
            dataTable.Columns.Add(
              role.rle_code
            , typeof(RoleFunctionWrapper)
            );
          }

          // Add the row.
          for (int i = 0; i < fenladexFunctionsVCollection.Count; ++i)
          {
            // Column count +1 for the first text column.
            object[] functionRow =
              new object[
                fenladexRolesVCollection.Count
                + 1
              ];

            // Position 0 is the label, and role j goes to j + 1; with 3 roles a row has 4 values.
            functionRow[0] = fenladexFunctionsVCollection[i].ftn_label;

            for (int j = 0; j < fenladexRolesVCollection.Count; ++j)
            {
              // Temporarily adding a dummy so setting is easier.
              if (_data[j, i] == null)
              {
                // A new entity carrying only the two codes. Save inserts it if read access is
                // granted later and ignores it otherwise.
                var columnToWrite =
                  new FenladexRoleFunctionsVEntity(
                  );

                columnToWrite.ftn_code = fenladexFunctionsVCollection[i].ftn_code;
                columnToWrite.rle_code = fenladexRolesVCollection[j].rle_code;

                // Placeholders start with no rights, so their baseline matches their current state
                // and Changed is false.
                _data[j, i]
                  = new RoleFunctionWrapper(
                    columnToWrite
                  , false
                  , false
                  , canChangePrivilege: allowEdit
                  );
              }

              // Stores the same instance as _data, not a copy.
              functionRow[j + 1] = _data[j, i];
            }

            dataTable.Rows.Add(functionRow);
          }

          PrivilegeDataPresenter.DataSource = dataTable.DefaultView;

          // One Field per DataTable column, matched by column name.
          var fieldLayout = new FieldLayout();

          // Create column split.
          for (int i = 0; i < dataTable.Columns.Count; ++i)
          {
            System.Data.DataColumn column = dataTable.Columns[i];

            var field = new Field();
            field.Name  = column.ColumnName;
            field.Label = column.Caption;

            if (i == 0)
            {
              // The label column is fixed to the near edge so it stays visible while role columns
              // scroll horizontally.
              field.Width = new FieldLength(300);
              field.Settings.AllowEdit = false;
              field.FixedLocation = FixedFieldLocation.FixedToNearEdge;
            }
            else
            {
              // Role cells use PrivilegeEditor and enter edit mode on click only when allowEdit
              // permits.
              field.Width = new FieldLength(75);
              field.Settings.AllowEdit = allowEdit;
              field.Settings.EditorType = typeof(PrivilegeEditor);
              field.Settings.CellClickAction = CellClickAction.EnterEditModeIfAllowed;
            }

            fieldLayout.Fields.Add(field);
          }

          PrivilegeDataPresenter.FieldLayouts.Add(fieldLayout);

          // The levels are listed in the order NoRights, Read, ReadWrite, the same cycle that
          // RoleFunctionWrapper.NextLevel follows.
          _selectionHelper =
            new PrivilegeMatrixSelection(
              _state
            , _executionOptions
            , PrivilegeDataPresenter
            , fieldLayout
            , allowEdit
            , new[]
              {
                (PrivilegeLevel.NoRights, Draritix.Producer.Data.DataContext.Current.Translations.fenladex_privilege_no_rights)
              , (PrivilegeLevel.Read, Draritix.Producer.Data.DataContext.Current.Translations.fenladex_read)
              , (PrivilegeLevel.ReadWrite, Draritix.Producer.Data.DataContext.Current.Translations.fenladex_privilege_read_and_write)
              }
            , Draritix.Producer.Data.DataContext.Current.Translations.fenladex_privilege_next_level
            , ToolBar
            );

          // Searching and display key both use the function label column.
          _searchHelper =
            new PrivilegeMatrixSearch(
              _state
            , _executionOptions
            , PrivilegeDataPresenter
            , fieldLayout
            , SearchBox
            , ToolBar
            , new[] { nameof(FenladexFunctionsVEntity.ftn_label) }
            , nameof(FenladexFunctionsVEntity.ftn_label)
            );

          // Records affected is functions × roles, for example 10 × 4 = 40 cells.
          DraritixTrace.WriteLine(
            _state
          , _executionOptions
          , $"Built the role function matrix of {fenladexFunctionsVCollection.Count:N0} functions and {fenladexRolesVCollection.Count:N0} roles from {fenladexRoleFunctionsVCollection.Count:N0} granted authorisations."
          , "itgenrfm005"
          , loggingLevel: LoggingLevel.Warning
          , recordsAffected: (long)(fenladexFunctionsVCollection.Count * fenladexRolesVCollection.Count)
          );

            // Skipped when any step above throws, so the next Activate tries the whole build
            // again.
            _dataLoaded = true;
            
        }
      }
      catch (Exception x)
      {
        // Load failures are reported here instead of reaching the caller.
        ApplicationErrorHelper.HandleUnexpectedException(
          _state
          , _executionOptions
          , messageId: null
          , x
          );
      }
    }

    public bool Deactivate()
    {
      // Returns true whether or not edits are unsaved.
      return true;
    }

    public void Initialize(IDocumentManager documentManager)
    {
      // Stored for the IDocument contract; this class does not read it otherwise.
      this.DocumentManager = documentManager;
    }

    public IDocumentManager DocumentManager { get; private set; }
}
