namespace Draritix.Data;

/// <summary>
/// The party contract of a licence contract code in the customer service database, as far as the
/// licence checks need it. The member names follow the columns of the party contracts table.
/// </summary>
public class CsPartyContractData
{
    /// <summary>
    /// Identifier of the party contract; null when no contract has the licence contract code.
    /// </summary>
    public decimal? pct_id { get; set; }

    /// <summary>
    /// Whether the end of the active period moves forward when the contract is used.
    /// </summary>
    public bool forward_active_end_on_use_flag { get; set; }

    /// <summary>
    /// Number of days the end of the active period moves forward on use; null when not set.
    /// </summary>
    public decimal? forward_active_days_on_use { get; set; }

    /// <summary>
    /// Whether the contract is activated on its first use.
    /// </summary>
    public bool activate_on_use_flag { get; set; }
}
