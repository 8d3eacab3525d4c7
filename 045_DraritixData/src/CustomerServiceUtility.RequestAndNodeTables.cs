/*
 * Builds the schema descriptions for four tables: the phases of an HTTP request, the web sessions
 * requests ran in, the server nodes, and the content state of public web pages. It also holds
 * three helpers that extend such descriptions. Each table builder follows the same order. It
 * creates a TableSpecification, appends columns through AddColumn, then appends IndexSpecification
 * entries, and finally calls AddDefaultCentralLoggingMetrics before returning the same object. The
 * helpers pick a provider-specific UUID default expression, add a cascading process link, and add
 * response-time bucket columns guarded by a check constraint.
 */
using System;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

public static partial class CustomerServiceUtility
{
  /// <summary>
  /// Describes one row per phase of a request. The unique natural key on request_id plus seq means
  /// a request can hold each position once: phases 1, 2 and 3 of one request are three rows, and a
  /// second row with request_id and seq 2 is rejected.
  /// </summary>
  public static TableSpecification GetCsRequestPhasesTableSpecificationV9(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager
  )
  {
    // Every later call appends to this one result object, and that same object is returned at the
    // end, so all columns, indexes and metrics land on it.
    var result
      = NewTableSpecification(
          owner,
          executionOptions,
          CsRequestPhasesTableName,
          CsRequestPhasesTableCode);

    result.Documentation
      = "Phases of an HTTP request, such as authentication and data retrieval, with the duration of each.";

    // The column code comes from the constant CsUnmappedIuidsTableCode, and all four table
    // builders use it for their guid column. The unique index cs_rpe_uk_uid is built on that same
    // constant, so renaming the column means both places follow the constant automatically.
    AddColumn(
      owner,
      executionOptions,
      result,
      CsUnmappedIuidsTableCode,
      "guid",
      null,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Unique identifier of the phase row.",
      null,
      null);

    // This is only the request identifier as text. In this method it gets the non-unique index
    // cs_rpe_rqt_fk but no ForeignKeySpecification, unlike the npr_id column that AddProcessColumn
    // adds.
    AddColumn(
      owner,
      executionOptions,
      result,
      "request_id",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Identifier of the HTTP request the phase belongs to.",
      null,
      null);

    // The seq value, combined with request_id in cs_rpe_nk, orders the phases of a request and
    // must be unique within it.
    AddColumn(
      owner,
      executionOptions,
      result,
      "seq",
      "int32",
      null,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Position of the phase within the request.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "phase",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Name of the phase of the request.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "message_code",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Message code of the phase.",
      null,
      null);

    // The start moment is indexed by cs_rpe_n3, so time-range queries over phases can use it.
    AddColumn(
      owner,
      executionOptions,
      result,
      "date_start",
      "datetime",
      null,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Moment the phase started in UTC.",
      null,
      null);

    // The description gets an explicit length of 4000, while the other text columns of this table
    // use IUID_COLUMN_MAX_LENGTH.
    AddColumn(
      owner,
      executionOptions,
      result,
      "description",
      "string",
      4000,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Description of the phase.",
      null,
      null);

    // From here on the columns pass true in the tenth position, which every earlier column set to
    // false. This matches their documentation as optional text: a resource code plus its
    // parameters.
    AddColumn(
      owner,
      executionOptions,
      result,
      "resource_code",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Resource code of the text of the phase.",
      null,
      null);

    // The ten resource_parameter columns differ only in their number. Supporting an eleventh
    // parameter means another call in this same sequence, because nothing generates them in a
    // loop.
    AddColumn(
      owner,
      executionOptions,
      result,
      "resource_parameter_1",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Parameter 1 of the resource code of the phase.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "resource_parameter_2",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Parameter 2 of the resource code of the phase.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "resource_parameter_3",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Parameter 3 of the resource code of the phase.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "resource_parameter_4",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Parameter 4 of the resource code of the phase.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "resource_parameter_5",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Parameter 5 of the resource code of the phase.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "resource_parameter_6",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Parameter 6 of the resource code of the phase.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "resource_parameter_7",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Parameter 7 of the resource code of the phase.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "resource_parameter_8",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Parameter 8 of the resource code of the phase.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "resource_parameter_9",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Parameter 9 of the resource code of the phase.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "resource_parameter_10",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Parameter 10 of the resource code of the phase.",
      null,
      null);

    // The eight feature_value columns follow the same pattern as the resource parameters: same
    // type, length and tenth-position flag, numbered 1 to 8.
    AddColumn(
      owner,
      executionOptions,
      result,
      "feature_value_1",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Free value 1 recorded with the phase.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "feature_value_2",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Free value 2 recorded with the phase.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "feature_value_3",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Free value 3 recorded with the phase.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "feature_value_4",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Free value 4 recorded with the phase.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "feature_value_5",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Free value 5 recorded with the phase.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "feature_value_6",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Free value 6 recorded with the phase.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "feature_value_7",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Free value 7 recorded with the phase.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "feature_value_8",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Free value 8 recorded with the phase.",
      null,
      null);

    // The table gets two unique row identities: ID_COLUMN through the pk index and the guid column
    // through cs_rpe_uk_uid.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_rpe_pk",
        true,
        new[] { ID_COLUMN }));

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_rpe_uk_uid",
        true,
        new[] { CsUnmappedIuidsTableCode }));

    // This unique natural key enforces one phase per request and position. Writers that retry a
    // phase must reuse the same seq or expect a duplicate-key failure.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_rpe_nk",
        true,
        new[] { "request_id", "seq" }));

    // This non-unique index on request_id alone serves fetching all phases of a request. Its name
    // carries the fk suffix even though no foreign key is declared here.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_rpe_rqt_fk",
        false,
        new[] { "request_id" }));

    // The indexes n1 to n4 are non-unique and each covers a single column: message code, phase
    // name, start moment and DATE_CREATED_COLUMN.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_rpe_n1",
        false,
        new[] { "message_code" }));

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_rpe_n2",
        false,
        new[] { "phase" }));

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_rpe_n3",
        false,
        new[] { "date_start" }));

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_rpe_n4",
        false,
        new[] { DATE_CREATED_COLUMN }));

    // All four builders end with this call using the same two flags, false then true, so a change
    // in one table's metrics setup should be checked against the others.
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
  /// Describes web sessions. The unique natural key is node, session_id and date_start, so the same
  /// session_id may appear on several nodes or with several start moments without conflict.
  /// </summary>
  public static TableSpecification GetCsRequestSessionsTableSpecificationV9(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager
  )
  {
    var result
      = NewTableSpecification(
          owner,
          executionOptions,
          CsRequestSessionsTableName,
          CsRequestSessionsTableCode);

    result.Documentation
      = "Web sessions in which HTTP requests were handled, with the node and the signed-on user.";

    AddColumn(
      owner,
      executionOptions,
      result,
      CsUnmappedIuidsTableCode,
      "guid",
      null,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Unique identifier of the session row.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "session_id",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Identifier of the web session.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "node",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Server node that handled the session.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "node_engine_version",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Version of the engine on the server node that handled the session.",
      null,
      null);

    // The pool identity and origin_request_id get a fixed length of 60 instead of
    // IUID_COLUMN_MAX_LENGTH. Both columns are flagged true in the tenth position and have their
    // own non-unique indexes, n4 and n6.
    AddColumn(
      owner,
      executionOptions,
      result,
      "pool_identity",
      "string",
      60,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Pool identity of the user signed on in the session.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "user_email_address",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Email address of the user signed on in the session.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "origin_request_id",
      "string",
      60,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Identifier of the HTTP request that started the session.",
      null,
      null);

    // A W3C trace id is 16 bytes written as 32 hexadecimal digits, which is why the length here is
    // exactly 32.
    AddColumn(
      owner,
      executionOptions,
      result,
      "origin_trace_id",
      "string",
      32,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "W3C trace id of the HTTP request that started the session.",
      null,
      null);

    // The origin path allows 4000 characters and passes false in the tenth position, unlike
    // origin_referer, which passes true.
    AddColumn(
      owner,
      executionOptions,
      result,
      "origin_relative_path",
      "string",
      4000,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Path relative to the host of the request that started the session.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "origin_host_name",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Host name of the request that started the session.",
      null,
      null);

    // This column and origin_protocol are the only ones in the file with a value in the sixteenth
    // position: "GET" here and "HTTP/2" there. The method column is limited to 30 characters.
    AddColumn(
      owner,
      executionOptions,
      result,
      "origin_method",
      "string",
      30,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "HTTP method of the request that started the session.",
      "GET",
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "origin_remote_ip_address",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "IP address of the client that started the session, in IPv6 notation.",
      null,
      null);

    // Port numbers run from 0 to 65535, which fits in int32.
    AddColumn(
      owner,
      executionOptions,
      result,
      "origin_remote_port",
      "int32",
      null,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Port number of the client that started the session.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "origin_protocol",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Protocol of the request that started the session.",
      "HTTP/2",
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "origin_user_agent",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "User-Agent header of the request that started the session.",
      null,
      null);

    // The column allows 4000 characters. The 240-character shortening named in its documentation
    // is not applied by this specification, so it has to happen where rows are written.
    AddColumn(
      owner,
      executionOptions,
      result,
      "origin_referer",
      "string",
      4000,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Referer header of the request that started the session, shortened to 240 characters.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "date_start",
      "datetime",
      null,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Moment the session started in UTC.",
      null,
      null);

    // Expiration and end are the only session dates flagged true in the tenth position. As
    // documented, date_end stays empty while the session continues, so queries for open sessions
    // look for it being empty.
    AddColumn(
      owner,
      executionOptions,
      result,
      "date_expiration",
      "datetime",
      null,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Moment the session expires in UTC.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "date_end",
      "datetime",
      null,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Moment the session ended in UTC; empty while the session continues.",
      null,
      null);

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_rsn_pk",
        true,
        new[] { ID_COLUMN }));

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_rsn_uk_uid",
        true,
        new[] { CsUnmappedIuidsTableCode }));

    // A session row is identified by node, then session_id, then date_start. A lookup by
    // session_id alone cannot use this key's leading column, which is why cs_rsn_n1 exists
    // separately.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_rsn_nk",
        true,
        new[] { "node", "session_id", "date_start" }));

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_rsn_n1",
        false,
        new[] { "session_id" }));

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_rsn_n2",
        false,
        new[] { "date_start" }));

    // DATE_CREATED_COLUMN is indexed here in the same way as in the phases table (cs_rpe_n4).
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_rsn_n3",
        false,
        new[] { DATE_CREATED_COLUMN }));

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_rsn_n4",
        false,
        new[] { "pool_identity" }));

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_rsn_n5",
        false,
        new[] { "user_email_address" }));

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_rsn_n6",
        false,
        new[] { "origin_request_id" }));

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_rsn_n7",
        false,
        new[] { "origin_remote_ip_address" }));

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
  /// Describes server nodes. The unique index cs_nde_nk on code allows only one row per reported
  /// node code, so a node that appears again in requests or monitoring must be matched to its
  /// existing row.
  /// </summary>
  public static TableSpecification GetCsNodesTableSpecificationV9(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager
  )
  {
    var result
      = NewTableSpecification(
          owner,
          executionOptions,
          CsNodesTableName,
          CsNodesTableCode);

    result.Documentation
      = "Server nodes of Draritix services, as they reported themselves in requests and monitoring.";

    AddColumn(
      owner,
      executionOptions,
      result,
      CsUnmappedIuidsTableCode,
      "guid",
      null,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Unique identifier of the node.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "code",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Unique code of the node, as the node reports itself in requests and monitoring.",
      null,
      null);

    // Per its documentation, name starts out as the code, or as Unknown for nodes seen only in
    // requests, and may be edited later. Because of that, code is the column to match on rather
    // than name.
    AddColumn(
      owner,
      executionOptions,
      result,
      "name",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Name of the node, initially its code or Unknown when the node was only found in requests.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "description",
      "string",
      4000,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Free-text description of the node.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "product_name",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Name of the Draritix product running.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "product_version",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Version of the Draritix product running.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "host_name",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Name of the host, physical or virtual, that runs the node.",
      null,
      null);

    // The boolean passes "false" in the eleventh position and false in the tenth. This matches its
    // documentation: the flag is false unless someone sets it, which keeps an internal node's
    // requests hidden until it is explicitly marked public.
    AddColumn(
      owner,
      executionOptions,
      result,
      "monitoring_public_flag",
      "boolean",
      null,
      null,
      null,
      false,
      "false",
      null,
      null,
      null,
      "Whether customers can see the requests handled by the node in their own monitoring. Maintained manually; false unless explicitly set, so that the requests of internal nodes stay hidden from customers.",
      null,
      null);

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_nde_pk",
        true,
        new[] { ID_COLUMN }));

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_nde_uk_uid",
        true,
        new[] { CsUnmappedIuidsTableCode }));

    // Only code gets a natural key here; name, host_name and product columns are not indexed.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_nde_nk",
        true,
        new[] { "code" }));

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
  /// Describes the content state of public web pages. The unique key on site_code plus path means
  /// one row per page per site. Because the path includes the language, such as /nl/exactonline,
  /// each language version of a page is its own row.
  /// </summary>
  public static TableSpecification GetCsWebPagesTableSpecificationV9(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager
  )
  {
    var result
      = NewTableSpecification(
          owner,
          executionOptions,
          CsWebPagesTableName,
          CsWebPagesTableCode);

    result.Documentation
      = "Content state per public web page and language, so that a page and its sitemap entry state when their content last changed.";

    AddColumn(
      owner,
      executionOptions,
      result,
      CsUnmappedIuidsTableCode,
      "guid",
      null,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Unique identifier of the page state.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "site_code",
      "string",
      30,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Code of the website, such as cloud for Draritix Cloud.",
      null,
      null);

    // The path is limited to 2000 characters and excludes host, query and the .md suffix, so two
    // requests that differ only in query string map to the same row.
    AddColumn(
      owner,
      executionOptions,
      result,
      "path",
      "string",
      2000,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Path of the page without host, query and .md, such as /nl/exactonline; the language is part of it.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "language_code",
      "string",
      10,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      "Language the page is written in, as stated by the page.",
      null,
      null);

    // A SHA-256 digest is 32 bytes, which is 64 hexadecimal characters, hence the length of
    // exactly 64. Changing the hash algorithm would require changing this length.
    AddColumn(
      owner,
      executionOptions,
      result,
      "content_hash",
      "string",
      64,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "SHA-256 in hexadecimal of the Markdown of the page without front matter and without its volatile parts.",
      null,
      null);

    // This date moves only when content_hash takes a new value, while date_last_seen moves on
    // every render. A page rendered daily but unchanged keeps its old date_content_changed and
    // gets a fresh date_last_seen.
    AddColumn(
      owner,
      executionOptions,
      result,
      "date_content_changed",
      "datetime",
      null,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Moment in UTC the content hash was first seen with its current value; on the first sight of a page the date the site computed before.",
      null,
      null);

    AddColumn(
      owner,
      executionOptions,
      result,
      "date_last_seen",
      "datetime",
      null,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Moment in UTC the page was last rendered and hashed.",
      null,
      null);

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_wpg_pk",
        true,
        new[] { ID_COLUMN }));

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_wpg_uk_uid",
        true,
        new[] { CsUnmappedIuidsTableCode }));

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_wpg_nk",
        true,
        new[] { "site_code", "path" }));

    // The composite index lets the rows of one site be read in order of their last content change.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_wpg_n1",
        false,
        new[] { "site_code", "date_content_changed" }));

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
  /// Maps the provider name to an SQL expression that generates a random UUID on the database side.
  /// The match is an exact, case-sensitive string comparison.
  /// </summary>
  private static string GetUidDefaultExpression(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // A null provider name or any name other than the two cases falls through to the null return.
    switch (GetProviderNameFromManager(owner, executionOptions, manager))
    {
      case "PostgreSql":
        return "gen_random_uuid()";
      case "SqlServer":
        return "newid()";
    }

    // Callers get null for unknown providers and must handle the absence of a default expression
    // themselves.
    return null;
  }

  /// <summary>
  /// Adds the link from a process row to its start in cs_node_processes.
  /// </summary>
  private static void AddProcessColumn(GlobalState owner, ExecutionOptions executionOptions, TableSpecification specification, string tableCode)
  {
    // The npr_id column is a decimal with precision 15 and scale 0, so it holds whole numbers up
    // to 999,999,999,999,999. It passes false in the tenth position, so every row is expected to
    // carry a process link.
    AddColumn(
      owner,
      executionOptions,
      specification,
      "npr_id",
      "decimal",
      null,
      15,
      0,
      false,
      null,
      null,
      null,
      null,
      "Process start the row belongs to, in cs_node_processes.",
      null,
      null);

    // The index and the foreign key share one name built from tableCode. For a tableCode of abc,
    // both are called cs_abc_npr_fk.
    specification.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        "cs_" + tableCode + "_npr_fk",
        false,
        new[] { "npr_id" }));

    // The foreign key points npr_id at ID_COLUMN of cs_node_processes with Cascade. Deleting a
    // process-start row therefore deletes every row of this table that links to it.
    specification.ForeignKeys.Add(
      new ForeignKeySpecification(
        owner,
        executionOptions,
        "cs_" + tableCode + "_npr_fk",
        new[] { "npr_id" },
        CsNodeProcessesTableName,
        new[] { ID_COLUMN },
        ForeignKeyDeleteAction.Cascade));
  }

  /// <summary>
  /// Adds the duration distribution as bucket counters and the longest duration, and
  /// the constraint enforcing that the buckets make up the full sum and that the longest duration is not negative.
  /// </summary>
  private static void AddResponseTimeBuckets(GlobalState owner, ExecutionOptions executionOptions, TableSpecification specification, string tableCode, string sumColumnCode)
  {
    // The bucket bounds are half-open, with each lower bound included in its bucket. For example,
    // a request of 250 ms counts in ms_lt500 and one of exactly 2500 ms counts in ms_ge2500. The
    // array order sets the order in which the columns are added.
    foreach (var (columnCode, bound) in new (string, string)[]
               {
                 ("ms_lt50",   "below 50 ms"),
                 ("ms_lt100",  "from 50 to below 100 ms"),
                 ("ms_lt250",  "from 100 to below 250 ms"),
                 ("ms_lt500",  "from 250 to below 500 ms"),
                 ("ms_lt1000", "from 500 to below 1 000 ms"),
                 ("ms_lt2500", "from 1 000 to below 2 500 ms"),
                 ("ms_ge2500", "of 2 500 ms or longer")
               })
    {
      // Each bucket is an int32 counter with "0" in the eleventh position. Its documentation is
      // built by concatenation, so ms_lt50 reads "Requests that took below 50 ms.".
      AddColumn(
        owner,
        executionOptions,
        specification,
        columnCode,
        "int32",
        null,
        null,
        null,
        false,
        "0",
        null,
        null,
        null,
        "Requests that took " + bound + ".",
        null,
        null);
    }

    // The ms_max column holds a single maximum in milliseconds, not a count. The check constraint
    // requires it to be 0 or greater.
    AddColumn(
      owner,
      executionOptions,
      specification,
      "ms_max",
      "int32",
      null,
      null,
      null,
      false,
      "0",
      null,
      null,
      null,
      "Duration of the longest request in milliseconds.",
      null,
      null);

    // The expression names the seven bucket columns by hand instead of deriving them from the
    // array above, so adding or renaming a bucket means editing both. With counts 3, 2, 0, 0, 1, 0
    // and 0, the column named by sumColumnCode must hold 6. The constraint name is built from
    // tableCode, for example cs_abc_ck_buckets.
    specification.CheckConstraints.Add(
      new CheckConstraintSpecification(
        owner,
        executionOptions,
        "cs_" + tableCode + "_ck_buckets",
        "ms_lt50 + ms_lt100 + ms_lt250 + ms_lt500 + ms_lt1000 + ms_lt2500 + ms_ge2500 = " + sumColumnCode + " and ms_max >= 0"));
  }
}
