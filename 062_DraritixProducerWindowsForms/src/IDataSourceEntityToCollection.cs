using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Interface IDataSourceEntityToCollection
    /// </summary>
    /// <typeparam name="C"></typeparam>
    /// <typeparam name="E"></typeparam>
    /// <typeparam name="F"></typeparam>
    /// <typeparam name="EF"></typeparam>
    /// <typeparam name="R"></typeparam>
    public interface IDataSourceEntityToCollection<C, E, F, EF, R> : IGenericUIComponent
        where C : Draritix.Data.EntityCollectionBase<E>
        where E : Draritix.Data.EntityBase
        where F : Draritix.Data.FactoryBase<E, C, EF, R> 
        where EF : Draritix.Data.EntityFieldCollection
        where R : Draritix.Data.RelationCollection
     {
        /// <summary>
        /// Sets the entity for the control.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="relation">The relation.</param>
        /// <param name="dataItem">The data item.</param>
         void SetDataSource(E entity, Draritix.Data.EntityRelation relation = null, object dataItem = null);
    }
}
