/*
 * Edits the name, descriptions and sorting order of one database group that may be spread over
 * several settings files. The constructor asks the service which files hold the group and splits
 * them into writable and read-only lists. It then fills the fields from the first file, writable
 * ones first, that actually yields the group. Saving builds a new group record and renames it
 * across files under the original name. If the name changed, it also updates the references of
 * each database the group held beforehand. Saving needs a non-blank name and at least one writable
 * file, and every Name edit re-evaluates that.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Data provider for the dialog which edits one database group.
  /// </summary>
  public class GroupEditorViewModel
    : ViewModelBase
  {
    /// <summary>
    /// Injected through the second constructor; the first one creates it from the factory.
    /// </summary>
    private readonly SettingsFileService _service;
    /// <summary>
    /// Stays fixed as the lookup and rename key while Name is edited.
    /// </summary>
    private readonly string _originalName;
    private string _savedToFileName;
    private readonly RelayCommand _saveCommand;

    /// <summary>
    /// CTOR.
    /// </summary>
    public GroupEditorViewModel(GlobalState owner, ExecutionOptions executionOptions, string groupName)
      : this(owner, executionOptions, groupName, SettingsFileServiceFactory.Create(owner, executionOptions))
    {
    }

    /// <summary>
    /// CTOR.
    /// </summary>
    public GroupEditorViewModel(GlobalState owner, ExecutionOptions executionOptions, string groupName, SettingsFileService service)
      : base(owner, executionOptions)
    {
      // Null or empty is refused here. A whitespace name passes this check but keeps save disabled
      // through save_CanExecute.
      if (string.IsNullOrEmpty(groupName))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgengre001", "Missing group name.");
      }

      _service = service;
      _originalName = groupName;
      // This assignment fires Name_PropertyChanged while _saveCommand is still null, which is why
      // the handler uses ?. on it.
      Name = groupName;

      var group = _service.GetGroupAcrossFiles(owner, executionOptions, groupName);

      // Copied into new lists, so the view model keeps the file set found at construction.
      _files = new System.Collections.Generic.List<string>(group.WritableFileNamePaths);
      _filesReadOnly = new System.Collections.Generic.List<string>(group.ReadOnlyFileNamePaths);

      loadFirst(owner, executionOptions, groupName, group);

      _saveCommand = new RelayCommand(save_Click, save_CanExecute);
    }

    /// <summary>
    /// Tries writable files, then read-only ones, and stops at the first that contains the group;
    /// later files are not read. A file that throws is traced as an error and the next one is
    /// tried. If none yields the group, the fields keep their defaults (null texts, 0 order) and
    /// SavedToFileName stays null.
    /// </summary>
    private void loadFirst(GlobalState owner, ExecutionOptions executionOptions, string groupName, GroupAcrossFiles group)
    {
      foreach (var fileNamePath in group.WritableFileNamePaths.Concat(group.ReadOnlyFileNamePaths))
      {
        try
        {
          // A null Model gives a null group and the file is skipped. Group names match
          // case-insensitively.
          var loadedGroup = _service.LoadFile(owner, executionOptions, fileNamePath).Model?.DatabaseGroups.FirstOrDefault(c => string.Equals(c.Name, groupName, StringComparison.OrdinalIgnoreCase));

          if (loadedGroup == null)
          {
            continue;
          }

          ShortDescription = loadedGroup.ShortDescription;
          Description      = loadedGroup.Description;
          SortingOrder     = loadedGroup.SortingOrder;
          // Keeps only the file name, not the folder.
          SavedToFileName   = System.IO.Path.GetFileName(fileNamePath);

          return;
        }
        catch (Exception exception)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"The group '{groupName}' could not be read from '{fileNamePath}': {exception.Message}", "itgengre002", loggingLevel: LoggingLevel.Error, handlerId: Draritix.Basics.ExtensionMethods.GetNoExecutionOptionsHandlerId(exception));
        }
      }
    }

    /// <summary>
    /// File to which the group was saved.
    /// </summary>
    public string SavedToFileName
    {
      get { return _savedToFileName; }
      private set { _savedToFileName = value; }
    }

    /// <summary>
    /// Registered with a change callback so the save command's enabled state follows each edit of
    /// the name.
    /// </summary>
    public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(GroupEditorViewModel), new PropertyMetadata(Name_PropertyChanged));
    /// <summary>
    /// Gets/sets the Name.
    /// </summary>
    public new string Name
    {
      get { return GetValue<string>(NameProperty); }
      set { SetValue(NameProperty, value); }
    }

    private static void Name_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      (d as GroupEditorViewModel)?._saveCommand?.UpdateCanExecuteState();
    }

    public static readonly DependencyProperty ShortDescriptionProperty = DependencyProperty.Register("ShortDescription", typeof(string), typeof(GroupEditorViewModel));
    /// <summary>
    /// Gets/sets the ShortDescription.
    /// </summary>
    public string ShortDescription
    {
      get { return GetValue<string>(ShortDescriptionProperty); }
      set { SetValue(ShortDescriptionProperty, value); }
    }

    public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(GroupEditorViewModel));
    /// <summary>
    /// Gets/sets the Description.
    /// </summary>
    public string Description
    {
      get { return GetValue<string>(DescriptionProperty); }
      set { SetValue(DescriptionProperty, value); }
    }

    /// <summary>
    /// An int property, so it reads 0 until loadFirst sets it.
    /// </summary>
    public static readonly DependencyProperty SortingOrderProperty = DependencyProperty.Register("SortingOrder", typeof(int), typeof(GroupEditorViewModel));
    /// <summary>
    /// Gets/sets the SortingOrder.
    /// </summary>
    public int SortingOrder
    {
      get { return GetValue<int>(SortingOrderProperty); }
      set { SetValue(SortingOrderProperty, value); }
    }

    /// <summary>
    /// Files holding the group which can be written.
    /// </summary>
    private readonly System.Collections.Generic.List<string> _files;

    /// <summary>
    /// Gets the list of writable files.
    /// </summary>
    public System.Collections.Generic.List<string> WritableFiles { get { return _files; } }

    /// <summary>
    /// Names of the files the group is built from, read-only.
    /// </summary>
    private readonly System.Collections.Generic.List<string> _filesReadOnly;
    /// <summary>
    /// Gets the list of read-only files.
    /// </summary>
    public System.Collections.Generic.List<string> ReadOnlyFiles { get { return _filesReadOnly; } }

    /// <summary>
    /// Heading shown at the top.
    /// </summary>
    public string TitleText => StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(Owner, ExecutionOptions, "fenladex_dde_group_title_par1"), _originalName);

    /// <summary>
    /// Names of all writable files.
    /// </summary>
    public string WritableFilesText => StringifyFormat.JoinNull(", ", WritableFiles.Select(c => (object)System.IO.Path.GetFileName(c)).ToArray()) ?? string.Empty;

    /// <summary>
    /// The file paths of the writable files.
    /// </summary>
    public string WritableFilesPathText => StringifyFormat.JoinNull(", ", WritableFiles.Select(c => (object)c).ToArray()) ?? string.Empty;

    /// <summary>
    /// Names of the files the group is built from which cannot be written.
    /// </summary>
    public string ReadOnlyFilesText => ReadOnlyFiles.Count == 0
                                         ? null
                                         : StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(Owner, ExecutionOptions, "fenladex_dde_group_read_only_par2"), ReadOnlyFiles.Count, StringifyFormat.JoinNull(", ", ReadOnlyFiles.Select(c => (object)System.IO.Path.GetFileName(c)).ToArray()));

    /// <summary>
    /// Gets the save command.
    /// </summary>
    public ICommand SaveCommand
    {
      get
      {
        return _saveCommand;
      }
    }

    private bool save_CanExecute(object obj)
    {
      // For example, a name of only spaces returns false, and an empty writable list returns false
      // whatever the name is.
      return !string.IsNullOrWhiteSpace(Name) && WritableFiles.Count > 0;
    }

    private void save_Click(object obj)
    {
      try
      {
        // Built only from the current field values; the databases are not part of it.
        var serializableDatabaseGroup = new SerializableDatabaseGroup
                                          {
                                            Name             = Name,
                                            ShortDescription = ShortDescription,
                                            Description      = Description,
                                            SortingOrder     = SortingOrder
                                          };

        // Remember the databases of the group before renaming.
        //
        var databases = ((DataContextBase)DataContext.Current).GetConnectionManager(Owner, ExecutionOptions)
                                    .DefinedDatabases.DatabaseGroups.Where(c => string.Equals(c.Name, _originalName, StringComparison.OrdinalIgnoreCase))
                                    .SelectMany(c => c.Databases).ToList();

        // If this throws, the reference updates below are skipped, the error helper handles it and
        // the dialog stays open.
        _service.RenameGroupAcrossFiles(Owner, ExecutionOptions, serializableDatabaseGroup, _originalName);

        // The comparison is ordinal, so a case-only change such as "Sales" to "sales" still
        // renames the references, although group lookups elsewhere here ignore case.
        if (!string.Equals(_originalName, Name, StringComparison.Ordinal))
        {
          // References use the full name of each database; update them by its id.
          //
          foreach (var database in databases)
          {
            // For example, with original "Sales", new "Retail" and database "Orders",
            // "Sales\Orders" becomes "Retail\Orders", matched by the database id.
            DatabaseReferences.Rename(Owner, ExecutionOptions, _originalName + "\\" + database.Name, Name + "\\" + database.Name, database.Id);
          }
        }

        // Reached only after the rename and all reference updates succeed.
        Close(true);
      }
      catch (Exception exception)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, exception);
      }
    }
  }
}
