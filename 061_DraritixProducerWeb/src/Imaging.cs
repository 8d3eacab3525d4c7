using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Draritix.Producer.Web {
	public static class Imaging {
		/// <summary>
		/// Resize the image to the specified width and height.
		/// </summary>
		/// <remarks>
		/// From https://stackoverflow.com/questions/8444534/resize-image-and-make-it-sharp-c-sharp/8446699#8446699.
		/// </remarks>
		/// <param name="image">The image to resize.</param>
		/// <param name="width">The width to resize to.</param>
		/// <param name="height">The height to resize to.</param>
		/// <param name="rotateFlipType">The rotation and flip type to apply upon loading.
		/// For example:
		/// - RotateNoneFlipNone for none rotation and no flip.
		/// - RotateNoneFlipY for no rotation and vertical flip.
		/// </param>
		/// <returns>The resized image.</returns>
		public static System.Drawing.Image Resize(System.Drawing.Image image, int width, int height, System.Drawing.RotateFlipType rotateFlipType = RotateFlipType.RotateNoneFlipNone) {
			// Works on a copy so the caller's image is never rotated or flipped; the copy is not
			// disposed here.
			System.Drawing.Image imageToAdapt = image.Clone() as System.Drawing.Image;

			imageToAdapt.RotateFlip(rotateFlipType);

			// Measured after RotateFlip, so a 90 or 270 degree turn swaps width and height before
			// fitting.
			Size newSize = CalculateDimensions(imageToAdapt, width, height);
			Bitmap resizedImage = new Bitmap(newSize.Width, newSize.Height, PixelFormat.Format32bppArgb);
			resizedImage.SetResolution(72, 72);

			using (Graphics graphics = Graphics.FromImage(resizedImage)) {
			  // https://stackoverflow.com/questions/1600904/bicubic-interpolation-when-resizing-image-in-c
				graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				graphics.CompositingQuality = CompositingQuality.HighQuality;
				graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
				using (ImageAttributes attribute = new ImageAttributes()) {
					// TileFlipXY mirrors edge pixels during sampling, so bicubic smoothing does
					// not blend a dark border into the edges.
					attribute.SetWrapMode(WrapMode.TileFlipXY);
					graphics.DrawImage(imageToAdapt, new Rectangle(new Point(0, 0), newSize), 0, 0, imageToAdapt.Width, imageToAdapt.Height, GraphicsUnit.Pixel, attribute);
				}
			}

			return resizedImage;
		}

		private static Size CalculateDimensions(Image oldImage, int targetWidth, int targetHeight) {
			double widthFactor = (double) targetWidth / oldImage.Width;
			double heightFactor = (double) targetHeight / oldImage.Height;
			// The smaller factor makes the whole image fit both bounds, e.g. 800x600 into 400x400
			// gives 0.5, so the result is 400x300.
			double scaleFactor = widthFactor < heightFactor ? widthFactor : heightFactor;
			// Casting truncates toward zero, so a side can come out one pixel short, or zero for a
			// very thin source.
			return new Size((int) (scaleFactor * oldImage.Width), (int) (scaleFactor * oldImage.Height));
		}
	}
}
