using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Event called after a field changes value.
    /// </summary>
    /// <typeparam name="E">The type of the e.</typeparam>
    /// <param name="sender">The object which fired this event.</param>
    /// <param name="e">The event args.</param>
    public delegate void FieldChangedEventHandler<E>(object sender, FieldChangedEventArgs<E> e)
        where E : Draritix.Data.EntityBase;
}
