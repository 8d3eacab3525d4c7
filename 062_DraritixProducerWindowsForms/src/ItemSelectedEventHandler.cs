using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Class ItemSelectedEventHandler.
    /// </summary>
    /// <typeparam name="E">The type of the e.</typeparam>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="ItemSelectedEventArgs{E}" /> instance containing the event data.</param>
    public delegate void ItemSelectedEventHandler<E>(object sender, ItemSelectedEventArgs<E> e)
        where E : EntityBase;
}
