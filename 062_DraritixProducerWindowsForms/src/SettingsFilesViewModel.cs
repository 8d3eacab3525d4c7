/*
 * View model for a window that lists settings files and, for the selected file, the databases they
 * define. Commands create, import and rename files, move a database to another file, open edit,
 * test, duplicate and delete dialogs through WindowHelper, and give duplicated database
 * identifiers new values. Refresh rebuilds Files and sets SelectedFile. The SelectedFile change
 * callback then rebuilds Databases from the service's database list, filtered by file path. Each
 * change of either selection re-evaluates the item commands. Each action reloads data from the
 * service and ends with Refresh, passing the path of the file that should be selected afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Draritix.Basics;
using Draritix.Data;
using Microsoft.Win32;
using static Draritix.Producer.ApplicationErrorHelper;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Exposes file and database rows plus commands for a settings-files window. The selections are
    /// held in dependency properties, so their change callbacks keep the database list and the
    /// command states in step.
    /// </summary>
    public class SettingsFilesViewModel :
        ViewModelBase
    {
        /// <summary>
        /// Created once in the constructor. All listing, loading, creating, renaming, importing,
        /// moving and identifier changes go through this one instance.
        /// </summary>
        private readonly SettingsFileService settingsFileService;
        /// <summary>
        /// The item commands are kept as RelayCommand fields so RefreshItemCommandCanExecutes can
        /// call UpdateCanExecuteState on them. The public ICommand properties expose these same
        /// instances.
        /// </summary>
        private readonly RelayCommand newFileCommand;
        private readonly RelayCommand importFileCommand;
        private readonly RelayCommand renameFileCommand;
        private readonly RelayCommand moveDatabaseCommand;
        private readonly RelayCommand editDatabaseCommand;
        private readonly RelayCommand testDatabaseCommand;
        private readonly RelayCommand duplicateDatabaseCommand;
        private readonly RelayCommand deleteDatabaseCommand;
        /// <summary>
        /// Rebuilt from scratch by each Refresh, so the row objects are replaced each time.
        /// </summary>
        private readonly AsyncObservableCollection<SettingsFileRowViewModel> files;

        /// <summary>
        /// Holds only the databases of SelectedFile and is rebuilt by RefreshDatabases whenever
        /// that selection changes.
        /// </summary>
        private readonly AsyncObservableCollection<SettingsFileDatabaseRowViewModel> databases;

        public SettingsFilesViewModel(GlobalState owner, ExecutionOptions executionOptions, string selectFileNamePath) :
            base(
                owner,
                executionOptions
            )
        {
            // The service must exist before Refresh runs at the end of the constructor, because
            // Refresh calls it.
            settingsFileService = SettingsFileServiceFactory.Create(owner,
                executionOptions
            );

            files = new AsyncObservableCollection<SettingsFileRowViewModel>();
            databases = new AsyncObservableCollection<SettingsFileDatabaseRowViewModel>();

            // Passing null selects the first listed file.
            RefreshCommand = new RelayCommand(delegate { Refresh(null); });
            OpenFolderCommand = new RelayCommand(OpenFolder);
            newFileCommand = new RelayCommand(NewFile);
            importFileCommand = new RelayCommand(ImportFile);
            renameFileCommand = new RelayCommand(RenameFile, CanRenameFile);
            moveDatabaseCommand = new RelayCommand(MoveDatabase, CanMoveDatabase);
            // Edit, test and duplicate only need a selected database. Delete uses
            // CanDeleteDatabase, which also requires the selected file to be writable.
            editDatabaseCommand = new RelayCommand(delegate { DatabaseAction(DatabaseActionKind.Edit); }, CanDatabaseAction);
            testDatabaseCommand = new RelayCommand(delegate { DatabaseAction(DatabaseActionKind.Test); }, CanDatabaseAction);
            duplicateDatabaseCommand = new RelayCommand(delegate { DatabaseAction(DatabaseActionKind.Duplicate); }, CanDatabaseAction);
            deleteDatabaseCommand = new RelayCommand(delegate { DatabaseAction(DatabaseActionKind.Delete); }, CanDeleteDatabase);
            EditDatabaseCommand = editDatabaseCommand;
            TestDatabaseCommand = testDatabaseCommand;
            DuplicateDatabaseCommand = duplicateDatabaseCommand;
            DeleteDatabaseCommand = deleteDatabaseCommand;
            NewFileCommand = newFileCommand;
            ImportFileCommand = importFileCommand;
            RenameFileCommand = renameFileCommand;
            MoveDatabaseCommand = moveDatabaseCommand;
            TidyIdentifiersCommand = new RelayCommand(delegate { TidyIdentifiers(); });

            // This must run after every command field is assigned. Setting SelectedFile inside
            // Refresh calls RefreshItemCommandCanExecutes, which dereferences those fields.
            Refresh(selectFileNamePath);
        }

        public AsyncObservableCollection<SettingsFileRowViewModel> Files => files;

        public AsyncObservableCollection<SettingsFileDatabaseRowViewModel> Databases => databases;

        /// <summary>
        /// The file whose databases are listed. The setter re-evaluates the commands itself, and
        /// the registered change callback also rebuilds Databases when the value actually changes.
        /// </summary>
        public SettingsFileRowViewModel SelectedFile
        {
            get => GetValue<SettingsFileRowViewModel>(SelectedFileProperty);
            set
            {
                SetValue(SelectedFileProperty, value);
                RefreshItemCommandCanExecutes();
            }
        }

        /// <summary>
        /// Changing the database selection only affects which commands are enabled. It does not
        /// reload anything.
        /// </summary>
        public SettingsFileDatabaseRowViewModel SelectedDatabase
        {
            get => GetValue<SettingsFileDatabaseRowViewModel>(SelectedDatabaseProperty);
            set
            {
                SetValue(SelectedDatabaseProperty, value);
                RefreshItemCommandCanExecutes();
            }
        }

        /// <summary>
        /// Asks each selection-dependent command to re-query its CanExecute delegate, so buttons
        /// enable or disable after either selection changes.
        /// </summary>
        private void RefreshItemCommandCanExecutes()
        {
            renameFileCommand.UpdateCanExecuteState();
            moveDatabaseCommand.UpdateCanExecuteState();
            editDatabaseCommand.UpdateCanExecuteState();
            testDatabaseCommand.UpdateCanExecuteState();
            duplicateDatabaseCommand.UpdateCanExecuteState();
            deleteDatabaseCommand.UpdateCanExecuteState();
        }

        /// <summary>Host helper to show other windows.</summary>
        public IApplicationHelper WindowHelper { get; set; }

        /// <summary>
        /// Edit master details of the selected database.
        /// </summary>
        public ICommand EditDatabaseCommand { get; }

        /// <summary>
        /// Test connectivity to the selected database.
        /// </summary>
        public ICommand TestDatabaseCommand { get; }

        /// <summary>
        /// Duplicate the selected database as a new database within its group.
        /// </summary>
        public ICommand DuplicateDatabaseCommand { get; }

        /// <summary>
        /// Delete the selected database.
        /// </summary>
        public ICommand DeleteDatabaseCommand { get; }

        /// <summary>
        /// Open one of the database dialogs for the currently selected database.
        /// </summary>
        private void DatabaseAction(DatabaseActionKind action)
        {
            // The selections are copied into locals because the Refresh at the end replaces
            // SelectedFile with a new row object.
            SettingsFileRowViewModel fileRow = SelectedFile;
            SettingsFileDatabaseRowViewModel databaseRow = SelectedDatabase;
            // Without a selection or a WindowHelper there is nothing to show, so the command
            // quietly does nothing.
            if (fileRow == null || databaseRow == null || WindowHelper == null)
            {
                return;
            }

            try
            {
                // The definition is loaded again from the file, so the dialog receives the
                // serialized database as it currently stands and not the summary data held by the
                // row.
                SettingsFileSnapshot snapshot = settingsFileService.LoadFile(
                    Owner,
                    ExecutionOptions,
                    fileRow.FileNamePath
                );

                // FullName is split on a backslash. For example "Sales\Prod" gives group "Sales"
                // and database "Prod". "Prod" alone gives an empty group name and database "Prod".
                // With "A\B\C", only "A" and "B" are used.
                string[] parts = databaseRow.FullName.Split('\\');
                string groupName = parts.Length > 1 ? parts[0] : string.Empty;
                string databaseName = parts.Length > 1 ? parts[1] : databaseRow.FullName;

                // Group and database names are matched case-insensitively. If either is not found,
                // the method returns without a dialog and without a refresh.
                SerializableDatabaseGroup databaseGroup = snapshot.Model.DatabaseGroups
                    .FirstOrDefault(i => string.Equals(i.Name, groupName, StringComparison.OrdinalIgnoreCase));
                SerializableDatabase database = databaseGroup?.Databases
                    .FirstOrDefault(i => string.Equals(i.Name, databaseName, StringComparison.OrdinalIgnoreCase));

                if (database == null)
                {
                    return;
                }

                switch (action)
                {
                    case DatabaseActionKind.Edit:
                        WindowHelper.ShowDatabaseEditorForDefinition(
                            Owner,
                            ExecutionOptions,
                            groupName,
                            database,
                            fileRow.FileNamePath
                        );
                        break;

                    case DatabaseActionKind.Test:
                        WindowHelper.ShowDatabaseTestForDefinition(
                            Owner,
                            ExecutionOptions,
                            groupName,
                            database
                        );
                        break;

                    case DatabaseActionKind.Duplicate:
                        // This reaches here only when the database was found, so databaseGroup is
                        // not null. The names of every database in the group, skipping null or
                        // empty ones, go to the dialog so it knows which names are taken.
                        List<string> takenDatabaseNames = new List<string>();
                        foreach (SerializableDatabase existing in databaseGroup.Databases)
                        {
                            if (!string.IsNullOrEmpty(existing.Name))
                            {
                                takenDatabaseNames.Add(existing.Name);
                            }
                        }

                        WindowHelper.ShowDatabaseDuplicateForDefinition(
                            Owner,
                            ExecutionOptions,
                            groupName,
                            database,
                            takenDatabaseNames
                        );
                        break;

                    case DatabaseActionKind.Delete:
                        WindowHelper.ShowDeleteDatabaseForDefinition(
                            Owner,
                            ExecutionOptions,
                            groupName,
                            database,
                            fileRow.FileNamePath
                        );
                        break;
                }

                // This runs after any dialog, whatever the user chose, and reselects the same file
                // so its database list is rebuilt from disk.
                Refresh(fileRow.FileNamePath);
            }
            catch (Exception ex)
            {
                // Failures while loading the file or showing a dialog are reported through the
                // shared unexpected-exception handler, not rethrown.
                HandleUnexpectedException(
                    Owner,
                    ExecutionOptions,
                    null,
                    ex
                );
            }
        }

        public ICommand NewFileCommand { get; }

        public ICommand ImportFileCommand { get; }

        public ICommand RenameFileCommand { get; }

        /// <summary>
        /// Move the selected database to another file.
        /// </summary>
        public ICommand MoveDatabaseCommand { get; }

        /// <summary>
        /// Path of the databases folder.
        /// </summary>
        public string DatabasesFolder => settingsFileService.DatabasesFolder;

        public ICommand RefreshCommand { get; }

        public ICommand OpenFolderCommand { get; }

        /// <summary>
        /// Lists files through the service and wraps each one in a row. It then selects the row
        /// whose path equals selectFileNamePath, ignoring case. If the path is null, empty or not
        /// found, it selects the first row, and if the list is empty it selects null. For example,
        /// if the requested path is no longer listed, the first file is selected.
        /// </summary>
        public void Refresh(string selectFileNamePath)
        {
            try
            {
                // Files is cleared before the listing call. If ListFiles throws, the list stays
                // empty and SelectedFile keeps its previous value.
                Files.Clear();

                List<SettingsFileInfo> settingsFiles = settingsFileService.ListFiles(
                    Owner,
                    ExecutionOptions,
                    true
                );

                foreach (SettingsFileInfo file in settingsFiles)
                {
                    Files.Add(
                        new SettingsFileRowViewModel(
                            Owner,
                            ExecutionOptions,
                            file
                        )
                    );
                }

                SelectedFile = !string.IsNullOrEmpty(selectFileNamePath)
                    ? Files.FirstOrDefault(i => string.Equals(i.FileNamePath, selectFileNamePath, StringComparison.OrdinalIgnoreCase)) ?? Files.FirstOrDefault()
                    : Files.FirstOrDefault();
            }
            catch (Exception ex)
            {
                HandleUnexpectedException(
                    Owner,
                    ExecutionOptions,
                    null,
                    ex
                );
            }
        }

        /// <summary>
        /// When the value changes, the callback rebuilds the database list for the new file and
        /// re-evaluates the commands. Assigning the same row again does not trigger it.
        /// </summary>
        public static readonly DependencyProperty SelectedFileProperty = DependencyProperty.Register(
            "SelectedFile",
            typeof(SettingsFileRowViewModel),
            typeof(SettingsFilesViewModel),
            new PropertyMetadata(
                null,
                delegate(DependencyObject d, DependencyPropertyChangedEventArgs _)
                {
                    (d as SettingsFilesViewModel)?.RefreshDatabases();
                    (d as SettingsFilesViewModel)?.RefreshItemCommandCanExecutes();
                }
            )
        );

        /// <summary>
        /// The callback only refreshes command states, because the database selection drives no
        /// other data.
        /// </summary>
        public static readonly DependencyProperty SelectedDatabaseProperty = DependencyProperty.Register(
            "SelectedDatabase",
            typeof(SettingsFileDatabaseRowViewModel),
            typeof(SettingsFilesViewModel),
            new PropertyMetadata(
                null,
                delegate(DependencyObject d, DependencyPropertyChangedEventArgs _) { (d as SettingsFilesViewModel)?.RefreshItemCommandCanExecutes(); }
            )
        );

        /// <summary>
        /// Shows the databases of SelectedFile. It asks the service for every defined database
        /// location and keeps those whose FileNamePath equals the selected file's path, ignoring
        /// case.
        /// </summary>
        private void RefreshDatabases()
        {
            // The list is cleared first, so a null selection or a file that does not exist leaves
            // it empty.
            Databases.Clear();

            SettingsFileRowViewModel file = SelectedFile;
            if (file == null || !file.Exists)
            {
                return;
            }

            try
            {
                foreach (DefinedDatabaseLocation location in settingsFileService.ListDatabases(
                    Owner,
                    ExecutionOptions
                ))
                {
                    // The path comparison ignores case, matching how file paths are compared
                    // everywhere else in this class.
                    if (string.Equals(location.FileNamePath, file.FileNamePath, StringComparison.OrdinalIgnoreCase))
                    {
                        Databases.Add(
                            new SettingsFileDatabaseRowViewModel(
                                location.FullName,
                                location.Database.Id,
                                location.Database.DataContainers.Count,
                                location.WinsMerge,
                                location.ShadowedBy
                            )
                        );
                    }
                }
            }
            catch (Exception ex)
            {
                // A listing failure is only written to the trace as a warning. The user sees
                // whatever rows were added before the error, possibly none.
                DraritixTrace.WriteLine(
                    Owner,
                    ExecutionOptions,
                    $"The databases of '{file.FileNamePath}' could not be listed: {ex.Message}",
                    "itgensfm001",
                    level: LoggingLevel.Warning,
                    noExecutionOptionsHandlerId: ex.GetNoExecutionOptionsHandlerId()
                );
            }
        }

        /// <summary>
        /// Asks for a new file name in the databases folder, prefilled with "settings-" and without
        /// an overwrite prompt. Only the file name part of the chosen path is passed to CreateFile.
        /// For example, "D:\Temp\settings-test.json" becomes "settings-test.json", and the service
        /// decides where the file goes.
        /// </summary>
        private void NewFile(object parameter)
        {
            try
            {
                SaveFileDialog dialog = new SaveFileDialog
                {
                    InitialDirectory = settingsFileService.DatabasesFolder,
                    FileName = "settings-",
                    DefaultExt = ".json",
                    Filter = DatabaseEditorTexts.FilesFilter,
                    OverwritePrompt = false,
                    Title = DatabaseEditorTexts.FilesNewFile
                };

                // ShowDialog returns a nullable bool. Both null and false count as cancelled.
                if (!dialog.ShowDialog().GetValueOrDefault())
                {
                    return;
                }

                SettingsFileSnapshot newFile = settingsFileService.CreateFile(
                    Owner,
                    ExecutionOptions,
                    Path.GetFileName(dialog.FileName)
                );

                Refresh(newFile.FileNamePath);
            }
            catch (Exception ex)
            {
                HandleUnexpectedException(
                    Owner,
                    ExecutionOptions,
                    null,
                    ex
                );
            }
        }

        /// <summary>
        /// Unlike NewFile and RenameFile, this passes the full chosen path to the service. The
        /// refresh then selects the path the service returns for the imported file.
        /// </summary>
        private void ImportFile(object parameter)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog
                {
                    DefaultExt = ".json",
                    Filter = DatabaseEditorTexts.FilesFilter,
                    Multiselect = false,
                    Title = DatabaseEditorTexts.FilesImportFile
                };

                if (!dialog.ShowDialog().GetValueOrDefault())
                {
                    return;
                }

                SettingsFileSnapshot imported = settingsFileService.ImportFile(
                    Owner,
                    ExecutionOptions,
                    dialog.FileName
                );

                Refresh(imported.FileNamePath);
            }
            catch (Exception ex)
            {
                HandleUnexpectedException(
                    Owner,
                    ExecutionOptions,
                    null,
                    ex
                );
            }
        }

        /// <summary>
        /// Lets the user pick a new name for the selected file, starting from its current name.
        /// Only the file name part goes to RenameFile, together with the old full path. The refresh
        /// then selects the renamed file.
        /// </summary>
        private void RenameFile(object parameter)
        {
            SettingsFileRowViewModel selected = SelectedFile;
            if (selected == null)
            {
                return;
            }

            try
            {
                SaveFileDialog dialog = new SaveFileDialog
                {
                    InitialDirectory = settingsFileService.DatabasesFolder,
                    FileName = selected.FileName,
                    DefaultExt = ".json",
                    Filter = DatabaseEditorTexts.FilesFilter,
                    OverwritePrompt = false,
                    Title = DatabaseEditorTexts.FilesRenameFile
                };

                if (!dialog.ShowDialog().GetValueOrDefault())
                {
                    return;
                }

                SettingsFileSnapshot renamed = settingsFileService.RenameFile(
                    Owner,
                    ExecutionOptions,
                    selected.FileNamePath,
                    Path.GetFileName(dialog.FileName)
                );

                Refresh(renamed.FileNamePath);
            }
            catch (Exception ex)
            {
                HandleUnexpectedException(
                    Owner,
                    ExecutionOptions,
                    null,
                    ex
                );
            }
        }

        /// <summary>
        /// Renaming needs a selected file that both exists and is writable. A null selection yields
        /// false through the null-conditional comparisons.
        /// </summary>
        private bool CanRenameFile(object parameter) =>
            SelectedFile?.Exists == true && SelectedFile?.IsWritable == true;

        /// <summary>
        /// Lets the user choose the target settings file, starting in the databases folder, then
        /// hands the move to MoveDatabaseToFile, which holds its own exception handling.
        /// </summary>
        private void MoveDatabase(object parameter)
        {
            SettingsFileDatabaseRowViewModel selected = SelectedDatabase;
            if (SelectedFile == null || selected == null)
            {
                return;
            }

            OpenFileDialog dialog = new OpenFileDialog
            {
                InitialDirectory = settingsFileService.DatabasesFolder,
                DefaultExt = ".json",
                Filter = DatabaseEditorTexts.FilesFilter,
                Multiselect = false,
                Title = DatabaseEditorTexts.FilesMoveDatabase
            };

            if (!dialog.ShowDialog().GetValueOrDefault())
            {
                return;
            }

            MoveDatabaseToFile(
                selected,
                dialog.FileName
            );
        }

        /// <summary>
        /// Move database to file.
        /// </summary>
        public void MoveDatabaseToFile(SettingsFileDatabaseRowViewModel selected, string toFileNamePath)
        {
            // The source file is always SelectedFile, while the database row comes from the
            // caller. The method returns without doing anything when the source or row is missing,
            // the target path is empty, or the target path equals the source path ignoring case.
            SettingsFileRowViewModel fromFileRow = SelectedFile;
            if (fromFileRow == null || selected == null || string.IsNullOrEmpty(toFileNamePath))
            {
                return;
            }

            if (string.Equals(fromFileRow.FileNamePath, toFileNamePath, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            try
            {
                // Both files are loaded as snapshots before resolving the database, and both are
                // passed to the service's move operation.
                SettingsFileSnapshot fromFile = settingsFileService.LoadFile(Owner, ExecutionOptions, fromFileRow.FileNamePath);
                SettingsFileSnapshot toFile = settingsFileService.LoadFile(Owner, ExecutionOptions, toFileNamePath);

                // The database is resolved the same way as in DatabaseAction: the text before the
                // first backslash is the group, otherwise the group name is empty.
                string[] parts = selected.FullName.Split('\\');
                string groupName = parts.Length > 1 ? parts[0] : string.Empty;
                string databaseName = parts.Length > 1 ? parts[1] : selected.FullName;

                SerializableDatabaseGroup databaseGroup = fromFile.Model.DatabaseGroups
                    .FirstOrDefault(i => string.Equals(i.Name, groupName, StringComparison.OrdinalIgnoreCase));
                SerializableDatabase database = databaseGroup?.Databases
                    .FirstOrDefault(i => string.Equals(i.Name, databaseName, StringComparison.OrdinalIgnoreCase));

                if (database == null)
                {
                    return;
                }

                settingsFileService.MoveDatabase(
                    Owner,
                    ExecutionOptions,
                    fromFile,
                    groupName,
                    database,
                    toFile
                );

                // After the move, the target file is selected so its updated database list is
                // shown.
                Refresh(toFile.FileNamePath);
            }
            catch (Exception ex)
            {
                HandleUnexpectedException(
                    Owner,
                    ExecutionOptions,
                    null,
                    ex
                );
            }
        }

        /// <summary>
        /// Moving and deleting change the source file, so both also require SelectedFile to be
        /// writable. Edit, test and duplicate only need a selected database.
        /// </summary>
        private bool CanMoveDatabase(object parameter) =>
            SelectedDatabase != null && SelectedFile?.IsWritable == true;

        private bool CanDatabaseAction(object parameter) =>
            SelectedDatabase != null;

        private bool CanDeleteDatabase(object parameter) =>
            SelectedDatabase != null && SelectedFile?.IsWritable == true;

        public ICommand TidyIdentifiersCommand { get; }

        /// <summary>
        /// Finds groups of databases that share an identifier they set themselves (IdExplicit) and
        /// keeps that identifier on one database in each group. Every other member in a writable,
        /// non-discovery file gets a new identifier of its own. The counts are then logged, the
        /// user gets a message, and the list is refreshed.
        /// </summary>
        private void TidyIdentifiers()
        {
            try
            {
                List<DefinedDatabaseLocation> allDatabases = settingsFileService.ListDatabases(
                    Owner,
                    ExecutionOptions
                ).ToList();

                // Only writable files may be changed; identifiers defined in discovery files are read-only.
                HashSet<string> writableFileNamePaths = new HashSet<string>(
                    settingsFileService.ListFiles(
                            Owner,
                            ExecutionOptions,
                            true
                        )
                        .Where(i => i.IsWritable)
                        .Select(i => i.FileNamePath),
                    StringComparer.OrdinalIgnoreCase
                );

                // Databases that are a favorite or were last used are in active use and preferably keep their identifier.
                HashSet<string> referencedFullNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                // Favorites and the last-used database are collected by full name, ignoring case,
                // so that a database in active use keeps its identifier. Empty names are skipped.
                foreach (FavoriteDatabase favorite in FavoriteDatabases.GetCurrent(Owner, ExecutionOptions))
                {
                    if (!string.IsNullOrEmpty(favorite.FullName))
                    {
                        referencedFullNames.Add(favorite.FullName);
                    }
                }

                string lastUsedFullName = Draritix.Producer.UserSettings.GetLastUsedDatabaseFullName(Owner, ExecutionOptions);
                if (!string.IsNullOrEmpty(lastUsedFullName))
                {
                    referencedFullNames.Add(lastUsedFullName);
                }

                // changedCount counts databases that got a new identifier. clusterCount counts
                // identifiers shared by more than one database.
                int changedCount = 0;
                int clusterCount = 0;

                // Only explicit identifiers take part. Locations are grouped by Id, and only
                // groups with two or more members count as clusters.
                foreach (IGrouping<Guid, DefinedDatabaseLocation> cluster in allDatabases
                    .Where(i => i.Database.IdExplicit)
                    .GroupBy(i => i.Database.Id)
                    .Where(i => i.Count() > 1))
                {
                    // The keeper is the first member in active use. Failing that, it is the first
                    // member not in a writable file, and failing that, the first member. Example:
                    // if C is a favorite and B and D sit in writable files, C keeps the
                    // identifier, B and D get new ones, and changedCount grows by 2.
                    clusterCount++;

                    // Keep the identifier on one database of the cluster, preferring one in active use or in a read-only file.
                    DefinedDatabaseLocation returningLocation = cluster
                                                                    .FirstOrDefault(i => referencedFullNames.Contains(i.Database.FullName ?? string.Empty)) ??
                                                                cluster.FirstOrDefault(i => !writableFileNamePaths.Contains(i.FileNamePath)) ??
                                                                cluster.First();

                    // The keeper, discovery locations and members in files not listed as writable
                    // are all left unchanged.
                    foreach (DefinedDatabaseLocation location in cluster)
                    {
                        if (ReferenceEquals(location, returningLocation) ||
                            location.IsDiscovery ||
                            !writableFileNamePaths.Contains(location.FileNamePath))
                        {
                            continue;
                        }

                        // The file is loaded anew for each location instead of sharing one
                        // snapshot among the members of a cluster.
                        SettingsFileSnapshot snapshot = settingsFileService.LoadFile(
                            Owner,
                            ExecutionOptions,
                            location.FileNamePath
                        );

                        // The serialized database is found by group and database name, ignoring
                        // case. If it cannot be found, it is skipped and not counted.
                        SerializableDatabaseGroup databaseGroup = snapshot.Model.DatabaseGroups
                            .FirstOrDefault(i => string.Equals(i.Name, location.Group.Name, StringComparison.OrdinalIgnoreCase));
                        SerializableDatabase serializable = databaseGroup?.Databases
                            .FirstOrDefault(i => string.Equals(i.Name, location.Database.Name, StringComparison.OrdinalIgnoreCase));

                        if (serializable != null)
                        {
                            settingsFileService.AssignOwnIdentifier(
                                Owner,
                                ExecutionOptions,
                                snapshot,
                                serializable
                            );

                            changedCount++;
                        }
                    }
                }

                // The trace records both counts, and the changed count is also passed as the
                // quantity.
                DraritixTrace.WriteLine(
                    Owner,
                    ExecutionOptions,
                    $"Gave {changedCount:N0} databases of {clusterCount:N0} clusters sharing an identifier one of their own.",
                    "itgensfm013",
                    level: LoggingLevel.Info,
                    quantity: changedCount
                );

                // With no clusters, the user sees the "none" text. Otherwise the two-parameter
                // text is filled with clusterCount and then changedCount.
                GenericUIHelper.ReportMessage(
                    Owner,
                    ExecutionOptions,
                    null,
                    clusterCount == 0
                        ? Helpers.Translations.GetTranslationOfKey(
                            Owner,
                            ExecutionOptions,
                            "fenladex_dde_ids_none"
                        )
                        : StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(
                                Owner,
                                ExecutionOptions,
                                "fenladex_dde_ids_tidied_par2"
                            ),
                            clusterCount,
                            changedCount
                        ),
                    null,
                    null,
                    MessageType.Information,
                    "itgensfm013"
                );

                // Keeps the current file selected, or selects the first file when nothing was
                // selected.
                Refresh(SelectedFile?.FileNamePath);
            }
            catch (Exception ex)
            {
                HandleUnexpectedException(
                    Owner,
                    ExecutionOptions,
                    null,
                    ex
                );
            }
        }

        /// <summary>
        /// Creates the databases folder if it is missing, then opens it through the shell.
        /// UseShellExecute must be true for a folder path to open in the system's file browser,
        /// because it is not a program to run.
        /// </summary>
        private void OpenFolder(object parameter)
        {
            try
            {
                FileBasicUtility.EnsureDirectoryExists(Owner, ExecutionOptions, settingsFileService.DatabasesFolder, false);

                Process.Start(
                    new ProcessStartInfo(
                        settingsFileService.DatabasesFolder
                    )
                    {
                        UseShellExecute = true
                    }
                );
            }
            catch (Exception ex)
            {
                HandleUnexpectedException(
                    Owner,
                    ExecutionOptions,
                    null,
                    ex
                );
            }
        }

        /// <summary>
        /// Selects which dialog DatabaseAction opens for the selected database.
        /// </summary>
        private enum DatabaseActionKind
        {
            Edit = 0,
            Test = 1,
            Duplicate = 2,
            Delete = 3
        }
    }
}
