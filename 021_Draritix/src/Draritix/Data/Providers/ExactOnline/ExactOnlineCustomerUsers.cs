using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Customer users login.
/// </summary>
public class ExactOnlineCustomerUsers
{
  /** <summary>Manual identification of customer.</summary> */
  public Guid CustomerId { get; set; }

  /** <summary>Users login for specific customer.</summary> */
  public Dictionary<Guid, ExactOnlineCustomerUser> Users { get; set; } = new Dictionary<Guid, ExactOnlineCustomerUser>();
}
