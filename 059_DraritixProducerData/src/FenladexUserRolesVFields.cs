/*
 * Supplies the field metadata for the USER_ROLES_V view to the Draritix.Data entity layer by
 * overriding EntityFieldCollection members. One shared instance is created lazily through Current.
 * The key, natural-key and free-field list properties read from that shared instance rather than
 * from this. The label, natural-key, audit and column-type properties each forward to a named
 * field getter, and each getter looks its field up by upper-case column name through the base
 * indexer. Insert, update and delete all report false, and the remaining members return fixed
 * table names, prefixes and descriptive text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Draritix.Data;

namespace Draritix.Producer.Data
{
  #region User ROLES

  /// <summary>
  /// The class is public but its only constructor is private, so outside code reaches the
  /// collection only through Current.
  /// </summary>
  public class FenladexUserRolesVFields: EntityFieldCollection
  {
    /// <summary>
    /// Primary key field.
    ///</summary>
    private EntityField pk;

    /// <summary>
    /// Natural key fields.
    ///</summary>
    private List<EntityField> _nk;

    /// <summary>
    /// Non-audit fields.
    ///</summary>
    private List<EntityField> _freeFields;

    /// <summary>
    /// The singleton instance.
    /// </summary>
    private static FenladexUserRolesVFields current;

    /// <summary>
    /// Default select fields.
    /// </summary>
    private ReadOnlyCollection< EntityField > defaultSelectFields;

    /// <summary>
    /// Assigns nothing, so pk, _nk, _freeFields and defaultSelectFields keep their default null
    /// values unless other code sets them; defaultSelectFields can be assigned through the
    /// protected setter of DefaultSelectFields.
    /// </summary>
    private FenladexUserRolesVFields()
    {
    }

    /// <summary>
    /// Lazy loaded singleton instance.
    /// </summary>
    public static FenladexUserRolesVFields Current
    {
      get
      {
        // The first access creates the instance, and every later access returns that same object,
        // so all callers share the key and field lists read through Current.
        if (current == null)
        {
          current = new FenladexUserRolesVFields();
        }

        return current;
      }
    }

    /// <summary>
    /// Prefix to use for all fields names, defaults to asterisk.
    /// </summary>
    public override string ApplicationPrefix
    {
      get
      {
        return "*";
      }
    }

    /// <summary>
    /// Can insert new records in all matching fields.
    /// </summary>
    public override bool CanInsert
    {
      get
      {
        // 0 != 0 is a constant false, so the view reports that rows cannot be inserted; CanUpdate
        // and CanDelete below return the same constant.
        return 0 != 0;
      }
    }

    /// <summary>
    /// Can update new records in all matching fields.
    /// </summary>
    public override bool CanUpdate
    {
      get
      {
        return 0 != 0;
      }
    }

    /// <summary>
    /// Can delete new records in all matching fields.
    /// </summary>
    public override bool CanDelete
    {
      get
      {
        return 0 != 0;
      }
    }

    public override EntityField PK
    {
      get
      {
        // Reads pk from Current rather than this; because the private constructor is called only
        // from Current, the two refer to the same instance.
        return Current.pk;
      }
    }

    /// <summary>
    /// The top natural key field; may be null.
    /// </summary>
    public override EntityField NaturalKeyField
    {
      get
      {
        // Resolves to the URE_NK column through the ure_nk getter, so the result is whatever the
        // base indexer returns for that name.
        return Current.ure_nk;
      }
    }

    public override EntityField LabelField
    {
      get
      {
        // The label column is URE_LABEL, reached through the ure_label getter.
        return Current.ure_label;
      }
    }

    public override EntityField IconField
    {
      get
      {
        // The view has no icon column, so callers get null here and must handle it.
        return null;
      }
    }

    public override List<EntityField> NK
    {
      get
      {
        // Like PK, this returns the list held by the shared instance, so every caller sees the
        // same List object and any change to it is visible to all of them.
        return Current._nk;
      }
    }

    public override List<EntityField> FreeFields
    {
      get
      {
        return Current._freeFields;
      }
    }

    public override EntityField AuditDateCreated
    {
      get
      {
        // Each audit property maps one audit role to one URE_ column getter. The names do not
        // always line up: AuditDateLastUpdated maps to URE_DATE_LAST_UPDATED, but
        // AuditLastUpdatedIn maps to URE_UPDATED_IN, without LAST.
        return Current.ure_date_created;
      }
    }

    public override EntityField AuditCreatedIn
    {
      get
      {
        return Current.ure_created_in;
      }
    }

    public override EntityField AuditCreatedBy
    {
      get
      {
        return Current.ure_created_by;
      }
    }

    public override EntityField AuditTransactionCreated
    {
      get
      {
        return Current.ure_transaction_created;
      }
    }

    public override EntityField AuditSessionCreated
    {
      get
      {
        return Current.ure_session_created;
      }
    }

    public override EntityField AuditDateLastUpdated
    {
      get
      {
        return Current.ure_date_last_updated;
      }
    }

    public override EntityField AuditLastUpdatedIn
    {
      get
      {
        return Current.ure_updated_in;
      }
    }

    public override EntityField AuditLastUpdatedBy
    {
      get
      {
        return Current.ure_updated_by;
      }
    }

    public override EntityField AuditTransactionLastUpdated
    {
      get
      {
        return Current.ure_transaction_updated;
      }
    }

    public override EntityField AuditSessionLastUpdated
    {
      get
      {
        return Current.ure_session_updated;
      }
    }

    public override EntityField AuditDateInterfaceCreated
    {
      get
      {
        return Current.ure_date_intrf_created;
      }
    }

    public override EntityField AuditDateInterfaceLastUpdated
    {
      get
      {
        return Current.ure_date_intrf_last_updated;
      }
    }

    public override EntityField FreeColumnType
    {
      get
      {
        // The type of the free columns is stored in URE_COLUMN_TYPE, reached through the
        // ure_column_type getter.
        return Current.ure_column_type;
      }
    }

    public override string FreeColumnPrefix
    {
      get
      {
        // Returned as a fixed literal. The getters below expose the numbered columns URE_COLUMN1
        // through URE_COLUMN10.
        return "*COLUMN";
      }
    }

    public override EntityField AuditOrigSystemGroup
    {
      get
      {
        return Current.ure_orig_system_group;
      }
    }

    public override EntityField AuditOrigSystemReference
    {
      get
      {
        return Current.ure_orig_system_reference;
      }
    }

    public override string TableName
    {
      get
      {
        // This is the name of the live view the fields belong to; TimeTravelTableName adds a _tt
        // suffix to it.
        return "USER_ROLES_V";
      }
    }

    /// <summary>
    /// Get the manifest short table name.
    /// This is for example 'gla' for the table 'item_groups_accounts'.
    /// </summary>
    public override string TableShortKey
    {
      get
      {
        // This short key differs from the field prefixes ure, rle and usr used by the getters; it
        // matches the alias url that the Example query gives to user_roles.
        return "URL";
      }
    }

    /// <summary>
    /// Get the time travel table name.
    /// <p></p>
    /// The difference between the time travel fields and the principle table fields may
    /// be useful for answer the following question: what has been deleted from a live table
    /// without dampering the start date of the time travel row.
    ///</summary>
    public override string TimeTravelTableName
    {
      get
      {
        // Built as TableName plus the suffix _tt, i.e. USER_ROLES_V followed by _tt.
        return "USER_ROLES_V_tt";
      }
    }

    public override ReadOnlyCollection< EntityField > DefaultSelectFields
    {
      get
      {
        // Unlike PK, NK and FreeFields, this reads the field of this instance directly rather than
        // through Current, and it stays null until the protected setter assigns it.
        return defaultSelectFields;
      }
      protected set { defaultSelectFields = value; }
    }

    public override string Documentation
    {
      get
      {
        // Returns fixed descriptive text; nothing in the class derives it from the fields.
        return "Per user role relatie view";
      }
    }

    public override string Example
    {
      get
      {
        // The sample query joins the users, user_roles and roles tables on usr_id and rol_id and
        // filters on logon code and application; it does not select from USER_ROLES_V itself.
        return "select usr.usr_code, rol.rol_code from users usr, user_roles url, roles rol where usr.id = url.usr_id and rol.id = url.rol_id and usr.logon_code = 'PUBLIC' and usr.application = 'ORI'";
      }
    }

    public override string LabelSingular
    {
      get
      {
        // LabelSingular and LabelPlural return fixed display text for one row and for many rows.
        return "Een rol van de gebruiker";
      }
    }

    public override string LabelPlural
    {
      get
      {
        return "De rollen van de gebruiker";
      }
    }

    #region Getters for individual fields.

    /// <summary>
    /// Each getter passes its upper-case column name to the base indexer, so renaming a column
    /// means changing the string literal here; what comes back for a name the base collection lacks
    /// depends on EntityFieldCollection.
    /// </summary>
    public EntityField rle_code
    {
      get
      {
        return this[
          "RLE_CODE"];
      }
    }

    public EntityField rle_description
    {
      get
      {
        return this[
          "RLE_DESCRIPTION"];
      }
    }

    public EntityField rle_id
    {
      get
      {
        return this[
          "RLE_ID"];
      }
    }

    /// <summary>
    /// The numbered columns are listed in string order (1, 10, 2, 3 and so on), not numeric order,
    /// which matches the alphabetical ordering of all getters in this region.
    /// </summary>
    public EntityField ure_column1
    {
      get
      {
        return this[
          "URE_COLUMN1"];
      }
    }

    public EntityField ure_column10
    {
      get
      {
        return this[
          "URE_COLUMN10"];
      }
    }

    public EntityField ure_column2
    {
      get
      {
        return this[
          "URE_COLUMN2"];
      }
    }

    public EntityField ure_column3
    {
      get
      {
        return this[
          "URE_COLUMN3"];
      }
    }

    public EntityField ure_column4
    {
      get
      {
        return this[
          "URE_COLUMN4"];
      }
    }

    public EntityField ure_column5
    {
      get
      {
        return this[
          "URE_COLUMN5"];
      }
    }

    public EntityField ure_column6
    {
      get
      {
        return this[
          "URE_COLUMN6"];
      }
    }

    public EntityField ure_column7
    {
      get
      {
        return this[
          "URE_COLUMN7"];
      }
    }

    public EntityField ure_column8
    {
      get
      {
        return this[
          "URE_COLUMN8"];
      }
    }

    public EntityField ure_column9
    {
      get
      {
        return this[
          "URE_COLUMN9"];
      }
    }

    public EntityField ure_column_type
    {
      get
      {
        return this[
          "URE_COLUMN_TYPE"];
      }
    }

    public EntityField ure_created_by
    {
      get
      {
        return this[
          "URE_CREATED_BY"];
      }
    }

    public EntityField ure_created_in
    {
      get
      {
        return this[
          "URE_CREATED_IN"];
      }
    }

    public EntityField ure_date_created
    {
      get
      {
        return this[
          "URE_DATE_CREATED"];
      }
    }

    public EntityField ure_date_intrf_created
    {
      get
      {
        return this[
          "URE_DATE_INTRF_CREATED"];
      }
    }

    public EntityField ure_date_intrf_last_updated
    {
      get
      {
        return this[
          "URE_DATE_INTRF_LAST_UPDATED"];
      }
    }

    public EntityField ure_date_last_updated
    {
      get
      {
        return this[
          "URE_DATE_LAST_UPDATED"];
      }
    }

    public EntityField ure_documentation
    {
      get
      {
        return this[
          "URE_DOCUMENTATION"];
      }
    }

    /// <summary>
    /// PK does not use this getter; it returns the private pk field of the shared instance instead.
    /// </summary>
    public EntityField ure_id
    {
      get
      {
        return this[
          "URE_ID"];
      }
    }

    public EntityField ure_label
    {
      get
      {
        return this[
          "URE_LABEL"];
      }
    }

    /// <summary>
    /// NaturalKeyField returns this getter's result, while NK returns the separate _nk list, so the
    /// two can differ.
    /// </summary>
    public EntityField ure_nk
    {
      get
      {
        return this[
          "URE_NK"];
      }
    }

    public EntityField ure_orig_system_group
    {
      get
      {
        return this[
          "URE_ORIG_SYSTEM_GROUP"];
      }
    }

    public EntityField ure_orig_system_reference
    {
      get
      {
        return this[
          "URE_ORIG_SYSTEM_REFERENCE"];
      }
    }

    public EntityField ure_session_created
    {
      get
      {
        return this[
          "URE_SESSION_CREATED"];
      }
    }

    public EntityField ure_session_updated
    {
      get
      {
        return this[
          "URE_SESSION_UPDATED"];
      }
    }

    public EntityField ure_transaction_created
    {
      get
      {
        return this[
          "URE_TRANSACTION_CREATED"];
      }
    }

    public EntityField ure_transaction_updated
    {
      get
      {
        return this[
          "URE_TRANSACTION_UPDATED"];
      }
    }

    public EntityField ure_updated_by
    {
      get
      {
        return this[
          "URE_UPDATED_BY"];
      }
    }

    public EntityField ure_updated_in
    {
      get
      {
        return this[
          "URE_UPDATED_IN"];
      }
    }

    /// <summary>
    /// None of the overrides above reads the usr_ or rle_ getters; they are reached only by code
    /// that names them directly.
    /// </summary>
    public EntityField usr_code
    {
      get
      {
        return this[
          "USR_CODE"];
      }
    }

    public EntityField usr_id
    {
      get
      {
        return this[
          "USR_ID"];
      }
    }

    public EntityField usr_logon_code
    {
      get
      {
        return this[
          "USR_LOGON_CODE"];
      }
    }

    public EntityField usr_name
    {
      get
      {
        return this[
          "USR_NAME"];
      }
    }

    #endregion
  }

  #endregion USER ROLES
}
