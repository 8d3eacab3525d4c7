using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// View model for editing the properties of an existing database group across all producer json files.
/// </summary>
public class GroupEditorViewModel : AsyncNotifyViewModel
{
    private readonly SettingsFileService service;
    private readonly string originalName;
    private readonly RelayCommand saveCommand;

    /// <summary>
    /// Creates a new view model for editing the named group. The settings file service is created by the factory.
    /// </summary>
    public GroupEditorViewModel(GlobalState owner, ExecutionOptions executionOptions, string groupName) : this(owner, executionOptions, groupName, SettingsFileServiceFactory.Create(owner, executionOptions))
    {
    }

    /// <summary>
    /// Creates a new view model for editing the named group using the pre-built groups service.
    /// </summary>
    public GroupEditorViewModel(GlobalState owner, ExecutionOptions executionOptions, string groupName, SettingsFileService service) : base(owner, executionOptions)
    {
        // An empty name is rejected here, but a whitespace-only name passes and is then caught by
        // the save command's CanExecute check.
        if (groupName == null || groupName.Length == 0)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgengre001", "Missing group name.");
        }

        this.service = service;
        // Kept apart from Name because Name can be edited; the lookups in the files, the rename of
        // the references and the window title all have to use the name the group had when the
        // editor opened.
        originalName = groupName;

        Name = groupName;

        // The file lists are copied into new lists, so the editor works on a snapshot of the files
        // taken when it was built.
        GroupAcrossFiles across = this.service.GetGroupAcrossFiles(owner, executionOptions, groupName);

        WritableFiles = new List<string>(across.WritableFileNamePaths);
        ReadOnlyFiles = new List<string>(across.ReadOnlyFileNamePaths);

        // This has to run before the save command exists, because the property setters call
        // OnValueChanged, which uses saveCommand only through a null check.
        LoadFromFiles(owner, executionOptions, groupName, across);

        // CanExecute: valid only when the name is non-empty and the group has at least one writable file to write to.
        saveCommand = new RelayCommand(_ => Save(), _ => !string.IsNullOrWhiteSpace(Name) && WritableFiles.Count > 0);
    }

    /// <summary>
    /// The first file that holds the group wins. Later files are never read, so if the group is
    /// defined differently in two files, the writable copy is the one shown.
    /// </summary>
    private void LoadFromFiles(GlobalState owner, ExecutionOptions executionOptions, string groupName, GroupAcrossFiles across)
    {
        // Writable files are searched first; the read-only files are used when the group is not found there.
        foreach (string filePath in across.WritableFileNamePaths.Concat(across.ReadOnlyFileNamePaths))
        {
            // A file that cannot be read is logged and skipped, so one damaged file does not stop
            // the group loading from another file. If no file holds the group, the properties keep
            // their defaults and SavedToFileName stays null.
            try
            {
                SerializableDefinedDatabases file = service.LoadFile(owner, executionOptions, filePath).Model;
                // Group names are matched ignoring case, so "Sales" and "sales" are the same group
                // here and in Save.
                SerializableDatabaseGroup group = file?.DatabaseGroups.FirstOrDefault(x => string.Equals(x.Name, groupName, StringComparison.OrdinalIgnoreCase));

                if (group is null)
                {
                    continue;
                }

                ShortDescription = group.ShortDescription;
                Description = group.Description;
                SortingOrder = group.SortingOrder;
                SavedToFileName = Path.GetFileName(filePath);

                return;
            }
            catch (Exception ex)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"The group '{groupName}' could not be read from '{filePath}': {ex.Message}", "itgengre013", LoggingLevel.Warning, errorException: ex);
            }
        }
    }

    /// <summary>
    /// The file name (without path) where the group is defined, as opposed to just marked in. Only
    /// set when the group was loaded from a file; <c>null</c> when the group could not be read
    /// from any file.
    /// </summary>
    public string SavedToFileName { get; private set; }

    /// <summary>
    /// Name of the group.
    /// </summary>
    public string Name
    {
        get => GetValue<string>();
        set => SetValue(value);
    }

    /// <summary>
    /// Short description of the group.
    /// </summary>
    public string ShortDescription
    {
        get => GetValue<string>();
        set => SetValue(value);
    }

    /// <summary>
    /// Long description of the group.
    /// </summary>
    public string Description
    {
        get => GetValue<string>();
        set => SetValue(value);
    }

    /// <summary>
    /// Sorting order of the group.
    /// </summary>
    public int SortingOrder
    {
        get => GetValue<int>();
        set => SetValue(value);
    }

    /// <summary>
    /// Only a change to Name can change the answer of the save command's CanExecute; WritableFiles
    /// is fixed once the constructor has run.
    /// </summary>
    protected override void OnValueChanged(string propertyName, object oldValue, object newValue)
    {
        if (propertyName == nameof(Name))
        {
            saveCommand?.UpdateCanExecuteState();
        }
    }

    /// <summary>
    /// Paths of the writable files the group's name is updated in.
    /// </summary>
    public List<string> WritableFiles { get; }

    /// <summary>
    /// Paths of the read-only files the group appears in, where the name cannot be updated.
    /// </summary>
    public List<string> ReadOnlyFiles { get; }

    /// <summary>
    /// Title of the editor window, naming the group being edited.
    /// </summary>
    public string TitleText => ((ITranslator)Helpers.Translations).GetTranslationOfKey(Owner, ExecutionOptions, "fenladex_dde_group_title_par1").FormatSafe(originalName);

    /// <summary>
    /// Comma-separated list of the writable file names.
    /// </summary>
    public string WritableFilesText => StringifyFormat.JoinNull(", ", WritableFiles.Select(x => (object)Path.GetFileName(x)).ToArray()) ?? string.Empty;

    /// <summary>
    /// Comma-separated list of the writable file paths.
    /// </summary>
    public string WritableFilesPathText => StringifyFormat.JoinNull(", ", WritableFiles.Select(x => (object)x).ToArray()) ?? string.Empty;

    /// <summary>
    /// Text of the read-only files the group is visible in, or <c>null</c> when there are none so the field can be hidden.
    /// </summary>
    public string ReadOnlyFilesText =>
        ReadOnlyFiles.Count == 0 ? null :
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(Owner, ExecutionOptions, "fenladex_dde_group_read_only_par2").FormatSafe(ReadOnlyFiles.Count, StringifyFormat.JoinNull(", ", ReadOnlyFiles.Select(x => (object)Path.GetFileName(x)).ToArray()));

    /// <summary>
    /// Command to save the group to every writable file, renaming the database references of the group.
    /// </summary>
    public ICommand SaveCommand => saveCommand;

    /// <summary>
    /// The databases in the group are read before RenameGroupAcrossFiles runs, so the lookup by
    /// originalName still finds the group under its old name.
    /// </summary>
    private void Save()
    {
        try
        {
            SerializableDatabaseGroup group = new SerializableDatabaseGroup
            {
                Name = Name,
                ShortDescription = ShortDescription,
                Description = Description,
                SortingOrder = SortingOrder
            };

            // Mirrors the databases of the group being renamed through the connection manager, which
            // merges the group across all - also read only - files.
            var databasesInGroup = ((DataContextBase)DataContext.Current)
                .GetConnectionManager(Owner, ExecutionOptions)
                .DefinedDatabases.DatabaseGroups
                .Where(x => string.Equals(x.Name, originalName, StringComparison.OrdinalIgnoreCase))
                .SelectMany(x => x.Databases)
                .ToList();

            // Replaces the group in the writable files, also when the name is unchanged.
            service.RenameGroupAcrossFiles(Owner, ExecutionOptions, group, originalName);

            // This comparison is case-sensitive, while the lookups ignore case, so a change of
            // case alone, such as "sales" to "Sales", still renames the database references.
            if (!string.Equals(originalName, Name, StringComparison.Ordinal))
            {
                foreach (SerializableDatabase database in databasesInGroup)
                {
                    // References have the form group\database. For example, "Old\Db1" becomes
                    // "New\Db1", and database.Id is passed along with the names.
                    DatabaseReferences.Rename(
                        Owner, ExecutionOptions,
                        $"{originalName}\\{database.Name}",
                        $"{Name}\\{database.Name}",
                        database.Id);
                }
            }

            // The window is closed only when every step succeeds. If an exception is thrown, the
            // editor stays open; any file changes or renames already done before the failure are
            // not undone here.
            Close(true);
        }
        catch (Exception ex)
        {
            // Save is the body of a command, so the exception is handled here and not passed on to
            // the UI framework.
            ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, ex);
        }
    }
}
