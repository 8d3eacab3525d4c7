using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Interface IDataSourceCollection
    /// </summary>
    /// <typeparam name="C"></typeparam>
    /// <typeparam name="E"></typeparam>
    /// <typeparam name="F"></typeparam>
    /// <typeparam name="EF"></typeparam>
    /// <typeparam name="R"></typeparam>
    public interface IDataSourceCollection<C, E, F, EF, R> : IGenericUIComponent
        where C : Draritix.Data.EntityCollectionBase<E>
        where E : Draritix.Data.EntityBase
        where F : Draritix.Data.FactoryBase<E, C, EF, R>
        where EF : Draritix.Data.EntityFieldCollection
        where R : Draritix.Data.RelationCollection

    {
        /// <summary>
        /// Sets the collection for the control.
        /// </summary>
        /// <param name="collection">The collection.</param>
        void SetDataSource(C collection);
    }
}
