using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
/// Accounts for which a TOTP secret is stored and needed for 2-factor authentication (2FA).
/// </summary>
public class SerializableTotpAccounts
{
    /// <summary>
    /// The list of TOTP-enabled accounts.
    /// </summary>
    public List<SerializableTotpAccount> Accounts { get; set; } = new List<SerializableTotpAccount>();
}
