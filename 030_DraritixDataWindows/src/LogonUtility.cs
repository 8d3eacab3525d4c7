namespace Draritix.Data.Windows
{
  /// <summary>
  ///  Enumeration of the differents logon types available.
  ///  See: 
  ///  http://msdn.microsoft.com/library/default.asp?url=/library/en-us/secauthn/security/logonuser.asp
  /// 
  ///  NOTE: Windows NT/2000 only.  Not supported on Windows 95/98
  /// 
  /// </summary>
  public enum LogonType
  {
    /// <summary> 
    /// This logon type is intended for users who will be
    /// interactively using the computer, such as a user
    /// being logged on by a terminal server, remote shell,
    /// or similar process.
    ///
    /// This logon type has the additional expense of 
    /// caching logon information for disconnected 
    /// operations; therefore, it is inappropriate for 
    /// some client/server applications, such as
    /// a mail server.
    /// </summary>
    LOGON32_LOGON_INTERACTIVE = 2,

    /// <summary>
    /// This logon type is intended for high performance
    /// servers to authenticate plaintext passwords.
    /// 
    /// The LogonUser function does not cache credentials
    /// for this logon type.
    /// </summary>
    LOGON32_LOGON_NETWORK = 3,

    /// <summary>
    ///  This logon type is intended for batch servers,
    ///  where processes may be executing on behalf of a user
    ///  without their direct intervention. This type is
    ///  also for higher performance servers that process
    ///  many plaintext authentication attempts at a time,
    ///  such as mail or web servers.
    ///  
    ///  The LogonUser function does not cache credentials
    ///  for this logon type.
    /// </summary>
    LOGON32_LOGON_BATCH = 4,

    /// <summary>
    /// Indicates a service-type logon. The account provided
    /// must have the service privilege enabled.
    /// </summary>
    LOGON32_LOGON_SERVICE = 5,

    /// <summary>
    /// This logon type is for GINA DLLs that log on users who
    /// will be interactively using the computer. 
    /// This logon type can generate a unique audit record
    /// that shows when the workstation was unlocked. 
    /// </summary>
    LOGON32_LOGON_UNLOCK = 7,

    /// <summary>
    /// This logon type preserves the name and password in
    /// the authentication package, which allows the server 
    /// to make connections to other network servers while
    /// impersonating the client. A server can accept plaintext
    /// credentials from a client, call LogonUser,
    /// verify that the user can access the system across the 
    /// network, and still communicate with other servers.
    /// 
    /// NOTE: Windows NT:  This value is not supported. 
    /// </summary>
    LOGON32_LOGON_NETWORK_CLEARTEXT = 8,

    /// <summary>
    /// This logon type allows the caller to clone its
    /// current token and specify new credentials for
    /// outbound connections. The new logon session
    /// has the same local identifier but uses different
    /// credentials for other network connections.
    /// 
    /// NOTE: This logon type is supported only by 
    /// the LOGON32_PROVIDER_WINNT50 logon provider.
    /// 
    /// NOTE: Windows NT:  This value is not supported.
    /// </summary>
    LOGON32_LOGON_NEW_CREDENTIALS = 9,
  }

  /// <summary>
  ///  Enumeration for the logon providers available on Windows.
  /// 
  ///  NOTE: Windows NT/2000 only.  Not supported on Windows 9x/ME.
  /// 
  /// </summary>
  public enum LogonProvider
  {
    /// <summary>
    /// Use the standard logon provider for the system.
    /// The default security provider is negotiate, unless you
    /// pass NULL for the domain name and the user name is not in
    /// UPN format. In this case, the default provider is NTLM.
    /// 
    /// NOTE: Windows 2000/NT:   The default security provider is NTLM.
    ///
    /// </summary>
    LOGON32_PROVIDER_DEFAULT = 0,

    /// <summary>
    /// Use this provider under certain circumstances such as
    /// a computer that is starting and Winlogon requires a dial-up
    /// connection to a server, but no network loopback interface is
    /// yet configured to connect to the domain controller (because the network
    /// adapter's drivers may not be loaded yet). The MSV1_0 logon provider
    /// supports .PVK files for certificate storage.
    /// </summary>
    LOGON32_PROVIDER_WINNT35 = 1,
    /// <summary>
    /// Windows NT 4 with SP3 logon provider.
    /// Use NTLM as the security provider.
    /// </summary>
    LOGON32_PROVIDER_WINNT40 = 2,
    /// <summary>
    /// Windows 2000 logon provider. 
    /// Default to negotiate for the security provider. To override,
    /// in the registry at HKLM\System\CurrentControlSet\Control\Lsa
    /// add a value under the Lsa key called Negotiator with the value you
    /// want to set the default to.
    /// </summary>
    LOGON32_PROVIDER_WINNT50 = 3,
  }

  /// <summary>
  /// Enumeration for the New Security API's, ImpersonateLoggedOnUser.
  /// A server process uses the ImpersonateLoggedOnUser function to
  /// impersonate a client after a successful logon, which returns
  /// a token handle. The server can impersonate only when it has
  /// the necessary right - SE_IMPERSONATE_NAME (Impersonate a client
  /// after authentication).
  /// </summary>
  public enum ImpersonationLevel
  {
    /// <summary>
    ///  The server process cannot obtain identification
    ///  information about the client, and it cannot
    ///  impersonate the client. 
    /// </summary>
    SecurityAnonymous = 0,

    /// <summary>
    ///  The server process can obtain information about the
    ///  client, such as security identifiers and privileges, 
    ///  but it cannot impersonate the client.
    /// </summary>
    SecurityIdentification = 1,

    /// <summary>
    ///  The server process can impersonate the client's
    ///  security context on its local system.
    /// </summary>
    SecurityImpersonation = 2,

    /// <summary>
    ///  The server process can impersonate the client's
    ///  security context on remote systems.
    /// </summary>
    SecurityDelegation = 3,
  }
}
