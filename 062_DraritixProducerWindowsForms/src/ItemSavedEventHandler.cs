using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Class ItemSavedEventHandler.
    /// </summary>
    /// <typeparam name="E">The type of the e.</typeparam>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="ItemSavedEventArgs{E}" /> instance containing the event data.</param>
    public delegate bool  ItemSavedEventHandler<E>(object sender, ItemSavedEventArgs<E> e)
        where E : EntityBase;
}
