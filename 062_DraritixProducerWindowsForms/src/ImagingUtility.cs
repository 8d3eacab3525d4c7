using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Image = System.Drawing.Image;
using Icon = System.Drawing.Icon;


namespace Draritix.Producer.Windows.Forms
    {
    /// <summary>
    /// Utility class with support for images and icons.
    /// </summary>
    public static class ImagingUtility
        {
        /// <summary>
        /// Converts the given icon to bytes so they can be stored and restored.
        /// </summary>
        public static byte[] IconToBytes(Icon icon)
            {
            // A null icon maps to null so callers can store and restore an absent icon without a
            // special case.
            if (icon == null)
                {
                return null;
                }

            // The stream is disposed after ToArray copies its contents, so the returned array
            // stays valid.
            using (var fs = new MemoryStream())
                {
                icon.Save(fs);
                return fs.ToArray();
                }
            }

        /// <summary>
        /// Converts the given byte array into an icon.
        /// </summary>
        public static Icon BytesToIcon(byte[] bytes)
            {
            if (bytes == null)
                {
                return null;
                }

            using (var ms = new MemoryStream(bytes))
                {
                // The icon is built while the stream is still open; the stream is disposed on
                // leaving the block.
                return new Icon(ms);
                }
            }

        /// <summary>
        /// Converts the given icon to an ImageSource for use in data binding.
        /// </summary>
        public static ImageSource ConvertIconToBitmapImage(Icon icon)
            {
            // The HIcon is wrapped at its own size; Int32Rect.Empty takes the whole icon and the
            // empty size options keep its dimensions.
            return icon != null
                    ? Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions())
                    : null;
            }

        /// <summary>
        /// Converts the given bitmap to a BitmapSource.
        /// </summary>
        public static BitmapSource ConvertBitmapToBitmapImage(System.Drawing.Bitmap bitmap)
            {
            BitmapSource imageSource = null;
            if (bitmap != null)
                {
                // GetHbitmap creates a GDI bitmap that the caller owns; the finally block releases
                // it even when the conversion fails.
                IntPtr handle = bitmap.GetHbitmap();
                try
                    {
                    imageSource = Imaging.CreateBitmapSourceFromHBitmap(handle, IntPtr.Zero,
                                                                        Int32Rect.Empty,
                                                                        BitmapSizeOptions.FromEmptyOptions()
                                                                       );
                    }
                catch (Win32Exception)
                    {
                    // https://social.msdn.microsoft.com/Forums/vstudio/en-US/b2e97f35-e70b-4169-bd8a-ef93ebc2cbcc/createbitmapsourcefromhbitmap-throwing-an-exception?forum=wpf
                    imageSource = null;
                    }
                finally
                    {
                    // Runs whether or not the conversion succeeded, so each call releases its GDI
                    // handle exactly once.
                    NativeMethods.DeleteObject(handle);
                    }
                }

            // Null when the bitmap was null or the conversion threw a Win32Exception.
            return imageSource;
            }
        }
    }
