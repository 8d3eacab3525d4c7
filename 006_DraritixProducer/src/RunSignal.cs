using System;

namespace Draritix.Producer;

/// <summary>Provides a process-global run signal marker for user interfaces.
/// </summary>
/// <remarks>
/// The producer is unaware of what a "run" is; the signal is used by plugin user interfaces to distinguish instances of the
/// same tool running concurrently in the same process space. UIs may mark every popup in one run with the same text and clear it when they
/// finish without disturbing other concurrent runs. The text is optional -- when not set, UIs fall back to their plain title.
///
/// The text can also be set through the environment variable <c>DRARITIX_RUN_SIGNAL</c>; it is read once on first access when no in-process value has been set.
/// </remarks>
public static class RunSignal
{
    /// <summary>The environment variable used to initialise the run signal.
    /// </summary>
    public const string EnvironmentVariableName = "DRARITIX_RUN_SIGNAL";

    static private readonly object syncLock = new();
    static private string? text;
    static private bool initialised;

    /// <summary>Gets or sets the run signal text; <c>null</c> when none set.
    /// </summary>
    /// <remarks>
    /// On first read without an earlier set, the value is initialised once from the
    /// <c>DRARITIX_RUN_SIGNAL</c> environment variable. Setting the value replaces it.
    /// </remarks>
    static public string? Text
    {
        get
        {
            // Read without the lock; the lock and the second check below make sure the environment
            // is read at most once.
            if (!initialised)
            {
                lock (syncLock)
                {
                    if (!initialised)
                    {
                        try
                        {
                            // Blank or whitespace values count as unset, and values are trimmed,
                            // so "  x " becomes "x".
                            string? fromEnvironment = Environment.GetEnvironmentVariable(EnvironmentVariableName);

                            text = string.IsNullOrWhiteSpace(fromEnvironment) ? null : fromEnvironment.Trim();
                        }
                        catch (Exception)
                        {
                            // A failed environment read is treated as no signal rather than passed
                            // on to callers.
                            text = null;
                        }

                        // Marked initialised even when nothing was found, so a variable set later
                        // in the process is not picked up.
                        initialised = true;
                    }
                }
            }

            return text;
        }

        set
        {
            lock (syncLock)
            {
                text = string.IsNullOrWhiteSpace(value) ? null : value.Trim();
                // A set also blocks any later environment read, including a set to null, which
                // clears the signal for the whole process.
                initialised = true;
            }
        }
    }

    /// <summary>Indicates whether a run signal is present.
    /// </summary>
    static public bool IsSignalled => !string.IsNullOrEmpty(Text);

    /// <summary>Decorates a popup title with the run signal when one is present.
    /// </summary>
    /// <param name="title">The plain title.</param>
    /// <returns>
    /// When a signal is present and the title does not already contain the marker: "[signal] title". Otherwise the title unchanged.
    /// </returns>
    static public string Decorate(string? title)
    {
        // Text is read only once, so a concurrent set cannot change the marker halfway through.
        string marker = Text ?? string.Empty;

        if (marker.Length == 0)
        {
            return title ?? string.Empty;
        }

        string bracketed = "[" + marker + "]";

        // Skips titles that already carry the marker, so decorating twice does not prefix "[A] [A]
        // t".
        if (!string.IsNullOrEmpty(title) &&
            title.Contains(bracketed))
        {
            return title;
        }

        // With marker "A": null or empty gives "[A]", and "Save" gives "[A] Save".
        return string.IsNullOrEmpty(title)
            ? bracketed
            : bracketed + " " + title;
    }
}
