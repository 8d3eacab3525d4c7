/*
 * Stores find results on disk in a string-keyed persistent storage. Each entry pairs an Id with
 * its FindResult under short JSON names. Data versions below 5 and a two-week default purge
 * lifetime are passed to the base storage.
 */
using Draritix.Basics;
using Draritix.Data;
using JsonConstructor=Newtonsoft.Json.JsonConstructorAttribute;
using JsonPropertyName=System.Text.Json.Serialization.JsonPropertyNameAttribute;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// A cached find result: the unique ID of the business object found and the
  /// find result itself.
  /// </summary>
  [JsonDocumentation( "A cached find result: the unique ID of the business " +
                      "object found and the find result itself.",
                      Title = "Find Result Cache Entry Value" )]
  public class FindResultCacheEntryValue
  {
    public FindResultCacheEntryValue(
      string     id
    , FindResult findResult
    )
    {
      Id        = id;
      FindResult= findResult;
    }

    /// <summary>
    /// One- and two-letter JSON names keep every cached entry small on disk.
    /// </summary>
    [JsonDocumentation( "Unique ID of the business object found." )]
    [System.Text.Json.Serialization.JsonPropertyName( "e" )]
    [Newtonsoft.Json.JsonProperty( PropertyName = "e" )]
    public string Id { get; set; }

    [JsonDocumentation( "The cached find result." )]
    [System.Text.Json.Serialization.JsonPropertyName( "fr" )]
    [Newtonsoft.Json.JsonProperty( PropertyName = "fr" )]
    public FindResult FindResult { get; set; }
  }

  public class FindResultCache : PersistentStorage<string, StorageEntry<FindResultCacheEntryValue>, FindResultCacheEntryValue>
  {
    /// <summary>
    /// Passed to the base storage as the minimum accepted data version.
    /// </summary>
    private const int MinimumDataVersion         = 5;
    /// <summary>
    /// 14 × 24 × 60 × 60 = 1,209,600 seconds.
    /// </summary>
    private const int DefaultPurgeLifetimeInSec  = 14 * 24 * 60 * 60; // 2 weeks.

    /// <summary>
    /// The caller's lifetime, which may be null, goes straight to the base class.
    /// </summary>
    public FindResultCache( string fileName, int? minimumLifetimeBeforePurgeSec )
      : base( fileName, minimumLifetimeBeforePurgeSec, MinimumDataVersion )
    {
    }

    /// <summary>
    /// Passes a null file name and the two-week default lifetime to the base class.
    /// </summary>
    [JsonConstructor]
    private FindResultCache() // -- Used by serialization.
    : base( null
          , DefaultPurgeLifetimeInSec
          , MinimumDataVersion
          )
    {
    }
  }
}
