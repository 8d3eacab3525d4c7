/*
 * Describes which controls a summary can show and keeps them in an ordered list. Each
 * DataSourceableEntity stores a control type with an optional tab-visibility callback, an optional
 * custom data-source callback, a default flag and an optional relation. DataSourceableCollection
 * creates entries through generic Add methods whose constraints decide which control types fit.
 * Each Add method appends the new entry and returns it for further setup, and Clone copies the
 * list entry by entry.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// The five type parameters tie the callbacks to one summary's collection, entity, factory,
	/// field and relation types.
	/// </summary>
	public class DataSourceableEntity<C, E, F, EF, R>
		: ICloneable
		where C : EntityCollectionBase<E>
		where E : EntityBase
		where F : FactoryBase<E, C, EF, R>, new()
		where EF : EntityFieldCollection
		where R : RelationCollection
	{
		public DataSourceableEntity(Type controlType, CheckTabShowEventHandler checkTabShow, CustomDataSourceEventHandler<C, E, F, EF, R> customDataSource = null, bool isDefault = false, EntityRelation relation = null)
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
		public CustomDataSourceEventHandler<C, E, F, EF, R> CustomDataSource { get; set; }
        public EntityRelation Relation { get; set; }

		/// <summary>
		/// Copies references: the clone shares the Type, callbacks and relation objects, but
		/// setting a property on the clone leaves the original unchanged.
		/// </summary>
		public DataSourceableEntity<C, E, F, EF, R> Clone()
		{
			DataSourceableEntity<C, E, F, EF, R> clone = new DataSourceableEntity<C, E, F, EF, R>
				(ControlType, CheckTabShow, CustomDataSource, IsDefault, Relation);
				
			return clone;
		}

		object ICloneable.Clone()
		{
			return Clone();
		}
	}

	/// <summary>
	/// Adding the same control type twice gives two entries; nothing checks for duplicates.
	/// </summary>
	public class DataSourceableCollection<C, E, F, EF, R>
		: List<DataSourceableEntity<C, E, F, EF, R>>, ICloneable
		where C : EntityCollectionBase<E>
		where E : EntityBase
		where F : FactoryBase<E, C, EF, R>, new()
		where EF : EntityFieldCollection
		where R : RelationCollection
	{
		/// <summary>
		/// T is recorded only as typeof(T), and no instance is created here; the constraint limits
		/// T to IDataSourceEntity types for this summary's type arguments.
		/// </summary>
		public DataSourceableEntity<C, E, F, EF, R> AddEntity<T>
			(CheckTabShowEventHandler checkTabShow = null
			, CustomDataSourceEventHandler<C, E, F, EF, R> customDataSource = null
			, bool isDefault = false
            , EntityRelation relation = null)
            where T : IDataSourceEntity<C, E, F, EF, R>
		{
			DataSourceableEntity<C, E, F, EF, R> dataSource
				= new DataSourceableEntity<C, E, F, EF, R>(typeof(T), checkTabShow, customDataSource, isDefault, relation);

			Add(dataSource);
			
			return dataSource;
		}

        /// <summary>
        /// The older summaries' form, with the menu that the summary shows for the entry, which has no place in an entry
        /// here (the summary's own menus insert).
        /// </summary>
        public DataSourceableEntity<C, E, F, EF, R> AddEntity<T>(CheckTabShowEventHandler checkTabShow, CustomDataSourceEventHandler<C, E, F, EF, R> customDataSource, bool isDefault, SummaryMenuStyle menuStyle)
            where T : IDataSourceEntity<C, E, F, EF, R>
        {
            // menuStyle is dropped and relation is left null, so this behaves exactly like the
            // optional-argument overload called with the first three values.
            return AddEntity<T>(checkTabShow, customDataSource, isDefault);
        }

        /// <summary>
        /// The relation comes first and is required, and any IDetailsBase type is accepted rather
        /// than only IDataSourceEntity, so detail controls for a related entity type can be
        /// registered.
        /// </summary>
        public DataSourceableEntity<C, E, F, EF, R> AddEntityUsingRelation<T>
        (
            EntityRelation relation
            , CheckTabShowEventHandler checkTabShow = null
            , CustomDataSourceEventHandler<C, E, F, EF, R> customDataSource = null
            , bool isDefault = false
        )
            where T : IDetailsBase
        {
            DataSourceableEntity<C, E, F, EF, R> dataSource
                 = new DataSourceableEntity<C, E, F, EF, R>(typeof(T), checkTabShow, customDataSource, isDefault, relation);

            Add(dataSource);

            return dataSource;
        }

		public DataSourceableEntity<C, E, F, EF, R> AddCollection<T>
            (CheckTabShowEventHandler checkTabShow = null
            , CustomDataSourceEventHandler<C, E, F, EF, R> customDataSource = null
            , bool isDefault = false
            , EntityRelation relation = null)
            where T : IDataSourceEntityToCollection<C, E, F, EF, R>
		{
            DataSourceableEntity<C, E, F, EF, R> dataSource 
                = new DataSourceableEntity<C, E, F, EF, R>(typeof(T), checkTabShow, customDataSource, isDefault, relation);

			Add(dataSource);
			
			return dataSource;
		}

        /// <summary>
        /// The older summaries' form of AddCollection, with the menu that the summary shows for the entry (as AddEntity's).
        /// </summary>
        public DataSourceableEntity<C, E, F, EF, R> AddCollection<T>(CheckTabShowEventHandler checkTabShow, CustomDataSourceEventHandler<C, E, F, EF, R> customDataSource, bool isDefault, SummaryMenuStyle menuStyle)
            where T : IDataSourceEntityToCollection<C, E, F, EF, R>
        {
            return AddCollection<T>(checkTabShow, customDataSource, isDefault);
        }

        /// <summary>
        /// This is the collection counterpart of AddEntityUsingRelation: any IListBase type may be
        /// registered along the given relation.
        /// </summary>
        public DataSourceableEntity<C, E, F, EF, R> AddCollectionUsingRelation<T>
        (
            EntityRelation relation
            , CheckTabShowEventHandler checkTabShow = null
            , CustomDataSourceEventHandler<C, E, F, EF, R> customDataSource = null
            , bool isDefault = false
        )
            where T : IListBase
        {
            DataSourceableEntity<C, E, F, EF, R> dataSource
                = new DataSourceableEntity<C, E, F, EF, R>(typeof(T), checkTabShow, customDataSource, isDefault, relation);

            Add(dataSource);

            return dataSource;
        }

		/// <summary>
		/// Null items are skipped, so a list of three entries with one null clones to two entries;
		/// each remaining entry is copied through its own Clone.
		/// </summary>
		public DataSourceableCollection<C, E, F, EF, R> Clone()
		{
			DataSourceableCollection<C, E, F, EF, R> clone = new DataSourceableCollection<C, E, F, EF, R>();

			foreach (var thius in this)
			{
				if (null != thius)
					clone.Add(thius.Clone());
			}

			return clone;
		}

		object ICloneable.Clone()
		{
			return Clone();
		}
	}
}
