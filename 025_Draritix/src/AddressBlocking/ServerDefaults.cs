namespace AddressBlocking;

using System;
using Draritix.Basics;

#pragma warning disable 8618

/// <summary>
/// Fixed values that the server reports as its own identity, paths and settings.
/// </summary>
internal class ServerDefaults
{
  #region Public and Private Fields

  /// <summary>
  ///   For future extensions in line with SQL Server numbering.
  /// </summary>
  public const int ProtocolVersionMajor = 5;

  /// <summary>
  ///   Name of product - was previously Draritix Server which might still be used elsewhere.
  /// </summary>
  public const string ServerName = "Draritix UniversalSQL Server";

  public const string LogDirectory = @"I:\draritix\rdsdbdata\Log";

  public const string DataDirectory = @"I:\draritix\rdsdbdata\DATA";

  public const string PathSeparator = @"\";

  public const string PrimaryFileGroup = @"PRIMARY";

  public const bool EncryptionEnabled = true;

  public const bool MultiSubnetFailover = false;

  public const bool MarsEnabled = false;

  public const bool TrustServerCertificate = false;

  public const bool UserInstanceEnabled = false;

  public const bool AutoStartEnabled = true;

  public const bool LegacyMode = false;

  public const bool ReadOnlyMode = false;

  public const bool StrictMode = false;

  public const bool VerboseLogging = true;

  public const bool IsolatedSession = true;

  public const bool ShareMemory = true;

  public const byte ProtocolFlags = 38;

  public const int BuildVersion = 251662630;

  public const string RuntimeVersion = "v4.0.30319";

  public const string NetworkProtocol = @"TCP";

  public const string DefaultDatabase = @"master";

  public const string DefaultSchema = @"dbo";

  public const string SystemSchema = @"sys";

  public const string InformationSchema = @"INFORMATION_SCHEMA";

  public const string AdminLogin = @"rdsa";

  public static readonly ServerVersion DefaultInstance = ServerVersion.Server2022;

  public static readonly HostEnvironment DefaultMode = HostEnvironment.Windows2016;

  /// <summary>
  /// The directory name includes DefaultInstance.MajorVersion. For example, a major version of 16
  /// gives "...\MSSQL16.MSSQLSERVER\MSSQL".
  /// </summary>
  public static readonly string InstallPath = @"C:\Program Files\Microsoft SQL Server\MSSQL" + DefaultInstance.MajorVersion + @".MSSQLSERVER\MSSQL";

  /// <summary>
  /// Aantal processors.
  /// </summary>
  public static int ProcessorCount
  {
    get
    {
      // Read from the environment on every access; the value is not cached.
      return Environment.ProcessorCount;
    }
  }

  /// <summary>
  /// Mem i mb.
  /// </summary>
  public static int PhysicalMemoryMegabytes( GlobalState owner,  ExecutionOptions executionOptions)
  {
    // A null byte count from the helper becomes the fixed default in ToMegabytesOrDefault.
    return ToMegabytesOrDefault( BaseSystemHelper.GetPhysicalMemoryInBytes( owner,  executionOptions));
  }

  /// <summary>
  /// ADO Mem I MB.
  /// </summary>
  internal static int ToMegabytesOrDefault( ulong? u)
  {
    if ( ( u== null))
    {
      // Null means the size is unknown, and the fixed value 2011 is reported instead.
      return 2011; // Doesn't matter, but we can't provide it because it cannot be provided by Windows Azure.
    }

    // Integer division rounds down, and the result is capped at int.MaxValue. For example,
    // 8589934592 bytes gives 8192; below 1 MiB gives 0.
    return ( int)Math.Min( u.Value / 1024L / 1024L, ( long)int.MaxValue);
  }

  public static string EnsureAtPrefix( string u)
  {
    // "x" becomes "@x" and "@x" stays unchanged. A null argument throws on StartsWith.
    return u.StartsWith( '@')? u: '@' + u;
  }

  #endregion
}
