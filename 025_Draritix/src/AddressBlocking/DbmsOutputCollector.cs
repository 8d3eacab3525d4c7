/*
 * Joins text fragments from DBMS output write events into whole lines, closing a line whenever an
 * event asks to move to a new line; one lock guards both the pending fragment and the finished
 * lines, and TakeLines drains them.
 */
using System.Collections.Generic;
using System.Text;

namespace AddressBlocking;

internal sealed class DbmsOutputCollector
{
  public const string OutputSourceTag = "draritix-uss-dbms-output-collector";
  
  private readonly object syncRoot = new();
  private readonly List<string> lines = new();
  private StringBuilder? currentLine;

  public void Write(Draritix.Data.DbmsOutputWriteEventArgs eventArgs)
  {
    lock (syncRoot)
    {
      if (currentLine == null)
      {
        currentLine = new StringBuilder();
      }

      currentLine.Append(eventArgs.Text);
      if (eventArgs.MoveToNewLine)
      {
        lines.Add(currentLine.ToString());
        currentLine = null;
      }
    }
  }

  public List<string> TakeLines()
  {
    lock (syncRoot)
    {
      // A trailing fragment with no line end is flushed as its own line, so nothing pending is
      // lost; writes "ab", then "c" with a line end, then "d" give ["abc", "d"].
      if (currentLine != null)
      {
        lines.Add(currentLine.ToString());
        currentLine = null;
      }

      List<string> result = new(lines);
      lines.Clear();
      return result;
    }
  }
}
