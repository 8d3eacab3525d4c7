using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// List of entity fields/columns (SQL-92).
    /// </summary>
    public abstract class EntityFieldCollection : Dictionary<string, EntityField>, ICloneable
    {
        /// <summary>
        /// The fields stand under their names, which compare as column names: the providers look a field up by the
        /// name a statement gives it.
        /// </summary>
        protected EntityFieldCollection()
            : base(SqlUtility.ColumnNameComparer)
        {
        }

        /// <summary>
        /// Surrogate primary key field.
        /// </summary>
        public abstract EntityField PK { get; }

        /// <summary>
        /// Natural key field.
        /// </summary>
        public abstract EntityField NaturalKeyField { get; }

        /// <summary>
        /// Optional identification / naming field.
        /// </summary>
        public abstract EntityField LabelField { get; }

        /// <summary>
        /// Icon field (if available, else null).
        /// </summary>
        public virtual EntityField IconField { get { return null; } }

        /// <summary>
        /// Natural key fields.
        /// </summary>
        public abstract List<EntityField> NK { get; }

        /// <summary>
        /// Free fields.
        /// </summary>
        public abstract List<EntityField> FreeFields { get; }

        /// <summary>
        /// Audit date created field.
        /// </summary>
        public abstract EntityField AuditDateCreated { get; }

        /// <summary>
        /// Audit created in field.
        /// </summary>
        public abstract EntityField AuditCreatedIn { get; }

        /// <summary>
        /// Audit created by field.
        /// </summary>
        public abstract EntityField AuditCreatedBy { get; }

        /// <summary>
        /// Audit transaction created field.
        /// </summary>
        public abstract EntityField AuditTransactionCreated { get; }

        /// <summary>
        /// Audit session created field.
        /// </summary>
        public abstract EntityField AuditSessionCreated { get; }

        /// <summary>
        /// Audit date last updated field.
        /// </summary>
        public abstract EntityField AuditDateLastUpdated { get; }

        /// <summary>
        /// Audit last updated in field.
        /// </summary>
        public abstract EntityField AuditLastUpdatedIn { get; }

        /// <summary>
        /// Audit last updated by field.
        /// </summary>
        public abstract EntityField AuditLastUpdatedBy { get; }

        /// <summary>
        /// Audit transaction last updated field.
        /// </summary>
        public abstract EntityField AuditTransactionLastUpdated { get; }

        /// <summary>
        /// Audit session last updated field.
        /// </summary>
        public abstract EntityField AuditSessionLastUpdated { get; }

        /// <summary>
        /// Audit date interface created field.
        /// </summary>
        public abstract EntityField AuditDateInterfaceCreated { get; }

        /// <summary>
        /// Audit date interface last updated field.
        /// </summary>
        public abstract EntityField AuditDateInterfaceLastUpdated { get; }

        /// <summary>
        /// Audit original system group field.
        /// </summary>
        public abstract EntityField AuditOrigSystemGroup { get; }

        /// <summary>
        /// Audit original system reference field.
        /// </summary>
        public abstract EntityField AuditOrigSystemReference { get; }

        /// <summary>
        /// Type of 'Free' columns.
        /// </summary>
        public abstract EntityField FreeColumnType { get; }

        /// <summary>
        /// Prefix for 'Free' columns.
        /// </summary>
        public abstract string FreeColumnPrefix { get; }

        /// <summary>
        /// The bits of the CRUD operations that the fields of an entity permit.
        /// </summary>
        public const int EntityCrudOperationsInsert = 1;
        public const int EntityCrudOperationsUpdate = 2;
        public const int EntityCrudOperationsDelete = 4;

        /// <summary>
        /// Flag indicating whether you can INSERT new records.
        /// </summary>
        public abstract bool CanInsert { get; }

        /// <summary>
        /// Flag indicating whether you can UPDATE records.
        /// </summary>
        public abstract bool CanUpdate { get; }

        /// <summary>
        /// Flag indicating whether you can DELETE records.
        /// </summary>
        public abstract bool CanDelete { get; }

        /// <summary>
        /// Documentation.
        /// </summary>
        public abstract string Documentation { get; }

        /// <summary>
        /// Application prefix.
        /// </summary>
        public abstract string ApplicationPrefix { get; }

        /// <summary>
        /// Example metadata.
        /// </summary>
        public abstract string Example { get; }

        /// <summary>
        /// Label in singular form such as "Job".
        /// </summary>
        public abstract string LabelSingular { get; }

        /// <summary>
        /// Label in plural form such as "Jobs".
        /// </summary>
        public abstract string LabelPlural { get; }

        /// <summary>
        /// Name of the entity.
        /// </summary>
        public virtual string TableName { get; protected set; }

        /// <summary>
        /// Short table key in lower-case.
        /// </summary>
        public virtual string TableShortKey { get; protected set; }

        /// <summary>
        /// Name of the time travel entity.
        /// </summary>
        public virtual string TimeTravelTableName { get; protected set; }

        /// <summary>
        /// Gets field type for provided field name.
        /// </summary>
        /// <param name="fieldName">Name of field (case insensitive).</param>
        /// <returns>Field type.</returns>
        public string GetFieldType(string fieldName)
        {
            // Unknown names give a placeholder field instead of null, so the null branch below
            // only runs if that placeholder is null.
            var field = GetField(fieldName, true);
            if (field == null)
            {
                return null;
            }

            return field.FieldType;
        }

        /// <summary>
        /// Gets entity field for provided field name. If not found then null is returned.
        /// </summary>
        /// <param name="fieldName">Name of field (case insensitive).</param>
        /// <returns>Entity field.</returns>
        public EntityField GetField(string fieldName)
        {
            return GetField(fieldName, false);
        }

        /// <summary>
        /// Gets entity field for provided field name. If not found
        /// and createIfNotFound is true, then a new mock entity field
        /// is created with the requested field name.
        /// </summary>
        /// <param name="fieldName">Name of field (case insensitive).</param>
        /// <param name="createIfNotFound">Create if not found flag.</param>
        /// <returns>Entity field.</returns>
        public EntityField GetField(string fieldName, bool createIfNotFound)
        {
            EntityField result;

            // Lookup uses the dictionary's key comparer, so matching is case insensitive only if a
            // derived class passes such a comparer.
            if (!TryGetValue(fieldName, out result))
            {
                if (createIfNotFound)
                {
                    // The placeholder is not added to the collection, so repeated calls create new
                    // instances and the dictionary stays unchanged.
                    result = new EntityField(fieldName);
                }
            }

            return result;
        }

        /// <summary>
        /// Default fields to select in queries which do not explicitly select
        /// specific fields.
        /// </summary>
        public abstract ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get;
            protected set;
        }

        /// <summary>
        /// Sets the default fields to fetch when no specific list.
        /// </summary>
        /// <remarks>
        /// This method should be called by the entities during initialization.
        /// </remarks>
        protected void SetDefaultSelectFields(List<string> defaultFetchFieldList)
        {
            // Missing columns fail the assertion but are skipped in release builds, so the result
            // may be shorter than the requested list, and keeps its order.
            var fieldList = new List<EntityField>();

            foreach (string columnName in defaultFetchFieldList)
            {
                var field = GetField(columnName);
                System.Diagnostics.Trace.Assert(field != null, $"Column '{columnName}' not found in table '{TableName}' while determining default select fields.");

                if (field != null)
                {
                    fieldList.Add(field);
                }
            }

            // Exposed read-only so callers cannot change the shared default list.
            DefaultSelectFields = fieldList.AsReadOnly();
        }

        /// <summary>
        /// Clones the fields.
        /// </summary>
        /// <returns>Cloned version of current instance.</returns>
        public EntityFieldCollection Clone()
        {
            // Creates a fresh instance of the concrete type through its public parameterless
            // constructor instead of copying entries, so fields added or changed at run time are
            // not carried over. A derived class without such a constructor makes this throw.
            return (EntityFieldCollection)Activator.CreateInstance(GetType());
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        #region Database columns

        /// <summary>
        /// The columns of the entity, for the collections that are built from database columns; each also stands
        /// as an entity field under its name.
        /// </summary>
        private readonly DatabaseColumnList databaseColumns = new DatabaseColumnList(0);

        /// <summary>
        /// Adds a database column, which also becomes the entity field of its name.
        /// </summary>
        /// <returns>The column added.</returns>
        public DatabaseColumn Add(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn column)
        {
            if (column == null || string.IsNullOrEmpty(column.Name))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenefc001", "Database column or its name missing.");
            }

            databaseColumns.RemoveAll(c => SqlUtility.ColumnNameComparer.Equals(c.Name, column.Name));
            databaseColumns.Add(column);

            this[column.Name] = new EntityField(column.Position, column.Name, column.DotnetDataType, column.DatabaseDataType, column.MaximumLengthCharacters ?? 0, column.FetchByDefault, column.Documentation, column.Example, column.DisplayControl, column.Precision, column.Scale, column.LabelSingular, column.LabelPlural, column.LabelSingularPrefix, column.LabelPluralPrefix, column.NullableDefaulted) { Column = column };

            return column;
        }

        /// <summary>
        /// Whether a database column of the name is present; names compare as column names.
        /// </summary>
        public bool ContainsField(GlobalState owner, ExecutionOptions executionOptions, string name)
        {
            return TryGetField(owner, executionOptions, name, out _);
        }

        /// <summary>
        /// The database column of the name; names compare as column names.
        /// </summary>
        public bool TryGetField(GlobalState owner, ExecutionOptions executionOptions, string name, out DatabaseColumn column)
        {
            column = databaseColumns.FirstOrDefault(c => SqlUtility.ColumnNameComparer.Equals(c.Name, name) || SqlUtility.ColumnNameComparer.Equals(c.NameWithSourceAlias, name));

            return column != null;
        }

        /// <summary>
        /// The database column of the name; null when there is none. Names compare as column names.
        /// </summary>
        public DatabaseColumn GetField(GlobalState owner, ExecutionOptions executionOptions, string name)
        {
            return TryGetField(owner, executionOptions, name, out var column) ? column : null;
        }

        /// <summary>
        /// The database column of the surrogate primary key; null when there is none.
        /// </summary>
        public virtual DatabaseColumn GetPrimaryKeyField(GlobalState owner, ExecutionOptions executionOptions)
        {
            return PK != null && TryGetField(owner, executionOptions, PK.FieldName, out var column) ? column : null;
        }

        /// <summary>
        /// The database columns of the natural key.
        /// </summary>
        public virtual List<DatabaseColumn> GetNaturalKeyFields(GlobalState owner, ExecutionOptions executionOptions)
        {
            var result = new List<DatabaseColumn>();

            foreach (EntityField field in NK ?? new List<EntityField>())
            {
                if (field != null && TryGetField(owner, executionOptions, field.FieldName, out var column))
                {
                    result.Add(column);
                }
            }

            return result;
        }

        /// <summary>
        /// The database columns, in the order they were added.
        /// </summary>
        public DatabaseColumnList GetDatabaseColumnList()
        {
            return new DatabaseColumnList(databaseColumns);
        }

        /// <summary>
        /// The full qualified name of the entity.
        /// </summary>
        public virtual string GetFullQualifiedName(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TableName;
        }

        /// <summary>
        /// Full qualified name of the entity, as <see cref="GetFullQualifiedName"/>.
        /// </summary>
        public string FullQualifiedName => GetFullQualifiedName(null, null);

        /// <summary>
        /// Full qualified name of the time travel entity.
        /// </summary>
        public string FullQualifiedTimeTravelName => TimeTravelTableName;

        /// <summary>
        /// The primary key fields: the surrogate primary key.
        /// </summary>
        public virtual List<EntityField> PkFields => new List<EntityField> { PK };

        /// <summary>
        /// The name of the entity, as the functions (privileges) of its screens name it: its table name in lower case.
        /// </summary>
        public virtual string Name => TableName?.ToLowerInvariant();

        #endregion

        /// <summary>
        /// The database column of the natural key when it is a single one; null when it spans several columns or there is none.
        /// </summary>
        public virtual DatabaseColumn GetNaturalKeyField(GlobalState owner, ExecutionOptions executionOptions)
        {
            var naturalKeyFields = GetNaturalKeyFields(owner, executionOptions);

            return naturalKeyFields.Count == 1 ? naturalKeyFields[0] : null;
        }
    }
}
