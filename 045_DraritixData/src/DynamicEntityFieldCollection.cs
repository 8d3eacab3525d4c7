using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Entity fields built at run time, from database columns or from the fields of an object definition, instead of
/// from a class generated for one table. There are no free columns; insert, update and delete are allowed.
/// </summary>
public class DynamicEntityFieldCollection : EntityFieldCollection
{
    private string primaryKeyFieldName;
    private readonly List<string> naturalKeyFieldNames = new List<string>();
    private ReadOnlyCollection<EntityField> defaultSelectFields;

    /// <summary>
    /// An empty collection, as <see cref="EntityFieldCollection.Clone"/> makes.
    /// </summary>
    public DynamicEntityFieldCollection()
        : this(0)
    {
    }

    /// <summary>
    /// An empty collection for a number of fields.
    /// </summary>
    public DynamicEntityFieldCollection(int capacity)
    {
        defaultSelectFields = new ReadOnlyCollection<EntityField>(new List<EntityField>(capacity));
    }

    /// <summary>
    /// An empty collection of a table.
    /// </summary>
    public DynamicEntityFieldCollection(string tableName)
        : this(0)
    {
        TableName = tableName;
    }

    /// <summary>
    /// An empty collection of a table.
    /// </summary>
    public DynamicEntityFieldCollection(GlobalState owner, ExecutionOptions executionOptions, string tableName)
        : this(tableName)
    {
    }

    /// <summary>
    /// The fields of a table named by their names.
    /// </summary>
    /// <param name="tableName">Name of the table.</param>
    /// <param name="primaryKeyFieldName">Name of the surrogate primary key.</param>
    /// <param name="defaultSelectFieldNames">Names of the fields selected by default; null for none.</param>
    /// <param name="tableShortKey">Short key of the table.</param>
    /// <param name="timeTravelTableName">Name of the time travel table.</param>
    public DynamicEntityFieldCollection(string tableName, string primaryKeyFieldName, IEnumerable<string> defaultSelectFieldNames, string tableShortKey, string timeTravelTableName)
        : this(tableName)
    {
        this.primaryKeyFieldName = primaryKeyFieldName;
        TableShortKey = tableShortKey;
        TimeTravelTableName = timeTravelTableName;

        if (!string.IsNullOrEmpty(primaryKeyFieldName) && !ContainsKey(primaryKeyFieldName))
        {
            this[primaryKeyFieldName] = new EntityField(primaryKeyFieldName);
        }

        if (defaultSelectFieldNames != null)
        {
            var names = defaultSelectFieldNames.ToList();

            foreach (string name in names.Where(n => !ContainsKey(n)))
            {
                this[name] = new EntityField(name);
            }

            SetDefaultSelectFields(names);
        }
    }

    /// <summary>
    /// The fields of a table from its database columns, which are all selected by default.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="tableName">Full qualified name of the table.</param>
    /// <param name="columns">Columns.</param>
    /// <param name="primaryKeyFieldName">Name of the column of the surrogate primary key; null when there is none.</param>
    /// <param name="partitionCode">Partition of the table the fields are of; null when not of one partition.</param>
    public DynamicEntityFieldCollection(GlobalState owner, ExecutionOptions executionOptions, string tableName, IEnumerable<DatabaseColumn> columns, string primaryKeyFieldName = null, string partitionCode = null)
        : this(tableName)
    {
        this.primaryKeyFieldName = primaryKeyFieldName;
        PartitionCode = partitionCode;

        AddColumns(owner, executionOptions, columns);
    }

    /// <summary>
    /// The fields of the object of an object definition.
    /// </summary>
    public DynamicEntityFieldCollection(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition)
        : this(objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep))
    {
        if (objectDefinition == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendec001", "Object definition missing.");
        }

        primaryKeyFieldName = objectDefinition.PrimaryKeyField;

        if (objectDefinition.CompositePrimaryKeyFields != null)
        {
            naturalKeyFieldNames.AddRange(objectDefinition.CompositePrimaryKeyFields);
        }

        AddColumns(owner, executionOptions, objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep));
    }

    private void AddColumns(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<DatabaseColumn> columns)
    {
        if (columns == null)
        {
            return;
        }

        foreach (DatabaseColumn column in columns)
        {
            Add(owner, executionOptions, column);
        }

        defaultSelectFields = new ReadOnlyCollection<EntityField>(Values.ToList());
    }

    /// <summary>
    /// Partition of the table the fields are of; null when not of one partition.
    /// </summary>
    public string PartitionCode { get; }

    /// <inheritdoc/>
    public override EntityField PK => !string.IsNullOrEmpty(primaryKeyFieldName) ? GetField(primaryKeyFieldName) : null;

    /// <inheritdoc/>
    public override EntityField NaturalKeyField => NK.FirstOrDefault();

    /// <inheritdoc/>
    public override EntityField LabelField => null;

    /// <inheritdoc/>
    public override List<EntityField> NK => naturalKeyFieldNames.Select(GetField).Where(f => f != null).ToList();

    /// <inheritdoc/>
    public override List<EntityField> FreeFields => new List<EntityField>();

    /// <inheritdoc/>
    public override EntityField AuditDateCreated => GetField(CustomerServiceUtility.DATE_CREATED_COLUMN);

    /// <inheritdoc/>
    public override EntityField AuditCreatedIn => GetField(CustomerServiceUtility.CREATED_AT_COLUMN);

    /// <inheritdoc/>
    public override EntityField AuditCreatedBy => GetField(CustomerServiceUtility.CREATED_BY_COLUMN);

    /// <inheritdoc/>
    public override EntityField AuditTransactionCreated => null;

    /// <inheritdoc/>
    public override EntityField AuditSessionCreated => GetField(CustomerServiceUtility.SESSION_CREATED_COLUMN);

    /// <inheritdoc/>
    public override EntityField AuditDateLastUpdated => GetField(CustomerServiceUtility.DATE_MODIFIED_COLUMN);

    /// <inheritdoc/>
    public override EntityField AuditLastUpdatedIn => GetField(CustomerServiceUtility.MODIFIED_AT_COLUMN);

    /// <inheritdoc/>
    public override EntityField AuditLastUpdatedBy => GetField(CustomerServiceUtility.MODIFIED_BY_COLUMN);

    /// <inheritdoc/>
    public override EntityField AuditTransactionLastUpdated => null;

    /// <inheritdoc/>
    public override EntityField AuditSessionLastUpdated => GetField(CustomerServiceUtility.SESSION_MODIFIED_COLUMN);

    /// <inheritdoc/>
    public override EntityField AuditDateInterfaceCreated => null;

    /// <inheritdoc/>
    public override EntityField AuditDateInterfaceLastUpdated => null;

    /// <inheritdoc/>
    public override EntityField AuditOrigSystemGroup => GetField(CustomerServiceUtility.ORIG_SYSTEM_GROUP);

    /// <inheritdoc/>
    public override EntityField AuditOrigSystemReference => GetField(CustomerServiceUtility.ORIG_SYSTEM_REFERENCE);

    /// <inheritdoc/>
    public override EntityField FreeColumnType => null;

    /// <inheritdoc/>
    public override string FreeColumnPrefix => null;

    /// <inheritdoc/>
    public override bool CanInsert => true;

    /// <inheritdoc/>
    public override bool CanUpdate => true;

    /// <inheritdoc/>
    public override bool CanDelete => true;

    /// <inheritdoc/>
    public override string Documentation => null;

    /// <inheritdoc/>
    public override string ApplicationPrefix => null;

    /// <inheritdoc/>
    public override string Example => null;

    /// <inheritdoc/>
    public override string LabelSingular => TableName;

    /// <inheritdoc/>
    public override string LabelPlural => TableName;

    /// <inheritdoc/>
    public override ReadOnlyCollection<EntityField> DefaultSelectFields
    {
        get => defaultSelectFields;
        protected set => defaultSelectFields = value;
    }

    /// <summary>
    /// A copy with the same name, keys, columns and fields, which can be renamed without changing this collection
    /// (the Exact Online provider corrects a copy's name).
    /// </summary>
    public DynamicEntityFieldCollection Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
        var result = new DynamicEntityFieldCollection(owner, executionOptions, TableName, GetDatabaseColumnList(), primaryKeyFieldName, PartitionCode)
        {
            TableShortKey = TableShortKey,
            TimeTravelTableName = TimeTravelTableName,
            defaultSelectFields = defaultSelectFields,
        };

        result.naturalKeyFieldNames.AddRange(naturalKeyFieldNames);

        foreach (var field in this)
        {
            result[field.Key] = field.Value;
        }

        return result;
    }

    /// <summary>
    /// Sets the full qualified name of the entity, which is its table name.
    /// </summary>
    public void SetFullQualifiedName(string fullQualifiedName)
    {
        TableName = fullQualifiedName;
    }

    /// <inheritdoc/>
    public override string ToString()
    {
        return $"{TableName} ({Count:N0} fields)";
    }
}
