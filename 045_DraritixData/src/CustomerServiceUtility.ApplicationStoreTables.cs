/*
 * Builds the metadata specifications of the app store tables, one static method per table, each
 * returning a TableSpecification for its caller to use. Every method follows the same order:
 * NewTableSpecification creates the object from a table name and code, the table documentation is
 * set, the table's own columns are added with AddColumn, AddDefaultCentralLoggingMetrics adds more
 * through the provider manager, and the indexes are appended last. The methods keep no state of
 * their own, so they can be called in any order. Tables point at one another through *_uid guid
 * columns or *_id decimal columns. Unique indexes on combinations of those columns allow at most
 * one row per combination, such as one installation per application and party.
 */
using Draritix.Basics;
using static Draritix.Basics.GlobalState;
using static Draritix.Basics.ExecutionOptions;
using static Draritix.Data.FileUtility;

namespace Draritix.Data;

/// <summary>
/// Specifications of the tables owned by the Draritix Customer Service: the app store and its installations.
/// </summary>
public static partial class CustomerServiceUtility
{
    /// <summary>
    /// Specification of the Draritix.Cloud table cs_application_modules.
    /// </summary>
    /// <param name="owner">GlobalState which is the owner of the table and the administration.</param>
    /// <param name="executionOptions">Options for the execution, such as tracing.</param>
    /// <param name="manager">Provider manager to operate on the metadata.</param>
    public static TableSpecification GetCsApplicationModulesTableSpecificationV9
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager
    )
    {
        // Every column and index below is added to this one object o, which is also what the
        // method returns.
        TableSpecification o = NewTableSpecification(owner, executionOptions, CsApplicationModulesTableName, CsApplicationModulesTableCode);
        o.Documentation = "Modules of an application, with the source code, the documentation and the language of the module.";
        // Required guid of the owning application; it is the first column of both the unique
        // cs_ame_nk and the non-unique cs_ame_apn_fk index.
        AddColumn(owner, executionOptions, o, "app_uid", "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the application in cs_applications to which the module belongs.", null, null);
        // Length 60; uniqueness comes only from cs_ame_nk together with app_uid, so the same code
        // may appear in different applications.
        AddColumn(owner, executionOptions, o, "code", "string", 60, (short?)null, (short?)null, false, null, null, null, null, "Code of the module, unique within its application.", null, null);
        // The column named by CsUnmappedIuidsTableCode holds the module's own guid; in this table
        // the primary key index cs_ame_pk is built on this column and not on ID_COLUMN as in the
        // other tables here.
        AddColumn(owner, executionOptions, o, CsUnmappedIuidsTableCode, "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the module.", null, null);
        // The flag after the scale is true here, as on all optional columns; description and
        // documentation differ only in length, 250 against 4000 characters.
        AddColumn(owner, executionOptions, o, "description", "string", 250, (short?)null, (short?)null, true, null, null, null, null, "Description of the purpose of the module.", null, null);
        AddColumn(owner, executionOptions, o, "documentation", "string", 4000, (short?)null, (short?)null, true, null, null, null, null, "Documentation of the module for its users.", null, null);
        // No length is passed, unlike the other string columns of this table, so the size of the
        // source is not capped by this specification.
        AddColumn(owner, executionOptions, o, "source_code", "string", null, (short?)null, (short?)null, true, null, null, null, null, "Source code of the module.", null, null);
        // Required but with default "false", so a row written without the flag describes a module
        // that can only be called; the default is passed as text.
        AddColumn(owner, executionOptions, o, "executable_flag", "boolean", null, (short?)null, (short?)null, false, "false", null, null, null, "Whether the module can be run, rather than only being called by other modules.", null, null);
        // Required guid pointing at cs_module_languages, backed by the non-unique cs_ame_mle_fk
        // index for lookups by language.
        AddColumn(owner, executionOptions, o, "mle_uid", "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the module language in cs_module_languages in which the module is written.", null, null);
        // Called after the table's own columns and before the indexes; the indexes name ID_COLUMN
        // and ORIG_SYSTEM_REFERENCE, which none of the AddColumn calls in this file add.
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, o, false, true);

        // Unique on app_uid plus code: (A, main) and (B, main) may both exist, but a second (A,
        // main) is rejected.
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ame_nk", true, new string[] { "app_uid", "code" }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ame_pk", true, new string[] { CsUnmappedIuidsTableCode }));
        // Each table in this file has a unique index on ORIG_SYSTEM_REFERENCE, so two rows can
        // never carry the same value there.
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ame_uk_ose", true, new string[] { ORIG_SYSTEM_REFERENCE }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ame_apn_fk", false, new string[] { "app_uid" }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ame_mle_fk", false, new string[] { "mle_uid" }));

        return o;
    }

    /// <summary>
    /// Specification of the Draritix.Cloud table cs_application_installations.
    /// </summary>
    /// <param name="owner">GlobalState which is the owner of the table and the administration.</param>
    /// <param name="executionOptions">Options for the execution, such as tracing.</param>
    /// <param name="manager">Provider manager to operate on the metadata.</param>
    public static TableSpecification GetCsApplicationInstallationsTableSpecificationV9
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager
    )
    {
        // Installations link an application to a party; the later binding and binding set tables
        // refer back to them through ain_uid.
        TableSpecification o = NewTableSpecification(owner, executionOptions, CsApplicationInstallationsTableName, CsApplicationInstallationsTableCode);
        o.Documentation = "Applications of the app store made available to a party; always for the whole party.";
        // The installation guid; cs_ain_uk_uid keeps it unique, while the primary key cs_ain_pk is
        // on ID_COLUMN.
        AddColumn(owner, executionOptions, o, CsUnmappedIuidsTableCode, "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the installation; the key an application can store its rows under.", null, null);
        AddColumn(owner, executionOptions, o, "app_uid", "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the application in cs_applications that is installed.", null, null);
        // Decimal with precision 15 and scale 0, so it holds whole numbers of up to 15 digits, at
        // most 999,999,999,999,999; the same shape is used for every *_id column here.
        AddColumn(owner, executionOptions, o, "pty_id", "decimal", null, (short)15, (short)0, false, null, null, null, null, "Identifier of the user organisation in cs_parties that installed the application, for all its users.", null, null);
        // Length 10 holds both documented values, ACTIVE (6 characters) and REMOVED (7); the
        // default is passed with its own quotes as 'ACTIVE', unlike the unquoted boolean defaults.
        AddColumn(owner, executionOptions, o, "state", "string", 10, (short?)null, (short?)null, false, "'ACTIVE'", null, null, null, "State of the installation: ACTIVE or REMOVED.", null, null);
        // Required, so the install moment and the installer in the next column must be known when
        // the row is written.
        AddColumn(owner, executionOptions, o, "date_installed", "datetime", null, (short?)null, (short?)null, false, null, null, null, null, "Moment in UTC the installation was made.", null, null);
        AddColumn(owner, executionOptions, o, "piy_id_installed_by", "decimal", null, (short)15, (short)0, false, null, null, null, null, "Identifier of the pool identity in cs_pool_identities of the party superuser who installed the application.", null, null);
        // Optional, together with piy_id_removed_by below; both stay empty while state is ACTIVE
        // and are filled when the installation is removed.
        AddColumn(owner, executionOptions, o, "date_removed", "datetime", null, (short?)null, (short?)null, true, null, null, null, null, "Moment in UTC the installation was removed; empty while it is not.", null, null);
        AddColumn(owner, executionOptions, o, "piy_id_removed_by", "decimal", null, (short)15, (short)0, true, null, null, null, null, "Identifier of the pool identity in cs_pool_identities of the party superuser who removed the installation; empty while it is not.", null, null);
        // Optional guid; empty means the installation follows the current release, a value holds
        // it on that release.
        AddColumn(owner, executionOptions, o, "ars_uid_pinned", "guid", null, (short?)null, (short?)null, true, null, null, null, null, "Unique identifier of the release in cs_application_releases the installation is held on; empty to follow the current release of the application.", null, null);
        // Required and defaulting to false; only set together with ars_uid_pinned when the pin
        // comes from a missing binding.
        AddColumn(owner, executionOptions, o, "pinned_for_bindings_flag", "boolean", null, (short?)null, (short?)null, false, "false", null, null, null, "Whether the pin was set because the current release needs a binding the installation lacks; binding it clears the pin.", null, null);
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, o, false, true);

        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ain_pk", true, new string[] { ID_COLUMN }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ain_uk_uid", true, new string[] { CsUnmappedIuidsTableCode }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ain_uk_ose", true, new string[] { ORIG_SYSTEM_REFERENCE }));
        // Unique on app_uid plus pty_id, so a party has at most one row per application; a removed
        // installation keeps its row, with state REMOVED, and still holds the pair.
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ain_nk", true, new string[] { "app_uid", "pty_id" }));
        // Leads with pty_id to find a party's installations, optionally narrowed by state, e.g.
        // all ACTIVE installations of one party.
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ain_n1", false, new string[] { "pty_id", "state" }));
        // The mirror of cs_ain_n1, leading with app_uid to find all installations of one
        // application by state.
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ain_n2", false, new string[] { "app_uid", "state" }));

        return o;
    }

    /// <summary>
    /// Specification of the Draritix.Cloud table cs_application_requirements.
    /// </summary>
    /// <param name="owner">GlobalState which is the owner of the table and the administration.</param>
    /// <param name="executionOptions">Options for the execution, such as tracing.</param>
    /// <param name="manager">Provider manager to operate on the metadata.</param>
    public static TableSpecification GetCsApplicationRequirementsTableSpecificationV9
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager
    )
    {
        // Requirements belong to an application, not to an installation; the binding table below
        // satisfies them per installation.
        TableSpecification o = NewTableSpecification(owner, executionOptions, CsApplicationRequirementsTableName, CsApplicationRequirementsTableCode);
        o.Documentation = "Data containers an application of the app store needs from the user organisation; bound once for the whole organisation.";
        AddColumn(owner, executionOptions, o, CsUnmappedIuidsTableCode, "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the requirement.", null, null);
        AddColumn(owner, executionOptions, o, "app_uid", "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the application in cs_applications that has the requirement.", null, null);
        // Length 30; module code refers to the container by this alias, and cs_amr_nk keeps it
        // unique within one application.
        AddColumn(owner, executionOptions, o, "alias", "string", 30, (short?)null, (short?)null, false, null, null, null, null, "Alias under which the module code of the application uses the data container, such as eol.", null, null);
        // Length 60; the code of the connector a bound data container must use.
        AddColumn(owner, executionOptions, o, "provider", "string", 60, (short?)null, (short?)null, false, null, null, null, null, "Code of the connector the data container must use, such as ExactOnlineAll.", null, null);
        // Required, with default "true", so a requirement added without the flag is treated as
        // mandatory.
        AddColumn(owner, executionOptions, o, "mandatory_flag", "boolean", null, (short?)null, (short?)null, false, "true", null, null, null, "Whether the application cannot open without the data container.", null, null);
        AddColumn(owner, executionOptions, o, "description", "string", 4000, (short?)null, (short?)null, true, null, null, null, null, "What the application uses the data container for, shown before install.", null, null);
        // Optional whole number up to 15 digits; rows without a value have no place of their own
        // in the order.
        AddColumn(owner, executionOptions, o, "sorting_order", "decimal", null, (short)15, (short)0, true, null, null, null, null, "Order in which the requirements are shown.", null, null);
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, o, false, true);

        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_amr_pk", true, new string[] { ID_COLUMN }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_amr_uk_uid", true, new string[] { CsUnmappedIuidsTableCode }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_amr_uk_ose", true, new string[] { ORIG_SYSTEM_REFERENCE }));
        // Unique on app_uid plus alias: one application cannot declare the alias eol twice, but
        // two applications can each have one.
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_amr_nk", true, new string[] { "app_uid", "alias" }));

        return o;
    }

    /// <summary>
    /// Specification of the Draritix.Cloud table cs_application_installation_binding_sets.
    /// </summary>
    /// <param name="owner">GlobalState which is the owner of the table and the administration.</param>
    /// <param name="executionOptions">Options for the execution, such as tracing.</param>
    /// <param name="manager">Provider manager to operate on the metadata.</param>
    public static TableSpecification GetCsApplicationInstallationBindingSetsTableSpecificationV9
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager
    )
    {
        // A binding set groups bindings of one installation, so the same installation can hold
        // several alternative sets of data containers.
        TableSpecification o = NewTableSpecification(owner, executionOptions, CsApplicationInstallationBindingSetsTableName, CsApplicationInstallationBindingSetsTableCode);
        o.Documentation = "Sets of bindings of an installation, such as one per Exact Online administration; the user chooses a set when opening the application.";
        AddColumn(owner, executionOptions, o, CsUnmappedIuidsTableCode, "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the set.", null, null);
        // Required guid of the installation; the set has no other data columns, only its identity
        // and this link.
        AddColumn(owner, executionOptions, o, "ain_uid", "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the installation in cs_application_installations.", null, null);
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, o, false, true);

        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_abs_pk", true, new string[] { ID_COLUMN }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_abs_uk_uid", true, new string[] { CsUnmappedIuidsTableCode }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_abs_uk_ose", true, new string[] { ORIG_SYSTEM_REFERENCE }));
        // Non-unique, so one installation may have any number of sets, e.g. two sets for two
        // administrations of the same party.
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_abs_ain_fk", false, new string[] { "ain_uid" }));

        return o;
    }

    /// <summary>
    /// Specification of the Draritix.Cloud table cs_application_installation_bindings.
    /// </summary>
    /// <param name="owner">GlobalState which is the owner of the table and the administration.</param>
    /// <param name="executionOptions">Options for the execution, such as tracing.</param>
    /// <param name="manager">Provider manager to operate on the metadata.</param>
    public static TableSpecification GetCsApplicationInstallationBindingsTableSpecificationV9
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager
    )
    {
        // Each binding ties one requirement of an installation to a database and data container of
        // the party, within one binding set.
        TableSpecification o = NewTableSpecification(owner, executionOptions, CsApplicationInstallationBindingsTableName, CsApplicationInstallationBindingsTableCode);
        o.Documentation = "Which database and data container of the user organisation satisfy which requirement of an installation, once for the whole organisation.";
        AddColumn(owner, executionOptions, o, CsUnmappedIuidsTableCode, "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the binding.", null, null);
        AddColumn(owner, executionOptions, o, "ain_uid", "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the installation in cs_application_installations.", null, null);
        AddColumn(owner, executionOptions, o, "amr_uid", "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the requirement in cs_application_requirements that is satisfied.", null, null);
        // Required, so every binding belongs to a set; the unique index cs_aib_nk is built on this
        // column and not on ain_uid.
        AddColumn(owner, executionOptions, o, "abs_uid", "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the set of bindings in cs_application_installation_binding_sets; the user chooses a set when opening the application.", null, null);
        // pde_id and pcr_id are both required decimal identifiers of at most 15 digits, naming the
        // database and the container held in it.
        AddColumn(owner, executionOptions, o, "pde_id", "decimal", null, (short)15, (short)0, false, null, null, null, null, "Identifier of the database in cs_party_databases that holds the data container.", null, null);
        AddColumn(owner, executionOptions, o, "pcr_id", "decimal", null, (short)15, (short)0, false, null, null, null, null, "Identifier of the data container in cs_pde_data_containers that satisfies the requirement.", null, null);
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, o, false, true);

        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aib_pk", true, new string[] { ID_COLUMN }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aib_uk_uid", true, new string[] { CsUnmappedIuidsTableCode }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aib_uk_ose", true, new string[] { ORIG_SYSTEM_REFERENCE }));
        // Unique on abs_uid plus amr_uid: within one set each requirement is bound at most once,
        // e.g. set S binds alias eol once, while another set T may bind it to a different
        // container.
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aib_nk", true, new string[] { "abs_uid", "amr_uid" }));
        // cs_aib_nk leads with abs_uid, so lookups of bindings by requirement alone use this
        // separate index.
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aib_amr_fk", false, new string[] { "amr_uid" }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aib_pde_fk", false, new string[] { "pde_id" }));
        // Together with cs_aib_pde_fk, lets the bindings that use a given database or data
        // container be found without scanning.
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aib_pcr_fk", false, new string[] { "pcr_id" }));

        return o;
    }

    /// <summary>
    /// Specification of the Draritix.Cloud table cs_application_text_translations.
    /// </summary>
    /// <param name="owner">GlobalState which is the owner of the table and the administration.</param>
    /// <param name="executionOptions">Options for the execution, such as tracing.</param>
    /// <param name="manager">Provider manager to operate on the metadata.</param>
    public static TableSpecification GetCsApplicationTextTranslationsTableSpecificationV9
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager
    )
    {
        // One row per translated field and language; when no row matches, the field's own value in
        // its table is used.
        TableSpecification o = NewTableSpecification(owner, executionOptions, CsApplicationTextTranslationsTableName, CsApplicationTextTranslationsTableCode);
        o.Documentation = "Texts per language of an application in the store and of its rows, one row per field translated, such as the name of the application, the description of a requirement or the caption of a screenshot; the value of the field itself is the fallback (D-PHO-2026W48-Draritix.Cloud-575).";
        AddColumn(owner, executionOptions, o, CsUnmappedIuidsTableCode, "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the translation.", null, null);
        AddColumn(owner, executionOptions, o, "app_uid", "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the application in cs_applications.", null, null);
        // Length 20; the documented kinds APPLICATION, REQUIREMENT and MEDIUM each name the table
        // subject_uid points into.
        AddColumn(owner, executionOptions, o, "subject_kind", "string", 20, (short?)null, (short?)null, false, null, null, null, null, "Kind of what is translated: APPLICATION for cs_applications, REQUIREMENT for cs_application_requirements, MEDIUM for cs_application_files.", null, null);
        // For APPLICATION this equals app_uid; for the other kinds it is the guid of the
        // requirement or file row.
        AddColumn(owner, executionOptions, o, "subject_uid", "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of what is translated (for APPLICATION the application itself); removed with it.", null, null);
        // Length 40; the allowed codes per subject kind are not enforced by this specification.
        AddColumn(owner, executionOptions, o, "field_code", "string", 40, (short?)null, (short?)null, false, null, null, null, null, "Field translated, such as NAME, DESCRIPTION or DATA_LOCATION; the fields per subject kind are listed by ApplicationTextFields of Draritix Cloud.", null, null);
        // Exactly two characters fit, as in nl or en.
        AddColumn(owner, executionOptions, o, "language_code", "string", 2, (short?)null, (short?)null, false, null, null, null, null, "ISO 639-1 code of the language, such as nl.", null, null);
        // Required and without length, so an empty translation row needs a text value of its own.
        AddColumn(owner, executionOptions, o, "text", "string", null, (short?)null, (short?)null, false, null, null, null, null, "The text in the language.", null, null);
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, o, false, true);

        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_att_pk", true, new string[] { ID_COLUMN }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_att_uk_uid", true, new string[] { CsUnmappedIuidsTableCode }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_att_uk_ose", true, new string[] { ORIG_SYSTEM_REFERENCE }));
        // Unique on subject_uid, field_code and language_code, so the name of one application has
        // at most one nl row and one en row; subject_kind and app_uid are not part of the key.
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_att_nk", true, new string[] { "subject_uid", "field_code", "language_code" }));

        return o;
    }

    /// <summary>
    /// Specification of the Draritix.Cloud table cs_application_files.
    /// </summary>
    /// <param name="owner">GlobalState which is the owner of the table and the administration.</param>
    /// <param name="executionOptions">Options for the execution, such as tracing.</param>
    /// <param name="manager">Provider manager to operate on the metadata.</param>
    public static TableSpecification GetCsApplicationFilesTableSpecificationV9
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager
    )
    {
        // Files keep their content in the table itself, next to a size and hash of that content.
        TableSpecification o = NewTableSpecification(owner, executionOptions, CsApplicationFilesTableName, CsApplicationFilesTableCode);
        o.Documentation = "Files of an application in the store, each with its use, held in the database so a store page loads nothing from other hosts.";
        // The guid is documented to stay when the content is replaced, so byte_size, sha256 and
        // content change while this value does not.
        AddColumn(owner, executionOptions, o, CsUnmappedIuidsTableCode, "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the file; stays when its content is replaced.", null, null);
        AddColumn(owner, executionOptions, o, "app_uid", "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the application in cs_applications.", null, null);
        // Length 10 fits the longest documented role, SCREENSHOT, with exactly 10 characters.
        AddColumn(owner, executionOptions, o, "role", "string", 10, (short?)null, (short?)null, false, null, null, null, null, "Use of the file: LOGO, ICON, BANNER, SCREENSHOT or VIDEO.", null, null);
        // The length comes from the constant IUID_COLUMN_MAX_LENGTH, which caption also uses.
        AddColumn(owner, executionOptions, o, "file_name", "string", IUID_COLUMN_MAX_LENGTH, (short?)null, (short?)null, false, null, null, null, null, "Name of the file as uploaded, without folder.", null, null);
        AddColumn(owner, executionOptions, o, "content_type", "string", 100, (short?)null, (short?)null, false, null, null, null, null, "MIME type, determined from the content on upload, such as image/png.", null, null);
        // Whole number up to 15 digits, far beyond any file size in bytes.
        AddColumn(owner, executionOptions, o, "byte_size", "decimal", null, (short)15, (short)0, false, null, null, null, null, "Size of the content in bytes.", null, null);
        // 64 characters because SHA-256 gives 32 bytes and lower-case hexadecimal writes each byte
        // as two characters.
        AddColumn(owner, executionOptions, o, "sha256", "string", 64, (short?)null, (short?)null, false, null, null, null, null, "SHA-256 of the content in lower-case hexadecimal; its start versions the address of the file.", null, null);
        // Required binary column; the only byte[] column in this file.
        AddColumn(owner, executionOptions, o, "content", "byte[]", null, (short?)null, (short?)null, false, null, null, null, null, "Content of the file.", null, null);
        AddColumn(owner, executionOptions, o, "caption", "string", IUID_COLUMN_MAX_LENGTH, (short?)null, (short?)null, true, null, null, null, null, "Caption of a screenshot or video, also its alternative text.", null, null);
        // Optional; empty means the screenshot or video is shown for every language, a value such
        // as nl limits it to that language.
        AddColumn(owner, executionOptions, o, "language_code", "string", 2, (short?)null, (short?)null, true, null, null, null, null, "ISO 639-1 code of the language a screenshot or video is for; empty for every language.", null, null);
        AddColumn(owner, executionOptions, o, "sorting_order", "decimal", null, (short)15, (short)0, true, null, null, null, null, "Order in which the screenshots and videos are shown.", null, null);
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, o, false, true);

        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_afl_pk", true, new string[] { ID_COLUMN }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_afl_uk_uid", true, new string[] { CsUnmappedIuidsTableCode }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_afl_uk_ose", true, new string[] { ORIG_SYSTEM_REFERENCE }));
        // No unique index covers role, so an application may have several files with the same
        // role, such as several screenshots ordered by sorting_order.
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_afl_app_fk", false, new string[] { "app_uid" }));

        return o;
    }

    /// <summary>
    /// Specification of the Draritix.Cloud table cs_store_categories.
    /// </summary>
    /// <param name="owner">GlobalState which is the owner of the table and the administration.</param>
    /// <param name="executionOptions">Options for the execution, such as tracing.</param>
    /// <param name="manager">Provider manager to operate on the metadata.</param>
    public static TableSpecification GetCsStoreCategoriesTableSpecificationV9
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager
    )
    {
        // Store categories belong to no application; cs_application_categories links applications
        // to them.
        TableSpecification o = NewTableSpecification(owner, executionOptions, CsStoreCategoriesTableName, CsStoreCategoriesTableCode);
        o.Documentation = "Categories of the app store, seeded by Draritix.";
        AddColumn(owner, executionOptions, o, CsUnmappedIuidsTableCode, "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the category.", null, null);
        // Length 60; cs_scy_nk makes the code unique over the whole table, since it has no owning
        // column.
        AddColumn(owner, executionOptions, o, "code", "string", 60, (short?)null, (short?)null, false, null, null, null, null, "Code of the category; its name is translated through the resource texts.", null, null);
        AddColumn(owner, executionOptions, o, "sorting_order", "decimal", null, (short)15, (short)0, true, null, null, null, null, "Order in which the categories are shown.", null, null);
        // Same call as in the other tables, so categories get the same default columns as the
        // rest.
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, o, false, true);

        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_scy_pk", true, new string[] { ID_COLUMN }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_scy_uk_uid", true, new string[] { CsUnmappedIuidsTableCode }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_scy_uk_ose", true, new string[] { ORIG_SYSTEM_REFERENCE }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_scy_nk", true, new string[] { "code" }));

        return o;
    }

    /// <summary>
    /// Specification of the Draritix.Cloud table cs_application_categories.
    /// </summary>
    /// <param name="owner">GlobalState which is the owner of the table and the administration.</param>
    /// <param name="executionOptions">Options for the execution, such as tracing.</param>
    /// <param name="manager">Provider manager to operate on the metadata.</param>
    public static TableSpecification GetCsApplicationCategoriesTableSpecificationV9
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager
    )
    {
        // A link table between cs_applications and cs_store_categories, one row per listing.
        TableSpecification o = NewTableSpecification(owner, executionOptions, CsApplicationCategoriesTableName, CsApplicationCategoriesTableCode);
        o.Documentation = "Categories an application is listed under in the store.";
        AddColumn(owner, executionOptions, o, CsUnmappedIuidsTableCode, "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the listing.", null, null);
        AddColumn(owner, executionOptions, o, "app_uid", "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the application in cs_applications.", null, null);
        // Required guid of the category; together with app_uid it forms the unique cs_acy_nk.
        AddColumn(owner, executionOptions, o, "scy_uid", "guid", null, (short?)null, (short?)null, false, null, null, null, null, "Unique identifier of the category in cs_store_categories.", null, null);
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, o, false, true);

        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_acy_pk", true, new string[] { ID_COLUMN }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_acy_uk_uid", true, new string[] { CsUnmappedIuidsTableCode }));
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_acy_uk_ose", true, new string[] { ORIG_SYSTEM_REFERENCE }));
        // Unique on app_uid plus scy_uid, so an application is listed at most once under each
        // category but may be listed under many.
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_acy_nk", true, new string[] { "app_uid", "scy_uid" }));
        // cs_acy_nk leads with app_uid, so finding all applications of one category uses this
        // index on scy_uid.
        o.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_acy_scy_fk", false, new string[] { "scy_uid" }));

        return o;
    }
}
