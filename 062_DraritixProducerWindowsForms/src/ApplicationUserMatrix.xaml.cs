/*
 * Builds an editable grid of users against applications that shows and changes each user's
 * privilege on each application. Activate fetches users, applications and the stored
 * user-application rows once. It maps user and application codes to row and column positions and
 * fills a two-dimensional array of wrappers. It then copies that array into a DataTable whose
 * first column is the user label and whose other columns hold the wrappers. Cells with no stored
 * row get a wrapper around a new, unsaved entity, so every cell has one. Saving walks the same
 * array inside an abortable operation and lets each wrapper persist its own change, and the save
 * button does nothing until Activate has built the array.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using Infragistics.Windows.DataPresenter;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Interactielogica voor ApplicationUserMatrix.xaml
  /// </summary>
  public partial class ApplicationUserMatrix : IDocument
  {
    /// <summary>
    /// Maps a user code to its row in _aplApplicationUsers; row i is also position i in the fetched
    /// user list and row i of the DataTable.
    /// </summary>
    private          Dictionary<string, int>         _dicUserIndex;
    /// <summary>
    /// Maps an application code to its column in _aplApplicationUsers; array column j is DataTable
    /// column j + 1, because column 0 holds the user label.
    /// </summary>
    private          Dictionary<string, int>         _dicApplicationIndex;
    /// <summary>
    /// Indexed as [user, application]; null until Activate builds it, and after a completed build
    /// every cell holds a wrapper.
    /// </summary>
    private          ApplicationUserWrapper[,]       _aplApplicationUsers;
    private          PrivilegeMatrixSelection        _pms;
    private          PrivilegeMatrixSearch           _pmh;
    /// <summary>
    /// Makes Activate build only once, so activating again neither refetches nor adds a second
    /// field layout to the grid.
    /// </summary>
    private          bool _isMatrixBuilt;
    private readonly GlobalState                     _gsContext;
    private readonly ExecutionOptions                _executionOptions;
    /// <summary>
    /// The privilege check runs on the first read of AllowEdit, which Activate does while building
    /// the matrix.
    /// </summary>
    private readonly Lazy<bool>                      _allowEditLazy;

    private IDocumentManager _documentManager;

    public ApplicationUserMatrix()
    {
      _gsContext        = GlobalState.ForWpf(this, "ApplicationUserMatrix");
      var eoInitial = ProducerExecutionOptions.GetExecutionOptions(_gsContext, null);
      // These derived options carry the action name that the AllowEdit privilege check also uses.
      _executionOptions = eoInitial.CloneWithGuiAction(_gsContext, eoInitial, "fenladex_application_user_details", nameof(ApplicationUserMatrix));

      _allowEditLazy = new Lazy<bool>(() => UtilityBase.Current.IsUserPrivilegedForChanges(_gsContext, _executionOptions, "fenladex_application_user_details"));

      // Laad de vaste (onafhankelijk van de inhoud) XAML in dit venster.
      InitializeComponent();
      ThemeBootstrap.MergeDarkOverlay(Resources);
      ThemeBootstrap.ApplyToDataPresenter(xamDataGrid);
      ThemeBootstrap.ApplyToToolBar(toolBar);
      // Set the DataContext.
      DataContext = this;
    }

    /// <summary>
    /// Has no effect before the matrix is built; a user abort is logged at info level and skips the
    /// confirmation, and other exceptions are not caught here.
    /// </summary>
    private void save_Click(object sender, RoutedEventArgs e)
    {
      // No build of matrix just yet.
      if (_aplApplicationUsers == null)
      {
        return;
      }

      try
      {
        // SaveOperationAction receives the options for the abortable run and saves every cell in
        // turn.
        OperationAbort.RunAbortable(_gsContext, _executionOptions, SaveOperationAction);
      }
      catch (Exception ex) when (OperationAbort.IsAbortException(ex))
      {
        DraritixTrace.WriteLine(_gsContext, _executionOptions, "Saving the matrix was ended on request of the user: " + ex.Message, "itgenaum001", null, null, null, null, LoggingLevel.Info);
        return;
      }

      GenericUIHelper.ReportMessage(
        _gsContext,
        _executionOptions,
        null,
        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_changes_saved,
        null,
        null,
        MessageType.Information,
        "itgenaum002");
    }

    public bool AllowEdit => _allowEditLazy.Value;

    /// <summary>
    /// Builds the matrix on first activation. Any exception goes to the central handler and leaves
    /// _isMatrixBuilt false, so the next activation starts again with fresh dictionaries.
    /// </summary>
    public void Activate()
    {
      try
      {
        if (!_isMatrixBuilt)
        {
          _dicUserIndex        = new Dictionary<string, int>();
          _dicApplicationIndex = new Dictionary<string, int>();

          var dcUsersTake = new DatabaseColumnList
          {
            FenladexUsersVFields.Current.usr_code,
            FenladexUsersVFields.Current.usr_label,
          };

          // Sorting by user code fixes the row order; the index loop below depends on this order.
          var qoUsers = new QueryObject(null, null, dcUsersTake, true);
          qoUsers.AddSort(_gsContext, _executionOptions, FenladexUsersVFields.Current.usr_code);
          var uws = Draritix.Producer.Data.DataContext.Current.FenladexUsersVFactory.FetchMulti(_gsContext, _executionOptions, qoUsers, false, 0);

          var dcApplicationsTake = new DatabaseColumnList
          {
            FenladexApplicationsVFields.Current.apn_code,
            FenladexApplicationsVFields.Current.man_apn_changes_allowed_flag,
          };
          var qoApplications = new QueryObject(null, null, dcApplicationsTake, true);
          qoApplications.AddSort(_gsContext, _executionOptions, FenladexApplicationsVFields.Current.apn_code);
          var aws = Draritix.Producer.Data.DataContext.Current.FenladexApplicationsVFactory.FetchMulti(_gsContext, _executionOptions, qoApplications, false, 0);

          var dcApplicationUsersTake = new DatabaseColumnList
          {
            FenladexApplicationUsersVFields.Current.aur_id,
            FenladexApplicationUsersVFields.Current.usr_code,
            FenladexApplicationUsersVFields.Current.apn_code,
            FenladexApplicationUsersVFields.Current.aur_changes_allowed_flag,
          };

          var qoApplicationUsers = new QueryObject(null, null, dcApplicationUsersTake, true);
          // No sort is needed, because each stored row is placed by looking up its codes, not by
          // its position.
          var awu                = Draritix.Producer.Data.DataContext.Current.FenladexApplicationUsersVFactory.FetchMulti(_gsContext, _executionOptions, qoApplicationUsers, false, 0);

          // One row per user and one column per application, e.g. 40 users and 6 applications give
          // a 40 × 6 array.
          _aplApplicationUsers = new ApplicationUserWrapper[uws.Count, aws.Count];

          // Index the Users
          int idxUsr = 0;

          foreach (var uw in uws)
          {
            if (string.IsNullOrEmpty(uw.usr_code))
            {
              throw new DraritixSystemException(_gsContext, _executionOptions, "itgenaum003", "Missing user code.");
            }

            // The index increments once per user, so the value stored for a code equals that
            // user's position in uws.
            _dicUserIndex.AddSafe(_gsContext, _executionOptions, uw.usr_code, idxUsr++);
          }

          // Index the Applications
          int idxApn = 0;

          foreach (var aw in aws)
          {
            if (string.IsNullOrEmpty(aw.apn_code))
            {
              throw new DraritixSystemException(_gsContext, _executionOptions, "itgenaum004", "Missing application code.");
            }

            _dicApplicationIndex.AddSafe(_gsContext, _executionOptions, aw.apn_code, idxApn++);
          }

          // The lazy privilege check is evaluated here, once, for the whole grid.
          var canChangeForUser = AllowEdit;

          // For the "Applications" row we only allow edit when they may be changed.
          bool[] canChangePrivilegeOnApplication = new bool[aws.Count];

          for (int idx = 0; idx < aws.Count; idx++)
          {
            // A column is editable only if the current user may edit and the application's flag is
            // exactly true; a null flag counts as false.
            canChangePrivilegeOnApplication[idx] = canChangeForUser && aws[idx].man_apn_changes_allowed_flag == true;
          }

          // Fill the cross table in memory.
          foreach (var aurw in awu)
          {
            // Stored rows whose user or application code is not in the fetched lists are skipped.
            // Each placed row means read access, with write taken from aur_changes_allowed_flag
            // (null gives false). A later row for the same pair replaces an earlier one.
            if (_dicUserIndex.TryGetValue(aurw.usr_code, out var indexUsr) &&
                _dicApplicationIndex.TryGetValue(aurw.apn_code, out var indexApp))
            {
              _aplApplicationUsers[indexUsr, indexApp] = new ApplicationUserWrapper(aurw, true, aurw.aur_changes_allowed_flag == true, canChangePrivilegeOnApplication[indexApp] );
            }
          }

          // Construct the DataTable blueprint.
          var dtPrivileges = new DataTable();

          {
            // The name usr_label is also the column that PrivilegeMatrixSearch searches and uses
            // below.
            var dcXBranch = new DataColumn("usr_label", typeof(string));
            dcXBranch.Caption = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_user;
            dtPrivileges.Columns.Add(dcXBranch);
          }

          for (int i = 0; i < aws.Count; i++)
          {
            // Columns are named by position (apn_0, apn_1, …) rather than by code, so any code can
            // appear as a caption without being a column name.
            DataColumn dcYBranch = new DataColumn("apn_" + i.ToString(CultureInfo.InvariantCulture), typeof(ApplicationUserWrapper));

            dcYBranch.Caption = aws[i].apn_code;
            dtPrivileges.Columns.Add(dcYBranch);
          }

          // Fill the DataTable blueprint.
          for (int i = 0; i < uws.Count; i++)
          {
            // One slot per application plus slot 0 for the label, e.g. 6 applications give 7
            // values.
            object[] rowValues = new object[aws.Count + 1];

            rowValues[0] = uws[i].usr_label;

            for (int j = 0; j < aws.Count; j++)
            {
              if (_aplApplicationUsers[i, j] == null)
              {
                // No mapping available; insert a new row in EF when changing.
                var auw = new FenladexApplicationUsersVEntity()
                {
                  usr_code = uws[i].usr_code,
                  apn_code = aws[j].apn_code,
                };

                // The new entity starts with no read or write, so saving it does nothing unless
                // the level is raised.
                _aplApplicationUsers[i, j] = new ApplicationUserWrapper(auw, false, false, canChangePrivilegeOnApplication[j]);
              }

              rowValues[j + 1] = _aplApplicationUsers[i, j];
            }

            dtPrivileges.Rows.Add(rowValues);
          }

          // Copy the data to the UI.
          xamDataGrid.DataSource = dtPrivileges.DefaultView;

          // Define layout of the blueprint for the DataGrid
          var flPrivileges = new FieldLayout();

          // Field names match the DataTable column names, which binds each field to its column.
          for (int c = 0; c < dtPrivileges.Columns.Count; c++)
          {
            var dc = dtPrivileges.Columns[c];

            var field = new Field
            {
              Name  = dc.ColumnName,
              Label = dc.Caption,
            };

            // The label column is read-only, 300 wide and pinned to the near edge, so it stays
            // visible while scrolling across applications.
            if (c == 0)
            {
              field.Width                  = new FieldLength(300);
              field.Settings.AllowEdit     = false;
              field.FixedLocation = FixedFieldLocation.FixedToNearEdge;
            }
            else
            {
              field.Width            = new FieldLength(120);
              // c - 1 converts the grid column back to the application index, skipping the label
              // column.
              field.Settings.AllowEdit     = canChangePrivilegeOnApplication[c - 1];
              field.Settings.EditorType    = typeof(PrivilegeEditor);
              field.Settings.CellClickAction    = CellClickAction.EnterEditModeIfAllowed;
            }

            flPrivileges.Fields.Add(field);
          }

          xamDataGrid.FieldLayouts.Add(flPrivileges);

          // The selection helper receives the three levels in order with their translated names,
          // along with the grid-wide edit permission.
          _pms = new PrivilegeMatrixSelection(
            _gsContext,
            _executionOptions,
            xamDataGrid,
            flPrivileges,
            canChangeForUser,
            new[]
            {
              (PrivilegeLevel.NoRights,  Draritix.Producer.Data.DataContext.Current.Translations.fenladex_privilege_no_rights),
              (PrivilegeLevel.Read,      Draritix.Producer.Data.DataContext.Current.Translations.fenladex_read),
              (PrivilegeLevel.ReadWrite, Draritix.Producer.Data.DataContext.Current.Translations.fenladex_privilege_read_and_write),
            },
            Draritix.Producer.Data.DataContext.Current.Translations.fenladex_privilege_next_level,
            toolBar);

          // Quick find searches only the user label column.
          _pmh = new PrivilegeMatrixSearch(_gsContext,
            _executionOptions,
            xamDataGrid,
            flPrivileges,
            txtQuickFind,
            toolBar,
            new []{ "usr_label" },
            "usr_label");

          // The cell count uws × aws is passed with the message, e.g. 40 × 6 = 240.
          DraritixTrace.WriteLine(
            _gsContext,
            _executionOptions,
            $"Built the application user matrix of {uws.Count:N0} users and {aws.Count:N0} applications from {awu.Count:N0} granted accesses.",
            "itgenaum005",
            null,
            null,
            null,
            uws.Count * aws.Count,
            LoggingLevel.Info);

          // Set only after every step succeeded, so a failure part way allows a retry on the next
          // activation.
          _isMatrixBuilt = true;
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(_gsContext, _executionOptions, null, ex);
      }
    }

    public bool Deactivate()
    {
      // Returns true unconditionally.
      return true;
    }

    public void Initialize(IDocumentManager documentManager)
    {
      DocumentManager = documentManager;
    }

    public IDocumentManager DocumentManager
    {
      get => _documentManager;
      private set => _documentManager = value;
    }

    /// <summary>
    /// Runs inside OperationAbort.RunAbortable; eo is the options that run supplies, and each
    /// wrapper saves with them.
    /// </summary>
    private void SaveOperationAction(ExecutionOptions eo)
    {
      OperationAbort.DescribeOperation(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_operation_saving_par1.FormatSafe(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_application_users));
      // The product is taken as long to avoid int overflow, e.g. 200 users × 50 applications =
      // 10,000 steps.
      OperationAbort.DescribeSteps(_aplApplicationUsers.GetLength(0) * (long)_aplApplicationUsers.GetLength(1), Draritix.Producer.Data.DataContext.Current.Translations.fenladex_application_users);

      for (int i = 0; i < _aplApplicationUsers.GetLength(0); i++)
      {
        for (int j = 0; j < _aplApplicationUsers.GetLength(1); j++)
        {
          // Checked before each cell; returning here keeps the cells already saved and leaves the
          // rest unsaved.
          if (OperationAbort.IsAbortRequested)
          {
            return;
          }

          ApplicationUserWrapper aurw = _aplApplicationUsers[i, j];

          // Each wrapper decides for itself whether to insert, update, delete or do nothing.
          aurw?.Save(_gsContext, eo);

          // Counted for every cell, including cells that had nothing to save, so progress reaches
          // the total from DescribeSteps.
          OperationAbort.NoticeStepCompleted();
        }
      }
    }
  }
}
