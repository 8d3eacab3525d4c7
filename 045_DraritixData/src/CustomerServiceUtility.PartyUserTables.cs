/*
 * Builds the specifications of three customer service tables: attempts to validate a licence key,
 * links between parties and data containers, and links between party users and their identities.
 * Each method follows the same order. It calls NewTableSpecification with the table's name and
 * code and sets a Documentation text. It then makes one AddColumn call per column and calls
 * AddDefaultCentralLoggingMetrics, and finally adds indexes over the columns named earlier. The
 * manager argument goes only to the metrics call, and the methods read nothing but their arguments
 * and the class constants.
 */
using Draritix.Basics;

using Newtonsoft.Json;

// ReSharper disable once CheckNamespace
namespace Draritix.Data;

/// <summary>
/// Common Customer Service functions.
/// </summary>
public static partial class CustomerServiceUtility
{
  #region Fields
  #endregion Fields

  #region Properties
  #endregion Properties

  #region Constructors
  #endregion Constructors

  /// <summary>
  /// Returns the specification of the table containing one row per attempt to validate a licence key.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions"></param>
  /// <param name="manager"></param>
  public static TableSpecification GetCsPartyContractKeyActivationAttemptsTableSpecificationV9(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Starts the specification object. Every column and index below is added to this one instance,
    // so it must be created before any of them.
    var table =
      NewTableSpecification(
        owner, executionOptions,
        CsPartyContractKeyActivationAttemptsTableName,
        CsPartyContractKeyActivationAttemptsTableCode);

    table.Documentation = "Audit trail of every attempt to validate a licence key, successful or not.";

    // The guid column takes its name from the constant CsUnmappedIuidsTableCode rather than a
    // literal. The same constant names the column of cs_ptt_uk_uid further down, so the two stay
    // in step. It is the only column in this table passed false in the argument after scale.
    AddColumn(owner, executionOptions, table, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier.", null, null);
    AddColumn(owner, executionOptions, table, "draretro", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Draritix installation identifier that made the attempt.", null, null);
    AddColumn(owner, executionOptions, table, "iuid", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Draritix user identifier that made the attempt.", null, null);
    AddColumn(owner, executionOptions, table, "license_key", "string", 250, null, null, true, null, null, null, null, "Licence key sent with the attempt.", null, null);
    // Gets 250 characters, the same width as license_key, so a code as long as a licence key still
    // fits.
    AddColumn(owner, executionOptions, table, "prolongation_key", "string", 250, null, null, true, null, null, null, null, "Code from the previous check sent with the attempt; empty when the application had none.", null, null);
    AddColumn(owner, executionOptions, table, "application_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Application name when the attempt was made.", null, null);
    AddColumn(owner, executionOptions, table, "application_version", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Application version when the attempt was made.", null, null);
    AddColumn(owner, executionOptions, table, "ip_address", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "IP address when the attempt was made.", null, null);
    // The only int32 column. The port is stored apart from ip_address rather than inside an
    // address:port string.
    AddColumn(owner, executionOptions, table, "ip_port", "int32", null, null, null, true, null, null, null, null, "IP port when the attempt was made.", null, null);
    // Going by its description, the moment comes from the application's clock rather than the
    // server's, and it is stored in UTC.
    AddColumn(owner, executionOptions, table, "date_occurred", "datetime", null, null, null, true, null, null, null, null, "Moment the attempt was made according to the application, in UTC.", null, null);
    AddColumn(owner, executionOptions, table, "license_contract_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Contract code of the licence sent with the attempt.", null, null);
    AddColumn(owner, executionOptions, table, "license_key_identifier", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Identifier of the licence key sent with the attempt.", null, null);
    AddColumn(owner, executionOptions, table, "gui_os_user", "string", 60, null, null, true, null, null, null, null, "Operating system user running the application that made the attempt.", null, null);
    AddColumn(owner, executionOptions, table, "gui_machine", "string", 250, null, null, true, null, null, null, null, "Name of the machine running the application that made the attempt.", null, null);
    AddColumn(owner, executionOptions, table, "data_container_id", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Identifier of the data container the attempt was made for.", null, null);
    AddColumn(owner, executionOptions, table, "pool_identity", "string", 60, null, null, true, null, null, null, null, "Pool identity under which the attempt was made.", null, null);
    // A length of 2 fits a two-letter code such as "en". A longer tag such as "en-US" would not
    // fit.
    AddColumn(owner, executionOptions, table, "gui_language_code", "string", 2, null, null, true, null, null, null, null, "Language code of the user interface that made the attempt.", null, null);
    // The description gives three states: true when the key was accepted, false when it was
    // refused, and empty when the attempt never finished.
    AddColumn(owner, executionOptions, table, "success_flag", "boolean", null, null, null, true, null, null, null, null, "Whether the licence key was accepted; empty when the attempt did not finish.", null, null);
    AddColumn(owner, executionOptions, table, "result_message_code", "string", 30, null, null, true, null, null, null, null, "Message code of the outcome of the attempt.", null, null);
    // The message text and result_exception both get 4000 characters, the widest columns in this
    // table.
    AddColumn(owner, executionOptions, table, "result_message_text", "string", 4000, null, null, true, null, null, null, null, "Message text of the outcome of the attempt.", null, null);
    AddColumn(owner, executionOptions, table, "result_exception", "string", 4000, null, null, true, null, null, null, null, "Error raised during the attempt; empty when no error occurred.", null, null);
    AddColumn(owner, executionOptions, table, "request_id", "string", 60, null, null, true, null, null, null, null, "Identifier of the request that carried the attempt.", null, null);
    AddColumn(owner, executionOptions, table, "external_request_id", "string", 60, null, null, true, null, null, null, null, "Identifier of the request as given by the application that made the attempt.", null, null);
    // A W3C trace id is 32 hexadecimal characters, so the length fits exactly one id. The parent
    // id and flags carried in a traceparent header are not stored here.
    AddColumn(owner, executionOptions, table, "trace_id", "string", 32, null, null, true, null, null, null, null, "W3C trace id of the request that carried the attempt; the trace of the client when it sent a traceparent.", null, null);
    
    // Runs after the table's own columns and before the indexes. The two flags, false then true,
    // are the same in all three methods.
    AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, table, false, true);

    // The true passed here and on the uk index matches the pk and uk indexes in every table. The
    // fk indexes in the other two tables pass false.
    table.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ptt_pk", true, ID_COLUMN));
    // Unlike the other two tables, this one gets no index on ORIG_SYSTEM_REFERENCE. Only ID_COLUMN
    // and the guid column are indexed, so columns such as iuid or license_key have no index here.
    table.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ptt_uk_uid", true, CsUnmappedIuidsTableCode));

    return table;
  }

  /// <summary>
  /// Returns the specification of the table containing the links between parties and data containers.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions"></param>
  /// <param name="manager"></param>
  public static TableSpecification GetCsPartyDataContainersTableSpecificationV9(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Built the same way as the attempts table, with every index name prefixed cs_pdr.
    var table =
      NewTableSpecification(
        owner, executionOptions,
        CsPartyDataContainersTableName,
        CsPartyDataContainersTableCode
        );

    table.Documentation = "Links between parties and the data containers which they used under their licences.";

    // Both keys pass 15 and 0 where string columns leave nulls after their length, which gives
    // whole numbers of up to 15 digits. Like the guid column, they pass false in the argument
    // after scale.
    AddColumn(owner, executionOptions, table, "pty_id", "decimal", null, 15, 0, false, null, null, null, null, "Identifier of the party that used the data container under one of its licences.", null, null);
    AddColumn(owner, executionOptions, table, "dcr_id", "decimal", null, 15, 0, false, null, null, null, null, "Identifier of the data container used by the party.", null, null);
    AddColumn(owner, executionOptions, table, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the link between the party and the data container.", null, null);

    AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, table, false, true);

    table.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pdr_pk", true, ID_COLUMN));
    // Marked true like the other uk indexes, so no two links can hold the same
    // ORIG_SYSTEM_REFERENCE value.
    table.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pdr_uk_ose", true, ORIG_SYSTEM_REFERENCE));
    table.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pdr_uk_uid", true, CsUnmappedIuidsTableCode));
    // Permits at most one link per party and data container pair. Party 7 with container 12 can
    // appear once, while party 7 with container 13 is a separate row and is allowed.
    table.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pdr_uk_pty_dcr", true, "pty_id", "dcr_id"));
    // This index and the next pass false, so a party can link to many containers and a container
    // to many parties. Lookups from either side still get an index of their own.
    table.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pdr_pty_fk", false, "pty_id"));
    table.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pdr_dcr_fk", false, "dcr_id"));

    return table;
  }

  /// <summary>
  /// Returns the specification of the table containing the links between party users and user identities.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions"></param>
  /// <param name="manager"></param>
  public static TableSpecification GetCsPartyUserIdentitiesTableSpecificationV9(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Built in the same steps as the two tables above, with index names prefixed cs_puy.
    var table =
      NewTableSpecification(
        owner, executionOptions,
        CsPartyUserIdentitiesTableName,
        CsPartyUserIdentitiesTableCode
        );

    table.Documentation = "Links between the users of a party and their identities.";

    // Unlike pty_id and dcr_id, pur_id passes true in the argument after scale. It is the same
    // value that most columns of the attempts table pass.
    AddColumn(owner, executionOptions, table, "pur_id", "decimal", null, 15, 0, true, null, null, null, null, "Identifier of the party user the identity belongs to.", null, null);
    // category and code each allow 250 characters and, like the guid column, pass false after
    // scale. Together they describe one identity, with category giving its kind and code its
    // value.
    AddColumn(owner, executionOptions, table, "category", "string", 250, null, null, false, null, null, null, null, "Kind of identity that the code holds.", null, null);
    AddColumn(owner, executionOptions, table, "code", "string", 250, null, null, false, null, null, null, null, "Value of the identity within its category.", null, null);
    AddColumn(owner, executionOptions, table, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier.", null, null);

    AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, table, false, true);

    table.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_puy_pk", true, ID_COLUMN));
    table.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_puy_uk_ose", true, ORIG_SYSTEM_REFERENCE));
    table.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_puy_uk_uid", true, CsUnmappedIuidsTableCode));
    // Non-unique, so one party user can hold several identity rows, for example one per category.
    table.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_puy_pur_fk", false, "pur_id"));

    return table;
  }

}
