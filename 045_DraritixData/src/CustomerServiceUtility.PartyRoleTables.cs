/*
 * Builds version 9 table specifications for three tables: the user details that applications
 * report from data containers, the catalogue of functions that roles can grant, and the roles each
 * party defines. Each getter follows the same steps. It creates a specification from a table name
 * and code constant, sets its documentation, adds columns in a fixed order, registers indexes and
 * default central logging metrics, and returns the result. owner and executionOptions are passed
 * to every helper, while manager goes only to the metrics call. The getters share no state and do
 * not call one another, so they can be called in any order.
 */
using System;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

public static partial class CustomerServiceUtility
{
  #region Tables getters

  /// <summary>
  /// Builds the specification of the application users table. Each combination of a user identifier
  /// and a details fingerprint takes one row, carrying a data container, the reporting
  /// installation, many optional detail columns and a guid column. The unique pair iuid and
  /// additional_information_md5 stops a repeated report of unchanged details from adding a second
  /// row.
  /// </summary>
  public static TableSpecification GetCsIuidApplicationUsersTableSpecificationV9(
    GlobalState                owner, 
    ExecutionOptions           executionOptions, 
    IProviderManager     manager)
  {
    // Every later step adds to this object, so it has to exist before the first AddColumn or index
    // call.
    var result =
      NewTableSpecification(
        owner,
        executionOptions,
        CsIuidApplicationUsersTableName, 
        CsIuidApplicationUsersTableCode);

    // This text is only stored on the specification and plays no part in how columns or indexes
    // are built.
    result.Documentation = "Details of the users of the platforms behind data containers, as reported by Draritix applications, stored once per combination of user and details.";

    // Decimal columns pass null in the length slot and 15 and 0 in the next two, read as precision
    // and scale. That allows whole numbers of up to 15 digits, at most 999,999,999,999,999. The
    // boolean is true here, which matches the documentation that seq is normally empty.
    AddColumn(
      owner, 
      executionOptions, 
      result, 
      "seq", 
      "decimal", 
      null, new short?((short)(15)), new short?((short)(0)), 
      true,
      documentation:
        "Sequence number of the row; normally empty."
    );

    // dcr_id is passed false, unlike the optional detail columns. The non-unique index
    // cs_iar_dcr_fk covers it so that rows can be looked up by data container.
    AddColumn(
      owner, 
      executionOptions, 
      result, 
      "dcr_id", 
      "decimal", 
      null, new short?((short)(15)), new short?((short)(0)), 
      false,
      documentation:
        "Identifier of the data container where the user details were found."
    );

    // iuid is required and leads the unique key cs_iar_nk. One user can therefore have several
    // rows only when their details fingerprints differ.
    AddColumn(
      owner, 
      executionOptions, 
      result, 
      "iuid", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      false,
      documentation: 
        "Draritix user identifier the user details belong to."
    );

    // draretro is required and indexed alone by cs_iar_n3, but it is not part of the unique key. A
    // second installation that reports identical details for the same iuid therefore hits the
    // existing key and cannot add a row.
    AddColumn(
      owner, 
      executionOptions, 
      result, 
      "draretro", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      false,
      documentation: 
        "Draritix installation identifier that reported the user details."
    );

    // The fingerprint is required and pairs with iuid in cs_iar_nk. For iuid A, fingerprints X and
    // Y give two rows, while a second X for A breaks the key. Only the column is declared here;
    // nothing in this getter computes the fingerprint.
    AddColumn(
      owner, 
      executionOptions, 
      result, 
      "additional_information_md5", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      false,
      documentation:
        "Fingerprint of the user details, so that each combination of user identifier and details is stored only once."
    );

    // Each column from here through support_user_first_name passes true, so a report may leave any
    // of them empty. The lengths differ: a literal 60 here and for the phone, title and
    // nationality columns, and IUID_COLUMN_MAX_LENGTH for most others.
    AddColumn(
      owner, 
      executionOptions, 
      result, 
      "caller_appl_user", 
      "string", 
      60, 
      null, null, 
      true,
      documentation:
        "User logged on to the application that reported the user details."
    );

    // user_language allows 35 characters and user_gender allows 30, the two smallest literal
    // limits in this table.
    AddColumn(
      owner, 
      executionOptions, 
      result, 
      "user_language", 
      "string", 
      35, 
      null, null, 
      true,
      documentation:
        "Language of the user in the data container, as the platform reports it."
    );

    AddColumn(
      owner, 
      executionOptions, 
      result, 
      "user_gender", 
      "string", 
      30, 
      null, null, 
      true,
      documentation:
        "Gender of the user in the data container, as the platform reports it."
    );

    // The name columns use the shared IUID_COLUMN_MAX_LENGTH rather than a literal. Changing that
    // constant also changes the limits of iuid, draretro, the fingerprint and most detail columns,
    // including in the other two getters.
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "user_full_name", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Full name of the user in the data container."
    );

    AddColumn(
      owner, 
      executionOptions,
      result, 
      "user_first_name",
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "First name of the user in the data container."
    );

    AddColumn(
      owner, 
      executionOptions,
      result, 
      "user_last_name",
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Last name of the user in the data container."
    );

    AddColumn(
      owner, 
      executionOptions,
      result, 
      "user_email_address", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Email address of the user in the data container."
    );

    // The personal phone columns use a literal 60, while company_phone uses
    // IUID_COLUMN_MAX_LENGTH. The two limits move independently if the constant changes.
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "user_mobile_number", 
      "string", 
      60, 
      null, null, 
      true,
      documentation:
        "Mobile phone number of the user in the data container."
    );

    AddColumn(
      owner, 
      executionOptions,
      result, 
      "user_phone_number", 
      "string", 
      60, 
      null, null, 
      true,
      documentation:
        "Phone number of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "user_title", 
      "string", 
      60, 
      null, null, 
      true,
      documentation:
        "Title of the user in the data container, such as a job title."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "user_nationality", 
      "string", 
      60, 
      null, null, 
      true,
      documentation:
        "Nationality of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "company_name", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Name of the company of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "company_phone", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Phone number of the company of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "user_middle_name",
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Middle name of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "user_linkedin", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "LinkedIn profile of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "user_skype", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Skype name of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "user_twitter", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Twitter account of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "user_web_site", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Web site of the user in the data container."
    );
    
    // company_id and company_siret_number take a literal limit of 100 instead of the shared
    // constant.
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "company_id", 
      "string", 
      100, 
      null, null, 
      true,
      documentation:
        "Identifier of the company of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "company_coc_number", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Chamber of Commerce number of the company of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "company_vat_number", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "VAT number of the company of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "company_rsin_number", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "RSIN number of the company of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "company_siret_number", 
      "string", 
      100, 
      null, null, 
      true,
      documentation:
        "SIRET number of the company of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "company_legal_structure", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Legal form of the company of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "company_email_address", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Email address of the company of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "company_web_site", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Web site of the company of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "company_address_line_1", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "First address line of the company of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "company_address_line_2", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Second address line of the company of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "company_address_line_3", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Third address line of the company of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "company_zip_code", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Postal code of the company of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "company_city", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "City of the company of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "company_state", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "State or province of the company of the user in the data container."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "company_country", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, true,
      documentation:
        "Country of the company of the user in the data container."
    );
    
    // The largest literal limit, 1000, goes to trade names, which are kept in one string column
    // for all names of the company.
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "company_tradenames", 
      "string", 
      1000, 
      null, null, 
      true,
      documentation:
        "Trade names of the company of the user in the data container."
    );
    
    // The application name and version are optional, so a row can exist without them. Among the
    // named columns, only dcr_id, iuid, draretro and the fingerprint are required.
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "application_name", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Name of the Draritix application that reported the user details."
    );

    AddColumn(
      owner, 
      executionOptions,
      result, 
      "application_version", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Version of the Draritix application that reported the user details."
    );

    // The support_ columns hold details from support registration alongside the ones the platform
    // reports. For example, user_first_name and support_user_first_name may both be filled with
    // different values in one row.
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "support_company_name", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Company name from support registration."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "support_user_gender", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "User gender from support registration."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "support_user_email_address", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "User email address from support registration."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "support_user_phone_skype", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Skype name of the user from the support registration."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "support_user_phone_work", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Work phone number of the user from the support registration."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "support_user_last_name", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "User last name from support registration."
    );
    
    AddColumn(
      owner, 
      executionOptions,
      result, 
      "support_user_first_name", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "User first name from support registration."
    );
    
    // The guid column is named by CsUnmappedIuidsTableCode, the same constant the other two
    // getters use for their guid column. It is required, and cs_iar_uk_uid makes it unique.
    AddColumn(
      owner, 
      executionOptions, 
      result, 
      CsUnmappedIuidsTableCode, 
      "guid", 
      null, null, null, 
      false,
      documentation: "Unique identifier.");
    

    // The boolean after each index name is true for the pk, uk and nk indexes and false for the n1
    // to n3 and fk indexes. The key indexes reject duplicate values, while the others only serve
    // lookups.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_iar_pk",
        true,
        new[]
        {
          ID_COLUMN
        })
    );

    // Each value of ORIG_SYSTEM_REFERENCE may appear in at most one row of this table.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_iar_uk_ose",
        true,
        new[]
        {
          ORIG_SYSTEM_REFERENCE
        })
    );

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_iar_uk_uid",
        true,
        new[]
        {
          CsUnmappedIuidsTableCode
        })
    );

    // This index is unique over the pair, which carries out the once-per-combination rule in the
    // table documentation. (A, X) and (A, Y) may coexist, but a second (A, X) may not, and neither
    // dcr_id nor draretro takes part in the check.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_iar_nk",
        true,
        new[]
        {
          "iuid",
          "additional_information_md5"
        })
    );

    // cs_iar_n1 covers iuid alone, so all detail rows of one user can be looked up without the
    // fingerprint. cs_iar_n2 does the same for the fingerprint alone.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_iar_n1",
        false,
        new[]
        {
          "iuid"
        })
    );

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_iar_n2",
        false,
        new[]
        {
          "additional_information_md5"
        })
    );

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_iar_n3",
        false,
        new[]
        {
          "draretro"
        })
    );

    // This index is non-unique, so one data container may report many users and many rows may
    // share one dcr_id.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_iar_dcr_fk",
        false,
        new[]
        {
          "dcr_id"
        })
    );

    // In this getter the metrics are added after the indexes, while the other two add them before
    // their indexes. All three pass the same false and true flags.
    AddDefaultCentralLoggingMetrics( 
      owner,
      executionOptions,
      manager,
      result,
      false,
      true);

    return result;

  }

  /// <summary>
  /// Builds the specification of the function catalogue. Each function is identified by a code that
  /// must be unique across the whole table, not per party as role codes are. It also carries an
  /// optional description, a required one-character flag and a unique guid.
  /// </summary>
  public static TableSpecification GetCsFunctionsTableSpecificationV9(
    GlobalState                owner, 
    ExecutionOptions           executionOptions, 
    IProviderManager     manager)
  {
    var result = 
      NewTableSpecification(
        owner,
        executionOptions,
        CsFunctionsTableName, 
        CsFunctionsTableCode);

    result.Documentation = "Functions, also called privileges, which a party role can grant, such as listing the users of Draritix Cloud.";

    // The limit of 60 characters covers codes in the style of the example, such as
    // fenladex-cloud-users-list. The unique index cs_ftn_nk enforces that each code appears only
    // once.
    AddColumn(
      owner, 
      executionOptions, 
      result, 
      "code", 
      "string", 
      60, 
      null, null, 
      false,
      documentation:
        "Unique code of the function, such as fenladex-cloud-users-list."
    );

    // This column is optional. Its documentation allows it to hold a reference to a translated
    // text instead of the text itself.
    AddColumn(
      owner, 
      executionOptions, 
      result, 
      "description", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Description of the function, possibly as a reference to a translated text."
    );

    // The flag is required and limited to one character; this getter sets no list of allowed
    // values, only the length.
    AddColumn(
      owner, 
      executionOptions, 
      result, 
      "party_configurable_flag", 
      "string", 
      1, 
      null, null, 
      false,
      documentation:
        "Whether a party can grant and revoke this function in its own roles."
    );

    // This follows the same guid pattern as the users table: the column is required and made
    // unique by cs_ftn_uk_uid.
    AddColumn(
      owner, 
      executionOptions, 
      result, 
      CsUnmappedIuidsTableCode, 
      "guid", 
      null, null, null, 
      false,
      documentation: 
        "Unique identifier of the function.");

    // Here the metrics are registered before any index, with the same flags as in the other
    // getters.
    AddDefaultCentralLoggingMetrics( 
      owner,
      executionOptions,
      manager,
      result,
      false,
      true);

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_ftn_pk",
        true,
        new[]
        {
          ID_COLUMN
        })
    );

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_ftn_nk",
        true,
        new[]
        {
          "code"
        })
    );

    // Each value of ORIG_SYSTEM_REFERENCE may appear in at most one function row.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_ftn_uk_ose",
        true,
        new[]
        {
          ORIG_SYSTEM_REFERENCE
        })
    );

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_ftn_uk_uid",
        true,
        new[]
        {
          CsUnmappedIuidsTableCode
        })
    );

    return result;
  }

  /// <summary>
  /// Builds the specification of party roles. Each role belongs to one party through pty_id, and
  /// its code only has to be unique within that party. It also has an optional description and a
  /// unique guid column.
  /// </summary>
  public static TableSpecification GetCsPartyRolesTableSpecificationV9(
    GlobalState                owner, 
    ExecutionOptions           executionOptions, 
    IProviderManager     manager)
  {
    var result =
      NewTableSpecification(
        owner,
        executionOptions,
        CsPartyRolesTableName, 
        CsPartyRolesTableCode);

    result.Documentation = "Roles which a party defines to group functions, which are then assigned to the users of the party.";

    // pty_id has the same 15-digit whole-number shape as dcr_id. It is required, so no role exists
    // without a party, and cs_pre_pty_fk indexes it.
    AddColumn(
      owner, 
      executionOptions, 
      result, 
      "pty_id", 
      "decimal", 
      null, new short?((short)(15)), new short?((short)(0)), 
      false,
      documentation:
        "Identifier of the party that defines the role."
    );

    // The role code has the same 60-character limit as a function code, but here uniqueness comes
    // from the pair with pty_id in cs_pre_nk rather than from the code alone.
    AddColumn(
      owner, 
      executionOptions, 
      result, 
      "code", 
      "string", 
      60, 
      null, null,
      false,
      documentation:
        "Code of the role, unique within the party."
    );

    AddColumn(
      owner, 
      executionOptions, 
      result, 
      "description", 
      "string", 
      IUID_COLUMN_MAX_LENGTH, 
      null, null, 
      true,
      documentation:
        "Description of the role."
    );

    // The guid is required, and cs_pre_uk_uid makes it unique across all parties.
    AddColumn(
      owner, 
      executionOptions, 
      result, 
      CsUnmappedIuidsTableCode, 
      "guid", 
      null, null, null, 
      false,
      documentation: 
        "Unique identifier of the role.");

    AddDefaultCentralLoggingMetrics( 
      owner,
      executionOptions,
      manager,
      result,
      false,
      true);

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_pre_pk",
        true,
        new[]
        {
          ID_COLUMN
        })
    );

    // For example, parties 1 and 2 may each define a role coded admin, but party 1 cannot define
    // two roles coded admin.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_pre_nk",
        true,
        new[]
        {
          "pty_id",
          "code"
        })
    );

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_pre_uk_ose",
        true,
        new[]
        {
          ORIG_SYSTEM_REFERENCE
        })
    );

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_pre_uk_uid",
        true,
        new[]
        {
          CsUnmappedIuidsTableCode
        })
    );
    
    // This index is non-unique, so one party may define any number of roles and all of them can be
    // found through pty_id.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_pre_pty_fk",
        false,
        new[]
        {
          "pty_id"
        })
    );

    return result;
  }  

  #endregion
}
