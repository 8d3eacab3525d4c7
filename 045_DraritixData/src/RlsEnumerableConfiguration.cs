#nullable enable

namespace Draritix.Data;

/// <summary>
/// Configuration for RLS.
/// </summary>
public class RlsEnumerableConfiguration
{
  /// <summary>
  /// Aquire the ACL column index in the table.
  /// </summary>
  public int AclColumnIndex { get; set; }
  
  /// <summary>
  /// Aquire the ACL roles for which data may be accessed. A row without the ACL label is not accessible.
  /// </summary>
  public Basics.RlsAclRoleEnumerable AclRoles { get; set; }
}
