/*
 * Builds, in code, the schema descriptions of five tables under the cs prefix: webhook statistics
 * per period, a staging table from which new statistics are merged into them, party contract
 * invoice lines, statistics derived from logging, and installations that can be refused. Each
 * method follows the same order. It creates a specification with NewTableSpecification, sets its
 * Documentation text, adds columns one by one with AddColumn, adds indexes named
 * cs_{tableCode}_..., and finally calls AddDefaultCentralLoggingMetrics on the finished
 * specification. The methods share no state: each builds a new TableSpecification and returns it
 * to the caller.
 */
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Table definitions for the schema prefix 'cs' (customer service).
/// </summary>
public static partial class CustomerServiceUtility
{
  /// <summary>
  /// Returns the specification of the aggregated incoming message statistics table. Each row counts
  /// messages of one kind, for one container, partition, period, provider and licence contract, as
  /// enforced by the unique nk index below. Columns are added in declaration order, so the order of
  /// the AddColumn calls is the column order of the specification.
  /// </summary>
  public static TableSpecification GetCsIncomingMessageStatisticsTableSpecificationV9(
    GlobalState               owner,
    ExecutionOptions          executionOptions,
    IProviderManager          manager
  )
  {
    // Each column name is declared once as a constant and reused in both AddColumn and the index
    // column lists, so renaming a constant renames the column and its index entries together;
    // appl_partition_c and seq are written as literals instead and must be changed in every place
    // by hand.
    const string tableName           = CsIncomingMessageStatisticsTableName;
    const string tableCode           = CsIncomingMessageStatisticsTableCode;
    const string columnReceivingUrl  = "receiving_url";
    const string columnType          = "type";
    const string columnAction        = "action";
    const string columnObjectEntity  = "object_entity";
    const string columnSubobjectEntity = "subobject_entity";
    const string columnDataContainerId = "data_container_id";
    const string columnPeriod        = "period";
    const string columnPartitionKey  = "partition_key";
    const string columnProviderName  = "provider_name";
    const string columnLicenseContractCode = "license_contract_code";
    const string columnForwardedMessageCode = "forwarded_message_code";
    const string columnCount         = "cnt";
    const string columnBatchCount    = "batch_cnt";
    const string columnFirstReceived = "date_received_first";
    const string columnLastReceived  = "date_received_last";

    // The specification is created first because every later AddColumn call and every Indexes.Add
    // call writes into this same result object.
    var result =
      NewTableSpecification(
        owner,
        executionOptions,
        tableName,
        tableCode);

    result.Documentation =
      "Statistics of the handled incoming messages, counted per period and kind of message.";

    // The seq column is a nullable whole number: precision 15 with scale 0 allows up to 15 digits
    // and no fraction, so 123456789012345 fits but 1.5 does not.
    AddColumn(
      owner,
      executionOptions,
      result,
      "seq",
      "decimal",
      null,
      15,
      0,
      true, // nullable
      null,
      null,
      null,
      null,
      "Sequence number of the row, which is normally empty.",
      null,
      null
    );

    // The receiving URL includes the query string, which is why it gets 2000 characters rather
    // than the shorter length used for codes; it is not part of the nk index, so messages on
    // different URLs with otherwise equal keys share one row.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnReceivingUrl,
      "string",
      2000,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "URL on which the counted incoming messages were received, including the query string.",
      null,
      null
    );

    // The type column is required and limited to 30 characters; it is the first column of the nk
    // index.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnType,
      "string",
      30,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Kind of the counted incoming messages, currently always WEBHOOK.",
      null,
      null
    );

    // The action column is nullable, so messages whose sender reports no action are still counted;
    // it takes part in the nk index with a null value.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnAction,
      "string",
      30,
      null,
      null,
      true, // nullable
      null,
      null,
      null,
      null,
      "Action which the sender reported for the counted messages, such as Update or Delete.",
      null,
      null
    );

    // Object and sub-object names use the shared IUID_COLUMN_MAX_LENGTH so their size follows that
    // constant wherever it is defined, and both may be empty when a message concerns no particular
    // kind of object.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnObjectEntity,
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true, // nullable
      null,
      null,
      null,
      null,
      "Name of the kind of object in the platform which the counted messages concern.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnSubobjectEntity,
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true, // nullable
      null,
      null,
      null,
      null,
      "Name of the kind of sub-object, such as a line of a header, which the counted messages concern.",
      null,
      null
    );

    // In this table the data container identifier is nullable and capped at 100 characters, while
    // the staging table below declares it required with IUID_COLUMN_MAX_LENGTH; values loaded
    // there must fit this narrower column when merged.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnDataContainerId,
      "string",
      100,
      null,
      null,
      true, // nullable
      null,
      null,
      null,
      null,
      "Identifier of the data container which the counted messages relate to.",
      null,
      null
    );

    // The partition column name is a literal here and again in the nk and n1 index lists, so all
    // three spellings must stay identical or the indexes will name a column the table does not
    // have.
    AddColumn(
      owner,
      executionOptions,
      result,
      "appl_partition_c",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true, // nullable
      null,
      null,
      null,
      null,
      "Code of the partition, such as the division in Exact Online, which the counted messages relate to.",
      null,
      null
    );

    // Year and month in YYYYMM form always take exactly six characters, four for the year and two
    // for the month with a leading zero, which is why the length is 6.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnPeriod,
      "string",
      6,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Period in which the counted messages were received, as year and month in the format YYYYMM.",
      null,
      null
    );

    // The partition key uses the same six character YYYYMM form as the period but is a separate
    // column, so retention grouping can differ from the reporting period; both are in the nk
    // index.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnPartitionKey,
      "string",
      6,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Retention group of the row, being the year and month in the format YYYYMM.",
      null,
      null
    );

    // The provider name is required and part of the nk index, so counts from different drivers
    // never merge into one row.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnProviderName,
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Name of the driver of the platform which sent the counted messages.",
      null,
      null
    );

    // The licence contract code is required; it leads the n1 index and is part of the nk index, so
    // statistics are always attributable to one contract.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnLicenseContractCode,
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Code of the licence contract to which the counted messages are attributed.",
      null,
      null
    );

    // The forwarded message code is the last column of the nk index and nullable, so messages that
    // received no processing code are counted under an empty value.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnForwardedMessageCode,
      "string",
      30,
      null,
      null,
      true, // nullable
      null,
      null,
      null,
      null,
      "Message code which tells what kind of processing was done on the counted messages.",
      null,
      null
    );

    // The message count is a required whole number with up to 15 digits; merging a load adds to
    // this value rather than replacing it, as the batch count column describes.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnCount,
      "decimal",
      null,
      15,
      0,
      false,
      null,
      null,
      null,
      null,
      "Number of messages counted in the row.",
      null,
      null
    );

    // The batch count records how many loads were summed into the row; for example a row built
    // from three loads of 10, 5 and 7 messages holds cnt 22 and batch_cnt 3.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnBatchCount,
      "decimal",
      null,
      15,
      0,
      false,
      null,
      null,
      null,
      null,
      "Number of batches of statistics which were added to the row.",
      null,
      null
    );

    // The first and last receipt moments are both required and stored in UTC, so comparisons
    // across rows need no time zone conversion; together they bound the period the row's count
    // covers.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnFirstReceived,
      "datetime",
      null,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Moment the first of the counted messages was received, in UTC.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnLastReceived,
      "datetime",
      null,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Moment the last of the counted messages was received, in UTC.",
      null,
      null
    );

    // A required guid column whose name is the value of CsUnmappedIuidsTableCode; the uk_uid index
    // below makes each value unique across the table.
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
      "Unique identifier.",
      null,
      null
    );

    // The pk index makes ID_COLUMN unique, one value per row.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        $"cs_{tableCode}_pk", // name
        true, // isUnique
        new[]
        {
          ID_COLUMN
        }
      )
    );

    // The uk_ose index makes ORIG_SYSTEM_REFERENCE unique, so each row can be matched to exactly
    // one source record.
    result .Indexes .Add
           ( new IndexSpecification
               ( owner
               , executionOptions
               , $"cs_{tableCode}_uk_ose" // name
               , true                     // isUnique
               , new[] { ORIG_SYSTEM_REFERENCE }
               )
           );

    // The uk_uid index is unique on the guid column added above, so two rows can never share that
    // identifier.
    result .Indexes .Add
           ( new IndexSpecification
               ( owner
               , executionOptions
               , $"cs_{tableCode}_uk_uid" // name
               , true                     // isUnique
               , new[] { CsUnmappedIuidsTableCode }
               )
           );

    // The statistics of one kind of message for one data container in one partition and period.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        $"cs_{tableCode}_nk", // name
        true, // isUnique
        new[]
        {
          columnType,
          columnAction,
          columnObjectEntity,
          columnSubobjectEntity,
          columnDataContainerId,
          "appl_partition_c",
          columnPeriod,
          columnPartitionKey,
          columnProviderName,
          columnLicenseContractCode,
          columnForwardedMessageCode
        }
      )
    );

    // The n1 index is non-unique and starts with the licence contract code, so lookups by
    // contract, optionally narrowed by container, object and partition, can use it in that column
    // order.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        $"cs_{tableCode}_n1", // name
        false, // isUnique
        new[]
        {
          columnLicenseContractCode,
          columnDataContainerId,
          columnObjectEntity,
          "appl_partition_c"
        }
      )
    );

    // The n2 index on the last receipt moment lets queries select rows by how recently messages
    // arrived without scanning the whole table.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        $"cs_{tableCode}_n2", // name
        false, // isUnique
        new[]
        {
          columnLastReceived
        }
      )
    );

    // Called last, after all columns and indexes exist, so it works on the complete specification;
    // every method here passes false and true as its final two arguments.
    AddDefaultCentralLoggingMetrics(
       owner
     , executionOptions
     , manager
     , result
     , false
     , true
     );

    return
      result;
  }

  /// <summary>
  /// Returns the specification of the staging table for incoming message statistics. It has the
  /// same statistic columns as the statistics table, but no guid column and no uk_uid index, and
  /// its nk index is on seq only, so many rows with equal keys can sit in one load before they are
  /// merged.
  /// </summary>
  public static TableSpecification GetCsImeStatisticsLoadTableSpecificationV9(
    GlobalState               owner,
    ExecutionOptions          executionOptions,
    IProviderManager          manager
  )
  {
    // These constants repeat the names used by the statistics table, so a column renamed there
    // must be renamed here too or the merge would address columns with different names.
    const string tableName           = CsImeStatisticsLoadTableName;
    const string tableCode           = CsImeStatisticsLoadTableCode;
    const string columnReceivingUrl  = "receiving_url";
    const string columnType          = "type";
    const string columnAction        = "action";
    const string columnObjectEntity  = "object_entity";
    const string columnSubobjectEntity = "subobject_entity";
    const string columnDataContainerId = "data_container_id";
    const string columnPeriod        = "period";
    const string columnPartitionKey  = "partition_key";
    const string columnProviderName  = "provider_name";
    const string columnLicenseContractCode = "license_contract_code";
    const string columnForwardedMessageCode = "forwarded_message_code";
    const string columnCount         = "cnt";
    const string columnBatchCount    = "batch_cnt";
    const string columnFirstReceived = "date_received_first";
    const string columnLastReceived  = "date_received_last";

    var result =
      NewTableSpecification(
        owner,
        executionOptions,
        tableName,
        tableCode);

    // The Documentation text marks this table as the intermediate step: rows are loaded here first
    // and only afterwards merged into the statistics table built by the method above.
    result.Documentation =
      "Staging table in which new statistics of incoming messages are loaded before they are merged into the statistics.";

    AddColumn(
      owner,
      executionOptions,
      result,
      "seq",
      "decimal",
      null,
      15,
      0,
      true, // nullable
      null,
      null,
      null,
      null,
      "Sequence number of the row, which is normally empty.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnReceivingUrl,
      "string",
      2000,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "URL on which the counted incoming messages were received, including the query string.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnType,
      "string",
      30,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Kind of the counted incoming messages, currently always WEBHOOK.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnAction,
      "string",
      30,
      null,
      null,
      true, // nullable
      null,
      null,
      null,
      null,
      "Action which the sender reported for the counted messages, such as Update or Delete.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnObjectEntity,
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true, // nullable
      null,
      null,
      null,
      null,
      "Name of the kind of object in the platform which the counted messages concern.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnSubobjectEntity,
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true, // nullable
      null,
      null,
      null,
      null,
      "Name of the kind of sub-object, such as a line of a header, which the counted messages concern.",
      null,
      null
    );

    // Unlike the statistics table, the data container identifier is required here and sized by
    // IUID_COLUMN_MAX_LENGTH, so a load row without a container is refused at load time.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnDataContainerId,
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Identifier of the data container which the counted messages relate to.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      "appl_partition_c",
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true, // nullable
      null,
      null,
      null,
      null,
      "Code of the partition, such as the division in Exact Online, which the counted messages relate to.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnPeriod,
      "string",
      6,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Period in which the counted messages were received, as year and month in the format YYYYMM.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnPartitionKey,
      "string",
      6,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Retention group of the row, being the year and month in the format YYYYMM.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnProviderName,
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Name of the driver of the platform which sent the counted messages.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnLicenseContractCode,
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Code of the licence contract to which the counted messages are attributed.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnForwardedMessageCode,
      "string",
      30,
      null,
      null,
      true, // nullable
      null,
      null,
      null,
      null,
      "Message code which tells what kind of processing was done on the counted messages.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnCount,
      "decimal",
      null,
      15,
      0,
      false,
      null,
      null,
      null,
      null,
      "Number of messages counted in the row.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnBatchCount,
      "decimal",
      null,
      15,
      0,
      false,
      null,
      null,
      null,
      null,
      "Number of batches of statistics which were added to the row.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnFirstReceived,
      "datetime",
      null,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Moment the first of the counted messages was received, in UTC.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnLastReceived,
      "datetime",
      null,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Moment the last of the counted messages was received, in UTC.",
      null,
      null
    );

    // The staging table keeps the same pk and uk_ose indexes as the other tables, so each loaded
    // row still has a unique ID_COLUMN and ORIG_SYSTEM_REFERENCE.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        $"cs_{tableCode}_pk", // name
        true, // isUnique
        new[]
        {
          ID_COLUMN
        }
      )
    );

    result .Indexes .Add
           ( new IndexSpecification
               ( owner
               , executionOptions
               , $"cs_{tableCode}_uk_ose" // name
               , true                     // isUnique
               , new[] { ORIG_SYSTEM_REFERENCE }
               )
           );

    // The only unique index beyond the technical keys is on seq. It makes each sequence number
    // occur at most once in a load. It covers only filled seq values, since seq is normally empty
    // in every row of a load and some databases treat repeated nulls in a unique index as
    // duplicates.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        $"cs_{tableCode}_nk", // name
        true, // isUnique
        new[]
        {
          "seq"
        }
      ) { Predicate = "seq is not null" }
    );

    // Same final call and arguments as in the other methods, made after the indexes, including the
    // filtered seq index, are in place.
    AddDefaultCentralLoggingMetrics(
       owner
     , executionOptions
     , manager
     , result
     , false
     , true
     );

    return
      result;
  }

  /// <summary>
  /// Returns the specification of the party contract invoice lines table. Every line holds its own
  /// customer, product, VAT and amount values as columns, and several non-unique indexes support
  /// lookups by contract, start date, product, sub-product and VAT code.
  /// </summary>
  public static TableSpecification GetCsPctInvoiceLinesTableSpecificationV9(
    GlobalState               owner,
    ExecutionOptions          executionOptions,
    IProviderManager          manager
  )
  {
    const string tableName              = CsPctInvoiceLinesTableName;
    const string tableCode              = CsPctInvoiceLinesTableCode;
    const string columnPctId            = "pct_id";
    const string columnCustomerCode     = "customer_code";
    const string columnCustomerName     = "customer_name";
    const string columnLicenseContract  = "license_contract_code";
    const string columnNumberInGroup    = "number_in_group";
    const string columnAmountUnit       = "amount_unit";
    const string columnUnits            = "units";
    const string columnAmountTotal      = "amount_total";
    const string columnDateStart        = "date_start";
    const string columnDateEnd          = "date_end";
    const string columnProductCode      = "product_code";
    const string columnProductName      = "product_name";
    const string columnSubproductCode   = "subproduct_code";
    const string columnSubproductName   = "subproduct_name";
    const string columnDescription      = "description";
    const string columnSequenceNumber   = "sequence_number";
    const string columnVatCode          = "vat_code";
    const string columnVatDescription   = "vat_description";
    const string columnNotes            = "notes";
    const string columnBillingId        = "billing_id";
    const string columnBillingReference = "billing_reference";

    var result =
      NewTableSpecification(
        owner,
        executionOptions,
        tableName,
        tableCode);

    result.Documentation =
      "Lines of the invoices of a party contract.";

    AddColumn(
      owner,
      executionOptions,
      result,
      "seq",
      "decimal",
      null,
      15,
      0,
      true, // nullable
      null,
      null,
      null,
      null,
      "Sequence number of the invoice line, which is normally empty.",
      null,
      null
    );

    // pct_id is a required whole number of up to 15 digits that names the party contract billed;
    // the pct_fk index below covers it for lookups by contract.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnPctId,
      "decimal",
      null,
      15,
      0,
      false,
      null,
      null,
      null,
      null,
      "Identifier of the party contract that the line bills.",
      null,
      null
    );

    // Customer code and name are both required, with 60 and 250 characters, so a line always
    // carries the party it is invoiced to without a join.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnCustomerCode,
      "string",
      60,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Code of the party to which the line is invoiced.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnCustomerName,
      "string",
      250,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Name of the party to which the line is invoiced.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnLicenseContract,
      "string",
      250,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Code of the licence contract that the line bills.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnNumberInGroup,
      "string",
      250,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Sort key of the line within its group on the invoice.",
      null,
      null
    );

    // The price per unit, the units and the total use precision 13 and scale 2, giving at most 11
    // digits before the decimal point and two after, such as 99999999999.99.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnAmountUnit,
      "decimal",
      null,
      13,
      2,
      false,
      null,
      null,
      null,
      null,
      "Price per unit of the line.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnUnits,
      "decimal",
      null,
      13,
      2,
      false,
      null,
      null,
      null,
      null,
      "Number of units invoiced on the line.",
      null,
      null
    );

    // The total is stored as its own required column and is not computed by the specification; for
    // example a price of 12.50 for 4 units gives an amount_total of 50.00, which the loader must
    // supply.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnAmountTotal,
      "decimal",
      null,
      13,
      2,
      false,
      null,
      null,
      null,
      null,
      "Amount of the line, being the price per unit times the number of units.",
      null,
      null
    );

    // Start and end are both required datetimes marking the first and last day covered; only
    // date_start is indexed, by n2.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnDateStart,
      "datetime",
      null,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "First day of the period that the line covers.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnDateEnd,
      "datetime",
      null,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Last day of the period that the line covers.",
      null,
      null
    );

    // Product and sub-product codes are required 60 character strings, each with its own
    // non-unique index, n3 and n4, while their names are not indexed.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnProductCode,
      "string",
      60,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Code of the product under which the line is invoiced.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnProductName,
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Name of the product under which the line is invoiced.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnSubproductCode,
      "string",
      60,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Code of the article or price component that is invoiced on the line.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnSubproductName,
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Name of the article or price component that is invoiced on the line.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnDescription,
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Description of the line as shown on the invoice.",
      null,
      null
    );

    // The sequence number is a required string, so sorting lines by it orders them as text rather
    // than by numeric value.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnSequenceNumber,
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Sort key of the line on the invoice.",
      null,
      null
    );

    // The VAT code is required, at most 30 characters, and indexed by n5; its description is
    // stored beside it on every line.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnVatCode,
      "string",
      30,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Code of the VAT rate of the line.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnVatDescription,
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Description of the VAT rate of the line.",
      null,
      null
    );

    // Notes are the only free-text column of up to 2000 characters in this table and may be empty.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnNotes,
      "string",
      2000,
      null,
      null,
      true, // nullable
      null,
      null,
      null,
      null,
      "Explanation of the line, such as the number of uses.",
      null,
      null
    );

    // Billing identifier and reference are both nullable, so a line can exist before it is billed.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnBillingId,
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true, // nullable
      null,
      null,
      null,
      null,
      "Identifier used to bill the line.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnBillingReference,
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true, // nullable
      null,
      null,
      null,
      null,
      "Free-text reference that accompanies the billing identifier.",
      null,
      null
    );

    // The required guid column named by CsUnmappedIuidsTableCode identifies the invoice line and
    // is made unique by uk_uid.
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
      "Unique identifier of the invoice line.",
      null,
      null
    );

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        $"cs_{tableCode}_pk", // name
        true, // isUnique
        new[]
        {
          ID_COLUMN
        }
      )
    );

    result .Indexes .Add
           ( new IndexSpecification
               ( owner
               , executionOptions
               , $"cs_{tableCode}_uk_ose" // name
               , true                     // isUnique
               , new[] { ORIG_SYSTEM_REFERENCE }
               )
           );

    result .Indexes .Add
           ( new IndexSpecification
               ( owner
               , executionOptions
               , $"cs_{tableCode}_uk_uid" // name
               , true                     // isUnique
               , new[] { CsUnmappedIuidsTableCode }
               )
           );

    // The pct_fk index is non-unique, since one party contract normally has many invoice lines.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        $"cs_{tableCode}_pct_fk", // name
        false, // isUnique
        new[]
        {
          columnPctId
        }
      )
    );

    // The n1 to n5 indexes are each non-unique on a single column, so each supports lookups on
    // that one column only, not on combinations of them.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        $"cs_{tableCode}_n1", // name
        false, // isUnique
        new[]
        {
          columnLicenseContract
        }
      )
    );

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        $"cs_{tableCode}_n2", // name
        false, // isUnique
        new[]
        {
          columnDateStart
        }
      )
    );

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        $"cs_{tableCode}_n3", // name
        false, // isUnique
        new[]
        {
          columnProductCode
        }
      )
    );

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        $"cs_{tableCode}_n4", // name
        false, // isUnique
        new[]
        {
          columnSubproductCode
        }
      )
    );

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        $"cs_{tableCode}_n5", // name
        false, // isUnique
        new[]
        {
          columnVatCode
        }
      )
    );

    AddDefaultCentralLoggingMetrics(
       owner
     , executionOptions
     , manager
     , result
     , false
     , true
     );

    return
      result;
  }

  /// <summary>
  /// Returns the specification of statistics taken from the logging. Each row is one measurement
  /// within a category and message code, optionally tied to a user or an installation, with the
  /// value held in the number, date or text column that fits its kind.
  /// </summary>
  public static TableSpecification GetCsLggStatisticsTableSpecificationV9(
    GlobalState               owner,
    ExecutionOptions          executionOptions,
    IProviderManager          manager
  )
  {
    // The draretro constant holds the same column name as in the installations table below, so
    // both tables use the same spelling for the installation identifier.
    const string tableName             = CsLggStatisticsTableName;
    const string tableCode             = CsLggStatisticsTableCode;
    const string columnCategory        = "category";
    const string columnMessageCode     = "message_code";
    const string columnIuid            = "iuid";
    const string columnDraretro            = "draretro";
    const string columnMeasurement     = "measurement";
    const string columnValueNumber     = "value_number";
    const string columnValueDate       = "value_date";
    const string columnValueText       = "value_text";

    var result =
      NewTableSpecification(
        owner,
        executionOptions,
        tableName,
        tableCode);

    result.Documentation =
      "Statistics which are derived from the logging, such as the first use of a message code by a user.";

    // The category, such as FIRSTUSE, is required and together with message code and measurement
    // forms the n4 index.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnCategory,
      "string",
      30,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Category of the statistic, such as FIRSTUSE for the first use of a message code by a user.",
      null,
      null
    );

    // The message code is required in spite of the inline remark, since the flag passed is false.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnMessageCode,
      "string",
      250,
      null,
      null,
      false, // nullable
      null,
      null,
      null,
      null,
      "Message code the statistic relates to.",
      null,
      null
    );

    // The user and installation identifiers are nullable, so a statistic may concern a user, an
    // installation, both or neither; each has its own non-unique index, n2 and n3.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnIuid,
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true, // nullable
      null,
      null,
      null,
      null,
      "Draritix user identifier the statistic relates to.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnDraretro,
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true, // nullable
      null,
      null,
      null,
      null,
      "Draritix installation identifier the statistic relates to.",
      null,
      null
    );

    // The measurement name is required, up to 30 characters, and tells which of the value columns
    // is meant to hold the value.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnMeasurement,
      "string",
      30,
      null,
      null,
      false,
      null,
      null,
      null,
      null,
      "Name of the measured value within the category.",
      null,
      null
    );

    // Three nullable value columns hold the value by kind: a whole number of up to 15 digits, a
    // datetime, or text of up to 250 characters; a row normally fills only the one matching its
    // measurement.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnValueNumber,
      "decimal",
      null,
      15,
      0,
      true, // nullable
      null,
      null,
      null,
      null,
      "Measured value when it is a number.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnValueDate,
      "datetime",
      null,
      null,
      null,
      true, // nullable
      null,
      null,
      null,
      null,
      "Measured value when it is a date.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnValueText,
      "string",
      250,
      null,
      null,
      true, // nullable
      null,
      null,
      null,
      null,
      "Measured value when it is text.",
      null,
      null
    );

    // The required guid column named by CsUnmappedIuidsTableCode identifies each statistic row and
    // is unique through uk_uid.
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
      "Unique identifier.",
      null,
      null
    );

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        $"cs_{tableCode}_pk", // name
        true, // isUnique
        new[]
        {
          ID_COLUMN
        }
      )
    );

    result .Indexes .Add
           ( new IndexSpecification
               ( owner
               , executionOptions
               , $"cs_{tableCode}_uk_ose" // name
               , true                     // isUnique
               , new[] { ORIG_SYSTEM_REFERENCE }
               )
           );

    result .Indexes .Add
           ( new IndexSpecification
               ( owner
               , executionOptions
               , $"cs_{tableCode}_uk_uid" // name
               , true                     // isUnique
               , new[] { CsUnmappedIuidsTableCode }
               )
           );

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        $"cs_{tableCode}_n1", // name
        false, // isUnique
        new[]
        {
          columnMessageCode
        }
      )
    );

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        $"cs_{tableCode}_n2", // name
        false, // isUnique
        new[]
        {
          columnIuid
        }
      )
    );

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        $"cs_{tableCode}_n3", // name
        false, // isUnique
        new[]
        {
          columnDraretro
        }
      )
    );

    // The n4 index is non-unique, so the same category, message code and measurement may appear in
    // many rows, for example once per user.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        $"cs_{tableCode}_n4", // name
        false, // isUnique
        new[]
        {
          columnCategory,
          columnMessageCode,
          columnMeasurement
        }
      )
    );

    AddDefaultCentralLoggingMetrics(
       owner
     , executionOptions
     , manager
     , result
     , false
     , true
     );

    return
      result;
  }

  /// <summary>
  /// Returns the specification of the installations table. It keeps one row per installation
  /// identifier and a flag telling whether use of the products on that device must be refused after
  /// logging on.
  /// </summary>
  public static TableSpecification GetCsIiidsTableSpecificationV9(
    GlobalState               owner,
    ExecutionOptions          executionOptions,
    IProviderManager          manager
  )
  {
    const string tableName             = CsIiidsTableName;
    const string tableCode             = CsIiidsTableCode;
    const string columnDraretro            = "draretro";
    const string columnDescription     = "description";
    const string columnNotes           = "notes";
    const string columnCloseApplication = "close_application_flag";

    var result =
      NewTableSpecification(
        owner,
        executionOptions,
        tableName,
        tableCode);

    result.Documentation =
      "Draritix installations, which are the devices on which Draritix products run, with the instruction to refuse their use.";

    AddColumn(
      owner,
      executionOptions,
      result,
      "seq",
      "decimal",
      null,
      15,
      0,
      true, // nullable
      null,
      null,
      null,
      null,
      "Sequence number of the row; normally empty.",
      null,
      null
    );

    // The installation identifier is required here, unlike in the logging statistics table,
    // because it is the natural key enforced by the nk index below.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnDraretro,
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      false, // nullable
      null,
      null,
      null,
      null,
      "Draritix installation identifier, which all Draritix products on one device share.",
      null,
      null
    );

    // Description and notes are both nullable, 250 or IUID_COLUMN_MAX_LENGTH and 2000 characters,
    // so an installation can be recorded with its identifier alone.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnDescription,
      "string",
      IUID_COLUMN_MAX_LENGTH,
      null,
      null,
      true, // nullable
      null,
      null,
      null,
      null,
      "Free-text description of the installation; empty when not given.",
      null,
      null
    );

    AddColumn(
      owner,
      executionOptions,
      result,
      columnNotes,
      "string",
      2000,
      null,
      null,
      true, // nullable
      null,
      null,
      null,
      null,
      "Free-text notes on the installation; empty when not given.",
      null,
      null
    );

    // The refusal flag is a required boolean and the only column in this file with a value,
    // "false", in the slot after the nullable flag; rows that do not set the flag therefore leave
    // use permitted.
    AddColumn(
      owner,
      executionOptions,
      result,
      columnCloseApplication,
      "boolean",
      null,
      null,
      null,
      false, // nullable
      "false",
      null,
      null,
      null,
      "Whether the use of Draritix products on this installation is refused after logging on.",
      null,
      null
    );

    // The required guid column named by CsUnmappedIuidsTableCode gives each installation row a
    // unique identifier through uk_uid.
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
      "Unique identifier.",
      null,
      null
    );

    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        $"cs_{tableCode}_pk", // name
        true, // isUnique
        new[]
        {
          ID_COLUMN
        }
      )
    );

    result .Indexes .Add
           ( new IndexSpecification
               ( owner
               , executionOptions
               , $"cs_{tableCode}_uk_ose" // name
               , true                     // isUnique
               , new[] { ORIG_SYSTEM_REFERENCE }
               )
           );

    result .Indexes .Add
           ( new IndexSpecification
               ( owner
               , executionOptions
               , $"cs_{tableCode}_uk_uid" // name
               , true                     // isUnique
               , new[] { CsUnmappedIuidsTableCode }
               )
           );

    // The unique natural key on draretro keeps one row per installation, so a block applies to that
    // single record.
    result.Indexes.Add(
      new IndexSpecification(
        owner,
        executionOptions,
        $"cs_{tableCode}_nk", // name
        true, // isUnique
        new[]
        {
          columnDraretro
        }
      )
    );

    // Same final call as in the other four methods, made only after the nk index on draretro has
    // been added.
    AddDefaultCentralLoggingMetrics(
       owner
     , executionOptions
     , manager
     , result
     , false
     , true
     );

    return
      result;
  }
}
