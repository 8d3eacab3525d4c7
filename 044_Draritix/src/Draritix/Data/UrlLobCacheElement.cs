using System;
using System.Xml.Serialization;

namespace Draritix.Data
{
  /// <summary>
  /// Each parsed URL has an associated cache element.
  /// </summary>
  public class UrlLobCacheElement
  {
    /// <summary>
    /// The url of this element.
    /// </summary>
    public string Url { get; set; }

    /// <summary>
    /// The content of this element.
    /// </summary>
    public byte[] Content { get; set; }

    /// <summary>
    /// The expiration date of this element, in UTC.
    /// </summary>
    public DateTime ExpirationDateUtc { get; set; }

    /// <summary>
    /// Gets or sets the created Utc.
    /// </summary>
    public DateTime CreatedUtc { get; set; }

    /// <summary>
    /// Whether parsing of this element failed previously.
    /// </summary>
    [XmlIgnore]
    public bool PreviousParsingFailed { get; set; }

  }
}
