using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Base of the entities of a factory: a row read with the values of its fields, the changes made to it since it
    /// was read, and saving those changes through its factory.
    /// </summary>
    /// <remarks>
    /// An entity read at a point in time (time travelled) shows history and can not be saved.
    /// </remarks>
    public abstract class EntityBase : IEntity
    {
        private readonly IFactory factory;
        private readonly DateTime? pointInTime;

        /// <summary>
        /// Constructs an entity of a row read by the factory.
        /// </summary>
        /// <param name="factory">The factory of the entity.</param>
        /// <param name="pointInTime">The moment of history the row was read at; null for now.</param>
        /// <param name="fields">The fields of the row; null for a new entity.</param>
        /// <param name="values">The values of the fields, in the same order.</param>
        protected EntityBase(IFactory factory, DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
        {
            this.factory = factory;
            this.pointInTime = pointInTime;

            Fields = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            ChangedFields = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

            if (fields != null && values != null)
            {
                for (int i = 0; i < fields.Count && i < values.Count; i++)
                {
                    Fields[fields[i].Name] = values[i] == DBNull.Value ? null : values[i];
                }
            }

            OriginalValues = new Dictionary<string, object>(Fields, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Fires when a field changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The values of the fields, by field name.
        /// </summary>
        public Dictionary<string, object> Fields { get; private set; }

        /// <summary>
        /// The values of the fields changed since the entity was read or saved, by field name.
        /// </summary>
        public Dictionary<string, object> ChangedFields { get; private set; }

        /// <summary>
        /// The values of the fields as read.
        /// </summary>
        protected Dictionary<string, object> OriginalValues { get; private set; }

        /// <summary>
        /// The filter the entity was read with; null when created.
        /// </summary>
        public FilterObject FilterObject { get; set; }

        /// <inheritdoc/>
        public IFactory Factory => factory;

        /// <inheritdoc/>
        public bool TimeTravelled => pointInTime.HasValue;

        /// <inheritdoc/>
        public bool IsDirty => ChangedFields.Count > 0;

        /// <inheritdoc/>
        public virtual string ApplicationPrefix => null;

        /// <inheritdoc/>
        public decimal? PK
        {
            get
            {
                EntityField pk = factory?.EntityFields?.PK;

                return pk == null ? null : GetField<decimal?>(pk);
            }
        }

        /// <inheritdoc/>
        public object NK
        {
            get
            {
                List<EntityField> nk = factory?.EntityFields?.NK;

                if (nk == null || nk.Count == 0)
                {
                    return null;
                }

                return nk.Count == 1 ? GetField(nk[0]) : nk.Select(GetField).ToArray();
            }
        }

        /// <inheritdoc/>
        public virtual string Label
        {
            get
            {
                EntityField label = factory?.EntityFields?.LabelField;

                return label == null ? null : Convert.ToString(GetField(label), System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <inheritdoc/>
        public object GetField(EntityField field)
        {
            return field != null && Fields.TryGetValue(field.FieldName, out object value) ? value : null;
        }

        /// <inheritdoc/>
        public T GetField<T>(EntityField field)
        {
            return DataUtility.ConvertTo<T>(GlobalState.ForMethod(nameof(GetField)), new ExecutionOptions(nameof(GetField)), GetField(field));
        }

        /// <inheritdoc/>
        public T GetOriginalValue<T>(EntityField entityField)
        {
            return DataUtility.ConvertTo<T>(GlobalState.ForMethod(nameof(GetOriginalValue)), new ExecutionOptions(nameof(GetOriginalValue)), GetOriginalValue(entityField));
        }

        /// <inheritdoc/>
        public object GetOriginalValue(EntityField entityField)
        {
            return entityField != null && OriginalValues.TryGetValue(entityField.FieldName, out object value) ? value : null;
        }

        /// <inheritdoc/>
        public void SetField(EntityField field, object theValue)
        {
            SetField(field.FieldName, theValue);
        }

        /// <inheritdoc/>
        public void SetField(string field, string fieldTypeHint, object theValue)
        {
            Type type = string.IsNullOrEmpty(fieldTypeHint) ? null : DataUtility.GetType(fieldTypeHint, false);

            SetField(field, type == null ? theValue : DataUtility.ConvertTo(GlobalState.ForMethod(nameof(SetField)), new ExecutionOptions(nameof(SetField)), type, theValue));
        }

        /// <inheritdoc/>
        public void SetField(string field, object theValue)
        {
            if (TimeTravelled)
            {
                throw new InvalidOperationException($"The field '{field}' can not be changed on an entity read from history.");
            }

            Fields.TryGetValue(field, out object current);

            if (Equals(current, theValue))
            {
                return;
            }

            Fields[field] = theValue;
            ChangedFields[field] = theValue;

            Notify(() =>
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(field));
                FieldChanged?.Invoke(this, new FieldChangedEventArgs(this, factory?.EntityFields?.Values.FirstOrDefault(f => string.Equals(f.FieldName, field, StringComparison.OrdinalIgnoreCase)), theValue));
            });
        }

        /// <summary>
        /// The field set, read again and saved in the call forms of the newer screens (with the state and execution
        /// options); Save tells whether there were changes to save.
        /// </summary>
        public void SetField(GlobalState owner, ExecutionOptions executionOptions, string field, object theValue)
        {
            SetField(field, theValue);
        }

        public void SetField(GlobalState owner, ExecutionOptions executionOptions, EntityField field, object theValue)
        {
            SetField(field, theValue);
        }

        public void Refresh(GlobalState owner, ExecutionOptions executionOptions)
        {
            Refresh();
        }

        public Dictionary<string, object> GetChangedFields(GlobalState owner, ExecutionOptions executionOptions)
        {
            return ChangedFields;
        }

        public bool Save(GlobalState owner, ExecutionOptions executionOptions)
        {
            bool changed = IsDirty;

            Save();

            return changed;
        }

        /// <summary>
        /// Fires when a field changes, with the field and its new value.
        /// </summary>
        public event FieldChangedEventHandler FieldChanged;

        /// <summary>
        /// Runs the change notifications where the screen that shows the entity wants them (its UI thread); null runs
        /// them where the change is made.
        /// </summary>
        public Action<Action> NotificationDispatcher { get; set; }

        /// <summary>
        /// Whether the entity is not saved yet: it has no primary key value, as Save inserts it then.
        /// </summary>
        public bool IsNew => PK == null;

        /// <summary>
        /// Whether the entity is a copy of another one made by CloneAsNew and not saved yet.
        /// </summary>
        public bool IsCopy { get; private set; }

        /// <summary>
        /// The primary key value of a saved entity; a new one has none.
        /// </summary>
        public decimal GetPrimaryKeyValue(GlobalState owner, ExecutionOptions executionOptions)
        {
            return PK ?? throw new InvalidOperationException("A new entity has no primary key value.");
        }

        /// <summary>
        /// The primary key value; null for a new entity.
        /// </summary>
        public decimal? GetPrimaryKeyValueNullable(GlobalState owner, ExecutionOptions executionOptions)
        {
            return PK;
        }

        /// <summary>
        /// Puts back the values as read or last saved.
        /// </summary>
        public void UndoChanges(GlobalState owner = null, ExecutionOptions executionOptions = null)
        {
            Fields = new Dictionary<string, object>(OriginalValues, StringComparer.OrdinalIgnoreCase);
            ChangedFields.Clear();

            Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty)));
        }

        /// <summary>
        /// Deletes the saved row of the entity through its factory; returns the number of rows deleted (none for a new
        /// entity).
        /// </summary>
        public int Delete(GlobalState owner = null, ExecutionOptions executionOptions = null)
        {
            if (PK == null)
            {
                return 0;
            }

            var filter = new FilterObject();

            filter.Add(factory.EntityFields.PK, CompareOperator.Equals, PK);

            return factory.Delete(filter);
        }

        /// <summary>
        /// A new entity with the values of this one, all of them changed and no primary key, so that Save inserts it.
        /// </summary>
        public EntityBase CloneAsNew(GlobalState owner, ExecutionOptions executionOptions)
        {
            var copy = (EntityBase)Clone();
            EntityField pk = factory?.EntityFields?.PK;

            if (pk != null)
            {
                copy.Fields.Remove(pk.FieldName);
            }

            copy.OriginalValues.Clear();
            copy.ChangedFields = new Dictionary<string, object>(copy.Fields, StringComparer.OrdinalIgnoreCase);
            copy.FieldChanged = null;
            copy.IsCopy = true;

            return copy;
        }

        private void Notify(Action notification)
        {
            if (NotificationDispatcher != null)
            {
                NotificationDispatcher(notification);
            }
            else
            {
                notification();
            }
        }

        /// <inheritdoc/>
        public void Refresh()
        {
            EntityField pk = factory?.EntityFields?.PK;

            if (pk == null || PK == null)
            {
                return;
            }

            var filter = new FilterObject();

            filter.Add(pk, CompareOperator.Equals, PK);

            if (factory.FetchSingle(filter) is EntityBase fresh)
            {
                Fields = new Dictionary<string, object>(fresh.Fields, StringComparer.OrdinalIgnoreCase);
                OriginalValues = new Dictionary<string, object>(fresh.Fields, StringComparer.OrdinalIgnoreCase);
                ChangedFields.Clear();
            }
        }

        /// <inheritdoc/>
        public void Save()
        {
            if (!IsDirty)
            {
                return;
            }

            EntityField pk = factory.EntityFields.PK;

            if (PK == null)
            {
                factory.Insert(this);
            }
            else
            {
                var filter = new FilterObject();

                filter.Add(pk, CompareOperator.Equals, PK);

                factory.Update(filter, this);
            }

            OriginalValues = new Dictionary<string, object>(Fields, StringComparer.OrdinalIgnoreCase);
            ChangedFields.Clear();
            IsCopy = false;
        }

        /// <summary>
        /// A copy of the entity with the same values and changes.
        /// </summary>
        public object Clone()
        {
            var clone = (EntityBase)MemberwiseClone();

            clone.Fields = new Dictionary<string, object>(Fields, StringComparer.OrdinalIgnoreCase);
            clone.ChangedFields = new Dictionary<string, object>(ChangedFields, StringComparer.OrdinalIgnoreCase);
            clone.OriginalValues = new Dictionary<string, object>(OriginalValues, StringComparer.OrdinalIgnoreCase);
            clone.PropertyChanged = null;

            return clone;
        }

        /// <summary>
        /// The value of a field, converted to the type asked for.
        /// </summary>
        public T GetFieldValue<T>(GlobalState owner, ExecutionOptions executionOptions, EntityField field)
        {
            return DataUtility.ConvertTo<T>(owner, executionOptions, GetField(field));
        }
    }
}
