using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;

namespace Draritix.Data
{
/// <summary>
/// Holds all derived images of one original, keyed by transformation key, with usage figures that
/// drive purging.
/// </summary>
public class WeakDerivedImageCacheElement
{
	private Dictionary<String, Object> TransformationKeyToDerivedImage { get; set; }

	public int ItemsAdded { get; private set; } = 0;

	public int CacheHits { get; private set; } = 0;

	public DateTime DateRegisteredUtc { get; private set; }

	public DateTime? DateLastCacheHitUtc { get; private set; } = null;
	
	public int CacheMisses { get; private set; } = 0;

	public DateTime? DateLastCacheMissUtc { get; private set; } = null;

  /// <summary>
  /// Weight used in retrieval of the images.
  ///
  /// - When never used and registered more than 5 minutes ago: 0 (scheduled for removal so the contained images are removed).
  /// - When never used but registered recently: 2.
  /// - When last used more than an hour ago: 1 (scheduled for removal so the contained images are removed).
  /// - Otherwise: uses per hour divided by the number of items in the element, plus 3.
  /// </summary>
  public int Weight
  {
    get
    {
      if (CacheHits == 0)
      {
        if (DateRegisteredUtc < DateTime.UtcNow.AddSeconds(-300))
        {
          return 0;
        }
        else
        {
          return 2;
        }
      }

      // A null last-hit time compares false here, but a zero hit count has already returned above.
      if (DateLastCacheHitUtc < DateTime.UtcNow.AddHours(-1))
      {
        return 1;
      }

      var timeSpan = DateTime.UtcNow - DateRegisteredUtc;
      
      // Hits per hour since registration, split over the stored images, plus 3 so an active
      // element never scores 0 to 2. Example: 6 hits over 2 hours with 3 images gives
      // 3600*6/7200/3 = 1, plus 3 = 4.
      return (Int32) ( 3600d * CacheHits / timeSpan.TotalSeconds / TransformationKeyToDerivedImage.Count ) + 3;
    }
  }

  public WeakDerivedImageCacheElement()
	{
		ItemsAdded = 0;
		CacheHits = 0;
    DateLastCacheHitUtc = null;
    DateLastCacheMissUtc = null;
    DateRegisteredUtc = DateTime.UtcNow;
    CacheMisses = 0;
		// Capacity 1 because most originals get a single transformation.
		TransformationKeyToDerivedImage = new Dictionary<String, Object>(1);
	}

  /// <summary>
  /// Attempts to retrieve the transformed image for the specified transformation key.
  /// </summary>
  public Boolean TryGetValue<D>(GlobalState owner, ExecutionOptions executionOptions, String transformationKey, [NotNullWhen(true)] out D? derivedImage)
  {
    if (TransformationKeyToDerivedImage.TryGetValue(transformationKey, out Object? outputImage))
    {
      if (outputImage is D d)
      {
        derivedImage = d;
      }
      else
      {
        // A stored image of another type than requested throws rather than counting as a miss.
        throw new DraritixSystemException(owner, executionOptions, "itgenwdt001", StringifyFormat.FormatSafe("The cache item can not be converted to type '{0}'.", typeof(D)));
      }
      CacheHits++;
      DateLastCacheHitUtc = DateTime.UtcNow;
      return true;
    }

    CacheMisses++;
    DateLastCacheMissUtc = DateTime.UtcNow;
    
    derivedImage = default(D);
    return false;
  }

  public void Memorize<D>(GlobalState owner, ExecutionOptions executionOptions, String transformationKey, D derivedImage)
  {
    // An existing key is overwritten; ItemsAdded still increments.
    TransformationKeyToDerivedImage[transformationKey] = derivedImage;
    ItemsAdded++;
  }
}
}
