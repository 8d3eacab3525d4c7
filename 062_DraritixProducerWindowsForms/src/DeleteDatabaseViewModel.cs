/*
 * Drives the dialog that removes one database definition from the settings file it was read from.
 * The constructor works out once whether that file came from discovery and whether the settings
 * service lists it as writable. Those two fixed flags choose the title, explanation and question
 * texts, and they also gate the delete command. On delete, the file is loaded again, the database
 * is removed through the service, and then its favourite and cached credentials are cleared as
 * best-effort steps. After that, Deleted is set and the dialog closes with a positive result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Data provider for the dialog which removes one connected database.
    /// </summary>
    public class DeleteDatabaseViewModel
      : ViewModelBase
  {
    /// <summary>
    /// Comes from the factory and serves every file operation here: listing files for the writable
    /// check, loading, removal, and the backup folder shown in BackupText.
    /// </summary>
    private readonly SettingsFileService _service;

    private readonly SerializableDatabase _database;
    private readonly string _groupName;
    private readonly string _fileNamePath;
    private readonly bool _isFromDiscovery;
    private readonly bool _isWritable;
    private bool _deleted;

    private readonly ICommand _deleteCommand;

    /// <summary>
    /// Data provider for the form to delete a database.
    /// </summary>
    public DeleteDatabaseViewModel(GlobalState owner, ExecutionOptions executionOptions, string groupName, SerializableDatabase database, string fileNamePath)
      : base(owner, executionOptions)
    {
      // Every text property dereferences _database, so a missing database is stopped here rather
      // than later during binding.
      if (database == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendbd001", "Missing database.");
      }

      _database = database;
      _groupName = groupName;
      // A null path becomes empty. With an empty path the discovery check is skipped, and
      // GetFileName in the texts still gets a string.
      _fileNamePath = fileNamePath ?? string.Empty;

      _service = SettingsFileServiceFactory.Create(owner, executionOptions);

      // Only the file name part is passed to the discovery test, so the folder plays no part in
      // it.
      _isFromDiscovery = !string.IsNullOrEmpty(_fileNamePath) &&
                         SerializableDefinedDatabases.IsDiscoveryFile(System.IO.Path.GetFileName(_fileNamePath));

      // The && short-circuit means a discovery file is never looked up. Otherwise the path must
      // match a listed file case-insensitively and that entry must report IsWritable. When no file
      // matches, the null-conditional yields null, and null == true gives false.
      _isWritable = !_isFromDiscovery && _service
                                           .ListFiles(owner, executionOptions, true)
                                           .FirstOrDefault(
                                             c =>
                                               string.Equals(
                                                 c.FileNamePath,
                                                 _fileNamePath,
                                                 System.StringComparison.OrdinalIgnoreCase))?.IsWritable == true;

      // CanExecute returns IsWritable, which is fixed in the constructor, so the button's enabled
      // state never changes while the dialog is open.
      _deleteCommand = new RelayCommand(delete_Click, delete_CanExecute);
    }

    /// <summary>
    /// Should the database be deleted from a settings file?
    /// </summary>
    public bool IsFromDiscovery { get { return _isFromDiscovery; } }

    /// <summary>
    /// Is deleting permitted?
    /// </summary>
    public bool IsWritable { get { return _isWritable; } }

    /// <summary>
    /// Heading text.
    /// </summary>
    public string TitleText => StringifyFormat.FormatSafe(TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_delete_title_par2", "Delete database {0}\\{1}"), _groupName, _database.Name);

    /// <summary>
    /// Explanation of what delete involves.
    /// </summary>
    public string WhatHappensText
    {
      get
      {
        // The discovery case is tested first, so a discovery file gets this text rather than the
        // read-only one, even though IsWritable is also false for it.
        if (IsFromDiscovery)
        {
          return TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_delete_discovery", "This database was found by discovery and is rebuilt by the next run, so removing it here would achieve nothing. Untick it on the Discover Databases window to leave it out.");
        }

        if (!IsWritable)
        {
          return StringifyFormat.FormatSafe(TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_delete_read_only_par1", "The settings file '{0}' cannot be written, so this database is not removed. Manage Settings Files offers to take the read-only mark off."), _fileNamePath);
        }

        // Exactly one platform picks the singular text; any other count, 0 or 3 for example, gives
        // the plural form such as "the 3 platforms". Only the file name is shown here, while the
        // read-only text shows the full path.
        return (_database.DataContainers.Count == 1
                  ? StringifyFormat.FormatSafe(TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_delete_what_one_par3", "The database {0}\\{1} and the one platform it reads from is removed from the settings file '{2}'."), _groupName, _database.Name, System.IO.Path.GetFileName(_fileNamePath))
                  : StringifyFormat.FormatSafe(TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_delete_what_par4", "The database {0}\\{1} and the {2} platforms it reads from are removed from the settings file '{3}'."), _groupName, _database.Name, _database.DataContainers.Count, System.IO.Path.GetFileName(_fileNamePath)));
      }
    }

    /// <summary>
    /// Was the database deleted?
    /// </summary>
    public bool Deleted
    {
      get { return _deleted; }
      private set { _deleted = value; }
    }

    /// <summary>
    /// The question asked before anything is removed.
    /// </summary>
    public string QuestionText
    {
      get
      {
        // When deletion is not possible, the question area repeats the explanation instead of
        // asking something the disabled command cannot carry out.
        return IsWritable && !IsFromDiscovery
                 ? StringifyFormat.FormatSafe(TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_delete_ask_par2", "Delete the database {0}\\{1}?"), _groupName, _database.Name)
                 : WhatHappensText;
      }
    }

    /// <summary>
    /// Where a copy of the settings file is written before removal.
    /// </summary>
    public string BackupText => StringifyFormat.FormatSafe(TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_delete_backup_par1", "A copy of the settings file is written to '{0}' first, named after the file and the moment."), _service.BackupFolder);

    /// <summary>
    /// Gets the delete command.
    /// </summary>
    public ICommand DeleteCommand
    {
      get { return _deleteCommand; }
    }

    private bool delete_CanExecute(object obj)
    {
      return IsWritable;
    }

    private void delete_Click(object obj)
    {
      try
      {
        // The file is read at click time, not at construction, and that snapshot is handed to
        // RemoveDatabase.
        var snapshot = _service.LoadFile(Owner, ExecutionOptions, _fileNamePath);

        _service.RemoveDatabase(Owner, ExecutionOptions, snapshot, _groupName, _database, true);

        // These run only after RemoveDatabase returns. If it throws, they are skipped, Deleted
        // stays false, the error helper takes over and the dialog stays open.
        removeFavorite();
        forgetCredentials();

        // Set before Close, so a caller reading Deleted after the dialog returns sees true.
        Deleted = true;

        Close(true);
      }
      catch (Exception exception)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, exception);
      }
    }

    /// <summary>
    /// Removes the database from the favourites; a failure is only traced.
    /// </summary>
    private void removeFavorite()
    {
      try
      {
        // Favourites are keyed by the group\name form used in the dialog texts, plus the database
        // id.
        var fullName = _groupName + "\\" + _database.Name;

        FavoriteDatabases.Remove(Owner, ExecutionOptions, fullName, _database.Id);
      }
      catch (Exception exception)
      {
        DraritixTrace.WriteLine(Owner, ExecutionOptions, $"The favourite of '{_database.Name}' could not be removed: {exception.Message}", "itgendbd002", loggingLevel: LoggingLevel.Warning, handlerId: Draritix.Basics.ExtensionMethods.GetNoExecutionOptionsHandlerId(exception));
      }
    }

    /// <summary>
    /// Forgets the cached credentials of the database; a failure is only traced.
    /// </summary>
    private void forgetCredentials()
    {
      try
      {
        // Credentials are keyed by group name and database name separately, not by the joined full
        // name.
        Producer.UserSettings.GetCredentialsCache(Owner, ExecutionOptions).ForgetDatabaseCredentials(Owner, ExecutionOptions, _groupName, _database.Name);
      }
      catch (Exception exception)
      {
        DraritixTrace.WriteLine(Owner, ExecutionOptions, $"The credentials of '{_database.Name}' could not be forgotten: {exception.Message}", "itgendbd003", loggingLevel: LoggingLevel.Warning, handlerId: Draritix.Basics.ExtensionMethods.GetNoExecutionOptionsHandlerId(exception));
      }
    }
  }
}
