namespace Draritix.Data.Providers.DraritixStatuspage;

/// <summary>
/// The HTTP method and path used to write to a table.
/// </summary>
internal sealed class StatuspageWriteRoute(string method,
                                           string path,
                                           bool ifMatch = false,
                                           bool mergeCurrent = false)
{
  /// <summary>
  /// Both flags default to false, so a plain route is only a method and a path.
  /// </summary>
  internal string Method { get; } = method;

  internal string Path { get; } = path;

  internal bool IfMatch { get; } = ifMatch;

  /// <summary>
  /// Read the row first and merge this record into it.
  /// </summary>
  internal bool MergeCurrent { get; } = mergeCurrent;
}
