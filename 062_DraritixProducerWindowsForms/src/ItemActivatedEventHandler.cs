using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Class ItemActivatedEventHandler.
    /// </summary>
    /// <typeparam name="E">The type of the e.</typeparam>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="ItemActivatedEventArgs{E}" /> instance containing the event data.</param>
    public delegate void ItemActivatedEventHandler<E>(object sender, ItemActivatedEventArgs<E> e)
        where E : EntityBase;
}
