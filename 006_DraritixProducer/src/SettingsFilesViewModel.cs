/*
 * Lists the settings files of the databases folder and the databases each file defines, and offers
 * commands to create, import and rename files, move databases between them, tidy shared
 * identifiers and edit, test, duplicate or delete a database. Refresh rebuilds Files from the
 * service and sets SelectedFile. OnValueChanged then reloads Databases for that file through
 * LoadDetail and re-evaluates which commands can run. Each file or database action that runs to
 * its end calls Refresh with the path to reselect. A database row is matched back to a freshly
 * loaded file model by splitting its FullName at the backslash into group and database names,
 * compared case-insensitively.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer;

public class SettingsFilesViewModel: AsyncNotifyViewModel
{
    /// <summary>
    /// Does all loading, listing, creating, renaming, moving and rewriting of settings files; this
    /// view model only reads its results.
    /// </summary>
    private readonly SettingsFileService service;
    /// <summary>
    /// Optional. When it is null the file dialogs yield null, so NewFile, ImportFile, RenameFile
    /// and MoveDatabase stop without doing anything.
    /// </summary>
    private readonly IDatabaseEditorHost host;
    /// <summary>
    /// The commands are held as RelayCommand so RefreshCommands can call UpdateCanExecuteState; the
    /// public ICommand properties expose these same instances.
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
    /// Builds the service through SettingsFileServiceFactory and passes it to the other
    /// constructor.
    /// </summary>
    public SettingsFilesViewModel(GlobalState owner, ExecutionOptions executionOptions, string selectFileNamePath
        , IDatabaseEditorHost host = null)
        : this(owner, executionOptions, selectFileNamePath, SettingsFileServiceFactory.Create(owner, executionOptions), host)
    {
    }

    /// <summary>
    ///     Returns an instance of the SettingsFilesViewModel.
    /// </summary>
    public SettingsFilesViewModel(GlobalState owner, ExecutionOptions executionOptions, string selectFileNamePath
        , SettingsFileService service
        , IDatabaseEditorHost host = null)
        : base(owner, executionOptions)
    {
        this.service = service;
        this.host = host;

        // Both collections must exist before Refresh runs below, because Refresh fills Files and
        // selecting a file makes LoadDetail fill Databases.
        Files = new AsyncObservableCollection<SettingsFileRowViewModel>();
        Databases = new AsyncObservableCollection<SettingsFileDatabaseRowViewModel>();
        RefreshCommand = new RelayCommand(o =>
            {
                Refresh(null);
            });

        OpenFolderCommand = new RelayCommand(o => OpenFolder());

        TidyIdentifiersCommand = new RelayCommand(o => TidyIdentifiers());

        newFileCommand = new RelayCommand(o => NewFile());
        importFileCommand = new RelayCommand(o => ImportFile());
        // Rename is enabled only when a file is selected that both exists and is writable; with no
        // selection each null check falls back to false.
        renameFileCommand = new RelayCommand(o => RenameFile(), o =>
            (SelectedFile?.Exists ?? false) && (SelectedFile?.IsWritable ?? false)
        );
        // Move and delete also require a writable selected file. Edit, test and duplicate need
        // only a selected database.
        moveDatabaseCommand = new RelayCommand(o => MoveDatabase(), o => SelectedDatabase != null && (SelectedFile?.IsWritable ?? false));
        editDatabaseCommand = new RelayCommand(o => ActOnDatabase(DatabaseAction.Edit), o => SelectedDatabase != null);
        testDatabaseCommand = new RelayCommand(o => ActOnDatabase(DatabaseAction.Test), o => SelectedDatabase != null);
        duplicateDatabaseCommand = new RelayCommand(o => ActOnDatabase(DatabaseAction.Duplicate), o => SelectedDatabase != null);
        deleteDatabaseCommand = new RelayCommand(o => ActOnDatabase(DatabaseAction.Delete), o => SelectedDatabase != null && (SelectedFile?.IsWritable ?? false));

        EditDatabaseCommand = editDatabaseCommand;
        TestDatabaseCommand = testDatabaseCommand;
        DuplicateDatabaseCommand = duplicateDatabaseCommand;
        DeleteDatabaseCommand = deleteDatabaseCommand;
        NewFileCommand = newFileCommand;
        ImportFileCommand = importFileCommand;
        RenameFileCommand = renameFileCommand;
        MoveDatabaseCommand = moveDatabaseCommand;

        // OnValueChanged reacts to SelectedFile by calling RefreshCommands, which dereferences the
        // command fields, so this call must stay after they are assigned.
        Refresh(selectFileNamePath);
    }

    public AsyncObservableCollection<SettingsFileRowViewModel> Files { get; }
    public AsyncObservableCollection<SettingsFileDatabaseRowViewModel> Databases { get; }

    public SettingsFileRowViewModel SelectedFile
    {
        get => GetValue<SettingsFileRowViewModel>();
        set => SetValue(value);
    }

    public SettingsFileDatabaseRowViewModel SelectedDatabase
    {
        get => GetValue<SettingsFileDatabaseRowViewModel>();
        set => SetValue(value);
    }

    /// <summary>
    /// Selecting a file reloads its database rows and re-evaluates all six selection-dependent
    /// commands. Selecting a database only re-evaluates them.
    /// </summary>
    protected override void OnValueChanged(string propertyName, object oldValue, object newValue)
    {
        if (propertyName == nameof(SelectedFile))
        {
            LoadDetail();
            RefreshCommands();
        }
        else if (propertyName == nameof(SelectedDatabase))
        {
            RefreshCommands();
        }
    }

    /// <summary>
    /// Updates the state of all commands whenever the selection changes.
    /// </summary>
    private void RefreshCommands()
    {
        renameFileCommand.UpdateCanExecuteState();
        moveDatabaseCommand.UpdateCanExecuteState();
        editDatabaseCommand.UpdateCanExecuteState();
        testDatabaseCommand.UpdateCanExecuteState();
        duplicateDatabaseCommand.UpdateCanExecuteState();
        deleteDatabaseCommand.UpdateCanExecuteState();
    }

    /// <summary>
    /// Helper used by the per-database actions to show the editor, the connection test, the duplicate and the
    /// delete dialogs.
    /// </summary>
    public IDatabaseDefinitionHelper WindowHelper { get; set; }

    public ICommand EditDatabaseCommand { get; }
    public ICommand TestDatabaseCommand { get; }
    public ICommand DuplicateDatabaseCommand { get; }
    public ICommand DeleteDatabaseCommand { get; }

    /// <summary>
    /// The per-database actions act on the settings file of the row.
    /// </summary>
    private void ActOnDatabase(DatabaseAction action)
    {
        // Selection and helper are copied to locals once, so the whole action works on the same
        // row even when Refresh replaces the selection later.
        var file = SelectedFile;
        var locationDatabase = SelectedDatabase;
        var helper = WindowHelper;

        // Without a WindowHelper no dialog can be shown, so the action returns quietly.
        if (file == null || locationDatabase == null || helper == null)
        {
            return;
        }

        try
        {
            // The file is loaded again from disk, so the dialogs receive the current definition
            // rather than the state the row was built from.
            var snapshot = service.LoadFile(Owner, ExecutionOptions, file.FileNamePath);

            // For example "Prod\Main" gives group "Prod" and database "Main", while "Main" gives
            // an empty group name and database "Main". With "A\B\C" only "A" and "B" are used.
            var parts = locationDatabase.FullName.Split('\\');
            var groupName = parts.Length > 1 ? parts[0] : string.Empty;
            var databaseName = parts.Length > 1 ? parts[1] : locationDatabase.FullName;

            var group = snapshot.Model.DatabaseGroups.FirstOrDefault(x =>
                    string.Equals(x.Name, groupName, StringComparison.OrdinalIgnoreCase));
            var database = group?.Databases.FirstOrDefault(x =>
                string.Equals(x.Name, databaseName, StringComparison.OrdinalIgnoreCase));

            // If the row no longer matches the file on disk, the action returns without
            // refreshing.
            if (group == null || database == null)
            {
                return;
            }

            switch (action)
            {
                case DatabaseAction.Edit:
                    helper.ShowDatabaseEditorForDefinition(Owner, ExecutionOptions, groupName, database, file.FileNamePath);
                    break;

                case DatabaseAction.Test:
                    helper.ShowDatabaseTestForDefinition(Owner, ExecutionOptions, groupName, database);
                    break;

                case DatabaseAction.Duplicate:
                {
                    // Collects the non-empty names of every database in the group, the source
                    // included, and passes them to the duplicate dialog.
                    var existingNames = new List<string>(16);

                    foreach (var database2 in group.Databases)
                    {
                        var name = database2.Name;

                        if (!string.IsNullOrEmpty(name))
                        {
                            existingNames.Add(name);
                        }
                    }

                    helper.ShowDatabaseDuplicateForDefinition(Owner, ExecutionOptions, groupName, database, existingNames);
                    break;
                }

                case DatabaseAction.Delete:
                    helper.ShowDeleteDatabaseForDefinition(Owner, ExecutionOptions, groupName, database, file.FileNamePath);
                    break;
            }

            // Runs after every action, Test included, and keeps the same file selected.
            Refresh(file.FileNamePath);
        }
        catch (Exception e)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, e);
        }
    }

    private enum DatabaseAction
    {
        Edit,
        Test,
        Duplicate,
        Delete
    }

    public ICommand NewFileCommand { get; }

    public ICommand ImportFileCommand { get; }

    public ICommand RenameFileCommand { get; }

    public ICommand MoveDatabaseCommand { get; }

    public string DatabasesFolder => service.DatabasesFolder;

    /// <summary>
    /// Passed only to hosts that implement IDatabaseEditorFileOptionsHost; a plain host receives no
    /// default extension.
    /// </summary>
    const string DEFAULT_EXTENSION = ".json";

    private string AskForFileName(string title, string defaultFileName)
    {
        if (host is IDatabaseEditorFileOptionsHost optionsHost)
        {
            return optionsHost.ChooseSaveFile(title, DatabaseEditorTexts.FilesFilter, defaultFileName, service.DatabasesFolder, DEFAULT_EXTENSION, true);
        }

        // A null host gives null, which callers treat as a cancelled dialog.
        return host?.ChooseSaveFile(title, DatabaseEditorTexts.FilesFilter, defaultFileName, service.DatabasesFolder);
    }

    private string AskForExistingFile(string title, string initialDirectory)
    {
        if (host is IDatabaseEditorFileOptionsHost optionsHost)
        {
            return optionsHost.ChooseOpenFile(title, DatabaseEditorTexts.FilesFilter, initialDirectory, DEFAULT_EXTENSION);
        }

        return host?.ChooseOpenFile(title, DatabaseEditorTexts.FilesFilter, initialDirectory);
    }

    private void NewFile()
    {
        try
        {
            // The proposed name is "settings-". Only the file name of the chosen path reaches
            // CreateFile, so the directory picked in the dialog is not passed on.
            var path = AskForFileName(DatabaseEditorTexts.FilesNewFile, "settings-");

            if (path == null)
            {
                return;
            }

            // The file list is reloaded and the new file is selected through the path the service
            // reports.
            var snapshot = service.CreateFile(Owner, ExecutionOptions, Path.GetFileName(path));

            Refresh(snapshot.FileNamePath);
        }
        catch (Exception e)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, e);
        }
    }

    private void ImportFile()
    {
        try
        {
            // Unlike NewFile and RenameFile, the full chosen path is passed, and the dialog opens
            // with no initial directory.
            var path = AskForExistingFile(DatabaseEditorTexts.FilesImportFile, null);

            if (path == null)
            {
                return;
            }

            var snapshot = service.ImportFile(Owner, ExecutionOptions, path);

            Refresh(snapshot.FileNamePath);
        }
        catch (Exception e)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, e);
        }
    }

    private void RenameFile()
    {
        var file = SelectedFile;

        if (file == null)
        {
            return;
        }

        try
        {
            // The dialog proposes the current file name. As in NewFile, only the file name of the
            // answer is passed to the service.
            var path = AskForFileName(DatabaseEditorTexts.FilesRenameFile, file.FileName);

            if (path == null)
            {
                return;
            }

            var snapshot = service.RenameFile(Owner, ExecutionOptions, file.FileNamePath, Path.GetFileName(path));

            Refresh(snapshot.FileNamePath);
        }
        catch (Exception e)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, e);
        }
    }

    /// <summary>
    /// Moves the selected database to a file chosen by browsing. The source is the selected file.
    /// </summary>
    private void MoveDatabase()
    {
        // The target is an existing file chosen by browsing, starting in the databases folder.
        var selected = SelectedDatabase;

        if (SelectedFile == null || selected == null)
        {
            return;
        }

        // A cancelled dialog returns null here, and the move is skipped.
        var toPath = AskForExistingFile(DatabaseEditorTexts.FilesMoveDatabase, service.DatabasesFolder);

        if (toPath == null)
        {
            return;
        }

        MoveDatabaseToFile(selected, toPath);
    }

    /// <summary>
    /// Moves the database from the selected file to the given file.
    /// </summary>
    public void MoveDatabaseToFile(SettingsFileDatabaseRowViewModel selected, string toFileNamePath)
    {
        // The source is always the current SelectedFile, not a parameter, even when this public
        // method is called from outside.
        var file = SelectedFile;

        if (file == null || selected == null || string.IsNullOrEmpty(toFileNamePath))
        {
            return;
        }

        // Moving a database into its own file is ignored; paths differing only in letter case
        // count as the same file.
        if (string.Equals(file.FileNamePath, toFileNamePath, StringComparison.OrdinalIgnoreCase))
        {
            return;
        }

        try
        {
            // Both files are loaded before the lookup, so a target that cannot be read ends in the
            // error handler and nothing is moved.
            var from = service.LoadFile(Owner, ExecutionOptions, file.FileNamePath);
            var to = service.LoadFile(Owner, ExecutionOptions, toFileNamePath);

            var parts = selected.FullName.Split('\\');
            var groupName = parts.Length > 1 ? parts[0] : string.Empty;
            var databaseName = parts.Length > 1 ? parts[1] : selected.FullName;

            var group = from.Model.DatabaseGroups.FirstOrDefault(x =>
                string.Equals(x.Name, groupName, StringComparison.OrdinalIgnoreCase));
            var database = group?.Databases.FirstOrDefault(x =>
                string.Equals(x.Name, databaseName, StringComparison.OrdinalIgnoreCase));

            // A database no longer present in the source ends the move without a refresh.
            if (database == null)
            {
                return;
            }

            service.MoveDatabase(Owner, ExecutionOptions, from, groupName, database, to);

            // Selects the target file, so its list now shows the moved database.
            Refresh(to.FileNamePath);
        }
        catch (Exception e)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, e);
        }
    }

    public ICommand RefreshCommand { get; }

    public ICommand OpenFolderCommand { get; }

    /// <summary>
    /// Reloads the files of the databases folder.
    /// </summary>
    public void Refresh(string selectFileNamePath)
    {
        try
        {
            // Files is cleared first. If ListFiles throws partway, the list keeps what was added
            // before the exception and SelectedFile keeps its old value.
            Files.Clear();

            foreach (var info in service.ListFiles(Owner, ExecutionOptions, true))
            {
                Files.Add(new SettingsFileRowViewModel(Owner, ExecutionOptions, info));
            }

            // An empty path or a path not in the list selects the first file. An empty list
            // selects null, and LoadDetail then leaves Databases empty.
            SelectedFile = string.IsNullOrEmpty(selectFileNamePath)
                ? Files.FirstOrDefault()
                : Files.FirstOrDefault(x => string.Equals(x.FileNamePath, selectFileNamePath, StringComparison.OrdinalIgnoreCase))
                    ?? Files.FirstOrDefault();
        }
        catch (Exception e)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, e);
        }
    }

    /// <summary>
    /// Lists the full name of every database defined in the selected file.
    /// </summary>
    private void LoadDetail()
    {
        // Cleared before the checks, so no selection or a file that does not exist leaves the list
        // empty.
        Databases.Clear();

        var file = SelectedFile;

        if (file == null || !file.Exists)
        {
            return;
        }

        try
        {
            // ListDatabases returns locations from every file, so only those whose path matches
            // the selected file are kept.
            foreach (var location in service.ListDatabases(Owner, ExecutionOptions))
            {
                if (!string.Equals(location.FileNamePath, file.FileNamePath, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // Each row carries the full name, the identifier, the count of data containers and
                // the WinsMerge and ShadowedBy values of its location.
                Databases.Add(new SettingsFileDatabaseRowViewModel(
                    location.FullName, location.Database.Id, location.Database.DataContainers.Count, location.WinsMerge, location.ShadowedBy));
            }
        }
        catch (Exception e)
        {
            // A failure is only logged as a warning. The list then keeps whatever rows were added
            // before the exception.
            DraritixTrace.WriteLine(Owner, ExecutionOptions
                , $"The databases of '{file.FileNamePath}' could not be listed: {e.Message}", "itgensfm001", LoggingLevel.Warning
                , handlerId: e.GetNoExecutionOptionsHandlerId());
        }
    }

    /// <summary>
    /// Gives the databases sharing one identifier an own identifier each. The surviving database per cluster keeps its
    /// identifier.
    /// </summary>
    private void TidyIdentifiers()
    {
        try
        {
            // Materialised once, because it is grouped below and the files are rewritten while the
            // loop runs.
            var databases = service.ListDatabases(Owner, ExecutionOptions).ToList();

            // Only files reported as writable may be changed. Paths are compared
            // case-insensitively.
            var writableFileNamePaths = new HashSet<string>(
                service.ListFiles(Owner, ExecutionOptions, true)
                    .Where(x => x.IsWritable).Select(x => x.FileNamePath), StringComparer.OrdinalIgnoreCase);

            // A database referenced as favorite or as last used is the one a user sees connected to; the others of the
            // cluster get the new identifier instead.
            var referencedFullNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (var favorite in FavoriteDatabases.GetCurrent(Owner, ExecutionOptions))
            {
                if (!string.IsNullOrEmpty(favorite.FullName))
                {
                    referencedFullNames.Add(favorite.FullName);
                }
            }

            var lastUsed = UserSettings.GetLastUsedDatabaseFullName(Owner, ExecutionOptions);

            if (!string.IsNullOrEmpty(lastUsed))
            {
                referencedFullNames.Add(lastUsed);
            }

            var tidied = 0;
            var clusters = 0;

            // Only explicitly set identifiers are grouped, and only groups with more than one
            // location form a cluster. For example, three locations sharing one identifier make
            // one cluster in which at most two get new identifiers.
            foreach (var cluster in databases.Where(x => x.Database.IdExplicit)
                         .GroupBy(x => x.Database.Id).Where(x => x.Count() > 1))
            {
                clusters++;

                // The survivor is the first location whose full name is a favorite or the last
                // used database, otherwise the first in a non-writable file, otherwise the first
                // of the cluster.
                var survivor = cluster.FirstOrDefault(x => referencedFullNames.Contains(x.Database.FullName ?? string.Empty))
                               ?? cluster.FirstOrDefault(x => !writableFileNamePaths.Contains(x.FileNamePath))
                               ?? cluster.First();

                foreach (var location in cluster)
                {
                    // The survivor, discovery entries and locations in non-writable files keep
                    // their identifier.
                    if (ReferenceEquals(location, survivor) || location.IsDiscovery || !writableFileNamePaths.Contains(location.FileNamePath))
                    {
                        continue;
                    }

                    // The file is loaded once for each location, and the database is found again
                    // by its group name and database name.
                    var snapshot = service.LoadFile(Owner, ExecutionOptions, location.FileNamePath);

                    var group = snapshot.Model.DatabaseGroups.FirstOrDefault(x =>
                        string.Equals(x.Name, location.Group.Name, StringComparison.OrdinalIgnoreCase));
                    var database = group?.Databases.FirstOrDefault(x =>
                        string.Equals(x.Name, location.Database.Name, StringComparison.OrdinalIgnoreCase));

                    if (database == null)
                    {
                        continue;
                    }

                    // The service gives this database a new identifier of its own in the loaded
                    // file.
                    service.AssignOwnIdentifier(Owner, ExecutionOptions, snapshot, database);

                    // The count can stay below the number of extra locations, or even at zero with
                    // clusters present, when locations are skipped.
                    tidied++;
                }
            }

            DraritixTrace.WriteLine(Owner, ExecutionOptions
                , $"Gave {tidied:N0} databases of {clusters:N0} clusters sharing an identifier one of their own."
                , "itgensfm014", LoggingLevel.Debug, quantity: tidied);

            // Reports the "none" text when there was no cluster, otherwise the formatted text with
            // the cluster count and the count of databases given a new identifier.
            GenericUIHelper.ReportMessage(Owner, ExecutionOptions, null
                , clusters == 0 ? Helpers.Translations.GetTranslationOfKey(Owner, ExecutionOptions, "fenladex_dde_ids_none") : StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(Owner, ExecutionOptions, "fenladex_dde_ids_tidied_par2"), clusters, tidied)
                , messageType: MessageType.Information, messageCode: "itgensfm013");

            // Reloads the list and keeps the current file selected, or selects the first file when
            // none was selected.
            Refresh(SelectedFile?.FileNamePath);
        }
        catch (Exception e)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, e);
        }
    }

    public ICommand TidyIdentifiersCommand { get; }

    private void OpenFolder()
    {
        try
        {
            // The folder is created if needed before it is opened, so the shell is never asked to
            // open a missing directory.
            FileBasicUtility.EnsureDirectoryExists(Owner, ExecutionOptions, service.DatabasesFolder, false);

            // UseShellExecute must be true to open a directory path; with it false the process
            // start tries to run the folder as a program and throws.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(service.DatabasesFolder)
            {
                UseShellExecute = true
            });
        }
        catch (Exception e)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, e);
        }
    }
}
