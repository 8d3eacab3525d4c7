using Draritix.Basics;

using OfficeAddIns;

using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;

namespace Draritix.SupportAssistant;

/// <summary>
/// Helper class for system related properties and methods.
/// </summary>
internal static partial class SystemUtility
{
    private static string? computerSystemManufacturer;
    private static string? computerSystemModel;
    private static bool computerSystemInformationLoaded;

    private static string assemblyVersion = typeof(SystemUtility).Assembly.GetName().Version?.ToString();

    /// <summary>
    /// Double checked locker for setting computer system information.
    /// </summary>
    private static readonly object computerSystemInformationDoubleCheckedLocker = new();

    /// <summary>
    /// Double checked locker for getting and setting <c>isTerminalServer</c>.
    /// </summary>
    private static readonly object isTerminalServerDoubleCheckedLocker = new();
    private static bool? isTerminalServer;

    private static bool isVmwareMachine = false;
    private static bool isVmwareMachineInitialized = false;

    /// <summary>
    /// Double checked locker for setting <c>isVmwareMachine</c>.
    /// </summary>
    private static readonly object isVmwareMachineDoubleCheckedLocker = new();

    private static bool isVirtualBoxMachine = false;
    private static bool isVirtualBoxMachineInitialized = false;

    /// <summary>
    /// Double checked locker for setting <c>isVirtualBoxMachine</c>.
    /// </summary>
    private static readonly object isVirtualBoxMachineDoubleCheckedLocker = new();

    private static bool isMicrosoftVmMachine = false;
    private static bool isMicrosoftVmMachineInitialized = false;

    /// <summary>
    /// Double checked locker for setting <c>isMicrosoftVmMachine</c>.
    /// </summary>
    private static readonly object isMicrosoftVmMachineDoubleCheckedLocker = new();

    private static bool? isVirtualMachine;
    private static readonly object isVirtualMachineDoubleCheckedLocker = new();

    private static bool isPrallelsMachine = false;
    private static bool isPrallelsMachineInitialized = false;

    /// <summary>
    /// Double checked locker for setting <c>isParallelsMachine</c>.
    /// </summary>
    private static readonly object isPrallelsMachineDoubleCheckedLocker = new();

    private static ulong? physicalMemoryInBytes;
    private static readonly object physicalMemoryInBytesDoubleCheckedLocker = new();

    /// <summary>
    /// Gets the assembly version.
    /// </summary>
    /// <value>The assembly version.</value>
    public static string AssemblyVersion => assemblyVersion;

    /// <summary>
    /// Gets or sets the computer system manufacturer.
    /// </summary>
    /// <value>The computer system manufacturer.</value>
    internal static string ComputerSystemManufacturer
    {
        get
        {
            // An empty value also triggers a reload, so a machine reporting no manufacturer
            // queries again on every read.
            if (string.IsNullOrEmpty(computerSystemManufacturer))
            {
                SetComputerSystemInformation();
            }

            return computerSystemManufacturer;
        }
        private set => computerSystemManufacturer = value;
    }

    /// <summary>
    /// Gets or sets the computer system model.
    /// </summary>
    /// <value>The computer system model.</value>
    internal static string ComputerSystemModel
    {
        get
        {
            if (string.IsNullOrEmpty(computerSystemModel))
            {
                SetComputerSystemInformation();
            }

            return computerSystemModel;
        }
        private set => computerSystemModel = value;
    }

    /// <summary>
    /// Reads the manufacturer and model of the computer system once (WMI Win32_ComputerSystem); without access both
    /// stay empty.
    /// </summary>
    private static void SetComputerSystemInformation()
    {
        if (!computerSystemInformationLoaded)
        {
            lock (computerSystemInformationDoubleCheckedLocker)
            {
                if (!computerSystemInformationLoaded)
                {
                    using var rows = GetWmiRows("SELECT Manufacturer, Model FROM Win32_ComputerSystem", true);

                    foreach (ManagementBaseObject row in (System.Collections.IEnumerable)rows ?? Array.Empty<ManagementBaseObject>())
                    {
                        ComputerSystemManufacturer = row["Manufacturer"]?.ToString();
                        ComputerSystemModel = row["Model"]?.ToString();
                    }

                    computerSystemInformationLoaded = true;
                }
            }
        }
    }

    /// <summary>
    /// Get the result of the provided WMI statement.
    /// </summary>
    /// <param name="sqlStatement">WMI statement.</param>
    /// <param name="returnNullOnAccessDenied"><c>true</c> do not fail if access is denied.</param>
    /// <returns>The results from the WMI query.</returns>
    public static ManagementObjectCollection? GetWmiRows(string sqlStatement, bool returnNullOnAccessDenied)
    {
        try
        {
            var s = new ManagementObjectSearcher(new WqlObjectQuery(sqlStatement));

            return s.Get();
        }
        catch (UnauthorizedAccessException)
        {
            if (returnNullOnAccessDenied)
            {
                return null;
            }

            throw;
        }
        catch (COMException exception)
        {
            // This code is the access-denied HRESULT, handled like UnauthorizedAccessException
            // when the caller asks for null.
            if (exception.ErrorCode == unchecked((int)0x80070005) && returnNullOnAccessDenied)
            {
                return null;
            }

            throw;
        }
    }

    /// <summary>
    /// Gets whether this machine is a terminal server.
    /// </summary>
    internal static bool GetIsTerminalServer(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (!isTerminalServer.HasValue)
        {
            lock (isTerminalServerDoubleCheckedLocker)
            {
                if (!isTerminalServer.HasValue)
                {
                    // False is stored before the lookup, so a throw below leaves the cached value
                    // at false rather than retrying on each call.
                    isTerminalServer = false;

                    // A missing variable becomes empty and so counts as no terminal session;
                    // upper-casing lets "rdp-tcp#0" match the RDP prefix.
                    var sessionName = (BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, "SessionName") ?? string.Empty).ToUpper();

                    isTerminalServer = (sessionName.StartsWith("ICA") || sessionName.StartsWith("RDP"));
                }
            }
        }

        return isTerminalServer.GetValueOrDefault(false);
    }

    /// <summary>
    /// Gets whether this machine is a VMware virtual machine.
    /// </summary>
    internal static bool IsVmwareMachine
    {
        get
        {
            if (!isVmwareMachineInitialized)
            {
                lock (isVmwareMachineDoubleCheckedLocker)
                {
                    if (!isVmwareMachineInitialized)
                    {
                        // A null manufacturer gives a null Contains result, which
                        // GetValueOrDefault turns into false.
                        isVmwareMachine = (ComputerSystemManufacturer?.ToLower()?.Contains("vmware")).GetValueOrDefault();

                        isVmwareMachineInitialized = true;
                    }
                }
            }

            return isVmwareMachine;
        }
    }

    /// <summary>
    /// Gets whether this machine is a Virtual Box virtual machine.
    /// </summary>
    internal static bool IsVirtualBoxMachine
    {
        get
        {
            if (!isVirtualBoxMachineInitialized)
            {
                lock (isVirtualBoxMachineDoubleCheckedLocker)
                {
                    if (!isVirtualBoxMachineInitialized)
                    {
                        // This is an exact, case-sensitive match, so a model such as "virtualbox"
                        // is not detected.
                        isVirtualBoxMachine = ComputerSystemModel == "VirtualBox";

                        isVirtualBoxMachineInitialized = true;
                    }
                }
            }

            return isVirtualBoxMachine;
        }
    }

    /// <summary>
    /// Gets whether this machine is a Microsoft Hyper V virtual machine.
    /// </summary>
    private static bool IsMicrosoftVMMachine
    {
        get
        {
            if (!isMicrosoftVmMachineInitialized)
            {
                lock (isMicrosoftVmMachineDoubleCheckedLocker)
                {
                    if (!isMicrosoftVmMachineInitialized)
                    {
                        // Both conditions must hold: manufacturer equal to "microsoft corporation"
                        // in any case, and a model containing "VIRTUAL".
                        isMicrosoftVmMachine =
                            string.Equals(
                                ComputerSystemManufacturer,
                                "microsoft corporation",
                                StringComparison.OrdinalIgnoreCase) &&
                            ComputerSystemModel?.ToUpperInvariant()?.Contains("VIRTUAL") == true;

                        isMicrosoftVmMachineInitialized = true;
                    }
                }
            }

            return isMicrosoftVmMachine;
        }
    }

    /// <summary>
    /// Get the host file name.
    /// </summary>
    /// <returns>File name.</returns>
    internal static string? ExecutableFileName
    {
        get
        {
            // The process object is disposed after reading; MainModule may still throw when access
            // to the module is refused.
            using var process = Process.GetCurrentProcess();
            return process?.MainModule?.FileName;
        }
    }

    /// <summary>
    /// Gets whether this machine is a virtual machine.
    /// </summary>
    internal static bool IsVirtualMachine
    {
        get
        {
            if (!isVirtualMachine.HasValue)
            {
                lock (isVirtualMachineDoubleCheckedLocker)
                {
                    if (!isVirtualMachine.HasValue)
                    {
                        // False is stored first, so a throw from a vendor check leaves the cached
                        // result at false and it is not retried.
                        isVirtualMachine = false;

                        // The checks short-circuit, so the later vendor properties are evaluated
                        // only when the earlier ones are false.
                        if (IsMicrosoftVMMachine ||
                            IsVmwareMachine ||
                            IsVirtualBoxMachine ||
                            IsParallelsMachine)
                        {
                            isVirtualMachine = true;
                        }
                    }
                }
            }

            return isVirtualMachine.GetValueOrDefault(false);
        }
    }

    /// <summary>
    /// Gets whether this machine is a parallels virtual machine.
    /// </summary>
    private static bool IsParallelsMachine
    {
        get
        {
            if (!isPrallelsMachineInitialized)
            {
                lock (isPrallelsMachineDoubleCheckedLocker)
                {
                    if (!isPrallelsMachineInitialized)
                    {
                        // Manufacturer and model must both contain "parallels"; a null on either
                        // side compares as false, giving false overall.
                        isPrallelsMachine = ComputerSystemManufacturer?.ToLower()?.IndexOf("parallels", StringComparison.OrdinalIgnoreCase) >= 0 & ComputerSystemModel?.IndexOf("parallels", StringComparison.OrdinalIgnoreCase) >= 0;

                        isPrallelsMachineInitialized = true;
                    }
                }
            }

            return isPrallelsMachine;
        }
    }

    /// <summary>
    /// Get the up time.
    /// </summary>
    /// <returns>Time passed since last restart.</returns>
    public static TimeSpan UpTime => TimeSpan.FromMilliseconds(NativeMethods.GetTickCount64());

    /// <summary>
    /// Gets the amount of physical memory available (installed) on this computer (in bytes).
    /// </summary>
    public static ulong? PhysicalMemoryInBytes
    {
        get
        {
            if (!physicalMemoryInBytes.HasValue)
            {
                lock (physicalMemoryInBytesDoubleCheckedLocker)
                {
                    if (!physicalMemoryInBytes.HasValue)
                    {
                        try
                        {
                            NativeMethods.MemoryStatusEx memStatus = new NativeMethods.MemoryStatusEx();
                            if (NativeMethods.GlobalMemoryStatusEx(memStatus))
                            {
                                // TotalPhys is installed physical memory, for example 17179869184
                                // bytes for 16 GiB.
                                physicalMemoryInBytes = memStatus.TotalPhys;
                            }
                            else
                            {
                                // A failed call leaves the value null, so the next read calls the
                                // native method again.
                                physicalMemoryInBytes = null;
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception here also leaves the value null and is retried on a
                            // later read.
                            physicalMemoryInBytes = null;
                        }
                    }
                }
            }

            return physicalMemoryInBytes;
        }
    }
}
