/*
 * Holds one customer e-mail mailbox record as plain settable properties with no behaviour; records
 * are gathered per customer in the Guid-keyed Mailboxes dictionary of
 * ExactOnlineCustomerMailboxes.
 */
using System;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Customer e-mail address.
/// </summary>
public class ExactOnlineCustomerMailbox
{
  public Guid Id { get; set; }
  public Guid? Account { get; set; }
  public string AccountName { get; set; }
  public DateTime Created { get; set; }
  public Guid? Creator { get; set; }
  public string CreatorFullName { get; set; }
  public string Description { get; set; }
  public int? ForDivision { get; set; }
  public string ForDivisionDescription { get; set; }
  public string Mailbox { get; set; }
  public DateTime Modified { get; set; }
  public Guid Modifier { get; set; }
  public string ModifierFullName { get; set; }
  public bool Publish { get; set; }
  public int Type { get; set; }
  /// <summary>
  /// ValidFrom and ValidTo are nullable, so a missing bound stays null rather than becoming
  /// DateTime.MinValue.
  /// </summary>
  public DateTime? ValidFrom { get; set; }
  public DateTime? ValidTo { get; set; }
}
