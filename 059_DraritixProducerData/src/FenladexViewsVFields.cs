/*
 * Describes the FENLADEX_VIEWS table for a generic entity layer: its table, time-travel table and
 * key names, its insert, update and delete permissions, its labels and documentation text, and one
 * accessor for each column. All shared state lives in one lazily created instance exposed through
 * Current. The overrides of the base collection map its abstract roles (primary key, natural key,
 * label, icon, the audit columns and the free-column type) onto concrete columns of that instance.
 * Each column accessor casts Current to a string-keyed dictionary and indexes it by the column's
 * exact name, so it only works once that dictionary holds the entry.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Column and table definitions for FENLADEX_VIEWS. The class is also the dictionary of its
    /// fields, keyed by column name, which is why the accessors can cast the instance to a
    /// dictionary.
    /// </summary>
    public class FenladexViewsVFields : EntityFieldCollection
    {
        /// <summary>
        /// Primary-key field returned by PK; it is read from the shared instance, not from the
        /// instance whose PK is called.
        /// </summary>
        private EntityField pk;
        /// <summary>
        /// Field list behind NK; NK returns this list itself, not a copy, so callers that change it
        /// change the shared instance's state.
        /// </summary>
        private List<EntityField> _nk;
        /// <summary>
        /// Field list behind FreeFields; like _nk, it is handed out as the same list object.
        /// </summary>
        private List<EntityField> _freeFields;
        /// <summary>
        /// Backing store for the lazily created shared instance returned by Current.
        /// </summary>
        private static FenladexViewsVFields current;

        /// <summary>
        /// Unlike pk, _nk and _freeFields, this is read from the instance the property is called on
        /// rather than through Current.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// The constructor is private and does nothing, so the getter of Current is the only code
        /// in this class that creates an instance.
        /// </summary>
        private FenladexViewsVFields()
        {
        }

        /// <summary>
        /// Every override and column accessor below goes through this property, so the first access
        /// of any of them creates the shared instance.
        /// </summary>
        public static FenladexViewsVFields Current
        {
            get
            {
                // On the first read the field is null, so an instance is built and stored; each
                // later read skips this branch and returns the stored object.
                if (null == current)
                {
                    current = new FenladexViewsVFields();
                }

                return current;
            }
        }

        /// <summary>
        /// Column names that belong to this table start with this prefix followed by an underscore,
        /// for example viw_code and viw_id.
        /// </summary>
        public override string ApplicationPrefix { get { return "viw"; } }

        /// <summary>
        /// The three capability flags are fixed, so inserts, updates and deletes on this table are
        /// all reported as allowed.
        /// </summary>
        public override bool CanInsert { get { return true; } }

        public override bool CanUpdate { get { return true; } }

        public override bool CanDelete { get { return true; } }

        /// <summary>
        /// Reads Current.pk, so calling PK on any instance gives the shared instance's key field.
        /// </summary>
        public override EntityField PK { get { return Current.pk; } }

        /// <summary>
        /// The single natural-key field is the viw_nk column, looked up by name through the viw_nk
        /// accessor; this is separate from the NK list.
        /// </summary>
        public override EntityField NaturalKeyField { get { return Current.viw_nk; } }

        /// <summary>
        /// Both the label and the icon roles resolve through the column accessors, so they need the
        /// viw_label and viw_icon_url entries to be present.
        /// </summary>
        public override EntityField LabelField { get { return Current.viw_label; } }

        public override EntityField IconField { get { return Current.viw_icon_url; } }

        /// <summary>
        /// Returns the shared instance's _nk list itself, not a copy.
        /// </summary>
        public override List<EntityField> NK { get { return Current._nk; } }

        public override List<EntityField> FreeFields { get { return Current._freeFields; } }

        /// <summary>
        /// The creation-audit roles map one to one onto viw_date_created, viw_created_in,
        /// viw_created_by, viw_transaction_created and viw_session_created.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.viw_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.viw_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.viw_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.viw_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.viw_session_created; } }

        /// <summary>
        /// The last-update audit roles use shorter column names than the role names:
        /// AuditLastUpdatedIn maps to viw_updated_in and AuditLastUpdatedBy to viw_updated_by.
        /// </summary>
        public override EntityField AuditDateLastUpdated { get { return Current.viw_date_last_updated; } }

        public override EntityField AuditLastUpdatedIn { get { return Current.viw_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.viw_updated_by; } }

        /// <summary>
        /// AuditTransactionLastUpdated maps to viw_transaction_updated and AuditSessionLastUpdated
        /// to viw_session_updated, without "last".
        /// </summary>
        public override EntityField AuditTransactionLastUpdated { get { return Current.viw_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.viw_session_updated; } }

        /// <summary>
        /// The interface audit dates use the shortened infix "intrf" in their column names.
        /// </summary>
        public override EntityField AuditDateInterfaceCreated { get { return Current.viw_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.viw_date_intrf_last_updated; } }

        /// <summary>
        /// The free-column type field is the viw_column_type column, which sits alongside the
        /// numbered free columns.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.viw_column_type; } }

        /// <summary>
        /// This prefix matches the names of the ten numbered columns viw_column1 through
        /// viw_column10 declared below; viw_column_type starts with it too but is followed by
        /// "_type", not a number.
        /// </summary>
        public override string FreeColumnPrefix { get { return "viw_column"; } }

        /// <summary>
        /// The origin-system audit roles map to viw_orig_system_group and
        /// viw_orig_system_reference.
        /// </summary>
        public override EntityField AuditOrigSystemGroup { get { return Current.viw_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.viw_orig_system_reference; } }

        /// <summary>
        /// TableShortKey is the upper-case form of ApplicationPrefix, and TimeTravelTableName is
        /// this name followed by "_TT".
        /// </summary>
        public override string TableName { get { return "FENLADEX_VIEWS"; } }

        public override string TableShortKey { get { return "VIW"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_VIEWS_TT"; } }

        /// <summary>
        /// Backed by the per-instance defaultSelectFields field, which is null until something
        /// calls the protected setter.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            // The setter is protected, so only code in this type or in its base type can assign
            // the list; callers outside get read-only access through ReadOnlyCollection.
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Fixed descriptive text for the entity, returned the same for every instance.
        /// </summary>
        public override string Documentation { get { return "A View is the logical definition of a data set (table) ready to use for Software as a Service applications. Views are used to create and segment functional data collections. You can think of Add-on Groups, Oracle Applications Data Items, Application Units, Reports and Lookups. A view is based on a selection from tables within an Oracle Applications installation."; } }

        public override string Example { get { return ""; } }

        /// <summary>
        /// The singular and plural labels are fixed strings here, apart from the viw_label_singular
        /// and viw_label_plural columns that hold per-row values.
        /// </summary>
        public override string LabelSingular { get { return "View"; } }

        public override string LabelPlural { get { return "Views"; } }

        /// <summary>
        /// Each accessor from here on casts Current, not this, to Dictionary&lt;string,
        /// EntityField&gt; and indexes it by a literal column name; the Dictionary indexer throws
        /// KeyNotFoundException if that name was never added, so a renamed or dropped column fails
        /// on first access, not at compile time.
        /// </summary>
        public EntityField apn_code
        {
            get { return ((Dictionary<string, EntityField>)Current)["apn_code"]; }
        }

        public EntityField apn_deployed_flag
        {
            get { return ((Dictionary<string, EntityField>)Current)["apn_deployed_flag"]; }
        }

        public EntityField apn_id
        {
            get { return ((Dictionary<string, EntityField>)Current)["apn_id"]; }
        }

        public EntityField apn_name
        {
            get { return ((Dictionary<string, EntityField>)Current)["apn_name"]; }
        }

        public EntityField apn_pe_code
        {
            get { return ((Dictionary<string, EntityField>)Current)["apn_pe_code"]; }
        }

        public EntityField apn_pe_deployed_flag
        {
            get { return ((Dictionary<string, EntityField>)Current)["apn_pe_deployed_flag"]; }
        }

        public EntityField apn_pe_id
        {
            get { return ((Dictionary<string, EntityField>)Current)["apn_pe_id"]; }
        }

        public EntityField apn_pe_name
        {
            get { return ((Dictionary<string, EntityField>)Current)["apn_pe_name"]; }
        }

        public EntityField apn_pe_prefix
        {
            get { return ((Dictionary<string, EntityField>)Current)["apn_pe_prefix"]; }
        }

        public EntityField apn_prefix
        {
            get { return ((Dictionary<string, EntityField>)Current)["apn_prefix"]; }
        }

        /// <summary>
        /// Some keys in this collection carry prefixes other than ApplicationPrefix, such as apn,
        /// man, mde_pe and mle_pe; they are looked up in the same dictionary as the viw columns.
        /// </summary>
        public EntityField man_apn_changes_allowed_flag
        {
            get { return ((Dictionary<string, EntityField>)Current)["man_apn_changes_allowed_flag"]; }
        }

        public EntityField mde_pe_code
        {
            get { return ((Dictionary<string, EntityField>)Current)["mde_pe_code"]; }
        }

        public EntityField mde_pe_description
        {
            get { return ((Dictionary<string, EntityField>)Current)["mde_pe_description"]; }
        }

        public EntityField mde_pe_id
        {
            get { return ((Dictionary<string, EntityField>)Current)["mde_pe_id"]; }
        }

        public EntityField mde_pe_implementation_name
        {
            get { return ((Dictionary<string, EntityField>)Current)["mde_pe_implementation_name"]; }
        }

        public EntityField mle_pe_code
        {
            get { return ((Dictionary<string, EntityField>)Current)["mle_pe_code"]; }
        }

        public EntityField mle_pe_description
        {
            get { return ((Dictionary<string, EntityField>)Current)["mle_pe_description"]; }
        }

        public EntityField mle_pe_id
        {
            get { return ((Dictionary<string, EntityField>)Current)["mle_pe_id"]; }
        }

        /// <summary>
        /// This key also uses a prefix other than viw and is fetched from the same dictionary.
        /// </summary>
        public EntityField tbe_temporary_name
        {
            get { return ((Dictionary<string, EntityField>)Current)["tbe_temporary_name"]; }
        }

        /// <summary>
        /// Several columns come as a pair with an "_l" suffix; each name is a separate dictionary
        /// key, so both entries must exist for both accessors to work.
        /// </summary>
        public EntityField viw_additional_select_clause
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_additional_select_clause"]; }
        }

        public EntityField viw_additional_select_clause_l
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_additional_select_clause_l"]; }
        }

        public EntityField viw_additional_where_clause
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_additional_where_clause"]; }
        }

        public EntityField viw_additional_where_clause_l
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_additional_where_clause_l"]; }
        }

        public EntityField viw_autocompleted_flag
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_autocompleted_flag"]; }
        }

        /// <summary>
        /// viw_c_identity and viw_c_nk are separate keys from viw_id and viw_nk; NaturalKeyField
        /// resolves to viw_nk, not viw_c_nk.
        /// </summary>
        public EntityField viw_c_identity
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_c_identity"]; }
        }

        public EntityField viw_c_nk
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_c_nk"]; }
        }

        public EntityField viw_code
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_code"]; }
        }

        /// <summary>
        /// The numbered columns are declared in string order of their names, so viw_column10 comes
        /// right after viw_column1; the order has no effect because each accessor looks up its name
        /// directly.
        /// </summary>
        public EntityField viw_column1
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_column1"]; }
        }

        public EntityField viw_column10
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_column10"]; }
        }

        public EntityField viw_column2
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_column2"]; }
        }

        public EntityField viw_column3
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_column3"]; }
        }

        public EntityField viw_column4
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_column4"]; }
        }

        public EntityField viw_column5
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_column5"]; }
        }

        public EntityField viw_column6
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_column6"]; }
        }

        public EntityField viw_column7
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_column7"]; }
        }

        public EntityField viw_column8
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_column8"]; }
        }

        public EntityField viw_column9
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_column9"]; }
        }

        /// <summary>
        /// FreeColumnType returns this same entry.
        /// </summary>
        public EntityField viw_column_type
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_column_type"]; }
        }

        public EntityField viw_create_flag
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_create_flag"]; }
        }

        public EntityField viw_create_temp_table_flag
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_create_temp_table_flag"]; }
        }

        /// <summary>
        /// The audit overrides above resolve through this accessor and the other created and
        /// updated columns, so a missing key here also breaks AuditCreatedBy.
        /// </summary>
        public EntityField viw_created_by
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_created_by"]; }
        }

        public EntityField viw_created_in
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_created_in"]; }
        }

        public EntityField viw_date_created
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_date_created"]; }
        }

        public EntityField viw_date_intrf_created
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_date_intrf_created"]; }
        }

        public EntityField viw_date_intrf_last_updated
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_date_intrf_last_updated"]; }
        }

        public EntityField viw_date_last_updated
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_date_last_updated"]; }
        }

        public EntityField viw_definition
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_definition"]; }
        }

        public EntityField viw_documentation
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_documentation"]; }
        }

        public EntityField viw_documentation_l
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_documentation_l"]; }
        }

        public EntityField viw_example
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_example"]; }
        }

        public EntityField viw_grant_delete_flag
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_grant_delete_flag"]; }
        }

        public EntityField viw_grant_insert_flag
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_grant_insert_flag"]; }
        }

        public EntityField viw_grant_mutate_flag
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_grant_mutate_flag"]; }
        }

        public EntityField viw_grant_select_flag
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_grant_select_flag"]; }
        }

        public EntityField viw_grant_update_flag
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_grant_update_flag"]; }
        }

        /// <summary>
        /// The unnumbered hard-coded definition column is followed by numbered ones from 2 to 16,
        /// declared in string order as with the free columns, and then an "_l" variant.
        /// </summary>
        public EntityField viw_hard_coded_definition
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_hard_coded_definition"]; }
        }

        /// <summary>
        /// As with viw_column10, this name sorts ahead of viw_hard_coded_definition2, which is why
        /// the numbered definitions do not appear in numeric order.
        /// </summary>
        public EntityField viw_hard_coded_definition10
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_hard_coded_definition10"]; }
        }

        public EntityField viw_hard_coded_definition11
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_hard_coded_definition11"]; }
        }

        public EntityField viw_hard_coded_definition12
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_hard_coded_definition12"]; }
        }

        public EntityField viw_hard_coded_definition13
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_hard_coded_definition13"]; }
        }

        public EntityField viw_hard_coded_definition14
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_hard_coded_definition14"]; }
        }

        public EntityField viw_hard_coded_definition15
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_hard_coded_definition15"]; }
        }

        public EntityField viw_hard_coded_definition16
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_hard_coded_definition16"]; }
        }

        public EntityField viw_hard_coded_definition2
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_hard_coded_definition2"]; }
        }

        public EntityField viw_hard_coded_definition3
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_hard_coded_definition3"]; }
        }

        public EntityField viw_hard_coded_definition4
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_hard_coded_definition4"]; }
        }

        public EntityField viw_hard_coded_definition5
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_hard_coded_definition5"]; }
        }

        public EntityField viw_hard_coded_definition6
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_hard_coded_definition6"]; }
        }

        public EntityField viw_hard_coded_definition7
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_hard_coded_definition7"]; }
        }

        public EntityField viw_hard_coded_definition8
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_hard_coded_definition8"]; }
        }

        public EntityField viw_hard_coded_definition9
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_hard_coded_definition9"]; }
        }

        /// <summary>
        /// A separate key from the numbered definition columns, following the "_l" pattern used by
        /// the additional clause and documentation columns.
        /// </summary>
        public EntityField viw_hard_coded_definition_l
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_hard_coded_definition_l"]; }
        }

        public EntityField viw_hard_coded_flag
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_hard_coded_flag"]; }
        }

        /// <summary>
        /// IconField returns this entry.
        /// </summary>
        public EntityField viw_icon_url
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_icon_url"]; }
        }

        /// <summary>
        /// This is the id column by name, but the PK override returns the pk field, not this
        /// accessor.
        /// </summary>
        public EntityField viw_id
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_id"]; }
        }

        /// <summary>
        /// LabelField returns this entry; the singular and plural label columns below are distinct
        /// keys.
        /// </summary>
        public EntityField viw_label
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_label"]; }
        }

        public EntityField viw_label_plural
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_label_plural"]; }
        }

        public EntityField viw_label_plural_i18n
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_label_plural_i18n"]; }
        }

        public EntityField viw_label_plural_i18n_ref
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_label_plural_i18n_ref"]; }
        }

        public EntityField viw_label_plural_ref
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_label_plural_ref"]; }
        }

        public EntityField viw_label_singular
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_label_singular"]; }
        }

        public EntityField viw_label_singular_i18n
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_label_singular_i18n"]; }
        }

        public EntityField viw_label_singular_i18n_ref
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_label_singular_i18n_ref"]; }
        }

        public EntityField viw_label_singular_ref
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_label_singular_ref"]; }
        }

        public EntityField viw_name
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_name"]; }
        }

        /// <summary>
        /// NaturalKeyField returns this entry.
        /// </summary>
        public EntityField viw_nk
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_nk"]; }
        }

        public EntityField viw_optimizer_hint
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_optimizer_hint"]; }
        }

        public EntityField viw_order_by_clause
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_order_by_clause"]; }
        }

        /// <summary>
        /// AuditOrigSystemGroup and AuditOrigSystemReference resolve through this accessor and the
        /// next one.
        /// </summary>
        public EntityField viw_orig_system_group
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_orig_system_group"]; }
        }

        public EntityField viw_orig_system_reference
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_orig_system_reference"]; }
        }

        public EntityField viw_session_created
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_session_created"]; }
        }

        public EntityField viw_session_updated
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_session_updated"]; }
        }

        public EntityField viw_transaction_created
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_transaction_created"]; }
        }

        public EntityField viw_transaction_updated
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_transaction_updated"]; }
        }

        public EntityField viw_updated_by
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_updated_by"]; }
        }

        public EntityField viw_updated_in
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_updated_in"]; }
        }

        /// <summary>
        /// Declared last and out of name order, but it is looked up in the same way and needs its
        /// own entry in the dictionary.
        /// </summary>
        public EntityField viw_number_rows
        {
            get { return ((Dictionary<string, EntityField>)Current)["viw_number_rows"]; }
        }
    }
}
