/*
 * Carries one output write for event handlers: channel, text, whether the write closes the line,
 * and its UTC time, along with the owning state and execution options. ToString shows the text,
 * tagged with its channel unless that is the default one.
 */
using System;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data;

public class DbmsOutputWriteEventArgs : EventArgs
{
    private const string DefaultChannel = "DEFAULT";

    private readonly GlobalState _owner;
    private readonly ExecutionOptions _executionOptions;
    private readonly string _channel;
    private readonly string _text;
    private readonly bool _moveToNewLine;
    private DateTime _occurrenceTimeUtc;

    public DbmsOutputWriteEventArgs(GlobalState owner, ExecutionOptions executionOptions, string channel, string text, bool moveToNewLine, DateTime occurrenceTimeUtc)
    {
        _owner = owner;
        _executionOptions = executionOptions;
        // A null channel becomes "DEFAULT", so Channel is never null; an empty string is kept.
        _channel = channel ?? DefaultChannel;
        _text = text;
        _moveToNewLine = moveToNewLine;
        this.OccurrenceTimeUtc = occurrenceTimeUtc;
    }

    public GlobalState Owner
    {
        get => _owner;
    }

    public ExecutionOptions ExecutionOptions
    {
        get => _executionOptions;
    }

    public string Channel
    {
        get => _channel;
    }

    public string Text
    {
        get => _text;
    }

    public bool MoveToNewLine
    {
        get => _moveToNewLine;
    }

    public DateTime OccurrenceTimeUtc
    {
        get => _occurrenceTimeUtc;
        private set => _occurrenceTimeUtc = value;
    }

    public override string ToString()
    {
        var sb = new StringBuilder(128);

        // Example: channel "ora" with text "done" gives "#ora: done", while the default or an
        // empty channel gives just "done". MoveToNewLine and the time are left out.
        if (!string.IsNullOrEmpty(Channel)
            && Channel != DefaultChannel
           )
        {
            sb.Append("#");
            sb.Append(Channel);
            sb.Append(": ");
        }

        sb.Append(Text);

        return sb.ToString();
    }
}
