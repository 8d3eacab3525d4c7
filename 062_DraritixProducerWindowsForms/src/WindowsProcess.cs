/*
 * Holds a snapshot of one Windows process as a set of settable properties; every property starts
 * as null, so null means a value was never set. The class fills nothing itself, so whoever creates
 * an instance sets the properties it has, in any order. Two read-only sums at the end add the read
 * and write counters together, and return null unless both inputs are set.
 */
using System;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Represents a process running on Windows,
    /// </summary>
    public class WindowsProcess
    {
        public string Caption { get; set; }
        
        public string CommandLine { get; set; }
        
        /// <summary>
        /// Ref: https://learn.microsoft.com/en-us/dotnet/api/system.diagnostics.process.starttime
        /// </summary>
        public DateTime? CreationDate { get; set; }

        /// <summary>
        /// Ref: https://learn.microsoft.com/en-us/dotnet/api/system.diagnostics.process.machinename
        /// </summary>
        public string CSName { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Ref: https://learn.microsoft.com/en-us/dotnet/api/system.diagnostics.processmodule.filename
        /// </summary>
        public string ExecutablePath { get; set; }

        public ushort? ExecutionState { get; set; }

        public string Handle { get; set; }

        /// <summary>
        /// Ref: https://learn.microsoft.com/en-us/dotnet/api/system.diagnostics.process.handlecount
        /// </summary>
        public uint? HandleCount { get; set; }

        /// <summary>
        /// Ref: https://learn.microsoft.com/en-us/dotnet/api/system.diagnostics.process.privilegedprocessortime
        /// </summary>
        public ulong? KernelModeTimeMs { get; set; }

       public uint? MaximumWorkingSetSize { get; set; }

        public uint? MinimumWorkingSetSize { get; set; }
        
        /// <summary>
        /// Ref: https://learn.microsoft.com/en-us/dotnet/api/system.diagnostics.process.processname
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// OtherOperationCount and OtherTransferCount are kept separate and are not added into
        /// TotalOperationCount or TotalTransferCount.
        /// </summary>
        public ulong? OtherOperationCount { get; set; }

        public ulong? OtherTransferCount { get; set; }

        public uint? PageFaults { get; set; }

        public uint? PageFileUsage { get; set; }

        public uint? ParentProcessId { get; set; }

        public uint? PeakPageFileUsage { get; set; }

       public ulong? PeakVirtualSize { get; set; }

        public uint? PeakWorkingSetSize { get; set; }

        public uint? Priority { get; set; }

        public ulong? PrivatePageCount { get; set; }
        
        /// <summary>
        /// ProcessId is a signed int while ParentProcessId is a uint, so matching a child to its
        /// parent by these two values needs a conversion.
        /// </summary>
        public int? ProcessId { get; set; }

        public uint? QuotaNonPagedPoolUsage { get; set; }

        public uint? QuotaPagedPoolUsage { get; set; }

        public uint? QuotaPeakNonPagedPoolUsage { get; set; }

        public uint? QuotaPeakPagedPoolUsage { get; set; }

        /// <summary>
        /// ReadTransferCount and WriteTransferCount feed TotalTransferCount, which is null if
        /// either is null: 100 read with no write value gives null rather than 100, while 100 read
        /// and 50 written gives 150.
        /// </summary>
        public ulong? ReadOperationCount { get; set; }

        public ulong? ReadTransferCount { get; set; }

        /// <summary>
        /// Ref: https://learn.microsoft.com/en-us/dotnet/api/system.diagnostics.process.sessionid
        /// </summary>
        public uint? SessionId { get; set; }

        public string Status { get; set; }
        
        public DateTime? TerminationDate { get; set; }

        public uint? ThreadCount { get; set; }

        public ulong? UserModeTimeMs { get; set; }
        
        public ulong? VirtualSize { get; set; }
        
        public ulong? WorkingSetSize { get; set; }

        /// <summary>
        /// Together with ReadOperationCount this feeds TotalOperationCount under the same
        /// both-or-null rule; unless the project enables checked arithmetic, two values near
        /// ulong.MaxValue wrap around instead of throwing.
        /// </summary>
        public ulong? WriteOperationCount { get; set; }

        public ulong? WriteTransferCount { get; set; }

        public string OwnerName { get; set; }

        ///<summary>
        /// The total amount read and written.
        ///</summary>
        public ulong? TotalTransferCount => ReadTransferCount == null || WriteTransferCount == null ? null : ReadTransferCount + WriteTransferCount;

        ///<summary>
        /// The total operation count.
        ///</summary>
        public ulong? TotalOperationCount => ReadOperationCount == null || WriteOperationCount == null ? null : ReadOperationCount + WriteOperationCount;
    }
}
