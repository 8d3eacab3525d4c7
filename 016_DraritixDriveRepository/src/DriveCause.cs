using System;
using System.Threading;

namespace Draritix.Drive.Repository;

/// <summary>
/// Why a drive operation runs.
///
/// A call the connector makes itself, such as one by a poller, is background work rather than one
/// the reader asked for.
///
/// The cause travels with the async flow, so work running on other threads below the call still
/// sees it.
///</summary>
public static class DriveCause
{
    public const string Explorer = "explorer";
    public const string Download = "download";
    public const string Upload = "upload";
    public const string NewFolder = "newfolder";
    public const string Delete = "delete";
    public const string Move = "move";
    public const string Search = "search";
    public const string Poller = "poller";

    private const char Separator = ':';

    /// <summary>
    /// AsyncLocal copies the value into async continuations and child tasks, while a change made
    /// inside them does not flow back to the caller.
    /// </summary>
    private static readonly AsyncLocal<string?> Stored = new();

    /// <summary>
    /// The cause of the current call, null when none is set.
    ///</summary>
    public static string? Current => Stored.Value;

    /// <summary>
    /// Builds a cause, with an argument or without one.
    ///</summary>
    public static string Format(string kind, string? argument = null)
    {
        // An empty argument yields the bare kind. Slashes become backslashes, so "upload" with
        // "a/b" gives "upload:a\b".
        return string.IsNullOrEmpty(argument)
            ? kind
            : kind + Separator + argument.Replace('/', '\\');
    }

    /// <summary>
    /// Sets the cause for the current flow, restored on dispose.
    ///</summary>
    public static IDisposable Begin(string kind, string? argument = null)
    {
        // The previous value is kept so nested calls restore the outer cause instead of clearing
        // it.
        string? previous = Stored.Value;
        Stored.Value = Format(kind, argument);
        // Dispose must run on the same flow; disposing elsewhere restores the value only there.
        return new Restore(previous);
    }

    /// <summary>
    /// Splits a cause into its kind and its argument. A cause without an argument yields an empty
    /// argument.
    ///</summary>
    public static (string Kind, string Argument) Parse(string? cause)
    {
        if (string.IsNullOrEmpty(cause))
        {
            return new ValueTuple<string, string>(string.Empty, string.Empty);
        }

        // Splits at the first colon only, so an argument holding colons stays whole: "move:a:b"
        // gives "move" and "a:b".
        int index = cause.IndexOf(Separator);

        return index < 0
            ? new ValueTuple<string, string>(cause, string.Empty)
            : new ValueTuple<string, string>(cause.Substring(0, index), cause.Substring(index + 1));
    }

    /// <summary>
    /// True when the call is background work rather than one the reader asked for.
    ///</summary>
    public static bool IsBackground(string? cause)
    {
        // Null or empty causes parse to an empty kind, so they count as asked for, not background.
        return Parse(cause).Kind == Poller;
    }

    private sealed class Restore : IDisposable
    {
        private readonly string? _previous;

        public Restore(string? previous)
        {
            _previous = previous;
        }

        public void Dispose()
        {
            Stored.Value = _previous;
        }
    }
}
