/*
 * Reads the memory performance data that WMI exposes through the raw
 * Win32_PerfRawData_PerfOS_Memory class and turns each returned management object into a
 * WindowsPerformanceCounter. The constructor only wraps the work in a Lazy, so the query runs on
 * the first call to GetWindowsPerformanceCounters, and every later call returns the same cached
 * list, or the same cached null. The private reader gets a searcher from
 * createManagementObjectSearcherQuery, copies each WMI property through the shared conversion
 * helpers, and hands any exception to the application error handler instead of throwing. The owner
 * and executionOptions given at construction are captured once and passed down to every conversion
 * and error call.
 */
using System;
using System.Collections.Generic;
using System.Management;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Reads the windows performance counters from WMI.    
    /// </summary>
    public class WindowsPerformanceCounters
    {
        /// <summary>
        /// Holds the deferred query result. Lazy's default mode runs the factory at most once, even
        /// under concurrent access, so all callers share one list instance, and a change one caller
        /// makes to that list is seen by the others.
        /// </summary>
        private Lazy<List<WindowsPerformanceCounter>> _getWindowsMemoryPerformanceCounters;

        /// <summary>
        /// Selects every property of the raw memory counter class. Raw classes hold uncooked
        /// counter values, which is why the timestamp and frequency fields are copied alongside the
        /// per-second counters below.
        /// </summary>
        private const string _queryPerformanceCounterMemory =
            "select * from Win32_PerfRawData_PerfOS_Memory";

        /// <summary>
        /// Creates a new instance of a windows performance counters.
        /// </summary>
        public WindowsPerformanceCounters(
            GlobalState owner
            , ExecutionOptions executionOptions
        )
        {
            // The anonymous delegate captures owner and executionOptions, so the values passed
            // here are the ones used when the query finally runs, however much later that is.
            _getWindowsMemoryPerformanceCounters = new Lazy<List<WindowsPerformanceCounter>>(
          delegate { return getWindowsMemoryPerformanceCounters(owner, executionOptions); });
        }

        /// <summary>
        /// Returns all performance counters.
        /// </summary>
        public List<WindowsPerformanceCounter> GetWindowsPerformanceCounters()
        {
            // The first access runs the query. Because the factory catches its own exceptions, a
            // failed first attempt caches null, and this instance never retries the query.
            return _getWindowsMemoryPerformanceCounters.Value;
        }

        /// <summary>
        /// Determines the memory performance counters.
        /// </summary>
        private List<WindowsPerformanceCounter> getWindowsMemoryPerformanceCounters(
            GlobalState owner
            , ExecutionOptions executionOptions
        )
        {
            // Failures in searching, enumerating or converting all land in the catch below, so the
            // method does not throw and callers must be ready for a null result.
            try
            {
                var counters = new List<WindowsPerformanceCounter>();

                // A ManagementException with a status other than NotFound is rethrown by
                // createManagementObjectSearcherQuery and caught by this method's own handler.
                ManagementObjectCollection managementObjectCollection =
                  createManagementObjectSearcherQuery(owner, executionOptions, _queryPerformanceCounterMemory).Get();

                // A null collection yields null, while a collection with no rows yields an empty
                // list.
                if (managementObjectCollection != null)
                {
                    // One counter object is produced per WMI instance, in the order in which the
                    // collection enumerates them.
                    foreach (ManagementObject performanceCounter in managementObjectCollection)
                    {
                        WindowsPerformanceCounter counter = new WindowsPerformanceCounter();

                        // Each property is read by name and converted by a helper that takes the
                        // same owner and options. Byte and size fields become unsigned 64-bit
                        // values, per-second and count fields become unsigned 32-bit values, and
                        // text fields become strings.
                        counter.AvailableBytes = DataUtility.ConvertToULong(owner, executionOptions, performanceCounter["AvailableBytes"]);
                        counter.CacheBytes = DataUtility.ConvertToULong(owner, executionOptions, performanceCounter["CacheBytes"]);
                        counter.CacheBytesPeak = DataUtility.ConvertToULong(owner, executionOptions, performanceCounter["CacheBytesPeak"]);
                        counter.CacheFaultsPerSec = DataUtility.ConvertToUInt32(owner, executionOptions, performanceCounter["CacheFaultsPerSec"]);
                        counter.Caption = DataBasicUtility.ConvertToString(owner, executionOptions, performanceCounter["Caption"]);
                        counter.CommitLimit = DataUtility.ConvertToULong(owner, executionOptions, performanceCounter["CommitLimit"]);
                        counter.CommittedBytes = DataUtility.ConvertToULong(owner, executionOptions, performanceCounter["CommittedBytes"]);
                        counter.DemandZeroFaultsPerSec = DataUtility.ConvertToUInt32(owner, executionOptions, performanceCounter["DemandZeroFaultsPerSec"]);
                        counter.Description = DataBasicUtility.ConvertToString(owner, executionOptions, performanceCounter["Description"]);
                        counter.FreeSystemPageTableEntries = DataUtility.ConvertToUInt32(owner, executionOptions, performanceCounter["FreeSystemPageTableEntries"]);
                        // The frequency and timestamp pairs are the time bases for turning two raw
                        // samples into a rate. For example, a PageFaultsPerSec difference of 500
                        // over a Timestamp_PerfTime difference of 2,000,000 ticks, at a
                        // Frequency_PerfTime of 1,000,000 ticks per second, gives 500 / 2 = 250
                        // per second.
                        counter.Frequency_Object = DataUtility.ConvertToULong(owner, executionOptions, performanceCounter["Frequency_Object"]);
                        counter.Frequency_PerfTime = DataUtility.ConvertToULong(owner, executionOptions, performanceCounter["Frequency_PerfTime"]);
                        counter.Frequency_Sys100NS = DataUtility.ConvertToULong(owner, executionOptions, performanceCounter["Frequency_Sys100NS"]);
                        counter.Name = DataBasicUtility.ConvertToString(owner, executionOptions, performanceCounter["Name"]);
                        counter.PageFaultsPerSec = DataUtility.ConvertToUInt32(owner, executionOptions, performanceCounter["PageFaultsPerSec"]);
                        counter.PageReadsPerSec = DataUtility.ConvertToUInt32(owner, executionOptions, performanceCounter["PageReadsPerSec"]);
                        counter.PagesInputPerSec = DataUtility.ConvertToUInt32(owner, executionOptions, performanceCounter["PagesInputPerSec"]);
                        counter.PagesOutputPerSec = DataUtility.ConvertToUInt32(owner, executionOptions, performanceCounter["PagesOutputPerSec"]);
                        counter.PagesPerSec = DataUtility.ConvertToUInt32(owner, executionOptions, performanceCounter["PagesPerSec"]);
                        counter.PageWritesPerSec = DataUtility.ConvertToUInt32(owner, executionOptions, performanceCounter["PageWritesPerSec"]);
                        // The _Base value is the denominator of the percentage, so a value of 40
                        // with a base of 160 means 40 / 160 = 25 percent.
                        counter.PercentCommittedBytesInUse_Base = DataUtility.ConvertToUInt32(owner, executionOptions, performanceCounter["PercentCommittedBytesInUse_Base"]);
                        counter.PercentCommittedBytesInUse = DataUtility.ConvertToUInt32(owner, executionOptions, performanceCounter["PercentCommittedBytesInUse"]);
                        counter.PoolNonpagedAllocs = DataUtility.ConvertToUInt32(owner, executionOptions, performanceCounter["PoolNonpagedAllocs"]);
                        counter.PoolNonpagedBytes = DataUtility.ConvertToULong(owner, executionOptions, performanceCounter["PoolNonpagedBytes"]);
                        counter.PoolPagedAllocs = DataUtility.ConvertToUInt32(owner, executionOptions, performanceCounter["PoolPagedAllocs"]);
                        counter.PoolPagedBytes = DataUtility.ConvertToULong(owner, executionOptions, performanceCounter["PoolPagedBytes"]);
                        counter.PoolPagedResidentBytes = DataUtility.ConvertToULong(owner, executionOptions, performanceCounter["PoolPagedResidentBytes"]);
                        counter.SystemCacheResidentBytes = DataUtility.ConvertToULong(owner, executionOptions, performanceCounter["SystemCacheResidentBytes"]);
                        counter.SystemCodeResidentBytes = DataUtility.ConvertToULong(owner, executionOptions, performanceCounter["SystemCodeResidentBytes"]);
                        counter.SystemCodeTotalBytes = DataUtility.ConvertToULong(owner, executionOptions, performanceCounter["SystemCodeTotalBytes"]);
                        counter.SystemDriverResidentBytes = DataUtility.ConvertToULong(owner, executionOptions, performanceCounter["SystemDriverResidentBytes"]);
                        counter.SystemDriverTotalBytes = DataUtility.ConvertToULong(owner, executionOptions, performanceCounter["SystemDriverTotalBytes"]);
                        counter.Timestamp_Object = DataUtility.ConvertToULong(owner, executionOptions, performanceCounter["Timestamp_Object"]);
                        counter.Timestamp_PerfTime = DataUtility.ConvertToULong(owner, executionOptions, performanceCounter["Timestamp_PerfTime"]);
                        counter.Timestamp_Sys100NS = DataUtility.ConvertToULong(owner, executionOptions, performanceCounter["Timestamp_Sys100NS"]);
                        counter.TransitionFaultsPerSec = DataUtility.ConvertToUInt32(owner, executionOptions, performanceCounter["TransitionFaultsPerSec"]);
                        counter.WriteCopiesPerSec = DataUtility.ConvertToUInt32(owner, executionOptions, performanceCounter["WriteCopiesPerSec"]);

                        counters.Add(counter);
                    }

                    return counters;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // The exception is passed on together with the caller's owner and options, and
                // execution then falls through to the final return null.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }

            return null;
        }

        /// <summary>
        /// Creates a new management object query based on a query.
        /// </summary>
        /// 
        /// <param name="queryName">
        /// WMI query to execute.
        /// </param>
        ///
        /// <returns>
        /// Object.
        /// </returns>
        private ManagementObjectSearcher createManagementObjectSearcherQuery(
            GlobalState owner
            , ExecutionOptions executionOptions
            , string queryName
        )
        {
            // A null or empty query is rejected with a ValidationException. The only caller in
            // this class passes a non-empty constant, so this branch is reached only through other
            // calls.
            if (!string.IsNullOrEmpty(queryName))
            {
                ManagementObjectSearcher searcher;

                try
                {
                    searcher = new ManagementObjectSearcher(queryName);
                }
                catch (ManagementException mex)
                {
                    // A NotFound status becomes a null searcher. Any other ManagementException
                    // leaves through the bare throw with its stack trace intact.
                    if (mex.ErrorCode == ManagementStatus.NotFound)
                    {
                        // Display nothing if the class isn't available.
                        searcher = null;
                    }
                    else
                    {
                        throw;
                    }
                }

                return searcher;
            }

            // The error code and the translated message identify the empty-query case of this
            // class. The matching method in WindowsProcesses uses its own code.
            throw new ValidationException(
              owner
              , executionOptions
              , "itgenwcs001"
              , DataContext.Current.Translations.fenladex_query_cannot_null_empty_provide_query
              );
        }
    }
}
