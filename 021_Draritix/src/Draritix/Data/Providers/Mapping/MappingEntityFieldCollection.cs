/*
 * Wraps another entity field collection and presents it under a different full table name and
 * time-travel table name. The constructor copies the wrapped collection's fields into this one
 * through the base Add. Nearly every other member forwards to the wrapped collection: key fields,
 * label, free and audit columns, insert/update/delete flags, documentation and labels. The
 * time-travel name, default select fields and table short key have setters that discard whatever
 * is assigned.
 */
using Draritix.Data.Providers.Expressions;
using Draritix.Basics;

namespace Draritix.Data.Providers.Mapping;

public partial class MappingEntityFieldCollection : EntityFieldCollection
{
    /// <summary>
    /// The wrapped collection that nearly every override reads from; it is assigned once in the
    /// constructor through the private setter.
    /// </summary>
    private EntityFieldCollection wrappedEntityFieldCollection;
    /// <summary>
    /// The constructor's table name, which replaces the wrapped collection's FullQualifiedName
    /// whenever it is non-empty.
    /// </summary>
    private string _fullQualifiedTableName;
    private string _fullQualifiedTimeTravelName;

    public MappingEntityFieldCollection
    (GlobalState owner,
        ExecutionOptions executionOptions,
        EntityFieldCollection wrappedEntityFieldCollection,
        string fullQualifiedTableName,
        string timeTravelTableFullQualifiedName)
    {
        // These asserts state the preconditions: a non-null wrapped collection and two non-empty
        // names. The empty-name fallbacks in the getters below are reached only if a failed
        // assertion does not stop construction.
        System.Diagnostics.Trace.Assert((object)wrappedEntityFieldCollection != null, "Wrapped entity field collection cannot be null!");
        System.Diagnostics.Trace.Assert(!string.IsNullOrEmpty(fullQualifiedTableName), "Table name cannot be null!");
        System.Diagnostics.Trace.Assert(!string.IsNullOrEmpty(timeTravelTableFullQualifiedName), "Time travel table name cannot be null!");

        // Stored before the loop, so the wrapped reference is already set while the fields are
        // copied.
        WrappedEntityFieldCollection = wrappedEntityFieldCollection;
        _fullQualifiedTableName = fullQualifiedTableName;
        _fullQualifiedTimeTravelName = timeTravelTableFullQualifiedName;

        // Copies each key/value pair once, as a snapshot taken at construction. Fields added to
        // the wrapped collection later do not show up here, though forwarded properties such as
        // LabelField still reflect its current state.
        foreach (var be in wrappedEntityFieldCollection)
        {
            // owner and executionOptions are used only for these Add calls and are not kept by
            // this class.
            base.Add(owner, executionOptions, be.Key, be.Value);
        }
    }

    public EntityFieldCollection WrappedEntityFieldCollection
    {
        get => wrappedEntityFieldCollection;
        private set => wrappedEntityFieldCollection = value;
    }

    public override string FullQualifiedName
    {
        get
        {
            // With "sales.orders" passed to the constructor, that string is returned. With an
            // empty name, the wrapped collection's own FullQualifiedName is used.
            if (string.IsNullOrEmpty(_fullQualifiedTableName))
            {
                return WrappedEntityFieldCollection.FullQualifiedName;
            }

            return _fullQualifiedTableName;
        }
    }

    public override string FullQualifiedTimeTravelName
    {
        get 
        {
            // Same fallback rule as FullQualifiedName, applied to the time-travel table name.
            if (string.IsNullOrEmpty(_fullQualifiedTimeTravelName))
            {
                return WrappedEntityFieldCollection.FullQualifiedTimeTravelName;
            }

            return _fullQualifiedTimeTravelName;
        }

        // Ignoring the value means an assignment here cannot change what the getter reports, which
        // comes only from the constructor argument or the wrapped collection.
        protected set
        {
            // Do nothing.
        }
    }

    public override DatabaseColumn GetPrimaryKeyField
    (GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Resolved by the wrapped collection rather than looked up among the fields copied into
        // this instance.
        return WrappedEntityFieldCollection.GetPrimaryKeyField(owner, executionOptions);
    }

    public override DatabaseColumn GetNaturalKeyField
    (GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return WrappedEntityFieldCollection.GetNaturalKeyField(owner, executionOptions);
    }

    public override DatabaseColumn LabelField
    {
        get
        {
            return WrappedEntityFieldCollection.LabelField;
        }
    }

    public override DatabaseColumnList GetNaturalKeyFields
    (GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return WrappedEntityFieldCollection.GetNaturalKeyFields(owner, executionOptions);
    }

    public override DatabaseColumnList FreeFields
    {
        get
        {
            return WrappedEntityFieldCollection.FreeFields;
        }
    }

    public override string ApplicationPrefix
    {
        get
        {
            return WrappedEntityFieldCollection.ApplicationPrefix;
        }
    }

    /// <summary>
    /// Every audit column property from here down to AuditOrigSystemReference returns the wrapped
    /// collection's column unchanged.
    /// </summary>
    public override DatabaseColumn AuditDateCreated
    {
        get
        {
            return WrappedEntityFieldCollection.AuditDateCreated;
        }
    }

    public override DatabaseColumn AuditCreatedIn
    {
        get
        {
            return WrappedEntityFieldCollection.AuditCreatedIn;
        }
    }

    public override DatabaseColumn AuditCreatedBy
    {
        get
        {
            return WrappedEntityFieldCollection.AuditCreatedBy;
        }
    }

    public override DatabaseColumn AuditTransactionCreated
    {
        get
        {
            return WrappedEntityFieldCollection.AuditTransactionCreated;
        }
    }

    public override DatabaseColumn AuditSessionCreated
    {
        get
        {
            return WrappedEntityFieldCollection.AuditSessionCreated;
        }
    }

    public override DatabaseColumn AuditDateLastUpdated
    {
        get
        {
            return WrappedEntityFieldCollection.AuditDateLastUpdated;
        }
    }

    public override DatabaseColumn AuditLastUpdatedIn
    {
        get
        {
            return WrappedEntityFieldCollection.AuditLastUpdatedIn;
        }
    }

    public override DatabaseColumn AuditLastUpdatedBy
    {
        get
        {
            return WrappedEntityFieldCollection.AuditLastUpdatedBy;
        }
    }

    public override DatabaseColumn AuditTransactionLastUpdated
    {
        get
        {
            return WrappedEntityFieldCollection.AuditTransactionLastUpdated;
        }
    }

    public override DatabaseColumn AuditSessionLastUpdated
    {
        get
        {
            return WrappedEntityFieldCollection.AuditSessionLastUpdated;
        }
    }

    public override DatabaseColumn AuditDateInterfaceCreated
    {
        get
        {
            return WrappedEntityFieldCollection.AuditDateInterfaceCreated;
        }
    }

    public override DatabaseColumn AuditDateInterfaceLastUpdated
    {
        get
        {
            return WrappedEntityFieldCollection.AuditDateInterfaceLastUpdated;
        }
    }

    public override DatabaseColumn AuditOrigSystemGroup
    {
        get
        {
            return WrappedEntityFieldCollection.AuditOrigSystemGroup;
        }
    }

    public override DatabaseColumn AuditOrigSystemReference
    {
        get
        {
            return WrappedEntityFieldCollection.AuditOrigSystemReference;
        }
    }

    public override DatabaseColumn FreeColumnType
    {
        get
        {
            return WrappedEntityFieldCollection.FreeColumnType;
        }
    }

    public override string FreeColumnPrefix
    {
        get
        {
            return WrappedEntityFieldCollection.FreeColumnPrefix;
        }
    }

    /// <summary>
    /// The insert, update and delete flags are taken from the wrapped collection, so this
    /// collection adds no permissions and removes none.
    /// </summary>
    public override bool CanInsert
    {
        get
        {
            return WrappedEntityFieldCollection.CanInsert;
        }
    }

    public override bool CanUpdate
    {
        get
        {
            return WrappedEntityFieldCollection.CanUpdate;
        }
    }

    public override bool CanDelete
    {
        get
        {
            return WrappedEntityFieldCollection.CanDelete;
        }
    }

    public override string Documentation
    {
        get
        {
            return WrappedEntityFieldCollection.Documentation;
        }
    }

    public override string Example
    {
        get
        {
            return WrappedEntityFieldCollection.Example;
        }
    }

    public override string LabelSingular
    {
        get
        {
            return WrappedEntityFieldCollection.LabelSingular;
        }
    }

    public override string LabelPlural
    {
        get
        {
            return WrappedEntityFieldCollection.LabelPlural;
        }
    }

    public override System.Collections.ObjectModel.ReadOnlyCollection<DatabaseColumn> DefaultSelectFields
    {
        get
        {
            // Returns the wrapped collection's read-only list directly, so it reflects the wrapped
            // collection rather than this instance's copied fields.
            return WrappedEntityFieldCollection.DefaultSelectFields;
        }

        // Assignments are discarded, so this property can only change through the wrapped
        // collection.
        protected set
        {
            // Do nothing.
        }
    }

    public override DatabaseColumn IconField
    {
        get
        {
            return WrappedEntityFieldCollection.IconField;
        }
    }

    public override string TableShortKey
    {
        get
        {
            return WrappedEntityFieldCollection.TableShortKey;
        }

        // Like the other no-op setters, this keeps TableShortKey tied to the wrapped collection's
        // value.
        protected set
        {
            // Do nothing.
        }
    }
}
