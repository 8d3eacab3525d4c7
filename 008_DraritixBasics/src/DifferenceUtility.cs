namespace Draritix.Basics;

/// <summary>
/// Differences between texts, character by character.
/// </summary>
public static class DifferenceUtility
{
    /// <summary>
    /// Above this number of compared character pairs, the differing middle parts of two texts are
    /// taken as one block instead of being compared character by character.
    /// </summary>
    private const long MaximumComparedPairs = 4_000_000;

    /// <summary>
    /// The edit blocks that change <paramref name="left"/> into <paramref name="right"/>; a null
    /// text counts as empty.
    /// </summary>
    /// <param name="calculateLevenshteinDistance">Whether to fill in the Levenshtein distance,
    /// taken as the sum over the blocks of the larger of their deleted and inserted counts.</param>
    public static DifferenceResult Difference(this string left, GlobalState owner, ExecutionOptions executionOptions, string right, bool calculateLevenshteinDistance = false)
    {
        left  ??= string.Empty;
        right ??= string.Empty;

        DifferenceResult result = new DifferenceResult
                                  {
                                      LeftLength  = left.Length,
                                      RightLength = right.Length
                                  };

        // The common start and end are no part of any edit.
        int prefix = 0;
        while (prefix < left.Length && prefix < right.Length && left[prefix] == right[prefix])
        {
            prefix++;
        }

        int suffix = 0;
        while (suffix < left.Length - prefix && suffix < right.Length - prefix && left[left.Length - 1 - suffix] == right[right.Length - 1 - suffix])
        {
            suffix++;
        }

        int leftCount  = left.Length - prefix - suffix;
        int rightCount = right.Length - prefix - suffix;

        if ((long)leftCount * rightCount > MaximumComparedPairs)
        {
            AddBlock(result, left, prefix, leftCount, right, prefix, rightCount);
        }
        else if (leftCount > 0 || rightCount > 0)
        {
            AddBlocksOfLongestCommonSubsequence(result, left, right, prefix, leftCount, rightCount);
        }

        if (calculateLevenshteinDistance)
        {
            result.LevenshteinDistance = result.edits.Sum(edit => Math.Max(edit.deleteCount, edit.insertCount));
        }

        return result;
    }

    /// <summary>
    /// Compares the middle parts through the table of longest common subsequences of their ends
    /// and adds a block for each run of characters that is not common.
    /// </summary>
    private static void AddBlocksOfLongestCommonSubsequence(DifferenceResult result, string left, string right, int start, int leftCount, int rightCount)
    {
        // lengths[i, j] is the length of the longest common subsequence of the left part from i
        // and the right part from j.
        int[,] lengths = new int[leftCount + 1, rightCount + 1];

        for (int i = leftCount - 1; i >= 0; i--)
        {
            for (int j = rightCount - 1; j >= 0; j--)
            {
                lengths[i, j] = left[start + i] == right[start + j]
                    ? lengths[i + 1, j + 1] + 1
                    : Math.Max(lengths[i + 1, j], lengths[i, j + 1]);
            }
        }

        int leftIndex = 0;
        int rightIndex = 0;
        int blockLeft = 0;
        int blockRight = 0;

        while (leftIndex < leftCount || rightIndex < rightCount)
        {
            if (leftIndex < leftCount && rightIndex < rightCount && left[start + leftIndex] == right[start + rightIndex])
            {
                AddBlock(result, left, start + blockLeft, leftIndex - blockLeft, right, start + blockRight, rightIndex - blockRight);
                leftIndex++;
                rightIndex++;
                blockLeft = leftIndex;
                blockRight = rightIndex;
            }
            else if (rightIndex >= rightCount || (leftIndex < leftCount && lengths[leftIndex + 1, rightIndex] >= lengths[leftIndex, rightIndex + 1]))
            {
                leftIndex++;
            }
            else
            {
                rightIndex++;
            }
        }

        AddBlock(result, left, start + blockLeft, leftIndex - blockLeft, right, start + blockRight, rightIndex - blockRight);
    }

    private static void AddBlock(DifferenceResult result, string left, int beginLeft, int deleteCount, string right, int beginRight, int insertCount)
    {
        if (deleteCount == 0 && insertCount == 0)
        {
            return;
        }

        result.edits.Add(new EditBlock(beginLeft, deleteCount, left.Substring(beginLeft, deleteCount), beginRight, insertCount, right.Substring(beginRight, insertCount)));
        result.DeleteCharCount += deleteCount;
        result.InsertCharCount += insertCount;
    }
}
