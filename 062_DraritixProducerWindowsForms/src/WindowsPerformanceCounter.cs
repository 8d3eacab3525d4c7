using System;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Represents a performance counter (see https://learn.microsoft.com/en-gb/windows/win32/cimwin32prov/win32-perfrawdata-perfos-memory)
    /// </summary>
    public class WindowsPerformanceCounter
    {
        /// <summary>
        /// Each field backs one property whose getter and setter only pass the value through.
        /// Nothing here checks ranges or keeps fields consistent with each other, so relations such
        /// as CommittedBytes not exceeding CommitLimit hold only if the source supplied them. Null
        /// means the value was not set, while zero is a real reading and must not be read as
        /// missing.
        /// </summary>
        private ulong? _availableBytes;
        private ulong? _cacheBytes;
        private ulong? _cacheBytesPeak;
        private uint? _cacheFaultsPerSec;
        private string _caption;
        private ulong? _commitLimit;
        private ulong? _committedBytes;
        private uint? _demandZeroFaultsPerSec;
        private string _description;
        private uint? _freeSystemPageTableEntries;
        /// <summary>
        /// Frequency_Object goes with Timestamp_Object, just as the PerfTime and Sys100NS
        /// frequencies go with their own timestamps. Mixing a timestamp with another pair's
        /// frequency gives a wrong interval.
        /// </summary>
        private ulong? _frequencyObject;
        private ulong? _frequencyPerfTime;
        private ulong? _frequencySys100NS;
        private string _name;
        /// <summary>
        /// Values in this raw counter class are stored as read, not as finished per-second rates. A
        /// rate comes from two samples: the difference of the counts divided by the elapsed time
        /// worked out from the timestamp and frequency fields. For example, a count going from
        /// 1,000 to 1,600 over 2 seconds is 300 per second. Since these fields are uint, a count
        /// can wrap between samples, and the later value can then be smaller than the earlier one.
        /// </summary>
        private uint? _pageFaultsPerSec;
        private uint? _pageReadsPerSec;
        private uint? _pagesInputPerSec;
        private uint? _pagesOutputPerSec;
        private uint? _pagesPerSec;
        private uint? _pageWritesPerSec;
        /// <summary>
        /// PercentCommittedBytesInUse holds only the numerator of a fraction. The percentage needs
        /// PercentCommittedBytesInUse_Base as well.
        /// </summary>
        private uint? _percentCommittedBytesInUse;
        private uint? _percentCommittedBytesInUseBase;
        private uint? _poolNonpagedAllocs;
        private ulong? _poolNonpagedBytes;
        private uint? _poolPagedAllocs;
        private ulong? _poolPagedBytes;
        private ulong? _poolPagedResidentBytes;
        private ulong? _systemCacheResidentBytes;
        private ulong? _systemCodeResidentBytes;
        private ulong? _systemCodeTotalBytes;
        private ulong? _systemDriverResidentBytes;
        private ulong? _systemDriverTotalBytes;
        private ulong? _timestampObject;
        /// <summary>
        /// Elapsed time between two samples is the difference of Timestamp_PerfTime divided by
        /// Frequency_PerfTime. For example, a difference of 20,000,000 with a frequency of
        /// 10,000,000 gives 2 seconds. A frequency that is null or zero leaves no usable interval,
        /// so it has to be checked before dividing.
        /// </summary>
        private ulong? _timestampPerfTime;
        /// <summary>
        /// Timestamp_Sys100NS pairs with Frequency_Sys100NS in the same way. A difference of
        /// 50,000,000 at 10,000,000 per second gives 5 seconds. Only differences between two
        /// samples of the same kind of timestamp are meaningful.
        /// </summary>
        private ulong? _timestampSys100NS;
        private uint? _transitionFaultsPerSec;
        private uint? _writeCopiesPerSec;

        /// <summary>
        /// AvailableBytes contains the amount of physical memory, in bytes, immediately available for allocation to a process or for system use. It is equal to the sum of the memory assigned to the standby (cached), free and zero page lists. 
        /// </summary>
        public ulong? AvailableBytes { get { return _availableBytes; } set { _availableBytes = value; } }

        /// <summary>
        /// CacheBytes contains the sum of three sets of pages: the pages pageable and present in main memory from the system working set, process working sets and file system cache.
        /// </summary>
        public ulong? CacheBytes { get { return _cacheBytes; } set { _cacheBytes = value; } }

        /// <summary>
        /// CacheBytesPeak contains the maximum number of bytes that have been used by the file system cache since the system most recently began running. The file system cache is a system wide area of physical memory used to store read and write data moving to and from mass storage drives.
        /// </summary>
        public ulong? CacheBytesPeak { get { return _cacheBytesPeak; } set { _cacheBytesPeak = value; } }

        /// <summary>
        /// CacheFaultsPerSec contains the number of faults that the memory manager resolved using the file system cache instead of disk access. These faults occur when a page accessed by a program is not found in its working set but is in the file system cache of the operating system. The memory manager retrieves the page from its location in the file system cache and maps it into the requesting program's working set.
        /// </summary>
        public uint? CacheFaultsPerSec { get { return _cacheFaultsPerSec; } set { _cacheFaultsPerSec = value; } }

        /// <summary>
        /// Caption is a free-text string and may be null. Nothing in this class relies on it.
        /// </summary>
        public string Caption { get { return _caption; } set { _caption = value; } }

        /// <summary>
        /// CommitLimit shows the maximum possible number of bytes that can be committed without extending the sizes of existing page files. If additional page files have been configured and are dormant, the value of this property increases when the additional page files are activated. The committed bytes can grow to this amount without expanding existing page file sizes. The commit limit can be exceeded by extending the sizes of existing page files. The current page file sizes can be determined from the Page File Bytes counter in the WMI Win32_PerfFormattedData_PerfOS_PagingFile class.
        /// </summary>
        public ulong? CommitLimit { get { return _commitLimit; } set { _commitLimit = value; } }

        /// <summary>
        /// CommittedBytes reports the amount of committed virtual memory, in bytes. Committed memory is the physical memory reserved for use by the operating system's memory manager. This memory is either backed by physical memory or backed by pages on disk. When the memory manager commits a page of virtual memory, space is reserved for it either in RAM or in the paging file(s) located on disk. The virtual memory space for a program is not committed until virtual pages are touched (read, written, or executed). Loading executable images into memory and the use of large amounts of dynamically allocated memory (for example, by calling dynamic link libraries) are memory-intensive activities that often consume large amounts of committed virtual memory.Compare the value of CommittedBytes (this counter) to the sum of the paging file length(s), if the paging file(s) can be expanded, to determine how much committed bytes can be sustained.If CommittedBytes is greater than the sum of the current page file sizes, the paging file(s) can only be expanded by the operating system to values, which are noted in the CommitLimit declaration in this topic.Consider increasing the size of a paging file if CommittedBytes is consistently greater than the sum of the current page file sizes, which can be determined from the Pagefilebytes performance counter available in Win32_PerfRawData_PerfOS_Paging.
        /// </summary>
        public ulong? CommittedBytes { get { return _committedBytes; } set { _committedBytes = value; } }

        /// <summary>
        /// DemandZeroFaultsPerSec contains the number of page faults resolved by supplying a page that was filled with zeroes.
        /// </summary>
        public uint? DemandZeroFaultsPerSec { get { return _demandZeroFaultsPerSec; } set { _demandZeroFaultsPerSec = value; } }

        /// <summary>
        /// Description is a free-text string and may be null, like Caption.
        /// </summary>
        public string Description { get { return _description; } set { _description = value; } }

        /// <summary>
        /// FreeSystemPageTableEntries provides a count of the number of free system page table entries (PTEs). These PTEs are consumed for certain system DLLs and other data structures. When FreeSystemPageTableEntries reaches 0, the system cannot load some DLLs or perform other operations that require more PTEs. To avoid this problem, consider increasing the FreeSystemPageTableEntries counter by advertising additional PTEs by adding a DWORD REG_DWORD value named SystemPages to the HKLM/System/CurrentControlSet/Control/Session Manager/Memory Management key. Then, set the value to a number larger than 33,000, which will increase the number of page table entries available to 100,000, a reasonable maximum. Requires that the operating system be restarted.
        /// </summary>
        public uint? FreeSystemPageTableEntries { get { return _freeSystemPageTableEntries; } set { _freeSystemPageTableEntries = value; } }

        /// <summary>
        /// Frequency_Object contains the frequency of the selected system timer. This object refers to the Timestamp_Object timing counter for determining the time of the data sample.
        /// </summary>
        public ulong? Frequency_Object { get { return _frequencyObject; } set { _frequencyObject = value; } }

        /// <summary>
        /// Frequency_PerfTime contains the frequency of the selected system timer. This object is used with all measurement types that end with the string Raw. The object Timestamp_PerfTime is the equivalent system time object.
        /// </summary>
        public ulong? Frequency_PerfTime { get { return _frequencyPerfTime; } set { _frequencyPerfTime = value; } }

        /// <summary>
        /// Frequency_Sys100NS contains the frequency of the system time in 100 nanosecond units. This object refers to Timestamp_Sys100NS timing counter for determining the time of a sample.
        /// </summary>
        public ulong? Frequency_Sys100NS { get { return _frequencySys100NS; } set { _frequencySys100NS = value; } }

        /// <summary>
        /// Name contains the name of the selected instance as it appears in Performance Monitor. If the counter is aggregated, this property returns Total.
        /// </summary>
        public string Name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// PageFaultsPerSec is the rate at which the system processes page faults. A page fault occurs when a process refers to a virtual memory page that is not in its working set in main memory. The page fault will not cause the page to be fetched from disk if it is on the standby list (and hence already in main memory), or if it is in use by another process with whom the page is shared.This property counts overall page faults, and what mechanics are used to resolve them is not possible to determine with this property.On computers with faster processors and/or larger amounts of memory, the value of the Page Faults/sec property increases. If the value of this property, which has a base of one, consistently exceeds 10 times the number of instructions issued per second, it is recommended that you increase the amount of random access memory installed on your system to reduce paging.
        /// </summary>
        public uint? PageFaultsPerSec { get { return _pageFaultsPerSec; } set { _pageFaultsPerSec = value; } }

        /// <summary>
        /// PageReadsPerSec reports the rate at which the disk was read to resolve hard page faults. (Hard page faults occur when a process refers to a page in virtual memory that is not in its working set or elsewhere in physical memory, and must be retrieved from disk.) This property is a primary indicator of processes experiencing delays as a result of excessive paging. The operation of this property is hardware dependent. Pages Input/sec is the sum of the Page Reads/sec and Page Writes/sec properties. This property counts the number of page reads that were performed, not the number of pages read. The latter could be larger because each read operation can read more than one page.
        /// </summary>
        public uint? PageReadsPerSec { get { return _pageReadsPerSec; } set { _pageReadsPerSec = value; } }

        /// <summary>
        /// PagesInputPerSec is the rate at which pages are read from disk to resolve hard page faults. This property is a primary indicator of the kinds of faults that cause system-wide delays. It includes read operations to satisfy faults in the file system cache (usually requested by applications) and in non-cached mapped memory files.
        /// </summary>
        public uint? PagesInputPerSec { get { return _pagesInputPerSec; } set { _pagesInputPerSec = value; } }

        /// <summary>
        /// PagesOutputPerSec is the rate at which pages are written to disk to free up space in physical memory. Pages are written back to disk only if they are changed in physical memory, so they are likely to hold data, not code.
        /// </summary>
        public uint? PagesOutputPerSec { get { return _pagesOutputPerSec; } set { _pagesOutputPerSec = value; } }

        /// <summary>
        /// PagesPerSec is the rate at which pages are read from or written to disk to resolve hard page faults. This property is a primary indicator of the kinds of faults that cause system-wide delays. It is the sum of Pages Input/sec and Pages Output/sec.
        /// </summary>
        public uint? PagesPerSec { get { return _pagesPerSec; } set { _pagesPerSec = value; } }

        /// <summary>
        /// PageWritesPerSec reports the rate at which the disk was written to because the pages were modified. This property is a primary indicator of the kinds of faults that cause system wide delays. Pages Output/sec is the sum of Page Writes/sec and Pages/sec properties.This property counts the numbers of page operations that were performed, not the number of pages written. The latter could be larger because each operation can write more than one page.
        /// </summary>
        public uint? PageWritesPerSec { get { return _pageWritesPerSec; } set { _pageWritesPerSec = value; } }

        /// <summary>
        /// PercentCommittedBytesInUse is a ratio of Committed Bytes to the Commit Limit. Committed memory is the memory reserved for use by the operating system. The Commit Limit is determined by the size of the paging file. If the paging file is enlarged the commit limit increases. When CommittedBytes approaches the commit limit, the paging file expands further, if possible.
        /// </summary>
        public uint? PercentCommittedBytesInUse { get { return _percentCommittedBytesInUse; } set { _percentCommittedBytesInUse = value; } }

        /// <summary>
        /// The percentage is the numerator times 100 divided by this base. For example, 40 over a
        /// base of 80 gives 50 percent. Multiplying before dividing avoids integer division
        /// truncating 40/80 to 0. Widen to ulong first, because 100 times a large uint can
        /// overflow. A base that is null or zero gives no percentage.
        /// </summary>
        public uint? PercentCommittedBytesInUse_Base { get { return _percentCommittedBytesInUseBase; } set { _percentCommittedBytesInUseBase = value; } }

        /// <summary>
        /// PoolNonpagedAllocs contains the count of the allocations in non-paged pool. This is not a byte count; it is a count of separate, unrelated allocations from without the non-pagable portion of the system virtual memory, since the system was last restarted. Non-paged pool is an area of system memory (physical memory used by the operating system) for objects that cannot be written to disk, and must remain in physical memory as long as they are allocated.
        /// </summary>
        public uint? PoolNonpagedAllocs { get { return _poolNonpagedAllocs; } set { _poolNonpagedAllocs = value; } }

        /// <summary>
        /// PoolNonpagedBytes contains the size, in bytes, of the nonpaged pool, an area of the system virtual memory that is used for objects that cannot be written to disk, but must remain in physical memory as long as they are allocated. If enough memory cannot be allocated to support the system's demand for nonpaged pool, the operating system and applications can become unstable or fail.
        /// </summary>
        public ulong? PoolNonpagedBytes { get { return _poolNonpagedBytes; } set { _poolNonpagedBytes = value; } }

        /// <summary>
        /// Toegekend door WMI.
        /// </summary>
        public uint? PoolPagedAllocs { get { return _poolPagedAllocs; } set { _poolPagedAllocs = value; } }

        /// <summary>
        /// PoolPagedBytes contains the size, in bytes, of the paged pool, an area of the system virtual memory that is used for objects that can be written to disk when they are not being used. This property shows only the pool bytes that are currently paged in the working set. Paged pool pages that are not currently in the working set are not counted in this property. Applications that report paged pool bytes of less than 80 MB are consuming an appropriate amount of memory resources.Applications that report bytes greater than 80 MB are consuming too much paged pool memory. For a Terminal Services machine, this property is limited to a maximum of 192 MB.
        /// </summary>
        public ulong? PoolPagedBytes { get { return _poolPagedBytes; } set { _poolPagedBytes = value; } }

        /// <summary>
        /// PoolPagedResidentBytes contains the current size, in bytes, of the portion of the paged pool that is resident; that is, they are backed by physical memory.
        /// </summary>
        public ulong? PoolPagedResidentBytes { get { return _poolPagedResidentBytes; } set { _poolPagedResidentBytes = value; } }

        /// <summary>
        /// SystemCacheResidentBytes contains the size, in bytes, of pageable operating system code in the file system cache. This value is a component of the System Cache working set. If the SystemCacheResidentBytes counter bounces consistently between 0 and specific amount, the system might be paging to disk (perhaps infrequently) to fill the system cache for your workload.See the details for the CacheBytes counter in this topic for more information about the types of virtual memory pages that are in the system cache.
        /// </summary>
        public ulong? SystemCacheResidentBytes { get { return _systemCacheResidentBytes; } set { _systemCacheResidentBytes = value; } }

        /// <summary>
        /// SystemCodeResidentBytes contains the size, in bytes, of pageable operating system code in the process working set. This value is a component of the System working set. The working set of System pages in process working sets is the memory that is distinct and separate from the System cache working set.
        /// </summary>
        public ulong? SystemCodeResidentBytes { get { return _systemCodeResidentBytes; } set { _systemCodeResidentBytes = value; } }

        /// <summary>
        /// SystemCodeTotalBytes contains the size, in bytes, of pageable operating code, which is currently in physical memory. If memory limits are reached, this code is a candidate for removal from memory.
        /// </summary>
        public ulong? SystemCodeTotalBytes { get { return _systemCodeTotalBytes; } set { _systemCodeTotalBytes = value; } }

        /// <summary>
        /// Ref: https://learn.microsoft.com/en-gb/windows/win32/cimwin32prov/win32-perfrawdata-perfos-memory (Toegekend door WMI.)
        /// </summary>
        public ulong? SystemDriverResidentBytes { get { return _systemDriverResidentBytes; } set { _systemDriverResidentBytes = value; } }

        /// <summary>
        /// SystemDriverTotalBytes contains the size, in bytes, of pageable driver memory that is currently in physical memory. This value is a component of nonpaged pool bytes and of the system working set.
        /// </summary>
        public ulong? SystemDriverTotalBytes { get { return _systemDriverTotalBytes; } set { _systemDriverTotalBytes = value; } }

        /// <summary>
        /// Timestamp_Object contains the count of the number of system time-clock cycles that elapse between samples. A system time-clock cycle is frequently around 100 nanoseconds. (Not useful unless time-clock resolution is more than 1 second.)
        /// </summary>
        public ulong? Timestamp_Object { get { return _timestampObject; } set { _timestampObject = value; } }

        /// <summary>
        /// Timestamp_PerfTime contains the value of the high resolution performance counter during the capture period of the performance counter data.  This counter may be used for time deltas. The value is used by Timestamp_Sys100NS and Timestamp_Object.
        /// </summary>
        public ulong? Timestamp_PerfTime { get { return _timestampPerfTime; } set { _timestampPerfTime = value; } }

        /// <summary>
        /// Timestamp_Sys100NS contains the count of the number of 100-nanosecond increments since 01/01/1601, GMT, which elapse between the beginning of the sampling period and the completion of the data sampling. This data is then used by calculations that derive a counter's current value for the object.
        /// </summary>
        public ulong? Timestamp_Sys100NS { get { return _timestampSys100NS; } set { _timestampSys100NS = value; } }

        /// <summary>
        /// TransitionFaultsPerSec contains the rate at which page faults are resolved on pages that were on the standby list or being written to disk at the time of the fault. If a page has been modified, it is first written to disk before the requesting program can use it. If the page is on the standby list, it is already in memory and can be used immediately. See Page Faults/sec for additional details about the paging process.
        /// </summary>
        public uint? TransitionFaultsPerSec { get { return _transitionFaultsPerSec; } set { _transitionFaultsPerSec = value; } }

        /// <summary>
        /// WriteCopiesPerSec contains the rate at which page faults are caused by attempts to write to pages that were demand copied for sharing. Copy-on-write is a memory management technique, which enables processes to share pages until one writes to a page, at which time a separate copy of the page is made private for use by the writing process.
        /// </summary>
        public uint? WriteCopiesPerSec { get { return _writeCopiesPerSec; } set { _writeCopiesPerSec = value; } }
    }
}
