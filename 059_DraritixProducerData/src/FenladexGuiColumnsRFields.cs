/*
 * Describes the fenladex_gui_columns table to the Draritix data layer. It overrides the
 * EntityFieldCollection members that report table names, key fields, permissions, labels and audit
 * columns, and it exposes one property per column. Every key and column member reads through the
 * lazily created Current instance, so all callers see the values of that one object. Column
 * properties resolve by name through the base collection's indexer, and NaturalKeyField reuses the
 * code property.
 */
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data;

/// <summary>
/// Field metadata for the fenladex_gui_columns table, reached through the single shared Current
/// instance; the private constructor keeps callers from making others.
/// </summary>
public class FenladexGuiColumnsRFields : Draritix.Data.EntityFieldCollection
{
    /// <summary>
    /// Key field returned by PK; like _nk and _freeFields, its getter reads it from Current rather
    /// than from this.
    /// </summary>
    EntityField pk;
    private List<Draritix.Data.EntityField> _nk;
    private List<Draritix.Data.EntityField> _freeFields;
    /// <summary>
    /// Backing store for Current; it stays null until the first read of Current.
    /// </summary>
    private static FenladexGuiColumnsRFields current;

    /// <summary>
    /// Private, so instances can come only from the Current getter.
    /// </summary>
    private FenladexGuiColumnsRFields()
    {
    }

    public static FenladexGuiColumnsRFields Current
    {
        get
        {
            // The instance is created on first access, and each later read returns that same
            // object.
            if (current == null)
            {
                current = new FenladexGuiColumnsRFields();
            }

            return current;
        }
    }

    public override string ApplicationPrefix => "FENLADEX~GUI_~COL_~U_";
    public override bool CanInsert => true;
    public override bool CanUpdate => true;
    /// <summary>
    /// Reports inserts and updates as allowed but deletes as not allowed for this table.
    /// </summary>
    public override bool CanDelete => false;

    public override EntityField PK => Current.pk;

    /// <summary>
    /// The natural key is the code column, looked up through the code property on the shared
    /// instance.
    /// </summary>
    public override EntityField NaturalKeyField => Current.code;

    /// <summary>
    /// No column is declared for labels or icons.
    /// </summary>
    public override EntityField LabelField => null;
    public override EntityField IconField => null;

    public override List<Draritix.Data.EntityField> NK => Current._nk;

    public override List<Draritix.Data.EntityField> FreeFields => Current._freeFields;

    /// <summary>
    /// Each audit property and FreeColumnType return null, so the collection declares none of those
    /// columns.
    /// </summary>
    public override EntityField AuditDateCreated => null;
    public override EntityField AuditCreatedIn => null;
    public override EntityField AuditCreatedBy => null;
    public override EntityField AuditTransactionCreated => null;
    public override EntityField AuditSessionCreated => null;
    public override EntityField AuditDateLastUpdated => null;
    public override EntityField AuditLastUpdatedIn => null;
    public override EntityField AuditLastUpdatedBy => null;
    public override EntityField AuditTransactionLastUpdated => null;
    public override EntityField AuditSessionLastUpdated => null;
    public override EntityField AuditDateInterfaceCreated => null;
    public override EntityField AuditDateInterfaceLastUpdated => null;
    public override EntityField FreeColumnType => null;
    /// <summary>
    /// The prefix text is read from embedded string resources by a numeric key rather than held
    /// inline.
    /// </summary>
    public override string FreeColumnPrefix => Accessors.EmbeddedStringReader.ReadString(646601);
    public override EntityField AuditOrigSystemGroup => null;
    public override EntityField AuditOrigSystemReference => null;
    public override string TableName => "fenladex_gui_columns";
    public override string TableShortKey => "fenladex_gui_col";
    /// <summary>
    /// Name of the time-travel companion table that pairs with fenladex_gui_columns.
    /// </summary>
    public override string TimeTravelTableName => "r_fenladex_gui_columns";

    /// <summary>
    /// Backing field for DefaultSelectFields; within this class, only the protected setter writes
    /// it.
    /// </summary>
    private System.Collections.ObjectModel.ReadOnlyCollection<Draritix.Data.EntityField> defaultSelectFields;

    public override System.Collections.ObjectModel.ReadOnlyCollection<Draritix.Data.EntityField> DefaultSelectFields
    {
        get => defaultSelectFields;

        protected set => defaultSelectFields = value;
    }

    /// <summary>
    /// Documentation and Example text also come from embedded string resources, each under its own
    /// key.
    /// </summary>
    public override string Documentation => Accessors.EmbeddedStringReader.ReadString(646676);

    public override string Example => Accessors.EmbeddedStringReader.ReadString(646787);

    public override string LabelSingular => "Table column";
    public override string LabelPlural => "Table columns";

    #region Fields

    /// <summary>
    /// Each column property looks up its EntityField by column name through the indexer of the
    /// shared Current instance. In every accessor below, the key string matches the property name.
    /// </summary>
    public Draritix.Data.EntityField code
    {
        get
        {
            return Current["code"];
        }
    }

    public Draritix.Data.EntityField id
    {
        get
        {
            return Current["id"];
        }
    }

    public Draritix.Data.EntityField klm_data_type
    {
        get
        {
            return Current["klm_data_type"];
        }
    }

    public Draritix.Data.EntityField klm_definition
    {
        get
        {
            return Current["klm_definition"];
        }
    }

    public Draritix.Data.EntityField klm_display_control_name
    {
        get
        {
            return Current["klm_display_control_name"];
        }
    }

    public Draritix.Data.EntityField klm_display_control_options
    {
        get
        {
            return Current["klm_display_control_options"];
        }
    }

    public Draritix.Data.EntityField klm_display_length
    {
        get
        {
            return Current["klm_display_length"];
        }
    }

    public Draritix.Data.EntityField klm_display_order
    {
        get
        {
            return Current["klm_display_order"];
        }
    }

    public Draritix.Data.EntityField klm_example
    {
        get
        {
            return Current["klm_example"];
        }
    }

    public Draritix.Data.EntityField klm_label_full
    {
        get
        {
            return Current["klm_label_full"];
        }
    }

    public Draritix.Data.EntityField klm_label_user
    {
        get
        {
            return Current["klm_label_user"];
        }
    }

    public Draritix.Data.EntityField klm_max_length
    {
        get
        {
            return Current["klm_max_length"];
        }
    }

    public Draritix.Data.EntityField klm_name
    {
        get
        {
            return Current["klm_name"];
        }
    }

    /// <summary>
    /// klm_nk_flag and klm_nullable are plain column lookups, and no other member of this class
    /// reads them.
    /// </summary>
    public Draritix.Data.EntityField klm_nk_flag
    {
        get
        {
            return Current["klm_nk_flag"];
        }
    }

    public Draritix.Data.EntityField klm_nullable
    {
        get
        {
            return Current["klm_nullable"];
        }
    }

    public Draritix.Data.EntityField klm_precision
    {
        get
        {
            return Current["klm_precision"];
        }
    }

    public Draritix.Data.EntityField klm_scale
    {
        get
        {
            return Current["klm_scale"];
        }
    }

    public Draritix.Data.EntityField klm_sql_spec
    {
        get
        {
            return Current["klm_sql_spec"];
        }
    }

    /// <summary>
    /// Besides code and id, tbl_name is the only column here without the klm_ prefix.
    /// </summary>
    public Draritix.Data.EntityField tbl_name
    {
        get
        {
            return Current["tbl_name"];
        }
    }

    #endregion Fields
}
