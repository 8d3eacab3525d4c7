using Draritix.Data;
using System;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Class CustomDataSourceEventHandler.
    /// </summary>
    /// <typeparam name="C">The type of the c.</typeparam>
    /// <typeparam name="E">The type of the e.</typeparam>
    /// <typeparam name="F">The type of the f.</typeparam>
    /// <typeparam name="EF">The type of the EF.</typeparam>
    /// <typeparam name="R">The type of the r.</typeparam>
    /// <param name="sender">The sender.</param>
    /// <param name="control">The control.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    public delegate bool CustomDataSourceEventHandler<C, E, F, EF, R>(SummaryBase<C, E, F, EF, R> sender, IGenericUIComponent control, EventArgs e)
        where C : EntityCollectionBase<E>
        where E : EntityBase
        where F : FactoryBase<E, C, EF, R>, new()
        where EF : EntityFieldCollection
        where R : RelationCollection;
}
