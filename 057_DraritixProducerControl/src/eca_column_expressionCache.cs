/*
 * Holds a mutable set of values for a reference to a cell or range: a block name, sheet, column
 * and row, a second column and row, an offset beside each number, a turning method and a range
 * flag. Every property reads or writes its own field directly, with no checks or derived values,
 * so callers may set them in any order.
 */
using System;

namespace Draritix.Producer.Control
{
  public class eca_column_expressionCache
  {
    private TurningMethod turningMethod;
    private String        block;
    private Int64         sheet;
    private Int64         sheetOffset;
    private Int64         column;
    private Int64         columnOffset;
    private Int64         row;
    private Int64         rowOffset;
    /// <summary>
    /// The second column and row values have their own offsets, and nothing in the class requires
    /// them to be set.
    /// </summary>
    private Int64         column2;
    private Int64         column2Offset;
    private Int64         row2;
    private Int64         row2Offset;
    private Boolean       isRange;

    /// <summary>
    /// Fields keep their defaults until set: numbers zero, Block null, IsRange false.
    /// </summary>
    public eca_column_expressionCache()
    {
    }

    public TurningMethod DraaiMethode
    {
      get { return turningMethod; }
      set { turningMethod = value; }
    }

    public String Block
    {
      get { return block; }
      set { block = value; }
    }

    public Int64 Sheet
    {
      get { return sheet; }
      set { sheet = value; }
    }

    public Int64 SheetOffset
    {
      get { return sheetOffset; }
      set { sheetOffset = value; }
    }

    public Int64 Column
    {
      get { return column; }
      set { column = value; }
    }

    public Int64 ColumnOffset
    {
      get { return columnOffset; }
      set { columnOffset = value; }
    }

    public Int64 Row
    {
      get { return row; }
      set { row = value; }
    }

    public Int64 RowOffset
    {
      get { return rowOffset; }
      set { rowOffset = value; }
    }

    public Int64 Column2
    {
      get { return column2; }
      set { column2 = value; }
    }

    public Int64 Column2Offset
    {
      get { return column2Offset; }
      set { column2Offset = value; }
    }

    public Int64 Row2
    {
      get { return row2; }
      set { row2 = value; }
    }

    public Int64 Row2Offset
    {
      get { return row2Offset; }
      set { row2Offset = value; }
    }

    /// <summary>
    /// Setting this flag does not touch Column2 or Row2, so callers must keep the flag and those
    /// values consistent themselves.
    /// </summary>
    public Boolean IsRange
    {
      get
      {
        return isRange;
      }
      set { isRange = value; }
    }
  }
}
