using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;
using JsonPropertyAttribute = Newtonsoft.Json.JsonPropertyAttribute;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Recorded SQL history.
  /// </summary>
  [JsonDocumentation ("A previously executed SQL statement kept in the Query Tool history: its text, execution timing and row/call counts across all executions, and the tables it read.", Title = "Sql History Entry")]
  [Serializable]
  public class SqlHistoryEntry
  {
    /// <summary>
    /// Default constructor.
    /// </summary>
    public SqlHistoryEntry ()
    {
    }

    /// <summary>
    /// Stores a recorded SQL history entry.
    /// </summary>
    /// <param name="clockTimeMilliSeconds">Execution time.</param>
    /// <param name="cpuTimeMilliSeconds">CPU time.</param>
    /// <param name="ioTimeMilliSeconds">IO time.</param>
    /// <param name="sleepTimeMilliSeconds">Sleep time, e.g. used for rate limiting.</param>
    /// <param name="rowsAffected">Number of rows received.</param>
    /// <param name="ioCalls">Number of internal I/O calls done.</param>
    /// <param name="partitionCount">Partition count.</param>
    /// <param name="startedUtc">Time started.</param>
    /// <param name="sql">SQL statement.</param>
    /// <param name="name">Recall name. May be empty.</param>
    /// <param name="numberOfExecutions">Number of executions.</param>
    /// <param name="firstTimeStartedUtc">Time when the statement was first executed.</param>
    /// <param name="totalRowsAffected">Number of rows affected.</param>
    /// <param name="totalClockTimeMillSeconds">Execution time on an wall-clock time scale, but can be higher than actual computer wall-time due to multi-core execution.</param>
    /// <param name="totalCpuTimeMilliSeconds">CPU time.</param>
    /// <param name="totalIoTimeMilliSeconds">IO time related to database objects.</param>
    /// <param name="totalSleepTimeMilliSeconds">Sleep time, e.g. used for rate limiting.</param>
    /// <param name="completedWithoutError">Last run completed without error.</param>
    /// <param name="inProgress">Statement still running.</param>
    public SqlHistoryEntry(GlobalState owner, ExecutionOptions executionOptions, long? clockTimeMilliSeconds, long? cpuTimeMilliSeconds, long? ioTimeMilliSeconds, long? sleepTimeMilliSeconds, long? rowsAffected, long? ioCalls, long? partitionCount, DateTime startedUtc, string sql, string name, int numberOfExecutions, DateTime firstTimeStartedUtc, long? totalRowsAffected, long? totalClockTimeMillSeconds, long? totalCpuTimeMilliSeconds, long? totalIoTimeMilliSeconds, long? totalSleepTimeMilliSeconds, bool? completedWithoutError, bool inProgress)
    {
      // Order matters: RowsAffected and StartedUtc are set before TotalRowsAffected and
      // FirstTimeStartedUtc, because the setters of the latter two read the former.
      ClockTimeMilliSeconds         = clockTimeMilliSeconds;
      CpuTimeMilliSeconds           = cpuTimeMilliSeconds;
      IoTimeMilliSeconds            = ioTimeMilliSeconds;
      SleepTimeMilliSeconds         = sleepTimeMilliSeconds;

      RowsAffected                  = rowsAffected;
      IoCalls                       = ioCalls;
      PartitionCount                = partitionCount;
      RowsAffected                  = rowsAffected;

      StartedUtc                        = startedUtc;
      Sql                           = sql ;
      Name                          = name;
      NumberOfExecutions            = numberOfExecutions;
      FirstTimeStartedUtc               = firstTimeStartedUtc;

      TotalRowsAffected             = totalRowsAffected;
      TotalClockTimeMilliSeconds    = totalClockTimeMillSeconds;
      TotalCpuTimeMilliSeconds      = totalCpuTimeMilliSeconds;
      TotalIoTimeMilliSeconds       = totalIoTimeMilliSeconds;
      TotalSleepTimeMilliSeconds    = totalSleepTimeMilliSeconds;

      CompletedWithoutError         = completedWithoutError;
      InProgress                    = inProgress;
    }

    /// <summary>
    /// Time clock wall-time execution required in milliseconds.
    /// </summary>
    [JsonDocumentation ("Execution time of the last run of the statement, in milliseconds.")]
    [XmlElement ("ClockTimeMilliSeconds")]
    [JsonProperty ("ClockTimeMilliSeconds")]
    [JsonPropertyName ("ClockTimeMilliSeconds")]
    public long? ClockTimeMilliSeconds
    {
      // Null when no timing was passed for the last run. The Total values are passed in separately
      // and are never derived from these.
      get
      {
        return _ClockTimeMilliSeconds;
      }
      set
      {
        _ClockTimeMilliSeconds = value;
      }
    }

    /// <summary>
    /// CPU time needed in milliseconds.
    /// </summary>
    [JsonDocumentation ("CPU time of the last run of the statement, in milliseconds.")]
    [XmlElement ("CpuTimeMilliSeconds")]
    [JsonProperty ("CpuTimeMilliSeconds")]
    [JsonPropertyName ("CpuTimeMilliSeconds")]
    public long? CpuTimeMilliSeconds
    {
      get
      {
        return _CpuTimeMilliSeconds;
      }
      set
      {
        _CpuTimeMilliSeconds = value;
      }
    }

    /// <summary>
    /// IO time needed in milliseconds.
    /// </summary>
    [JsonDocumentation ("I/O time of the last run of the statement, in milliseconds.")]
    [XmlElement ("IoTimeMilliSeconds")]
    [JsonProperty ("IoTimeMilliSeconds")]
    [JsonPropertyName ("IoTimeMilliSeconds")]
    public long? IoTimeMilliSeconds
    {
      get
      {
        return _IoTimeMilliSeconds;
      }
      set
      {
        _IoTimeMilliSeconds = value;
      }
    }

    /// <summary>
    /// Sleep time needed in milliseconds.
    /// </summary>
    [JsonDocumentation ("Sleep time of the last run of the statement, in milliseconds, for example rate-limiting waits.")]
    [XmlElement ("SleepTimeMilliSeconds")]
    [JsonProperty ("SleepTimeMilliSeconds")]
    [JsonPropertyName ("SleepTimeMilliSeconds")]
    public long? SleepTimeMilliSeconds
    {
      get
      {
        return _SleepTimeMilliSeconds;
      }
      set
      {
        _SleepTimeMilliSeconds = value;
      }
    }

    /// <summary>
    /// Time clock wall-time execution required in milliseconds.
    /// </summary>
    [JsonDocumentation ("Total execution time of the statement across all its executions, in milliseconds.")]
    [XmlElement ("TotalClockTimeMilliSeconds")]
    [JsonProperty ("TotalClockTimeMilliSeconds")]
    [JsonPropertyName ("TotalClockTimeMilliSeconds")]
    public long? TotalClockTimeMilliSeconds
    {
      get
      {
        return _TotalClockTimeMilliSeconds;
      }
      set
      {
        _TotalClockTimeMilliSeconds = value;
      }
    }

    /// <summary>
    /// CPU time needed in milliseconds.
    /// </summary>
    [JsonDocumentation ("Total CPU time of the statement across all its executions, in milliseconds.")]
    [XmlElement ("TotalCpuTimeMilliSeconds")]
    [JsonProperty ("TotalCpuTimeMilliSeconds")]
    [JsonPropertyName ("TotalCpuTimeMilliSeconds")]
    public long? TotalCpuTimeMilliSeconds
    {
      get
      {
        return _TotalCpuTimeMilliSeconds;
      }
      set
      {
        _TotalCpuTimeMilliSeconds = value;
      }
    }

    /// <summary>
    /// IO time needed in milliseconds.
    /// </summary>
    [JsonDocumentation ("Total I/O time of the statement across all its executions, in milliseconds.")]
    [XmlElement ("TotalIoTimeMilliSeconds")]
    [JsonProperty ("TotalIoTimeMilliSeconds")]
    [JsonPropertyName ("TotalIoTimeMilliSeconds")]
    public long? TotalIoTimeMilliSeconds
    {
      get
      {
        return _TotalIoTimeMilliSeconds;
      }
      set
      {
        _TotalIoTimeMilliSeconds = value;
      }
    }

    /// <summary>
    /// Sleep time needed in milliseconds.  E.g. waiting time to adhere to rate limits.
    /// </summary>
    [JsonDocumentation ("Total sleep time of the statement across all its executions, in milliseconds.")]
    [XmlElement ("TotalSleepTimeMilliSeconds")]
    [JsonProperty ("TotalSleepTimeMilliSeconds")]
    [JsonPropertyName ("TotalSleepTimeMilliSeconds")]
    public long? TotalSleepTimeMilliSeconds
    {
      get
      {
        return _TotalSleepTimeMilliSeconds;
      }
      set
      {
        _TotalSleepTimeMilliSeconds = value;
      }
    }

    /// <summary>
    /// Whether of not last execution was completed without error.
    /// </summary>
    [JsonDocumentation ("Whether the last execution of the statement completed without an error.")]
    [XmlElement ("CompletedWithoutError")]
    [JsonProperty ("CompletedWithoutError")]
    [JsonPropertyName ("CompletedWithoutError")]
    public bool? CompletedWithoutError
    {
      // Three states: true, false, or null when no outcome was passed.
      get
      {
        return _CompletedWithoutError;
      }
      set
      {
        _CompletedWithoutError = value;
      }
    }

    /// <summary>
    /// Whether of not query is in progress.
    /// </summary>
    [JsonDocumentation ("Whether the statement is still in progress.")]
    [XmlElement ("InProgress")]
    [JsonProperty ("InProgress")]
    [JsonPropertyName ("InProgress")]
    public bool InProgress
    {
      get
      {
        return _InProgress;
      }
      set
      {
        _InProgress = value;
      }
    }

    /// <summary>
    /// Number of rows affected by the last execution.
    /// </summary>
    [JsonDocumentation ("Number of rows affected by the last execution of the statement.")]
    [XmlElement ("RowsAffected")]
    [JsonProperty ("RowsAffected")]
    [JsonPropertyName ("RowsAffected")]
    public long? RowsAffected
    {
      get
      {
        return _RowsAffected;
      }
      set
      {
        _RowsAffected = value; 
      }
    }

    /// <summary>
    /// Number of I/O calls done by the last execution.
    /// </summary>
    [JsonDocumentation ("Number of I/O calls made by the last execution of the statement.")]
    [XmlElement ("IoCalls")]
    [JsonProperty ("IoCalls")]
    [JsonPropertyName ("IoCalls")]
    public long? IoCalls
    {
      get
      {
        return _IoCalls;
      }
      set
      {
        _IoCalls = value;
      }
    }

    /// <summary>
    /// Number of partitions processed by the last execution.
    /// </summary>
    [JsonDocumentation ("Number of partitions affected by the last execution of the statement.")]
    [XmlElement ("PartitionCount")]
    [JsonProperty ("PartitionCount")]
    [JsonPropertyName ("PartitionCount")]
    public long? PartitionCount
    {
      get
      {
        return _PartitionCount;
      }
      set
      {
        _PartitionCount = value;
      }
    }

    /// <summary>
    /// Number of rows affected.
    /// </summary>
    [JsonDocumentation ("Total number of rows affected by the statement across all its executions.")]
    [XmlElement ("TotalRowsAffected")]
    [JsonProperty ("TotalRowsAffected")]
    [JsonPropertyName ("TotalRowsAffected")]
    public long? TotalRowsAffected
    {
      get
      {
        return _TotalRowsAffected;
      }

      set
      {
        // A total below the last run's rows is raised to that value. For example, 5 with
        // RowsAffected 12 stores 12. A null on either side makes the comparison false, so the
        // value is stored as given. RowsAffected is read as it stands now, so setting it later
        // does not raise the total.
        _TotalRowsAffected =
          value < RowsAffected
            ? RowsAffected
            : value;

      }
    }

    /// <summary>
    /// Number of times executed.
    /// </summary>
    [JsonDocumentation ("Number of times the statement was executed.")]
    [XmlElement ("NumberOfExecutions")]
    [JsonProperty ("NumberOfExecutions")]
    [JsonPropertyName ("NumberOfExecutions")]
    public int NumberOfExecutions
    {
      get
      {
        return _NumberOfExecutions;
      }

      set
      {
        // Counts below 1, including 0 and negatives, are stored as 1. The parameterless
        // constructor does not run this setter, so such an entry reads 0 until the property is
        // set.
        _NumberOfExecutions =
          value < 1
            ? 1
            : value
          ;
      }
    }

    /// <summary>
    /// Date and time started.
    /// </summary>
    [JsonDocumentation ("Deprecated since 2019 in favour of `StartedUtc`; never written, kept only so an old sqlhistory.xml which still names it can be read.")]
    [XmlElement ("Started")]
    [JsonProperty ("Started")]
    [JsonPropertyName ("Started")]
    public DateTime Started
    {
      // Alias of StartedUtc with no field of its own. An old document naming Started therefore
      // fills StartedUtc. If both names are present, whichever is read last wins.
      get
      {
        return StartedUtc;
      }

      set
      {
        StartedUtc = value;
      }
    }

    [Browsable (false)]
    [EditorBrowsable (EditorBrowsableState.Never)]
    public bool ShouldSerialize__Started ()
    {
      return false;
    }

    /// <summary>
    /// Date and time first started.
    /// </summary>
    [JsonDocumentation ("Deprecated since 2019 in favour of `FirstTimeStartedUtc`; never written, kept only so an old sqlhistory.xml which still names it can be read.")]
    [XmlElement ("FirstTimeStarted")]
    [JsonProperty ("FirstTimeStarted")]
    [JsonPropertyName ("FirstTimeStarted")]
    public DateTime FirstTimeStarted
    {
      // Alias of FirstTimeStartedUtc. Writing goes through that setter, so DateTime.MinValue is
      // replaced by StartedUtc here too.
      get
      {
        return FirstTimeStartedUtc;
      }

      set
      {
        FirstTimeStartedUtc = value;
      }
    }

    [Browsable (false)]
    [EditorBrowsable (EditorBrowsableState.Never)]
    public bool ShouldSerialize__FirstTimeStarted()
    {
      return false;
    }

    /// <summary>
    /// Date and time when last run started.
    /// </summary>
    [JsonDocumentation ("Date and time the statement was last started, respective to UTC.", Example = "2022-11-21T15:32:47Z")]
    [XmlElement ("StartedUtc")]
    [JsonProperty ("StartedUtc")]
    [JsonPropertyName ("StartedUtc")]
    public DateTime StartedUtc
    {
      get
      {
        return _StartedUtc;
      }

      set
      {
        // Changing StartedUtc later does not move FirstTimeStartedUtc. The fallback is applied
        // only when FirstTimeStartedUtc itself is set.
        _StartedUtc = value;
      }
    }

    /// <summary>
    /// Date and time first started.
    /// </summary>
    [JsonDocumentation ("Date and time the statement was first started, respective to UTC.", Example = "2022-11-21T15:32:47Z")]
    [XmlElement ("FirstTimeStartedUtc")]
    [JsonProperty ("FirstTimeStartedUtc")]
    [JsonPropertyName ("FirstTimeStartedUtc")]
    public DateTime FirstTimeStartedUtc
    {
      get
      {
        return _FirstTimeStartedUtc;
      }

      set
      {
        // DateTime.MinValue, the default of an unset DateTime, is read as not known and replaced
        // by the current StartedUtc. For example, MinValue with StartedUtc at 10:00 stores 10:00.
        // If StartedUtc is still unset, MinValue is stored.
        _FirstTimeStartedUtc =
          value == DateTime.MinValue
            ? _StartedUtc
            : value;
      }
    }

    /// <summary>
    /// SQL of the query executed.
    /// </summary>
    [JsonDocumentation ("Full text of the SQL statement.")]
    [XmlElement ("Sql")]
    [JsonProperty ("Sql")]
    [JsonPropertyName ("Sql")]
    public string Sql
    {
      get
      {
        return _Sql;
      }
      set
      {
        _Sql = value;
      }
    }

    /// <summary>
    /// Oid of the database the statement was run against.
    /// </summary>
    [JsonDocumentation ("Identifier of the database the statement was run against. Absent on an entry written by a release which did not record it, which is read as unknown rather than as any database.", Example = "19345bf9-cba1-473d-ac62-1b8ee7e74fbf")]
    [XmlElement ("DatabaseOid")]
    [JsonProperty ("DatabaseOid")]
    [JsonPropertyName ("DatabaseOid")]
    public Guid? DatabaseOid
    {
      // Null stands for an unknown database, not for any database. Neither constructor assigns it,
      // so it stays null until set.
      get
      {
        return _DatabaseOid;
      }
      set
      {
        _DatabaseOid = value;
      }
    }

    /// <summary>
    /// Whether the statement was run for the product rather than for a person.
    /// </summary>
    [JsonDocumentation ("Whether the statement was run for the product itself rather than for the person, for example a pick list or a metadata load.")]
    [XmlElement ("IsInternal")]
    [JsonProperty ("IsInternal")]
    [JsonPropertyName ("IsInternal")]
    public bool IsInternal
    {
      get
      {
        // False unless set, since neither constructor assigns it.
        return _IsInternal;
      }
      set
      {
        _IsInternal = value;
      }
    }

    /// <summary>
    /// Tables read by the statement, when recorded: each as catalog, schema and table joined by full stops.
    /// </summary>
    [JsonDocumentation ("The tables this statement read, each as catalog, schema and table joined by full stops. Empty on an entry written by a release which did not record it, or whose reads were forgotten before it was written down.", Example = "MYCATALOG.MYSCHEMA.MYTABLE")]
    [XmlElement ("ObjectsRead")]
    [JsonProperty ("ObjectsRead")]
    [JsonPropertyName ("ObjectsRead")]
    public List<string> ObjectsRead
    {
      // Null unless set: neither constructor creates a list, so callers must allow for null as
      // well as empty.
      get
      {
        return _ObjectsRead;
      }
      set
      {
        _ObjectsRead = value;
      }
    }

    /// <summary>
    /// Recall name given to the statement. May be empty.
    /// </summary>
    [JsonDocumentation ("Recall name given to the statement. May be empty.")]
    [XmlElement ("Name")]
    [JsonProperty ("Name")]
    [JsonPropertyName ("Name")]
    public string Name
    {
      get
      {
        return _Name;
      }
      set
      {
        _Name = value;
      }
    }

    private long? _ClockTimeMilliSeconds;
    private long? _CpuTimeMilliSeconds;
    private long? _IoTimeMilliSeconds;
    private long? _SleepTimeMilliSeconds;

    private long? _TotalClockTimeMilliSeconds;
    private long? _TotalCpuTimeMilliSeconds;
    private long? _TotalIoTimeMilliSeconds;
    private long? _TotalSleepTimeMilliSeconds;

    private bool? _CompletedWithoutError;

    private bool _InProgress;

    private long? _RowsAffected;
    private long? _IoCalls;
    private long? _PartitionCount;
    private long? _TotalRowsAffected;

    private int _NumberOfExecutions;

    private DateTime _StartedUtc;
    private DateTime _FirstTimeStartedUtc;

    private string _Sql;
    private Guid? _DatabaseOid;
    private bool _IsInternal;
    private List<string> _ObjectsRead;

    private string _Name;
  }
}
