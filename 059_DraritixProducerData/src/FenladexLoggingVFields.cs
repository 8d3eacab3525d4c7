/*
 * Describes the columns of the FENLADEX_LOGGING_V view, whose names group into caller, GUI, SQL,
 * message, reference and license columns. The constructor registers one EntityField per column
 * name, then builds a one-field natural key from LGG_NK. The primary key is LGG_ID, the
 * natural-key field is LGG_NK, and the only audit role mapped is the creation date. The label, the
 * other audit roles, the free-column type and its prefix return null, and the view takes no
 * inserts, updates or deletes. Role properties and accessors read from the shared instance
 * returned by Current.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexLoggingV' (view FENLADEX_LOGGING_V), as its entity and factory use them.
    /// </summary>
    public class FenladexLoggingVFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance behind Current, created on the first read.
        /// </summary>
        private static FenladexLoggingVFields current;

        /// <summary>
        /// Natural-key fields; filled in the constructor with LGG_NK alone.
        /// </summary>
        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        public FenladexLoggingVFields()
        {
            // Each name becomes both the lookup key and the column name of its EntityField, so the
            // accessors below must repeat these strings exactly.
            foreach (string column in new string[] { "LGG_ID", "LGG_SEQ", "LGG_ACKNOWLEDGED_FLAG", "LGG_ACTIVATED_ROLES", "LGG_APPL_PARTITION", "LGG_CALLER_ACTION", "LGG_CALLER_APPL_USER", "LGG_CALLER_AUDSID", "LGG_CALLER_CLIENT_CHARSET", "LGG_CALLER_CLIENT_DRIVER", "LGG_CALLER_CLIENT_IDENTIFIER", "LGG_CALLER_CLIENT_INFO", "LGG_CALLER_CLIENT_VERSION", "LGG_CALLER_CONTEXT", "LGG_CALLER_DATABASE", "LGG_CALLER_EVENT", "LGG_CALLER_LANGUAGE", "LGG_CALLER_LOGON_TIME", "LGG_CALLER_MACHINE", "LGG_CALLER_MODULE", "LGG_CALLER_OS_USER", "LGG_CALLER_PORT", "LGG_CALLER_PROCESS", "LGG_CALLER_PROGRAM", "LGG_CALLER_SID", "LGG_CALLER_STACK", "LGG_CALLER_USER", "LGG_DATE_CREATED", "LGG_FORWARDED_FLAG", "LGG_GUI_ACTION", "LGG_GUI_CONTEXT", "LGG_GUI_IP_ADDRESS_EXTERNAL", "LGG_GUI_IP_ADDRESS_INTERNAL", "LGG_GUI_MACHINE", "LGG_GUI_MODULE", "LGG_GUI_OS_USER", "LGG_LAST_NK", "LGG_LICENSE_CODE", "LGG_LICENSE_KEY_IDENTIFIER", "LGG_LVL", "LGG_MESSAGE_CODE", "LGG_NK", "LGG_REF_KEY", "LGG_REF_TABLE", "LGG_SHOWN_TO_USER_FLAG", "LGG_SITE", "LGG_SQL_PARAMETERS", "LGG_SQL_STATEMENT", "LGG_TXT", "LGG_WINDOW_TITLE" })
            {
                this[column] = new EntityField(column);
            }

            // Only LGG_NK forms the natural key; LGG_LAST_NK is a separate column outside it. This
            // line reads entries the loop stored, so it must follow the loop.
            nk = new List<EntityField>(new EntityField[] { this["LGG_NK"] });
            // Empty rather than null, so code that iterates FreeFields gets nothing.
            freeFields = new List<EntityField>();
        }

        /// <summary>
        /// The first read creates the instance, and every later read returns it; all role
        /// properties depend on it.
        /// </summary>
        public static FenladexLoggingVFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexLoggingVFields();
                }

                return current;
            }
        }

        /// <summary>
        /// The same view name is used for normal and time-travel reads.
        /// </summary>
        public override string TableName { get { return "FENLADEX_LOGGING_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_LOGGING_V"; } }

        public override string TableShortKey { get { return "lgg"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three flags are false, so the view is read-only through this entity.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_LOGGING_V"; } }
        public override string LabelPlural { get { return "FENLADEX_LOGGING_V"; } }

        /// <summary>
        /// LGG_ID is the primary key; LGG_SEQ is registered but fills no key role here.
        /// </summary>
        public override EntityField PK { get { return Current.lgg_id; } }

        /// <summary>
        /// LGG_NK serves as both the NaturalKeyField and the single NK member.
        /// </summary>
        public override EntityField NaturalKeyField { get { return Current.lgg_nk; } }

        /// <summary>
        /// No label field, so callers must handle null.
        /// </summary>
        public override EntityField LabelField { get { return null; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// LGG_DATE_CREATED is the only audit column mapped; the other audit roles return null
        /// because this class registers no columns for them.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.lgg_date_created; } }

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

        /// <summary>
        /// A null prefix, which matches the empty FreeFields list.
        /// </summary>
        public override string FreeColumnPrefix { get { return null; } }

        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            // Returns null until a value is assigned through the protected setter, since nothing
            // here assigns the field.
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Accessors index Current by exact column name, so on any instance they return the shared
        /// fields.
        /// </summary>
        public EntityField lgg_id { get { return Current["LGG_ID"]; } }

        public EntityField lgg_seq { get { return Current["LGG_SEQ"]; } }

        public EntityField lgg_acknowledged_flag { get { return Current["LGG_ACKNOWLEDGED_FLAG"]; } }

        public EntityField lgg_activated_roles { get { return Current["LGG_ACTIVATED_ROLES"]; } }

        public EntityField lgg_appl_partition { get { return Current["LGG_APPL_PARTITION"]; } }

        public EntityField lgg_caller_action { get { return Current["LGG_CALLER_ACTION"]; } }

        public EntityField lgg_caller_appl_user { get { return Current["LGG_CALLER_APPL_USER"]; } }

        public EntityField lgg_caller_audsid { get { return Current["LGG_CALLER_AUDSID"]; } }

        public EntityField lgg_caller_client_charset { get { return Current["LGG_CALLER_CLIENT_CHARSET"]; } }

        public EntityField lgg_caller_client_driver { get { return Current["LGG_CALLER_CLIENT_DRIVER"]; } }

        public EntityField lgg_caller_client_identifier { get { return Current["LGG_CALLER_CLIENT_IDENTIFIER"]; } }

        public EntityField lgg_caller_client_info { get { return Current["LGG_CALLER_CLIENT_INFO"]; } }

        public EntityField lgg_caller_client_version { get { return Current["LGG_CALLER_CLIENT_VERSION"]; } }

        public EntityField lgg_caller_context { get { return Current["LGG_CALLER_CONTEXT"]; } }

        public EntityField lgg_caller_database { get { return Current["LGG_CALLER_DATABASE"]; } }

        public EntityField lgg_caller_event { get { return Current["LGG_CALLER_EVENT"]; } }

        public EntityField lgg_caller_language { get { return Current["LGG_CALLER_LANGUAGE"]; } }

        public EntityField lgg_caller_logon_time { get { return Current["LGG_CALLER_LOGON_TIME"]; } }

        public EntityField lgg_caller_machine { get { return Current["LGG_CALLER_MACHINE"]; } }

        public EntityField lgg_caller_module { get { return Current["LGG_CALLER_MODULE"]; } }

        public EntityField lgg_caller_os_user { get { return Current["LGG_CALLER_OS_USER"]; } }

        public EntityField lgg_caller_port { get { return Current["LGG_CALLER_PORT"]; } }

        public EntityField lgg_caller_process { get { return Current["LGG_CALLER_PROCESS"]; } }

        public EntityField lgg_caller_program { get { return Current["LGG_CALLER_PROGRAM"]; } }

        public EntityField lgg_caller_sid { get { return Current["LGG_CALLER_SID"]; } }

        public EntityField lgg_caller_stack { get { return Current["LGG_CALLER_STACK"]; } }

        public EntityField lgg_caller_user { get { return Current["LGG_CALLER_USER"]; } }

        public EntityField lgg_date_created { get { return Current["LGG_DATE_CREATED"]; } }

        public EntityField lgg_forwarded_flag { get { return Current["LGG_FORWARDED_FLAG"]; } }

        public EntityField lgg_gui_action { get { return Current["LGG_GUI_ACTION"]; } }

        public EntityField lgg_gui_context { get { return Current["LGG_GUI_CONTEXT"]; } }

        public EntityField lgg_gui_ip_address_external { get { return Current["LGG_GUI_IP_ADDRESS_EXTERNAL"]; } }

        public EntityField lgg_gui_ip_address_internal { get { return Current["LGG_GUI_IP_ADDRESS_INTERNAL"]; } }

        public EntityField lgg_gui_machine { get { return Current["LGG_GUI_MACHINE"]; } }

        public EntityField lgg_gui_module { get { return Current["LGG_GUI_MODULE"]; } }

        public EntityField lgg_gui_os_user { get { return Current["LGG_GUI_OS_USER"]; } }

        /// <summary>
        /// Distinct from lgg_nk below; only lgg_nk belongs to the natural key.
        /// </summary>
        public EntityField lgg_last_nk { get { return Current["LGG_LAST_NK"]; } }

        public EntityField lgg_lvl { get { return Current["LGG_LVL"]; } }

        public EntityField lgg_message_code { get { return Current["LGG_MESSAGE_CODE"]; } }

        /// <summary>
        /// The field behind both NaturalKeyField and the NK list.
        /// </summary>
        public EntityField lgg_nk { get { return Current["LGG_NK"]; } }

        public EntityField lgg_ref_key { get { return Current["LGG_REF_KEY"]; } }

        public EntityField lgg_ref_table { get { return Current["LGG_REF_TABLE"]; } }

        public EntityField lgg_shown_to_user_flag { get { return Current["LGG_SHOWN_TO_USER_FLAG"]; } }

        public EntityField lgg_site { get { return Current["LGG_SITE"]; } }

        public EntityField lgg_sql_parameters { get { return Current["LGG_SQL_PARAMETERS"]; } }

        public EntityField lgg_sql_statement { get { return Current["LGG_SQL_STATEMENT"]; } }

        public EntityField lgg_txt { get { return Current["LGG_TXT"]; } }

        public EntityField lgg_window_title { get { return Current["LGG_WINDOW_TITLE"]; } }

        /// <summary>
        /// These two accessors come last here, although their columns are registered between
        /// LGG_LAST_NK and LGG_LVL; lookup is by name, so the order does not matter.
        /// </summary>
        public EntityField lgg_license_code { get { return Current["LGG_LICENSE_CODE"]; } }

        public EntityField lgg_license_key_identifier { get { return Current["LGG_LICENSE_KEY_IDENTIFIER"]; } }
    }
}
