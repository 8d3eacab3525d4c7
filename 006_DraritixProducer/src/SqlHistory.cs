/*
 * Keeps the Query Tool's record of executed SQL statements. Each SqlHistoryEntry holds one
 * statement's text, recall name and tables read, with the timings and counts of its last run and
 * running totals over all its runs. SqlHistory is a list of such entries, plus a flag telling
 * whether it has been filled from an outside source. An entry is built either empty, for
 * deserializers that then set properties one by one, or with all figures through the long
 * constructor. Several setters repair a value against another property, so TotalRowsAffected
 * depends on RowsAffected, and FirstTimeStartedUtc on StartedUtc, being set first.
 */
using System.ComponentModel;
using System.Xml.Serialization;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

namespace Draritix.Producer
{
    /// <summary>
    /// Earlier executed SQL-statements.
    /// </summary>
    [Serializable]
    [JsonDocumentation(
        "A previously executed SQL statement kept in the Query Tool history: its " +
        "text, execution timing and row/call counts across all executions, and " +
        "the tables it read.",
        Title = "Sql History Entry",
        AvailableSince = "17.32")]
    public class SqlHistoryEntry
    {
        /// <summary>
        /// Empty entry, as used by deserialization.
        /// </summary>
        public SqlHistoryEntry()
        {
        }

        /// <summary>
        /// Entry filled with the figures of an execution.
        /// </summary>
        public SqlHistoryEntry
        ( GlobalState owner
        , ExecutionOptions executionOptions
        , long? clockTimeMilliSeconds
        , long? cpuTimeMilliSeconds
        , long? ioTimeMilliSeconds
        , long? sleepTimeMilliSeconds
        , long? rowsAffected
        , long? ioCalls
        , long? partitionCount
        , DateTime startedUtc
        , string sql
        , string name
        , int numberOfExecutions
        , DateTime firstTimeStartedUtc
        , long? totalRowsAffected
        , long? totalClockTimeMillSeconds
        , long? totalCpuTimeMilliSeconds
        , long? totalIoTimeMilliSeconds
        , long? totalSleepTimeMilliSeconds
        , bool? completedWithoutError
        , bool inProgress
        )
        {
            // Each parameter lands in the property of the same meaning, but the order of these
            // assignments matters in two places, because two setters further down read properties
            // assigned earlier here.
            ClockTimeMilliSeconds =
                clockTimeMilliSeconds;
            CpuTimeMilliSeconds =
                cpuTimeMilliSeconds;
            IoTimeMilliSeconds =
                ioTimeMilliSeconds;
            SleepTimeMilliSeconds =
                sleepTimeMilliSeconds;
            // Must stay ahead of the TotalRowsAffected assignment, whose setter compares against
            // RowsAffected.
            RowsAffected =
                rowsAffected;
            IoCalls =
                ioCalls;
            PartitionCount =
                partitionCount;
            // Must stay ahead of the FirstTimeStartedUtc assignment, whose setter falls back to
            // StartedUtc.
            StartedUtc =
                startedUtc;
            // Sql and Name are stored exactly as passed, null included; nothing in this class
            // checks or trims them.
            Sql =
                sql;
            Name =
                name;
            // Goes through the clamping setter, so a count of zero or below is stored as 1.
            NumberOfExecutions =
                numberOfExecutions;
            // Runs after StartedUtc is set, so passing DateTime.MinValue here gives the entry its
            // own last start as its first start, which is what a first run would want.
            FirstTimeStartedUtc =
                firstTimeStartedUtc;
            // Clamped by its setter against the RowsAffected set above. With rowsAffected 50 and
            // totalRowsAffected 30 the entry stores 50, with 80 it stores 80, and a null total
            // stays null.
            TotalRowsAffected =
                totalRowsAffected;
            TotalClockTimeMilliSeconds =
                totalClockTimeMillSeconds;
            TotalCpuTimeMilliSeconds =
                totalCpuTimeMilliSeconds;
            TotalIoTimeMilliSeconds =
                totalIoTimeMilliSeconds;
            TotalSleepTimeMilliSeconds =
                totalSleepTimeMilliSeconds;
            // Three-valued: true, false, or null when no outcome was passed.
            CompletedWithoutError =
                completedWithoutError;
            // DatabaseOid, IsInternal, ObjectsRead and the garbage-collection counts are not set
            // by this constructor, so they keep their defaults (null, false, null, null) until
            // assigned afterwards.
            InProgress =
                inProgress;
        }

        /// <summary>
        /// Timing of the last execution.
        /// </summary>
        [JsonDocumentation(
            "Execution time of the last run of the statement, in milliseconds.",
            AvailableSince = "24.0")]
        [XmlElement("ClockTimeMilliSeconds")]
        [JsonProperty("ClockTimeMilliSeconds")]
        [System.Text.Json.Serialization.JsonPropertyName("ClockTimeMilliSeconds")]
        public long? ClockTimeMilliSeconds { get; set; }

        /// <summary>
        /// CPU time of the last execution.
        /// </summary>
        [JsonDocumentation(
            "CPU time of the last run of the statement, in milliseconds.",
            AvailableSince = "24.0")]
        [XmlElement("CpuTimeMilliSeconds")]
        [JsonProperty("CpuTimeMilliSeconds")]
        [System.Text.Json.Serialization.JsonPropertyName("CpuTimeMilliSeconds")]
        public long? CpuTimeMilliSeconds { get; set; }

        /// <summary>
        /// I/O time of the last execution.
        /// </summary>
        [JsonDocumentation(
            "I/O time of the last run of the statement, in milliseconds.",
            AvailableSince = "24.0")]
        [XmlElement("IoTimeMilliSeconds")]
        [JsonProperty("IoTimeMilliSeconds")]
        [System.Text.Json.Serialization.JsonPropertyName("IoTimeMilliSeconds")]
        public long? IoTimeMilliSeconds { get; set; }

        /// <summary>
        /// Sleep time of the last execution.
        /// </summary>
        [JsonDocumentation(
            "Sleep time of the last run of the statement, in milliseconds, for example " +
            "rate-limiting waits.",
            AvailableSince = "24.0")]
        [XmlElement("SleepTimeMilliSeconds")]
        [JsonProperty("SleepTimeMilliSeconds")]
        [System.Text.Json.Serialization.JsonPropertyName("SleepTimeMilliSeconds")]
        public long? SleepTimeMilliSeconds { get; set; }

        /// <summary>
        /// Generation 0 garbage collections during the last execution.
        /// </summary>
        [JsonDocumentation(
            "Number of garbage collections of generation 0, not counting those of generation 1 and 2, " +
            "in the whole process while the last run of the statement ran, so including those caused " +
            "by anything else running at that time. Absent on an entry written by a release which did " +
            "not record it.",
            Example = "41",
            AvailableSince = "27.1")]
        [XmlElement("GcCollectionsGeneration0")]
        [System.Text.Json.Serialization.JsonPropertyName("GcCollectionsGeneration0")]
        public int? GcCollectionsGeneration0 { get; set; }

        /// <summary>
        /// Generation 1 garbage collections during the last execution.
        /// </summary>
        [JsonDocumentation(
            "Number of garbage collections of generation 1, not counting those of generation 2, in the " +
            "whole process while the last run of the statement ran, so including those caused by " +
            "anything else running at that time. Absent on an entry written by a release which did not " +
            "record it.",
            Example = "3",
            AvailableSince = "27.1")]
        [XmlElement("GcCollectionsGeneration1")]
        [System.Text.Json.Serialization.JsonPropertyName("GcCollectionsGeneration1")]
        public int? GcCollectionsGeneration1 { get; set; }

        /// <summary>
        /// Full garbage collections during the last execution.
        /// </summary>
        [JsonDocumentation(
            "Number of full garbage collections, of generation 2, in the whole process while the last " +
            "run of the statement ran, so including those caused by anything else running at that " +
            "time. Absent on an entry written by a release which did not record it.",
            Example = "0",
            AvailableSince = "27.1")]
        [XmlElement("GcCollectionsGeneration2")]
        [System.Text.Json.Serialization.JsonPropertyName("GcCollectionsGeneration2")]
        public int? GcCollectionsGeneration2 { get; set; }

        /// <summary>
        /// Garbage collector pause time during the last execution.
        /// </summary>
        [JsonDocumentation(
            "Milliseconds in which the garbage collector paused the whole process while the last run " +
            "of the statement ran, so time lost by everything running at that moment. Absent on an " +
            "entry written by a release which did not record it, and on .NET Framework, which does " +
            "not measure it.",
            Example = "12.4",
            AvailableSince = "27.1")]
        [XmlElement("GcPauseMilliSeconds")]
        [System.Text.Json.Serialization.JsonPropertyName("GcPauseMilliSeconds")]
        public double? GcPauseMilliSeconds { get; set; }

        /// <summary>
        /// Total clock time across all executions of the statement.
        /// </summary>
        [JsonDocumentation(
            "Total execution time of the statement across all its executions, in " +
            "milliseconds.",
            AvailableSince = "24.0")]
        [XmlElement("TotalClockTimeMilliSeconds")]
        [JsonProperty("TotalClockTimeMilliSeconds")]
        [System.Text.Json.Serialization.JsonPropertyName("TotalClockTimeMilliSeconds")]
        public long? TotalClockTimeMilliSeconds { get; set; }

        /// <summary>
        /// Total CPU time across all executions.
        /// </summary>
        [JsonDocumentation(
            "Total CPU time of the statement across all its executions, in milliseconds.",
            AvailableSince = "24.0")]
        [XmlElement("TotalCpuTimeMilliSeconds")]
        [JsonProperty("TotalCpuTimeMilliSeconds")]
        [System.Text.Json.Serialization.JsonPropertyName("TotalCpuTimeMilliSeconds")]
        public long? TotalCpuTimeMilliSeconds { get; set; }

        /// <summary>
        /// Total I/O time across all executions.
        /// </summary>
        [JsonDocumentation(
            "Total I/O time of the statement across all its executions, in milliseconds.",
            AvailableSince = "24.0")]
        [XmlElement("TotalIoTimeMilliSeconds")]
        [JsonProperty("TotalIoTimeMilliSeconds")]
        [System.Text.Json.Serialization.JsonPropertyName("TotalIoTimeMilliSeconds")]
        public long? TotalIoTimeMilliSeconds { get; set; }

        /// <summary>
        /// Total sleep time across all executions.
        /// </summary>
        [JsonDocumentation(
            "Total sleep time of the statement across all its executions, in " +
            "milliseconds.",
            AvailableSince = "24.0")]
        [XmlElement("TotalSleepTimeMilliSeconds")]
        [JsonProperty("TotalSleepTimeMilliSeconds")]
        [System.Text.Json.Serialization.JsonPropertyName("TotalSleepTimeMilliSeconds")]
        public long? TotalSleepTimeMilliSeconds { get; set; }

        /// <summary>
        /// Whether it finished without an error.
        /// </summary>
        [JsonDocumentation(
            "Whether the last execution of the statement completed without an error.",
            AvailableSince = "17.32")]
        [XmlElement("CompletedWithoutError")]
        [JsonProperty("CompletedWithoutError")]
        [System.Text.Json.Serialization.JsonPropertyName("CompletedWithoutError")]
        public bool? CompletedWithoutError { get; set; }

        /// <summary>
        /// Whether it is still running.
        /// </summary>
        [JsonDocumentation(
            "Whether the statement is still in progress.",
            AvailableSince = "17.32")]
        [XmlElement("InProgress")]
        [JsonProperty("InProgress")]
        [System.Text.Json.Serialization.JsonPropertyName("InProgress")]
        public bool InProgress { get; set; } = false;

        /// <summary>
        /// Number of rows affected.
        /// </summary>
        [JsonDocumentation(
            "Number of rows affected by the last execution of the statement.",
            AvailableSince = "17.32")]
        [XmlElement("RowsAffected")]
        [JsonProperty("RowsAffected")]
        [System.Text.Json.Serialization.JsonPropertyName("RowsAffected")]
        public long? RowsAffected { get; set; }

        /// <summary>
        /// Number of I/O calls made by the last execution.
        /// </summary>
        [JsonDocumentation(
            "Number of I/O calls made by the last execution of the statement.",
            AvailableSince = "24.0")]
        [XmlElement("IoCalls")]
        [JsonProperty("IoCalls")]
        [System.Text.Json.Serialization.JsonPropertyName("IoCalls")]
        public long? IoCalls { get; set; }

        /// <summary>
        /// Number of partitions affected by the last execution.
        /// </summary>
        [JsonDocumentation(
            "Number of partitions affected by the last execution of the statement.",
            AvailableSince = "24.0")]
        [XmlElement("PartitionCount")]
        [JsonProperty("PartitionCount")]
        [System.Text.Json.Serialization.JsonPropertyName("PartitionCount")]
        public long? PartitionCount { get; set; }

        /// <summary>
        /// Number of rows affected across all executions.
        /// </summary>
        [JsonDocumentation(
            "Total number of rows affected by the statement across all its executions.",
            AvailableSince = "17.32")]
        [XmlElement("TotalRowsAffected")]
        [JsonProperty("TotalRowsAffected")]
        [System.Text.Json.Serialization.JsonPropertyName("TotalRowsAffected")]
        public long? TotalRowsAffected
        {
            get
            {
                return totalRowsAffected;
            }

            // A total may not fall below the last run's own count. The check only sees
            // RowsAffected as it is at the moment of setting, and a later change to RowsAffected
            // does not revisit the total, because RowsAffected has no setter logic of its own.
            set
            {
                // This is the lifted comparison on long?, which is false when either side is null,
                // so a null total or a null RowsAffected both fall through to storing the value
                // unchanged. Example: with RowsAffected 120, a value of 100 stores 120 and a value
                // of 150 stores 150.
                if (value < RowsAffected)
                {
                    // Raises the total to the last run's count, the least it can be.
                    totalRowsAffected = RowsAffected;
                }
                else
                {
                    totalRowsAffected = value;
                }
            }
        }

        /// <summary>
        /// Backing field; null on an entry made by the empty constructor until the setter runs.
        /// </summary>
        private long? totalRowsAffected;

        /// <summary>
        /// Number of executions.
        /// </summary>
        [JsonDocumentation(
            "Number of times the statement was executed.",
            AvailableSince = "17.32")]
        [XmlElement("NumberOfExecutions")]
        [JsonProperty("NumberOfExecutions")]
        [System.Text.Json.Serialization.JsonPropertyName("NumberOfExecutions")]
        public int NumberOfExecutions
        {
            get
            {
                return numberOfExecutions;
            }

            // Keeps the count at one or more once set. The field itself stays 0 on an entry made
            // by the empty constructor until this setter is called.
            set
            {
                // Example: 0 or -3 becomes 1, while 7 stays 7.
                if (value < 1)
                {
                    numberOfExecutions = 1;
                }
                else
                {
                    numberOfExecutions = value;
                }
            }
        }

        /// <summary>
        /// Backing field; it reads 0 only while the setter has never run.
        /// </summary>
        private int numberOfExecutions;

        /// <summary>
        /// Started in UTC.
        /// </summary>
        [JsonDocumentation(
            "Deprecated since 2019 in favour of `StartedUtc`; never written, kept only so " +
            "an old sqlhistory.xml which still names it can be read.",
            AvailableSince = "17.32")]
        [XmlElement("Started")]
        [JsonProperty("Started")]
        [System.Text.Json.Serialization.JsonPropertyName("Started")]
        public DateTime Started
        {
            // Legacy alias with no storage of its own: reading gives StartedUtc.
            get
            {
                return StartedUtc;
            }

            // Writing fills StartedUtc, so an old file that names Started still ends up with the
            // start time under its current property.
            set
            {
                // This overwrites whatever StartedUtc held, so when a file carries both names,
                // whichever of the two is set later wins.
                StartedUtc =
                    value;
            }
        }

        /// <summary>
        /// Both attributes hide this method from designer property grids and from IntelliSense. It
        /// answers false for every entry regardless of its values.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerialize__Started()
        {
            return false;
        }

        /// <summary>
        /// First time started in UTC.
        /// </summary>
        [JsonDocumentation(
            "Deprecated since 2019 in favour of `FirstTimeStartedUtc`; never written, kept " +
            "only so an old sqlhistory.xml which still names it can be read.",
            AvailableSince = "17.32")]
        [XmlElement("FirstTimeStarted")]
        [JsonProperty("FirstTimeStarted")]
        [System.Text.Json.Serialization.JsonPropertyName("FirstTimeStarted")]
        public DateTime FirstTimeStarted
        {
            // Legacy alias with no storage of its own: reading gives FirstTimeStartedUtc.
            get
            {
                return FirstTimeStartedUtc;
            }

            // Writing goes through the FirstTimeStartedUtc setter, so a MinValue written under the
            // old name is also replaced by StartedUtc.
            set
            {
                FirstTimeStartedUtc =
                    value;
            }
        }

        /// <summary>
        /// Same pattern as for Started: hidden from property grids and IntelliSense, and answers
        /// false for every entry.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerialize__FirstTimeStarted()
        {
            return false;
        }

        /// <summary>
        /// Started in UTC.
        /// </summary>
        [JsonDocumentation(
            "Date and time the statement was last started, respective to UTC.",
            Example = "2022-11-21T15:32:47Z",
            AvailableSince = "17.32")]
        [XmlElement("StartedUtc")]
        [JsonProperty("StartedUtc")]
        [System.Text.Json.Serialization.JsonPropertyName("StartedUtc")]
        public DateTime StartedUtc { get; set; }

        /// <summary>
        /// First time started in UTC.
        /// </summary>
        [JsonDocumentation(
            "Date and time the statement was first started, respective to UTC.",
            Example = "2022-11-21T15:32:47Z",
            AvailableSince = "17.32")]
        [XmlElement("FirstTimeStartedUtc")]
        [JsonProperty("FirstTimeStartedUtc")]
        [System.Text.Json.Serialization.JsonPropertyName("FirstTimeStartedUtc")]
        public DateTime FirstTimeStartedUtc
        {
            get
            {
                return firstTimeStartedUtc;
            }

            // DateTime.MinValue is the default of an unset DateTime, so it is read as "no first
            // start given" and replaced by the last start.
            set
            {
                // The fallback reads StartedUtc as it stands at this moment. If StartedUtc is
                // itself still unset, it is MinValue too, and the field stays MinValue.
                if (value == DateTime.MinValue)
                {
                    firstTimeStartedUtc =
                        StartedUtc;
                }
                else
                {
                    // Any other value is kept as given, even one later than StartedUtc.
                    firstTimeStartedUtc =
                        value;
                }
            }
        }

        /// <summary>
        /// Backing field; DateTime.MinValue until the setter runs.
        /// </summary>
        private DateTime firstTimeStartedUtc;

        /// <summary>
        /// SQL-command text.
        /// </summary>
        [JsonDocumentation(
            "Full text of the SQL statement.",
            AvailableSince = "17.32")]
        [XmlElement("Sql")]
        [JsonProperty("Sql")]
        [System.Text.Json.Serialization.JsonPropertyName("Sql")]
        public string Sql { get; set; }

        /// <summary>
        /// Database ID
        /// </summary>
        [JsonDocumentation(
            "Identifier of the database the statement was run against. Absent on an " +
            "entry written by a release which did not record it, which is read as " +
            "unknown rather than as any database.",
            Example = "19345bf9-cba1-473d-ac62-1b8ee7e74fbf",
            AvailableSince = "27.0")]
        [XmlElement("DatabaseOid")]
        [JsonProperty("DatabaseOid")]
        [System.Text.Json.Serialization.JsonPropertyName("DatabaseOid")]
        public Guid? DatabaseOid { get; set; }

        /// <summary>
        /// Whether run for the product itself rather than for the person.
        /// </summary>
        [JsonDocumentation(
            "Whether the statement was run for the product itself rather than for the person, for example a pick list or a metadata load.",
            AvailableSince = "27.0")]
        [XmlElement("IsInternal")]
        [JsonProperty("IsInternal")]
        [System.Text.Json.Serialization.JsonPropertyName("IsInternal")]
        public bool IsInternal { get; set; }

        /// <summary>
        /// Tables read by the statement.
        /// </summary>
        [JsonDocumentation(
            "The tables this statement read, each as catalog, schema and table joined by full " +
            "stops. Empty on an entry written by a release which did not record it, or whose " +
            "reads were forgotten before it was written down.",
            Example = "MYCATALOG.MYSCHEMA.MYTABLE",
            AvailableSince = "27.0")]
        [XmlElement("ObjectsRead")]
        [JsonProperty("ObjectsRead")]
        [System.Text.Json.Serialization.JsonPropertyName("ObjectsRead")]
        public List<string> ObjectsRead { get; set; }

        /// <summary>
        /// Free-form command name for convenience.
        /// </summary>
        [JsonDocumentation(
            "Recall name given to the statement. May be empty.",
            AvailableSince = "17.32")]
        [XmlElement("Name")]
        [JsonProperty("Name")]
        [System.Text.Json.Serialization.JsonPropertyName("Name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// History of SQL-statement executions for recall.
    /// </summary>
    [Serializable]
    public class SqlHistory
        : List<SqlHistoryEntry>
        , ISerializableQueryable
    {
        /// <summary>
        /// False until SetLoaded(true) is called. Adding, removing or clearing entries through the
        /// List base does not change it.
        /// </summary>
        private bool thisIsLoaded;

        /// <summary>
        /// Reports whether this object is filled with all life data from an external source.
        /// </summary>
        /// <returns>True if all object data is loaded.</returns>
        public bool IsLoaded()
        {
            // Reports only the flag, not whether the list holds any entries, so an empty history
            // can count as loaded and a full one as not.
            return thisIsLoaded;
        }

        /// <summary>
        /// Sets the loaded state.
        /// </summary>
        /// <param name="loaded">True if the object is loaded.</param>
        public void SetLoaded(bool loaded)
        {
            // The only place the flag changes. Passing false marks the history as not loaded
            // again, without touching its entries.
            thisIsLoaded =
                loaded;
        }
    }
}
