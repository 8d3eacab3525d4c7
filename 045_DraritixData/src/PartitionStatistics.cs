/*
 * Holds a partition's user counts, rate-limit information and further statistics, and presents
 * them as one sequence of PartitionStatistic items. The two user counts are kept as nullable
 * numbers and only turn into standard statistics, with codes "std-users-defined" and
 * "std-users-active", while enumerating. Each enumeration creates those two items anew, with a
 * fresh CreatedUtc, so changes made to them are not kept. Count follows the same rules as the
 * enumerator. The constructor substitutes an empty RateLimitInfo and an empty dictionary for null
 * arguments.
 */
using System.Collections;
using Draritix.Basics;

namespace Draritix.Data;

public class PartitionStatistics : IEnumerable
{
    public PartitionStatistics(
        GlobalState                         owner,
        ExecutionOptions                    executionOptions,
        int?                                numberOfDefinedUsers,
        int?                                numberOfActiveUsers,
        RateLimitInfo?                      rateLimitInfo,
        Dictionary<string, PartitionStatistic>?     nonStandardizedStatistics
        )
    {
        NumberOfDefinedUsers          = numberOfDefinedUsers;
        NumberOfActiveUsers           = numberOfActiveUsers;

        // A null argument gets a new RateLimitInfo built from the same owner and options, so
        // RateLimitInfo is not null after construction.
        if (rateLimitInfo == null)
        {
            RateLimitInfo = new RateLimitInfo(owner, executionOptions);
        }
        else
        {
            RateLimitInfo = rateLimitInfo;
        }

        // The dictionary passed in is stored as is, not copied, so later changes through either
        // reference are seen by both.
        if (nonStandardizedStatistics == null)
        {
            NonStandardizedStatistics = new Dictionary<string, PartitionStatistic>();
        }
        else
        {
            NonStandardizedStatistics = nonStandardizedStatistics;
        }
    }

    /// <summary>
    /// SaaS rate limit information.
    /// </summary>
    public RateLimitInfo RateLimitInfo { get; set; }

    /// <summary>
    /// The number of defined users in the SaaS system.
    /// </summary>
    public int? NumberOfDefinedUsers { get; set; }

    /// <summary>
    /// The number of defined users in the SaaS system with 'Active' value different from 'Inactive'.
    /// </summary>
    public int? NumberOfActiveUsers { get; set; }

    /// <summary>
    /// Non-standardized partition statistics.
    /// </summary>
    public Dictionary<string, PartitionStatistic> NonStandardizedStatistics { get; set; }

    // Iterate items.
    public IEnumerator<PartitionStatistic> GetEnumerator()
    {
        // Standard items are yielded first, defined users before active users, then the
        // non-standardized ones in dictionary order.
        if (NumberOfDefinedUsers != null)
        {
            yield return new PartitionStatistic(
                "std-users-defined",
                "Number of defined users.",
                NumberOfDefinedUsers,
                true,
                true,
                true
            );
        }

        if (NumberOfActiveUsers != null)
        {
            yield return new PartitionStatistic(
                "std-users-active",
                "Number of defined and active users.",
                NumberOfActiveUsers,
                true,
                true,
                true
            );
        }

        foreach (var nonStandardizedStatistic in NonStandardizedStatistics.Values)
        {
            yield return nonStandardizedStatistic;
        }
    }

    /// <summary>
    /// The non-generic interface method hands back the typed enumerator, so both paths yield the
    /// same items.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Creates a deep copy.
    /// </summary>
    /// <param name="owner">Draritix Basics context.</param>
    /// <param name="executionOptions">Draritix Basics options for this execution.</param>
    public PartitionStatistics Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Null is passed for the dictionary so the constructor creates a fresh empty one, which
        // the loop below then fills with cloned statistics under the same keys.
        var result =
            new PartitionStatistics(
                owner,
                executionOptions,
                NumberOfDefinedUsers,
                NumberOfActiveUsers,
                RateLimitInfo.Clone(owner, executionOptions),
                null
            );

        if (NonStandardizedStatistics != null)
        {
            foreach (var nonStandardizedStatistic in NonStandardizedStatistics)
            {
                result.NonStandardizedStatistics.AddSafe(owner, executionOptions, nonStandardizedStatistic.Key, nonStandardizedStatistic.Value.Clone(owner, executionOptions));
            }
        }

        return result;
    }

    /// <summary>
    /// Must match the number of items GetEnumerator yields: defined users 10, active users null and
    /// three non-standardized entries give 1 + 0 + 3 = 4.
    /// </summary>
    public int Count
    {
        get
        {
            var result = 0;

            if (NumberOfDefinedUsers != null)
            {
                result++;
            }

            if (NumberOfActiveUsers != null)
            {
                result++;
            }

            result += NonStandardizedStatistics.Count;

            return result;
        }
    }
}
