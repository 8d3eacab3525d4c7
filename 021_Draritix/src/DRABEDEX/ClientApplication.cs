using System;
using System.Diagnostics;
using System.Net;
using System.Text;

using Draritix.Basics;
using Draritix.Data;

namespace DRABEDEX
{
  /// <summary>
  /// Information about a client application using a driver.
  /// </summary>
  internal class ClientApplication
  {
    /// <summary>
    /// Informs if this client application instance was, at some point in time, stored in the database.
    /// </summary>
    private bool storedInDatabase = false;

    /// <summary>
    /// Krijg de waarde voor 'StoredInDatabase'.
    /// </summary>
    public bool StoredInDatabase
    {
      get { return storedInDatabase; }
      internal set { storedInDatabase = value; }
    }

    /// <summary>
    /// Initialises an instance of the <see cref="ClientApplication"/> class.
    /// </summary>
    public ClientApplication(GlobalState globalState, ExecutionOptions options, string code)
    {
      // Heartbeat counting starts at zero for every instance, so the first RegisterHeartBeat call
      // reports 1.
      this.countHeartBeat = 0;
      // The process handle is captured once here, and RegisterHeartBeat reads its CPU time later.
      // A null process would make every heartbeat throw.
      this.process = Process.GetCurrentProcess();
      // A fresh instance has never been stored. Whatever persists it is expected to set
      // StoredInDatabase, because nothing in this class turns it back on.
      this.storedInDatabase = false;

      // The code is assigned before the trace call, which reads the code parameter and not the
      // property, so the order does not affect the trace text.
      this.Code = code;

      DraritixTrace.WriteLine(globalState, options, MON.J(3529886) + code + MON.J(24913), MON.J(
    3529951), null, null, null, null, (string) null, (string) null, (string) null, (object) null, (object) null, (object) null, (object) null, (object) null, (object) null, (object) null, (object) null, (object) null, LTN.I);
    }

    /// <summary>
    /// Initialises an instance of the <see cref="ClientApplication"/> class.
    /// </summary>
    public ClientApplication()
    {
      // The parameterless constructor sets up the same heartbeat and process state but leaves Code
      // null and writes no trace. It suits materialising an instance from a database row.
      this.countHeartBeat = 0;
      this.process = Process.GetCurrentProcess();
      this.storedInDatabase = false;
    }

    string code;

    /// <summary>
    /// Code of the client's application.
    /// </summary>
    [ObtaRelbaseColumnName("code")]
    public string Code
    {
      get
      {
        return this.code;
      }
      set
      {
        this.code = value;
      }
    }

    DateTime lastHeartBeatUtc;

    /// <summary>
    /// Datum/tijd van laatste hartslag van dit proces in Tijdzone UTC (=universele tijd).
    /// </summary>
    [ObtaRelbaseColumnName("date_last_heart_beat")]
    public DateTime LastHeartBeatUtc
    {
      get
      {
        return this.lastHeartBeatUtc;
      }
      set
      {
        this.lastHeartBeatUtc = value;
      }
    }

    decimal countHeartBeat;

    /// <summary>
    /// Counter of the number of registered heart beats.
    /// </summary>
    [ObtaRelbaseColumnName("cnt_heart_beat")]
    public decimal CountHeartBeat
    {
      get
      {
        return this.countHeartBeat;
      }
      set
      {
        this.countHeartBeat = value;
      }
    }

    /// <summary>
    /// CPU time (seconds).
    /// </summary>
    [ObtaRelbaseColumnName("cpu_time_sec")]
    public decimal CpuTimeSec
    {
      get
      {
        // When no heartbeat has advanced the last reading past the start value, this reports
        // exactly zero instead of a subtraction.
        if (this.CpuTimeLastSec==this.CpuTimeStartSec)
        {
          return 0;
        }
        else
        {
          // This is CPU time consumed since the start reading. For example, a start of 12 and a
          // last reading of 47 give 35 seconds.
          return this.CpuTimeLastSec-this.CpuTimeStartSec;
        }
      }
      set
      {
        // Setting the value resets the start to zero, so a value read back from the database comes
        // out unchanged through the getter. For example, setting 35 gives last 35, start 0, and
        // the getter returns 35.
        this.CpuTimeStartSec=0;
        this.CpuTimeLastSec=value;
      }
    }

    /// <summary>
    /// This is a baseline for CpuTimeSec and is not mapped to a column. A value of zero means CPU
    /// time is counted from process start.
    /// </summary>
    decimal cpuTimeStartSec=0; // De waarde voor 'CpuTimeStartSec'.

    internal decimal CpuTimeStartSec
    {
      get
      {
        return this.cpuTimeStartSec;
      }
      set
      {
        this.cpuTimeStartSec = value;
      }
    }

    /// <summary>
    /// This is the most recent CPU-time sample in whole seconds, taken by RegisterHeartBeat.
    /// </summary>
    decimal cpuTimeLastSec=0; // De waarde voor 'CpuTimeLastSec'.

    internal decimal CpuTimeLastSec
    {
      get
      {
        return this.cpuTimeLastSec;
      }
      set
      {
        this.cpuTimeLastSec = value;
      }
    }

    string processLabel;

    /// <summary>
    /// Label voor de combinatie gebruiker, machine, applicatie.
    /// </summary>
    [ObtaRelbaseColumnName("process_label")]
    public string ProcessLabel
    {
      get
      {
        return this.processLabel;
      }
      set
      {
        this.processLabel = value;
      }
    }

    string machineName;

    /// <summary>
    /// Name of the machine the client application runs on.
    /// </summary>
    [ObtaRelbaseColumnName("machine_name")]
    public string MachineName
    {
      get
      {
        return this.machineName;
      }
      set
      {
        this.machineName = value;
      }
    }

    string fileName;

    /// <summary>
    /// Full path of the file the client application resides in.
    /// </summary>
    [ObtaRelbaseColumnName("process_filename")]
    public string FileName
    {
      get
      {
        return this.fileName;
      }
      set
      {
        this.fileName = value;
      }
    }

    string workingDirectory;

    /// <summary>
    /// Full path of the working directory, if set.
    /// </summary>
    [ObtaRelbaseColumnName("working_directory")]
    public string WorkingDirectory
    {
      get
      {
        return this.workingDirectory;
      }
      set
      {
        this.workingDirectory = value;
      }
    }

    string processArguments;

    /// <summary>
    /// Arguments passed to the process, usually the command line.
    /// </summary>
    [ObtaRelbaseColumnName("process_arguments")]
    public string ProcessArguments
    {
      get
      {
        return this.processArguments;
      }
      set
      {
        this.processArguments = value;
      }
    }

    string processOwner;

    /// <summary>
    /// Owner van het proces.
    /// </summary>
    [ObtaRelbaseColumnName("process_owner")]
    public string ProcessOwner
    {
      get
      {
        return this.processOwner;
      }
      set
      {
        this.processOwner = value;
      }
    }

    string applicationNameWithVersion;

    /// <summary>
    /// Applicatie met versie.
    /// </summary>
    [ObtaRelbaseColumnName("application_name")]
    public string ApplicationNameWithVersion
    {
      get
      {
        return this.applicationNameWithVersion;
      }
      set
      {
        this.applicationNameWithVersion = value;
      }
    }

    DateTime dateStartUtc;

    /// <summary>
    /// Datum/tijd van activatie van deze driver in Tijdzone UTC (=universele tijd).
    /// </summary>
    [ObtaRelbaseColumnName("date_start")]
    public DateTime DateStartUtc
    {
      get
      {
        return this.dateStartUtc;
      }
      set
      {
        this.dateStartUtc = value;
      }
    }

    /// <summary>
    /// This is null while the driver is still active. It has a value only once an end time has been
    /// recorded.
    /// </summary>
    DateTime? dateEndUtc;

    /// <summary>
    /// Datum/tijd van beeindiging van deze driver in Tijdzone UTC (=universele tijd).
    /// </summary>
    [ObtaRelbaseColumnName("date_end")]
    public DateTime? DateEndUtc
    {
      get
      {
        return this.dateEndUtc;
      }
      set
      {
        this.dateEndUtc = value;
      }
    }

    string licenseContractCode;

    /// <summary>
    /// (contract nummer van de) licentie voor het gebruiken van het product.
    /// </summary>
    [ObtaRelbaseColumnName("license_contract_code")]
    public string LicenseContractCode
    {
      get
      {
        return this.licenseContractCode;
      }
      set
      {
        this.licenseContractCode = value;
      }
    }

    string licenseKeyIdentifier;

    /// <summary>
    /// Licentiesleutel waarmee achterhaald kan worden welke licentie voor dit product gebruikt is.
    /// </summary>
    [ObtaRelbaseColumnName("license_key_identifier")]
    public string LicenseKeyIdentifier
    {
      get
      {
        return this.licenseKeyIdentifier;
      }
      set
      {
        this.licenseKeyIdentifier = value;
      }
    }

    IPAddress ipAddressInternal;

    /// <summary>
    /// IP address within the local network, if determinable.
    /// </summary>
    [ObtaRelbaseColumnName("ip_address_internal")]
    public IPAddress IpAddressInternal
    {
      get
      {
        return this.ipAddressInternal;
      }
      set
      {
        this.ipAddressInternal = value;
      }
    }

    IPAddress ipAddressExternal;

    /// <summary>
    /// IP address seen from the internet, if determinable.
    /// </summary>
    [ObtaRelbaseColumnName("ip_address_external")]
    public IPAddress IpAddressExternal
    {
      get
      {
        return this.ipAddressExternal;
      }
      set
      {
        this.ipAddressExternal = value;
      }
    }

    string draretro;

    /// <summary>
    /// The globally unique identifier of the machine processing the request.
    /// </summary>
    [ObtaRelbaseColumnName("draretro")]
    public string Draretro
    {
      get
      {
        return this.draretro;
      }
      set
      {
        this.draretro = value;
      }
    }

    string iuid;

    /// <summary>
    /// The globally unique identifier of the user whose account is used by the application.
    /// </summary>
    [ObtaRelbaseColumnName("iuid")]
    public string Iuid
    {
      get
      {
        return this.iuid;
      }
      set
      {
        this.iuid = value;
      }
    }

    string poolIdentity;

    /// <summary>
    /// OS identity defined for the (IIS/Windows NT pool) to operate under.
    /// </summary>
    [ObtaRelbaseColumnName("pool_identity")]
    public string PoolIdentity
    {
      get
      {
        return this.poolIdentity;
      }
      set
      {
        this.poolIdentity = value;
      }
    }

    string computerSystemManufacturer;

    /// <summary>
    /// Manufacturer of the computer system, if available.
    /// </summary>
    [ObtaRelbaseColumnName("computer_manufacturer")]
    public string ComputerSystemManufacturer
    {
      get
      {
        return this.computerSystemManufacturer;
      }
      set
      {
        this.computerSystemManufacturer = value;
      }
    }

    string computerSystemModel;

    /// <summary>
    /// Model of the 'Primary Caption' of the computer system, if available.
    /// </summary>
    [ObtaRelbaseColumnName("computer_model")]
    public string ComputerSystemModel
    {
      get
      {
        return this.computerSystemModel;
      }
      set
      {
        this.computerSystemModel = value;
      }
    }

    /// <summary>
    /// These are nullable because the hardware figures may not be determinable. Null means unknown,
    /// not zero.
    /// </summary>
    long? physicalMemoryInBytes;

    /// <summary>
    /// Total Physical RAM potentially available to the OS in bytes.
    /// </summary>
    [ObtaRelbaseColumnName("physical_memory_bytes")]
    public long? PhysicalMemoryInBytes
    {
      get
      {
        return this.physicalMemoryInBytes;
      }
      set
      {
        this.physicalMemoryInBytes = value;
      }
    }

    int? physicalMemoryLoad;

    /// <summary>
    /// Percentage of physical memory in use.
    /// </summary>
    [ObtaRelbaseColumnName("physical_memory_load")]
    public int? PhysicalMemoryLoad
    {
      get
      {
        return this.physicalMemoryLoad;
      }
      set
      {
        this.physicalMemoryLoad = value;
      }
    }

    /// <summary>
    /// This is the process whose CPU time is sampled. It is always the current process, taken in
    /// either constructor.
    /// </summary>
    System.Diagnostics.Process process;
    
    /// <summary>
    /// Short textual description of the client application.
    /// </summary>
    public string Description
    {
      get
      {
        // The initial capacity of 128 is only a sizing hint, and longer descriptions grow the
        // buffer as needed. Null members are appended as empty text.
        StringBuilder sb = new StringBuilder(128);
        sb.Append(this.Code)
          .Append(MON.J(20996))
          .Append(this.ProcessOwner)
          .Append(MON.J(475889))
          .Append(this.MachineName)
          .Append(MON.J(3529743))
          .Append(this.ApplicationNameWithVersion)
          .Append(MON.J(3529758))
          .Append(this.DateStartUtc)
          .Append(MON.J(3529773))
          ;
        return sb.ToString();
      }
    }
  
    /// <summary>
    /// Records one heartbeat by bumping the counter, stamping the time in UTC, and sampling the CPU
    /// time, then tracing the new count.
    /// </summary>
    public void RegisterHeartBeat(GlobalState globalState, ExecutionOptions options)
    {
      // The counter is a decimal and is incremented without any bound.
      this.CountHeartBeat++;
      this.LastHeartBeatUtc = DateTime.UtcNow;
      // The cast to int truncates fractional seconds. For example, 47.9 seconds is stored as 47,
      // and CpuTimeSec therefore moves in whole-second steps.
      this.CpuTimeLastSec = (int)this.process.TotalProcessorTime.TotalSeconds;

      // The count is traced after it has been incremented, so the value written includes this
      // heartbeat.
      DraritixTrace.WriteLine(globalState, options, string.Format(MON.J(
    3529786), this.CountHeartBeat), MON.J(3529863), null, null, null, null, (string) null, (string) null, (string) null, (object) null, (object) null, (object) null, (object) null, (object) null, (object) null, (object) null, (object) null, (object) null, LTN.I);
    }
  }
}
