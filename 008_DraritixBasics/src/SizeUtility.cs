using System.Collections;
using System.Net;

namespace Draritix.Basics;

/// <summary>
/// Estimates of the memory taken by values, for cache and message size limits. Estimates follow
/// the layout of a 64-bit process: an object header of two words, padded to whole words.
/// </summary>
public static class SizeUtility
{
    /// <summary>
    /// Size of a word, and so of a reference, in bytes.
    /// </summary>
    public static readonly int SIZE_WORD = IntPtr.Size;

    /// <summary>
    /// Size of the header of an object: its type and its synchronization word.
    /// </summary>
    private static readonly int SIZE_OBJECT_HEADER = 2 * SIZE_WORD;

    /// <summary>
    /// Estimated number of bytes a value takes; 0 for null. Strings, byte arrays, collections and
    /// dictionaries are counted with their contents.
    /// </summary>
    public static long GetEstimateSizeBytes(GlobalState owner, ExecutionOptions executionOptions, object? value)
    {
        return value switch
        {
            null => 0,
            string text => Pad(SIZE_OBJECT_HEADER + sizeof(int) + 2L * (text.Length + 1)),
            byte[] bytes => Pad(SIZE_OBJECT_HEADER + SIZE_WORD + (long)bytes.Length),
            bool or byte or sbyte => 1,
            char or short or ushort => 2,
            int or uint or float => 4,
            long or ulong or double or DateTime or TimeSpan or IntPtr => 8,
            decimal or Guid or DateTimeOffset => 16,
            Enum => 4,
            IPAddress => Pad(SIZE_OBJECT_HEADER + SIZE_WORD + 16 + 8),
            IDictionary dictionary => GetEstimateSizeBytesOfDictionary(owner, executionOptions, dictionary),
            IEnumerable collection => GetEstimateSizeBytesOfCollection(owner, executionOptions, collection),
            _ => SIZE_OBJECT_HEADER + SIZE_WORD
        };
    }

    private static long GetEstimateSizeBytesOfDictionary(GlobalState owner, ExecutionOptions executionOptions, IDictionary dictionary)
    {
        // Each entry holds a hash code, a link to the next entry, the key and the value.
        long result = SIZE_OBJECT_HEADER + 4L * SIZE_WORD;

        foreach (DictionaryEntry entry in dictionary)
        {
            result += 2 * SIZE_WORD + GetEstimateSizeBytes(owner, executionOptions, entry.Key) + GetEstimateSizeBytes(owner, executionOptions, entry.Value);
        }

        return result;
    }

    private static long GetEstimateSizeBytesOfCollection(GlobalState owner, ExecutionOptions executionOptions, IEnumerable collection)
    {
        long result = SIZE_OBJECT_HEADER + 2L * SIZE_WORD;

        foreach (object? element in collection)
        {
            result += SIZE_WORD + GetEstimateSizeBytes(owner, executionOptions, element);
        }

        return result;
    }

    /// <summary>
    /// Rounds a size up to whole words.
    /// </summary>
    private static long Pad(long size)
    {
        return (size + SIZE_WORD - 1) / SIZE_WORD * SIZE_WORD;
    }
}
