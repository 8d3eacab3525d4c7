using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Class ItemSavingEventHandler.
    /// </summary>
    /// <typeparam name="E">The type of the e.</typeparam>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="ItemSavingEventArgs{E}" /> instance containing the event data.</param>
    public delegate void ItemSavingEventHandler<E>(object sender, ItemSavingEventArgs<E> e)
        where E : EntityBase;
}
