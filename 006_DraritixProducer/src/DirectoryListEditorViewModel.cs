/*
 * Edits a comma-separated list of folders or files as rows in a modal dialog. The constructor
 * splits the incoming value into trimmed entries and records for each whether its path exists. The
 * user can add paths through the host pickers, remove the selected row and move it up or down, and
 * GetValue joins the rows back with commas. The remove and move commands are refreshed whenever
 * the selection or the collection changes, so their enabled state follows the selected row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;

using Draritix.Basics;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// One entry of a folder or file list.
/// </summary>
public class DirectoryListEntryViewModel
    : AsyncNotifyObject
{
    /// <summary>
    /// Exists is a value supplied by the caller; it is not checked again when Path changes.
    /// </summary>
    public DirectoryListEntryViewModel(
        string path,
        bool exists)
    {
        Path = path;
        Exists = exists;
    }

    public string Path
    {
        // Never returns null, so ToString and path comparisons get an empty string instead.
        get => GetValue<string>() ?? string.Empty;
        set => SetValue(value);
    }

    public bool Exists
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    public override string ToString()
    {
        return Path;
    }
}

/// <summary>
/// View model of the modal list editor for directories and files.
/// </summary>
public class DirectoryListEditorViewModel
    : AsyncNotifyViewModel
{
    /// <summary>
    /// The same character is used to split the incoming value and to join the result in GetValue.
    /// </summary>
    private const char SEPARATOR = ',';

    private readonly bool isFileList;
    /// <summary>
    /// Provides the file and folder pickers; without a host, Add does nothing.
    /// </summary>
    private readonly IDatabaseEditorHost host;
    private readonly RelayCommand removeCommand;
    private readonly RelayCommand moveUpCommand;
    private readonly RelayCommand moveDownCommand;

    /// <summary>
    /// Constructor.
    /// </summary>
    public DirectoryListEditorViewModel(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string label,
        string description,
        string value,
        bool isFileList,
        IDatabaseEditorHost host = null)
        : base(owner, executionOptions)
    {
        this.isFileList = isFileList;
        this.host = host;

        // A null label falls back to the generic list editor title.
        TitleText = label ?? DataContext.Current.Translations.fenladex_dde_list_editor;
        DescriptionText = description ?? string.Empty;

        Entries = new AsyncObservableCollection<DirectoryListEntryViewModel>();

        foreach (string path in Split(value))
            Entries.Add(new DirectoryListEntryViewModel(path, Exists(path, isFileList)));

        AddCommand = new RelayCommand(
            o => Add());

        removeCommand = new RelayCommand(
            o => Remove(),
            o => SelectedEntry != null);

        moveUpCommand = new RelayCommand(
            o => Move(-1),
            o => CanMove(-1));

        moveDownCommand = new RelayCommand(
            o => Move(1),
            o => CanMove(1));

        // Adding, removing or moving rows changes which moves are possible, so the commands are
        // refreshed on every collection change.
        Entries.CollectionChanged += (sender, e) => RefreshCommands();
    }

    /// <summary>
    /// The list entries.
    /// </summary>
    public AsyncObservableCollection<DirectoryListEntryViewModel> Entries { get; }

    public string TitleText
    {
        get => GetValue<string>() ?? string.Empty;
        set => SetValue(value);
    }

    public string DescriptionText
    {
        get => GetValue<string>() ?? string.Empty;
        set => SetValue(value);
    }

    /// <summary>
    /// The selected entry.
    /// </summary>
    public DirectoryListEntryViewModel SelectedEntry
    {
        get => GetValue<DirectoryListEntryViewModel>();
        set => SetValue(value);
    }

    protected override void OnValueChanged(
        string propertyName,
        object oldValue,
        object newValue)
    {
        if (propertyName == nameof(SelectedEntry))
            RefreshCommands();
    }

    /// <summary>
    /// Is this a file list instead of a folder list?
    /// </summary>
    public bool IsFileList => isFileList;

    public string AddButtonText =>
        isFileList
            ? ((ITranslator)Helpers.Translations).GetTranslationOfKey(Owner, ExecutionOptions, "fenladex_dde_add_file")
            : ((ITranslator)Helpers.Translations).GetTranslationOfKey(Owner, ExecutionOptions, "fenladex_dde_add_folder");

    public string RemoveButtonText =>
        ((ITranslator)Helpers.Translations).GetTranslationOfKey(Owner, ExecutionOptions, "fenladex_dde_delete");

    public string MoveUpButtonText => DataContext.Current.Translations.fenladex_dde_move_up;

    public string MoveDownButtonText => DataContext.Current.Translations.fenladex_dde_move_down;

    public string SelectRowFirstText => DataContext.Current.Translations.fenladex_dde_select_row_first;

    public string NotFoundText =>
        isFileList
            ? DataContext.Current.Translations.fenladex_dde_file_not_found
            : DataContext.Current.Translations.fenladex_dde_folder_not_found;

    public string OkButtonText =>
        TranslationsManual.GetTranslationOfKey(Owner, ExecutionOptions, "fenladex_ok");

    public string CancelButtonText =>
        TranslationsManual.GetTranslationOfKey(Owner, ExecutionOptions, "fenladex_cancel");

    public string ListName =>
        isFileList
            ? DataContext.Current.Translations.fenladex_dde_file_list
            : DataContext.Current.Translations.fenladex_dde_folder_list;

    public ICommand AddCommand { get; }
    public ICommand RemoveCommand => removeCommand;
    public ICommand MoveUpCommand => moveUpCommand;
    public ICommand MoveDownCommand => moveDownCommand;

    /// <summary>
    /// The current list as a comma separated string.
    /// </summary>
    public string GetValue(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Blank paths are dropped before joining, so rows 'C:\a', '' and 'C:\b' give 'C:\a,C:\b';
        // a null join result becomes an empty string.
        return StringifyFormat.JoinNull(
                   SEPARATOR.ToString(),
                   Entries
                       .Select(x => (object)x.Path)
                       .Where(x => !string.IsNullOrWhiteSpace(x as string))
                       .ToArray())
               ?? string.Empty;
    }

    /// <summary>
    /// Adds one or more folders or files to the list.
    /// </summary>
    private void Add()
    {
        if (host == null)
            return;

        if (isFileList)
        {
            // Several files can be picked at once, and each one is added unless it is already
            // listed.
            foreach (string path in host.ChooseOpenFiles(TitleText, null, null))
                AddWhenAbsent(path);

            return;
        }

        // A folder is picked one at a time; an empty or null result means the picker was left
        // without a choice and nothing is added.
        string path2 = host.ChooseFolder(TitleText, null);

        if (!string.IsNullOrEmpty(path2))
            AddWhenAbsent(path2);
    }

    private void AddWhenAbsent(string path)
    {
        // Duplicates are found ignoring case, so 'C:\A' is skipped when 'c:\a' is listed. A new
        // row becomes the selected row.
        if (Entries.Any(x => string.Equals(x.Path, path, StringComparison.OrdinalIgnoreCase)))
            return;

        DirectoryListEntryViewModel entry = new DirectoryListEntryViewModel(path, Exists(path, isFileList));

        Entries.Add(entry);
        SelectedEntry = entry;
    }

    private void Remove()
    {
        DirectoryListEntryViewModel selected = SelectedEntry;

        if (selected == null)
            return;

        // The index is taken before removal so that the selection stays at the same position:
        // removing row index 2 of three selects index min(2, 1) = 1, the new last row.
        int index = Entries.IndexOf(selected);

        Entries.Remove(selected);

        if (Entries.Count == 0)
            SelectedEntry = null;
        else
            SelectedEntry = Entries[Math.Min(index, Entries.Count - 1)];
    }

    private void RefreshCommands()
    {
        removeCommand.UpdateCanExecuteState();
        moveUpCommand.UpdateCanExecuteState();
        moveDownCommand.UpdateCanExecuteState();
    }

    private bool CanMove(int offset)
    {
        DirectoryListEntryViewModel selected = SelectedEntry;

        if (selected == null)
            return false;

        // The target index must stay inside the list: moving the first row up gives -1 and moving
        // the last row down gives Count, and both are refused.
        int index = Entries.IndexOf(selected) + offset;

        return index >= 0 && index < Entries.Count;
    }

    private void Move(int offset)
    {
        DirectoryListEntryViewModel selected = SelectedEntry;

        if (selected == null || !CanMove(offset))
            return;

        int index = Entries.IndexOf(selected);

        Entries.Move(index, index + offset);
        // The moved row is selected again, so further moves act on the same row.
        SelectedEntry = selected;
    }

    private static IEnumerable<string> Split(string value)
    {
        if (value == null || string.IsNullOrWhiteSpace(value))
            return Array.Empty<string>();

        // Each piece is trimmed and empty pieces are dropped, so ' C:\a , ,C:\b' gives 'C:\a' and
        // 'C:\b'.
        return value
            .Split(SEPARATOR)
            .Select(x => x.Trim())
            .Where(x => !string.IsNullOrEmpty(x));
    }

    private static bool Exists(string path, bool isFile)
    {
        try
        {
            // Path errors such as invalid characters or denied access count as a missing path
            // instead of throwing out of the constructor or Add.
            return isFile ? File.Exists(path) : Directory.Exists(path);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or ArgumentException)
        {
            return false;
        }
    }
}
