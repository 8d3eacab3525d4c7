using System;
using Draritix.Basics;

namespace Draritix.Data.Providers.Os;

/// <summary>
/// A detail of what happened during the files processing for an action, like a file delete.
/// </summary>
public class OsFileAction
{
  /// <summary>
  /// Action to delete a file.
  /// </summary>
  public const String DELETE_ACTION = "delete";
  
  /// <summary>
  /// Action to rename a file.
  /// </summary>
  public const string RENAME_ACTION = "rename";

  /// <summary>
  /// Action to copy a file.
  /// </summary>
  public const string COPY_ACTION = "copy";

  /// <summary>
  /// Action to move a file.
  /// </summary>
  public const string MOVE_ACTION = "move";

  /// <summary>
  /// Action to write a file.
  /// </summary>
  public const string WRITE_ACTION = "write";

  /// <summary>
  /// Creates a detail for a file system action.
  /// </summary>
  /// <param name="owner">Session for the executing user.</param>
  /// <param name="executionOptions">Options for execution messages.</param>
  /// <param name="action">Action, like: delete, rename, copy, move and write.</param>
  /// <param name="startUtc">Moment on which the action was started; use UtcNow at start of action.</param>
  /// <param name="durationMs">Duration in milliseconds.</param>
  /// <param name="sourceFilePath">Source full directory/file path to perform action on.</param>
  /// <param name="targetFilePath">Target full directory/file path to perform action on; empty for delete action.</param>
  /// <param name="exception">Any exception which is thrown during the action.</param>
  public OsFileAction(GlobalState owner, ExecutionOptions executionOptions, string action, DateTime? startUtc, double? durationMs, string sourceFilePath, string targetFilePath, Exception exception)
  {
    // Only the action is validated, and a null or empty action throws before any property is set.
    // Paths, start moment and duration are stored as given and may be null.
    if (string.IsNullOrEmpty(action))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenosn001", "Action is missing.");
    }

    // Any non-empty string is accepted here, not only the action constants above.
    Action = action;
    SourceFilePath = sourceFilePath;
    TargetFilePath = targetFilePath;

    // Duration is not derived from the start moment, and the two are never checked against each
    // other.
    StartUtc = startUtc;
    DurationMs = durationMs;
    // Without an exception, both ExceptionCode and ExceptionMessage stay null rather than empty.
    ExceptionCode = exception?.GetMessageCode(owner, executionOptions, "itgenofn001");
    ExceptionMessage = exception?.GetAllMessages(owner, executionOptions);
    // HasException follows the exception object itself, so it stays true even when the looked-up
    // code or message comes back null or empty.
    HasException = exception != null;
  }

  /// <summary>
  /// Indicates whether processing caused an exception.
  /// </summary>
  public bool HasException { get; private set; }

  /// <summary>
  /// Processing exception code, if any.
  /// </summary>
  public string ExceptionCode { get; private set; }
  
  /// <summary>
  /// Processing exception message, if any.
  /// </summary>
  public string ExceptionMessage { get; private set; }

  /// <summary>
  /// Moment on which the action was started, can be null when any error before action start like file not found.
  /// </summary>
  public DateTime? StartUtc { get; private set; }

  /// <summary>
  /// Duration in milliseconds, can be null when any error before action start like file not found.
  /// </summary>
  public double? DurationMs { get; private set; }

  /// <summary>
  /// Action, like: delete, rename, copy, move and write.
  /// </summary>
  public string Action { get; private set; }

  /// <summary>
  /// Source full directory/file path to perform action on.
  /// </summary>
  public string SourceFilePath { get; private set; }

  /// <summary>
  /// Target full directory/file path to perform action on; empty for delete action.
  /// </summary>
  public string TargetFilePath { get; private set; }
}
