using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Threading.Tasks;
using System.Xml;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// The parts of the image utilities that the Producer's screens call and that the rest of the class does not hold: the
    /// images of URLs (read through the URL LOB cache, which is kept in its file), and resized images (kept in the cache of
    /// derived images under the key given).
    /// </summary>
    public static partial class ImageUtility
    {
        /// <summary>
        /// How long content that is read from a URL stays in the cache when the caller gives no expiry.
        /// </summary>
        private static readonly TimeSpan __defaultLobCacheDuration = TimeSpan.FromDays(7);

        /// <summary>
        /// The time limit of reading one URL.
        /// </summary>
        private const long __loadLobTimeoutMs = 30000;

        /// <summary>
        /// The image at the URL, read through the URL LOB cache; <paramref name="returnValueWhenNotAvailable"/> when it cannot be
        /// read or is not an image.
        /// </summary>
        public static Image GetImageFromUrl(GlobalState owner, ExecutionOptions executionOptions, DataContextBase dataContext, string url, bool fromCacheOnly = false, DateTime? expirationDateUtc = null, Image returnValueWhenNotAvailable = null)
        {
            if (string.IsNullOrEmpty(url))
            {
                return returnValueWhenNotAvailable;
            }

            try
            {
                GetLobFromUrlLobCached(owner, executionOptions, dataContext, url, fromCacheOnly, expirationDateUtc, out UrlLobCacheElement element);

                if (element?.Content == null || element.Content.Length == 0 || element.PreviousParsingFailed)
                {
                    return returnValueWhenNotAvailable;
                }

                try
                {
                    // The stream stays open for as long as the image lives, as GDI+ needs it.
                    return Image.FromStream(new MemoryStream(element.Content));
                }
                catch (ArgumentException)
                {
                    element.PreviousParsingFailed = true;

                    return returnValueWhenNotAvailable;
                }
            }
            catch (Exception exception)
            {
                dataContext.Error.HandleUnexpectedException(owner, executionOptions, null, exception, false, null, false, url, LoggingLevel.Error);

                return returnValueWhenNotAvailable;
            }
        }

        /// <summary>
        /// The content of the URL from the URL LOB cache; when the cache holds no content for it that has not expired, the
        /// content is read from the URL (unless only the cache is asked), kept in the cache and the cache saved.
        /// </summary>
        public static byte[] GetLobFromUrlLobCached(GlobalState owner, ExecutionOptions executionOptions, DataContextBase dataContext, string url, bool fromCacheOnly, DateTime? expirationDateUtc, out UrlLobCacheElement urlLobCacheElement, bool useDirectLoad = false)
        {
            UrlLobCacheList cache = UrlLobCache;

            lock (cache)
            {
                if (!useDirectLoad && cache.TryGetValue(url, out urlLobCacheElement) && urlLobCacheElement.ExpirationDateUtc > DateTime.UtcNow)
                {
                    return urlLobCacheElement.Content;
                }
            }

            urlLobCacheElement = null;

            if (fromCacheOnly)
            {
                return null;
            }

            byte[] content = null;
            string failureReason = null;

            for (int attempt = 1; content == null && attempt <= __retriesLoadingLob; attempt++)
            {
                content = HttpHelper.DownloadUrlToByteArray(owner, executionOptions, url, out failureReason, __loadLobTimeoutMs);

                if (content == null && attempt < __retriesLoadingLob)
                {
                    System.Threading.Thread.Sleep(__random.Next(100, 100 * attempt));
                }
            }

            if (content == null)
            {
                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Could not read '{0}': {1}", url, failureReason), "itgenimu001", LoggingLevel.Warning);

                return null;
            }

            urlLobCacheElement = new UrlLobCacheElement
            {
                Url               = url,
                Content           = content,
                CreatedUtc        = DateTime.UtcNow,
                ExpirationDateUtc = expirationDateUtc ?? DateTime.UtcNow.Add(__defaultLobCacheDuration)
            };

            lock (cache)
            {
                cache[url] = urlLobCacheElement;
            }

            SaveLobCache(owner, executionOptions, moveAwayPrevious: false);

            return content;
        }

        /// <summary>
        /// The URL LOB cache's element of the URL, as <see cref="GetLobFromUrlLobCached(GlobalState, ExecutionOptions, DataContextBase, string, bool, DateTime?, out UrlLobCacheElement, bool)"/> finds or reads it, away from the caller's thread.
        /// </summary>
        public static Task<UrlLobCacheElement> GetLobFromUrlLobCachedAsync(GlobalState owner, ExecutionOptions executionOptions, DataContextBase dataContext, string url, bool fromCacheOnly = false, DateTime? expirationDateUtc = null)
        {
            return Task.Run(() =>
            {
                GetLobFromUrlLobCached(owner, executionOptions, dataContext, url, fromCacheOnly, expirationDateUtc, out UrlLobCacheElement element);

                return element;
            });
        }

        /// <summary>
        /// Saves the URL LOB cache in its file (nothing when no file is set); the file that was there is kept beside it
        /// with the extension .previous when asked.
        /// </summary>
        public static void SaveLobCache(GlobalState owner, ExecutionOptions executionOptions, bool moveAwayPrevious)
        {
            string file = UrlLobCacheFile;

            if (string.IsNullOrEmpty(file))
            {
                return;
            }

            lock (__memberLockUrlLobCacheStatic)
            {
                if (moveAwayPrevious && File.Exists(file))
                {
                    File.Copy(file, file + ".previous", true);
                }

                using (XmlWriter writer = XmlWriter.Create(file, new XmlWriterSettings { Indent = true }))
                {
                    writer.WriteStartElement("UrlLobCache");

                    lock (UrlLobCache)
                    {
                        UrlLobCache.WriteXml(writer);
                    }

                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// The image at the size given, kept in the cache of derived images under the cache key when one is given: drawn
        /// smoothed or not, within its proportions or stretched, centred on the size (padding) or on a canvas of the image's
        /// scaled size; an image that is smaller than the size is enlarged only when asked.
        /// </summary>
        public static Bitmap GetResizedImage(GlobalState owner, ExecutionOptions executionOptions, ConnectionManager connectionManager, Image image, Size size, bool smoothing = true, bool keepProportions = true, bool padding = true, bool enlarge = true, string cacheKey = null)
        {
            if (image == null || size.Width <= 0 || size.Height <= 0)
            {
                return image == null ? null : image as Bitmap ?? new Bitmap(image);
            }

            string transformationKey = cacheKey == null ? null : StringifyFormat.FormatSafe("resized-{0}-{1}x{2}-{3}{4}{5}{6}", cacheKey, size.Width, size.Height, smoothing, keepProportions, padding, enlarge);

            if (transformationKey != null && WeakDerivedImageCache.TryGetValue(owner, executionOptions, image, transformationKey, out Image cached))
            {
                return (Bitmap)cached;
            }

            double scaleX = (double)size.Width / image.Width;
            double scaleY = (double)size.Height / image.Height;

            if (keepProportions)
            {
                scaleX = scaleY = Math.Min(scaleX, scaleY);
            }

            if (!enlarge)
            {
                scaleX = Math.Min(scaleX, 1);
                scaleY = Math.Min(scaleY, 1);
            }

            int width  = Math.Max(1, (int)Math.Round(image.Width * scaleX));
            int height = Math.Max(1, (int)Math.Round(image.Height * scaleY));

            var result = padding ? new Bitmap(size.Width, size.Height) : new Bitmap(width, height);

            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.InterpolationMode = smoothing ? InterpolationMode.HighQualityBicubic : InterpolationMode.NearestNeighbor;
                graphics.SmoothingMode     = smoothing ? SmoothingMode.HighQuality : SmoothingMode.None;
                graphics.DrawImage(image, (result.Width - width) / 2, (result.Height - height) / 2, width, height);
            }

            if (transformationKey != null)
            {
                WeakDerivedImageCache.Memorize(owner, executionOptions, image, transformationKey, (Image)result);
            }

            return result;
        }
    }
}
