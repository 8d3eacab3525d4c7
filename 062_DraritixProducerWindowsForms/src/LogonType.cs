/*
 * Logon kinds with fixed numeric codes that follow the Windows logon type numbering. No member has
 * the value 1, so casting 1 gives a value with no name.
 */
namespace Draritix.Producer.Windows.Forms
{
  public enum LogonType
  {
    System = 0,
    Interactive = 2,
    Network = 3,
    Batch = 4,
    Service = 5,
    Proxy = 6,
    Unlock = 7,
    NetworkCleartext = 8,
    NewCredentials = 9,
    RemoteInteractive = 10,
    CachedInteractive = 11,
    CachedRemoteInteractive = 12,
    CachedUnlock = 13
  }
}
