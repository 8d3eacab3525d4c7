using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Customer e-mail addresses not linked to specific user.
/// </summary>
public class ExactOnlineCustomerMailboxes
{
  /** <summary>Manual identification of customer.</summary> */
  public Guid CustomerId { get; set; }
  /** <summary>E-mail addresses for specific customer.</summary> */
  public Dictionary<Guid, ExactOnlineCustomerMailbox> Mailboxes { get; set; } = new Dictionary<Guid, ExactOnlineCustomerMailbox>();
}
