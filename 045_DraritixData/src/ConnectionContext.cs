/*
 * Records who opened a connection, a key, and the calling member and line, together with the
 * creation time and an optional obsolete time.
 */
using System.Runtime.CompilerServices;

namespace Draritix.Data;

/// <summary>
/// Administration of a connection opening and closing.
/// </summary>
public class ConnectionContext
{
  public ConnectionContext(string userLogOnCode, string naturalKey,
    [CallerMemberName] string method = null,
    [CallerLineNumber] int? lineNumber = null)
  {
    // When the caller passes no values, the compiler fills method and lineNumber with the calling
    // member name and the source line of the call.
    Description = $"{method}, line {lineNumber}";
    UserLogOnCode = userLogOnCode;
    NaturalKey = naturalKey;
  }

  public DateTime CreatedUtc { get; set; } = DateTime.UtcNow;

  public DateTime? ObsoletedUtc { get; set; }

  public string NaturalKey { get; private set; }

  public string Description { get; private set; }

  public string UserLogOnCode { get; private set; }

  public override string ToString()
  {
    // If ObsoletedUtc is 1500 ms after CreatedUtc, " (1,500 ms)" is appended (separator per
    // culture). When ObsoletedUtc is unset, the interpolated null adds nothing.
    return
      $"{Description} ({UserLogOnCode}, {CreatedUtc} - {ObsoletedUtc}{(!ObsoletedUtc.HasValue ? null : $" ({(ObsoletedUtc.Value - CreatedUtc).TotalMilliseconds:N0} ms)")}, {NaturalKey})";
  }
}
