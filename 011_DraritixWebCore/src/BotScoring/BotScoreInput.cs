namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// The inputs of the bot score of one request: its signals, the autonomous system, the
/// crawler it claims to be, the rate windows of the address and of its network
/// neighbourhood, and the fingerprint counts.
/// </summary>
/// <param name="Ip10">The address' recent volume.</param>
/// <param name="Ip60">The address' volume over the longer window.</param>
/// <param name="Cluster10">The recent volume of all addresses of the same network
/// neighbourhood.</param>
/// <param name="ClusterBaseline">Usual requests per address in the cluster window.</param>
public readonly record struct BotScoreInput(
    RequestSignals Signals,
    AsnInfo Asn,
    string Crawler,
    WindowSnapshot Ip10,
    WindowSnapshot Ip60,
    WindowSnapshot Cluster10,
    double ClusterBaseline,
    int FingerprintCount,
    int FamilyCount,
    bool IsWarmedUp)
{
}
