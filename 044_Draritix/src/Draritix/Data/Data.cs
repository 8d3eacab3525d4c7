/*
 * Defines the event data for a field change, a generic base factory that reads and writes entities
 * through the connection manager of the current data context, and a named relation between two
 * sides. Every fetch passes a ResultSet to GetSingleFromDataReader or GetMultiFromDataReader,
 * which build entities through the abstract CreateEntity and gather them in a collection made by
 * CreateCollection. There are two call families: FilterObject calls use DataContextBase.Current,
 * and GlobalState/ExecutionOptions/QueryObject calls use GetCurrent and GetConnectionManager.
 * Insert and a one-row filter Update read the row back by primary key. The explicit IFactory
 * members forward to the typed ones.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Dynamic;
using System.Linq.Expressions;
using Draritix.Data;
using Draritix.Data.Providers;

namespace Draritix.Data
{
    /// <summary>
    /// Event data for a change of one field: the entity, the field and the value, all set once by
    /// the constructor and only read afterwards.
    /// </summary>
    public class FieldChangedEventArgs : EventArgs
    {
        private EntityBase entity;
        private EntityField entityField;
        private Object theValue;

        public FieldChangedEventArgs(EntityBase entity, EntityField entityField, Object theValue)
        {
            this.entity = entity;
            this.entityField = entityField;
            this.theValue = theValue;
        }

        public EntityBase Entity
        {
            get
            {
                return this.entity;
            }
        }

        public EntityField EntityField
        {
            get
            {
                return this.entityField;
            }
        }

        /// <summary>
        /// The field as a database column (the newer screens read it so).
        /// </summary>
        public DatabaseColumn DatabaseColumn => this.entityField;

        public object Value
        {
            get
            {
                return this.theValue;
            }
        }
    }

    /// <summary>
    /// Derived factories supply EntityFields, Relations and CreateEntity for one entity type E and
    /// its collection C. The fetch, insert, update and delete logic below is shared and works only
    /// through those members. EntityFields is also written to, by TakeFieldTypes.
    /// </summary>
    public abstract class FactoryBase<E, C, F, R> : IFactory<E, C, F, R>, IFactory
        where E : EntityBase
        where C : class, IEntityCollection<E>
        where F : EntityFieldCollection
        where R : RelationCollection
    {
        public abstract F EntityFields
        {
            get;
        }

        public abstract R Relations
        {
            get;
        }

        /// <summary>
        /// A null filter becomes a new FilterObject. The third argument to Fetch is true here,
        /// where FetchMulti passes false. If the result holds more than one row,
        /// GetSingleFromDataReader throws instead of returning an entity.
        /// </summary>
        public E FetchSingle(FilterObject filterObject)
        {
            if (filterObject == null)
                filterObject = new FilterObject();

            ResultSet dataReader = DataContextBase.Current.ConnectionManager.Fetch(EntityFields as EntityFieldCollection,
                filterObject, true, false);
                
            return GetSingleFromDataReader(dataReader, filterObject);
        }

        /// <summary>
        /// The result is shaped by pagingSteps. With 0 the rows become entities. With a positive
        /// value the collection holds only paging settings and the count (see
        /// GetMultiFromDataReader).
        /// </summary>
        public C FetchMulti(FilterObject filterObject, bool fetchCountFirst = false, int pagingSteps = 0, bool fetchCount = true)
        {
            if (filterObject == null)
                filterObject = new FilterObject();
           
            ResultSet dataReader = DataContextBase.Current.ConnectionManager.Fetch(EntityFields as EntityFieldCollection,
                filterObject, false, fetchCountFirst, pagingSteps, fetchCount);
            return GetMultiFromDataReader(dataReader, filterObject, fetchCountFirst, pagingSteps);
        }

        /// <summary>
        /// The entities that a filter selects, with the paging steps left unset (null) for none.
        /// </summary>
        public C FetchMulti(FilterObject filterObject, bool fetchCountFirst, int? pagingSteps, bool fetchCount)
        {
            // A null pagingSteps is passed on as 0, which GetMultiFromDataReader treats as
            // unpaged.
            return FetchMulti(filterObject, fetchCountFirst, pagingSteps ?? 0, fetchCount);
        }

        /// <summary>
        /// Reads the single entity that a query object selects, through the connection manager of the current data context.
        /// </summary>
        public E FetchSingle(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject)
        {
            queryObject ??= new QueryObject();

            ResultSet dataReader = DataContextBase.GetCurrent(owner, executionOptions).GetConnectionManager(owner, executionOptions).Fetch(
                owner, executionOptions, null, EntityFields, queryObject, null, true, false, 0, true, null);

            // Only the query's PointInTime carries over into a new FilterObject. Entities read
            // this way keep that point in time, but they carry no filter conditions.
            return GetSingleFromDataReader(dataReader, new FilterObject { PointInTime = queryObject.PointInTime });
        }

        /// <summary>
        /// Reads the entities that a query object selects, through the connection manager of the current data context.
        /// </summary>
        public C FetchMulti(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject, bool fetchCountFirst = false, int pagingSteps = 0, bool fetchCount = true)
        {
            queryObject ??= new QueryObject();

            ResultSet dataReader = DataContextBase.GetCurrent(owner, executionOptions).GetConnectionManager(owner, executionOptions).Fetch(
                owner, executionOptions, null, EntityFields, queryObject, null, false, fetchCountFirst, pagingSteps, fetchCount, null);

            // As in FetchSingle above, the collection and its entities get a new FilterObject that
            // holds only the point in time.
            return GetMultiFromDataReader(dataReader, new FilterObject { PointInTime = queryObject.PointInTime }, fetchCountFirst, pagingSteps);
        }

        /// <summary>
        /// Inserts only the changed fields. Each parameter is typed by the InternalFieldType of the
        /// entry with the same name in EntityFields. When the returned key is neither null nor -1,
        /// the row is read back by primary key, so the caller gets the row as stored rather than
        /// the object it passed in. Otherwise the result is null.
        /// </summary>
        public E Insert(E entity)
        {
            // Prepare parameters
            ParameterList parameters = new ParameterList();
            foreach (string key in entity.ChangedFields.Keys)
            {
                parameters.Add(GlobalState.ForMethod(nameof(Insert)), ExecutionOptions.Current, key, EntityFields[key].InternalFieldType, entity.ChangedFields[key], true);
            }

            decimal? pk = DataContextBase.Current.ConnectionManager.Insert(EntityFields as EntityFieldCollection, parameters);
            if (null != pk && pk != -1)
            {
                FilterObject filter = new FilterObject();
                filter.Add(EntityFields.PK, CompareOperator.Equals, pk);
                return FetchSingle(filter);
            }
            else
                return null;
        }

        /// <summary>
        /// Rules are checked in order. A time-travelled entity throws. A null filter becomes a new
        /// one. A filter with no conditions throws unless updateAllAllowed. An entity with no
        /// changed fields returns 0 without calling the database.
        /// </summary>
        public int Update(FilterObject filterObject, E newEntity, bool updateAllAllowed = false)
        {
            if (newEntity.TimeTravelled)
            {
                string message = Draritix.Data.Localization.DataLanguage.CannotInsertUpdateDeleteTimeTravelled;
                throw new InvalidOperationException(message);
            }

            if (filterObject == null)
                filterObject = new FilterObject();

            if (!updateAllAllowed)
            {
                if (filterObject.FilterCount < 1)
                {
                    string message = Draritix.Data.Localization.DataLanguage.CannotInsertUpdateAll;
                    throw new ArgumentOutOfRangeException(message);
                }
            }

            // Prepare parameters
            if (newEntity.ChangedFields.Count == 0)
                return 0;

            ParameterList parameters = ChangedFieldParameters(GlobalState.ForMethod(nameof(Update)), ExecutionOptions.Current, newEntity);

            int count = 0;
            count = DataContextBase.Current.ConnectionManager.Update(EntityFields as EntityFieldCollection, filterObject, parameters);

            // The refresh happens only for exactly one affected row. For example, a filter that
            // updates 3 rows returns 3, and newEntity keeps its ChangedFields and old values. The
            // row read back is chosen by the PK value held in newEntity, not by filterObject.
            if (1 == count)
            {
                // Update the unchanged parts of the entity with the current value.
                decimal? pk = newEntity.GetField<decimal?>(EntityFields.PK);
                FilterObject filter = new FilterObject();
                filter.Add(EntityFields.PK, CompareOperator.Equals, pk);

                E entity = FetchSingle(filter);
                if (entity != null)
                {
                    // Clearing the changed fields means a repeat Update with this same object
                    // returns 0 until a field changes again. All fields of the stored row are then
                    // copied in, overwriting or adding keys.
                    newEntity.ChangedFields.Clear();

                    foreach (KeyValuePair<string, object> kvp in entity.Fields)
                    {
                        if (newEntity.Fields.ContainsKey(kvp.Key))
                        {
                            newEntity.Fields[kvp.Key] = kvp.Value;
                        }
                        else
                        {
                            newEntity.Fields.Add(kvp.Key, kvp.Value);
                        }
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// The parameters of an update: the entity's changed fields, typed by their columns.
        /// </summary>
        private ParameterList ChangedFieldParameters(GlobalState owner, ExecutionOptions executionOptions, E newEntity)
        {
            ParameterList parameters = new ParameterList();
            foreach (string key in newEntity.ChangedFields.Keys)
            {
                parameters.Add(owner, executionOptions, key, EntityFields[key].InternalFieldType, newEntity.ChangedFields[key], true);
            }

            return parameters;
        }

        /// <summary>
        /// The point-in-time check runs before a null filter is replaced. A null filter then faces
        /// the same FilterCount check as an empty one, so it throws unless deleteAllAllowed.
        /// </summary>
        public int Delete(FilterObject filterObject, bool deleteAllAllowed = false)
        {
            if (filterObject != null && filterObject.PointInTime != null)
            {
                string message = Draritix.Data.Localization.DataLanguage.CannotInsertUpdateDeleteTimeTravelled;
                throw new InvalidOperationException(message);
            }

            if (filterObject == null)
                filterObject = new FilterObject();

            if (!deleteAllAllowed)
            {
                if (filterObject.FilterCount < 1)
                {
                    string message = Draritix.Data.Localization.DataLanguage.CannotDeleteAll;
                    throw new ArgumentOutOfRangeException(message);
                }
            }

            return DataContextBase.Current.ConnectionManager.Delete(EntityFields as EntityFieldCollection, filterObject);
        }

        /// <summary>
        /// C has no new() constraint, so Activator.CreateInstance&lt;C&gt; fails only at run time
        /// if C lacks a public parameterless constructor.
        /// </summary>
        public C CreateCollection()
        {
            return Activator.CreateInstance<C>();
        }

        EntityFieldCollection IFactory.EntityFields { get { return EntityFields; } }

        RelationCollection IFactory.Relations { get { return Relations; } }

        IEntity IFactory.CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<Object> values)
        {
            return CreateEntity(pointInTime, fields, values);
        }

        public abstract E CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<Object> values);

        /// <summary>
        /// A new entity (of no row, or at a point in time), in the call forms of the screens.
        /// </summary>
        public E CreateEntity(GlobalState owner, ExecutionOptions executionOptions)
        {
            return CreateEntity(null, null, null);
        }

        public E CreateEntity(DateTime? pointInTime)
        {
            return CreateEntity(pointInTime, null, null);
        }

        public E CreateEntity(GlobalState owner, ExecutionOptions executionOptions, DateTime? pointInTime, List<FieldDefinition> fields, List<Object> values)
        {
            return CreateEntity(pointInTime, fields, values);
        }

        /// <summary>
        /// The fields that the entity's field collection declares by name only take the .NET and database types of their
        /// columns as read, which the updates and inserts of the providers type their parameters by.
        /// </summary>
        private void TakeFieldTypes(ResultSet result)
        {
            foreach (DatabaseColumn column in result.Fields)
            {
                if (EntityFields.TryGetValue(column.Name, out EntityField field) && field.Column == null && string.IsNullOrEmpty(field.FieldType))
                {
                    field.FieldType = column.DotnetDataType;
                    field.InternalFieldType ??= column.DatabaseDataType;
                }
            }
        }

        /// <summary>
        /// The collection serves only as a holder of at most one entity. A null result yields null.
        /// Field definitions are rebuilt from result.Fields for each row, with names and both types
        /// taken from the result.
        /// </summary>
        private E GetSingleFromDataReader(ResultSet result, FilterObject filterObject)
        {
            C collection = CreateCollection();
            collection.FilterObject = filterObject;
            bool moreThanExpected = false;

            if (result != null)
            {
                foreach (object[] values in result.Data.Select(row => row.ToArray()))
                {
                    // The check runs at the top of each pass. The second row therefore stops the
                    // loop before an entity is built for it, and the throw below follows.
                    if (collection.Count > 0)
                    {
                        moreThanExpected = true;
                        break;
                    }

                    E entity = CreateEntity(filterObject.PointInTime, result.Fields.Select(field => new FieldDefinition(field.Name, field.DotnetDataType, field.DatabaseDataType)).ToList(), new List<object>(values));
                    entity.FilterObject = filterObject;
                    collection.Add(entity);
                }
            }

            if (moreThanExpected)
            {
                string message = Draritix.Data.Localization.DataLanguage.NotASingleRow;
                throw new IndexOutOfRangeException(message);
            }

            // A negative NumberOfRows asks for the count to be recorded, which here can be only 0
            // or 1.
            if (filterObject.NumberOfRows < 0)
                filterObject.CountUnPaged = collection.Count;

            if (collection.Count == 0)
                return null;

            return (E)collection[0];
        }

        /// <summary>
        /// With pagingSteps 0 and a non-null result, the column types are taken first, and then
        /// every row becomes an entity that shares the one filterObject.
        /// </summary>
        private C GetMultiFromDataReader(ResultSet result, FilterObject filterObject, bool fetchCountFirst, int pagingSteps)
        {
            C collection = CreateCollection();
            collection.FilterObject = filterObject;
            
            // Rows are materialised when the fetch gave them (without paging; a count-first fetch
            // gives them after the count); a count-first or paged collection also records the
            // paging settings and the count the fetch left on the filter object.
            if (pagingSteps == 0 && result != null)
            {
                TakeFieldTypes(result);

                foreach (object[] values in result.Data.Select(row => row.ToArray()))
                {
                    E entity = CreateEntity(filterObject.PointInTime, result.Fields.Select(field => new FieldDefinition(field.Name, field.DotnetDataType, field.DatabaseDataType)).ToList(), new List<object>(values));
                    entity.FilterObject = filterObject;
                    collection.Add(entity);
                }

                // A count-first fetch leaves its own count on the filter object, so that count is
                // not overwritten by the number of rows read here.
                if (filterObject.NumberOfRows < 0 && !fetchCountFirst)
                    filterObject.CountUnPaged = collection.Count;
            }

            // For example, pagingSteps 50 gives an empty collection with PagingSteps 50 and
            // FetchedCount taken from filterObject.CountUnPaged. A plain fetch with neither option
            // leaves these properties untouched.
            if (fetchCountFirst || pagingSteps > 0)
            {
                collection.FetchedCountFirst = fetchCountFirst;
                collection.PagingSteps = pagingSteps;
                collection.FetchedCount = filterObject.CountUnPaged;
            }

            return collection;
        }

        IEntityCollection IFactory.CreateCollection()
        {
            // The as cast gives null rather than throwing if C is not an IEntityCollection.
            return Activator.CreateInstance<C>() as IEntityCollection;
        }

        IEntity IFactory.FetchSingle(FilterObject filterObject)
        {
            return FetchSingle(filterObject);
        }

        IEntityCollection IFactory.FetchMulti(FilterObject filterObject, bool fetchCountFirst, int pagingSteps, bool fetchCount)
        {
            return (IEntityCollection)FetchMulti(filterObject, fetchCountFirst, pagingSteps, fetchCount);
        }

        /// <summary>
        /// The cast to E throws for an entity of another type. updateAllAllowed keeps its default
        /// of false through this interface.
        /// </summary>
        int IFactory.Update(FilterObject filterObject, IEntity entityObject)
        {
            return Update(filterObject, (E)entityObject);
        }

        /// <summary>
        /// As with Update, an entity that is not an E makes this cast throw before anything is
        /// inserted.
        /// </summary>
        IEntity IFactory.Insert(IEntity entityObject)
        {
            return Insert((E)entityObject);
        }

        IEntityCollection IFactory.FetchMulti(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject, bool fetchCountFirst, int pagingSteps, bool fetchCount)
        {
            return (IEntityCollection)FetchMulti(owner, executionOptions, queryObject, fetchCountFirst, pagingSteps, fetchCount);
        }

        IEntity IFactory.FetchSingle(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject)
        {
            return FetchSingle(owner, executionOptions, queryObject);
        }

        /// <summary>
        /// Updates the rows that a query object selects with the changed fields of the entity; a query without filters
        /// updates all rows only when that is allowed.
        /// </summary>
        public long Update(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject, E newEntity, bool updateAllAllowed = false)
        {
            // A null query, null FilterGroups or an empty FilterGroups list counts as "no filters"
            // and throws unless allowed. When allowed, a null query is passed on as is. Unlike the
            // filter-based Update, this one checks neither TimeTravelled nor an empty change set,
            // and it does not refresh the entity.
            if (!updateAllAllowed && (queryObject?.FilterGroups == null || queryObject.FilterGroups.Count == 0))
            {
                throw new ArgumentOutOfRangeException(Draritix.Data.Localization.DataLanguage.CannotInsertUpdateAll);
            }

            ParameterList parameters = ChangedFieldParameters(owner, executionOptions, newEntity);

            return DataContextBase.GetCurrent(owner, executionOptions).GetConnectionManager(owner, executionOptions).Update(
                owner, executionOptions, null, EntityFields, queryObject, parameters, null);
        }

        /// <summary>
        /// Deletes the rows that a query object selects; a query without filters deletes all rows only when that is allowed.
        /// </summary>
        public long Delete(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject, bool deleteAllAllowed = false)
        {
            // Uses the same "no filters" test as the query Update above. Unlike the filter-based
            // Delete, it does not check the query's point in time.
            if (!deleteAllAllowed && (queryObject?.FilterGroups == null || queryObject.FilterGroups.Count == 0))
            {
                throw new ArgumentOutOfRangeException(Draritix.Data.Localization.DataLanguage.CannotDeleteAll);
            }

            return DataContextBase.GetCurrent(owner, executionOptions).GetConnectionManager(owner, executionOptions).Delete(
                owner, executionOptions, null, EntityFields, queryObject);
        }
    }

    /// <summary>
    /// Names a link between two sides, each given as a RelationAtrribute of factory, fields and
    /// label. TargetOptional is set once by the constructor and is not read within this class.
    /// </summary>
    public class EntityRelation
    {
        /// <summary>
        /// Builds both sides from their factory, fields and label, then hands them to the other
        /// constructor.
        /// </summary>
        public EntityRelation(string name, bool targetOptional, IFactory sourceFactory, EntityField[] sourceFields, string sourceLabel, IFactory targetFactory, EntityField[] targetFields, string targetLabel)
            : this(name, targetOptional, new RelationAtrribute(sourceFactory, sourceFields, sourceLabel), new RelationAtrribute(targetFactory, targetFields, targetLabel))
        {
        }

        public EntityRelation(string name, bool targetOptional, RelationAtrribute source, RelationAtrribute target)
        {
            Name = name;
            TargetOptional = targetOptional;
            Source = source;
            Target = target;
        }

        public string Name { get; private set; }

        public bool TargetOptional { get; private set; }

        public RelationAtrribute Target { get; private set; }

        public RelationAtrribute Source { get; private set; }

        public override string ToString()
        {
            // Produces, for example, "name: S - T", where S and T are the ToString results of
            // Source and Target.
            return string.Format("{0}: {1} - {2}", Name, Source, Target);
        }
    }
}
