/*
 * Describes the read-only FENLADEX_TRANSACTIONS audit entity to the Draritix data layer: table
 * names, prefixes, labels, documentation and one accessor per column. All access goes through one
 * shared instance, Current, which is created on first read. Key, label and column accessors read
 * from that instance and look columns up by their upper-case names. Every insert, update and
 * delete flag is false, and every audit-column hook returns null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Draritix.Data;

namespace Draritix.Producer.Data{
/// <summary>
/// The private constructor means Current is the only way to obtain an instance, so every caller
/// shares one field dictionary.
/// </summary>
public class FenladexTransactionsVFields
    : EntityFieldCollection
{
    private EntityField pk;
    private List<EntityField> _nk;
    private List<EntityField> _freeFields;
    /// <summary>
    /// Backing store for Current; null until the first read of Current creates the instance.
    /// </summary>
    private static FenladexTransactionsVFields current;
    private FenladexTransactionsVFields()
    {

    }
    public static FenladexTransactionsVFields Current
    {
        get
        {
            // The instance is built lazily on the first read and then returned unchanged on every
            // later read.
            if (current == null) {
                current = new FenladexTransactionsVFields();
            }
            return current;
        }
    }

    public override string ApplicationPrefix {
        get {
            return "atv";
        }
    }

    /// <summary>
    /// The expression 0 != 0 is always false, so this flag and the two below mark the entity as not
    /// insertable, not updatable and not deletable.
    /// </summary>
    public override bool CanInsert {
        get {
            return 0 != 0;
        }
    }
    public override bool CanUpdate {
        get {
            return 0 != 0;
        }
    }
    public override bool CanDelete {
        get {
            return 0 != 0;
        }
    }

    /// <summary>
    /// PK, NK and FreeFields read the private fields of the shared instance rather than this
    /// object, so any instance reports the same values.
    /// </summary>
    public override EntityField PK {
        get {
            return Current.pk;
        }
    }
    /// <summary>
    /// Both this property and LabelField go through the column accessors below, so they depend on
    /// "TAN_NK" and "TAN_LABEL" being entries in the dictionary.
    /// </summary>
    public override EntityField NaturalKeyField {
        get {
            return Current.tan_nk;
        }
    }
    public override EntityField LabelField {
        get {
            return Current.tan_label;
        }
    }
    public override EntityField IconField {
        get {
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
    /// <summary>
    /// This entity exposes no audit columns, so each audit hook from here on returns null.
    /// </summary>
    public override EntityField AuditDateCreated {
        get {
            return null;
        }
    }
    public override EntityField AuditCreatedIn {
        get {
            return null;
        }
    }
    public override EntityField AuditCreatedBy {
        get {
            return null;
        }
    }
    public override EntityField AuditTransactionCreated {
        get {
            return null;
        }
    }
    public override EntityField AuditSessionCreated {
        get {
            return null;
        }
    }
    public override EntityField AuditDateLastUpdated {
        get {
            return null;
        }
    }
    public override EntityField AuditLastUpdatedIn {
        get {
            return null;
        }
    }
    public override EntityField AuditLastUpdatedBy {
        get {
            return null;
        }
    }
    public override EntityField AuditTransactionLastUpdated {
        get {
            return null;
        }
    }
    public override EntityField AuditSessionLastUpdated {
        get {
            return null;
        }
    }
    public override EntityField AuditDateInterfaceCreated {
        get {
            return null;
        }
    }
    public override EntityField AuditDateInterfaceLastUpdated {
        get {
            return null;
        }
    }
    public override EntityField FreeColumnType {
        get {
            return null;
        }
    }
    /// <summary>
    /// Free columns are named by appending "_free" to the same "atv" prefix that ApplicationPrefix
    /// and TableShortKey return.
    /// </summary>
    public override string FreeColumnPrefix {
        get {
            return "atv_free";
        }
    }
    public override EntityField AuditOrigSystemGroup {
        get {
            return null;
        }
    }
    public override EntityField AuditOrigSystemReference {
        get {
            return null;
        }
    }
    public override string TableName {
        get {
            return "FENLADEX_TRANSACTIONS";
        }
    }
    public override string TableShortKey {
        get {
            return "atv";
        }
    }
    /// <summary>
    /// The Example query and both labels refer to this time-travel name, not to TableName.
    /// </summary>
    public override string TimeTravelTableName {
        get {
            return "FENLADEX_TRANSACTIONS_TTV";
        }
    }

    /// <summary>
    /// Holds the fields selected by default; it stays null until something assigns it through the
    /// protected setter below.
    /// </summary>
    private ReadOnlyCollection<EntityField> defaultSelectFields;
    public override ReadOnlyCollection<EntityField> DefaultSelectFields
    {
       get
       {
           return defaultSelectFields;
       }
       protected set
       {
           defaultSelectFields = value;
       }
    }

    public override string Documentation {
        get {
            return "Draritix Producer API produces an audit trail about 'transactions' (Data Manipulation \n        Language, like SELECT, INSERT, UPDATE, DELETE and MERGE sentences) which is automatically logged in the _transactions 'virtual' entity.\n         You don't need to define/add this entity because is already included in any database that use Draritix Producer.\n        Each row represents a transaction that was produced by any SELECT/INSERT/UPDATE/DELETE/MERGE sql \nsentence executed.";
        }
    }

    /// <summary>
    /// The sample query filters tan_time from trunc(sysdate), which is midnight today, up to but
    /// not including trunc(sysdate) + 1, the next midnight, so it returns only today's
    /// transactions.
    /// </summary>
    public override string Example {
        get {
            return "SELECT tan_label,tan_module \n               from FENLADEX_TRANSACTIONS_TTV where \n               tan_time >= trunc(sysdate) and  tan_time < trunc(sysdate) + 1\n";
        }
    }
    public override string LabelSingular {
        get {
            return "the FENLADEX_TRANSACTIONS_TTV entity";
        }
    }
    public override string LabelPlural {
        get {
            return "the FENLADEX_TRANSACTIONS_TTV entities";
        }
    }

    /// <summary>
    /// Each column accessor casts the shared instance to a dictionary and indexes it by the
    /// upper-case column name; the indexer throws KeyNotFoundException if that column has not been
    /// added.
    /// </summary>
    public EntityField tan_action{
        get{
            return ((Dictionary<string, EntityField>)Current)["TAN_ACTION"];
        }
    }

    public EntityField tan_comment_given{
        get{
            return ((Dictionary<string, EntityField>)Current)["TAN_COMMENT_GIVEN"];
        }
    }

    public EntityField tan_id{
        get{
            return ((Dictionary<string, EntityField>)Current)["TAN_ID"];
        }
    }

    public EntityField tan_label{
        get{
            return ((Dictionary<string, EntityField>)Current)["TAN_LABEL"];
        }
    }

    public EntityField tan_logon_code{
        get{
            return ((Dictionary<string, EntityField>)Current)["TAN_LOGON_CODE"];
        }
    }

    public EntityField tan_machine{
        get{
            return ((Dictionary<string, EntityField>)Current)["TAN_MACHINE"];
        }
    }

    public EntityField tan_module{
        get{
            return ((Dictionary<string, EntityField>)Current)["TAN_MODULE"];
        }
    }

    /// <summary>
    /// NaturalKeyField is read through this accessor.
    /// </summary>
    public EntityField tan_nk{
        get{
            return ((Dictionary<string, EntityField>)Current)["TAN_NK"];
        }
    }

    public EntityField tan_sessionid{
        get{
            return ((Dictionary<string, EntityField>)Current)["TAN_SESSIONID"];
        }
    }

    public EntityField tan_table_name{
        get{
            return ((Dictionary<string, EntityField>)Current)["TAN_TABLE_NAME"];
        }
    }

    public EntityField tan_table_reference{
        get{
            return ((Dictionary<string, EntityField>)Current)["TAN_TABLE_REFERENCE"];
        }
    }

    public EntityField tan_time{
        get{
            return ((Dictionary<string, EntityField>)Current)["TAN_TIME"];
        }
    }

    public EntityField tan_time_cs{
        get{
            return ((Dictionary<string, EntityField>)Current)["TAN_TIME_CS"];
        }
    }

    /// <summary>
    /// The last column accessor; it follows the same lookup pattern as the rest.
    /// </summary>
    public EntityField tan_transaction_number{
        get{
            return ((Dictionary<string, EntityField>)Current)["TAN_TRANSACTION_NUMBER"];
        }
    }
}
}
