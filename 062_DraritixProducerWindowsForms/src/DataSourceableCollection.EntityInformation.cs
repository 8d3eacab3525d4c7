/*
 * Builds a list of registrations for one family of entity, collection, factory, field, relation
 * and information types. Each registration records a control type, an optional tab-visibility
 * check, an optional custom data-source delegate, a default flag and an entity relation. Each Add
 * method creates a registration from its type argument, appends it and returns it, so the caller
 * can adjust it further. Clone copies the list entry by entry into new registration objects.
 */
using System;
using Draritix.Data;
using System.Collections.Generic;

namespace Draritix.Producer.Windows.Forms;

public class DataSourceableEntity<C, E, F, EF, R, EI> : ICloneable
    where C : EntityCollectionBase<E>, new()
    where E : EntityBase
    where F : FactoryBase<E, C, EF, R>, new()
    where EF : EntityFieldCollection
    where R : RelationCollection
    where EI : EntityInformation<E>, new()
{
    public DataSourceableEntity(
        Type controlType,
        CheckTabShowEventHandler checkTabShow,
        CustomDataSourceEventHandler<C, E, F, EF, R, EI> customDataSource = null,
        bool isDefault = false,
        EntityRelation relation = null)
    {
        CustomDataSource = customDataSource;
        ControlType = controlType;
        CheckTabShow = checkTabShow;
        IsDefault = isDefault;
        Relation = relation;
    }

    public Type ControlType { get; set; }

    public bool IsDefault { get; set; }
    public CheckTabShowEventHandler CheckTabShow { get; set; }

    public CustomDataSourceEventHandler<C, E, F, EF, R, EI> CustomDataSource { get; set; }

    public EntityRelation Relation { get; set; }

    /// <summary>
    /// Returns a new registration with the same property values, handing on Relation and the
    /// delegates as the same values.
    /// </summary>
    public DataSourceableEntity<C, E, F, EF, R, EI> Clone()
    {
        return new DataSourceableEntity<C, E, F, EF, R, EI>(
            ControlType,
            CheckTabShow,
            CustomDataSource,
            IsDefault,
            Relation);
    }

    /// <summary>
    /// Routes the interface call to the typed Clone so both return the same kind of copy.
    /// </summary>
    object ICloneable.Clone()
    {
        return Clone();
    }
}

public class DataSourceableCollection<C, E, F, EF, R, EI> : List<DataSourceableEntity<C, E, F, EF, R, EI>>, ICloneable
    where C : EntityCollectionBase<E>, new()
    where E : EntityBase
    where F : FactoryBase<E, C, EF, R>, new()
    where EF : EntityFieldCollection
    where R : RelationCollection
    where EI : EntityInformation<E>, new()
{
    /// <summary>
    /// Stores typeof(T), not an instance; the constraint only checks at compile time that T
    /// implements IDataSourceEntity. No duplicate check is made, so adding the same T twice gives
    /// two entries, and several entries may have isDefault set.
    /// </summary>
    public DataSourceableEntity<C, E, F, EF, R, EI> AddEntity<T>(CheckTabShowEventHandler checkTabShow = null,
        CustomDataSourceEventHandler<C, E, F, EF, R, EI> customDataSource = null, bool isDefault = false,
        EntityRelation relation = null)
        where T : IDataSourceEntity<C, E, F, EF, R>
    {
        DataSourceableEntity<C, E, F, EF, R, EI> dataSourceableEntity =
            new DataSourceableEntity<C, E, F, EF, R, EI>(typeof(T), checkTabShow, customDataSource, isDefault, relation);

        Add(dataSourceableEntity);

        return dataSourceableEntity;
    }

    /// <summary>
    /// Works like AddEntity, but the relation comes first and the signature requires it, and T need
    /// only implement IDetailsBase; a null relation is still stored as given.
    /// </summary>
    public DataSourceableEntity<C, E, F, EF, R, EI> AddEntityUsingRelation<T>(
        EntityRelation relation,
        CheckTabShowEventHandler checkTabShow = null,
        CustomDataSourceEventHandler<C, E, F, EF, R, EI> customDataSource = null,
        bool isDefault = false)
        where T : IDetailsBase
    {
        DataSourceableEntity<C, E, F, EF, R, EI> dataSourceableEntity =
            new DataSourceableEntity<C, E, F, EF, R, EI>(typeof(T), checkTabShow, customDataSource, isDefault, relation);

        Add(dataSourceableEntity);

        return dataSourceableEntity;
    }

    /// <summary>
    /// Works like AddEntity, but T must implement IDataSourceEntityToCollection.
    /// </summary>
    public DataSourceableEntity<C, E, F, EF, R, EI> AddCollection<T>(CheckTabShowEventHandler checkTabShow = null,
        CustomDataSourceEventHandler<C, E, F, EF, R, EI> customDataSource = null, bool isDefault = false,
        EntityRelation relation = null)
        where T : IDataSourceEntityToCollection<C, E, F, EF, R>
    {
        DataSourceableEntity<C, E, F, EF, R, EI> dataSourceableEntity =
            new DataSourceableEntity<C, E, F, EF, R, EI>(typeof(T), checkTabShow, customDataSource, isDefault, relation);

        Add(dataSourceableEntity);

        return dataSourceableEntity;
    }

    /// <summary>
    /// Collection counterpart of AddEntityUsingRelation, with T constrained to IListBase.
    /// </summary>
    public DataSourceableEntity<C, E, F, EF, R, EI> AddCollectionUsingRelation<T>(
        EntityRelation relation,
        CheckTabShowEventHandler checkTabShow = null,
        CustomDataSourceEventHandler<C, E, F, EF, R, EI> customDataSource = null,
        bool isDefault = false)
        where T : IListBase
    {
        DataSourceableEntity<C, E, F, EF, R, EI> dataSourceableEntity =
            new DataSourceableEntity<C, E, F, EF, R, EI>(typeof(T), checkTabShow, customDataSource, isDefault, relation);

        Add(dataSourceableEntity);

        return dataSourceableEntity;
    }

    public DataSourceableCollection<C, E, F, EF, R, EI> Clone()
    {
        DataSourceableCollection<C, E, F, EF, R, EI> result = new DataSourceableCollection<C, E, F, EF, R, EI>();

        foreach (DataSourceableEntity<C, E, F, EF, R, EI> dataSourceableEntity in this)
        {
            // Null entries are skipped, so the copy can be shorter than the source: three entries
            // with one null give a two-entry clone.
            if (dataSourceableEntity != null) result.Add(dataSourceableEntity.Clone());
        }

        return result;
    }

    object ICloneable.Clone()
    {
        return Clone();
    }
}
