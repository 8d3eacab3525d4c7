/*
 * Provides one lazily created description of the view: which column fills each role (natural key,
 * label, audit stamps, free columns), whether rows may be inserted, updated or deleted, and the
 * names and labels used for the table. Most role overrides read a column property through Current,
 * and each column property fetches its EntityField by name through the inherited string indexer,
 * so role lookups and named lookups end at the same indexer. The constructor is private and only
 * Current calls it, so there is one instance and Current is that instance.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Draritix.Data;


namespace Draritix.Producer.Data {
/// <summary>
/// Column metadata for the FENLADEX_APPLICATION_USERS_V view. Every override below reads from the
/// single instance exposed by Current.
/// </summary>
public class FenladexApplicationUsersVFields : EntityFieldCollection {

    #region Impl. ID

    private EntityField pk;
    List<EntityField> _nk;

    #region Private Properties

    private List<EntityField> _freeFields;

    /// <summary>
    /// Holds the one instance. The first read of Current sets it, and every later read reuses it.
    /// </summary>
    private static FenladexApplicationUsersVFields current;

    #endregion

    #endregion // Impl. ID

    #region Constants

    /// <summary>
    /// Backing store for DefaultSelectFields, written only through that property's protected
    /// setter.
    /// </summary>
    private ReadOnlyCollection<EntityField> defaultSelectFields;

    #endregion

    #region Initialisers

    /// <summary>
    /// Private so that Current is the only place an instance is made; all other code has to go
    /// through Current.
    /// </summary>
    FenladexApplicationUsersVFields() {
    }

    #region Fields

    public static FenladexApplicationUsersVFields Current {
        get {
            // On the first read current is null, so an instance is built; on later reads this
            // branch is skipped and the same object is returned.
            if (current == null) {
                current = new FenladexApplicationUsersVFields();
            }

            return current;
        }
    }

    /// <summary>
    /// Same value as TableShortKey, and the prefix carried by the view's own columns such as
    /// aur_id.
    /// </summary>
    public override string ApplicationPrefix {
        get {
            return "aur";
        }
    }

    public override bool CanInsert {
        get {
            // 0 != 1 evaluates to true, so inserts are allowed.
            return 0 != 1;
        }
    }

    public override bool CanUpdate {
        get {
            // 1 != 0 evaluates to true, so updates are allowed.
            return 1 != 0;
        }
    }

    public override bool CanDelete {
        get {
            // 0 != 0 evaluates to false, so deletes are refused.
            return 0 != 0;
        }
    }

    public override EntityField PK {
        get {
            // Reading through Current reads this same object's field, because Current is the only
            // instance.
            return Current.pk;
        }
    }
    public override EntityField NaturalKeyField {
        get {
            // The natural key is the single column aur_nk, looked up by name through the indexer
            // on each read.
            return Current.aur_nk;
        }
    }

    public override EntityField LabelField {
        get {
            return Current.aur_label;
        }
    }

    public override EntityField IconField {
        get {
            // The view has no column for an icon, so callers get null here.
            return null;
        }
    }

    public override List<EntityField> NK {
        get {
            return Current._nk;
        }
    }

    public override List<EntityField> FreeFields {
        get {
            return Current._freeFields;
        }
    }

    public override EntityField AuditDateCreated {
        get {
            return Current.aur_date_created;
        }
    }

    public override EntityField AuditCreatedIn {
        get {
            return Current.aur_created_in;
        }
    }

    public override EntityField AuditCreatedBy {
        get {
            return Current.aur_created_by;
        }
    }

    public override EntityField AuditTransactionCreated {
        get {
            return Current.aur_transaction_created;
        }
    }

    public override EntityField AuditSessionCreated {
        get {
            return Current.aur_session_created;
        }
    }

    public override EntityField AuditDateLastUpdated {
        get {
            return Current.aur_date_last_updated;
        }
    }

    /// <summary>
    /// Maps the last-updated role to aur_updated_in, whose name has no "last"; AuditLastUpdatedBy
    /// maps to aur_updated_by the same way, so match roles by these mappings, not by name text.
    /// </summary>
    public override EntityField AuditLastUpdatedIn {
        get {
            return Current.aur_updated_in;
        }
    }

    public override EntityField AuditLastUpdatedBy {
        get {
            return Current.aur_updated_by;
        }
    }

    public override EntityField AuditTransactionLastUpdated {
        get {
            return Current.aur_transaction_updated;
        }
    }

    public override EntityField AuditSessionLastUpdated {
        get {
            return Current.aur_session_updated;
        }
    }

    public override EntityField AuditDateInterfaceCreated {
        get {
            return Current.aur_date_intrf_created;
        }
    }

    public override EntityField AuditDateInterfaceLastUpdated {
        get {
            return Current.aur_date_intrf_last_updated;
        }
    }

    public override EntityField FreeColumnType {
        get {
            return Current.aur_column_type;
        }
    }

    /// <summary>
    /// Appending 1 to 10 gives the free column names declared below, for example "aur_column" + "7"
    /// = "aur_column7"; aur_column_type also starts with this prefix.
    /// </summary>
    public override string FreeColumnPrefix {
        get {
            return "aur_column";
        }
    }

    public override EntityField AuditOrigSystemGroup {
        get {
            return Current.aur_orig_system_group;
        }
    }

    public override EntityField AuditOrigSystemReference {
        get {
            return Current.aur_orig_system_reference;
        }
    }

    public override string TableName {
        get {
            return "FENLADEX_APPLICATION_USERS_V";
        }
    }

    public override string TableShortKey {
        get {
            return "aur";
        }
    }

    public override string TimeTravelTableName {
        get {
            // The same view name as TableName, in lower case.
            return "fenladex_application_users_v";
        }
    }

    public override ReadOnlyCollection<EntityField> DefaultSelectFields {
        // Only this class or classes derived from it can assign the collection; the getter returns
        // whatever was last stored, unchanged.
        protected set { this.defaultSelectFields = value; }
        get {
            return this.defaultSelectFields;
        }
    }

    public override string Documentation {
        get {
            // The returned text contains a literal ${table} token that nothing in this class
            // replaces.
            return "This is certainly not all. More documentation may be found at the vendor website.\n    External references: https://docs.example/producer/Manual_Producer_Data_Provider.html#${table}";
        }
    }

    public override string Example {
        get {
            return "Please see https://docs.example/producer/Manual_Producer_Data_Provider.html#${table}.";
        }
    }

    public override string LabelSingular {
        get {
            // Display labels for one row and for many rows.
            return "Application User";
        }
    }

    public override string LabelPlural {
        get {
            return "Application Users";
        }
    }
    #endregion // Fields


    /// <summary>
    /// Each column property looks up its EntityField by exact name through the inherited string
    /// indexer on every read; nothing is cached here. The apn_, usr_ and man_ columns carry
    /// prefixes other than the view's own "aur".
    /// </summary>
    public EntityField apn_code { get { return this["apn_code"]; } }
    public EntityField apn_deployed_flag { get { return this["apn_deployed_flag"]; } }
    public EntityField apn_id { get { return this["apn_id"]; } }
    public EntityField apn_name { get { return this["apn_name"]; } }
    public EntityField apn_prefix { get { return this["apn_prefix"]; } }
    public EntityField aur_changes_allowed_flag { get { return this["aur_changes_allowed_flag"]; } }
    public EntityField aur_column1 { get { return this["aur_column1"]; } }
    /// <summary>
    /// The properties are sorted as strings, which is why aur_column10 comes between aur_column1
    /// and aur_column2.
    /// </summary>
    public EntityField aur_column10 { get { return this["aur_column10"]; } }
    public EntityField aur_column2 { get { return this["aur_column2"]; } }
    public EntityField aur_column3 { get { return this["aur_column3"]; } }
    public EntityField aur_column4 { get { return this["aur_column4"]; } }
    public EntityField aur_column5 { get { return this["aur_column5"]; } }
    public EntityField aur_column6 { get { return this["aur_column6"]; } }
    public EntityField aur_column7 { get { return this["aur_column7"]; } }
    public EntityField aur_column8 { get { return this["aur_column8"]; } }
    public EntityField aur_column9 { get { return this["aur_column9"]; } }
    /// <summary>
    /// Backs FreeColumnType.
    /// </summary>
    public EntityField aur_column_type { get { return this["aur_column_type"]; } }
    public EntityField aur_created_by { get { return this["aur_created_by"]; } }
    public EntityField aur_created_in { get { return this["aur_created_in"]; } }
    public EntityField aur_date_created { get { return this["aur_date_created"]; } }
    public EntityField aur_date_intrf_created { get { return this["aur_date_intrf_created"]; } }
    public EntityField aur_date_intrf_last_updated { get { return this["aur_date_intrf_last_updated"]; } }
    public EntityField aur_date_last_updated { get { return this["aur_date_last_updated"]; } }
    public EntityField aur_documentation { get { return this["aur_documentation"]; } }
    public EntityField aur_id { get { return this["aur_id"]; } }
    /// <summary>
    /// Backs LabelField.
    /// </summary>
    public EntityField aur_label { get { return this["aur_label"]; } }
    /// <summary>
    /// Backs NaturalKeyField.
    /// </summary>
    public EntityField aur_nk { get { return this["aur_nk"]; } }
    public EntityField aur_orig_system_group { get { return this["aur_orig_system_group"]; } }
    public EntityField aur_orig_system_reference { get { return this["aur_orig_system_reference"]; } }
    public EntityField aur_session_created { get { return this["aur_session_created"]; } }
    public EntityField aur_session_updated { get { return this["aur_session_updated"]; } }
    public EntityField aur_transaction_created { get { return this["aur_transaction_created"]; } }
    public EntityField aur_transaction_updated { get { return this["aur_transaction_updated"]; } }
    public EntityField aur_updated_by { get { return this["aur_updated_by"]; } }
    public EntityField aur_updated_in { get { return this["aur_updated_in"]; } }
    public EntityField man_apn_changes_allowed_flag { get { return this["man_apn_changes_allowed_flag"]; } }
    public EntityField usr_code { get { return this["usr_code"]; } }
    public EntityField usr_id { get { return this["usr_id"]; } }
    public EntityField usr_logon_code { get { return this["usr_logon_code"]; } }
    public EntityField usr_name { get { return this["usr_name"]; } }
    #endregion // Initialisers
}

}
