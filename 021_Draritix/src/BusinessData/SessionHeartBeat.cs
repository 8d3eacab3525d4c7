using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Text;
using Draritix.Data;
using Basics = Draritix.Basics;

namespace BusinessData
{
    /// <summary>
    ///     Session state captured in the data cache.
    /// </summary>
    internal class SessionHeartBeat
    {
        /// <summary>
        ///     Gets the process.
        /// </summary>
        /// <value>
        ///     The process.
        /// </value>
        protected Process Process { get; set; }
            = Process.GetCurrentProcess();

        /// <summary>
        ///     Gets or sets the session identifier.
        /// </summary>
        /// <value>
        ///     The session identifier.
        /// </value>
        [ObtaRelbaseColumnName("code")]
        public String SessionCode { get; set; }

        /// <summary>
        ///     Gets or sets the date last heart beat.
        /// </summary>
        /// <value>
        ///     The date last heart beat.
        /// </value>
        [ObtaRelbaseColumnName("date_last_heart_beat")]
        public DateTime LastHeartBeatDate { get; set; }

        /// <summary>
        ///     Gets or sets the cnt heart beat.
        /// </summary>
        /// <value>
        ///     The cnt heart beat.
        /// </value>
        [ObtaRelbaseColumnName("cnt_heart_beat")]
        public Decimal HeartBeatCount { get; set; }

        /// <summary>
        ///     Gets or sets the cpu time in seconds.
        /// </summary>
        [ObtaRelbaseColumnName("cpu_time_sec")]
        public Decimal CpuTimeSeconds
        {
            get
            {
                // Reads back as the process time spent since the baseline, never negative.
                // Example: baseline 12.5 and total 40 give 27.5; a total of 10 below that baseline
                // gives 0 rather than -2.5.
                return
                    CpuTimeTotal < CpuTimeBaseline
                        ? 0m
                        : CpuTimeTotal - CpuTimeBaseline;
            }

            // Treats the assigned value as an absolute total, not a delta.
            set
            { 
                // Clearing the baseline makes the getter return exactly the assigned value, so a
                // stored amount reads back unchanged. A negative value still reads back as 0.
                CpuTimeBaseline = 0m;
                CpuTimeTotal = value;
            }
        }

        /// <summary>
        ///     Cpu time at start, used during conservation.
        /// </summary>
        internal Decimal CpuTimeBaseline { get; set; }

        /// <summary>
        ///     Cpu time for the current process.
        /// </summary>
        internal Decimal CpuTimeTotal { get; set; }

        /// <summary>
        ///     Gets or sets the process label.
        /// </summary>
        /// <value>
        ///     The process label.
        /// </value>
        [ObtaRelbaseColumnName("process_label")]
        public String ProcessLabel { get; set; }

        /// <summary>
        ///     Gets or sets the host.
        /// </summary>
        /// <value>
        ///     The machine.
        /// </value>
        [ObtaRelbaseColumnName("machine_name")]
        public String MachineName { get; set; }

        /// <summary>
        ///     Gets or sets the process filename.
        /// </summary>
        /// <value>
        ///     The process filename.
        /// </value>
        [ObtaRelbaseColumnName("process_filename")]
        public String ProcessFileName { get; set; }

        /// <summary>
        ///     Gets or sets the current directory at start.
        /// </summary>
        /// <value>
        ///     The current directory at start.
        /// </value>
        [ObtaRelbaseColumnName("working_directory")]
        public String WorkingDirectory { get; set; }

        /// <summary>
        ///     Gets or sets the process argument.
        /// </summary>
        /// <value>
        ///     The process argument.
        /// </value>
        [ObtaRelbaseColumnName("process_arguments")]
        public String ProcessArguments { get; set; }

        /// <summary>
        ///     Gets or sets the process owner.
        /// </summary>
        /// <value>
        ///     The process owner.
        /// </value>
        [ObtaRelbaseColumnName("process_owner")]
        public String ProcessOwner { get; set; }

        /// <summary>
        ///     Gets or sets the name of the application.
        /// </summary>
        /// <value>
        ///     The name of the application.
        /// </value>
        [ObtaRelbaseColumnName("application_name")]
        public String ApplicationName { get; set; }

        /// <summary>
        ///     Gets or sets the date connection start.
        /// </summary>
        /// <value>
        ///     The date connection start.
        /// </value>
        [ObtaRelbaseColumnName("date_start")]
        public DateTime StartDate { get; set; }

        /// <summary>
        ///     Gets or sets the date connection end.
        /// </summary>
        /// <value>
        ///     The date connection end.
        /// </value>
        [ObtaRelbaseColumnName("date_end")]
        public DateTime? EndDate { get; set; }

        /// <summary>
        ///     Gets or sets the contract code.
        /// </summary>
        /// <value>
        ///     The contract code.
        /// </value>
        [ObtaRelbaseColumnName("license_contract_code")]
        public String LicenseContractCode { get; set; }

        /// <summary>
        ///     Gets or sets the license key identifier.
        /// </summary>
        /// <value>
        ///     The license key identifier.
        /// </value>
        [ObtaRelbaseColumnName("license_key_identifier")]
        public String LicenseKeyIdentifier { get; set; }

        /// <summary>
        ///     Gets or sets the internal IP address.
        /// </summary>
        /// <value>
        ///     The internal ip address.
        /// </value>
        [ObtaRelbaseColumnName("ip_address_internal")]
        public IPAddress InternalIpAddress { get; set;  }

        /// <summary>
        ///     Gets or sets the external IP address.
        /// </summary>
        /// <value>
        ///     The external IP address.
        /// </value>
        [ObtaRelbaseColumnName("ip_address_external")]
        public IPAddress ExternalIpAddress { get; set;  }

        /// <summary>
        ///     Gets or sets the instance identifier.
        /// </summary>
        /// <value>
        ///     The instance identifier.
        /// </value>
        [ObtaRelbaseColumnName("draretro")]
        public String InstanceId { get; set; }

        /// <summary>
        ///     Gets or sets the installation identifier.
        /// </summary>
        /// <value>
        ///     The installation identifier.
        /// </value>
        [ObtaRelbaseColumnName("iuid")]
        public String InstallationUid { get; set; }

        /// <summary>
        ///     Gets or sets the .NET pool identifier.
        /// </summary>
        /// <value>
        ///     The .NET pool identifier.
        /// </value>
        [ObtaRelbaseColumnName("pool_identity")]
        public String PoolIdentity { get; set; }

        /// <summary>
        ///     Gets or sets the manufacturer of machine.
        /// </summary>
        /// <value>
        ///     The manufacturer of machine.
        /// </value>
        [ObtaRelbaseColumnName("computer_manufacturer")]
        public String ComputerManufacturer { get; set; }

        /// <summary>
        ///     Gets or sets the model of machine.
        /// </summary>
        /// <value>
        ///     The model of machine.
        /// </value>
        [ObtaRelbaseColumnName("computer_model")]
        public String ComputerModel { get; set; }

        /// <summary>
        ///     Gets or sets the physical memory bytes.
        /// </summary>
        /// <value>
        ///     The physical memory bytes.
        /// </value>
        [ObtaRelbaseColumnName("physical_memory_bytes")]
        public Int64? PhysicalMemoryBytes { get; set; }

        /// <summary>
        ///     Gets or sets the physical memory load (percentage).
        /// </summary>
        /// <value>
        ///     The physical memory load (percentage).
        /// </value>
        [ObtaRelbaseColumnName("physical_memory_load")]
        public Int32? PhysicalMemoryLoad { get; set; }

        /// <summary>
        /// Gets the session description.
        /// </summary>
        /// <value>
        /// The session description.
        /// </value>
        public String Description
        {
            get
            {
                // Null parts append nothing, so a missing owner or machine leaves the separators
                // in place, for example ': @ using ...'.
                StringBuilder sb = new StringBuilder(128);
                sb.Append(SessionCode);
                sb.Append(": ");
                sb.Append(ProcessOwner);
                sb.Append("@");
                sb.Append(MachineName);
                sb.Append(" using ");
                sb.Append(ApplicationName);
                sb.Append(" since ");
                // StartDate is appended with DateTime's default formatting in the current culture.
                // The ' (UTC)' suffix is fixed text and is not derived from the date's Kind.
                sb.Append(StartDate);
                sb.Append(" (UTC)");

                return sb.ToString();
            }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="SessionHeartBeat"/> class.
        /// </summary>
        /// <param name="globalParameter">
        /// Global parameter in the current execution context.
        /// </param>
        /// <param name="logging">
        /// Mode with which to log.
        /// </param>
        /// <param name="sessionId">
        /// Identifier of session.
        /// </param>
        public SessionHeartBeat(Basics.GlobalState globalParameter, Basics.ExecutionOptions logging, String sessionId)
        {
            // The code is set before the trace line, and that line names the same identifier.
            SessionCode = sessionId;

            // Only this constructor writes a trace. The parameterless constructor writes none and
            // leaves every field at its default.
            Basics.DraritixTrace.WriteLine(
                globalParameter,
                logging,
                $"Initialized Data Cache session '{sessionId}'.",
                messageId: "itgendcn003"
            );
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="SessionHeartBeat"/> class.
        /// </summary>
        public SessionHeartBeat()
        {
        }

        /// <summary>
        /// Heart beat sent at a particular moment in time.
        /// </summary>
        /// <param name="globalParameter">
        /// Global parameter in the current execution context.
        /// </param>
        /// <param name="logging">
        /// Mode with which to log.
        /// </param>
        public void RegisterHeartBeat(Basics.GlobalState globalParameter, Basics.ExecutionOptions logging)
        {
            // The count is a Decimal, so it does not wrap. The cast to Int64 below throws
            // OverflowException only past Int64.MaxValue.
            HeartBeatCount++;
            // Stamped in UTC, which matches the '(UTC)' label that Description puts on dates.
            LastHeartBeatDate = DateTime.UtcNow;

            // Replaces the total with this process's own processor time; the baseline is kept, so
            // the reported seconds become that time minus the baseline. When no time is returned,
            // GetValueOrDefault yields zero seconds, and with a positive baseline the getter then
            // reports 0.
            CpuTimeTotal = (Decimal) Basics.BaseSystemHelper.GetProcessTotalProcessorTime(
                globalParameter, logging,
                Process
            ).GetValueOrDefault().TotalSeconds;

            // The trace carries the count both as formatted text and as a numeric value.
            Basics.DraritixTrace.WriteLine(
                globalParameter,
                logging,
                $"Registered session heart beat #{HeartBeatCount:N0}.",
                messageId: "itgendcn004",
                quantity: (Int64)HeartBeatCount
            );
        }

        /// <summary>
        /// Before the session row is first written, its start counts as the last heart beat.
        /// </summary>
        public void PreSave(Basics.GlobalState globalParameter, Basics.ExecutionOptions logging)
        {
            if (!IsActive && LastHeartBeatDate == default)
            {
                LastHeartBeatDate = StartDate;
            }
        }

        /// <summary>
        /// Whether the next heart beat is due: the interval has passed since the last one.
        /// </summary>
        public bool IsDue(int intervalSeconds)
        {
            return DateTime.UtcNow - LastHeartBeatDate >= TimeSpan.FromSeconds(intervalSeconds);
        }

        /// <summary>
        /// Gets whether the session is active.
        /// </summary>
        /// <value>
        /// Whether the session is active.
        /// </value>
        public Boolean IsActive
        {
            // Nothing in this class sets the flag, so it stays false until assembly code assigns
            // it.
            get;
            // Only code in the same assembly can change the active flag.
            internal set;
        }
    }
}
