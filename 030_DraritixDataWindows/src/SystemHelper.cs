/*
 * Windows-specific system helper that lazily caches two process-wide values, RSA provider
 * availability and thread stack size, each behind its own lock with a double-checked test. Exit
 * writes a trace line, records the exit and, for failures, the stack trace, then runs cleanups in
 * nested finally blocks so that Environment.Exit is reached even if a cleanup throws. The
 * remaining members hand out a JsonBitmapConverter, run a device preload through DraretroUtility
 * and GetIpAddressDeviceExternal, and delegate user and email lookups to SystemUtility.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

using Draritix.Basics;

namespace Draritix.Data.Windows;

/// <summary>
/// System helper for Draritix Base on Windows.
/// </summary>
public sealed class SystemHelper : BaseSystemHelper, ISystemHelper, ISignedHelper
{
    private bool _rsaCryptoServiceProviderAvailable;
    /// <summary>
    /// Null means the stack size has not been computed yet; once set it is never cleared.
    /// </summary>
    private uint? _stackSize;
    /// <summary>
    /// A separate completion flag is needed because false in _rsaCryptoServiceProviderAvailable is
    /// a valid result and cannot mark "not yet computed".
    /// </summary>
    private bool _rsaCryptoServiceProviderAvailableCompleted = false;

    /// <summary>
    /// Each cached value has its own lock object, so computing the stack size never waits on the
    /// RSA check and the reverse.
    /// </summary>
    private readonly object _syncRoot = new();
    private readonly object _syncRootStackSize = new();

    /// <summary>
    /// Creates an instance of <see cref="SystemHelper"/>.
    /// </summary>
    public SystemHelper()
    {
    }

    /// <summary>
    /// Answers whether the <see cref="RSACryptoServiceProvider"/> functions correctly.
    /// </summary>
    public bool IsRsaCryptoServiceProviderAvailable
    {
        get
        {
            // Double-checked locking: the outer test skips the lock once the result is known, and
            // the inner test stops a second thread that was waiting on the lock from repeating the
            // work.
            if (!_rsaCryptoServiceProviderAvailableCompleted)
            {
                lock (_syncRoot)
                {
                    if (!_rsaCryptoServiceProviderAvailableCompleted)
                    {
                        GlobalState owner = GlobalState.ForProperty(nameof(IsRsaCryptoServiceProviderAvailable));
                        ExecutionOptions executionOptions = ExecutionOptions.None;

                        // Availability is decided only by the IsParallelsMachine check; on such a
                        // machine the provider is reported as unavailable.
                        if (IsParallelsMachine)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                nameof(SystemHelper) + '.' + nameof(IsRsaCryptoServiceProviderAvailable),
                                "Parallels bug quoting workaround");

                            _rsaCryptoServiceProviderAvailable = false;
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                nameof(SystemHelper) + '.' + nameof(IsRsaCryptoServiceProviderAvailable),
                                "RSA Crypto Service Provider is available");

                            _rsaCryptoServiceProviderAvailable = true;
                        }

                        // The flag is set only after the result has been stored, so a caller that
                        // skips the lock returns the stored result.
                        _rsaCryptoServiceProviderAvailableCompleted = true;
                    }
                }
            }

            return _rsaCryptoServiceProviderAvailable;
        }
    }

    /// <summary>
    /// Exits the execution.
    /// </summary>
    public void Exit(GlobalState owner, ExecutionOptions executionOptions, int exitCode, Exception? ex, bool? isHeadlessUserInterface)
    {
        try
        {
            // The nullable flag has three meanings: false is a UI run, true is headless, and null
            // is a run without any UI.
            if (isHeadlessUserInterface == false)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Exiting with code {exitCode} on UI.", nameof(Exit));
            }
            else if (isHeadlessUserInterface == true)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Exiting with code {exitCode} in headless mode.", nameof(Exit));
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Exiting with code {exitCode} without UI.", nameof(Exit));
            }
        }
        catch (Exception)
        {
            // Don't allow programmatic errors to cause crashies while bugging.
        }

        // Each diagnostic step sits in its own try block, so a failure in tracing or exit
        // registration does not stop the cleanups and the process exit that follow.
        try
        {
            Dictionary<string, string> constants = new(1);

            constants.Add(ErrorConstants.ExitFields.KEY_TRACE_FILENAMEPATH, TraceUtility.TraceFileNamePath);

            // When no current data context exists, the null-conditional access passes null as the
            // connection manager.
            ErrorConstants.RegisterExecutableExit(
                ExecutableFileName,
                isHeadlessUserInterface,
                exitCode,
                DataContextBase.CurrentNullable?.ConnectionManager,
                constants);
        }
        catch (Exception)
        {
            // Don't allow programmatic errors to cause crashies while bugging.
        }

        // The full stack trace is written only for non-zero exit codes.
        if (exitCode != 0)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, Environment.StackTrace, "Tracing deadly sin");
            }
            catch (Exception)
            {
                // Don't allow programmatic errors to cause crashies while bugging.
            }
        }

        // The nested finally blocks fix the order: customer service client cleanup, then license
        // cleanup, then base helper cleanup, and Environment.Exit last, which still runs when any
        // earlier cleanup throws.
        try
        {
            CustomerServiceClientUtility.Cleanup(
                owner,
                executionOptions,
                null,
                true, true, 5000);
        }
        finally
        {
            try
            {
                SoftLicenseValidation.Cleanup(owner, executionOptions);
            }
            finally
            {
                try
                {
                    BaseSystemHelper.Cleanup(owner, executionOptions);
                }
                finally
                {
                    Environment.Exit(exitCode);
                }
            }
        }
    }

    /// <summary>
    /// Returns a converter to serialize a <see cref="System.Drawing.Bitmap"/> or image in a human-readable format.
    /// </summary>
    /// <param name="owner">Our global state.</param>
    /// <param name="executionOptions">What we want to implement.</param>
    /// <returns>JSON converter.</returns>
    public Newtonsoft.Json.JsonConverter GetJsonBitmapConverter(GlobalState owner, ExecutionOptions executionOptions)
    {
        // A new converter is created on every call.
        return new JsonBitmapConverter();
    }

    internal static class NativeMethods
    {
        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error read the Windows error code after a failed
        /// call.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool ReadProcessMemory(IntPtr hProcess, uint lpBaseAddress, [Out] byte[] lpBuffer, uint nSize, IntPtr lpNumberOfBytesRead);
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern void GetCurrentThreadStackLimits(out nuint low, out nuint high);
    }
    /// <summary>
    /// Marked as Flags so that GuardModifierFlag and NoCacheModifierFlag can be combined with one
    /// of the base protection values.
    /// </summary>
    [Flags]
    internal enum MemoryAllocationProtectionConstants : int
    {
        NoAccess = 0x00000001,
        ReadOnly = 0x00000002,
        WriteCopy = 0x00000008,
        Execute = 0x00000010,
        ExecuteRead = 0x00000020,
        ExecuteReadWrite = 0x00000040,
        ExecuteWriteCopy = 0x00000080,
        GuardModifierFlag = 0x00000100,
        NoCacheModifierFlag = 0x00000200
    }

    /// <summary>
    /// Preloads the identification and external IP address of the device.
    /// </summary>
    /// <param name="owner">Our global state.</param>
    /// <param name="executionOptions">What we want to implement.</param>
    /// <param name="providerManager">Our data provider manager.</param>
    void ISystemHelper.Preload(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager? providerManager)
    {
        ISystemHelper systemHelper = this;

        string draretro = Draritix.Basics.Helpers.Draretro.Draretro;
        string iuid = DraretroUtility.GetIuid(owner, executionOptions, providerManager);

        // The external IP lookup takes the Draretro value and the device IUID read just above,
        // which is why those two are fetched first.
        IPAddress ipAddress =
            GetIpAddressDeviceExternal(
                owner,
                executionOptions,
                providerManager,
                draretro,
                iuid);
    }

    OfficeUserInformation ISystemHelper.GetOfficeUser(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager? providerManager)
    {
        return SystemUtility.GetOfficeUserInformation(owner, executionOptions, providerManager, true);
    }

    List<DiscoveredEmailAddress> ISystemHelper.GetUserDiscoveredEmailAddresses(GlobalState owner, ExecutionOptions executionOptions)
    {
        return SystemUtility.GetUserDiscoveredEmailAddresses(owner, executionOptions);
    }

    /// <summary>
    /// Allocates a buffer of exactly nSizeToRead bytes and throws a DraritixSystemException with
    /// the Win32 error code when the native read fails.
    /// </summary>
    private static byte[] ReadProcessMemory(GlobalState owner, ExecutionOptions executionOptions, IntPtr lpBaseAddress, uint lpBaseAddressSize, uint nSizeToRead)
    {
        byte[] buffer = new byte[nSizeToRead];

        bool success = NativeMethods.ReadProcessMemory(lpBaseAddress, lpBaseAddressSize, buffer, (uint)buffer.Length, IntPtr.Zero);
        if (!success)
        {
            throw new DraritixSystemException(owner, executionOptions, "Windows API call", $"Reading {lpBaseAddressSize} process memory at {nSizeToRead} is not possible; last error: {Marshal.GetLastWin32Error()}.");
        }

        return buffer;
    }

    uint? ISystemHelper.StackSizeInBytes
    {
        get
        {
            GlobalState owner = GlobalState.ForAuto(nameof(ISystemHelper.StackSizeInBytes));
            ExecutionOptions executionOptions = ExecutionOptions.None;

            // Only the first successful read sets the value; every later call returns the cached
            // value.
            if (!_stackSize.HasValue)
            {
                lock (_syncRootStackSize)
                {
                    if (!_stackSize.HasValue)
                    {
                        // https://stackoverflow.com/questions/29315181/is-it-possible-to-get-how-much-stack-space-is-available-in-c
                        // https://devblogs.microsoft.com/oldnewthing/20051003-24/?p=34063
                        // https://devblogs.microsoft.com/oldnewthing/20051010-03/?p=33883

                        try
                        {
                            // GetCurrentThreadStackLimits gives the lowest and highest addresses
                            // of the calling thread's stack, so the cached size is that of
                            // whichever thread first reads this property.
                            NativeMethods.GetCurrentThreadStackLimits(out nuint stackStart, out nuint stackEnd);

                            // The size is the distance between the two limits; for example, low
                            // 0x1000 and high 0x101000 give 0x100000, which is 1,048,576 bytes.
                            _stackSize = (uint)(stackEnd - stackStart);
                        }
                        catch (Exception e)
                        {
                            // When the native call fails, the exception is traced and a fixed
                            // fallback of 262,144 bytes (256 KiB) is cached instead, so the
                            // failing call is not retried on later reads.
                            DraritixTrace.WriteLine(owner, executionOptions, $"While receiving stack size: {e}");

                            // Although we could not determine the stack size, we assume a reasonable value in 2022.

                            _stackSize = 262144;
                        }
                    }
                }
            }

            return _stackSize;
        }
    }

    string ISystemHelper.HelperPlatform => "SystemHelperWindows";
}
