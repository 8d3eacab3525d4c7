using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
namespace SELBENOR {
    using System;
    
    
    /// <summary>
    /// Implements the <see cref="T:System.Attribute" />
    /// </summary>
    internal class AssemblyInfoAttribute : System.Attribute {
        
        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyInfoAttribute" /> class.
        /// </summary>
        /// <param name="str">.</param>
        public AssemblyInfoAttribute(string str) {
        }
    }
}
namespace Draritix.Data {
    
    #pragma warning disable 1591
    
    /// <summary>
    /// Utilities for presenting images.
    /// </summary>
    public static partial class ImageUtility {
        
        /// <summary>
        /// The image width.
        /// </summary>
        private const int __imageWidth = 5000;
        
        /// <summary>
        /// The image height.
        /// </summary>
        private const int __imageHeight = 15000;
        
        /// <summary>
        /// The URL Lob cache list.
        /// </summary>
        private static UrlLobCacheList __urlLobCache;
        
        /// <summary>
        /// Indicates whether to use the cache list.
        /// </summary>
        private const bool UsesCacheList = false;
        
        /// <summary>
        /// The timeout waiting for locking lock.
        /// </summary>
        private const int __timeoutWaitingForLockingLockMs = 60;
        
        /// <summary>
        /// The retries loading lob.
        /// </summary>
        private const int __retriesLoadingLob = 7;
        
        /// <summary>
        /// The timeout lock URL lob cache.
        /// </summary>
        private const int __timeoutLockUrlLobCacheMs = 30;
        
        /// <summary>
        /// The URL Lob cache file.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static string __urlLobCacheFile;
        
        /// <summary>
        /// Specifies the default background color of images; is meant to be visible in the darkest of color themes.
        /// </summary>
        private const string __backgroundColorRGBHex = "#d7d7d7";
        
        /// <summary>
        /// The average width of characters for font dictionary.
        /// </summary>
        private static System.Collections.Generic.Dictionary<Font, int> __averageWidthOfCharactersForFontDictionary;
        
        #region DLL Import
        /// <summary>
        /// SetDIBitsToDevice copies the DIB pixel rows straight onto a device context;
        /// __loadBitmapFromDIB uses it to paint raw clipboard bits into a managed Bitmap through
        /// that Bitmap's HDC.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint="SetDIBitsToDevice", ExactSpelling=true)]
        internal static extern int __SetDIBitsToDevice(System.IntPtr hdc, int xDest, int yDest, int w, int h, int xSrc, int ySrc, int StartScan, int cLines, System.IntPtr lpvBits, System.IntPtr lpbmi, int ColorUse);
        #endregion
        
        /// <summary>
        /// The cache of images derived from content.
        /// </summary>
        public static WeakDerivedImageCache WeakDerivedImageCache = new WeakDerivedImageCache();
        
        /// <summary>
        /// The lock URL lob cache.
        /// </summary>
        private static readonly Draritix.Basics.NamedRWLock __lockUrlLobCache = new Draritix.Basics.NamedRWLock(null, null, nameof(__lockUrlLobCache), nameof(__lockUrlLobCache));
        
        /// <summary>
        /// The member lock URL lob cache static.
        /// </summary>
        private static readonly object __memberLockUrlLobCacheStatic = new object();
        
        /// <summary>
        /// The random.
        /// </summary>
        private static System.Random __random = new System.Random((int)(System.DateTime.UtcNow.Ticks % 2147483647));
        
        /// <summary>
        /// The graphics for text width measurements.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly System.Drawing.Graphics __graphicsForMeasuring = System.Drawing.Graphics.FromImage(new Bitmap(1, 1));
        
        /// <summary>
        /// The tab color brush.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly System.Drawing.Brush __tabColorBrush = new SolidBrush(System.Drawing.ColorTranslator.FromHtml(SELBENOR.BO.E(4498)));
        
        /// <summary>
        /// The tab font.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly System.Drawing.Font __tabFont = new Font(System.Drawing.FontFamily.GenericSansSerif, 8, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        
        /// <summary>
        /// Converts a DIB to a GDI Bitmap.
        /// </summary>
        /// <param name="ptrToDib">Pointer to the DIB to convert.</param>
        /// <returns>Returns a bitmap.</returns>
        private static System.Drawing.Bitmap __loadBitmapFromDIB(System.IntPtr ptrToDib) {
            System.IntPtr ptrToBits;
            BitmapInfoHeader bmi;
            __getDimensionInformationAndBitmapBitsFromDIB(ptrToDib, out ptrToBits, out bmi);
            // A negative biHeight marks a top-down DIB; the Bitmap constructor here uses its
            // absolute value.
            Bitmap bmp = new Bitmap(bmi.__biWidth, Math.Abs(bmi.__biHeight));
            Graphics g = Graphics.FromImage(bmp);
            IntPtr hdc = g.GetHdc();
            // The full DIB pointer is passed as the BITMAPINFO, so the header and the color table
            // are read from it; the last argument 0 selects RGB color table entries.
            int i = __SetDIBitsToDevice(hdc, 0, 0, bmi.__biWidth, Math.Abs(bmi.__biHeight), 0, 0, 0, Math.Abs(bmi.__biHeight), ptrToBits, ptrToDib, 0);
            // The HDC has to be released before the Bitmap is used or returned, because GDI+ keeps
            // the Graphics locked while the HDC is held.
            g.ReleaseHdc(hdc);
            if (((bmi.__biXPelsPerMeter != 0) 
                        && (bmi.__biYPelsPerMeter != 0))) {
                // 39.37008 inches per meter turns pels per meter into DPI. For example, 3780 pels
                // per meter is about 96 DPI. When either value is zero the Bitmap keeps its
                // default resolution.
                bmp.SetResolution(bmi.__biXPelsPerMeter / 39.37008F, 
                        bmi.__biYPelsPerMeter / 39.37008F);
            }
            return bmp;
        }
        
        /// <summary>
        /// Gets the image from URL asynchronous.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="dataContext">Context for the data.</param>
        /// <param name="url">URL of the resource.</param>
        /// <param name="fromCacheOnly">If true, from cache only.</param>
        /// <param name="expirationDateUtc">The expiration date UTC.</param>
        /// <param name="returnValueWhenNotAvailable">The return value when not available.</param>
        /// <returns>An asynchronous result that yields the image from URL.</returns>
        public static async System.Threading.Tasks.Task<System.Drawing.Image> GetImageFromUrlAsync(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, DataContextBase dataContext, string url, bool fromCacheOnly=false, System.DateTime? expirationDateUtc=null, System.Drawing.Image returnValueWhenNotAvailable=null) {
            try {
                UrlLobCacheElement resultUrlLobCacheElement = await GetLobFromUrlLobCachedAsync(owner, executionOptions, dataContext, url, fromCacheOnly : fromCacheOnly, expirationDateUtc : expirationDateUtc);
                // Content that failed to parse earlier is skipped without parsing it again, so a
                // broken entry does not throw on every request.
                if (((resultUrlLobCacheElement == null) 
                            || ((resultUrlLobCacheElement.Content == null) 
                                || ((resultUrlLobCacheElement.Content.Length == 0) 
                                    || (resultUrlLobCacheElement.PreviousParsingFailed == true))))) {
                    // On every miss this returns returnValueWhenNotAvailable.
                    return returnValueWhenNotAvailable;
                }
                Image result = null;
                System.IO.MemoryStream ms = null;
                try {
                    ms = new MemoryStream(resultUrlLobCacheElement.Content);
                    // The stream is not disposed, because GDI+ needs the stream to stay alive for
                    // as long as the Image lives.
                    result = Image.FromStream(ms);
                }
                catch (System.OutOfMemoryException outOfMemoryException) {
                    throw dataContext.Error.DiagnoseImageOutOfMemoryException(owner, executionOptions, outOfMemoryException, ms, url, resultUrlLobCacheElement.Content.Length);
                }
                catch (System.ArgumentException argumentException) {
                    // The entry is flagged before throwing, so later calls take the early-null
                    // path above.
                    resultUrlLobCacheElement.PreviousParsingFailed = true;
                    throw new Draritix.Basics.ValidationException(owner, executionOptions, SELBENOR.BO.E(155935), Draritix.Basics.StringifyFormat.FormatSafe(dataContext.ConnectionManager.GetTranslationOfKey(owner, executionOptions, SELBENOR.BO.E(155958)), url, resultUrlLobCacheElement.Content.Length), innerException : argumentException);
                }
                return result;
            }
            catch (System.Exception exception) {
                // Every failure, including the ones rethrown above, ends here and is only logged;
                // callers receive returnValueWhenNotAvailable, never an exception.
                dataContext.Error.HandleUnexpectedException(owner, executionOptions, null, exception, false, null, false, url, Draritix.Basics.LoggingLevel.Error);
            }
            return returnValueWhenNotAvailable;
        }
        
        /// <summary>
        /// Gets an image from an array of bytes.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="dataContext">Context for the data.</param>
        /// <param name="imageBytes">The image's bytes.</param>
        /// <param name="source">The source of the image (only for diagnosis/exception handling).</param>
        /// <param name="returnValueWhenNotAvailable">The return value when not available.</param>
        /// <returns>An image that corresponds to the bytes when available or returnValueWhenNotAvailable otherwise.</returns>
        /// <remarks>
        /// When a non-null image is available the callee is responsible for disposing of it when no longer needed.
        /// </remarks>
        public static System.Drawing.Image GetImageFromBytes(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, DataContextBase dataContext, byte[] imageBytes, string source, System.Drawing.Image returnValueWhenNotAvailable=null) {
            if (((imageBytes == null) 
                        || (imageBytes.Length == 0))) {
                return returnValueWhenNotAvailable;
            }
            // Cache on cloned content, because GDI+ might lock the byte array. Cache invalidations
            // are done by value.
            string derivedContentPostfix = Draritix.Basics.StringifyFormat.FormatSafe(SELBENOR.BO.E(1113), ((object)(source)));
            Image result;
            // A cached hit returns a copy of the shared Image instance; the disposal rule in the
            // remarks applies to it as well.
            if (WeakDerivedImageCache.TryGetValue(owner, executionOptions, imageBytes, derivedContentPostfix, out result)) {
                return (Image)result.Clone();
            }
            System.IO.MemoryStream ms = null;
            try {
                // The stream is left open on purpose, as in GetImageFromUrlAsync, because
                // Image.FromStream requires it for the image's lifetime.
                ms = new MemoryStream(imageBytes);
                result = Image.FromStream(ms);
            }
            catch (System.OutOfMemoryException outOfMemoryException) {
                throw dataContext.Error.DiagnoseImageOutOfMemoryException(owner, executionOptions, outOfMemoryException, ms, source, imageBytes.Length);
            }
            catch (System.ArgumentException argumentException) {
                // The first 7 bytes are traced as hex to help identify the real format of content
                // that could not be parsed; inputs shorter than 8 bytes trace an empty string.
                string imageFirstBytesHex = (((imageBytes == null) 
                            || (imageBytes.Length < 8)) 
                            ? string.Empty 
                            : BitConverter.ToString(imageBytes, 0, 7));
                DraritixTrace.WriteLine(owner, executionOptions, SELBENOR.LN.T(SELBENOR.BO.E(1154), imageFirstBytesHex, SELBENOR.BO.E(1239)));
                throw new Draritix.Basics.ValidationException(owner, executionOptions, SELBENOR.BO.E(1242), Draritix.Basics.StringifyFormat.FormatSafe(dataContext.ConnectionManager.GetTranslationOfKey(owner, executionOptions, SELBENOR.BO.E(1265)), ((imageBytes == null ? 0 : imageBytes.Length))), innerException : argumentException);
            }
            // Only images that parsed successfully are memorized; failures throw before this
            // point.
            WeakDerivedImageCache.Memorize(owner, executionOptions, imageBytes, derivedContentPostfix, (Image)result.Clone());
            return result;
        }
        
        /// <summary>
        /// Gets a byte array from an image.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="image">The image.</param>
        /// <param name="imageFormat">Format of the image.</param>
        /// <returns>A byte[] that represents an byte representation of the image, or empty when no image is given.</returns>
        public static byte[] GetBytesFromImage(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, System.Drawing.Image image, ImageFormat imageFormat=null) {
            if ((image == null)) {
                // A null image gives an empty array, not null.
                return new byte[0];
            }
            string temporaryFileName = FileUtility.GetTempFileName(owner, executionOptions, System.IO.Path.GetTempPath(), SELBENOR.BO.E(1328));
            try {
                // The image is saved through a temporary file rather than a MemoryStream; PNG is
                // the default format.
                image.Save(temporaryFileName, ((imageFormat != null) 
                                ? imageFormat 
                                : ImageFormat.Png));
                byte[] result = FileBasicUtility.ReadAllBytesFromFile(owner, executionOptions, temporaryFileName);
                // A non-null empty read is replaced by a new empty array; a null read is passed on
                // as null.
                if (((result != null) 
                            && (result.Length == 0))) {
                    result = new byte[0];
                }
                return result;
            }
            finally {
                // Deletion is tried up to 3 times and runs even when Save throws, so no temporary
                // files are left behind.
                FileBasicUtility.EnsureFileDeleted(owner, executionOptions, temporaryFileName, false, 3, 250, 100, SELBENOR.BO.E(1335));
            }
        }
        
        /// <summary>
        /// Gets a LOB from URL lob cached.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="dataContext">Context for the data.</param>
        /// <param name="url">URL of the resource.</param>
        /// <param name="fromCacheOnly">If true, from cache only.</param>
        /// <param name="expirationDateUtc">The expiration date UTC.</param>
        /// <param name="useDirectLoad">true to use direct load.</param>
        /// <returns>The LOB from URL lob cached.</returns>
        public static byte[] GetLobFromUrlLobCached(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, DataContextBase dataContext, string url, bool fromCacheOnly=false, System.DateTime? expirationDateUtc=null, bool useDirectLoad=false) {
            UrlLobCacheElement urlLobCacheElementThrowaway;
            return GetLobFromUrlLobCached(owner, executionOptions, dataContext, url, fromCacheOnly, expirationDateUtc, out urlLobCacheElementThrowaway, useDirectLoad);
        }
        
        /// <summary>
        /// Gets URL lob cache list.
        /// </summary>
        /// <value>URL lob cache list.</value>
        public static UrlLobCacheList UrlLobCache {
            get {
                Draritix.Basics.GlobalState owner = Draritix.Basics.GlobalState.ForProperty(SELBENOR.BO.E(1400));
                ExecutionOptions obtainingOptions = SELBENOR.BN.T;
                // Double-checked lazy load: the outer check avoids taking the lock on every
                // access, and the inner check stops two threads from both loading the file.
                if ((__urlLobCache == null)) {
                    lock (__memberLockUrlLobCacheStatic) {
                        if ((__urlLobCache == null)) {
                            string file = UrlLobCacheFile;
                            // Without a configured cache file, an empty in-memory list is used and
                            // it is never reloaded.
                            if (string.IsNullOrEmpty(file)) {
                                DraritixTrace.WriteLine(owner, obtainingOptions, SELBENOR.BO.E(1423));
                                __urlLobCache = new UrlLobCacheList();
                            }
                            else {
                                __urlLobCache = UrlLobCacheList.LoadFromFile(owner, obtainingOptions, file);
                            }
                        }
                    }
                }
                return __urlLobCache;
            }
            private set {
                __urlLobCache = value;
            }
        }
        
        /// <summary>
        /// URL lob cache purge.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        public static void UrlLobCachePurge(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            DraritixTrace.WriteLine(owner, executionOptions, SELBENOR.BO.E(1544));
            UrlLobCache = new UrlLobCacheList();
            // The empty list is saved straight away, so the file on disk no longer holds the
            // purged entries.
            SaveLobCache(owner, executionOptions, moveAwayPrevious : false);
        }
        
        /// <summary>
        /// Gets the full pathname of the URL lob cache file.
        /// </summary>
        /// <value>The full pathname of the URL lob cache file.</value>
        public static string UrlLobCacheFile {
            get {
                return __urlLobCacheFile;
            }
            set {
                // Setting this after UrlLobCache has been loaded does not reload the list.
                __urlLobCacheFile = value;
            }
        }
        
        /// <summary>
        /// Gets the dimension information and the pointer to the bitmap bits from a DIB.
        /// </summary>
        /// <param name="ptrToBits">Pointer to the DIB.</param>
        /// <param name="x">Pointer to the resulting pointer to the image bytes.</param>
        /// <param name="info">
        /// Information describing the image dimensions, color resolution, compression technique, and other
        /// characteristics of the source image.
        /// </param>
        private static void __getDimensionInformationAndBitmapBitsFromDIB(System.IntPtr ptrToBits, out System.IntPtr x, out BitmapInfoHeader info) {
            info = new BitmapInfoHeader();
            // The header is read in place from unmanaged memory; the DIB memory must stay valid
            // while ptrToBits is used later.
            Marshal.PtrToStructure(ptrToBits, info);
            // A zero biSizeImage is allowed for uncompressed DIBs, so the size is worked out from
            // width, bit count and height instead.
            if ((info.__biSizeImage == 0)) {
                // Rows are padded to a 4-byte boundary. For example, width 10 at 24 bits is 240
                // bits, rounded up to 256, which is 32 bytes per row; times the height, that gives
                // the size.
                info.__biSizeImage = ((((((info.__biWidth 
                                            *info.__biBitCount) 
                                            +31) 
                                            & ~31) 
                                            >> 3) 
                                            *info.__biHeight));
            }
            long p = info.__biClrUsed;
            // With no explicit color count, palettized formats of 8 bits or fewer carry a full
            // table of 2^bitcount entries, while deeper formats get no table unless biClrUsed says
            // otherwise.
            if (((p == 0) 
                        && (info.__biBitCount <= 8))) {
                p = (1 << info.__biBitCount);
            }
            // With bitfields compression and a 40-byte header, three color masks precede the
            // color table.
            if (((info.__biCompression == 3) 
                        && (info.__biSize == 40))) {
                p = (p + 3);
            }
            // The pixel bits start after the header (biSize bytes) and the color table (p entries
            // of 4 bytes each). For example, an 8-bit DIB with biClrUsed 0 and a 40-byte header
            // gives 256 * 4 + 40 = 1064 bytes past the start.
            x = new System.IntPtr(p * 4 + info.__biSize + ptrToBits.ToInt64());
        }
        
        /// <summary>
        /// This matches the layout of the Win32 BITMAPINFOHEADER field by field, so the order and
        /// sizes of the fields must not change, or PtrToStructure will misread the header.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=2)]
        private class BitmapInfoHeader {
            
            /// <summary>
            /// The bmi header size.
            /// </summary>
            public int __biSize;
            
            /// <summary>
            /// The bmi header width.
            /// </summary>
            public int __biWidth;
            
            /// <summary>
            /// The bmi header height.
            /// </summary>
            public int __biHeight;
            
            /// <summary>
            /// The bmi header planes.
            /// </summary>
            public short __biPlanes;
            
            /// <summary>
            /// The bmi header bit count.
            /// </summary>
            public short __biBitCount;
            
            /// <summary>
            /// Compression type of the bi.
            /// </summary>
            public int __biCompression;
            
            /// <summary>
            /// The bmi header size image.
            /// </summary>
            public int __biSizeImage;
            
            /// <summary>
            /// The bmi header x pels per meter.
            /// </summary>
            public int __biXPelsPerMeter;
            
            /// <summary>
            /// The bmi header y pels per meter.
            /// </summary>
            public int __biYPelsPerMeter;
            
            /// <summary>
            /// Number of bi clr useds.
            /// </summary>
            public int __biClrUsed;
            
            /// <summary>
            /// The bmi header clr important.
            /// </summary>
            public int __biClrImportant;
            
            /// <summary>
            /// It is a class rather than a struct, so Marshal.PtrToStructure can fill an existing
            /// instance.
            /// </summary>
            public BitmapInfoHeader() {
            }
        }

        /// <summary>
        /// Gets the graphics for text width measurements.
        /// </summary>
        /// <value>The graphics for text width measurements.</value>
        public static System.Drawing.Graphics GraphicsForMeasuring {
            get {
                return __graphicsForMeasuring;
            }
        }
        
        /// <summary>
        /// Gets the tab color brush.
        /// </summary>
        /// <value>The tab color brush.</value>
        public static System.Drawing.Brush TabColorBrush {
            get {
                return __tabColorBrush;
            }
        }
        
        /// <summary>
        /// Gets the tab font.
        /// </summary>
        /// <value>The tab font.</value>
        public static System.Drawing.Font TabFont {
            get {
                return __tabFont;
            }
        }
        
        /// <summary>
        /// Average width of the character.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="font">The font.</param>
        /// <returns>Width where the result is larger than or zero.</returns>
        public static int AverageWidthOfCharacter(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Font font) {
            // Lazy creation and the dictionary calls below take no lock, so this method assumes
            // calls from a single thread, such as the UI thread.
            if ((__averageWidthOfCharactersForFontDictionary == null)) {
                __averageWidthOfCharactersForFontDictionary = new Dictionary<Font, int>(4);
            }
            int resultWidth;
            // Fonts are compared as keys with Font's own equality, so fonts that differ but are
            // equivalent can share one entry.
            if ((__averageWidthOfCharactersForFontDictionary.TryGetValue(font, out resultWidth) == false)) {
                string sampleText = SELBENOR.BO.E(4265);
                // Integer division truncates the result, so it can be zero for very small fonts,
                // as the returns note allows.
                resultWidth = (TextRenderer.MeasureText(sampleText, font).Width / sampleText.Length);
                // AddSafe is used so that a key added in the meantime does not throw.
                __averageWidthOfCharactersForFontDictionary.AddSafe(owner, executionOptions, font, resultWidth);
                DraritixTrace.WriteLine(owner, executionOptions, Draritix.Basics.StringifyFormat.FormatSafe(SELBENOR.BO.E(4308), ((object)(resultWidth)), ((object)(font.ToString())), ((object)(__averageWidthOfCharactersForFontDictionary.Count))));
            }
            return resultWidth;
        }
    }
    #pragma warning restore 1591
}
