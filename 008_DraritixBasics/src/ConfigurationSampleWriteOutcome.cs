using Microsoft.Extensions.Configuration;

namespace Draritix.Basics;

/// <summary>
/// The outcome of writing a sample configuration file: the result, the path of the file and the exception,
/// if any.
/// </summary>
public sealed class ConfigurationSampleWriteOutcome
{
  private readonly ConfigurationSampleWriteResult m_result;
  private readonly string? m_path;
  private readonly Exception? m_exception;

  /// <summary>
  /// Internal, so only this library can create an outcome; the path and exception are null when
  /// they do not apply.
  /// </summary>
  internal ConfigurationSampleWriteOutcome(ConfigurationSampleWriteResult result, string? path, Exception? exception = null)
  {
    m_result = result;
    m_path = path;
    m_exception = exception;
  }

  /// <summary>
  /// The result of writing the sample file.
  /// </summary>
  public ConfigurationSampleWriteResult Result => m_result;

  /// <summary>
  /// The path of the sample file, if any.
  /// </summary>
  public string? Path => m_path;

  /// <summary>
  /// The exception that occurred, if any.
  /// </summary>
  public Exception? Exception => m_exception;
}
