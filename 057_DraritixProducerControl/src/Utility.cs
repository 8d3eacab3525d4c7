namespace Draritix.Producer.Control
{
    using System;
    using System.Collections.Generic;
    using System.Deployment.Application;
    using System.Diagnostics;
    using System.IO;

    using Helpers.Conversions;
    using Draritix.Data;
    using Draritix.Producer.Control.Properties;
    using Draritix.Producer.Windows.Forms;
    using Draritix.Windows.Forms;

    /// <summary>
    /// Helper functions for shared code in extension.
    /// </summary>
    public partial class Utility : UtilityBase
    {
        #region Private fields

        private Dictionary<Microsoft.Office.Interop.Excel.Workbook, ModelCache> modelCaches;

        private Dictionary<string, System.Reflection.Assembly> loadedAssemblies;

        private bool hookEventRaised;

        private bool hasConnectedBefore;

        private bool debugMode;

        private Microsoft.Office.Interop.Excel.Range cachedRange;

        private Stack<string> workingMethodStack = new Stack<string>();

        private object commentLock = new object();

        private object cacheLock = new object();

        #endregion

        #region Private methods

        private Utility()
            : base()
        {
            modelCaches = new Dictionary<Microsoft.Office.Interop.Excel.Workbook, ModelCache>();
            loadedAssemblies = new Dictionary<string, System.Reflection.Assembly>();

            // Each folder is created if absent and then emptied, so both start empty whenever a
            // Utility is created. IO errors are ignored so construction does not fail on them. The
            // two blocks are separate so that a failure on one folder does not skip the other.
            try
            {
                if (!Directory.Exists(ExtensionDirectory))
                {
                    var folder = Directory.CreateDirectory(ExtensionDirectory);
                }

                if (Directory.Exists(ExtensionDirectory))
                {
                    DirectoryInfo directory = new DirectoryInfo(ExtensionDirectory);

                    directory.Empty();
                }
            }
            catch (Exception)
            {
            }

            try
            {
                if (!Directory.Exists(ApplicationTempModelDirectory))
                {
                    DirectoryInfo folder = Directory.CreateDirectory(ApplicationTempModelDirectory);
                }

                if (Directory.Exists(ApplicationTempModelDirectory))
                {
                    DirectoryInfo directory = new DirectoryInfo(ApplicationTempModelDirectory);

                    directory.Empty();
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets a value indicating whether connecting is allowed.
        /// </summary>
        public override bool AllowConnect
        {
            // Connection state lives in CacheManager, so this property and IsConnected share it
            // with the cache.
            get => base.AllowConnect;
            set => base.AllowConnect = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Utility"/> is connected.
        /// </summary>
        public override bool IsConnected
        {
            get => base.IsConnected;
            set => base.IsConnected = value;
        }

        /// <summary>
        /// Has the connection been tried before?
        /// </summary>
        public override bool HasConnectedBefore
        {
            get => hasConnectedBefore;
            set => hasConnectedBefore = value;
        }

        /// <summary>
        /// Gets the icon of the application.
        /// </summary>
        public override System.Drawing.Icon ApplicationIcon => AboutDialogs.Resources2.Draritix_Producer_Control;

        /// <summary>
        /// Gets the logo of the application.
        /// </summary>
        public override System.Drawing.Bitmap ApplicationLogo => AboutDialogs.Resources2.excel_addin_32;

        /// <summary>
        /// Gets the large logo of the application.
        /// </summary>
        public override System.Drawing.Bitmap ApplicationLogoLarge => AboutDialogs.Resources2.draritix_control_logo;

        /// <summary>
        /// Gets the feedback logo of the application.
        /// </summary>
        public override System.Drawing.Bitmap ApplicationFeedbackLogo => AboutDialogs.Resources2.feedback_control_413x78;

        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        public override string ApplicationName => base.ApplicationName;

        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        public override string ApplicationSystemName => base.ApplicationSystemName;

        /// <summary>
        /// Gets the application system name postfix.
        /// </summary>
        /// <value>
        /// The application system name postfix.
        /// </value>
        public override string ApplicationSystemNamePostfix => "SA-SA901OE_Office_Plugins";

        /// <summary>
        /// Gets the copyright text of the application.
        /// </summary>
        public override string ApplicationCopyrightText => Draritix.Producer.Data.DataContext.Current.CopyrightText;

        /// <summary>
        /// Gets the extension directory containing extension DLLs loaded by the user.
        /// </summary>
        public string ExtensionDirectory => Path.Combine(ApplicationTempDirectory, "Extensions");

        /// <summary>
        /// Gets the temp model directory.
        /// </summary>
        /// <value>
        /// The temp model directory.
        /// </value>
        public string ApplicationTempModelDirectory => Path.Combine(ApplicationTempDirectory, "TempModels");

        /// <summary>
        /// Store user-specific application settings.
        /// </summary>
        public void SaveApplicationSettings()
        {
            // Base settings are saved before the add-in's own. Errors are reported rather than
            // thrown.
            try
            {
                base.SaveApplicationSettings(owner, executionOptions, false);

                Settings.Default.Save();
            }
            catch (Exception ex)
            {
                HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Check version compatibility.
        /// </summary>
        public void CheckCompatibility()
        {
            try
            {
                DateTime lastRunCompatibilityCheck = Settings.Default.LastRunCompatibilityCheck;

                // The check runs at most once every seven days. A stored time eight days old
                // triggers it; one six days old does not.
                if (lastRunCompatibilityCheck < DateTime.Now.AddDays(-7))
                {
                    // The timestamp is stored and saved before the version is read. A failing
                    // parse or dialog therefore still waits another week before the check runs
                    // again.
                    Settings.Default.LastRunCompatibilityCheck = DateTime.Now;

                    Settings.Default.Save();

                    if (!string.IsNullOrEmpty(Globals.ThisAddIn.Application.Version))
                    {
                        // A malformed version string makes the Version constructor throw, which
                        // lands in the catch below. For example, "11.0" gives Major 11 and shows
                        // the warning, while "12.0" does not.
                        Version officeVersionNameMinimumRequired = new Version(Globals.ThisAddIn.Application.Version);

                        if (officeVersionNameMinimumRequired.Major < 12)
                        {
                            var warning =
                                System.Windows.Forms.MessageBox.Show(
                                    string.Format(
                                        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_office_version_not_supported,
                                        Draritix.Producer.Office.OfficeUtility.GetOfficeVersionName(officeVersionNameMinimumRequired.Major)),
                                    ApplicationName,
                                    System.Windows.Forms.MessageBoxButtons.OK,
                                    System.Windows.Forms.MessageBoxIcon.Warning);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// While working disable events and connectivity checks.
        /// </summary>
        public bool SystemCurrentlyWorking
        {
            get => (workingMethodStack.Count > 0);
            // The stack works as a nesting count. Each true pushes a caller name and each false
            // pops one, so calls must be paired, and the flag stays on until the outermost caller
            // clears it. A false with nothing pushed makes Pop throw; that is swallowed, so extra
            // clears are ignored.
            set
            {
                var method = GetCallerMethodName();

                Trace.WriteLine($"System currently working {value}:{method}");

                if (value)
                {
                    workingMethodStack.Push(method);
                }
                else
                {
                    try
                    {
                        workingMethodStack.Pop();
                    }
                    catch (Exception)
                    {
                    }
                }

                if (workingMethodStack.Count == 0)
                {
                    Trace.WriteLine("Not currently working");
                }
            }
        }

        /// <summary>
        /// Provides the name of the method called.
        /// </summary>
        /// <returns></returns>
        private string GetCallerMethodName()
        {
            StackTrace stackTrace = new StackTrace();
            var frames = stackTrace.GetFrames();

            if (frames.Length > 3)
            {
                // Frame 0 is this method, frame 1 the SystemCurrentlyWorking setter and frame 2
                // the method that set the flag, so frame 3 names the method that called that one.
                // With three frames or fewer the name is empty.
                return frames[3].GetMethod().Name;
            }

            return string.Empty;
        }

        /// <summary>
        /// Should debug logging be shown?
        /// </summary>
        public bool DebugMode
        {
            get
            {
                // Returns true when set explicitly or when the AutoDebugMode setting is on.
                // Setting false cannot override that setting.
                if (!debugMode)
                {
                    return Settings.Default.AutoDebugMode;
                }

                return true;
            }
            set => debugMode = value;
        }

        /// <summary>
        /// Open the configuration dialog.
        /// </summary>
        /// <returns></returns>
        public override bool OpenConfigurationDialog()
        {
            try
            {
                // Returns false both on cancel and when the dialog fails.
                return new ConfigurationForm().ShowDialog() == System.Windows.Forms.DialogResult.OK;
            }
            catch (Exception ex)
            {
                HandleUnexpectedException(ex);
            }

            return false;
        }

        /// <summary>
        /// Check the connection and connect when needed.
        /// </summary>
        public override bool CheckConnection(bool forceReconnect = false, bool silent = false)
        {
            // Once connected, repeat calls return at once without checking the live connection.
            // Only forceReconnect or DisconnectConnection makes it connect again.
            if (hasConnectedBefore && !forceReconnect)
            {
                return true;
            }

            Microsoft.VisualBasic.Devices.Keyboard keyboard = new Microsoft.VisualBasic.Devices.Keyboard();

            // Holding Ctrl when this runs skips automatic connection and goes to the dialog. A
            // silent call takes the automatic path even when AutoConnect is off, Ctrl is down or a
            // reconnect is forced.
            if ((Current.AutoConnect && !keyboard.CtrlKeyDown && !forceReconnect) || silent)
            {
                // Without a stored user name, password and connection name, control falls through
                // to the connect dialog, even when silent.
                if (!string.IsNullOrEmpty(Current.UserName) && Current.Password != null &&
                    !string.IsNullOrEmpty(Current.ConnectionName))
                {
                    // Automatically connect.
                    try
                    {
                        AllowConnect = true;

                        // Saved before OpenConnection, so anything stored up to here is kept when
                        // opening throws.
                        Settings.Default.Save();

                        Current.CheckConnection(owner, executionOptions, true, true);

                        Draritix.Producer.Office.CacheManager.Current.SetCurrentUser(owner, executionOptions);

                        // A failed automatic connect falls back to the dialog once. If that dialog
                        // is cancelled, the method returns false without reaching the dialog at
                        // the end.
                        if (!IsConnected)
                        {
                            if (ShowConnectDialog())
                            {
                                hasConnectedBefore = true;
                                return true;
                            }
                        }
                        else
                        {
                            hasConnectedBefore = true;
                            return true;
                        }
                    }
                    catch (Exception ex)
                    {
                        HandleUnexpectedException(ex);

                        if (ShowConnectDialog())
                        {
                            hasConnectedBefore = true;
                            return true;
                        }
                    }

                    return false;
                }
            }

            if (ShowConnectDialog())
            {
                hasConnectedBefore = true;
                return true;
            }
            else if (Current.IsConnected)
            {
                hasConnectedBefore = true;
                Current.AllowConnect = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Disconnect the active connection, if any.
        /// </summary>
        public override void DisconnectConnection()
        {
            // Cleared first so the next CheckConnection connects again instead of returning early.
            // The cache is invalidated before the connection is closed.
            hasConnectedBefore = false;

            Draritix.Producer.Office.CacheManager.Current.Invalidate(owner, executionOptions);
            Draritix.Producer.Data.DataContext.Current.ConnectionManager.Close(owner, executionOptions);
        }

        /// <summary>
        /// Shows the connect dialog.
        /// </summary>
        /// <returns></returns>
        public override bool ShowConnectDialog()
        {
            if (base.ShowConnectDialog())
            {
                // The cache is reloaded after every successful dialog connect; the dialog paths in
                // CheckConnection rely on this.
                Draritix.Producer.Office.CacheManager.Current.SetCurrentUser(owner, executionOptions);

                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region Repository

        #region Repository management

        /// <summary>
        /// The name of the repository worksheet.
        /// </summary>
        public string RepositoryWorksheetName => "RepositoryWorksheetName";

        /// <summary>
        /// The first row to be used to store repository data.
        /// </summary>
        public int RepositorySettingsFirstRow => 5;

        public string RepositoryVersionColumn => "H";

        public string ModelColumn => "A";

        /// <summary>
        /// Format cell r, r+1
        /// </summary>
        /// <param name="column">The column to create the code for.</param>
        /// <param name="row">The first row to create the code for.</param>
        /// <returns>'cell r, r+1'</returns>
        public string FormatColumnAndRowCode(string column, int row)
        {
            // For example, ("H", 5) gives "H5", the cell built from RepositoryVersionColumn and
            // RepositorySettingsFirstRow.
            return string.Format("{0}{1}", column, row);
        }

        public bool HasRepositoryWorksheet(Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            // A null workbook counts as having no repository sheet.
            if (workbook != null)
            {
                Microsoft.Office.Interop.Excel.Worksheet worksheet = GetRepositoryWorksheet(workbook);

                if (worksheet == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        public void CreateRepositoryWorksheet(Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            if (workbook != null)
            {
                Microsoft.Office.Interop.Excel.Worksheet worksheet = GetRepositoryWorksheet(workbook);

                // Set before unprotecting, so the sheet changes below happen while
                // SystemCurrentlyWorking reports true. It is cleared only after the workbook is
                // protected again.
                Current.SystemCurrentlyWorking = true;

                Current.UnprotectWorkbook(owner, executionOptions, workbook);

                if (worksheet == null)
                {
                    // With all position arguments missing, Excel inserts the new sheet before the
                    // active one.
                    worksheet =
                        workbook.Worksheets.Add(
                            Type.Missing, Type.Missing, Type.Missing,
                            Microsoft.Office.Interop.Excel.XlSheetType.xlWorksheet) as Microsoft.Office.Interop.Excel.Worksheet;

                    // Renaming fails if another sheet already has this name.
                    worksheet.Name = RepositoryWorksheetName;

                    System.Diagnostics.Trace.WriteLine($"Repository worksheet {RepositoryWorksheetName} added.");
                }

                // Runs for both an existing and a freshly added repository sheet.
                RepositoryMigration.UpgradeWorkbookRepository(owner, executionOptions, null, workbook);

                worksheet.Visible = Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVisible;

                // Temp worksheet.
                Microsoft.Office.Interop.Excel.Worksheet tempWorksheet = null;

                try
                {
                    // Looking up a missing sheet by name throws instead of returning null. The
                    // catch leaves the variable null, so the sheet gets created below.
                    tempWorksheet = workbook.Worksheets[Current.EmptyWorksheetName] as Microsoft.Office.Interop.Excel.Worksheet;
                }
                catch (Exception ex)
                {
                }

                if (tempWorksheet == null)
                {
                    tempWorksheet =
                        workbook.Worksheets.Add(
                            Type.Missing, Type.Missing, Type.Missing,
                            Microsoft.Office.Interop.Excel.XlSheetType.xlWorksheet) as Microsoft.Office.Interop.Excel.Worksheet;

                    tempWorksheet.Name = EmptyWorksheetName;
                    tempWorksheet.Visible = Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVisible;

                    Trace.WriteLine($"Repository worksheet {EmptyWorksheetName} added.");
                }

                // Layout worksheet.
                Microsoft.Office.Interop.Excel.Worksheet layoutWorksheet = null;

                try
                {
                    layoutWorksheet = workbook.Worksheets[Current.LayoutWorksheetDefaultName] as Microsoft.Office.Interop.Excel.Worksheet;
                }
                catch (Exception ex)
                {
                }

                if (layoutWorksheet == null)
                {
                    layoutWorksheet =
                        workbook.Worksheets.Add(
                            Type.Missing, Type.Missing, Type.Missing,
                            Microsoft.Office.Interop.Excel.XlSheetType.xlWorksheet) as Microsoft.Office.Interop.Excel.Worksheet;

                    layoutWorksheet.Name = LayoutWorksheetDefaultName;
                    layoutWorksheet.Visible = Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVisible;

                    Trace.WriteLine($"Repository worksheet {LayoutWorksheetDefaultName} added.");
                }

                using (var context = Current.CreateSystemWorkingContext(owner, executionOptions, workbook)) Current.ProtectWorkbook(owner, executionOptions, workbook, Current.GetModelCache(owner, executionOptions, workbook), context);

                Current.SystemCurrentlyWorking = false;
            }
        }

        /// <summary>
        /// Remove repository worksheet.
        /// </summary>
        /// <param name="workbook"></param>
        public void RemoveRepositoryWorksheet(Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            if (workbook != null)
            {
                Microsoft.Office.Interop.Excel.Worksheet worksheet = GetRepositoryWorksheet(workbook);

                if (worksheet != null)
                {
                    // Suppresses Excel's confirmation prompt on Delete. Alerts are switched back
                    // on after both sheets are handled.
                    workbook.Application.DisplayAlerts = false;

                    Current.SystemCurrentlyWorking = true;

                    Current.UnprotectWorkbook(owner, executionOptions, workbook);

                    worksheet.Visible = Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVisible;

                    worksheet.Delete();

                    try
                    {
                        // A missing layout sheet throws on lookup and is skipped silently. The
                        // empty worksheet is left in place.
                        Microsoft.Office.Interop.Excel.Worksheet layoutWorksheet = workbook.Worksheets[Current.LayoutWorksheetDefaultName] as Microsoft.Office.Interop.Excel.Worksheet;

                        if (layoutWorksheet != null)
                        {
                            layoutWorksheet.Visible = Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVisible;

                            layoutWorksheet.Delete();
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                    Current.SystemCurrentlyWorking = false;

                    workbook.Application.DisplayAlerts = true;
                }

                // Runs even when the workbook has no repository sheet.
                Current.RemoveRepositorySettings(owner, executionOptions, workbook);
            }
        }

        #endregion

        #endregion
    }
}
