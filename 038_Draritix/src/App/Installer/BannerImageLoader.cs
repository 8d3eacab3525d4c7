/*
 * Loads banner images for the installer's wizard steps from URLs held in StaticValues, and falls
 * back to a supplied image when no download applies or the download fails. ApplyBannerOrFallback
 * picks the URL for the current step and calls DownloadImage. DownloadImage serves the image from
 * a per-URL cache or blocks on DownloadImageAsync, which turns the bytes from DownloadBytesAsync
 * into an Image. Each download layer records the URL in the exception's Data before rethrowing. A
 * lazily checked singleton instance also opens a translated support URL.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;

using Draritix.Deploy.Runtime;

namespace App.Installer
{
    internal class BannerImageLoader
    {
        #region Singleton

        /// <summary>
        /// The instance is created eagerly here, so GetInstance only takes its locking branch while
        /// this field is null.
        /// </summary>
        static BannerImageLoader utility = new BannerImageLoader();

        static object lockObject = new { };

        /// <summary>
        /// Double-checked locking: the unlocked read skips the lock once an instance exists, and
        /// the second check under the lock stops two threads from both creating one.
        /// </summary>
        public static BannerImageLoader GetInstance()
        {
            if (utility == null)
            {
                lock (lockObject)
                {
                    if (utility == null)
                    {
                        utility = new BannerImageLoader();
                    }
                }
            }

            return utility;
        }

        #endregion Singleton

        public void OpenMsiSupportUrl(SessionState sessionState, StaticValues sv)
        {
            // The translated value goes straight to Process.Start, so the translation for this key
            // must be something the shell can launch.
            Process.Start(Translations.GetTranslationOfKey(sessionState, sv, "fenladex_msi_support_url"));
        }

        internal static async Task<byte[]> DownloadBytesAsync(
            SessionState sessionState,
            string url)
        {
            try
            {
                // The protocol is configured before each request so that the HttpClient created
                // below uses it.
                CustomerServiceUtility.ConfigureSecurityProtocol(sessionState);

                LogUtility.LogLine(sessionState, $"Download '{url}'.", "itgenmsi800");

                // A new client is made per call and disposed when the method returns.
                using var hc = new HttpClient();

                var result = await hc.GetByteArrayAsync(url);

                return result;
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-uiutility-download-url", url);
                // The bare throw keeps the original stack trace after the URL has been attached to
                // the exception data.
                throw;
            }
        }

        [SuppressMessage("Usage", "CA2000:Dispose objects before losing scope", Justification = "<Pending>")]
        public static void ApplyBannerOrFallback(SessionState sessionState, StaticValues sv, BannerImageKind imageType, WelcomeDlgStep currentStep, PictureBox pictureBox, Image? fallbackImage)
        {
            try
            {
                // A missing fallback is treated as an error before any brand or URL check, so it
                // throws even for steps that would never download.
                if (fallbackImage == null)
                {
                    throw new DeployException(sessionState, "itgenmsi869", $"There is no fallback image of type '{imageType}' for step '{currentStep}'.");
                }

                // Currently, we only have online information for Draritix.

                if (KnownBrands.ExtractBrand(sv.ProductNameWithoutMarks) != "draritix")
                {
                    // For any brand other than "draritix", the fallback is used without touching
                    // the network.
                    pictureBox.Image = fallbackImage;
                    return;
                }

                // Steps not listed in this switch map to null, so they get the fallback image.
                string? url =
                    currentStep switch
                { 
                    WelcomeDlgStep.step0email => sv.BannerUrlEmailStep,
                    WelcomeDlgStep.step1welcome => sv.BannerUrlWelcomeStep,
                    WelcomeDlgStep.step2personaldata => sv.BannerUrlPersonalDataStep,
                    WelcomeDlgStep.step3progress => sv.BannerUrlProgressStep,
                    WelcomeDlgStep.step5exit => sv.BannerUrlExitStep,
                    _ => null
                };

                if (string.IsNullOrEmpty(url))
                {
                    pictureBox.Image = fallbackImage;
                    return;
                }

                try
                {
                    // This blocks the caller until the download finishes, unless the URL is
                    // already cached.
                    pictureBox.Image = DownloadImage(sessionState, url);
                }
                catch (Exception ex)
                {
                    // Download errors are logged and swallowed here, whereas errors outside this
                    // inner try reach the outer catch and are rethrown.
                    LogUtility.LogLine(sessionState, $"HTTP download failed, fall back: {ex}", "itgenmsi801");
                    pictureBox.Image = fallbackImage;
                }
            }
            catch (Exception ex)
            {
                sv?.DecorateLogData(sessionState, ex.Data);
                throw;
            }
        }

        /// <summary>
        /// Keyed by the exact URL string, with no eviction, so every PictureBox asking for one URL
        /// gets the same Image instance.
        /// </summary>
        static Dictionary<string, Image> imageCache = new();

        internal static async Task<Image> DownloadImageAsync(
            SessionState sessionState,
            string url)
        {
            try
            {
                var imgData = await DownloadBytesAsync(sessionState,
                    url);

                if (imgData != null)
                {
                    var ms = new MemoryStream(imgData); 
                    
                    // GDI+ may keep reading the source stream after FromStream returns, so the
                    // MemoryStream is left open for the lifetime of the image.
                    return Image.FromStream(ms);
                }

                // A null byte array yields a 1×1 placeholder bitmap instead of an exception.
                return new Bitmap(1, 1);
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-uiutility-downloadimg-url", url);
                throw;
            }
        }

        [return: SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "<Pending>")]
        [SuppressMessage("Usage", "CA2000:Dispose objects before losing scope", Justification = "<Pending>")]
        internal static byte[] DownloadBytes(SessionState sessionState, string url)
        {
            // This is a blocking wrapper over DownloadBytesAsync for callers that are not async.
            return AsyncHelper.RunSync(() => DownloadBytesAsync(sessionState,
                    url));
        }

        [SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "<Pending>")]
        [SuppressMessage("Usage", "CA2000:Dispose objects before losing scope", Justification = "<Pending>")]
        internal static Image? DownloadImage(SessionState sessionState, string? url)
        {
            try
            {
                if (url is null || string.IsNullOrEmpty(url))
                {
                    return null;
                }

                // The entire download runs while holding the lock, so concurrent calls wait even
                // for different URLs. If two calls request URL A, the first downloads and stores
                // it, and the second returns that same instance.
                lock (imageCache)
                {
                    if (imageCache.TryGetValue(url, out Image? result))
                    {
                        return result;
                    }

                    result = AsyncHelper.RunSync(() => DownloadImageAsync(sessionState,
                       url));

                    // The image is cached only after a successful download. A failed one throws
                    // before this line, so later calls try again.
                    imageCache.Add(url, result);

                    return result;
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-uiutility-downloadimg-url", url);
                throw;
            }
        }
    }
}
