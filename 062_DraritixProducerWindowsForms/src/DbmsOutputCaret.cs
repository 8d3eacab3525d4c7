using System;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// A position in the DBMS output view: the index of a line and the offset in it (written from DbmsOutputView,
/// which orders selection ends by CompareTo: first by line, then by offset).
/// </summary>
public readonly struct DbmsOutputCaret : IComparable<DbmsOutputCaret>
{
   public DbmsOutputCaret(int lineIndex, int endOffset)
   {
      LineIndex = lineIndex;
      EndOffset = endOffset;
   }

   public int LineIndex { get; }

   public int EndOffset { get; }

   public int CompareTo(DbmsOutputCaret other)
   {
      int byLine = LineIndex.CompareTo(other.LineIndex);
      return byLine != 0 ? byLine : EndOffset.CompareTo(other.EndOffset);
   }
}
