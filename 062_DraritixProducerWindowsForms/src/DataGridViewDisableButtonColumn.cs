/*
 * A button column whose cell template is a DataGridViewDisableButtonCell, so cells created for
 * this column are of that type.
 */
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms;

public class DataGridViewDisableButtonColumn : DataGridViewButtonColumn
{
    public DataGridViewDisableButtonColumn()
    {
        CellTemplate = new DataGridViewDisableButtonCell();
    }
}
