/*
 * Access rights as ordered values from 0 to 2, so a higher number grants more.
 */
namespace Draritix.Producer.Windows.Forms
{
  public enum PrivilegeLevel
  {
    NoRights = 0,
    Read = 1,
    ReadWrite = 2
  }
}
