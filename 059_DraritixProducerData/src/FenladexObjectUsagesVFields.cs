/*
 * Describes the read-only view FENLADEX_OBJECT_USAGES_V with no registered columns: the
 * constructor's column list is empty, so the collection holds no fields. Current keeps one shared
 * instance and is the only way to get one, because the constructor is private. Every key, label,
 * audit and free-column override returns null, including NK and FreeFields, which return null
 * instead of an empty list.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// The fields of the view 'Fenladex Object Usages (V)': its name and the columns its callers use; it has no keys or audit columns
    /// that a caller reads.
    /// </summary>
    public class FenladexObjectUsagesVFields : EntityFieldCollection
    {
        private static FenladexObjectUsagesVFields current;

        /// <summary>
        /// Backs DefaultSelectFields; nothing in this class assigns it, so it stays null until the
        /// protected setter runs.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        private FenladexObjectUsagesVFields()
        {
            // The array is empty, so the body never runs and the collection starts with no fields.
            // Any name added to the array would be registered under that name.
            foreach (string column in new string[] {  })
            {
                this[column] = new EntityField(column);
            }
        }

        /// <summary>
        /// Built on the first read and returned on each later read; with the private constructor,
        /// this is the only place an instance comes from.
        /// </summary>
        public static FenladexObjectUsagesVFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexObjectUsagesVFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_OBJECT_USAGES_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_OBJECT_USAGES_V"; } }

        public override string TableShortKey { get { return "oue"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_OBJECT_USAGES_V"; } }
        public override string LabelPlural { get { return "FENLADEX_OBJECT_USAGES_V"; } }

        /// <summary>
        /// No primary key, natural key or label field is given, because the collection holds no
        /// field that could fill these roles.
        /// </summary>
        public override EntityField PK { get { return null; } }
        public override EntityField NaturalKeyField { get { return null; } }
        public override EntityField LabelField { get { return null; } }
        /// <summary>
        /// Null, not an empty list as in FenladexObjectsRFields, so code that reads NK or
        /// FreeFields here gets null.
        /// </summary>
        public override List<EntityField> NK { get { return null; } }
        public override List<EntityField> FreeFields { get { return null; } }
        /// <summary>
        /// No audit or free-column role maps to a field, so each of these returns null.
        /// </summary>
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
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }
    }
}
