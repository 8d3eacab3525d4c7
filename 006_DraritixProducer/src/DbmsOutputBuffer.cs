using System;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer;

/// <summary>
/// Writes DBMS_OUTPUT lines to a <see cref="DbmsOutputLineStore"/>.
/// </summary>
public sealed class DbmsOutputBuffer : IDisposable
{
    public DbmsOutputBuffer(GlobalState owner, ExecutionOptions executionOptions)
    {
        Store = new DbmsOutputLineStore(owner, executionOptions);
    }

    /// <summary>
    /// The line storage.
    /// </summary>
    public DbmsOutputLineStore Store { get; }

    private readonly DbmsOutputMemory lineBuilder = new();

    /// <summary>
    /// Adds text from either Put or PutLine to the current line.
    /// </summary>
    /// <returns>True if a line was written, else false.</returns>
    public bool Write(GlobalState owner, ExecutionOptions executionOptions, DbmsOutputWriteEventArgs e)
    {
        // A new-line event closes the current line: the text is appended first, then the whole
        // line is taken, the builder is cleared for its channel, and the line is stored.
        if (e.MoveToNewLine)
        {
            // Capture current line(s) and end it.

            lineBuilder.AppendLine(owner, executionOptions, e.Channel, e.OccurrenceTimeUtc, e.Text ?? String.Empty);

            Store.Append(lineBuilder.GetAndClean(owner, executionOptions, e.Channel));
            return true;
        }
        
        // Add to current line.
        lineBuilder.Append(owner, executionOptions, e.Channel, e.OccurrenceTimeUtc, e.Text ?? String.Empty);
        return false;
    }

    /// <summary>
    /// Disposing releases the store, so any part line not yet ended is never stored.
    /// </summary>
    public void Dispose()
    {
        Store.Dispose();
    }
}
