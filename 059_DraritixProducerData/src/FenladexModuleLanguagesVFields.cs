/*
 * Describes the read-only MODULE_LANGUAGES_V entity to the Draritix data layer as one shared field
 * collection. The static Current property builds the single instance on first use. Every
 * overridden property and column accessor then reads through that instance. The column accessors
 * fetch EntityField objects by upper-case column name from the collection's dictionary view. The
 * role properties (key, label, icon, audit, free-column) return those same objects under the names
 * the base class expects, so callers need not know the raw column strings.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Draritix.Data;
namespace Draritix.Producer.Data {
  public class FenladexModuleLanguagesVFields : EntityFieldCollection {
    /// <summary>
    /// PK, NK and FreeFields return these holders, and they read them from the shared Current
    /// instance rather than from this.
    /// </summary>
    private EntityField pk = null;
    private List<EntityField> _nk = null;
    private List<EntityField> _freeFields = null;
    /// <summary>
    /// Holds the shared instance behind Current; because the constructor is private, no code
    /// outside this class can create another one.
    /// </summary>
    private static FenladexModuleLanguagesVFields current;
    private FenladexModuleLanguagesVFields() : base() { }

    public static FenladexModuleLanguagesVFields Current {
      get {
        // The first access creates the instance, and later accesses return the same object, so
        // field objects taken from it are the same references each time.
        if (current == null) current = new FenladexModuleLanguagesVFields();
        return current;
      }
    }

    /// <summary>
    /// ApplicationPrefix and FreeColumnPrefix both return "mle", the same prefix that starts every
    /// column accessor name below.
    /// </summary>
    public override string ApplicationPrefix {
      get { return "mle"; }
    }

    /// <summary>
    /// 1 == 0 is false, so this entity reports that insert, update and delete are all not allowed.
    /// </summary>
    public override bool CanInsert {
      get { return 1 == 0; }
    }

    public override bool CanUpdate {
      get { return 1 == 0; }
    }

    public override bool CanDelete {
      get { return 1 == 0; }
    }

    /// <summary>
    /// Reading Current instead of this gives the same result, since the shared instance is the only
    /// one the class creates.
    /// </summary>
    public override EntityField PK {
      get { return Current.pk; }
    }

    public override EntityField NaturalKeyField {
      get { return Current.mle_nk; }
    }

    public override EntityField LabelField {
      get { return Current.mle_label; }
    }

    public override EntityField IconField {
      get { return Current.mle_icon_url; }
    }

    public override List<EntityField> NK {
      get { return Current._nk; }
    }

    public override List<EntityField> FreeFields {
      get { return Current._freeFields; }
    }

    /// <summary>
    /// The audit properties below pair each base-class audit role with an mle_ column accessor; for
    /// example, AuditLastUpdatedIn maps to mle_updated_in and AuditCreatedIn maps to
    /// mle_created_in.
    /// </summary>
    public override EntityField AuditDateCreated {
      get { return Current.mle_date_created; }
    }

    public override EntityField AuditCreatedIn {
      get { return Current.mle_created_in; }
    }

    public override EntityField AuditCreatedBy {
      get { return Current.mle_created_by; }
    }

    public override EntityField AuditTransactionCreated {
      get { return Current.mle_transaction_created; }
    }

    public override EntityField AuditSessionCreated {
      get { return Current.mle_session_created; }
    }

    public override EntityField AuditDateLastUpdated {
      get { return Current.mle_date_last_updated; }
    }

    public override EntityField AuditLastUpdatedIn {
      get { return Current.mle_updated_in; }
    }

    public override EntityField AuditLastUpdatedBy {
      get { return Current.mle_updated_by; }
    }

    public override EntityField AuditTransactionLastUpdated {
      get { return Current.mle_transaction_updated; }
    }

    public override EntityField AuditSessionLastUpdated {
      get { return Current.mle_session_updated; }
    }

    public override EntityField AuditDateInterfaceCreated {
      get { return Current.mle_date_intrf_created; }
    }

    public override EntityField AuditDateInterfaceLastUpdated {
      get { return Current.mle_date_intrf_last_updated; }
    }

    /// <summary>
    /// FreeColumnType points at MLE_COLUMN_TYPE, which sits alongside the ten numbered free columns
    /// mle_column1 to mle_column10.
    /// </summary>
    public override EntityField FreeColumnType {
      get { return Current.mle_column_type; }
    }

    public override string FreeColumnPrefix {
      get { return "mle"; }
    }

    public override EntityField AuditOrigSystemGroup {
      get { return Current.mle_orig_system_group; }
    }

    public override EntityField AuditOrigSystemReference {
      get { return Current.mle_orig_system_reference; }
    }

    public override string TableName {
      get { return "MODULE_LANGUAGES_V"; }
    }

    public override string TableShortKey {
      get { return "MLE"; }
    }

    /// <summary>
    /// Names a companion table that is kept separate from TableName, so queries built from the two
    /// properties target different tables.
    /// </summary>
    public override string TimeTravelTableName {
      get { return "MODULE_LANGUAGES_TT"; }
    }

    /// <summary>
    /// Starts as null, and only the protected setter changes it, so DefaultSelectFields returns
    /// null until something assigns a collection.
    /// </summary>
    private ReadOnlyCollection<EntityField> defaultSelectFields = null;
    public override ReadOnlyCollection<EntityField> DefaultSelectFields {
      get { return this.defaultSelectFields; }
      protected set { this.defaultSelectFields = value; }
    }

    /// <summary>
    /// Documentation and Example return the four-letter text "null", not a null reference, so a
    /// null check on them does not find them empty.
    /// </summary>
    public override string Documentation {
      get { return "null"; }
    }

    public override string Example {
      get { return "null"; }
    }

    /// <summary>
    /// The singular and plural display names come from the Properties.Entities resource class
    /// rather than from string literals here.
    /// </summary>
    public override string LabelSingular {
      get { return Properties.Entities.ModuleLanguage; }
    }

    public override string LabelPlural {
      get { return Properties.Entities.ModuleLanguages; }
    }

    /// <summary>
    /// Each accessor casts the shared collection to its Dictionary&lt;string, EntityField&gt; form
    /// and indexes it by the upper-case column name. If the name is not present, the dictionary
    /// indexer throws KeyNotFoundException instead of returning null.
    /// </summary>
    public EntityField mle_code {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_CODE"]; }
    }

    public EntityField mle_column1 {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_COLUMN1"]; }
    }

    public EntityField mle_column10 {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_COLUMN10"]; }
    }

    public EntityField mle_column2 {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_COLUMN2"]; }
    }

    public EntityField mle_column3 {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_COLUMN3"]; }
    }

    public EntityField mle_column4 {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_COLUMN4"]; }
    }

    public EntityField mle_column5 {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_COLUMN5"]; }
    }

    public EntityField mle_column6 {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_COLUMN6"]; }
    }

    public EntityField mle_column7 {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_COLUMN7"]; }
    }

    public EntityField mle_column8 {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_COLUMN8"]; }
    }

    public EntityField mle_column9 {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_COLUMN9"]; }
    }

    public EntityField mle_column_type {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_COLUMN_TYPE"]; }
    }

    public EntityField mle_created_by {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_CREATED_BY"]; }
    }

    public EntityField mle_created_in {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_CREATED_IN"]; }
    }

    public EntityField mle_date_created {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_DATE_CREATED"]; }
    }

    public EntityField mle_date_intrf_created {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_DATE_INTRF_CREATED"]; }
    }

    public EntityField mle_date_intrf_last_updated {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_DATE_INTRF_LAST_UPDATED"]; }
    }

    public EntityField mle_date_last_updated {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_DATE_LAST_UPDATED"]; }
    }

    public EntityField mle_description {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_DESCRIPTION"]; }
    }

    public EntityField mle_documentation {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_DOCUMENTATION"]; }
    }

    public EntityField mle_icon_url {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_ICON_URL"]; }
    }

    public EntityField mle_id {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_ID"]; }
    }

    public EntityField mle_label {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_LABEL"]; }
    }

    /// <summary>
    /// Backs NaturalKeyField above, just as mle_label backs LabelField and mle_icon_url backs
    /// IconField, so both routes give the same field object.
    /// </summary>
    public EntityField mle_nk {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_NK"]; }
    }

    public EntityField mle_orig_system_group {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_ORIG_SYSTEM_GROUP"]; }
    }

    public EntityField mle_orig_system_reference {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_ORIG_SYSTEM_REFERENCE"]; }
    }

    public EntityField mle_session_created {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_SESSION_CREATED"]; }
    }

    public EntityField mle_session_updated {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_SESSION_UPDATED"]; }
    }

    public EntityField mle_transaction_created {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_TRANSACTION_CREATED"]; }
    }

    public EntityField mle_transaction_updated {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_TRANSACTION_UPDATED"]; }
    }

    public EntityField mle_updated_by {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_UPDATED_BY"]; }
    }

    public EntityField mle_updated_in {
      get { return ((Dictionary<string, EntityField>)Current)["MLE_UPDATED_IN"]; }
    }
  } // Entity Class
} // Namespace
