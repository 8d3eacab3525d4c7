using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace Draritix.Basics;

public sealed class UnixFileStatus
{
    private const int AT_FDCWD = -100;
    private const int AT_STATX_FORCE_SYNC = 0x2000;
    private const int AT_SYMLINK_NOFOLLOW = 0x0100;
    /// <summary>
    /// Requests the basic fields plus birth time, mount id, direct I/O alignment and subvolume; the
    /// kernel reports in Mask which of them it actually filled.
    /// </summary>
    private const uint StatxRequestedMask = 0x0000bfffU;
    private const uint StatxBtime = 0x00000800U;
    private const uint StatxMount = 0x00001000U;
    private const uint StatxDioAlign = 0x00002000u;
    private const uint StatxSubvol = 0x00008000u;
    /// <summary>
    /// The upper four mode bits hold the file type and the lower twelve hold the permission and
    /// special bits.
    /// </summary>
    private const ushort FileTypeMask = 0xF000;
    private const ushort FileModeMask = 0x0FFF;

    /// <summary>
    /// Sixteen bytes per timestamp: seconds, nanoseconds and padding, matching the kernel layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct StatxTimestamp
    {
        internal long TvSec;
        internal uint TvNsec;
        internal int Reserved;
    }

    [SupportedOSPlatform("linux")]
    private static class NativeMethods
    {
        [DllImport("libc", SetLastError = true)]
        internal static extern int statx(
            int dirFd,
            [MarshalAs(UnmanagedType.LPUTF8Str)] string path,
            int flags,
            uint mask,
            out RawStatx statxBuffer);
    }

    /// <summary>
    /// Mirrors the kernel statx layout of 256 bytes, so every offset must match the kernel
    /// structure exactly, or fields read the wrong bytes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 256)]
    private struct RawStatx
    {
        [FieldOffset(0)]
        internal uint Mask;

        [FieldOffset(4)]
        internal uint BlockSize;

        [FieldOffset(8)]
        internal ulong Attributes;

        [FieldOffset(16)]
        internal uint HardLinkCount;

        [FieldOffset(20)]
        internal uint OwnerId;

        [FieldOffset(24)]
        internal uint GroupId;

        [FieldOffset(28)]
        internal ushort FileModeFlags;

        [FieldOffset(32)]
        internal ulong InodeNumber;

        [FieldOffset(40)]
        internal ulong Size;

        [FieldOffset(48)]
        internal ulong Blocks;

        [FieldOffset(56)]
        internal ulong AttributesMask;

        [FieldOffset(64)]
        internal StatxTimestamp AccessTimeRaw;

        [FieldOffset(80)]
        internal StatxTimestamp BirthTimeRaw;

        [FieldOffset(96)]
        internal StatxTimestamp StatusChangeTimeRaw;

        [FieldOffset(112)]
        internal StatxTimestamp ModificationTimeRaw;

        [FieldOffset(128)]
        internal uint RdevMajor;

        [FieldOffset(132)]
        internal uint RdevMinor;

        [FieldOffset(136)]
        internal uint DevMajor;

        [FieldOffset(140)]
        internal uint DevMinor;

        [FieldOffset(144)]
        internal ulong MountIdentifier;

        [FieldOffset(152)]
        internal uint DirectIoMemoryAlignment;

        [FieldOffset(156)]
        internal uint DirectIoOffsetAlignment;

        [FieldOffset(160)]
        internal ulong SubvolumeId;
    }

    public uint                Mask                  { get; private set; }
    public uint                BlockSize             { get; private set; }
    public UnixFileAttributes  Attributes            { get; private set; }
    public UnixFileAttributes  AttributesMask        { get; private set; }
    public uint                HardLinkCount         { get; private set; }
    public uint                OwnerId               { get; private set; }
    public uint                GroupId               { get; private set; }
    public UnixFileType        FileType              { get; private set; }
#if NETFRAMEWORK
    // net48 has no UnixFileMode: the polyfill's is internal to this assembly.
    internal UnixFileMode      Permissions           { get; private set; }
#else
    public UnixFileMode        Permissions           { get; private set; }
#endif
    public ulong               InodeNumber           { get; private set; }
    public ulong               Size                  { get; private set; }
    public ulong               Blocks                { get; private set; }
    public DateTimeOffset      AccessedUtc           { get; private set; }
    public DateTimeOffset?     CreatedUtc            { get; private set; }
    public DateTimeOffset      StatusChangedUtc      { get; private set; }
    public DateTimeOffset      ModifiedUtc           { get; private set; }
    public uint                DeviceMajor           { get; private set; }
    public uint                DeviceMinor           { get; private set; }
    public uint                ContainingDeviceMajor { get; private set; }
    public uint                ContainingDeviceMinor { get; private set; }
    public ulong?              MountId               { get; private set; }
    public uint?               DirectIoMemoryAlignment { get; private set; }
    public uint?               DirectIoOffsetAlignment { get; private set; }
    public ulong?              SubvolumeId           { get; private set; }

    public static UnixFileStatus? TryGet(
        string path,
        bool followSymbolicLinks,
        out int errorNumber)
    {
        // Stays at int.MinValue when no call was made, so callers can tell a skipped call from a
        // failed one (errno) or success (0).
        errorNumber = int.MinValue;
        // An empty path or a platform other than Linux yields null without calling into libc.
        if (string.IsNullOrEmpty(path) || !OsPlatformUtility.IsLinux())
        {
            return null;
        }

        try
        {
            // Forcing sync asks the kernel to refresh attributes from the backing store, which
            // matters for network file systems; without following, a symbolic link reports itself
            // rather than its target.
            int flags = AT_STATX_FORCE_SYNC | (followSymbolicLinks ? 0 : AT_SYMLINK_NOFOLLOW);
            // A path that is not absolute is resolved against the current working directory,
            // because the directory descriptor is AT_FDCWD.
            if (NativeMethods.statx(AT_FDCWD, path, flags, StatxRequestedMask, out RawStatx raw) != 0)
            {
                // Read right after the failing call, because SetLastError captures errno only for
                // that call.
                errorNumber = Marshal.GetLastPInvokeError();
                return null;
            }
            
            errorNumber = 0;
            return FromRawStatx(raw);
        }
        catch (EntryPointNotFoundException)
        {
            return null;
        }
        catch (DllNotFoundException)
        {
            return null;
        }
    }

    /// <summary>
    /// Follows symbolic links and drops the error number.
    /// </summary>
    public static UnixFileStatus? TryGet(string path)
    {
        int errorNumber;
        
        return UnixFileStatus.TryGet(path, true, out errorNumber);
    }

    /// <summary>
    /// Fields whose bit is absent from the returned mask become null; the always-present fields are
    /// copied as the kernel filled them.
    /// </summary>
    private static UnixFileStatus FromRawStatx(
        RawStatx raw)
    {
        var status = new UnixFileStatus
        {
            Mask = raw.Mask,
            BlockSize = raw.BlockSize,
            Attributes = (UnixFileAttributes)raw.Attributes,
            AttributesMask = (UnixFileAttributes)raw.AttributesMask,
            HardLinkCount = raw.HardLinkCount,
            OwnerId = raw.OwnerId,
            GroupId = raw.GroupId,
            FileType = (UnixFileType)(raw.FileModeFlags & FileTypeMask),
            Permissions = (UnixFileMode)(raw.FileModeFlags & FileModeMask),
            InodeNumber = raw.InodeNumber,
            Size = raw.Size,
            Blocks = raw.Blocks,
            AccessedUtc = ConvertStatxTime(raw.AccessTimeRaw),
            CreatedUtc = (raw.Mask & StatxBtime) != 0U
                ? ConvertStatxTime(raw.BirthTimeRaw)
                : null,
            StatusChangedUtc = ConvertStatxTime(raw.StatusChangeTimeRaw),
            ModifiedUtc = ConvertStatxTime(raw.ModificationTimeRaw),
            DeviceMajor = raw.RdevMajor,
            DeviceMinor = raw.RdevMinor,
            ContainingDeviceMajor = raw.DevMajor,
            ContainingDeviceMinor = raw.DevMinor,
            MountId = (raw.Mask & StatxMount) != 0U ? raw.MountIdentifier : null,
            DirectIoMemoryAlignment = (raw.Mask & StatxDioAlign) != 0U
                ? raw.DirectIoMemoryAlignment
                : null,
            DirectIoOffsetAlignment = (raw.Mask & StatxDioAlign) != 0U
                ? raw.DirectIoOffsetAlignment
                : null,
            SubvolumeId = (raw.Mask & StatxSubvol) != 0U ? raw.SubvolumeId : null
        };

        return status;
    }

    private static DateTimeOffset ConvertStatxTime(StatxTimestamp raw)
    {
        // The nanoseconds are truncated to 100 ns ticks, for example 123456789 ns gives 1234567
        // ticks.
        long ticksFromNanoseconds = raw.TvNsec / 100;
        DateTimeOffset timestamp;
        try
        {
            timestamp = DateTimeOffset.FromUnixTimeSeconds(raw.TvSec).AddTicks(ticksFromNanoseconds);
        }
        catch (ArgumentOutOfRangeException)
        {
            timestamp = raw.TvSec < 0 ? DateTimeOffset.MinValue : DateTimeOffset.MaxValue;
        }

        return timestamp;
    }

    /// <summary>
    /// Produces nine characters in the style of ls, for example mode 4755 gives "rwsr-xr-x".
    /// </summary>
    public string FormatPermissions()
    {
        var permissionBuffer = new System.Text.StringBuilder(9);

        AppendPermissionTriplet(permissionBuffer, UnixFileMode.UserRead, UnixFileMode.UserWrite, UnixFileMode.UserExecute, UnixFileMode.SetUser, 's');
        AppendPermissionTriplet(permissionBuffer, UnixFileMode.GroupRead, UnixFileMode.GroupWrite, UnixFileMode.GroupExecute, UnixFileMode.SetGroup, 's');
        AppendPermissionTriplet(permissionBuffer, UnixFileMode.OtherRead, UnixFileMode.OtherWrite, UnixFileMode.OtherExecute, UnixFileMode.StickyBit, 't');

        return permissionBuffer.ToString();
    }

    private void AppendPermissionTriplet(
        System.Text.StringBuilder permissionBuffer,
        UnixFileMode readFlag,
        UnixFileMode writeFlag,
        UnixFileMode executeFlag,
        UnixFileMode specialFlag,
        char specialCharacter)
    {
        permissionBuffer.Append((Permissions & readFlag) != 0 ? 'r' : '-');
        permissionBuffer.Append((Permissions & writeFlag) != 0 ? 'w' : '-');

        bool executable = (Permissions & executeFlag) != 0;
        // A special bit shows in lower case when execute is also set and in upper case without it,
        // for example setuid without user execute gives 'S'.
        if ((Permissions & specialFlag) != 0)
        {
            permissionBuffer.Append(executable ? specialCharacter : char.ToUpperInvariant(specialCharacter));
        }
        else
        {
            permissionBuffer.Append(executable ? 'x' : '-');
        }
    }

    /// <summary>
    /// Invariant culture keeps digits and the date pattern stable across locales; the trailing Z
    /// marks the modification time as UTC.
    /// </summary>
    public override string ToString()
    {
        return string.Format(
            System.Globalization.CultureInfo.InvariantCulture,
            "{0} {1} links={2} uid={3} gid={4} size={5} mtime={6:yyyy-MM-dd HH:mm:ss}Z inode={7} dev={8}:{9}",
            FileType,
            FormatPermissions(),
            HardLinkCount,
            OwnerId,
            GroupId,
            Size,
            ModifiedUtc,
            InodeNumber,
            ContainingDeviceMajor,
            ContainingDeviceMinor);
    }
}
