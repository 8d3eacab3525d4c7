/*
 * Caches images derived from an original image, in two levels: an original-image key maps to a
 * WeakDerivedImageCacheElement, which maps transformation-key strings to derived images. Memorize
 * creates the element on first use and stores the image under its key. TryGetValue looks up both
 * levels and counts hits and misses. Every 500th lookup, or the first lookup more than 15 minutes
 * after the last purge, runs Purge, which drops elements whose Weight is 0 or 1 and traces usage
 * statistics.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data
{
public class WeakDerivedImageCache
{
  /// <summary>
  /// Static, so it is shared by every instance; only Initialize takes it.
  /// </summary>
  private static readonly Object LockWeakDerivedImageCache = new Object();
  
  private const int OutputTracingEvery = 500;

  /// <summary>
  /// Time trigger for Purge in TryGetValue; Purge resets LastCachePurge, so this fires at most once
  /// per 15-minute window.
  /// </summary>
  private static readonly TimeSpan MinimumCacheTimeBeforePurge = TimeSpan.FromMinutes(15);
    
  private bool SuppressVerboseCaching { get; set; }
  private ConcurrentDictionary<Object, WeakDerivedImageCacheElement> Cache { get; set; }
    
	public int ItemsAdded { get; private set; } = 0;

	public int CacheHits { get; private set; } = 0;

	public int CacheMisses { get; private set; } = 0;

	public int TryGetCount { get; private set; } = 0;

  /// <summary>
  /// The UTC date+time of the last purge of the cache.
  /// </summary>
	private DateTime LastCachePurge { get; set; } = DateTime.UtcNow;

	public WeakDerivedImageCache()
	{
		Initialize();
	}

  /// <summary>
  /// Resets all counters and swaps in an empty dictionary, discarding every cached element; Purge
  /// with purgeAll relies on this.
  /// </summary>
  private void Initialize()
  {
    lock (LockWeakDerivedImageCache)
    {
      ItemsAdded = 0;
      CacheHits = 0;
      CacheMisses = 0;
      TryGetCount = 0;
      LastCachePurge = DateTime.UtcNow;
      Cache = new ConcurrentDictionary<Object, WeakDerivedImageCacheElement>();
    }
  }

  /// <summary>
  /// Attempts to retrieve the transformed image for the specified original image and transformation key.
  /// </summary>
  public bool TryGetValue<D>(GlobalState owner, ExecutionOptions executionOptions, Object originalImage, String transformationKey, [NotNullWhen(true)] out D? derivedImage)
  {
    TryGetCount++;

    // Purge runs when TryGetCount reaches 500, 1000 and so on, or once the time since the last
    // purge exceeds 15 minutes.
    if (TryGetCount % OutputTracingEvery == 0 || DateTime.UtcNow - LastCachePurge > MinimumCacheTimeBeforePurge)
    {
      Purge(owner, executionOptions, false);
    }

    // The element's TryGetValue throws if the stored object is not a D, and it counts the hit,
    // which raises that element's Weight and keeps it past purges.
    if (Cache != null && Cache.TryGetValue(originalImage, out WeakDerivedImageCacheElement? dictionaryCacheElement) && dictionaryCacheElement.TryGetValue(owner, executionOptions, transformationKey, out derivedImage))
    {
      CacheHits++;
      return true;
    }
    else
    {
      DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Found no image with key '{0}' in derived image cache. Cache hits {1:N0}, cache misses {2:N0}.", transformationKey, CacheHits, CacheMisses), "itgenwde002");

      if (SuppressVerboseCaching)
      {
        DraritixTrace.WriteLine(owner, executionOptions, TraceUtility.GetOriginDescription(owner, executionOptions), "itgenwde003");
      }
      
      CacheMisses++;
      
      derivedImage = default(D);
      return false;
    }
  }

	public void Purge(GlobalState owner, ExecutionOptions executionOptions, Boolean purgeAll)
	{
		LastCachePurge = DateTime.UtcNow;

		// A full purge discards all entries and also zeroes the hit, miss and add counters.
		if (purgeAll)
		{
			Initialize();
			return;
		}
		
		if (Cache == null)
		{
			DraritixTrace.WriteLine(owner, executionOptions, "Nothing to purge since storage is empty.", "itgenwde007");
			return;
		}

		DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Purging image cache for less used images. Initial volume is {0:N0} entries.", Cache.Count), "itgenwde004", loggingLevel: LoggingLevel.Debug, parameter1: Cache.Count);

		// With no survivors these stay at Int32.MaxValue and Int32.MinValue and appear that way in
		// the trace below.
		var maxUsage = Int32.MinValue;
		var minUsage = Int32.MaxValue;
		var usageSum = 0L;

		var statisticsByType = new Dictionary<String, Int32>();

		foreach (var keyHitsPair in Cache)
		{
			// For example, 4 hits over 30 minutes (1800 s) on an element holding 2 keys gives
			// 3600*4/1800/2 = 4, plus 3 = 7.
			var usage = keyHitsPair.Value.Weight;
			
			// Weight 0 means never hit and registered over 5 minutes ago; 1 means last hit over an
			// hour ago. Removing while enumerating is permitted on a ConcurrentDictionary.
			if (usage == 0 || usage == 1)
			{
				Cache.TryRemove(keyHitsPair.Key, out _);
			}
			else
			{
				if (usage < minUsage)
				{
					minUsage = usage;
				}

				if (usage > maxUsage)
				{
					maxUsage = usage;
				}
				
				usageSum += usage;

				// Statistics are grouped by the runtime type name of the original-image key.
				var type = keyHitsPair.Key.GetType().Name;
				
				if (statisticsByType.ContainsKey(type))
					statisticsByType[type]++;
				else
					statisticsByType[type] = 1;
			}
		}
		
		DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Minimum weight of {0:N0} remaining images after purging is {1:N0} and maximum is {2:N0}. Total weight is {3:N0}.", Cache.Count, minUsage, maxUsage, usageSum), "itgenwde005");
		
		DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Statistics of types remaining in image cache: {0}", statisticsByType.ToFormattedList("{0}='{1}'")), "itgenwde006");
	}

	public void Memorize<D>(GlobalState owner, ExecutionOptions executionOptions, Object originalImage, String transformationKey, D derivedImage)
		where D : notnull
	{
		if (Cache == null)
		{
			Initialize();
		}
		
		if (Cache == null)
		{
			throw new DraritixSystemException(owner, executionOptions, "itgenwde001", "Initialization failed.");
		}
		
		// The first Memorize for an original image creates its element; later calls reuse it.
		if (!Cache.TryGetValue(originalImage, out WeakDerivedImageCacheElement? dictionaryCacheElement))
		{
			dictionaryCacheElement = new WeakDerivedImageCacheElement();
			Cache.AddSafe(owner, executionOptions, originalImage, dictionaryCacheElement);
		}

		// Storing again under the same transformation key replaces the earlier image.
		dictionaryCacheElement.Memorize(owner, executionOptions, transformationKey, derivedImage);
		
		// Counts every Memorize call, including replacements, not distinct original images.
		ItemsAdded++;

		DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Placed derived image with key '{0}' in derived image cache. Current size is {1:N0} original images.", transformationKey, ItemsAdded), "itgenwde008", loggingLevel: LoggingLevel.Debug, parameter1: ItemsAdded);
	}
}
}
