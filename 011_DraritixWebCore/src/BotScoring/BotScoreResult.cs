using System.Text;

namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// The verdict on one address' recent requests: the score and the reasons behind it.
/// </summary>
/// <param name="Score">The score; thresholded elsewhere to decide what to do about it.</param>
/// <param name="Reasons">Bits over <see cref="BotScoringReasons.All"/>, each a named
/// finding.</param>
public readonly record struct BotScoreResult(int Score, ulong Reasons)
{
    /// <summary>
    /// Whether a finding by <paramref name="reason"/> is behind this score.
    /// </summary>
    public bool Has(string reason)
    {
        // Assumes BitOf gives zero for a name it does not know, which makes Has false.
        return (Reasons & BotScoringReasons.BitOf(reason)) > 0;
    }

    /// <summary>
    /// The findings behind it, comma separated, in the fixed order of
    /// <see cref="BotScoringReasons.All"/>; "-" when there are none.
    /// </summary>
    public string ReasonsText()
    {
        if (Reasons == 0)
        {
            return "-";
        }

        StringBuilder result = new StringBuilder(64);

        // Only the first All.Length bits are named; a set bit beyond them is left out of the text.
        for (int i = 0; i < BotScoringReasons.All.Length; i++)
        {
            if ((Reasons & (1UL << i)) != 0)
            {
                if (result.Length > 0)
                {
                    result.Append(',');
                }

                result.Append(BotScoringReasons.All[i]);
            }
        }

        return result.ToString();
    }
}
