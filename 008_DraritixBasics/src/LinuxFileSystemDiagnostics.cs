using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Draritix.Basics;

/// <summary>
/// Describes the operating system identity and file system protections, which determine whether output can be
/// written, on Linux, which has reliable kernel APIs to determine ownership, permissions and mounts.
/// </summary>
public static class LinuxFileSystemDiagnostics
{
  // Errno 1: EPERM, Operation not permitted - as when changing metadata of a file owned by another user.
  // Errno 2: ENOENT, No such file or directory.
  // Errno 13: EACCES, Permission denied.
  // Errno 28: ENOSPC, No space left on device.
  // Errno 30: EROFS, Read-only file system.

  // AT_FDCWD: relative paths are relative to the current working directory.
  private const int AtFdcwd = -100;

  // statx mask: all basic stats the kernel can supply.
  private const uint StatxBasicStats = 0x000007ff;

  // Buffer size and field offsets of struct statx: the kernel requires 256 bytes and fixes the
  // layout, which has been stable since Linux 4.11. The mask alone signals what is filled in.
  private const int StatxStructSize = 256;
  /// <summary>
  /// Offsets into struct statx: uid and gid are 32-bit, mode is 16-bit, all read in host byte
  /// order.
  /// </summary>
  private const int OffsetUid = 20;
  private const int OffsetGid = 24;

  private const int OffsetMode = 28;

  /// <summary>
  /// Describes the identity of the current process, and owner, group, mode and mount of the given path and its
  /// folder. When this fails, a short explanation is returned instead.
  /// </summary>
  /// <param name="owner">The owner of the current thread.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="path">The original path being written. May be <c>null</c> or empty.</param>
  public static string Describe(GlobalState owner, ExecutionOptions executionOptions, string path)
  {
    // Every probe result is optional; sentences that are null or empty are left out by Append.
    try
    {
      var description = new StringBuilder(256);

      Append(description, DescribeProcessIdentity());

      if (!string.IsNullOrEmpty(path))
      {
        Append(description, DescribePath("File", path));

        // Gives null or empty for a bare file name or a root, in which case no folder sentence is
        // added.
        var folderPath = Path.GetDirectoryName(path);

        if (!string.IsNullOrEmpty(folderPath))
        {
          Append(description, DescribePath("Folder", folderPath));
        }

        // The mount is looked up for the file path itself, which need not exist; FindMount matches
        // by prefix only.
        Append(description, DescribeMount(path));
      }

      return description.ToString();
    }
    catch (Exception exception)
    {
      // Diagnostics must never mask the actual error which is being diagnosed.
      return $"Operating system identity could not be determined: {exception.GetType().Name}.";
    }
  }

  /// <summary>
  /// Describes the identity the operating system uses to assess access to the file system.
  /// </summary>
  public static string DescribeProcessIdentity()
  {
    if (!RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
    {
      return null;
    }

    var status = TryReadTextFile("/proc/self/status");

    if (status == null)
    {
      return null;
    }

    // Numeric ids are sufficient for access decisions: /etc/passwd and /etc/group are optional.
    var passwdLines = ReadLines("/etc/passwd");
    var groupLines = ReadLines("/etc/group");

    // Process credentials are always set by the kernel, so missing values indicate that /proc itself is unavailable.
    var realUserId = ParseId(GetProcStatusValue(status, "Uid"), 1);
    var realGroupId = ParseId(GetProcStatusValue(status, "Gid"), 1);

    var groups = new StringBuilder(64);

    foreach (var groupToken in (GetProcStatusValue(status, "Groups") ?? string.Empty).Split(
               new[] { ' ' },
               StringSplitOptions.RemoveEmptyEntries))
    {
      if (uint.TryParse(groupToken, out var groupId))
      {
        // Supplementary groups are joined with ", "; tokens that are not numbers are skipped.
        groups.Append(groups.Length == 0 ? string.Empty : ", ").Append(FormatName(groupId, ResolveName(groupLines, groupId, 2)));
      }
    }

    return $"Process runs as user {FormatName(realUserId, realUserId == null ? null : ResolveName(passwdLines, realUserId.Value, 2))}, group {FormatName(realGroupId, realGroupId == null ? null : ResolveName(groupLines, realGroupId.Value, 2))}, supplementary groups [{groups}]" +
           $", umask {GetProcStatusValue(status, "Umask") ?? "unknown"}.";
  }

  /// <summary>
  /// Describes owner, group and mode of the given path, or <c>null</c> if it cannot be examined.
  /// </summary>
  /// <param name="label">Label for what the path represents, e.g. "File".</param>
  /// <param name="path">The path to examine. Path formatting, resolution and normalization are done by the operating system.</param>
  public static string DescribePath(string label, string path)
  {
    if (!RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
    {
      return null;
    }

    var buffer = new byte[StatxStructSize];

    int result;

    try
    {
      // Flags 0 follow symbolic links, so the mode and owner are those of the link target.
      result = StatxNativeMethods.Statx(AtFdcwd, path, 0, StatxBasicStats, buffer);
    }
    catch (Exception exception) when (exception is EntryPointNotFoundException || exception is DllNotFoundException)
    {
      // Hardly any environment exists without statx(2) any more - the C library wrapper has been available since glibc 2.28.
      return $"{label} '{path}' ownership is unavailable: statx is not supported.";
    }

    if (result != 0)
    {
      // Statx sets errno on failure; with SetLastError the runtime keeps it, so this reports the
      // errno number.
      return $"{label} '{path}' cannot be examined: error {Marshal.GetLastWin32Error()}.";
    }

    var userId = BitConverter.ToUInt32(buffer, OffsetUid);
    var groupId = BitConverter.ToUInt32(buffer, OffsetGid);
    var mode = BitConverter.ToUInt16(buffer, OffsetMode);

    // The name files are reread on every call; a missing file only drops the names, leaving bare
    // ids.
    return $"{label} '{path}' has mode {FormatMode(mode)}, owner {FormatName(userId, ResolveName(ReadLines("/etc/passwd"), userId, 2))}, group {FormatName(groupId, ResolveName(ReadLines("/etc/group"), groupId, 2))}.";
  }

  /// <summary>
  /// Describes the mount holding the given path, or <c>null</c> if it cannot be examined.
  /// </summary>
  /// <param name="path">A path which exists and may be of a file which does not yet exist. Support files are in the folder of an output file.</param>
  public static string DescribeMount(string path)
  {
    if (!RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
    {
      return null;
    }

    var (mountPoint, readOnly) = FindMount(ReadLines("/proc/self/mountinfo"), Path.GetFullPath(path));

    if (mountPoint == null)
    {
      return null;
    }

    return $"The path is on mount '{mountPoint}', which is {(readOnly ? "read-only" : "read-write")}.";
  }

  /// <summary>
  /// Describes well-known POSIX error numbers. The runtime only offers a message for native system errors.
  /// </summary>
  public static string DescribeErrorNumber(int errorNumber)
  {
    switch (errorNumber)
    {
      case 1:
        return "EPERM: operation not permitted, as when changing metadata of a file owned by another user";
      case 2:
        return "ENOENT: no such file or directory";
      case 13:
        return "EACCES: permission denied";
      case 28:
        return "ENOSPC: no space left on device";
      case 30:
        return "EROFS: read-only file system";
    }

    return null;
  }

  /// <summary>
  /// Resolves the name of an id from the colon-separated lines of /etc/passwd or /etc/group.
  /// </summary>
  public static string ResolveName(IEnumerable<string> lines, uint id, int idFieldIndex)
  {
    var idText = id.ToString();

    foreach (var line in lines)
    {
      var fields = line.Split(':');

      // Lines starting with '#' or having an empty name are skipped; the first match wins for
      // duplicate ids.
      if (fields.Length > idFieldIndex && fields[idFieldIndex] == idText && fields[0].Length > 0 && fields[0][0] != '#')
      {
        return fields[0];
      }
    }

    return null;
  }

  /// <summary>
  /// The value of the given field in /proc/&lt;pid&gt;/status content, e.g. "Uid" yields "2000	2000	2000	2000".
  /// </summary>
  public static string GetProcStatusValue(string status, string field)
  {
    if (status == null)
    {
      return null;
    }

    var prefix = field + ":";

    // Lines are split on '\n' only, and Trim removes the tab after the colon and any trailing
    // '\r'.
    foreach (var line in status.Split('\n'))
    {
      if (line.StartsWith(prefix, StringComparison.Ordinal))
      {
        return line.Substring(prefix.Length).Trim();
      }
    }

    return null;
  }

  /// <summary>
  /// Parses the id on the given index of a structured whitespace separated list, e.g. the uid list of /proc/&lt;pid&gt;/status.
  /// </summary>
  public static uint? ParseId(string value, int index)
  {
    var tokens = (value ?? string.Empty).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

    // A missing or non-numeric token gives null rather than an exception.
    if (tokens.Length <= index || !uint.TryParse(tokens[index], out var id))
    {
      return null;
    }

    return id;
  }

  /// <summary>
  /// Finds the most specific mount point holding the given path in /proc/&lt;pid&gt;/mountinfo content.
  /// The path may refer to a file which does not yet exist, e.g. a support file in the folder of an output file.
  /// </summary>
  public static (string MountPoint, bool ReadOnly) FindMount(IEnumerable<string> mountInfoLines, string path)
  {
    string best = null;
    var readOnly = false;

    foreach (var line in mountInfoLines)
    {
      var fields = line.Split(' ');
      var separatorIndex = Array.IndexOf(fields, "-");

      // Format: mount id, parent id, major:minor, root, mount point, mount options [, optional fields] - filesystem type, source, super options.
      if (fields.Length >= 7 && separatorIndex >= 6 && fields.Length >= separatorIndex + 4)
      {
        var mountPoint = UnescapeMountInfo(fields[4]);

        // The trailing "/" in the prefix test keeps "/data" from matching "/database".
        if (mountPoint == "/" || path == mountPoint || path.StartsWith(mountPoint + "/", StringComparison.Ordinal))
        {
          // The longest matching mount point wins; at equal length the later line wins, as a later
          // mount hides an earlier one.
          if (best == null || mountPoint.Length >= best.Length)
          {
            best = mountPoint;
            // Read-only is taken from either the per-mount options or the superblock options.
            readOnly = IsFlag(fields[5], "ro") || IsFlag(fields[separatorIndex + 3], "ro");
          }
        }
      }
    }

    return (best, readOnly);
  }

  /// <summary>
  /// Converts a st_mode value into its permissions and symbolic form, e.g. a regular file with permissions 0755 gives 0755 (-rwxr-xr-x).
  /// </summary>
  public static string FormatMode(uint mode)
  {
    // Types other than directory, link and regular file show as '?'.
    var fileTypeText =
      (mode & (uint)UnixFileType.TypeMask) switch
      {
        (uint)UnixFileType.Directory => 'd',
        (uint)UnixFileType.SymbolicLink => 'l',
        (uint)UnixFileType.RegularFile => '-',
        _ => '?',
      };

    var permissions = new StringBuilder(10);

    permissions.Append(fileTypeText);
    const string permissionCharacters = "rwxrwxrwx";

    for (var bit = 0; bit < 9; bit++)
    {
      // Bit 8 is owner read down to bit 0 for others execute, e.g. 0755 gives rwxr-xr-x.
      permissions.Append((mode & (1 << (8 - bit))) != 0 ? permissionCharacters[bit] : '-');
    }

    // Masking with 0x0fff keeps setuid, setgid and sticky bits in the octal text, e.g. 04755,
    // while the symbolic form shows only the nine permission bits.
    return $"{Convert.ToString(mode & 0x0fff, 8).PadLeft(4, '0')} ({permissions})";
  }

  private static string FormatName(uint? id, string name)
  {
    if (id == null)
    {
      return "unknown";
    }

    return name == null ? id.Value.ToString() : $"{id.Value} ({name})";
  }

  private static bool IsFlag(string commaSeparatedFlags, string flagToLookFor)
  {
    foreach (var flag in commaSeparatedFlags.Split(','))
    {
      if (flag == flagToLookFor)
      {
        return true;
      }
    }

    return false;
  }

  private static string UnescapeMountInfo(string value)
  {
    // The kernel escapes whitespace and backslash in mount point and source paths: space as \040, tab as \011,
    // newline as \012 and backslash as \134. Only these are escaped, so no other sequences can occur.
    return value.Replace(@"\040", " ").Replace(@"\011", "\t").Replace(@"\012", "\n").Replace(@"\134", @"\");
  }

  private static void Append(StringBuilder description, string sentence)
  {
    if (!string.IsNullOrEmpty(sentence))
    {
      description.Append(description.Length == 0 ? string.Empty : " ").Append(sentence);
    }
  }

  private static string TryReadTextFile(string path)
  {
    try
    {
      return File.ReadAllText(path);
    }
    catch (Exception)
    {
      return null;
    }
  }

  private static string[] ReadLines(string path)
  {
    // Empty lines are dropped, and an unreadable file gives an empty array.
    return (TryReadTextFile(path) ?? string.Empty).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
  }

  /// <summary>
  /// statx(2): retrieve file status. Binding the wrapper directly, instead of via /usr/bin/stat or by calling the
  /// system call with a syscall number, prevents both spawning processes and hardcoding per-architecture magic numbers.
  /// </summary>
  private static class StatxNativeMethods
  {
    [DllImport("libc", EntryPoint = "statx", SetLastError = true)]
    internal static extern int Statx(int dirFd, [MarshalAs(UnmanagedType.LPUTF8Str)] string pathName, int flags, uint mask, [Out] byte[] statxBuf);
  }
}
