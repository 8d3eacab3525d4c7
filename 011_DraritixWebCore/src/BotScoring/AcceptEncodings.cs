namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// Compression algorithms named in an 'Accept-Encoding' header.
/// </summary>
/// <remarks>
/// Bits, because the absence of a header and the absence of the algorithms a
/// browser advertises mean different things.
/// </remarks>
[Flags]
public enum AcceptEncodings
  {
  /// <summary>Nothing compressed is accepted.</summary>
  None = 0,

  /// <summary>gzip.</summary>
  Gzip = 1,

  /// <summary>deflate.</summary>
  Deflate = 2,

  /// <summary>Brotli.</summary>
  Br = 4,

  /// <summary>Zstandard.</summary>
  Zstd = 8,

  /// <summary>An algorithm outside IANA's list of HTTP content codings.</summary>
  Other = 16
  }
