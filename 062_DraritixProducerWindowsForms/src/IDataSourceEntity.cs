using Draritix.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Interface IDataSourceEntity
    /// </summary>
    /// <typeparam name="C">The type of the c.</typeparam>
    /// <typeparam name="E">The type of the e.</typeparam>
    /// <typeparam name="F">The type of the f.</typeparam>
    /// <typeparam name="EF">The type of the EF.</typeparam>
    /// <typeparam name="R">The type of the r.</typeparam>
    public interface IDataSourceEntity<C, E, F, EF, R> : IGenericUIComponent
        where C : EntityCollectionBase<E>
        where E : EntityBase
        where F : FactoryBase<E, C, EF, R>
        where EF : EntityFieldCollection
        where R : RelationCollection
     {
        /// <summary>
        /// Sets the entity for the control.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="dataItem">The data item.</param>
         void SetDataSource(E entity, object dataItem = null);

        /// <summary>
        /// Sets the data source relation.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="relation">The relation.</param>
        /// <param name="dataItem">The data item.</param>
        void SetDataSourceRelation(IEntity entity, EntityRelation relation, object dataItem = null);
    }
}
