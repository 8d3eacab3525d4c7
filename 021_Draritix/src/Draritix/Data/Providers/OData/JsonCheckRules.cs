using System;
using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Rules for check of the usage load of an OData JSON object.
/// </summary>
public class JsonCheckRules
{
    /// <summary>
    /// Matched exactly, with no pattern evaluation, so a pattern-bearing path only excludes the
    /// identical string.
    /// </summary>
    private HashSet<string> _excludedFromUsageCheckPaths = [];
    private readonly HashSet<string>_excludedFromUsageCheckNames = new (StringComparer.Ordinal);
    /// <summary>
    /// Once set, this is never cleared, and every name counts as a possible end of an excluded
    /// path.
    /// </summary>
    private bool _isExcludedFromUsageCheckEndPossible;

    private static readonly char[] PatternChars = [ '[', ']', '*', '?', '(', ')', '\'', '"', '$', '@' , ',', ':', '=', '<', '>', '!' ];

    /// <summary>
    /// Constructor.
    /// </summary>
    public JsonCheckRules()
    {
    }
    
    /// <summary>
    /// Checks whether a particular path is included for the duration of the usage check.
    /// </summary>
    /// <param name="owner">Current invocation state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="pathPrefixLengthToIgnore">Length of part to ignore.</param>
    /// <param name="path">Path to test.</param>
    /// <returns><c>true</c> when included, <c>false</c> otherwise.</returns>
    public bool IsPathIncludedInUsageCheck(GlobalState owner, ExecutionOptions executionOptions, int pathPrefixLengthToIgnore, string path)
    {
        // Only the remainder after the prefix is compared; for example, prefix length 6 turns
        // "value.items" into "items".
        var multiPath = path.Substring(pathPrefixLengthToIgnore);

        return !_excludedFromUsageCheckPaths.Contains(multiPath);
    }

    /// <summary>
    /// Checks whether the last part of a path could be the end of an excluded path.
    /// </summary>
    /// <param name="owner">Current invocation state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="name">Just the name of an object without parents separated by a dot.</param>
    /// <returns><c>true</c> for a possible end, <c>false</c> otherwise.</returns>
    public bool CanNameEndAnExcludedPath(GlobalState owner, ExecutionOptions executionOptions, string name)
    {
        if (_excludedFromUsageCheckPaths.Count == 0)
        {
            return false;
        }

        // An empty or pattern-bearing last segment was excluded, so no name can be ruled out by
        // the name set.
        if (_isExcludedFromUsageCheckEndPossible)
        {
            return true;
        }

        return name != null && _excludedFromUsageCheckNames.Contains(name);
    }

    /// <summary>
    /// Excludes a path from the verification that all objects are read.
    /// </summary>
    /// <param name="owner">Current invocation state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="path">Path to exclude.</param>
    public void ExcludeFromUsageCheck(GlobalState owner, ExecutionOptions executionOptions, string path)
    {
        _excludedFromUsageCheckPaths.Add(path);

        // With no dot, LastIndexOf gives -1 and the whole path is taken; "a.b.c" gives "c", and a
        // trailing dot gives "".
        string excludeName = path.Substring(path.LastIndexOf('.') + 1);

        if (excludeName.Length == 0 || excludeName.IndexOfAny(PatternChars) >= 0)
        {
            _isExcludedFromUsageCheckEndPossible = true;
        }
        else
        {
            _excludedFromUsageCheckNames.Add(excludeName);
        }
    }

}
