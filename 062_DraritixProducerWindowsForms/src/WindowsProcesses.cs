/*
 * Lists the processes that WMI's Win32_Process class reports, copies each one into a
 * WindowsProcess and adds the owner's user name from the GetOwner method. As in the performance
 * counter reader, the constructor only sets up a Lazy: WMI is queried on the first call to
 * GetWindowsProcesses, and that list, or null, is reused for every later call on the instance.
 * Some values are reshaped on the way in. A parent id of 0 becomes null, the creation date is
 * parsed from WMI's DMTF text, and CPU times are scaled to milliseconds. Any failure is wrapped in
 * a ValidationException, reported to the application error handler and answered with null.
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
    /// Reads the Windows processes from WMI.    
    /// </summary>
    public class WindowsProcesses
    {
        /// <summary>
        /// Caches one process snapshot taken at the first call. It is never refreshed, so a later
        /// snapshot needs a new WindowsProcesses instance.
        /// </summary>
        private Lazy<List<WindowsProcess>> _getWindowsWindowsProcesses;

        private const string _queryProcess = "select * from Win32_Process";

        /// <summary>
        /// Creates a new instance of a Windows processes.
        /// </summary>
        public WindowsProcesses(
            GlobalState owner
            , ExecutionOptions executionOptions
        )
        {
            // The delegate captures owner and executionOptions, and these are the values used
            // whenever the deferred query eventually runs.
            _getWindowsWindowsProcesses = new Lazy<List<WindowsProcess>>(
            delegate { return getWindowsProcesses(owner, executionOptions); });
        }

        /// <summary>
        /// Returns all Windows processes.
        /// </summary>
        public List<WindowsProcess> GetWindowsProcesses()
        {
            return _getWindowsWindowsProcesses.Value;
        }

        /// <summary>
        /// Determines the Windows processes.
        /// </summary>
        private List<WindowsProcess> getWindowsProcesses(
            GlobalState owner
            , ExecutionOptions executionOptions
        )
        {
            try
            {
                // The list starts with room for 64 entries and grows as needed when more processes
                // come back.
                var windowsProcesses = new List<WindowsProcess>(64);

                // If the searcher factory rethrows a non-NotFound ManagementException, the outer
                // catch turns it into the wrapped validation error below.
                var windowsProcessCollection =
                    createManagementObjectSearcherQuery(owner, executionOptions, _queryProcess)
                        .Get();

                if (windowsProcessCollection != null)
                {
                    // Each enumerated WMI instance becomes exactly one WindowsProcess, added in
                    // enumeration order.
                    foreach (ManagementObject windowsProcess in windowsProcessCollection)
                    {
                        var process = new WindowsProcess();

                        String ownerName;

                        try
                        {
                            // GetOwner has two output parameters, user and domain. InvokeMethod
                            // writes them back into this array, so index 0 holds the user name,
                            // and the domain in index 1 is not used.
                            string[] objectResults = new string[2];

                            windowsProcess.InvokeMethod("GetOwner", objectResults);
                            ownerName = objectResults[0];
                        }
                        catch (ManagementException mex)
                        {
                            // A NotFound status sets the owner to the translated unknown text. Any
                            // other ManagementException escapes to the outer catch, which abandons
                            // the whole list rather than just this process.
                            if (mex.ErrorCode == ManagementStatus.NotFound)
                            {
                                ownerName = DataContext.Current.Translations.fenladex_unknown;
                            }
                            else
                            {
                                throw;
                            }
                        }

                        int? processId =
                            DataUtility.ConvertToInt32(owner, executionOptions, windowsProcess["ProcessId"]);

                        process.Name = DataBasicUtility.ConvertToString(owner, executionOptions, windowsProcess["Name"]);
                        process.ProcessId = processId;
                        process.ParentProcessId = DataUtility.ConvertToUInt32(owner, executionOptions, windowsProcess["ParentProcessId"]);

                        // A parent id of 0 is stored as null so that it is not read as a link to a
                        // real parent. A parent id of 4, for example, stays 4.
                        if (process.ParentProcessId == 0)
                        {
                            process.ParentProcessId = null;
                        }

                        process.OwnerName = ownerName;

                        // CreationDate arrives as a DMTF datetime string. It is therefore
                        // converted to a string first and then parsed by WmiUtility, which also
                        // receives the current connection manager.
                        process.CreationDate = WmiUtility.ConvertDmtfDateTimeToDateTime(
                            owner
                            , executionOptions
                            , DataContext.Current.ConnectionManager
                            , DataBasicUtility.ConvertToString(owner, executionOptions, windowsProcess["CreationDate"])
                        );

                        process.ExecutablePath = DataBasicUtility.ConvertToString(owner, executionOptions, windowsProcess["ExecutablePath"]);
                        process.CommandLine = DataBasicUtility.ConvertToString(owner, executionOptions, windowsProcess["CommandLine"]);
                        process.WorkingSetSize = DataUtility.ConvertToULong(owner, executionOptions, windowsProcess["WorkingSetSize"]);
                        process.VirtualSize = DataUtility.ConvertToULong(owner, executionOptions, windowsProcess["VirtualSize"]);
                        // KernelModeTime and UserModeTime are in 100-nanosecond units, so dividing
                        // by 10,000 gives milliseconds with truncation: 25,000,000 becomes 2,500
                        // ms, and 9,999 becomes 0.
                        process.KernelModeTimeMs = DataUtility.ConvertToULong(owner, executionOptions, windowsProcess["KernelModeTime"]) / 10000;
                        process.UserModeTimeMs = DataUtility.ConvertToULong(owner, executionOptions, windowsProcess["UserModeTime"]) / 10000;
                        process.Priority = DataUtility.ConvertToUInt32(owner, executionOptions, windowsProcess["Priority"]);
                        process.ThreadCount = DataUtility.ConvertToUInt32(owner, executionOptions, windowsProcess["ThreadCount"]);
                        process.PageFaults = DataUtility.ConvertToUInt32(owner, executionOptions, windowsProcess["PageFaults"]);
                        // ExecutionState is the only field narrowed to an unsigned 16-bit value.
                        // The other numeric fields use 32-bit or 64-bit conversions.
                        process.ExecutionState = DataUtility.ConvertToUShort(owner, executionOptions, windowsProcess["ExecutionState"]);
                        process.Handle = DataBasicUtility.ConvertToString(owner, executionOptions, windowsProcess["Handle"]);
                        process.HandleCount = DataUtility.ConvertToUInt32(owner, executionOptions, windowsProcess["HandleCount"]);
                        process.PageFileUsage = DataUtility.ConvertToUInt32(owner, executionOptions, windowsProcess["PageFileUsage"]);
                        process.PrivatePageCount = DataUtility.ConvertToULong(owner, executionOptions, windowsProcess["PrivatePageCount"]);
                        process.ReadOperationCount = DataUtility.ConvertToULong(owner, executionOptions, windowsProcess["ReadOperationCount"]);
                        process.ReadTransferCount = DataUtility.ConvertToULong(owner, executionOptions, windowsProcess["ReadTransferCount"]);
                        process.WriteOperationCount = DataUtility.ConvertToULong(owner, executionOptions, windowsProcess["WriteOperationCount"]);
                        process.WriteTransferCount = DataUtility.ConvertToULong(owner, executionOptions, windowsProcess["WriteTransferCount"]);
                        process.OtherOperationCount = DataUtility.ConvertToULong(owner, executionOptions, windowsProcess["OtherOperationCount"]);
                        process.OtherTransferCount = DataUtility.ConvertToULong(owner, executionOptions, windowsProcess["OtherTransferCount"]);
                        process.PeakPageFileUsage = DataUtility.ConvertToUInt32(owner, executionOptions, windowsProcess["PeakPageFileUsage"]);
                        process.PeakVirtualSize = DataUtility.ConvertToULong(owner, executionOptions, windowsProcess["PeakVirtualSize"]);
                        process.PeakWorkingSetSize = DataUtility.ConvertToUInt32(owner, executionOptions, windowsProcess["PeakWorkingSetSize"]);
                        process.SessionId = DataUtility.ConvertToUInt32(owner, executionOptions, windowsProcess["SessionId"]);
                        process.MaximumWorkingSetSize = DataUtility.ConvertToUInt32(owner, executionOptions, windowsProcess["MaximumWorkingSetSize"]);
                        process.MinimumWorkingSetSize = DataUtility.ConvertToUInt32(owner, executionOptions, windowsProcess["MinimumWorkingSetSize"]);
                        process.QuotaNonPagedPoolUsage = DataUtility.ConvertToUInt32(owner, executionOptions, windowsProcess["QuotaNonPagedPoolUsage"]);
                        process.QuotaPagedPoolUsage = DataUtility.ConvertToUInt32(owner, executionOptions, windowsProcess["QuotaPagedPoolUsage"]);
                        process.QuotaPeakNonPagedPoolUsage = DataUtility.ConvertToUInt32(owner, executionOptions, windowsProcess["QuotaPeakNonPagedPoolUsage"]);
                        process.QuotaPeakPagedPoolUsage = DataUtility.ConvertToUInt32(owner, executionOptions, windowsProcess["QuotaPeakPagedPoolUsage"]);
                        
                        windowsProcesses.Add(process);
                    }

                    return windowsProcesses;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // The caught exception becomes the inner exception of a ValidationException that
                // carries code itgenwps001 and a translated message, so the handler receives both
                // the user-facing text and the cause.
                var exception = new ValidationException(
                                  owner
                                  , executionOptions
                                  , "itgenwps001"
                                  , Draritix.Producer.Data.DataContext.Current.Translations.fenladex_could_not_retrieve_list_all_windows_processes
                                  , innerException: ex);

                // After reporting, control falls through to return null, and the Lazy keeps that
                // null for this instance.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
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
            // A null or empty query is rejected. The single caller passes the non-empty process
            // query constant, so the rejection is reachable only through other calls.
            if (!string.IsNullOrEmpty(queryName))
            {
                ManagementObjectSearcher searcher;

                try
                {
                    searcher = new ManagementObjectSearcher(queryName);
                }
                catch (ManagementException mex)
                {
                    // Only a NotFound status is absorbed, as a null searcher. Every other status
                    // is rethrown unchanged to the caller's handler.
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

            // The code itgenwps002 distinguishes this empty-query rejection from the general
            // retrieval failure, which carries code itgenwps001.
            throw new ValidationException(
              owner
              , executionOptions
              , "itgenwps002"
              , DataContext.Current.Translations.fenladex_query_cannot_null_empty_provide_query
              );
        }
    }
}
