/*
 * Builds the table specification for the CS_IUIDS table, one row per user identifier. The row
 * holds a flag to refuse that user's use, a snapshot of details taken when the identifier was
 * first seen, back-office registration details and optional links to Draritix Vision person and
 * company identifiers. One method does all the work in sequence: it creates the specification from
 * the table name and code constants, sets its documentation, adds the columns, declares seven
 * indexes (four unique, three not) and then adds the default central logging metrics. Only that
 * last step uses the provider manager.
 */
using Draritix.Basics;

namespace Draritix.Data;

public static partial class CustomerServiceUtility
{
    #region Columns.

    /// <summary>
    ///     Schema for (system) table 'CS_IUIDS' to be used for a response from the cloud services.
    /// </summary>
    /// <param name="owner">
    ///     Container passed on logging.
    /// </param>
    /// <param name="executionOptions">
    ///     Execution options passed when quering the table specification.
    /// </param>
    /// <returns>
    ///     The (serialized) object.
    /// </returns>
    public static TableSpecification GetCsIuidsTableSpecificationV9(GlobalState owner,
                                                                    ExecutionOptions executionOptions,
                                                                    IProviderManager manager
    )
    {
        // Every later step mutates this one object, which is what the method returns, so all
        // additions must come after this call and before the return.
        var result = NewTableSpecification(
                                                     owner,
                                                     executionOptions,
                                                     CsIuidsTableName,
                                                     CsIuidsTableCode
                                                    );

        // Table-level documentation; each column below also carries its own documentation text,
        // passed through AddColumn.
        result.Documentation = "Draritix users as identified by their IUID, with the first time they were seen and the instruction to refuse their use.";

        // Precision 15 with scale 0 allows whole numbers only, up to 999,999,999,999,999. The
        // explicit null default and the nullable flag let rows leave the sequence empty.
        AddColumn(owner, executionOptions, result, "seq", "decimal", precision: 15, scale: 0, nullable: true, documentation: "Sequence number of the row; normally empty.", defaultValue: null);

        // The identifier itself is the only non-nullable text column. Its width, like most text
        // columns here, comes from IUID_COLUMN_MAX_LENGTH, so changing that constant resizes all
        // of them together.
        AddColumn(owner, executionOptions, result, "iuid", "string", maxLength: IUID_COLUMN_MAX_LENGTH, nullable: false, documentation: "Draritix user identifier, combining the user, the data container and the installation.");
        // Fixed widths such as 100 here, 2000 for notes and 250 or 60 further down do not follow
        // IUID_COLUMN_MAX_LENGTH and must be changed one by one.
        AddColumn(owner, executionOptions, result, "provider_name", "string", maxLength: 100, nullable: true, documentation: "Name of the driver in use when the IUID was first seen.");
        AddColumn(owner, executionOptions, result, "description", "string", maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true, documentation: "Free-text description of the IUID; empty when not given.");
        AddColumn(owner, executionOptions, result, "notes", "string", maxLength: 2000, nullable: true, documentation: "Free-text notes on the IUID; empty when not given.");

        // Non-nullable with the default written as the string "false", the same way defaults are
        // passed to AddColumn elsewhere, rather than as a bool value.
        AddColumn(owner, executionOptions, result, "close_application_flag", "boolean", nullable: false, defaultValue: "false", documentation: "Whether the use of Draritix products by this user is refused after logging on.");
        // The column name is taken from the constant CsUnmappedIuidsTableCode and typed as a
        // non-nullable guid. The unique index cs_iud_uk_uid below refers to the same constant, so
        // renaming it changes both the column and that index.
        AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, "guid", nullable: false, documentation: "Unique identifier.");
        // The first_* columns from here to first_support_user_language_code are all nullable and
        // describe the context at the moment the identifier was first seen.
        AddColumn(owner, executionOptions, result, "first_gui_ip_address_ext", "string", maxLength: 250, documentation: "IP address of the user as seen from the internet when the IUID was first seen.", nullable: true);
        AddColumn(owner, executionOptions, result, "first_draretro", "string", maxLength: IUID_COLUMN_MAX_LENGTH, documentation: "Draritix installation identifier when the IUID was first seen.", nullable: true);
        AddColumn(owner, executionOptions, result, "first_license_contract_code", "string", maxLength: IUID_COLUMN_MAX_LENGTH, documentation: "Contract code of the licence when the IUID was first seen.", nullable: true);
        AddColumn(owner, executionOptions, result, "first_data_container_id", "string", maxLength: IUID_COLUMN_MAX_LENGTH, documentation: "Identifier of the data container when the IUID was first seen.", nullable: true);
        AddColumn(owner, executionOptions, result, "first_gui_os_user", "string", maxLength: 60, documentation: "Operating system user running the application when the IUID was first seen.", nullable: true);
        AddColumn(owner, executionOptions, result, "first_gui_machine", "string", maxLength: 250, documentation: "Name of the machine running the application when the IUID was first seen.", nullable: true);
        AddColumn(owner, executionOptions, result, "first_version_label", "string", maxLength: 250, documentation: "Version of the application when the IUID was first seen.", nullable: true);
        AddColumn(owner, executionOptions, result, "first_pool_identity", "string", maxLength: 60, documentation: "Pool identity of the user when the IUID was first seen.", nullable: true);
        // The first_support_* columns copy the support registration at first sighting, while the
        // reg_* columns further down hold the back-office values. The two sets can differ for the
        // same row.
        AddColumn(owner, executionOptions, result, "first_support_company_name", "string", maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true, documentation: "Company name from the support registration when the IUID was first seen.");
        // Width 1 leaves room for a single character only. The back-office gender column below
        // uses the same limit.
        AddColumn(owner, executionOptions, result, "first_support_user_gender", "string", maxLength: 1, nullable: true, documentation: "Gender of the user from the support registration when the IUID was first seen.");
        AddColumn(owner, executionOptions, result, "first_support_user_email_address", "string", maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true, documentation: "Email address of the user from the support registration when the IUID was first seen.");
        AddColumn(owner, executionOptions, result, "first_support_user_phone_work", "string", maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true, documentation: "Work phone number of the user from the support registration when the IUID was first seen.");
        AddColumn(owner, executionOptions, result, "first_support_user_last_name", "string", maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true, documentation: "Last name of the user from the support registration when the IUID was first seen.");
        AddColumn(owner, executionOptions, result, "first_support_user_first_name", "string", maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true, documentation: "First name of the user from the support registration when the IUID was first seen.");
        // The two first_office_* columns come from the Microsoft Office sign-on rather than the
        // support registration and sit between the support columns.
        AddColumn(owner, executionOptions, result, "first_office_user_email_address", "string", maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true, documentation: "Email address of the user signed on to Microsoft Office when the IUID was first seen.");
        AddColumn(owner, executionOptions, result, "first_office_user_phone_number", "string", maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true, documentation: "Phone number of the user signed on to Microsoft Office when the IUID was first seen.");
        AddColumn(owner, executionOptions, result, "first_support_user_phone_mobile", "string", maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true, documentation: "Mobile phone number of the user from the support registration when the IUID was first seen.");
        AddColumn(owner, executionOptions, result, "first_support_user_language_code", "string", maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true, documentation: "Language code of the user from the support registration when the IUID was first seen.");
        // The reg_* columns, through reg_user_language_code, are all nullable text and hold the
        // back-office registration for the identifier.
        AddColumn(owner, executionOptions, result, "reg_company_name", "string", maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true, documentation: "Company name from back-office.");
        AddColumn(owner, executionOptions, result, "reg_company_city", "string", maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true, documentation: "Company city from back-office.");
        AddColumn(owner, executionOptions, result, "reg_company_country", "string", maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true, documentation: "Company country from back-office.");
        AddColumn(owner, executionOptions, result, "reg_user_gender", "string", maxLength: 1, nullable: true, documentation: "User gender from back-office.");
        AddColumn(owner, executionOptions, result, "reg_user_email_address", "string", maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true, documentation: "User email address from back-office.");
        AddColumn(owner, executionOptions, result, "reg_user_phone_work", "string", maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true, documentation: "Work phone number of the user from the back-office.");
        AddColumn(owner, executionOptions, result, "reg_user_last_name", "string", maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true, documentation: "User last name from back-office.");
        AddColumn(owner, executionOptions, result, "reg_user_first_name", "string", maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true, documentation: "User first name from back-office.");
        AddColumn(owner, executionOptions, result, "reg_user_phone_mobile", "string", maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true, documentation: "Mobile phone from back-office.");
        AddColumn(owner, executionOptions, result, "reg_user_language_code", "string", maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true, documentation: "User language code from back-office.");

        // Same 15-digit whole-number shape as seq. An empty value means the row is not linked to a
        // Vision person.
        AddColumn(owner, executionOptions, result, "bubs_gbr_id", "decimal", nullable: true, precision: 15, scale: 0, documentation: "Identifier of the person in Draritix Vision; empty when not linked.");
        // An empty value means the row is not linked to a Vision company. The non-unique index
        // cs_iud_n2 allows many rows to point to the same company.
        AddColumn(owner, executionOptions, result, "bubs_lvr_id", "decimal", nullable: true, precision: 15, scale: 0, documentation: "Identifier of the company in Draritix Vision; empty when not linked.");

        // Neither ID_COLUMN nor ORIG_SYSTEM_REFERENCE is added by an AddColumn call in this
        // method, although both are named in unique indexes here.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_iud_pk", true, new string[] { ID_COLUMN }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_iud_uk_ose", true, new string[] { ORIG_SYSTEM_REFERENCE }));
        // Unique, so no two rows may share the guid in the column named by
        // CsUnmappedIuidsTableCode.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_iud_uk_uid", true, new string[] { CsUnmappedIuidsTableCode }));
        // The natural key is unique and the iuid column is non-nullable, so every row has exactly
        // one identifier and no identifier appears twice.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_iud_nk", true, new string[] { "iuid" }));
        // Non-unique, since several identifiers can share one back-office email address. This and
        // the next two indexes support lookups by value.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_iud_n1", false, new string[] { "reg_user_email_address" }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_iud_n2", false, new string[] { "bubs_lvr_id" }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_iud_n3", false, new string[] { "bubs_gbr_id" }));

        // Runs after all columns and indexes are in place, with the two flags passed as false and
        // true, and is the only step that receives manager.
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

        // The caller gets the specification with documentation, columns, indexes and the logging
        // additions all applied.
        return result;
    }

    #endregion
}
