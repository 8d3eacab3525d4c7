/*
 * Enumerates Outlook folders as OutlookFolderInfo records and exposes accessors for two boolean
 * settings. CollectFolders walks a folder tree recursively, while CollectSharedFolders walks
 * navigation groups and their navigation folders, resolving each to its underlying folder. Both
 * are lazy iterators, so no Outlook object is read until a caller enumerates them. Each shared
 * folder yielded is handed to RegisterFolderUse once the caller moves past it or stops
 * enumerating.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Draritix.Basics;

using Microsoft.Office.Interop.Outlook;

using OutlookAppointments;

using Action = System.Action;
using Folder = Microsoft.Office.Interop.Outlook.Folder;

namespace Draritix.Data.Windows.Providers.Office.Outlook;

/// <summary>
///   Microsoft Outlook database provider
/// </summary>
public partial class OutlookProvider : GenericServiceDataProvider
{
  /// <summary>
  /// Local-time date of 1 January 4501.
  /// </summary>
  private static readonly DateTime FarFutureDate = new(4501, 1, 1, 0, 0, 0, DateTimeKind.Local);

  #region Settings and Parameters

  /// <summary>
  /// Returns the includeSharedAddressBook field; the state, options and step arguments are not
  /// read.
  /// </summary>
  private bool GetScanFlag(
    GlobalState                 gs,
    ExecutionOptions            opts,
    SqlExecutionStep _sqlExecutionStep
  )
  {
    return includeSharedAddressBook;
  }

  /// <summary>
  /// Stores the flag in includeSharedAddressBook; the other arguments are not read.
  /// </summary>
  private void SetScanFlag(
    GlobalState                 gs,
    ExecutionOptions            opts,
    SqlExecutionStep _sqlExecutionStep,
    bool                        usePartition
  )
  {
    includeSharedAddressBook = usePartition;
  }

  /// <summary>
  /// Returns the updateModifiedAfterFind field; the other arguments are not read.
  /// </summary>
  private bool GetExternalScanFlag(
    GlobalState                 gs,
    ExecutionOptions            opts,
    SqlExecutionStep _sqlExecutionStep
  )
  {
    return updateModifiedAfterFind;
  }

  /// <summary>
  /// Stores the flag in updateModifiedAfterFind; the other arguments are not read.
  /// </summary>
  private void SetExternalScanFlag(
    GlobalState                 gs,
    ExecutionOptions            opts,
    SqlExecutionStep _sqlExecutionStep,
    bool                        usePartition
  )
  {
    updateModifiedAfterFind = usePartition;
  }

  #endregion

  /// <summary>
  /// Yields folderContainer itself first, then every descendant depth-first in pre-order: for a
  /// root A with children B (holding C) and D, the order is A, B, C, D.
  /// </summary>
  private IEnumerable<OutlookFolderInfo> CollectFolders(
    GlobalState       gs,
    ExecutionOptions  opts,
    string            sourceType,
    string            sourceName,
    OutlookFolderInfo folderContainer
  )
  {
    yield return folderContainer;

    foreach (Folder resultFolder in folderContainer.Folder.Folders)
    {
      // Each child takes the comment and priority of its container, so values set on the root
      // carry through the whole subtree; display name and position stay null.
      var t =
        new OutlookFolderInfo(
          gs,
          opts,
          sourceType,
          sourceName,
          resultFolder.EntryID,
          resultFolder.Class.ToString(),
          resultFolder.DefaultMessageClass,
          resultFolder.AddressBookName,
          null,
          resultFolder.Description,
          resultFolder.FolderPath,
          resultFolder.Name,
          resultFolder.StoreID,
          resultFolder.WebViewURL,
          null,
          resultFolder.UnReadItemCount,
          resultFolder.IsSharePointFolder,
          folderContainer.Comment,
          folderContainer.Priority,
          resultFolder);

      // Recursion nests one iterator per tree level, so a deep tree keeps one enumerator alive for
      // each level.
      foreach (var resultSubfolder in CollectFolders(gs, opts, sourceType, sourceName, t))
      {
        yield return resultSubfolder;
      }
    }
  }

  private IEnumerable<OutlookFolderInfo> CollectSharedFolders(
    GlobalState        gs,
    ExecutionOptions   opts,
    SqlExecutionStep _sqlExecutionStep,
    ObjectDefinition   objectDefinition,
    QueryObject        queryObject,
    string             sourceType,
    string             sourceName,
    NavigationGroups   navigationGroups,
    bool               ignoreComException
  )
  {
    // Null when no object definition is given; it is used only as a trace parameter.
    var fullObjectName = objectDefinition?.GetFullQualifiedName(gs, opts, _sqlExecutionStep);

    foreach (NavigationGroup tlSharedNavigationGroup in navigationGroups)
    {
      foreach (NavigationFolder navigationFolder in tlSharedNavigationGroup.NavigationFolders)
      {
        DraritixTrace.WriteLine(
          gs,
          opts,
          $"Collect shared folders in store '{navigationFolder.DisplayName}'.",
          "itgenour049",
          parameter1: navigationFolder.DisplayName,
          parameter2: fullObjectName,
          loggingLevel: LoggingLevel.Debug);

        Folder folder;
        try
        {
          folder = navigationFolder.Folder as Folder;
        }
        catch (COMException e) when (ignoreComException)
        {
          // With ignoreComException set, a COM failure is logged as an error and this navigation
          // folder is skipped.
          DraritixTrace.WriteLine(
            gs,
            opts,
            $"Determination of the folder behind the Outlook navigation folder failed with: {e}. Continue without a folder.",
            "itgenour128",
            loggingLevel: LoggingLevel.Error,
            tags: LoggingTags.ExceptionHandlingTags);

          folder = null;
        }
        catch (Exception ex)
        {
          // Any other exception, including a COM failure when ignoreComException is false, is
          // logged at debug level and the navigation folder is skipped rather than ending the
          // enumeration.
          DraritixTrace.WriteLine(
            gs,
            opts,
            $"Failed collecting shared calendars folders in store '{navigationFolder.DisplayName}'. Exception: {ex}",
            "itgenour050",
            parameter1: navigationFolder.DisplayName,
            parameter2: fullObjectName,
            loggingLevel: LoggingLevel.Debug);

          folder = null;
        }

        // Also skips navigation folders whose object is not a Folder, since the as cast yields
        // null.
        if (folder == null)
          continue;

        try
        {
          // The group's name and position fill the comment and priority slots, while the
          // navigation folder supplies the display name, class and position.
          yield return
            new OutlookFolderInfo(gs, opts,
                  sourceType,
                  sourceName,
                  folder.EntryID,
                  navigationFolder.Class.ToString(),
                  folder.DefaultMessageClass,
                  folder.AddressBookName,
                  navigationFolder.DisplayName,
                  folder.Description,
                  folder.FolderPath,
                  folder.Name,
                  folder.StoreID,
                  folder.WebViewURL,
                  navigationFolder.Position,
                  folder.UnReadItemCount,
                  folder.IsSharePointFolder,
                  tlSharedNavigationGroup.Name,
                  tlSharedNavigationGroup.Position,
                  folder);
        }
        finally
        {
          // Sitting in finally around the yield, this runs when the caller requests the next item
          // or disposes the enumerator early, so each yielded folder is registered once.
          RegisterFolderUse(
            gs,
            opts,
            _sqlExecutionStep,
            objectDefinition,
            queryObject,
            folder,
            ignoreComException);
        }

        // Clears the local reference before moving to the next navigation folder.
        folder = null;
      }
    }
  }
}
