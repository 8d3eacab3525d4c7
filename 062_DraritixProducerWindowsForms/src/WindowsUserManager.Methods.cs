/*
 * Shows a list of Windows users in a grid whose data source stores no values. On load, the users
 * are fetched once into a list, and the data source gets typed columns. Its row count is then set
 * to the size of that list. The grid asks for each cell through CellDataRequested, and the handler
 * reads the matching public property of the user at that row index by reflection. Column captions
 * and settings come from a lazily built definition collection, which both grid configuration and
 * the cell handler use. Errors while serving a cell are tagged with field name and row index and
 * then reported.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Shared;
using Infragistics.Win;
using System.Windows.Forms.Design;

namespace Draritix.Producer.Windows.Forms
{
    public partial class WindowsUserManager : AdvancedControl
    {
        /// <summary>
        /// Built on first access to ColumnDefinitions, so the translations in DataContext.Current
        /// are read at that point and not in the constructor.
        /// </summary>
        private readonly Lazy<DisplayColumnDefinitionCollection> _columnDefinitions;

        /// <summary>
        /// UTC time of the last error reported through the default HandleUnexpectedException call;
        /// it stays null until the first error.
        /// </summary>
        private DateTime? lastException;

        /// <summary>
        /// Holds only a row count and column layout; every value is supplied on demand by
        /// BlockStatisticsDataSourceOnCellDataRequested.
        /// </summary>
        private UltraDataSource blockStatisticDataSource;

        /// <summary>
        /// Row index N of the data source is served from element N of this list.
        /// </summary>
        private List<WindowsUser> windowsUsers;

        public WindowsUserManager()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Only the factory is registered here; GetColumnDefinitions runs on the first read of
            // ColumnDefinitions.
            _columnDefinitions = new Lazy<DisplayColumnDefinitionCollection>(GetColumnDefinitions);

            blockStatisticDataSource = new UltraDataSource();
            // Hooked before OnLoad sets a row count, so the handler is in place before the grid
            // can ask for any cell.
            blockStatisticDataSource.CellDataRequested += BlockStatisticsDataSourceOnCellDataRequested;

        }

        /// <summary>
        /// Column definitions for this control.
        /// </summary>
        public DisplayColumnDefinitionCollection ColumnDefinitions
        {
            get
            {
                return _columnDefinitions.Value;
            }
        }

        /// <summary>
        /// Each key must match a column key added in OnLoad, because the cell handler looks up its
        /// definition by the grid column key. It must also match a WindowsUser property, unless a
        /// definition supplies a DatabaseColumn with another name.
        /// </summary>
        protected DisplayColumnDefinitionCollection GetColumnDefinitions()
        {

            var result = new DisplayColumnDefinitionCollection();

            result.Add(owner, executionOptions, null, "Caption", DataContext.Current.Translations.fenladex_logon_code, null, 150, ColumnOptions.None, null);
            result.Add(owner, executionOptions, null, "Domain", DataContext.Current.Translations.fenladex_domain, null, 100, ColumnOptions.None, null);
	        result.Add(owner, executionOptions, null, "SIDType", DataContext.Current.Translations.fenladex_type, null, 100, ColumnOptions.None, null);
            result.Add(owner, executionOptions, null, "IsLoggedOn", DataContext.Current.Translations.fenladex_is_logged_on, null, 100, ColumnOptions.None, null);
            result.Add(owner, executionOptions, null, "LocalAccount", DataContext.Current.Translations.fenladex_local_account, null, 100, ColumnOptions.None, null);
            result.Add(owner, executionOptions, null, "Status", DataContext.Current.Translations.fenladex_status, null, 100, ColumnOptions.None, null);
            result.Add(owner, executionOptions, null, "StartTime", DataContext.Current.Translations.fenladex_logon_time, null, 140, ColumnOptions.None, null);
            result.Add(owner, executionOptions, null, "Description", DataContext.Current.Translations.fenladex_description, null, 250, ColumnOptions.None, null);
			result.Add(owner, executionOptions, null, "SID", DataContext.Current.Translations.fenladex_security_identifier, null, 300, ColumnOptions.None, null);
            result.Add(owner, executionOptions, null, "FullName", DataContext.Current.Translations.fenladex_full_name, null, 150, ColumnOptions.None, null);
            result.Add(owner, executionOptions, null, "AccountType", DataContext.Current.Translations.fenladex_account_type, null, 100, ColumnOptions.None, null);
            result.Add(owner, executionOptions, null, "Disabled", DataContext.Current.Translations.fenladex_disabled, null, 100, ColumnOptions.None, null);
            result.Add(owner, executionOptions, null, "Lockout", DataContext.Current.Translations.fenladex_locked_out, null, 100, ColumnOptions.None, null);
            result.Add(owner, executionOptions, null, "PasswordRequired", DataContext.Current.Translations.fenladex_password_required, null, 100, ColumnOptions.None, null);
            result.Add(owner, executionOptions, null, "LogonId", DataContext.Current.Translations.fenladex_logon_id, null, 100, ColumnOptions.None, null);
            result.Add(owner, executionOptions, null, "LogonType", DataContext.Current.Translations.fenladex_logon_type, null, 100, ColumnOptions.None, null);
            result.Add(owner, executionOptions, null, "AuthenticationPackage", DataContext.Current.Translations.fenladex_authentication_package, null, 100, ColumnOptions.None, null);
            result.Add(owner, executionOptions, null, "PasswordChangeable", DataContext.Current.Translations.fenladex_password_changeable, null, 100, ColumnOptions.None, null);
            result.Add(owner, executionOptions, null, "PasswordExpires", DataContext.Current.Translations.fenladex_password_expiry_date, null, 100, ColumnOptions.None, null);

            return result;
        }

        protected override void OnLoad(EventArgs e)
        {
            // The base load runs first; the user list and grid setup follow it.
            base.OnLoad(e);

            var windowsUsers = new WindowsUsers(owner, executionOptions);

            // Fetched synchronously once per load; later changes to the users are not reflected
            // until the control loads again.
            this.windowsUsers = windowsUsers.GetWindowsUsers();

            // Binding before the columns are added lets the grid pick up the band that
            // AddColumnsToDataGrid fills.
            ultraGrid.DataSource = blockStatisticDataSource;

            // The type strings give each data source column its value type; they must agree with
            // what the matching WindowsUser property returns, since that value is passed on
            // unchanged.
            var dbColumnsForDataSource = new DatabaseColumnDefinitionCollection();
            dbColumnsForDataSource.Add(new DatabaseColumn(owner, executionOptions, "Caption", "string", null, null));
            dbColumnsForDataSource.Add(new DatabaseColumn(owner, executionOptions, "Domain", "string", null, null));
            dbColumnsForDataSource.Add(new DatabaseColumn(owner, executionOptions, "FullName", "string", null, null));
            dbColumnsForDataSource.Add(new DatabaseColumn(owner, executionOptions, "SIDType", "string", null, null));
            dbColumnsForDataSource.Add(new DatabaseColumn(owner, executionOptions, "AccountType", "string", null, null));
            dbColumnsForDataSource.Add(new DatabaseColumn(owner, executionOptions, "IsLoggedOn", "boolean", null, null));
            dbColumnsForDataSource.Add(new DatabaseColumn(owner, executionOptions, "LocalAccount", "boolean", null, null));
            dbColumnsForDataSource.Add(new DatabaseColumn(owner, executionOptions, "Disabled", "boolean", null, null));
            dbColumnsForDataSource.Add(new DatabaseColumn(owner, executionOptions, "Lockout", "boolean", null, null));
            dbColumnsForDataSource.Add(new DatabaseColumn(owner, executionOptions, "PasswordRequired", "boolean", null, null));
            dbColumnsForDataSource.Add(new DatabaseColumn(owner, executionOptions, "Description", "string", null, null));
            dbColumnsForDataSource.Add(new DatabaseColumn(owner, executionOptions, "Status", "string", null, null));
            dbColumnsForDataSource.Add(new DatabaseColumn(owner, executionOptions, "StartTime", "datetime", null, null));
            dbColumnsForDataSource.Add(new DatabaseColumn(owner, executionOptions, "LogonId", "string", null, null));
            dbColumnsForDataSource.Add(new DatabaseColumn(owner, executionOptions, "LogonType", "string", null, null));
            dbColumnsForDataSource.Add(new DatabaseColumn(owner, executionOptions, "AuthenticationPackage", "string", null, null));
            dbColumnsForDataSource.Add(new DatabaseColumn(owner, executionOptions, "PasswordChangeable", "boolean", null, null));
            dbColumnsForDataSource.Add(new DatabaseColumn(owner, executionOptions, "PasswordExpires", "boolean", null, null));
            dbColumnsForDataSource.Add(new DatabaseColumn(owner, executionOptions, "SID", "string", null, null));

            // In the code here this result set is used only to hand the column list to
            // AddColumnsToDataGrid.
            var resultSet = new ResultSet(owner, executionOptions, DataContext.Current.ConnectionManager, "itgenwur007", QueryTreeType.Asynchronous, dbColumnsForDataSource, null);

            Dictionary<string, int> fieldNameToIndexMap;
            UltraGridExtensionMethods.AddColumnsToDataGrid(owner, executionOptions, blockStatisticDataSource.Band.Columns, resultSet, out fieldNameToIndexMap);

            // Reading ColumnDefinitions here builds the lazy collection if nothing has read it
            // yet.
            ultraGrid.Configure(owner, executionOptions, this, ColumnDefinitions);

            // Reset to zero first, so a null user list leaves an empty grid; with 12 users the
            // count becomes 12 and the grid may request cells for rows 0 to 11.
            blockStatisticDataSource.Rows.SetCount(0);

            if (this.windowsUsers != null)
            {
                blockStatisticDataSource.Rows.SetCount(this.windowsUsers.Count);
            }
        }

        private void BlockStatisticsDataSourceOnCellDataRequested(object sender, CellDataRequestedEventArgs cellDataRequestedEventArgs)
        {
            // These two checks sit outside the try block, so their exceptions reach the caller
            // without passing through the tagging and reporting in the catch below.
            if (cellDataRequestedEventArgs.Row == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenwur001", "Row of the cell requested must be specified.");
            }

            if (cellDataRequestedEventArgs.Column == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenwur002", "Column of the cell requested must be specified.");
            }

            var rowIndex = cellDataRequestedEventArgs.Row.Index;
            var fieldName = cellDataRequestedEventArgs.Column.Key;

            try
            {
                // A row index at or past the end of the list, or a missing list, yields an empty
                // cell rather than an error.
                if (windowsUsers != null &&
                    rowIndex < this.windowsUsers.Count)
                {
                    DisplayColumnDefinition columnProperties;

                    var windowsUser = this.windowsUsers[rowIndex];

                    // A null entry in the list shows as an empty row.
                    if (windowsUser == null)
                    {
                        cellDataRequestedEventArgs.Data = null;
                    }
                    else if (!ColumnDefinitions.TryGetValue(fieldName, out columnProperties) || columnProperties == null)
                    {
                        // An unknown column key is only traced; Data is not set for that cell.
                        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Column '{0}' can't be found.", fieldName), "itgenwur004");
                    }
                    else
                    {
                        // When the definition names a different database column, the property is
                        // looked up by that name instead of the grid key.
                        if (columnProperties.DatabaseColumn != null &&
                            fieldName != ColumnDefinitions[fieldName].DatabaseColumn.Name)
                        {
                            fieldName = ColumnDefinitions[fieldName].DatabaseColumn.Name;
                        }

                        // GetProperty matches a public property by its exact, case-sensitive name;
                        // a missing one raises the exception below, which is then caught and
                        // reported like any other cell error.
                        PropertyInfo propertyInfo = windowsUser.GetType().GetProperty(fieldName);

                        if (propertyInfo == null)
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgenwur003", "The field " + fieldName + " does not exist on the actual data source object. Please check spelling of the field.");
                        }

                        var propertyValue = propertyInfo.GetValue(windowsUser);

                        try
                        {
                            cellDataRequestedEventArgs.Data = propertyValue;
                        }
                        catch (Exception ex)
                        {
                            // Records the runtime type of the value so the report shows what did
                            // not fit the column type, then rethrows to the outer catch.
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-grid-cell-type", propertyValue.GetType().Name);

                            throw;
                        }
                    }
                }
                else
                {
                    cellDataRequestedEventArgs.Data = null;
                }
            }
            catch (Exception exception)
            {
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-grid-cell-field-name", fieldName);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-grid-cell-row-index", rowIndex);

                // A failing cell is shown empty instead of breaking the grid's painting.
                cellDataRequestedEventArgs.Data = null;

                // Only errors on the default path move the ten-second window. For example, an
                // error at 12:00:00 is reported by the default call and sets lastException. A
                // second error at 12:00:05 takes the other call. An error at 12:00:11 is more than
                // ten seconds past 12:00:00, so it takes the default call again and restarts the
                // window.
                if (lastException == null ||
                    lastException.Value < DateTime.UtcNow.AddSeconds(-10))
                {
                    lastException = DateTime.UtcNow;
                    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
                }
                else
                {
                    // The three extra arguments select different handling from the default call
                    // above, for errors that fall within ten seconds of the last default report.
                    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception, false, null, true);
                }
            }
        }

    }
}
