/*
 * Edits a comma separated list of folders or files. The constructor splits the stored value into
 * entries, each marked with whether its path is there now, and GetValue joins the paths back. Add,
 * remove, move up and move down work on the entries collection and the selected entry. A change to
 * either one refreshes whether remove and the move commands can run. The isFileList flag is fixed
 * at construction and picks file or folder dialogs, existence checks and texts.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Draritix.Basics;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using MessageBox = System.Windows.MessageBox;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// One entry in a directory list or file list: a folder path and whether it is currently there.
/// </summary>
public class DirectoryListEntryViewModel : AsyncDependencyObject
{
  /// <summary>
  /// Exists is taken once here and is not checked again when the path later changes.
  /// </summary>
  public DirectoryListEntryViewModel(string path, bool exists)
  {
    Path = path;
    Exists = exists;
  }

  public static readonly DependencyProperty PathProperty =
    DependencyProperty.Register(nameof(Path), typeof(string), typeof(DirectoryListEntryViewModel));

  public string Path
  {
    // A path that was never set reads as empty, not null.
    get => GetValue<string>(PathProperty) ?? string.Empty;
    set => SetValue(PathProperty, value);
  }

  public static readonly DependencyProperty ExistsProperty =
    DependencyProperty.Register(nameof(Exists), typeof(bool), typeof(DirectoryListEntryViewModel));

  public bool Exists
  {
    get => GetValue<bool>(ExistsProperty);
    set => SetValue(ExistsProperty, value);
  }
}

/// <summary>
/// View model for editing a folder or file list for a data dictionary element.
/// </summary>
public class DirectoryListEditorViewModel : ViewModelBase
{
  /// <summary>
  /// Separator of the list.
  /// </summary>
  private const char ListSeparator = ',';

  /// <summary>
  /// These are held as RelayCommand, not ICommand, so UpdateCommandStates can ask them to re-query
  /// their can-execute state; add has no condition and stays enabled.
  /// </summary>
  private readonly RelayCommand removeCommand;
  private readonly RelayCommand moveUpCommand;
  private readonly RelayCommand moveDownCommand;
  private readonly AsyncObservableCollection<DirectoryListEntryViewModel> entries;
  private readonly ICommand addCommand;

  private readonly bool isFileList;

  /// <summary>
  /// The dialog header, business purpose and behaviour of a directory list or file list, with
  /// caller chosen defaults.
  /// </summary>
  public DirectoryListEditorViewModel(
    GlobalState owner, ExecutionOptions executionOptions,
    string label, string description, string value,
    bool isFileList)
    : base(owner, executionOptions)
  {
    this.isFileList = isFileList;

    // A null label falls back to a generic title; an empty label is kept as it is.
    TitleText = label ??
                TranslationsManual.Untranslated(
                  owner, executionOptions, "fenladex_dde_list_editor", "Edit the list"
                );

    // A null description becomes empty, so the bound text is never null.
    DescriptionText = description ?? string.Empty;

    entries = new AsyncObservableCollection<DirectoryListEntryViewModel>();

    // Entries are added before the CollectionChanged handler is attached at the end, so the
    // initial fill refreshes no commands.
    foreach (var entry in ParseList(value))
      Entries.Add(new DirectoryListEntryViewModel(entry, Exists(entry, isFileList)));

    addCommand = new RelayCommand(AddEntry);
    removeCommand = new RelayCommand(RemoveEntry, CanRemove);
    moveUpCommand = new RelayCommand(MoveUp, CanMoveUp);
    moveDownCommand = new RelayCommand(MoveDown, CanMoveDown);

    entries.CollectionChanged += Entries_CollectionChanged;
  }

  /// <summary>
  /// The folders or files.
  /// </summary>
  public AsyncObservableCollection<DirectoryListEntryViewModel> Entries => entries;

  public static readonly DependencyProperty TitleTextProperty =
    DependencyProperty.Register(nameof(TitleText), typeof(string), typeof(DirectoryListEditorViewModel));

  public string TitleText
  {
    get => GetValue<string>(TitleTextProperty) ?? string.Empty;
    set => SetValue(TitleTextProperty, value);
  }

  public static readonly DependencyProperty DescriptionTextProperty =
    DependencyProperty.Register(nameof(DescriptionText), typeof(string), typeof(DirectoryListEditorViewModel));

  public string DescriptionText
  {
    get => GetValue<string>(DescriptionTextProperty) ?? string.Empty;
    set => SetValue(DescriptionTextProperty, value);
  }

  /// <summary>
  /// The change callback refreshes the command states whenever a different entry is selected.
  /// </summary>
  public static readonly DependencyProperty SelectedEntryProperty =
    DependencyProperty.Register(
      nameof(SelectedEntry), typeof(DirectoryListEntryViewModel), typeof(DirectoryListEditorViewModel),
      new PropertyMetadata(SelectedEntry_PropertyChanged));

  public DirectoryListEntryViewModel SelectedEntry
  {
    get => GetValue<DirectoryListEntryViewModel>(SelectedEntryProperty);
    set => SetValue(SelectedEntryProperty, value);
  }

  public bool IsFileList => isFileList;

  public string AddButtonText =>
    isFileList
      ? ((ITranslator)Helpers.Translations).GetTranslationOfKey(Owner, ExecutionOptions, "fenladex_dde_add_file")
      : ((ITranslator)Helpers.Translations).GetTranslationOfKey(Owner, ExecutionOptions, "fenladex_dde_add_folder");

  public string RemoveButtonText =>
    ((ITranslator)Helpers.Translations).GetTranslationOfKey(Owner, ExecutionOptions, "fenladex_dde_delete");

  public string MoveUpButtonText =>
    TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_move_up", "Move up");

  public string MoveDownButtonText =>
    TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_move_down", "Move down");

  public string SelectRowFirstText =>
    TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_select_row_first", "Select an entry in the list first.");

  public string NotFoundText =>
    isFileList
      ? TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_file_not_found", "This file is not there now")
      : TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_folder_not_found", "This folder is not there now");

  public string OkButtonText =>
    TranslationsManual.GetTranslationOfKey(Owner, ExecutionOptions, "fenladex_ok");

  public string CancelButtonText =>
    TranslationsManual.GetTranslationOfKey(Owner, ExecutionOptions, "fenladex_cancel");

  public string ListName =>
    isFileList
      ? TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_file_list", "Files, in the order they are read")
      : TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_folder_list", "Folders, in the order they are searched");

  public ICommand AddCommand => addCommand;

  public ICommand RemoveCommand => removeCommand;

  public ICommand MoveUpCommand => moveUpCommand;

  public ICommand MoveDownCommand => moveDownCommand;

  /// <summary>
  /// Serialise the entries in the same form as the default value of the meta data (elements
  /// joined by a comma). Entries which are currently not there are kept.
  /// </summary>
  public string GetValue(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Blank entries are dropped, so the entries C:\a, an empty one and D:\b give C:\a,D:\b; a null
    // result from the join becomes an empty string.
    return StringifyFormat.JoinNull(
      ListSeparator.ToString(),
      Entries
        .Select(d => d.Path)
        .Where(d => !string.IsNullOrWhiteSpace(d))
        .ToArray()
    ) ?? string.Empty;
  }

  private void AddEntry(object parameter)
  {
    AddEntry();
  }

  /// <summary>
  /// Let the user pick folders (one at a time; the dialog does not do multi select), or files
  /// when the list holds files.
  /// </summary>
  private void AddEntry()
  {
    if (isFileList)
    {
      // Several files may be picked at once, and only existing files are accepted.
      var openFileDialog = new Microsoft.Win32.OpenFileDialog
      {
        Title = TitleText,
        CheckFileExists = true,
        Multiselect = true
      };

      // ShowDialog returns a nullable bool, so only an explicit true adds the picked files.
      if (openFileDialog.ShowDialog() == true)
      {
        foreach (var fileName in openFileDialog.FileNames)
          AddPath(fileName);
      }

      return;
    }

    // The folder dialog is disposed when this method returns.
    using var folderBrowserDialog =
      new FolderBrowserDialog
      {
        Description = TitleText,
        ShowNewFolderButton = true
      };

    // Cancelling the dialog adds nothing.
    if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
      AddPath(folderBrowserDialog.SelectedPath);
  }

  private void AddPath(string rawPath)
  {
    var path = rawPath;

    // Paths are compared without regard to case, so adding c:\data when C:\Data is listed does
    // nothing, not even a change of selection. Duplicates that came from the stored value are left
    // as they were parsed.
    if (Entries.Any(
          e => string.Equals(
            e.Path, path, StringComparison.OrdinalIgnoreCase
          )
        ))
      return;

    var entry = new DirectoryListEntryViewModel(path, Exists(path, isFileList));

    Entries.Add(entry);

    // Selecting the new entry runs the change callback, which refreshes the command states.
    SelectedEntry = entry;
  }

  private void RemoveEntry(object parameter)
  {
    RemoveEntry();
  }

  private void RemoveEntry()
  {
    var entry = SelectedEntry;

    if (entry == null)
      return;

    // The index is taken before removal, so the entry that moves into that place, or the new last
    // one, is selected. With three entries, removing index 2 leaves two and selects Min(2, 1) = 1;
    // removing index 0 selects the former second entry.
    var index = Entries.IndexOf(entry);

    Entries.Remove(entry);

    SelectedEntry =
      Entries.Count == 0
        ? null
        : Entries[Math.Min(index, Entries.Count - 1)];
  }

  /// <summary>
  /// Any change to the entries collection can change which commands can run, so their states are
  /// refreshed here.
  /// </summary>
  private void Entries_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
  {
    UpdateCommandStates();
  }

  private static void SelectedEntry_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    (d as DirectoryListEditorViewModel)?.UpdateCommandStates();
  }

  private void UpdateCommandStates()
  {
    removeCommand.UpdateCanExecuteState();
    moveUpCommand.UpdateCanExecuteState();
    moveDownCommand.UpdateCanExecuteState();
  }

  private bool CanRemove(object parameter)
  {
    return SelectedEntry != null;
  }

  private void MoveUp(object parameter)
  {
    MoveEntry(-1);
  }

  private bool CanMoveUp(object parameter)
  {
    return CanMoveEntry(-1);
  }

  private void MoveDown(object parameter)
  {
    MoveEntry(1);
  }

  private bool CanMoveDown(object parameter)
  {
    return CanMoveEntry(1);
  }

  /// <summary>
  /// The target index must stay inside the list. With the first entry selected, offset -1 gives -1
  /// and moving up is disabled; with the last of four selected, offset 1 gives 4 and moving down is
  /// disabled.
  /// </summary>
  private bool CanMoveEntry(int offset)
  {
    var entry = SelectedEntry;

    if (entry == null)
      return false;

    var index = Entries.IndexOf(entry) + offset;

    return index >= 0 && index < Entries.Count;
  }

  private void MoveEntry(int offset)
  {
    var entry = SelectedEntry;

    // The check is repeated because a command can be executed without its can-execute state being
    // asked first.
    if (entry == null || !CanMoveEntry(offset))
      return;

    var oldIndex = Entries.IndexOf(entry);

    Entries.Move(oldIndex, oldIndex + offset);

    // Keep the moved entry selected.
    SelectedEntry = entry;
  }

  /// <summary>
  /// Split the persisted list, trimming spaces, dropping empty elements. Elements can't
  /// contain a separator character, so the split is exact.
  /// </summary>
  private static IEnumerable<string> ParseList(string value)
  {
    // Null, empty and blank values give no entries.
    if (string.IsNullOrWhiteSpace(value))
      return Array.Empty<string>();

    // Elements are trimmed, so the value " C:\a , ,D:\b" gives C:\a and D:\b.
    return value
      .Split(new[] { ListSeparator })
      .Select(d => d.Trim())
      .Where(d => !string.IsNullOrEmpty(d));
  }

  /// <summary>
  /// Whether an entry is there now (without an exception when the path is unreadable).
  /// </summary>
  private static bool Exists(string path, bool isFileList)
  {
    try
    {
      // Exceptions of these kinds count as not there instead of escaping to the dialog.
      return isFileList ? File.Exists(path) : Directory.Exists(path);
    }
    catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or ArgumentException)
    {
      return false;
    }
  }
}
