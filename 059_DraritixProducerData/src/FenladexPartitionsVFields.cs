/*
 * Describes the FenladexPartitionsV table to the shared EntityFieldCollection base: its table
 * names, labels, insert/update/delete flags, key and label columns, audit columns and one accessor
 * per column. One lazily created instance is handed out through Current, and nearly every instance
 * property reads from that instance rather than from this. Text values and flags are fetched on
 * every read from EmbeddedStringReader and EmbeddedDataReader by numeric key, so nothing is cached
 * here. Column accessors look up an EntityField by name through the inherited indexer, and most
 * base-class hooks such as NaturalKeyField, LabelField and the audit fields are answered by
 * returning one of those column accessors.
 */
using System;

using Accessors;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using Draritix.Data;
using Draritix.Configuration;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Velden voor tabel FenladexPartitionsV.
    /// </summary>
    public class FenladexPartitionsVFields : EntityFieldCollection
    {
        /// <summary>
        /// Primary key field returned by PK; it is read from the shared instance, so only that
        /// instance's value counts.
        /// </summary>
        EntityField pk;
        /// <summary>
        /// Natural key fields returned by NK, again taken from the shared instance.
        /// </summary>
        List<EntityField> _nk;
        /// <summary>
        /// Free fields returned by FreeFields, read from the shared instance like the other key
        /// collections.
        /// </summary>
        List<EntityField> _freeFields;

        /// <summary>
        /// The single shared instance behind Current; it stays null until Current is read for the
        /// first time.
        /// </summary>
        static FenladexPartitionsVFields current;

        /// <summary>
        /// Backing store for DefaultSelectFields, read from this object directly, unlike the key
        /// fields, which go through Current.
        /// </summary>
        ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Private so that, outside this class, an instance can only be obtained through Current.
        /// </summary>
        FenladexPartitionsVFields() : base()
        {

        }

        /// <summary>
        /// Geeft alleenstaande instantie van velden voor gebruik geheel aan de hand van aanroep.
        /// </summary>
        public static FenladexPartitionsVFields Current
        {
            get
            {
                // Creates the instance on the first read; every later read returns that same
                // object, so state set on it is seen by all callers.
                if (current == null)
                {
                    current = new FenladexPartitionsVFields();
                }

                return current;
            }
        }

        /// <summary>
        /// Prefix wat veelvuldig gebruikt wordt bij aanroep van velden die gebruik maken van opties en sequenties.
        /// </summary>
        public override String ApplicationPrefix
        {
            get
            {
                // The prefix is read from embedded strings on each access rather than stored in a
                // field.
                return EmbeddedStringReader.ReadString(577571);
            }
        }

        public override Boolean CanInsert
        { 
            get
            {
                // Insert is allowed when the embedded integer is nonzero; for example a stored 0
                // gives false and a stored 1 or -1 gives true.
                return EmbeddedDataReader.ReadInt32(121152) != 0;
            }
        }

        public override bool CanUpdate
        {
            get
            {
                // Same nonzero rule as CanInsert, using its own embedded key.
                return EmbeddedDataReader.ReadInt32(121156) != 0;
            }
        }

        public override bool CanDelete
        {
            get
            {
                // Same nonzero rule as CanInsert, using its own embedded key.
                return EmbeddedDataReader.ReadInt32(121160) != 0;
            }
        }

        public override EntityField PK
        {
            get
            {

                // Returns the key field of the shared instance, so the result is the same
                // whichever instance is asked.
                return Current.pk;
            }
        }

        public override EntityField NaturalKeyField
        {
            get
            {
                // The natural key is exposed as a single column through the PartitionNaturalKey
                // accessor, while NK returns the separate list held in _nk.
                return Current.PartitionNaturalKey;
            }
        }

        public override EntityField LabelField
        {
            get
            {
                // The ptn_label column is the one used to show a record's label.
                return Current.ptn_label;
            }
        }

        public override EntityField IconField
        {
            get
            {
                // The table has no icon column, so callers of IconField get null and must handle
                // it.
                return null;
            }
        }
        public override List<EntityField> NK
        {
            get
            {
                // Returns the shared list itself, so changes a caller makes to it are seen by
                // every user of this collection.
                return Current._nk;
            }
        }

        public override List<EntityField> FreeFields
        {
            get
            {
                // Like NK, this hands out the shared list rather than a copy.
                return Current._freeFields;
            }
        }

        public override EntityField AuditDateCreated
        {
            get
            {
                // The audit hooks below each map a base-class audit role to the matching ptn_
                // column accessor, so renaming a column means changing both the accessor's
                // embedded name and, when it is audited, the hook that returns it.
                return Current.ptn_date_created;
            }
        }

        public override EntityField AuditCreatedIn
        {
            get
            {
                return Current.ptn_created_in;
            }
        }

        public override EntityField AuditCreatedBy
        {
            get
            {
                return Current.ptn_created_by;
            }
        }

        public override EntityField AuditTransactionCreated
        {
            get
            {
                return Current.ptn_transaction_created;
            }
        }

        public override EntityField AuditSessionCreated
        {
            get
            {
                return Current.ptn_session_created;
            }
        }

        public override EntityField AuditDateLastUpdated
        {
            get
            {
                return Current.ptn_date_last_updated;
            }
        }

        public override EntityField AuditLastUpdatedIn
        {
            get
            {
                // Maps the base-class last-updated-in role to the ptn_updated_in column.
                return Current.ptn_updated_in;
            }
        }

        public override EntityField AuditLastUpdatedBy
        {
            get
            {
                return Current.ptn_updated_by;
            }
        }

        public override EntityField AuditTransactionLastUpdated
        {
            get
            {
                return Current.ptn_transaction_updated;
            }
        }

        public override EntityField AuditSessionLastUpdated
        {
            get
            {
                return Current.ptn_session_updated;
            }
        }

        public override EntityField AuditDateInterfaceCreated
        {
            get
            {
                return Current.ptn_date_intrf_created;
            }
        }

        public override EntityField AuditDateInterfaceLastUpdated
        {
            get
            {
                // Interface creation and update dates have their own columns, separate from the
                // ordinary audit dates.
                return Current.ptn_date_intrf_last_updated;
            }
        }

        public override EntityField FreeColumnType
        {
            get
            {
                // The column whose value marks the type of the free columns, given as an accessor
                // like the audit fields.
                return Current.ptn_column_type;
            }
        }

        public override string FreeColumnPrefix
        {
            get
            {
                // The name prefix shared by the free columns, read from embedded strings on every
                // access.
                return EmbeddedStringReader.ReadString(688798);
            }
        }

        public override EntityField AuditOrigSystemGroup
        {
            get
            {
                return Current.ptn_orig_system_group;
            }
        }

        public override EntityField AuditOrigSystemReference
        {
            get
            {
                return Current.ptn_orig_system_reference;
            }
        }

        override public String TableName
        {
            get
            {
                // The base table name; TableShortKey and TimeTravelTableName below are read the
                // same way, each under its own key.
                return EmbeddedStringReader.ReadString(7273);
            }
        }

        override public String TableShortKey
        {
            get
            {
                return EmbeddedStringReader.ReadString(688819);
            }
        }

        override public String TimeTravelTableName
        {
            get
            {
                return EmbeddedStringReader.ReadString(688826);
            }
        }
        #region DefaultSelectFields

        override public ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get
            {
                // Unlike the other properties this reads this.defaultSelectFields, and it stays
                // null until the protected setter has been called.
                return this.defaultSelectFields;
            }

            protected set
            {
                // Only this class or a derived one can replace the default selection, and it is
                // stored as a read-only collection.
                this.defaultSelectFields = value;
            }
        }

        #endregion DefaultSelectFields

        override public String Documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(688863);
            }
        }

        override public String Example
        {
            get
            {
                return EmbeddedStringReader.ReadString(688930);
            }
        }

        override public String LabelSingular
        {
            get
            {
                return EmbeddedStringReader.ReadString(257626);
            }
        }

        override public String LabelPlural
        {
            get
            {
                return EmbeddedStringReader.ReadString(257893);
            }
        }

        public EntityField ptn_column1
        {
            get
            {
                // Each column accessor asks the shared instance's inherited indexer for the field
                // whose name is read from embedded strings; what happens for a name that is not
                // present depends on that indexer.
                return Current[EmbeddedStringReader.ReadString(688957)];
            }
        }

        public EntityField ptn_column10
        {
            get
            {
                // Column accessors are listed in name order, which puts ptn_column10 between
                // ptn_column1 and ptn_column2.
                return Current[EmbeddedStringReader.ReadString(688980)];
            }
        }

        public EntityField ptn_column2
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689005)];
            }
        }

        public EntityField ptn_column3
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689028)];
            }
        }

        public EntityField ptn_column4
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689051)];
            }
        }

        public EntityField ptn_column5
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689074)];
            }
        }

        public EntityField ptn_column6
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689097)];
            }
        }

        public EntityField ptn_column7
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689120)];
            }
        }

        public EntityField ptn_column8
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689143)];
            }
        }

        public EntityField ptn_column9
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689166)];
            }
        }

        public EntityField ptn_column_type
        {
            get
            {
                // Also returned by FreeColumnType, so this accessor and that hook always give the
                // same field.
                return Current[EmbeddedStringReader.ReadString(689189)];
            }
        }

        public EntityField ptn_created_by
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689220)];
            }
        }

        public EntityField ptn_created_in
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689249)];
            }
        }

        public EntityField ptn_date_created
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689278)];
            }
        }

        public EntityField ptn_date_intrf_created
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689311)];
            }
        }

        public EntityField ptn_date_intrf_last_updated
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689356)];
            }
        }

        public EntityField ptn_date_last_updated
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689411)];
            }
        }

        public EntityField ptn_description
        {
            get
            {
                // The description column, reached only through this accessor; no base-class hook
                // returns it.
                return Current[EmbeddedStringReader.ReadString(686941)];
            }
        }

        public EntityField ptn_documentation
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689454)];
            }
        }

        public EntityField PartitionId
        {
            get
            {
                // The partition id column, kept apart from PK, which returns the stored pk field
                // and not this accessor.
                return Current[EmbeddedStringReader.ReadString(686972)];
            }
        }

        public EntityField ptn_label
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689489)];
            }
        }

        public EntityField PartitionNaturalKey
        {
            get
            {
                // Returned by NaturalKeyField as the table's single natural key column.
                return Current[EmbeddedStringReader.ReadString(689508)];
            }
        }

        public EntityField ptn_orig_system_group
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689521)];
            }
        }

        public EntityField ptn_orig_system_reference
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689564)];
            }
        }

        public EntityField ptn_partition_number
        {
            get
            {
                // The partition number column, with no base-class hook pointing at it.
                return Current[EmbeddedStringReader.ReadString(686985)];
            }
        }

        public EntityField ptn_session_created
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689615)];
            }
        }

        public EntityField ptn_session_updated
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689654)];
            }
        }

        public EntityField ptn_transaction_created
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689693)];
            }
        }

        public EntityField ptn_transaction_updated
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689740)];
            }
        }

        public EntityField ptn_updated_by
        {
            get
            {
                return Current[EmbeddedStringReader.ReadString(689787)];
            }
        }

        public EntityField ptn_updated_in
        {
            get
            {
                // Returned by AuditLastUpdatedIn; ptn_updated_by, just above, serves
                // AuditLastUpdatedBy.
                return Current[EmbeddedStringReader.ReadString(689816)];
            }
        }
    }
}
