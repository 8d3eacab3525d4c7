/*
 * Describes the columns of the FENLADEX_LGG_PARAMETER_VALUES_V view. The constructor registers one
 * EntityField per column name, then builds a two-field natural key from entries it has just
 * stored. The primary key is LPE_ID and the natural-key field is LPE_NK. The label, every audit
 * role, the free-column type and its prefix return null, and the view takes no inserts, updates or
 * deletes. Role properties and accessors read from the shared instance returned by Current.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexLggParameterValuesV' (view FENLADEX_LGG_PARAMETER_VALUES_V), as its entity, factory,
    /// relations and screens use them.
    /// </summary>
    public class FenladexLggParameterValuesVFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance behind Current; null until Current is first read.
        /// </summary>
        private static FenladexLggParameterValuesVFields current;

        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        public FenladexLggParameterValuesVFields()
        {
            // Mixes LGG_ columns, which the logging view fields also register, with LPE_ columns;
            // the short key below is lpe.
            foreach (string column in new string[] { "LGG_ID", "LGG_SEQ", "LPE_CODE", "LPE_ID", "LPE_NK", "LPE_VALUE" })
            {
                this[column] = new EntityField(column);
            }

            // The natural key is LGG_SEQ followed by LPE_CODE, in that order. It must run after
            // the loop, which stores the fields it reads.
            nk = new List<EntityField>(new EntityField[] { this["LGG_SEQ"], this["LPE_CODE"] });
            // Empty rather than null, so FreeFields yields no elements.
            freeFields = new List<EntityField>();
        }

        public static FenladexLggParameterValuesVFields Current
        {
            get
            {
                // The first read creates the instance, and every later read returns it.
                if (current == null)
                {
                    current = new FenladexLggParameterValuesVFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_LGG_PARAMETER_VALUES_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_LGG_PARAMETER_VALUES_V"; } }

        public override string TableShortKey { get { return "lpe"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three flags are false, so the view is read-only through this entity.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_LGG_PARAMETER_VALUES_V"; } }
        public override string LabelPlural { get { return "FENLADEX_LGG_PARAMETER_VALUES_V"; } }

        /// <summary>
        /// The primary key is LPE_ID; LGG_ID is a plain column here.
        /// </summary>
        public override EntityField PK { get { return Current.lpe_id; } }

        /// <summary>
        /// The single NaturalKeyField is LPE_NK, which is separate from the two-field NK list built
        /// in the constructor.
        /// </summary>
        public override EntityField NaturalKeyField { get { return Current.lpe_nk; } }

        /// <summary>
        /// No label field, so callers must handle null.
        /// </summary>
        public override EntityField LabelField { get { return null; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        public override EntityField AuditDateCreated { get { return null; } }

        public override EntityField AuditCreatedIn { get { return null; } }

        public override EntityField AuditCreatedBy { get { return null; } }

        public override EntityField AuditTransactionCreated { get { return null; } }

        public override EntityField AuditSessionCreated { get { return null; } }

        public override EntityField AuditDateLastUpdated { get { return null; } }

        public override EntityField AuditLastUpdatedIn { get { return null; } }

        public override EntityField AuditLastUpdatedBy { get { return null; } }

        public override EntityField AuditTransactionLastUpdated { get { return null; } }

        public override EntityField AuditSessionLastUpdated { get { return null; } }

        public override EntityField AuditDateInterfaceCreated { get { return null; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return null; } }

        public override EntityField AuditOrigSystemGroup { get { return null; } }

        public override EntityField AuditOrigSystemReference { get { return null; } }

        public override EntityField FreeColumnType { get { return null; } }

        public override string FreeColumnPrefix { get { return null; } }

        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            // Returns null until a value is assigned through the protected setter.
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Accessors index Current by exact column name, so they return the shared fields on any
        /// instance.
        /// </summary>
        public EntityField lgg_id { get { return Current["LGG_ID"]; } }

        public EntityField lgg_seq { get { return Current["LGG_SEQ"]; } }

        public EntityField lpe_code { get { return Current["LPE_CODE"]; } }

        public EntityField lpe_id { get { return Current["LPE_ID"]; } }

        public EntityField lpe_nk { get { return Current["LPE_NK"]; } }

        public EntityField lpe_value { get { return Current["LPE_VALUE"]; } }
    }
}
