using System.Windows.Forms;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The details pane as the history form asks for it (IHistoryDetailsControl), through its IFactoryProvider
    /// members: a new pane for the past version.
    /// </summary>
    public abstract partial class DetailsBase<T0, T1, T2, EF, R, EI> : IHistoryDetailsControl<T1>
    {
        IHistoryDetailsControl<T1> IHistoryDetailsControl<T1>.RetrieveHistoryDetailsBase() => CreateNew();

        Control IHistoryDetailsControl<T1>.Control => this;

        void IHistoryDetailsControl<T1>.SetDataSource(T1 entity) => SetDataSource(entity);
    }
}
