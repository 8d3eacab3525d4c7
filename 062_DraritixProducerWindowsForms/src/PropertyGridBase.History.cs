using System.Windows.Forms;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The property grid as the history form asks for it (IHistoryDetailsControl), through its
    /// IReadOnlyControlFromEntity members: a read-only grid for the past version.
    /// </summary>
    public abstract partial class PropertyGridBase<T0, T1, T2, EF, R, EI> : IHistoryDetailsControl<T1>
    {
        IHistoryDetailsControl<T1> IHistoryDetailsControl<T1>.RetrieveHistoryDetailsBase()
        {
            var grid = CreateInstance();
            grid.ReadOnly = true;
            return grid;
        }

        Control IHistoryDetailsControl<T1>.Control => this;
    }
}
