using Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// A cell that the user changed in a block: the cell, the formula that the user entered (read before the edit is
    /// undone) and its value (read after the undo), so that the change can be replayed cell by cell.
    /// </summary>
    public class ChangedCellBlock
    {
        public Range range;

        public object formula;

        public object value;
    }
}
