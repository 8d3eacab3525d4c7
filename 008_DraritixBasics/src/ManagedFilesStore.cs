using System.Collections.Generic;

namespace Draritix.Basics;

/// <summary>
///   Store for file actions.
/// </summary>
public class ManagedFilesStore
{
    /// <summary>
    ///   The file actions on their original id.
    /// </summary>
    public List<ManagedFileAction> ManagedFileActions { get; private set; } = [];

    /// <summary>
    ///   The latest file actions per unique file path.
    /// </summary>
    public Dictionary<string, ManagedFileMetadata> ManagedFiles { get; private set; } = [];

    /// <summary>
    ///   Register the action on a file.
    /// </summary>
    /// <param name="owner">Owner for the context.</param>
    /// <param name="executionOptions">Context for dereferencing.</param>
    /// <param name="managedFileAction">File action.</param>
    internal void RegisterManagedFileAction(GlobalState owner, ExecutionOptions executionOptions, ManagedFileAction managedFileAction)
    {
      // The history list is locked only for the append and released before the latest-state
      // update, so a reader can briefly see an action in the history that is not yet reflected in
      // ManagedFiles.
      lock (ManagedFileActions)
      {
        ManagedFileActions.Add(managedFileAction);
      }

      // Every action is kept in the history; only the per-file view folds repeated actions on the
      // same file name into one entry.
      RegisterManagedFileActionLatest(owner, executionOptions, managedFileAction);
    }

    private void RegisterManagedFileActionLatest(GlobalState owner, ExecutionOptions executionOptions, ManagedFileAction managedFileAction)
    {
      lock (ManagedFiles)
      {
        // Keyed on the file name as given, so two spellings of the same path count as two files.
        if (ManagedFiles.TryGetValue(managedFileAction.FileName, out ManagedFileMetadata? latestFile))
        {
          latestFile.RegisterUpdate(owner, executionOptions, managedFileAction);
        }
        else
        {
          latestFile = new(owner, executionOptions, managedFileAction);
          ManagedFiles.AddSafe(owner, executionOptions, managedFileAction.FileName, latestFile);
        }
      }
    }
}
