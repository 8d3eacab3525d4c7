/*
 * Holds a named, dot-separated path, pre-split into segments, along with flags for a leading "^"
 * or "$" marker.
 */
using System;

namespace Discretion;

#pragma warning disable 1591

internal sealed class PathMatcher
{
  internal PathMatcher(string name, string path, ColumnKind owner)
  {
    Name         = name;
    Path         = path;
    Owner        = owner;
    // TrimStart removes any leading run of "^" and "$", so "^a.b" becomes ["a", "b"].
    // StringSplitOptions.None keeps empty segments, so "a..b" gives three segments.
    PathSegments = path.TrimStart('^', '$').Split('.', StringSplitOptions.None);
  }

  internal string Name { get; }

  internal string Path { get; }

  internal string[] PathSegments { get; }

  internal ColumnKind Owner { get; }

  internal bool IsAnchored => Path.StartsWith("^", StringComparison.Ordinal);

  internal bool IsTrailing => Path.StartsWith("$", StringComparison.Ordinal);
}
