namespace Draritix.Data
{
  /// <summary>
  /// The compression type to use for the web service.
  /// </summary>
  public enum WebServiceCompressionType
  {
    /// <summary>
    /// Let the system decide what has the best performance.
    /// </summary>
    Auto,

    /// <summary>
    /// Enforce compression.
    /// </summary>
    True,

    /// <summary>
    /// Disable compression.
    /// </summary>
    False,
  }
}
