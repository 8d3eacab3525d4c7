using System;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Distinguishing text for every window (title bar) belonging to the current run.
  /// </summary>
  public static class RunSignal
  {
    /// <summary>
    /// Name of the environment variable a wrapper defines to signal each window of the run.
    /// </summary>
    public const string EnvironmentVariableName = "DRARITIX_RUN_SIGNAL";

    private static readonly object _lock = new object ();

    private static string _text;

    private static bool _loadedFromEnvironment;

    /// <summary>
    /// Distinguishing text, or <c>null</c> when none is set and no such environment
    /// variable exists, in which case titles stay unprefixed. Loaded from
    /// <see cref="EnvironmentVariableName"/> at most once, on first read.
    /// </summary>
    public static string Text
    {
      get
      {
        // This unlocked check avoids taking the lock on every read once loading is done. The
        // second check inside the lock keeps a concurrent first read from loading twice.
        if (!_loadedFromEnvironment)
        {
          lock (_lock)
          {
            if (!_loadedFromEnvironment)
            {
              try
              {
                var lText = Environment.GetEnvironmentVariable (EnvironmentVariableName);

                // A variable holding only white space counts as unset. For example, "  blue "
                // becomes "blue".
                _text = string.IsNullOrWhiteSpace (lText) ? null : lText.Trim ();
              }
              catch (Exception)
              {
                _text = null;
              }

              _loadedFromEnvironment = true;
            }
          }
        }

        return _text;
      }
      set
      {
        lock (_lock)
        {
          _text                  = string.IsNullOrWhiteSpace (value) ? null : value.Trim ();
          // Marking the value as loaded stops a later first read from overwriting the value with
          // the environment variable. Setting null or white space therefore disables the prefix
          // for good.
          _loadedFromEnvironment = true;
        }
      }
    }

    /// <summary>
    /// Whether windows of this run are signalled by a distinguishing title prefix.
    /// </summary>
    public static bool IsSignalled
    {
      get
      {
        return !string.IsNullOrEmpty (Text);
      }
    }

    /// <summary>
    /// Inserts <see cref="Text"/> once in front of <paramref name="title"/>: "[text] title".
    /// Returns <paramref name="title"/> unchanged when not <see cref="IsSignalled"/> or when the
    /// text is already present.
    /// </summary>
    public static string Decorate (string title)
    {
      var lText = Text ?? string.Empty;

      if (lText.Length == 0)
      {
        return title ?? string.Empty;
      }

      var lTag = "[" + lText + "]";

      // The tag found anywhere in the title counts, so decorating twice leaves "[blue] Query"
      // unchanged.
      if (!string.IsNullOrEmpty (title) && title.Contains (lTag))
      {
        return title;
      }

      // A null or empty title yields the tag alone.
      return !string.IsNullOrEmpty (title) ? lTag + " " + title : lTag;
    }
  }
}
