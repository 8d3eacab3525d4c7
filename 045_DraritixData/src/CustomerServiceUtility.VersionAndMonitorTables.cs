/*
 * Builds table specifications for four Customer Service tables: the installed data model version,
 * newsletter topics already sent to a person, monthly usage aggregated for reporting and
 * invoicing, and measurements waiting to be sent to a monitoring platform. Each method follows the
 * same sequence. It obtains a TableSpecification from NewTableSpecification using the class-level
 * name and code constants, sets its Documentation, adds columns in order through AddColumn, and
 * then appends IndexSpecification objects before returning the same object. Two of the four
 * methods, for cs_versions and cs_monitor_events, also call AddDefaultCentralLoggingMetrics
 * between their columns and their indexes. The methods do not call one another, so each can be
 * changed on its own.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;

namespace Draritix.Data;

/// <summary>
/// Draritix.Data.Interfaces Customer Service utility.
/// </summary>
static public partial class CustomerServiceUtility
{
  #region Versions
  #region cs_versions
  /// <summary>
  ///   Returns the specification for table 'cs_versions'.
  ///
  ///    Version of the data model installed in the Customer Service database.

  /// </summary>
  /// <remarks>
  ///   The method to retrieve table cs_versions.<br/>
  /// </remarks>

  public static TableSpecification GetCsVersionsTableSpecificationV9
    ( GlobalState                     owner
    , ExecutionOptions                executionOptions
    , IProviderManager                manager
    )
  {
	// The local constant has the same name as the class member it copies, so the right side is
	// fully qualified to reach the class constant; written unqualified, the initializer would
	// refer to the local constant itself and fail to compile as a circular definition.
	const string CsVersionsTableName = Draritix.Data.CustomerServiceUtility.CsVersionsTableName;
	// The table code is kept separate from the table name, and both are handed to
	// NewTableSpecification; the index names below start with cs_vsn, which a maintainer renaming
	// the table should keep in step by hand, because nothing here derives them from these
	// constants.
	const string CsVersionsTableCode = Draritix.Data.CustomerServiceUtility.CsVersionsTableCode;

	// Every later step in the method writes into this one object: the documentation, the columns,
	// the metrics call and the indexes. The method returns this same reference at the end rather
	// than a copy.
	TableSpecification tableSpecification = NewTableSpecification
        ( owner
        , executionOptions
		      , CsVersionsTableName
		      , CsVersionsTableCode
        );

		// The text repeats the summary of the method, but the two are independent, so editing one
		// does not update the other.
		tableSpecification.Documentation = "Version of the data model installed in the Customer Service database."

    ;

    // Columns
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "data_model_version", "decimal", null, 15, 0, false, null, null, null, null, "Version number of the data model installed in the Customer Service database, such as 9."

      );
    
    // Runs after the single data_model_version column and before the indexes, so whatever it
    // contributes is placed after this table's own column. The manager argument is used only by
    // this call, and the two booleans are passed positionally as false then true.
    AddDefaultCentralLoggingMetrics
      ( owner
      , executionOptions
      , manager
      , tableSpecification
      , false
		  , true
      );

		// Indexes.
		
		var index0 = new IndexSpecification
		(
		  owner
		, executionOptions
		, "cs_vsn_pk"
		, true
		, new string[]{"id"}
		);
		// The boolean passed to IndexSpecification is true for the indexes whose names end in _pk
		// or contain _uk, and false for the ones named _n1, _n2 and so on; keep that pairing when
		// adding an index.
		tableSpecification.Indexes.Add(index0);
		
		// A second unique index, this time over orig_system_reference. Like the primary key, it
		// names a column that is not added by an AddColumn call in this method.
		var index1 = new IndexSpecification
		(
		  owner
		, executionOptions
		, "cs_vsn_uk_ose"
		, true
		, new string[]{"orig_system_reference"}
		);
		// Indexes are appended in declaration order, so cs_vsn_pk precedes cs_vsn_uk_ose in the
		// Indexes collection.
		tableSpecification.Indexes.Add(index1);

    // The caller receives the fully populated specification: one declared column, the metrics
    // call's additions, and two unique indexes.
    return tableSpecification;
  }
  #endregion // cs_versions
  #endregion // Versions

  #region TopicsSent
  #region cs_topics_sent
  /// <summary>
  ///   Returns the specification for table 'cs_topics_sent'.
  ///
  ///    Topics which were added to the newsletter of a person in Draritix Estate, so that they are not repeated.

  /// </summary>
  /// <remarks>
  ///   The method to retrieve table cs_topics_sent.<br/>
  /// </remarks>

  public static TableSpecification GetCsTopicsSentTableSpecificationV9
    ( GlobalState                     owner
    , ExecutionOptions                executionOptions
    , IProviderManager                manager
    )
  {
	// The same full qualification as in the other methods keeps this local constant from referring
	// to itself.
	const string CsTopicsSentTableName = Draritix.Data.CustomerServiceUtility.CsTopicsSentTableName;
	// The code constant for the topics table is passed alongside the name; its primary key below
	// is named cs_tst_pk independently of it.
	const string CsTopicsSentTableCode = Draritix.Data.CustomerServiceUtility.CsTopicsSentTableCode;

	// This method does not call AddDefaultCentralLoggingMetrics, so the table receives only the
	// four columns declared here plus its index.
	TableSpecification tableSpecification = NewTableSpecification
        ( owner
        , executionOptions
		      , CsTopicsSentTableName
		      , CsTopicsSentTableCode
        );

		// Assigned once, after creation and before any column is added.
		tableSpecification.Documentation = "Topics which were added to the newsletter of a person in Draritix Estate, so that they are not repeated."

    ;

    // Columns
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "seq", "decimal", null, 15, 0, true, null, null, null, null, "Sequence number of the row; not filled."

      );
    
		// The sixth argument is false here and true for seq, whose documentation says it is not
		// filled. Across the file, true appears exactly where a column's text allows it to be
		// empty.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "gbr_id", "decimal", null, 15, 0, false, null, null, null, null, "Identifier of the person in Draritix Estate who received the topic."

      );
    
		// The length limit comes from the shared IUID_COLUMN_MAX_LENGTH constant and covers the
		// whole code, prefix included. The prefix 'topic-forums-' takes 13 characters and
		// 'topic-trigger-' takes 14, leaving the rest of the limit for the article number or
		// product name.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "topic_id", "string", IUID_COLUMN_MAX_LENGTH, null, null, false, null, null, null, null, "Code of the topic: 'topic-forums-' with the number of a forum article, or 'topic-trigger-' with the name of a suggested product."

      );

    // Datetime columns pass null for length, precision and scale, just as guid and boolean columns
    // do; the documentation states the value is in UTC, but nothing in this call converts or
    // checks that.
    AddColumn
      ( owner
      , executionOptions
      , tableSpecification
      , "date_created", "datetime", null, null, null, false, null, null, null, null, "Moment the topic was added to the newsletter for the person in UTC."

      );

		// Indexes.
		
		var index0 = new IndexSpecification
		(
		  owner
		, executionOptions
		, "cs_tst_pk"
		, true
		, new string[]{"id"}
		);
		// The only index on this table is the unique primary key over id.
		tableSpecification.Indexes.Add(index0);

    // Returns the specification with four columns and one index.
    return tableSpecification;
  }
  #endregion // cs_topics_sent
  #endregion // TopicsSent

  #region Measurements
  #region cs_monthly_aggr_session_galvodor_rpt

  /// <summary>
  ///   Returns the specification for table 'cs_monthly_aggr_session_galvodor_rpt'.
  ///
  ///    Use per month, aggregated from cs_aggr_session_galvodor each night by xxive/ops/universalsql/cs-etl-daily-utc-0000.sql, for reporting and invoicing.
  /// </summary>
  /// <remarks>
  ///   The method to retrieve table cs_monthly_aggr_session_galvodor_rpt.<br/>
  /// </remarks>
  public static TableSpecification GetCsMonthlyAggrSessionGalvodorRptTableSpecificationV9
    ( GlobalState                     owner
    , ExecutionOptions                executionOptions
    , IProviderManager                manager
    )
  {
	// Fully qualified for the same reason as in the other methods: the local and the class
	// constant share a name.
	const string CsMonthlyAggrSessionGalvodorRptTableName = Draritix.Data.CustomerServiceUtility.CsMonthlyAggrSessionGalvodorRptTableName;
	// The code constant is passed together with the name; the index names below use the cs_mao
	// prefix.
	const string CsMonthlyAggrSessionGalvodorRptTableCode = Draritix.Data.CustomerServiceUtility.CsMonthlyAggrSessionGalvodorRptTableCode;

	// Like the topics table, this one has no AddDefaultCentralLoggingMetrics call, so its columns
	// are exactly those declared below.
	TableSpecification tableSpecification = NewTableSpecification
                                            ( owner
                                              , executionOptions
		                                          , CsMonthlyAggrSessionGalvodorRptTableName
		                                          , CsMonthlyAggrSessionGalvodorRptTableCode
                                            );

		// The text describes how rows arrive, but this method only declares the table; it runs no
		// aggregation itself.
		tableSpecification.Documentation = "Use per month, aggregated from cs_aggr_session_galvodor each night by xxive/ops/universalsql/cs-etl-daily-utc-0000.sql, for reporting and invoicing."

    ;

    // Columns
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "period", "string", 6, null, null, false, null, null, null, null, "Month of the use as YYYYMM."

      );
    
		// Before this column sits period, a string of length 6, which fits four digits of year
		// followed by two of month. It is the only column in this table passed false in the sixth
		// position; every column from provider_name onward passes true.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "provider_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Name of the provider used."

      );
    
		// Also the key of the non-unique index cs_mao_n2, which lets lookups by licence contract
		// avoid scanning every month.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "license_contract_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Code of the licence contract under which the use took place."

      );
    
		// Meant for use only when the billed party differs from the licence contract, so the
		// column may stay empty.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "billing_id", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Identification of the party billed for the use, when other than the licence contract."

      );
    
		// Holds the invoice reference under the same shared length limit as the other identifiers.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "billing_reference", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Reference of the use for the invoice."

      );
    
		// A guid column, so no length, precision or scale is given.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "party_uid", "guid", null, null, null, true, null, null, null, null, "Unique identifier of the party of the use."

      );
    
		// Uses the shared identifier length like most of the descriptive columns in this table.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "data_container_id", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Identification of the data container used."

      );
    
		// Same shared length; identifies which partition of the application the use came from.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "appl_partition_c", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Partition of the application used."

      );
    
		// Holds a full qualified table or procedure name, limited to the shared identifier length.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "call_safe_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Full qualified name of the table or procedure called."

      );
    
		// Limited to 30 characters, which is enough for action words such as select or insert.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "action", "string", 30, null, null, true, null, null, null, null, "Action performed, such as a select or an insert."

      );
    
		// Because aggregated rows carry this flag, successful and failed calls can be counted in
		// separate rows for the same period and keys.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "successful_flag", "boolean", null, null, null, true, null, null, null, null, "Whether the calls succeeded."

      );
    
		// Uses a fixed length of 250 instead of the shared identifier constant.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "ip_address_external_sender", "string", 250, null, null, true, null, null, null, null, "IP address from which the calls came."

      );
    
		// Paired with application_version below, so the calls can be told apart per application
		// release.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "application_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Name of the application that made the calls."

      );
    
		// Same shared length as the application name.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "application_version", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Version of the application that made the calls."

      );
    
		// Identifies the installation user that made the calls.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "iuid", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Installation user identifier that made the calls."

      );

    // Length 60. Rows aggregated before the point named in the text have no pool identity, and the
    // true flag lets them stay empty.
    AddColumn
      ( owner
      , executionOptions
      , tableSpecification
      , "pool_identity", "string", 60, null, null, true, null, null, null, null, "Pool identity that made the calls; filled since 2026-11-11."

      );
    
		// This count, bytes_received, bytes_sent and duration_sec pass null for the fourth and
		// fifth arguments. The later duration and count columns pass 15 and 0.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "aggregation_count", "decimal", null, null, null, true, null, null, null, null, "Number of calls aggregated."

      );
    
		// Same null fourth and fifth arguments as aggregation_count.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "bytes_received", "decimal", null, null, null, true, null, null, null, null, "Number of bytes received."

      );
    
		// Same declaration pattern as bytes_received.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "bytes_sent", "decimal", null, null, null, true, null, null, null, null, "Number of bytes sent."

      );
    
		// The last of the columns declared without the 15 and 0 pair.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "duration_sec", "decimal", null, null, null, true, null, null, null, null, "Duration of the calls in seconds."

      );
    
		// From here on, every decimal column in this table passes 15 and 0, like the identifiers
		// in the other tables.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "duration_cpu_sec", "decimal", null, 15, 0, true, null, null, null, null, "Processor time of the calls in seconds."

      );
    
		// Declared with the same 15 and 0 pair as the processor time.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "duration_io_sec", "decimal", null, 15, 0, true, null, null, null, null, "Time waiting for input and output in seconds."

      );
    
		// Same 15 and 0 pair as the other duration columns from processor time onward.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "duration_sleep_sec", "decimal", null, 15, 0, true, null, null, null, null, "Time asleep in seconds."

      );
    
		// Same 15 and 0 pair.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "roundtrips", "decimal", null, 15, 0, true, null, null, null, null, "Number of roundtrips."

      );

    // Same 15 and 0 pair.
    AddColumn
      ( owner
      , executionOptions
      , tableSpecification
      , "row_count", "decimal", null, 15, 0, true, null, null, null, null, "Number of rows."

      );

    // A distinct count, so adding rows with the same licence key does not raise it.
    AddColumn
      ( owner
      , executionOptions
      , tableSpecification
      , "license_key_count", "decimal", null, 15, 0, true, null, null, null, null, "Number of distinct licence keys."

      );

    // A distinct count of pool identities, declared like license_key_count.
    AddColumn
      ( owner
      , executionOptions
      , tableSpecification
      , "pool_identity_count", "decimal", null, 15, 0, true, null, null, null, null, "Number of distinct pool identities."

      );

    // The last column; it counts distinct installations.
    AddColumn
      ( owner
      , executionOptions
      , tableSpecification
      , "draretro_count", "decimal", null, 15, 0, true, null, null, null, null, "Number of distinct installations."

      );

		// Indexes.
		
		var index0 = new IndexSpecification
		(
		  owner
		, executionOptions
		, "cs_mao_pk"
		, true
		, new string[]{"uid"}
		);
		// The primary key is over uid, which none of the AddColumn calls in this method declares.
		tableSpecification.Indexes.Add(index0);
		
		var index1 = new IndexSpecification
		(
		  owner
		, executionOptions
		, "cs_mao_n1"
		, false
		, new string[]{"period"}
		);
		// Non-unique because many rows share one period; it can serve queries that read a single
		// month for reporting.
		tableSpecification.Indexes.Add(index1);
		
		var index2 = new IndexSpecification
		(
		  owner
		, executionOptions
		, "cs_mao_n2"
		, false
		, new string[]{"license_contract_code"}
		);
		// Non-unique index over license_contract_code, matching the column noted above.
		tableSpecification.Indexes.Add(index2);

    // Returns the specification with its 27 columns and three indexes.
    return tableSpecification;
  }
  #endregion // cs_monthly_aggr_session_galvodor_rpt
  #endregion // Measurements

  #region MeasurementsConsumerProducer
  #region cs_monitor_events

  /// <summary>
  ///   Returns the specification for table 'cs_monitor_events'.
  ///
  ///    Measurements of Draritix services which are waiting to be sent to a monitoring platform.
  /// </summary>
  /// <remarks>
  ///   The method to retrieve table cs_monitor_events.<br/>
  /// </remarks>

  public static TableSpecification GetCsMonitorEventsTableSpecificationV9
    ( GlobalState                     owner
    , ExecutionOptions                executionOptions
    , IProviderManager                manager
    )
  {
	// Fully qualified so the local constant takes the class value and not itself.
	const string CsMonitorEventsTableName = Draritix.Data.CustomerServiceUtility.CsMonitorEventsTableName;
	// The code constant is passed with the name; index names below use the cs_met prefix.
	const string CsMonitorEventsTableCode = Draritix.Data.CustomerServiceUtility.CsMonitorEventsTableCode;

	// This specification receives the most columns and indexes in the file, and
	// AddDefaultCentralLoggingMetrics is called on it after its last own column.
	TableSpecification tableSpecification = NewTableSpecification
        ( owner
        , executionOptions
		      , CsMonitorEventsTableName
		      , CsMonitorEventsTableCode
        );

		// Describes a queue, with rows waiting to be sent. Sending is not done here; the columns
		// below only describe the state a sender reads and updates.
		tableSpecification.Documentation = "Measurements of Draritix services which are waiting to be sent to a monitoring platform."

    ;

    // Columns
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "seq", "decimal", null, 15, 0, false, null, null, null, null, "Sequence number of the measurement; not used when the measurement is sent."

      );

		// Required for every row. Per the partition_key text, its year and month also determine
		// the retention group.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "date_occurred", "datetime", null, null, null, false, null, null, null, null, "Moment the measurement was taken in UTC."

      );

		// May be empty, unlike forwarded_flag. A row can therefore be unsent with this column
		// null, and both columns carry their own non-unique index below.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "date_forwarded", "datetime", null, null, null, true, null, null, null, null, "Moment the measurement was sent to the monitoring platform in UTC; empty while it is not sent."

      );

		// Required, so each row states explicitly whether it has been sent. Index cs_met_n1 is
		// built over it, which can serve a search for rows still waiting.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "forwarded_flag", "boolean", null, null, null, false, null, null, null, null, "Whether the measurement has been sent to the monitoring platform."

      );

		// Metric names, like most text columns in this table, are limited to 250 characters.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "metric_name", "string", 250, null, null, false, null, null, null, null, "Name of the measured value, such as 'ActiveDatabaseUsers'."

      );

		// The fallback 'None' in the text is stored by whoever writes the row; this declaration
		// sets no default value.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "unit_of_measure", "string", 250, null, null, false, null, null, null, null, "Unit of the measured value, such as 'Seconds', 'Count' or 'Bytes'; 'None' when the sender gave none."

      );

		// Stored as text of at most 250 characters, so a numeric value has to be formatted as a
		// string by the writer and parsed by the reader.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "metric_value", "string", 250, null, null, false, null, null, null, null, "Measured value, stored as text."

      );

		// Required; the example shows a readable service name rather than a code.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "service_name", "string", 250, null, null, false, null, null, null, null, "Name of the service that reported the measurement, such as 'Customer Service'."

      );

		// Required, with 'Unknown' as the documented fallback, and no default is declared here.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "service_state", "string", 250, null, null, false, null, null, null, null, "Environment of the service that reported the measurement, such as 'PROD' for production; 'Unknown' when the sender gave none."

      );

		// Required; holds a platform code such as the example given.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "monitor_platform", "string", 250, null, null, false, null, null, null, null, "Code of the monitoring platform the measurement is sent to, such as 'cloudwatch'."

      );

		// Required; names the receiving group on that platform.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "group_name", "string", 250, null, null, false, null, null, null, null, "Name of the group on the monitoring platform that receives the measurement, such as 'draritix'."

      );

		// Starts ten name and value pairs, from dimension1 to dimension10, all 250 characters and
		// all passed true so they may be empty. A pair left unused keeps both halves empty.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "dimension1_name", "string", 250, null, null, true, null, null, null, null, "Name of the first dimension by which the measurement can be grouped, such as 'AgreementCode'; empty when not used."

      );

		// The value half of the first pair; the example pairs it with the AgreementCode name
		// above.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "dimension1_value", "string", 250, null, null, true, null, null, null, null, "Value of the first dimension of the measurement, such as the agreement code of the licence; empty when not used."

      );

		// Second pair; the example names BillingId.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "dimension2_name", "string", 250, null, null, true, null, null, null, null, "Name of the second dimension by which the measurement can be grouped, such as 'BillingId'; empty when not used."

      );

		// Holds the billing identifier when the second pair is used.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "dimension2_value", "string", 250, null, null, true, null, null, null, null, "Value of the second dimension of the measurement, such as the billing identifier; empty when not used."

      );

		// The third to tenth pairs have no examples and follow the same declaration.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "dimension3_name", "string", 250, null, null, true, null, null, null, null, "Name of the third dimension by which the measurement can be grouped; empty when not used."

      );

		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "dimension3_value", "string", 250, null, null, true, null, null, null, null, "Value of the third dimension of the measurement; empty when not used."

      );

		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "dimension4_name", "string", 250, null, null, true, null, null, null, null, "Name of the fourth dimension by which the measurement can be grouped; empty when not used."

      );

		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "dimension4_value", "string", 250, null, null, true, null, null, null, null, "Value of the fourth dimension of the measurement; empty when not used."

      );

		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "dimension5_name", "string", 250, null, null, true, null, null, null, null, "Name of the fifth dimension by which the measurement can be grouped; empty when not used."

      );

		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "dimension5_value", "string", 250, null, null, true, null, null, null, null, "Value of the fifth dimension of the measurement; empty when not used."

      );

		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "dimension6_name", "string", 250, null, null, true, null, null, null, null, "Name of the sixth dimension by which the measurement can be grouped; empty when not used."

      );

		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "dimension6_value", "string", 250, null, null, true, null, null, null, null, "Value of the sixth dimension of the measurement; empty when not used."

      );

		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "dimension7_name", "string", 250, null, null, true, null, null, null, null, "Name of the seventh dimension by which the measurement can be grouped; empty when not used."

      );

		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "dimension7_value", "string", 250, null, null, true, null, null, null, null, "Value of the seventh dimension of the measurement; empty when not used."

      );

		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "dimension8_name", "string", 250, null, null, true, null, null, null, null, "Name of the eighth dimension by which the measurement can be grouped; empty when not used."

      );

		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "dimension8_value", "string", 250, null, null, true, null, null, null, null, "Value of the eighth dimension of the measurement; empty when not used."

      );

		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "dimension9_name", "string", 250, null, null, true, null, null, null, null, "Name of the ninth dimension by which the measurement can be grouped; empty when not used."

      );

		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "dimension9_value", "string", 250, null, null, true, null, null, null, null, "Value of the ninth dimension of the measurement; empty when not used."

      );

		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "dimension10_name", "string", 250, null, null, true, null, null, null, null, "Name of the tenth dimension by which the measurement can be grouped; empty when not used."

      );

		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "dimension10_value", "string", 250, null, null, true, null, null, null, null, "Value of the tenth dimension of the measurement; empty when not used."

      );

		// Required and at most 30 characters. Four digits of year, two of month and one level
		// letter make 7 characters, well inside the limit. Index cs_met_n3 over it can serve
		// selecting rows by retention group.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "partition_key", "string", 30, null, null, false, null, null, null, null, "Retention group of the measurement: the year and month it occurred, followed by a letter for the level, such as A for audit."

      );

		// Required guid, kept unique by cs_met_uk_uid below, in addition to the primary key on id.
		AddColumn
      ( owner
      , executionOptions // ReSharper disable StringLiteralTypo // ReSharper disable CommentTypo
      , tableSpecification
      , "uid", "guid", null, null, null, false, null, null, null, null, "Unique identifier of the measurement."

      );
    
    // Called after uid and before the indexes, with the same positional false and true as in the
    // versions table.
    AddDefaultCentralLoggingMetrics
      ( owner
      , executionOptions
      , manager
      , tableSpecification
      , false
		  , true
      );

		// Indexes.
		
		var index0 = new IndexSpecification
		(
		  owner
		, executionOptions
		, "cs_met_pk"
		, true
		, new string[]{"id"}
		);
		// Unique primary key over id, which no AddColumn call in this method declares.
		tableSpecification.Indexes.Add(index0);
		
		// Second unique index, over orig_system_reference.
		var index1 = new IndexSpecification
		(
		  owner
		, executionOptions
		, "cs_met_uk_ose"
		, true
		, new string[]{"orig_system_reference"}
		);
		// Appended after the primary key, keeping the Indexes collection in the declared order.
		tableSpecification.Indexes.Add(index1);
		
		// Third unique index, this time over the uid column declared above.
		var index2 = new IndexSpecification
		(
		  owner
		, executionOptions
		, "cs_met_uk_uid"
		, true
		, new string[]{"uid"}
		);
		// Appended as the third entry in the collection.
		tableSpecification.Indexes.Add(index2);
		
		// Non-unique because many rows share each flag value.
		var index3 = new IndexSpecification
		(
		  owner
		, executionOptions
		, "cs_met_n1"
		, false
		, new string[]{"forwarded_flag"}
		);
		// Appended fourth, the first of the non-unique indexes.
		tableSpecification.Indexes.Add(index3);
		
		// Non-unique index over the required date_occurred column.
		var index4 = new IndexSpecification
		(
		  owner
		, executionOptions
		, "cs_met_n2"
		, false
		, new string[]{"date_occurred"}
		);
		// Appended fifth.
		tableSpecification.Indexes.Add(index4);

		// Non-unique index over partition_key.
		var index5 = new IndexSpecification
		(
		  owner
		, executionOptions
		, "cs_met_n3"
		, false
		, new string[]{"partition_key"}
		);
		// Appended sixth.
		tableSpecification.Indexes.Add(index5);

		// Non-unique index over date_forwarded, the column that stays empty until a row is sent.
		var index6 = new IndexSpecification
		(
		  owner
		, executionOptions
		, "cs_met_n4"
		, false
		, new string[]{"date_forwarded"}
		);
		// Appended seventh and last.
		tableSpecification.Indexes.Add(index6);

    // Returns the specification with 32 declared columns, the metrics call's additions and seven
    // indexes: three unique and four not.
    return tableSpecification;
  }
  #endregion // cs_monitor_events
  #endregion // MeasurementsConsumerProducer
}
