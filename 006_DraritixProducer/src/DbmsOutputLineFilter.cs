using System;
using System.Collections.Generic;

namespace Draritix.Producer;

/// <summary>
/// The subset of DBMS output lines containing a search text.
///
/// 'Scan' processes the committed lines of 'DbmsOutputLineStore' in chunks within a time budget,
/// collecting the indexes of the matching lines and their maximum length, while a live job keeps
/// appending lines. Stale once that store was cleared.
/// </summary>

public sealed class DbmsOutputLineFilter: IDbmsOutputLines
{
    private readonly DbmsOutputLineStore _store;
    /// <summary>
    /// The store's generation when this filter was built; a later Clear makes the filter stale.
    /// </summary>
    private readonly int _storeGeneration;

    private readonly List<int> _lineIndexes = new List<int>();
    private int _scannedLineCount;
    private int _maximumLineLength;

    private const int ScanChunkSize = 2048;
    
    public DbmsOutputLineFilter(DbmsOutputLineStore store, string text)
    {
        _store           = store;
        _storeGeneration = store.Generation;
        
        Text = text;
    }

    public string Text { get; }
    
    public bool IsComplete
    {
        get
        {
            // This compares against the live count, so new committed lines make an already
            // complete filter incomplete again.
            return _scannedLineCount >= _store.CommittedCount;
        }
    }
    
    public bool IsStale
    {
        get
        {
            return _store.Generation != _storeGeneration;
        }
    }

    public int Count
    {
        get
        {
            return _lineIndexes.Count;
        }
    }
    
    /// <summary>Grows with every match found.</summary>
    
    public long Version
    {
        get
        {
            // Since matches are only ever added, their count works as a version that grows.
            return _lineIndexes.Count;
        }
    }
    
    public int Generation
    {
        get
        {
            return _storeGeneration;
        }
    }
    
    public int MaximumLineLength
    {
        get
        {
            return _maximumLineLength;
        }
    }
    
    public void CatchUp(int budgetMs)
    {
        Scan(budgetMs);
    }
    
    /// <summary>
    /// Keeps scanning until the budget runs out.
    /// </summary>
    /// <returns>Whether scanning is complete.</returns>

    public bool Scan(int budgetMs)
    {
        DateTime deadlineUtc = DateTime.UtcNow.AddMilliseconds(budgetMs);
        
        while (!IsStale)
        {
            int committedCount = _store.CommittedCount;
            
            if (_scannedLineCount >= committedCount)
            {
                return true;
            }

            // Only committed lines are scanned, so the unfinished line and the dropped-lines
            // notice never match.
            string[] lines = _store.GetLines(_scannedLineCount, Math.Min(ScanChunkSize, committedCount - _scannedLineCount));

            for (int index = 0; index < lines.Length; index++)
            {
                // Matching ignores case and is ordinal, not culture-aware.
                if (lines[index].IndexOf(Text, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    _lineIndexes.Add(_scannedLineCount + index);

                    if (lines[index].Length > _maximumLineLength)
                    {
                        _maximumLineLength = lines[index].Length;
                    }
                }
            }

            _scannedLineCount += lines.Length;

            // Zero lines means the store returned nothing, for example because it was disposed.
            // Stopping here avoids a busy loop. At least one chunk is scanned even with a budget
            // of 0.
            if (lines.Length == 0 || DateTime.UtcNow >= deadlineUtc)
            {
                break;
            }
        }

        return IsComplete;
    }
    
    /// <summary>
    /// Copies strings from the store in turn, one chunk for consecutive results.
    /// </summary>

    public string[] GetLines(int first, int count)
    {
        if (first < 0 || first >= _lineIndexes.Count || count <= 0)
        {
            return Array.Empty<string>();
        }

        int sliceLength = Math.Min(count, _lineIndexes.Count - first);

        string[] result = new string[sliceLength];

        // In chunks of consecutive results: a search text like 'a' yields hundreds of consecutive ones.

        int resultIndex = 0;

        while (resultIndex < sliceLength)
        {
            int storeIndex = _lineIndexes[first + resultIndex];

            int runLength = 1;

            // Matches that follow each other in the store are fetched with a single store call.
            while (resultIndex + runLength < sliceLength
                   && _lineIndexes[first + resultIndex + runLength] == storeIndex + runLength)
            {
                runLength++;
            }

            string[] storeLines = _store.GetLines(storeIndex, runLength);

            for (int index = 0; index < runLength; index++)
            {
                // A store that is shorter than expected, because it was cleared or disposed,
                // yields empty strings instead of failing.
                result[resultIndex + index] = index < storeLines.Length ? storeLines[index] : string.Empty;
            }

            resultIndex += runLength;
        }

        return result;
    }
}
