using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

// The XML provider's link to its combined provider and the fields its fragments read under the names they give
// them, declared by no file; written from their callers. The combined provider (acbo, set by the constructor) is
// read as _combinedProvider, CustomerRegistry, GetExactOnlineProvider() and GetConnectionState(); the OAuth token
// is its REST provider's.
public partial class ExactOnlineXmlProvider
{
  /// <summary>
  /// The combined Exact Online provider this provider serves.
  /// </summary>
  private ExactOnlineProvider acbo;

  /// <summary>
  /// Number of pages read by the current read (GetData starts it at zero).
  /// </summary>
  private int acco;

  /// <summary>
  /// Row number of the connection, added to the exceptions of the provider.
  /// </summary>
  private long lxy;

  /// <summary>
  /// Texts of fatal XML messages that mean no access: in no file, declared absent (every fatal message counts as fatal).
  /// </summary>
  private static readonly string[] lya = [];

  private SlotbasedRateLimit xmlUploadRateLimit;

  /// <summary>
  /// The per-division limit of the XML API's uploads: 60 calls a minute (as the provider's documentation says).
  /// </summary>
  private SlotbasedRateLimit lxd
    => xmlUploadRateLimit ??= new SlotbasedRateLimit(GlobalState.ForProperty(nameof(lxd)), null, SlotbasedRateLimitType.Partition, "exact-online-xml-upload", 60000, 60000, 60, 60, "Exact Online XML API");

  private ExactOnlineProvider _combinedProvider => acbo;

  private ExactOnlineProvider CustomerRegistry => acbo;

  private ExactOnlineProvider GetExactOnlineProvider() => acbo;

  private ExactOnlineProvider GetConnectionState() => acbo;

  private OAuthToken GetOAuthToken(GlobalState owner, ExecutionOptions executionOptions) => acbo.RestProvider.GetOAuthToken(owner, executionOptions);
}
