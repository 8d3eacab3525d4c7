using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Data;

/// <summary>
/// The analysis of relations kept on disk: its choices, how far each table
/// was read and the verdict per relation.
/// </summary>
[JsonDocumentation(
  "The analysis of the relations between the tables of one connection: the statements of the consultant, the partitions and shares chosen, how far each table was read, and the verdict per relation. It holds identifiers and counts only, never a value of a row.",
  Title = "Relation Analysis",
  AvailableSince = "27.1")]
public sealed class RelationAnalysisFile
{
  /// <summary>
  /// Version of the layout of this file.
  /// </summary>
  [JsonPropertyOrder(10)]
  [JsonDocumentation(
    "Version of the layout of this file.",
    Example = "1",
    AvailableSince = "27.1")]
  [JsonPropertyName("FormatVersion")]
  public int FormatVersion
  {
    // Reads as 0 when the JSON has no such property, which no written file should carry.
    get; set;
  }

  /// <summary>
  /// Moment this file was written, in UTC.
  /// </summary>
  [JsonPropertyOrder(20)]
  [JsonDocumentation(
    "Moment this file was written, in UTC.",
    Example = "2026-10-31T08:04:10Z",
    AvailableSince = "27.1")]
  [JsonPropertyName("CreatedUtc")]
  public DateTime CreatedUtc
  {
    // Reads as DateTime.MinValue when the JSON has no such property, and its Kind follows the text
    // in the file, so a value without an offset is not marked as UTC.
    get; set;
  }

  /// <summary>
  /// Alias of the connection which was analysed.
  /// </summary>
  [JsonPropertyOrder(30)]
  [JsonDocumentation(
    "Alias of the connection which was analysed.",
    Example = "grp",
    AvailableSince = "27.1")]
  [JsonPropertyName("ConnectionAlias")]
  public string ConnectionAlias
  {
    // Has no initializer, so it is null until set, even though the type does not allow null.
    get; set;
  }

  /// <summary>
  /// Name of the driver of the connection.
  /// </summary>
  [JsonPropertyOrder(40)]
  [JsonDocumentation(
    "Name of the driver of the connection.",
    Example = "GrippCrm",
    AvailableSince = "27.1")]
  [JsonPropertyName("DriverName")]
  public string DriverName
  {
    // Has no initializer, so it is null until set, like ConnectionAlias.
    get; set;
  }

  /// <summary>
  /// The shares of the allowances and the choices of the analysis.
  /// </summary>
  [JsonPropertyOrder(50)]
  [JsonDocumentation(
    "The shares and choices of the analysis.",
    AvailableSince = "27.1")]
  [JsonPropertyName("Settings")]
  public RelationAnalysisFileSettings Settings
  {
    // Has no initializer, so it is null until set or read from a file. Older files may lack the
    // settings added later, and those read back as null within this object.
    get; set;
  }

  /// <summary>
  /// Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFile,
  /// which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation(
    "Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFile, which tells a reader what shape the JSON has.",
    Example = "Draritix.Data.RelationAnalysisFile",
    AvailableSince = "27.1")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(RelationAnalysisFile).FullName;

  /// <summary>
  /// How far each partition is.
  /// </summary>
  [JsonPropertyOrder(60)]
  [JsonDocumentation(
    "How far each partition is.",
    AvailableSince = "27.1")]
  [JsonPropertyName("Partitions")]
  public List<RelationAnalysisFilePartition> Partitions { get; set; } = new();

  /// <summary>
  /// How far each table was read, per partition.
  /// </summary>
  [JsonPropertyOrder(70)]
  [JsonDocumentation(
    "How far each table was read, per partition.",
    AvailableSince = "27.1")]
  [JsonPropertyName("Tables")]
  public List<RelationAnalysisFileTable> Tables { get; set; } = new();

  /// <summary>
  /// The relations with their statements and verdicts.
  /// </summary>
  [JsonPropertyOrder(80)]
  [JsonDocumentation(
    "The relations with their statements and verdicts.",
    AvailableSince = "27.1")]
  [JsonPropertyName("Relations")]
  public List<RelationAnalysisFileRelation> Relations { get; set; } = new();

  /// <summary>
  /// The tables which look like the same data reached in another way, such as a
  /// table and its bulk variant, and what the keys they hold say about it.
  /// </summary>
  [JsonPropertyOrder(90)]
  [JsonDocumentation(
    "The tables which look like the same data reached in another way, such as a table and its bulk variant, and what the keys they hold say about it.",
    AvailableSince = "27.1")]
  [JsonPropertyName("Synonyms")]
  public List<RelationAnalysisFileSynonym> Synonyms { get; set; } = new();
}

/// <summary>
/// Two tables which look like the same data reached in another way, and what
/// the keys they hold say about it in one partition.
/// </summary>
[JsonDocumentation(
  "Two tables which look like the same data reached in another way, and what the keys they hold say about it in one partition.",
  Title = "Relation Analysis Synonym",
  AvailableSince = "27.1")]
public sealed class RelationAnalysisFileSynonym
{
  /// <summary>
  /// Code of the partition.
  /// </summary>
  [JsonPropertyOrder(10)]
  [JsonDocumentation(
    "Code of the partition.",
    Example = "868056",
    AvailableSince = "27.1")]
  [JsonPropertyName("Partition")]
  public string Partition { get; set; } = string.Empty;

  /// <summary>
  /// Full name of the first table.
  /// </summary>
  [JsonPropertyOrder(20)]
  [JsonDocumentation(
    "Full name of the first table.",
    Example = "Logistics.Items",
    AvailableSince = "27.1")]
  [JsonPropertyName("TableA")]
  public string TableA { get; set; } = string.Empty;

  /// <summary>
  /// Full name of the second table.
  /// </summary>
  [JsonPropertyOrder(30)]
  [JsonDocumentation(
    "Full name of the second table.",
    Example = "Logistics.ItemsBulk",
    AvailableSince = "27.1")]
  [JsonPropertyName("TableB")]
  public string TableB { get; set; } = string.Empty;

  /// <summary>
  /// What made the tables look alike: the names, the columns or the driver.
  /// </summary>
  [JsonPropertyOrder(40)]
  [JsonDocumentation(
    "What made the tables look alike: the names, the columns or the driver.",
    AvailableSince = "27.1")]
  [JsonPropertyName("Signals")]
  public List<string> Signals { get; set; } = new();

  /// <summary>
  /// What the keys say: SameKeys, FirstInSecond, SecondInFirst, Overlapping,
  /// NoKeysInCommon or NotCompared.
  /// </summary>
  [JsonPropertyOrder(50)]
  [JsonDocumentation(
    "What the keys say: SameKeys, FirstInSecond, SecondInFirst, Overlapping, NoKeysInCommon or NotCompared.",
    Example = "SameKeys",
    AvailableSince = "27.1")]
  [JsonPropertyName("Verdict")]
  public string Verdict { get; set; } = "NotCompared";

  /// <summary>
  /// Number of keys of the first table.
  /// </summary>
  [JsonPropertyOrder(60)]
  [JsonDocumentation(
    "Number of keys of the first table.",
    Example = "23",
    AvailableSince = "27.1")]
  [JsonPropertyName("KeysA")]
  public long KeysA { get; set; }

  /// <summary>
  /// Number of keys of the second table.
  /// </summary>
  [JsonPropertyOrder(70)]
  [JsonDocumentation(
    "Number of keys of the second table.",
    Example = "23",
    AvailableSince = "27.1")]
  [JsonPropertyName("KeysB")]
  public long KeysB { get; set; }

  /// <summary>
  /// Number of keys in both tables.
  /// </summary>
  [JsonPropertyOrder(80)]
  [JsonDocumentation(
    "Number of keys in both tables.",
    Example = "23",
    AvailableSince = "27.1")]
  [JsonPropertyName("KeysInBoth")]
  public long KeysInBoth { get; set; }

  /// <summary>
  /// Why the tables were not compared; absent when they were.
  /// </summary>
  [JsonPropertyOrder(90)]
  [JsonDocumentation(
    "Why the tables were not compared; absent when they were.",
    Example = "The table was not read completely.",
    AvailableSince = "27.1")]
  [JsonPropertyName("Reason")]
  public string? Reason { get; set; }

  /// <summary>
  /// Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFileSynonym,
  /// which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation(
    "Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFileSynonym, which tells a reader what shape the JSON has.",
    Example = "Draritix.Data.RelationAnalysisFileSynonym",
    AvailableSince = "27.1")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(RelationAnalysisFileSynonym).FullName;
}

/// <summary>
/// The shares of the allowances and the choices of one analysis.
/// </summary>
[JsonDocumentation(
  "The shares of the allowances and the choices of one analysis.",
  Title = "Relation Analysis Settings",
  AvailableSince = "27.1")]
public sealed class RelationAnalysisFileSettings
{
  /// <summary>
  /// Share of the calls per minute the analysis may use, between 0 and 1.
  /// </summary>
  [JsonPropertyOrder(10)]
  [JsonDocumentation(
    "Share of the calls per minute the analysis may use, between 0 and 1.",
    Example = "0.75",
    AvailableSince = "27.1")]
  [JsonPropertyName("MinuteShare")]
  public double MinuteShare { get; set; }

  /// <summary>
  /// Share of the calls per hour the analysis may use, between 0 and 1.
  /// </summary>
  [JsonPropertyOrder(20)]
  [JsonDocumentation(
    "Share of the calls per hour the analysis may use, between 0 and 1.",
    Example = "0.75",
    AvailableSince = "27.1")]
  [JsonPropertyName("HourShare")]
  public double HourShare { get; set; }

  /// <summary>
  /// Share of the calls per day the analysis may use, between 0 and 1.
  /// </summary>
  [JsonPropertyOrder(30)]
  [JsonDocumentation(
    "Share of the calls per day the analysis may use, between 0 and 1.",
    Example = "0.6",
    AvailableSince = "27.1")]
  [JsonPropertyName("DayShare")]
  public double DayShare { get; set; }

  /// <summary>
  /// Codes of the partitions chosen; absent for the partitions the connection
  /// offers by default.
  /// </summary>
  [JsonPropertyOrder(40)]
  [JsonDocumentation(
    "Codes of the partitions chosen; absent for the partitions the connection offers by default.",
    Example = "DEFAULT",
    AvailableSince = "27.1")]
  [JsonPropertyName("Partitions")]
  public List<string>? Partitions { get; set; }

  /// <summary>
  /// Whether relations the platform enforces were tested as well.
  /// </summary>
  [JsonPropertyOrder(50)]
  [JsonDocumentation(
    "Whether relations the platform enforces were tested as well.",
    Example = "false",
    AvailableSince = "27.1")]
  [JsonPropertyName("TestEnforcedKeys")]
  public bool TestEnforcedKeys { get; set; }

  /// <summary>
  /// Whether one confirmed exception ended the test of a relation.
  /// </summary>
  [JsonPropertyOrder(60)]
  [JsonDocumentation(
    "Whether one confirmed exception ended the test of a relation.",
    Example = "true",
    AvailableSince = "27.1")]
  [JsonPropertyName("EarlyRefutation")]
  public bool EarlyRefutation { get; set; }

  /// <summary>
  /// Whether only the relations the driver declares were tested.
  /// </summary>
  [JsonPropertyOrder(70)]
  [JsonDocumentation(
    "Whether only the relations the driver declares were tested.",
    Example = "false",
    AvailableSince = "27.1")]
  [JsonPropertyName("OnlyDeclaredRelations")]
  public bool OnlyDeclaredRelations { get; set; }

  /// <summary>
  /// Whether candidates which follow from the names of columns and tables were
  /// looked for; absent in a file of an earlier version.
  /// </summary>
  [JsonPropertyOrder(80)]
  [JsonDocumentation(
    "Whether candidates which follow from the names of columns and tables were looked for; absent in a file of an earlier version.",
    Example = "true",
    AvailableSince = "27.1")]
  [JsonPropertyName("FindCandidates")]
  public bool? FindCandidates { get; set; }

  /// <summary>
  /// Whether the HTTP disk cache of the connection was kept on for the analysis;
  /// absent in a file of an earlier version.
  /// </summary>
  [JsonPropertyOrder(90)]
  [JsonDocumentation(
    "Whether the HTTP disk cache of the connection was kept on for the analysis; absent in a file of an earlier version.",
    Example = "true",
    AvailableSince = "27.1")]
  [JsonPropertyName("KeepPagesInCache")]
  public bool? KeepPagesInCache { get; set; }

  /// <summary>
  /// The maximum age of a page in the HTTP disk cache, in days; absent in a
  /// file of an earlier version.
  /// </summary>
  [JsonPropertyOrder(100)]
  [JsonDocumentation(
    "The maximum age of a page in the HTTP disk cache, in days; absent in a file of an earlier version.",
    Example = "7",
    AvailableSince = "27.1")]
  [JsonPropertyName("CacheMaxAgeDays")]
  public int? CacheMaxAgeDays { get; set; }

  /// <summary>
  /// Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFileSettings,
  /// which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation(
    "Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFileSettings, which tells a reader what shape the JSON has.",
    Example = "Draritix.Data.RelationAnalysisFileSettings",
    AvailableSince = "27.1")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(RelationAnalysisFileSettings).FullName;
}

/// <summary>
/// How far the analysis of one partition is.
/// </summary>
[JsonDocumentation(
  "How far the analysis of one partition is.",
  Title = "Relation Analysis Partition",
  AvailableSince = "27.1")]
public sealed class RelationAnalysisFilePartition
{
  /// <summary>
  /// Code of the partition.
  /// </summary>
  [JsonPropertyOrder(10)]
  [JsonDocumentation(
    "Code of the partition.",
    Example = "DEFAULT",
    AvailableSince = "27.1")]
  [JsonPropertyName("Code")]
  public string Code { get; set; } = string.Empty;

  /// <summary>
  /// State of the partition: NotStarted, Reading, Waiting, Stopped, Complete,
  /// Cancelled, Failed or NotAnalysed.
  /// </summary>
  [JsonPropertyOrder(20)]
  [JsonDocumentation(
    "State of the partition: NotStarted, Reading, Waiting, Stopped, Complete, Cancelled, Failed or NotAnalysed.",
    Example = "Complete",
    AvailableSince = "27.1")]
  [JsonPropertyName("State")]
  public string State { get; set; } = string.Empty;

  /// <summary>
  /// Number of tables the analysis needs in the partition.
  /// </summary>
  [JsonPropertyOrder(30)]
  [JsonDocumentation(
    "Number of tables the analysis needs in the partition.",
    Example = "49",
    AvailableSince = "27.1")]
  [JsonPropertyName("TablesTotal")]
  public int TablesTotal { get; set; }

  /// <summary>
  /// Number of tables read completely.
  /// </summary>
  [JsonPropertyOrder(40)]
  [JsonDocumentation(
    "Number of tables read completely.",
    Example = "49",
    AvailableSince = "27.1")]
  [JsonPropertyName("TablesComplete")]
  public int TablesComplete { get; set; }

  /// <summary>
  /// Number of calls made to the platform for the partition.
  /// </summary>
  [JsonPropertyOrder(50)]
  [JsonDocumentation(
    "Number of calls made to the platform for the partition.",
    Example = "3208",
    AvailableSince = "27.1")]
  [JsonPropertyName("CallsMade")]
  public long CallsMade { get; set; }

  /// <summary>
  /// Moment reading continues when it waits, in UTC.
  /// </summary>
  [JsonPropertyOrder(60)]
  [JsonDocumentation(
    "Moment reading continues when it waits, in UTC.",
    Example = "2026-10-31T09:00:00Z",
    AvailableSince = "27.1")]
  [JsonPropertyName("ContinuesUtc")]
  public DateTime? ContinuesUtc { get; set; }

  /// <summary>
  /// Reason in words for a wait, a stop or an error.
  /// </summary>
  [JsonPropertyOrder(70)]
  [JsonDocumentation(
    "Reason in words for a wait, a stop or an error.",
    Example = "The share of the hour allowance is used.",
    AvailableSince = "27.1")]
  [JsonPropertyName("Message")]
  public string? Message { get; set; }

  /// <summary>
  /// Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFilePartition,
  /// which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation(
    "Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFilePartition, which tells a reader what shape the JSON has.",
    Example = "Draritix.Data.RelationAnalysisFilePartition",
    AvailableSince = "27.1")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(RelationAnalysisFilePartition).FullName;
}

/// <summary>
/// How far one table was read in one partition.
/// </summary>
[JsonDocumentation(
  "How far one table was read in one partition.",
  Title = "Relation Analysis Table",
  AvailableSince = "27.1")]
public sealed class RelationAnalysisFileTable
{
  /// <summary>
  /// Code of the partition.
  /// </summary>
  [JsonPropertyOrder(10)]
  [JsonDocumentation(
    "Code of the partition.",
    Example = "DEFAULT",
    AvailableSince = "27.1")]
  [JsonPropertyName("Partition")]
  public string Partition { get; set; } = string.Empty;

  /// <summary>
  /// Name of the table.
  /// </summary>
  [JsonPropertyOrder(20)]
  [JsonDocumentation(
    "Name of the table.",
    Example = "Invoices",
    AvailableSince = "27.1")]
  [JsonPropertyName("Table")]
  public string Table { get; set; } = string.Empty;

  /// <summary>
  /// Number of rows read.
  /// </summary>
  [JsonPropertyOrder(30)]
  [JsonDocumentation(
    "Number of rows read.",
    Example = "18250",
    AvailableSince = "27.1")]
  [JsonPropertyName("Rows")]
  public long Rows { get; set; }

  /// <summary>
  /// Number of pages read.
  /// </summary>
  [JsonPropertyOrder(40)]
  [JsonDocumentation(
    "Number of pages read.",
    Example = "73",
    AvailableSince = "27.1")]
  [JsonPropertyName("Pages")]
  public long Pages { get; set; }

  /// <summary>
  /// Number of calls the reading cost.
  /// </summary>
  [JsonPropertyOrder(50)]
  [JsonDocumentation(
    "Number of calls the reading cost.",
    Example = "73",
    AvailableSince = "27.1")]
  [JsonPropertyName("Calls")]
  public long Calls { get; set; }

  /// <summary>
  /// Whether the table was read completely.
  /// </summary>
  [JsonPropertyOrder(60)]
  [JsonDocumentation(
    "Whether the table was read completely.",
    Example = "true",
    AvailableSince = "27.1")]
  [JsonPropertyName("Complete")]
  public bool Complete { get; set; }

  /// <summary>
  /// Whether the reading stopped because no open relation needed the table any
  /// more.
  /// </summary>
  [JsonPropertyOrder(70)]
  [JsonDocumentation(
    "Whether the reading stopped because no open relation needed the table any more.",
    Example = "false",
    AvailableSince = "27.1")]
  [JsonPropertyName("Abandoned")]
  public bool Abandoned { get; set; }

  /// <summary>
  /// The answer of the platform when it did not answer the table, so that the
  /// relations which need it are not testable; absent when it did.
  /// </summary>
  [JsonPropertyOrder(75)]
  [JsonDocumentation(
    "The answer of the platform when it did not answer the table, so that the relations which need it are not testable; absent when it did.",
    Example = "itgenoda042: The requested OData URL could not be found on the Exact Online server.",
    AvailableSince = "27.1")]
  [JsonPropertyName("Failure")]
  public string? Failure { get; set; }

  /// <summary>
  /// Number of different key values read.
  /// </summary>
  [JsonPropertyOrder(110)]
  [JsonDocumentation(
    "Number of different key values read.",
    Example = "1252",
    AvailableSince = "27.1")]
  [JsonPropertyName("DistinctKeys")]
  public long DistinctKeys { get; set; }

  /// <summary>
  /// Number of rows in which a column of the key was empty.
  /// </summary>
  [JsonPropertyOrder(120)]
  [JsonDocumentation(
    "Number of rows in which a column of the key was empty.",
    Example = "0",
    AvailableSince = "27.1")]
  [JsonPropertyName("NullKeyRows")]
  public long NullKeyRows { get; set; }

  /// <summary>
  /// Number of key values which came twice on one page.
  /// </summary>
  [JsonPropertyOrder(130)]
  [JsonDocumentation(
    "Number of key values which came twice on one page.",
    Example = "0",
    AvailableSince = "27.1")]
  [JsonPropertyName("DuplicateKeys")]
  public long DuplicateKeys { get; set; }

  /// <summary>
  /// Number of key values which came again on another page.
  /// </summary>
  [JsonPropertyOrder(140)]
  [JsonDocumentation(
    "Number of key values which came again on another page.",
    Example = "0",
    AvailableSince = "27.1")]
  [JsonPropertyName("RepeatedKeys")]
  public long RepeatedKeys { get; set; }

  /// <summary>
  /// A key value which came twice, as an example; absent when none did.
  /// </summary>
  [JsonPropertyOrder(150)]
  [JsonDocumentation(
    "A key value which came twice, as an example; absent when none did.",
    Example = "42",
    AvailableSince = "27.1")]
  [JsonPropertyName("KeyExample")]
  public string? KeyExample { get; set; }

  /// <summary>
  /// Why the key could not be tested; absent when it was.
  /// </summary>
  [JsonPropertyOrder(160)]
  [JsonDocumentation(
    "Why the key could not be tested; absent when it was.",
    Example = "The table was not read completely.",
    AvailableSince = "27.1")]
  [JsonPropertyName("KeyReason")]
  public string? KeyReason { get; set; }

  /// <summary>
  /// Moment the table was read completely, in UTC.
  /// </summary>
  [JsonPropertyOrder(80)]
  [JsonDocumentation(
    "Moment the table was read completely, in UTC.",
    Example = "2026-10-31T08:04:10Z",
    AvailableSince = "27.1")]
  [JsonPropertyName("CompletedUtc")]
  public DateTime? CompletedUtc { get; set; }

  /// <summary>
  /// The columns of the primary key the driver declares for the table; empty
  /// when it declares none.
  /// </summary>
  [JsonPropertyOrder(90)]
  [JsonDocumentation(
    "The columns of the primary key the driver declares for the table; empty when it declares none.",
    Example = "ID",
    AvailableSince = "27.1")]
  [JsonPropertyName("KeyColumns")]
  public List<string> KeyColumns { get; set; } = new();

  /// <summary>
  /// What the data says of the declared key: Unique, NotUnique (a value twice
  /// on one page), Doubtful (a value on two pages only, which may be a row which
  /// moved while reading) or NotVerifiable.
  /// </summary>
  [JsonPropertyOrder(100)]
  [JsonDocumentation(
    "What the data says of the declared key: Unique, NotUnique (a value twice on one page), Doubtful (a value on two pages only, which may be a row which moved while reading) or NotVerifiable.",
    Example = "Unique",
    AvailableSince = "27.1")]
  [JsonPropertyName("KeyVerdict")]
  public string KeyVerdict { get; set; } = "NotVerifiable";

  /// <summary>
  /// Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFileTable,
  /// which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation(
    "Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFileTable, which tells a reader what shape the JSON has.",
    Example = "Draritix.Data.RelationAnalysisFileTable",
    AvailableSince = "27.1")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(RelationAnalysisFileTable).FullName;
}

/// <summary>
/// The statement of a consultant that a relation exists, with the link and the
/// quote of the vendor.
/// </summary>
[JsonDocumentation(
  "The statement of a consultant that a relation exists, with the link and the quote of the vendor.",
  Title = "Relation Analysis Statement",
  AvailableSince = "27.1")]
public sealed class RelationAnalysisFileStatement
{
  /// <summary>
  /// Link to the documentation or specification of the vendor.
  /// </summary>
  [JsonPropertyOrder(10)]
  [JsonDocumentation(
    "Link to the documentation or specification of the vendor.",
    Example = "https://developers.example.com/api#invoice",
    AvailableSince = "27.1")]
  [JsonPropertyName("Link")]
  public string Link { get; set; } = string.Empty;

  /// <summary>
  /// Quote of the vendor which states the relation.
  /// </summary>
  [JsonPropertyOrder(20)]
  [JsonDocumentation(
    "Quote of the vendor which states the relation.",
    Example = "company: the id of the company",
    AvailableSince = "27.1")]
  [JsonPropertyName("Quote")]
  public string Quote { get; set; } = string.Empty;

  /// <summary>
  /// Moment the statement was added, in UTC.
  /// </summary>
  [JsonPropertyOrder(30)]
  [JsonDocumentation(
    "Moment the statement was added, in UTC.",
    Example = "2026-10-31T08:04:10Z",
    AvailableSince = "27.1")]
  [JsonPropertyName("AddedUtc")]
  public DateTime AddedUtc { get; set; }

  /// <summary>
  /// Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFileStatement,
  /// which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation(
    "Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFileStatement, which tells a reader what shape the JSON has.",
    Example = "Draritix.Data.RelationAnalysisFileStatement",
    AvailableSince = "27.1")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(RelationAnalysisFileStatement).FullName;
}

/// <summary>
/// A column next to the id which repeats an attribute of the referenced row.
/// </summary>
[JsonDocumentation(
  "A column next to the id which repeats an attribute of the referenced row.",
  Title = "Relation Analysis Carried Attribute",
  AvailableSince = "27.1")]
public sealed class RelationAnalysisFileCarried
{
  /// <summary>
  /// Column of the table with the references.
  /// </summary>
  [JsonPropertyOrder(10)]
  [JsonDocumentation(
    "Column of the table with the references.",
    Example = "company_searchname",
    AvailableSince = "27.1")]
  [JsonPropertyName("ChildColumn")]
  public string ChildColumn { get; set; } = string.Empty;

  /// <summary>
  /// Column of the referenced table which it repeats.
  /// </summary>
  [JsonPropertyOrder(20)]
  [JsonDocumentation(
    "Column of the referenced table which it repeats.",
    Example = "searchname",
    AvailableSince = "27.1")]
  [JsonPropertyName("ParentColumn")]
  public string ParentColumn { get; set; } = string.Empty;

  /// <summary>
  /// Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFileCarried,
  /// which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation(
    "Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFileCarried, which tells a reader what shape the JSON has.",
    Example = "Draritix.Data.RelationAnalysisFileCarried",
    AvailableSince = "27.1")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(RelationAnalysisFileCarried).FullName;
}
