#region Imports

using System;
using System.Collections.Generic;

#endregion

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Cache of news items.
  /// </summary>
  public class NewsItemCacheList
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public NewsItemCacheList()
    {
      // Starts as an empty list so a new cache can be filled or enumerated at once; LastUpdate
      // stays DateTime.MinValue.
      Items = new List<NewsItemCache>();
    }

    /// <summary>
    /// Last time the cache was updated.
    /// </summary>
    public DateTime LastUpdate { get; set; }

    /// <summary>
    /// Collection of cached news-items.
    /// </summary>
    public List<NewsItemCache> Items { get; set; }
  }
}
