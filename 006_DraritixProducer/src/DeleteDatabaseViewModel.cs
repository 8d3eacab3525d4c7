/*
 * Backs a confirmation dialog that removes one database from a group in its settings file. The
 * constructor decides once whether the file is a discovery file and whether the service lists it
 * as writable. Those two flags pick the explanatory texts and gate DeleteCommand. Delete loads the
 * file and removes the database through the service, then drops its favourite and cached
 * credentials as best effort before it sets Deleted and closes.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Input;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// Confirms and applies deletion of a database from its settings file.
/// </summary>
public class DeleteDatabaseViewModel
    : AsyncNotifyViewModel
{
    /// <summary>
    /// Provides the file list, the backup folder, loading and removal.
    /// </summary>
    private readonly SettingsFileService service;
    private readonly SerializableDatabase database;
    private readonly string groupName;
    private readonly string fileNamePath;

    /// <summary>
    /// Constructor.
    /// </summary>
    public DeleteDatabaseViewModel(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string groupName,
        SerializableDatabase database,
        string fileNamePath)
        : this(owner, executionOptions, groupName, database, fileNamePath, SettingsFileServiceFactory.Create(owner, executionOptions))
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public DeleteDatabaseViewModel(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string groupName,
        SerializableDatabase database,
        string fileNamePath,
        SettingsFileService service)
        : base(owner, executionOptions)
    {
        // A null database is rejected at once, because every text and the deletion itself read its
        // name.
        this.database = database
                        ?? throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgendbd001", // Missing database.
                            "Missing database.");

        this.groupName = groupName;
        // A null path becomes empty. An empty path counts as not from discovery, and it is
        // writable only if the service lists an entry with an empty path.
        this.fileNamePath = fileNamePath ?? string.Empty;
        this.service = service;

        // Only the file name part is tested, so the folder of the path plays no role in this
        // check.
        IsFromDiscovery = !string.IsNullOrEmpty(this.fileNamePath)
                          && SerializableDefinedDatabases.IsDiscoveryFile(Path.GetFileName(this.fileNamePath));

        // Writable only when the path matches a file the service lists, compared ignoring case,
        // and that entry reports itself writable; an unlisted file gives false. A discovery file
        // is never writable here.
        IsWritable = !IsFromDiscovery
                     && (this.service
                             .ListFiles(
                                 owner,
                                 executionOptions,
                                 true)
                             .FirstOrDefault(
                                 x => string.Equals(
                                     x.FileNamePath,
                                     this.fileNamePath,
                                     StringComparison.OrdinalIgnoreCase))
                         ?.IsWritable
                         ?? false);

        // Delete is available only for a writable file; the flag is fixed at construction.
        DeleteCommand = new RelayCommand(
            o => Delete(),
            o => IsWritable);
    }

    /// <summary>
    /// Is the database defined in a discovery file?
    /// </summary>
    public bool IsFromDiscovery { get; }

    /// <summary>
    /// Can the database be deleted?
    /// </summary>
    public bool IsWritable { get; }

    public string TitleText
    {
        get =>
            DataContext.Current.Translations.fenladex_dde_delete_title_par2
                .FormatSafe(groupName, database.Name);
    }

    public string WhatHappensText
    {
        get
        {
            // Messages are chosen in order: discovery file, read-only file, then a one-container
            // text or a many-container text that includes the count.
            if (IsFromDiscovery)
            {
                return string.Join(
                    ' ',
                    [
                        DataContext.Current.Translations.fenladex_dde_delete_discovery,
                        DataContext.Current.Translations.fenladex_dde_delete_disc_untick,
                    ]);
            }

            if (!IsWritable)
            {
                return string.Join(
                    ' ',
                    [
                        DataContext.Current.Translations.fenladex_dde_delete_read_only_par1
                            .FormatSafe(fileNamePath),
                        DataContext.Current.Translations.fenladex_dde_delete_ro_remedy
                    ]);
            }

            // A database with one container gets its own wording without a count.
            if (database.DataContainers.Count == 1)
            {
                return DataContext.Current.Translations.fenladex_dde_delete_what_one_par3
                    .FormatSafe(
                        groupName,
                        database.Name,
                        Path.GetFileName(fileNamePath));
            }

            return DataContext.Current.Translations.fenladex_dde_delete_what_par4
                .FormatSafe(
                    groupName,
                    database.Name,
                    database.DataContainers.Count,
                    Path.GetFileName(fileNamePath));
        }
    }

    /// <summary>
    /// Was the database deleted?
    /// </summary>
    public bool Deleted { get; private set; }

    public string QuestionText
    {
        // When deletion is possible the dialog asks the question; otherwise it shows why nothing
        // can be deleted.
        get =>
            IsWritable && !IsFromDiscovery
                ? DataContext.Current.Translations.fenladex_dde_delete_ask_par2
                    .FormatSafe(groupName, database.Name)
                : WhatHappensText;
    }

    public string BackupText
    {
        // Tells the user which folder the service reports as its backup folder.
        get => DataContext.Current.Translations.fenladex_dde_delete_backup_par1
            .FormatSafe(service.BackupFolder);
    }

    public ICommand DeleteCommand { get; }

    private void Delete()
    {
        try
        {
            // The file is loaded fresh at deletion time. If loading or removal throws, the error
            // helper handles it, Deleted stays false and Close is not called.
            SettingsFileSnapshot snapshot = service.LoadFile(Owner, ExecutionOptions, fileNamePath);

            service.RemoveDatabase(
                Owner,
                ExecutionOptions,
                snapshot,
                groupName,
                database,
                true);

            // Runs only after the database has been removed from the file. These two steps catch
            // their own errors, so the deletion is still reported as done.
            ForgetFavourite();

            ForgetCredentials();

            Deleted = true;

            Close(true);
        }
        catch (Exception e)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, e);
        }
    }

    /// <summary>
    /// Removes the database favourite of the deleted database.
    /// Removal is best effort and never fails the deletion.
    /// </summary>
    private void ForgetFavourite()
    {
        try
        {
            // The favourite key is the group and database name joined by a backslash: group Sales
            // and database Orders give Sales\Orders, which is passed together with the database
            // id.
            string fileDatabase = groupName + "\\" + database.Name;

            FavoriteDatabases.Remove(
                Owner,
                ExecutionOptions,
                fileDatabase,
                database.Id);
        }
        catch (Exception e)
        {
            // A failure only writes a warning trace with the exception message.
            DraritixTrace.WriteLine(
                Owner,
                ExecutionOptions,
                $"The favourite of '{database.Name}' could not be removed: {e.Message}",
                "itgendbd002",
                LoggingLevel.Warning,
                null, null, null, null, null,
                null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null,
                null,
                e.GetNoExecutionOptionsHandlerId());
        }
    }

    /// <summary>
    /// Removes the stored credentials of the deleted database.
    /// Removal is best effort and never fails the deletion.
    /// </summary>
    private void ForgetCredentials()
    {
        try
        {
            // Cached credentials are looked up by group name and database name.
            UserSettings.GetCredentialsCache(Owner, ExecutionOptions)
                .ForgetDatabaseCredentials(
                    Owner,
                    ExecutionOptions,
                    groupName,
                    database.Name);
        }
        catch (Exception e)
        {
            // A failure only writes a warning trace, and Delete goes on to mark the database
            // deleted.
            DraritixTrace.WriteLine(
                Owner,
                ExecutionOptions,
                $"The credentials of '{database.Name}' could not be forgotten: {e.Message}",
                "itgendbd003",
                LoggingLevel.Warning,
                null, null, null, null, null,
                null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null,
                null,
                e.GetNoExecutionOptionsHandlerId());
        }
    }
}
