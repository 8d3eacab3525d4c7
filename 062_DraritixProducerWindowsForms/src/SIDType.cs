/*
 * Kinds of security identifier, numbered from 1. A default value of 0 therefore matches no member.
 */
namespace Draritix.Producer.Windows.Forms
{
  public enum SIDType
  {
    User = 1,
    Group = 2,
    Domain = 3,
    Alias = 4,
    WellKnownGroup = 5,
    DeletedAccount = 6,
    Invalid = 7,
    Unknown = 8,
    Computer = 9,
    Label = 10,
    LogonSession = 11
  }
}
