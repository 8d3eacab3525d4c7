/*
 * Shows and edits which users hold which roles, as a grid with one row per user and one column per
 * role. Activate loads users, roles and existing assignments once. It indexes users and roles by
 * code into a two-dimensional array of UserRoleWrapper, and fills every unassigned cell with a
 * wrapper around a new, unsaved entity. It then binds a DataTable holding those same wrappers to
 * the grid, with the label column pinned. Grid edits change the wrappers, and the save button
 * later walks them cell by cell in an abortable operation. Edit rights come from one privilege
 * check, cached for the life of the control, which feeds both the grid fields and every wrapper.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.DataPresenter;

namespace Draritix.Producer.Windows.Forms
{
    public partial class UserRoleMatrix : UserControl, IDocument
    {
        /// <summary>
        /// State object created for this control in the constructor and passed, with the GUI
        /// options, to every data, trace and message call here.
        /// </summary>
        private readonly
            GlobalState
            _classState;

        /// <summary>
        /// Options for the "fenladex_user_role_details" action, used for fetching, privilege
        /// checking and tracing, and handed to RunAbortable when saving.
        /// </summary>
        private readonly
            ExecutionOptions
            _classExecutionOptionsForGui;

        /// <summary>
        /// Set only at the end of a successful build in Activate, so the data is fetched once; if
        /// the build throws, it stays false and the next Activate tries again.
        /// </summary>
        private bool
            _fetchedData
            = false
                ;

        /// <summary>
        /// Maps a usr_code to its index in the users fetch, which is both the first index of
        /// _arUserRoles and the DataTable row.
        /// </summary>
        private Dictionary<String, Int32>
            _mapUserToRow
                ;

        /// <summary>
        /// Maps an rle_code to its index in the roles fetch, which is the second index of
        /// _arUserRoles; the DataTable column is one higher because column 0 holds the user label.
        /// </summary>
        private Dictionary<String, Int32>
            _mapRoleToColumn
                ;

        /// <summary>
        /// Indexed [user, role] and null until Activate allocates it, which is why saving returns
        /// early before activation. After a full build each cell holds a wrapper, and the DataTable
        /// cells hold these same instances, so grid edits are what SaveContent later saves.
        /// </summary>
        private UserRoleWrapper[,]
            _arUserRoles
                ;

        /// <summary>
        /// Defers the privilege check to the first read of AllowEdit and caches the answer.
        /// </summary>
        private readonly
            Lazy<Boolean>
            _lazyAllowEdit
            ;

        private PrivilegeMatrixSelection
            _pmsSelection
                ;

        private PrivilegeMatrixSearch
            _pmSearch
                ;

        private IDocumentManager? _documentManager;

        /// <summary>
        /// Defines a matrix to manage user roles.
        /// </summary>
        public UserRoleMatrix()
        {
            _classState =
                GlobalState.ForWpf(
                    this, "UserRoleMatrix");

            ExecutionOptions
                classExecutionOptions
                    = ProducerExecutionOptions.GetExecutionOptions(
                        _classState, null);

            // Built before the Lazy below because ShouldAllowEdit reads this field when the lazy
            // value is first evaluated.
            _classExecutionOptionsForGui =
                classExecutionOptions.CloneWithGuiAction(
                    _classState, classExecutionOptions, "fenladex_user_role_details", nameof(UserRoleMatrix));

            // Lazy Initialization.
            this._lazyAllowEdit = new Lazy<Boolean>(() => this.ShouldAllowEdit());

            InitializeComponent();
            ThemeBootstrap.MergeDarkOverlay(Resources);
            ThemeBootstrap.ApplyToDataPresenter(xamUserRolesGrid);
            ThemeBootstrap.ApplyToToolBar(_tbarControl);

            // Makes bindings in the markup resolve against this control's own properties.
            this.DataContext =
                this
                ;
        }

        private void _click_save(
            Object
                sender
                ,
            RoutedEventArgs
                e
            )
        {
            // There is nothing to save until Activate has built the matrix.
            if (this._arUserRoles == null)
            {
                return;
            }

            try
            {
                // SaveContent receives the options supplied by RunAbortable. Only abort exceptions
                // are caught below; any other exception leaves this handler before the success
                // message.
                OperationAbort.RunAbortable(
                    this._classState, this._classExecutionOptionsForGui,
                    SaveContent);
            }
            catch (Exception ex)
            when (OperationAbort.IsAbortException(ex))
            {
                // A user abort is logged at Info level and returns early, so the changes-saved
                // message is not shown.
                DraritixTrace.WriteLine(
                    _classState
                    , _classExecutionOptionsForGui
                    , $"Saving the matrix was ended on request of the user: {ex.Message}"
                    , "itgenurm001"
                    , null
                    , null
                    , null
                    , null
                    , LoggingLevel.Info
                    );

                return;
            }

            // Reached only when RunAbortable returned without throwing.
            GenericUIHelper.ReportMessage(
                this._classState, this._classExecutionOptionsForGui,
                null
                , Draritix.Producer.Data.DataContext.Current.Translations.fenladex_changes_saved
                , null
                , null
                , MessageType.Information
                , "itgenurm002"
                );
        }

        public Boolean
            AllowEdit
        {
            get
            {
                // The first read runs ShouldAllowEdit; later reads return the cached result for as
                // long as this control lives.
                return
                    this._lazyAllowEdit
                        .Value
                        ;
            }
        }

        public void
            Activate()
        {
            try
            {
                // Later activations skip the whole build and keep the grid as it is, including
                // edits not yet saved.
                if (!_fetchedData)
                {
                    // Fresh maps on each build, so a retry after a failed build does not see codes
                    // added before the failure.
                    _mapUserToRow
                        = new Dictionary<string, Int32>()
                        ;

                    _mapRoleToColumn
                        = new Dictionary<string, Int32>()
                        ;

                    // Users are fetched with only code and label, ordered by usr_code; this order
                    // sets the matrix rows.
                    var cpFieldsUsers
                        = new DatabaseColumnList(new DatabaseColumn[] {
                            FenladexUsersVFields.Current.usr_code,
                            FenladexUsersVFields.Current.usr_label
                        });

                    var sortsUsers
                        = new QueryObject(
                            null,
                            null,
                            cpFieldsUsers,
                            true
                        );

                    sortsUsers.AddSort(
                        this._classState, this._classExecutionOptionsForGui,
                        FenladexUsersVFields.Current.usr_code);

                    // Fetch all users.
                    var collectionUsers
                        = Draritix.Producer.Data.DataContext.Current.FenladexUsersVFactory
                            .FetchMulti(
                                this._classState, this._classExecutionOptionsForGui,
                                sortsUsers
                            );

                    // Roles are fetched with only their code, ordered by rle_code; this order sets
                    // the matrix columns and the DataTable columns after the label.
                    var cpFieldsRoles
                        = new DatabaseColumnList(new DatabaseColumn[] {
                            FenladexRolesVFields.Current.rle_code
                        });

                    var sortsRoles
                        = new QueryObject(
                            null,
                            null,
                            cpFieldsRoles,
                            true
                        );

                    sortsRoles.AddSort(
                        this._classState, this._classExecutionOptionsForGui,
                        FenladexRolesVFields.Current.rle_code);

                    // Fetch all roles.
                    var collectionRoles
                        = Draritix.Producer.Data.DataContext.Current.FenladexRolesVFactory
                            .FetchMulti(
                                this._classState, this._classExecutionOptionsForGui,
                                sortsRoles
                            );

                    var cpFieldsUserRoles
                        = new DatabaseColumnList(new DatabaseColumn[] {
                            FenladexUserRolesVFields.Current.ure_id,
                            FenladexUserRolesVFields.Current.usr_code,
                            FenladexUserRolesVFields.Current.rle_code
                        });

                    // No sort is added for assignments, because each one is placed by its two
                    // codes rather than by its position.
                    var sortsUserRoles
                        = new QueryObject(
                            null,
                            null,
                            cpFieldsUserRoles,
                            true
                        );

                    var collectionUserRoles
                        = Draritix.Producer.Data.DataContext.Current.FenladexUserRolesVFactory
                            .FetchMulti(
                                this._classState, this._classExecutionOptionsForGui,
                                sortsUserRoles
                            );

                    // For example, 3 users and 4 roles give a 3 by 4 array, with every cell still
                    // null at this point.
                    this._arUserRoles = new
                        UserRoleWrapper[collectionUsers
                            .Count
                            ,
                            collectionRoles
                                .Count];

                    // Fill all users.
                    for (Int32 iUser = 0
                        ;
                        iUser < collectionUsers.Count
                        ;
                        iUser++)
                    {
                        var rowUser
                            = collectionUsers[iUser]
                            ;

                        // An empty user code could not be matched later. The exception goes to the
                        // catch at the end and leaves _fetchedData false.
                        if (String.IsNullOrEmpty(rowUser.usr_code))
                        {
                            throw new DraritixSystemException(
                                this._classState, this._classExecutionOptionsForGui,
                                "itgenurm003",
                                "Missing user code.");
                        }

                        this._mapUserToRow
                            .
                            AddSafe(this._classState, this._classExecutionOptionsForGui, rowUser.usr_code, iUser)
                            ;
                    }

                    for (Int32 ilist = 0
                        ;
                        ilist < collectionRoles.Count
                        ;
                        ilist++)
                    {
                        var rowRole
                            = collectionRoles[ilist]
                            ;

                        if (String.IsNullOrEmpty(rowRole.rle_code))
                        {
                            throw new DraritixSystemException(
                                this._classState, this._classExecutionOptionsForGui,
                                "itgenurm004",
                                "Missing role code.");
                        }

                        _mapRoleToColumn
                            .
                            AddSafe(this._classState, this._classExecutionOptionsForGui, rowRole.rle_code, ilist)
                            ;
                    }

                    // Reading AllowEdit here triggers the cached privilege check, and the same
                    // value is given to every wrapper and role field.
                    Boolean
                        allowUpdate
                            = AllowEdit
                            ;

                    // Copy the actual assignments and add them to the overall array.
                    foreach (FenladexUserRolesVEntity classUserRole in collectionUserRoles)
                    {
                        // Assignments whose user or role code is not among the fetched users or
                        // roles are skipped, so they are neither shown nor saved.
                        if (_mapUserToRow.TryGetValue
                            (
                                classUserRole.usr_code
                                ,
                                out var iUser
                            )
                            &&
                            _mapRoleToColumn.TryGetValue
                            (
                                classUserRole.rle_code
                                ,
                                out var iRole
                            )
                           )
                        {
                            // Assigned.
                            this._arUserRoles[iUser, iRole]
                                = new UserRoleWrapper(
                                    classUserRole
                                    ,
                                    true
                                    ,
                                    allowUpdate
                                );
                        }
                    }

                    // Start with an empty table, which represents the overall situation.
                    var
                        datatable
                            = new DataTable();

                    // Column 0 holds the user's display label; its name "usr_label" is also the
                    // search column passed to PrivilegeMatrixSearch.
                    DataColumn
                        columnUser
                            = new DataColumn("usr_label", typeof(String))
                    {
                        Caption = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_user
                    };

                    datatable.Columns.Add(
                        columnUser);

                    // Add a column for the user roles.
                    foreach (FenladexRolesVEntity role in collectionRoles)
                    {
                        // Add a field for each user/role combination.
                        datatable.Columns.Add(
                            role.rle_code
                            ,
                            typeof(UserRoleWrapper)
                        );
                    }

                    // Rows follow the users' fetch order, so row i of the table is row i of
                    // _arUserRoles.
                    for (Int32 iUser = 0
                        ;
                        iUser < collectionUsers.Count
                        ;
                        iUser++)
                    {
                        // One slot for the label plus one per role; with 4 roles each row has 5
                        // values.
                        var rowData
                            =
                            new Object[collectionRoles.Count + 1];

                        var rowUser
                            = collectionUsers[iUser]
                            ;

                        rowData[0] = rowUser.usr_label;

                        for (Int32 iRole = 0
                            ;
                            iRole < collectionRoles.Count
                            ;
                            iRole++)
                        {
                            var rowUserRole
                                =
                                this._arUserRoles[iUser, iRole]
                                ;

                            // Prevent nulls.
                            if (rowUserRole == null)
                            {
                                // An unassigned cell gets a wrapper around a new entity carrying
                                // only the two codes, with Allow false. Saving it deletes nothing
                                // while the entity is new, and once Allow becomes true it is saved
                                // if the entity reports IsDirty.
                                var entity
                                    = new
                                        FenladexUserRolesVEntity()
                                        {
                                            usr_code = collectionUsers[iUser].usr_code,
                                            rle_code = collectionRoles[iRole].rle_code
                                        }
                                    ;

                                rowUserRole
                                    = new UserRoleWrapper(
                                        entity
                                        ,
                                        false
                                        ,
                                        allowUpdate
                                    );

                                // Stored back so SaveContent finds a wrapper in every cell of a
                                // completed build.
                                this._arUserRoles[iUser, iRole]
                                    =
                                    rowUserRole
                                    ;
                            }

                            // Role iRole lands in table column iRole + 1 because column 0 is the
                            // label.
                            rowData[iRole + 1] = rowUserRole;
                        }

                        datatable.Rows.Add(
                            rowData);
                    }

                    // Connect the table to the display component.
                    xamUserRolesGrid.DataSource = datatable.DefaultView;


                    // Build a layout to enforce the desired fixing of the username.
                    var
                        layout
                            = new
                                FieldLayout();

                    // Fields are created in table column order, so iColumn 0 is the label column.
                    for (var iColumn = 0
                         ;
                         iColumn < datatable.Columns.Count
                         ;
                         iColumn++)
                    {
                        var column
                            = datatable.Columns[iColumn]
                            ;

                        var
                            field
                                = new
                                    Field();

                        // Each field name equals its DataTable column name, either "usr_label" or
                        // a role code, so the field binds to that column.
                        field.Name = column.ColumnName;
                        field.Label = column.Caption;

                        if (iColumn == 0)
                        {
                            // The label column is wide, read only and fixed to the near edge, so
                            // the user name stays in view while scrolling across roles.
                            field.Width = new FieldLength(300);
                            field.Settings.AllowEdit = false;
                            field.FixedLocation = FixedFieldLocation.FixedToNearEdge;
                        }
                        else
                        {
                            // Role cells are editable only with the edit privilege and use
                            // PrivilegeEditor; a click enters edit mode only where editing is
                            // allowed.
                            field.Width = new FieldLength(75);
                            field.Settings.AllowEdit = allowUpdate;
                            field.Settings.EditorType = typeof(PrivilegeEditor);
                            field.Settings.CellClickAction = CellClickAction.EnterEditModeIfAllowed;
                        }

                        layout.Fields.Add(field);
                    }

                    // And add it to the layout collection.
                    xamUserRolesGrid.FieldLayouts.Add(layout);

                    // The two levels offered match UserRoleWrapper, which knows only NoRights and
                    // ReadWrite; any other level passed to its SetLevel counts as granted.
                    _pmsSelection
                        = new PrivilegeMatrixSelection(
                            this._classState, this._classExecutionOptionsForGui,
                            xamUserRolesGrid
                            ,
                            layout
                            ,
                            AllowEdit
                            ,
                            new (PrivilegeLevel, String)[]
                            {
                                ( PrivilegeLevel.NoRights
                                  ,
                                  Draritix.Producer.Data.DataContext.Current.Translations.fenladex_privilege_not_granted
                                ),
                                ( PrivilegeLevel.ReadWrite
                                  ,
                                  Draritix.Producer.Data.DataContext.Current.Translations.fenladex_privilege_granted
                                )
                            }
                            ,
                            Draritix.Producer.Data.DataContext.Current.Translations.fenladex_privilege_next_level
                            ,
                            _tbarControl
                        );

                    // Searches the usr_label column of the same grid and layout, using the keyword
                    // box on the toolbar.
                    _pmSearch
                        = new PrivilegeMatrixSearch(
                            this._classState, this._classExecutionOptionsForGui,
                            xamUserRolesGrid
                            ,
                            layout
                            ,
                            _tbiSearchKeyword
                            ,
                            _tbarControl
                            ,
                            new[] { "usr_label" }
                            ,
                            "usr_label"
                        );

                    // The last value is the cell count: for example, 3 users times 4 roles gives
                    // 12.
                    DraritixTrace.WriteLine(
                        this._classState,
                        _classExecutionOptionsForGui,
                        $"Built the user role matrix of {collectionUsers.Count:N0} users and {collectionRoles.Count:N0} roles from {collectionUserRoles.Count:N0} granted roles.",
                        "itgenurm005",
                        null,
                        null,
                        null,
                        (long)(collectionUsers.Count * collectionRoles.Count),
                        LoggingLevel.Info);

                    this._fetchedData
                        = true
                        ;
                }
            }
            catch (Exception ex)
            {
                // Any failure during the build, including a missing code, is reported here instead
                // of escaping Activate.
                ApplicationErrorHelper.HandleUnexpectedException(
                    this._classState, this._classExecutionOptionsForGui,
                    null,
                    ex
                );
            }
        }

        /// <summary>
        /// Returns true in every case; no pending changes are checked.
        /// </summary>
        public Boolean Deactivate()
        {
            return
                true
                ;
        }

        /// <summary>
        /// This is the only way to set DocumentManager, because its setter is private.
        /// </summary>
        public void
            Initialize(
                IDocumentManager?
                    documentManager
            )
        {
            DocumentManager =
                documentManager;
        }

        public IDocumentManager? DocumentManager
        {
            get => _documentManager;
            private set => _documentManager = value;
        }

        /// <summary>
        /// Checks the change privilege for the same action name the GUI options were built with; it
        /// is called once, through the Lazy.
        /// </summary>
        private Boolean ShouldAllowEdit()
        {
            return
                UtilityBase
                    .Current
                    .IsUserPrivilegedForChanges(
                        this._classState, this._classExecutionOptionsForGui,
                        "fenladex_user_role_details"
                    );
        }

        private void SaveContent(ExecutionOptions executionOptions)
        {
            // Names the operation for the abortable run before any step starts.
            OperationAbort.DescribeOperation(
                Draritix.Producer.Data.DataContext.Current.Translations.fenladex_operation_saving_par1.FormatSafe(
                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_user_roles
                )
            );

            // One step per cell, with each length cast to long before multiplying: 3 users and 4
            // roles give 12 steps.
            OperationAbort.DescribeSteps(
                (long)this._arUserRoles.GetLength(0) * (long)this._arUserRoles.GetLength(1),
                Draritix.Producer.Data.DataContext.Current.Translations.fenladex_user_roles);

            for (Int32 iUser = 0
                 ;
                 iUser < this._arUserRoles.GetLength(0)
                 ;
                 iUser++)
            {
                for (Int32 iRole = 0
                     ;
                     iRole < this._arUserRoles.GetLength(1)
                     ;
                     iRole++)
                {
                    // Checked before every cell, so an abort stops between saves. Cells already
                    // saved stay saved, and the rest keep their pending changes.
                    if (OperationAbort.IsAbortRequested)
                    {
                        return;
                    }


                    var
                        classUserRole
                            = this._arUserRoles[iUser, iRole]
                        ;

                    // The null check covers cells left empty when a build stopped partway; each
                    // wrapper decides whether to delete, save or do nothing.
                    classUserRole
                        ?
                        .Save(this._classState, executionOptions)
                        ;

                    // Counted even for null cells, so progress reaches the step total.
                    OperationAbort.NoticeStepCompleted();
                }
            }
        }
    }
}
